/*
 * Runs server-side utility operations, such as logging switches, SQL Server metadata queries and
 * scripts, OLAP databases, packages, and agent jobs and schedules. Each operation runs either
 * in-process or through a WCF service. Every public method takes an optional UtilitiesServicePath
 * as its last parameter. When that path is null or empty, most methods call
 * Helper.oUtilitiesObject, a BusinessObjects.UtilitiesClass that is created when the slot is null
 * and then reused. Otherwise InitializeChannel builds a binding, a factory and a proxy for that
 * address. The remote branch keeps the factory in the static ChannelFac, makes exactly one call,
 * then closes the proxy and the factory, so the next remote call builds a new connection. Results
 * and exceptions pass back to the caller unchanged.
 */
using System;
using System.Linq;
using System.Data;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.IO;

using BELMEVEL.Analytics.Interfaces;

namespace BELMEVEL.Analytics.Classes
{
    /// <summary>
    /// this is simply a static class whose functions represent all the server-side utility tasks that can be called from the client
    /// </summary>
    public static class ServerUtilityTasks
    {
        /// <summary>
        /// Holds the factory built by the most recent InitializeChannel call. It is one static slot
        /// shared by every remote branch in this class: InitializeChannel overwrites it, and the
        /// calling method closes it right after closing its own proxy. It stays null until the
        /// first remote call.
        /// </summary>
        static private ChannelFactory<iUtilities> ChannelFac;

        /// <summary>
        /// Passes a logging on/off flag to whichever side runs the call and returns the string that
        /// side produces. The name of the variable treats that string as a file name, but nothing
        /// here checks it. Callers that omit the path get the in-process object; any non-empty path
        /// sends the flag over WCF.
        /// </summary>
        public static String EnableLogging(bool value, string UtilitiesServicePath="")
        {
            // Both branches assign this before the return, so its starting value never reaches the
            // caller.
            string FileName = null;
            try
            {
                // Null and "" both count as no service path. Any other string, even one made only
                // of spaces, is handed to InitializeChannel. There it has to parse as an absolute
                // Uri, or a UriFormatException reaches the caller.
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        // The instance is created only while the shared slot is null. After that,
                        // every local branch in this class, not just this method, reuses the same
                        // object, so any state it keeps between calls is shared across all of
                        // them.
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // The in-process result comes back exactly as returned; this class neither
                    // checks nor rewrites it.
                    FileName = Helper.oUtilitiesObject.EnableLogging(value);   
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    FileName = PassThruService.EnableLogging(value);

                    ((IContextChannel)PassThruService).Close();
                    // The proxy is closed before its factory, and both closes happen only after
                    // the call has returned its value. Closing ChannelFac first would tear down
                    // the channel the call still needs. Closing both here means no connection is
                    // left open between calls.
                    ChannelFac.Close();
                }
            }
            catch
            {
                // A bare throw rethrows the caught exception with its original stack trace. The
                // caller therefore sees exactly what the in-process object or the WCF proxy
                // raised, for example a FaultException or a CommunicationException.
                throw;
            }

            // Returned as received: it is null only when the called side returned null.
            return FileName;
        }

        /// <summary>
        /// Follows the same routing as EnableLogging, but for the switch that saves generated SQL
        /// scripts. The Boolean goes to SaveSqlScripts on the chosen side, and the returned string,
        /// stored as a file name, comes back untouched.
        /// </summary>
        public static String SaveSqlScripts(bool value, string UtilitiesServicePath="")
        {
            String strFileName = null;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // Runs on the same shared in-process object that EnableLogging and the other
                    // local branches use, created by whichever of them ran first.
                    strFileName = Helper.oUtilitiesObject.SaveSqlScripts(value);
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    strFileName = PassThruService.SaveSqlScripts(value);
                    
                    ((IContextChannel)PassThruService).Close();
                    // Runs only after the service reply has been read into strFileName, so the
                    // value survives the closing of the connection.
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            return strFileName;
        }

        /// <summary>
        /// Returns the Boolean that the in-process object or the service reports. A false result
        /// and a failure are kept apart. If the service address cannot be reached, the WCF call or
        /// InitializeChannel throws, and that exception reaches the caller instead of a false.
        /// </summary>
        public static Boolean CheckConnection(string UtilitiesServicePath="")
        {
            // Starts false and is always overwritten by whichever branch runs.
            bool x = false;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // With no service path this checks connectivity from the client process
                    // itself, not from a remote server.
                    x = Helper.oUtilitiesObject.CheckConnection();
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    x = PassThruService.CheckConnection();

                    ((IContextChannel)PassThruService).Close();
                    // Each check builds and closes its own factory, so calling this repeatedly,
                    // for example to poll, opens a new connection every time.
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            return x;
        }

        /// <summary>
        /// Fetches a DataSet from the chosen side, with no arguments beyond the routing path. Over
        /// WCF the DataSet is sent as XML, so the raised size and reader quotas in
        /// InitializeChannel decide whether a large result can be received at all.
        /// </summary>
        public static DataSet GetNtServers(string UtilitiesServicePath="")
        {
            DataSet ds = null;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // In-process, the same DataSet instance produced by the local object is handed
                    // back; nothing is serialized or copied here.
                    ds = Helper.oUtilitiesObject.GetNtServers();
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    ds = PassThruService.GetNtServers();

                    ((IContextChannel)PassThruService).Close();
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            // Returned as received; a null from the called side passes straight through.
            return ds;
        }

        /// <summary>
        /// Differs from its neighbours: the local branch never touches Helper.oUtilitiesObject. It
        /// returns FileName as given, does not copy anything and does not use Content. The remote
        /// branch sends just the file-name part with the bytes and returns whatever string the
        /// service replies with.
        /// </summary>
        public static string CopyBCPFilesToTemp(string FileName, Byte[] Content, string UtilitiesServicePath="")
        {
            // Remote example: Path.GetFileName keeps only the last path segment, so a FileName of
            // C:\data\load.bcp is sent as load.bcp together with Content. The client's directory
            // names never reach the service.
            String strReturnString = null;
            // Content is part of the outgoing request message, so how large it may be is limited
            // by the service's own binding, not by the receive quotas set on this client.
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    // Local example: C:\data\load.bcp with an empty path comes back as
                    // C:\data\load.bcp, unchanged.
                    strReturnString = FileName;
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    strReturnString = PassThruService.CopyBCPFilesToTemp(Path.GetFileName(FileName), Content);

                    ((IContextChannel)PassThruService).Close();
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }
            // The result is either the caller's own FileName (local) or the service's reply
            // (remote), so callers should not assume both branches return a string of the same
            // form.
            return strReturnString;
        }
        
        /// <summary>
        /// Forwards FileName as given to either side. Unlike CopyBCPFilesToTemp, no
        /// Path.GetFileName is applied here, so a full path stays a full path and a bare name stays
        /// bare when it reaches the service.
        /// </summary>
        public static string DeleteFile(string FileName, string UtilitiesServicePath="")
        {
            String strReturnString = null;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // Unlike CopyBCPFilesToTemp, the local branch here does call the in-process
                    // object, so a local delete really runs.
                    strReturnString = Helper.oUtilitiesObject.DeleteFile(FileName);
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    strReturnString = PassThruService.DeleteFile(FileName);

                    ((IContextChannel)PassThruService).Close();
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            // The string returned by the executing side is handed back unchanged.
            return strReturnString;
        }

        /// <summary>
        /// Forwards seven arguments in the same order to both sides: site description, SQL server,
        /// database, the NT-security flag, user, password and script. Five of them are plain
        /// strings, so a swapped argument still compiles. Keep both call sites in the same order
        /// when editing.
        /// </summary>
        public static String ConvertSiteSQL(String SiteDescription, String SqlServer, String SqlDatabase, Boolean UseNtSecurity, String SqlUser, String SqlPassword, String SqlScript, string UtilitiesServicePath="")
        {
            String strReturnString = null;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // The in-process call gets the same seven values, in the same order, as the
                    // remote call in the else branch.
                    strReturnString = Helper.oUtilitiesObject.ConvertSiteSQL(SiteDescription, SqlServer, SqlDatabase,UseNtSecurity, SqlUser, SqlPassword, SqlScript);
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    strReturnString = PassThruService.ConvertSiteSQL(SiteDescription, SqlServer, SqlDatabase,UseNtSecurity, SqlUser, SqlPassword, SqlScript);

                    ((IContextChannel)PassThruService).Close();
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            // The result string comes straight from the executing side.
            return strReturnString;
        }

        /// <summary>
        /// Returns an Int32 from ConvertSiteMax on the chosen side. No inputs are passed apart from
        /// the routing path, so the value depends only on the state of the side that answers.
        /// </summary>
        public static Int32 ConvertSiteMax(string UtilitiesServicePath="")
        {
            int x = 0;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // The integer is taken as is; no range check is made, so a zero or negative
                    // value from the called side reaches the caller.
                    x = Helper.oUtilitiesObject.ConvertSiteMax();
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    x = PassThruService.ConvertSiteMax();

                    ((IContextChannel)PassThruService).Close();
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            return x;
        }

        /// <summary>
        /// Returns an Int32 from ConvertSiteCount, routed exactly like ConvertSiteMax. The two
        /// calls are separate round trips, so over WCF each one builds and closes its own
        /// connection.
        /// </summary>
        public static Int32 ConvertSiteCount(string UtilitiesServicePath="")
        {
            int x = 0;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // The value is passed through unvalidated, like the one from ConvertSiteMax.
                    x = Helper.oUtilitiesObject.ConvertSiteCount();
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    x = PassThruService.ConvertSiteCount();

                    ((IContextChannel)PassThruService).Close();
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            return x;
        }

        /// <summary>
        /// Parameter order here is ServerName, UseNTSecurity, LoginId, Password, DatabaseName, with
        /// the database last. GetFunctions, GetTables and their neighbours put DatabaseName second.
        /// Both call sites forward in this method's order, and the string result is returned as
        /// given.
        /// </summary>
        public static String CheckValidSqlDatabase(String ServerName, Boolean UseNTSecurity, String LoginId, String Password, String DatabaseName, string UtilitiesServicePath="")
        {
            string SqlString = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // Both sides take the credentials before the database name, matching this
                    // method's own signature.
                    SqlString = Helper.oUtilitiesObject.CheckValidSqlDatabase(ServerName, UseNTSecurity, LoginId, Password, DatabaseName);
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    SqlString = PassThruService.CheckValidSqlDatabase(ServerName, UseNTSecurity, LoginId, Password, DatabaseName);

                    ((IContextChannel)PassThruService).Close();
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            return SqlString;
        }

        /// <summary>
        /// Uses the same argument order as CheckValidSqlDatabase, with CollationName added last.
        /// Both sides receive all six values in that order, and their string reply is returned
        /// unchanged.
        /// </summary>
        public static String CheckSqlDatabaseCollation(String ServerName, Boolean UseNTSecurity, String LoginId, String Password, String DatabaseName, String CollationName, string UtilitiesServicePath="")
        {
            string strReturnString = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // CollationName is forwarded as given; no check on its form is made here.
                    strReturnString = Helper.oUtilitiesObject.CheckSqlDatabaseCollation(ServerName, UseNTSecurity, LoginId, Password, DatabaseName, CollationName);
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    strReturnString = PassThruService.CheckSqlDatabaseCollation(ServerName, UseNTSecurity, LoginId, Password, DatabaseName, CollationName);

                    ((IContextChannel)PassThruService).Close();
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            return strReturnString;
        }

        /// <summary>
        /// Uses the same argument order as CheckSqlDatabaseCollation, with the last value named
        /// Collation. Over WCF this can run for a long time; the four-hour binding and operation
        /// timeouts set in InitializeChannel bound how long the caller waits.
        /// </summary>
        public static String CreateSqlDatabase(String ServerName, Boolean UseNTSecurity, String LoginId, String Password, String DatabaseName, String Collation, string UtilitiesServicePath="")
        {
            string strReturnString = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // The result string reports whatever the executing side returns; this method
                    // adds no success or failure logic of its own.
                    strReturnString = Helper.oUtilitiesObject.CreateSqlDatabase(ServerName, UseNTSecurity, LoginId, Password, DatabaseName, Collation);
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    strReturnString = PassThruService.CreateSqlDatabase(ServerName, UseNTSecurity, LoginId, Password, DatabaseName, Collation);

                    ((IContextChannel)PassThruService).Close();
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            return strReturnString;
        }

        /// <summary>
        /// Takes DatabaseName second, before UseNTSecurity and the login, which is the opposite of
        /// CheckValidSqlDatabase. The DataSet from the chosen side is returned as is.
        /// </summary>
        public static DataSet GetFunctions(String ServerName, String DatabaseName, Boolean UseNTSecurity, String LoginId, String Password, string UtilitiesServicePath="")
        {
            DataSet ds = null;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // The argument order here matches this method's signature, not the one used by
                    // CheckValidSqlDatabase.
                    ds = Helper.oUtilitiesObject.GetFunctions(ServerName, DatabaseName, UseNTSecurity, LoginId, Password);
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    ds = PassThruService.GetFunctions(ServerName, DatabaseName, UseNTSecurity, LoginId, Password);

                    ((IContextChannel)PassThruService).Close();
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            return ds;
        }

        /// <summary>
        /// A server-level query: there is no database argument, only the server and the
        /// credentials. The result is a string taken directly from the executing side.
        /// </summary>
        public static String GetServerMajorVersion(String ServerName, Boolean UseNTSecurity, String LoginId, String Password, String UtilitiesServicePath="")
        {
            string SqlVer = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // The version string is neither parsed nor checked here.
                    SqlVer = Helper.oUtilitiesObject.GetServerMajorVersion(ServerName, UseNTSecurity, LoginId, Password);
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    SqlVer = PassThruService.GetServerMajorVersion(ServerName, UseNTSecurity, LoginId, Password);

                    ((IContextChannel)PassThruService).Close();
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            return SqlVer;
        }

        /// <summary>
        /// Lists stored procedures with the same five-argument order as GetFunctions: server,
        /// database, NT flag, login, password. The DataSet result is handed back unchanged.
        /// </summary>
        public static DataSet GetStoredProcedures(String ServerName, String DatabaseName, Boolean UseNTSecurity,String LoginId, String Password, string UtilitiesServicePath="") 
        {
            DataSet ds = null;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // Same call shape as GetFunctions and GetTables, so a change to one of them is
                    // likely needed in all three.
                    ds = Helper.oUtilitiesObject.GetStoredProcedures(ServerName, DatabaseName, UseNTSecurity, LoginId, Password);
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    ds = PassThruService.GetStoredProcedures(ServerName, DatabaseName, UseNTSecurity, LoginId, Password);

                    ((IContextChannel)PassThruService).Close();
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            return ds;
        }

        /// <summary>
        /// A server-level query that returns a DataSet; its argument order matches
        /// GetServerMajorVersion, with no database parameter.
        /// </summary>
        public static DataSet GetSqlDatabases(String ServerName, Boolean UseNTSecurity, String LoginId, String Password, string UtilitiesServicePath="")
        {
            DataSet ds = null;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // The DataSet can be large for servers with many databases; over WCF the
                    // raised receive quotas apply to it.
                    ds = Helper.oUtilitiesObject.GetSqlDatabases(ServerName, UseNTSecurity, LoginId, Password);
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    ds = PassThruService.GetSqlDatabases(ServerName, UseNTSecurity, LoginId, Password);

                    ((IContextChannel)PassThruService).Close();
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            return ds;
        }

        /// <summary>
        /// Returns the server's collation as a single string. Its plural sibling,
        /// GetSqlServerCollations, returns a DataSet for the same four arguments.
        /// </summary>
        public static String GetSqlServerCollation(String ServerName, Boolean UseNTSecurity, String LoginId, String Password, string UtilitiesServicePath="")
        {
            string SqlServerCollation = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // The string is returned as given; an empty result is possible and is passed
                    // through.
                    SqlServerCollation = Helper.oUtilitiesObject.GetSqlServerCollation(ServerName, UseNTSecurity, LoginId, Password);
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    SqlServerCollation = PassThruService.GetSqlServerCollation(ServerName, UseNTSecurity, LoginId, Password);

                    ((IContextChannel)PassThruService).Close();
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            return SqlServerCollation;
        }

        /// <summary>
        /// Same inputs as GetSqlServerCollation but returns a DataSet, so over WCF the whole table
        /// travels as XML within the raised quotas.
        /// </summary>
        public static DataSet GetSqlServerCollations(String ServerName, Boolean UseNTSecurity, String LoginId, String Password, string UtilitiesServicePath="")
        {
            DataSet ds = null;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // The local object's DataSet is returned without being copied.
                    ds = Helper.oUtilitiesObject.GetSqlServerCollations(ServerName, UseNTSecurity, LoginId, Password);
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    ds = PassThruService.GetSqlServerCollations(ServerName, UseNTSecurity, LoginId, Password);

                    ((IContextChannel)PassThruService).Close();
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            return ds;
        }

        /// <summary>
        /// Takes only the routing path. When no path is given, the enumeration runs inside the
        /// client process, so its result reflects what the client can see, not what a remote
        /// service sees.
        /// </summary>
        public static DataSet GetSQLServers(string UtilitiesServicePath="")
        {
            DataSet ds = null;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // Shares the lazily created in-process object with every other local call in
                    // this class.
                    ds = Helper.oUtilitiesObject.GetSQLServers();
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    ds = PassThruService.GetSQLServers();
                    
                    ((IContextChannel)PassThruService).Close();
                    // The factory is closed right after the reply has been read into ds.
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            return ds;
        }

        /// <summary>
        /// Lists tables, using the same argument order as GetFunctions and GetViews: server,
        /// database, NT flag, login, password.
        /// </summary>
        public static DataSet GetTables(String ServerName, String DatabaseName, Boolean UseNTSecurity, String LoginId, String Password, string UtilitiesServicePath="")
        {
            DataSet ds = null;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // Positional arguments: DatabaseName must stay second here, or the server and
                    // database names would be swapped silently.
                    ds = Helper.oUtilitiesObject.GetTables(ServerName, DatabaseName, UseNTSecurity, LoginId, Password);
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    ds = PassThruService.GetTables(ServerName, DatabaseName, UseNTSecurity, LoginId, Password);

                    ((IContextChannel)PassThruService).Close();
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            return ds;
        }

        /// <summary>
        /// Lists views, with arguments identical to GetTables. The DataSet result is returned
        /// unchanged.
        /// </summary>
        public static DataSet GetViews(String ServerName, String DatabaseName, Boolean UseNTSecurity, String LoginId, String Password, string UtilitiesServicePath="")
        {
            DataSet ds = null;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // Same call shape as GetTables, on the same shared in-process object.
                    ds = Helper.oUtilitiesObject.GetViews(ServerName, DatabaseName, UseNTSecurity, LoginId, Password);
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    ds = PassThruService.GetViews(ServerName, DatabaseName, UseNTSecurity, LoginId, Password);

                    ((IContextChannel)PassThruService).Close();
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            return ds;
        }

        /// <summary>
        /// Sends a caller-written SqlScript plus a table name, dsTableName, for the result, after
        /// the usual connection values. The resulting DataSet is returned as is. The seven
        /// arguments are forwarded in the same order to both sides.
        /// </summary>
        public static DataSet CallFillDataSet(String ServerName, String DatabaseName, Boolean UseNTSecurity, String LoginId, String Password, String dsTableName, String SqlScript, string UtilitiesServicePath="")
        {
            DataSet ds = null;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // dsTableName and SqlScript are the last two strings; swapping them would
                    // compile, so keep this order in both branches.
                    ds = Helper.oUtilitiesObject.CallFillDataSet(ServerName, DatabaseName, UseNTSecurity, LoginId, Password, dsTableName, SqlScript);
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    ds = PassThruService.CallFillDataSet(ServerName, DatabaseName, UseNTSecurity, LoginId, Password, dsTableName, SqlScript);

                    ((IContextChannel)PassThruService).Close();
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            return ds;
        }

        /// <summary>
        /// Returns a string that this method stores as RecoveryModel although the called method is
        /// named GetRecoveryMethod. The value is passed through unread.
        /// </summary>
        public static string GetRecoveryMethod(String ServerName, String DatabaseName, Boolean UseNTSecurity, String LoginId, String Password, string UtilitiesServicePath="")
        {
            string RecoveryModel = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // The argument order matches GetTables: database second, credentials after.
                    RecoveryModel = Helper.oUtilitiesObject.GetRecoveryMethod(ServerName, DatabaseName, UseNTSecurity, LoginId, Password);
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    RecoveryModel = PassThruService.GetRecoveryMethod(ServerName, DatabaseName, UseNTSecurity, LoginId, Password);

                    ((IContextChannel)PassThruService).Close();
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            return RecoveryModel;
        }

        /// <summary>
        /// Sends a script and a SplitScript flag with the connection values; the database name sits
        /// after the password here. Whatever string the executing side returns is handed back; this
        /// method does not interpret it.
        /// </summary>
        public static String RunSqlScript(String ServerName, Boolean UseNTSecurity, String LoginId, String Password, String DatabaseName, String Script, Boolean SplitScript, string UtilitiesServicePath="")
        {
            string SqlString = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // SplitScript is forwarded as given; how the script is divided is left to the
                    // called side.
                    SqlString = Helper.oUtilitiesObject.RunSqlScript(ServerName, UseNTSecurity, LoginId, Password, DatabaseName, Script, SplitScript);
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    SqlString = PassThruService.RunSqlScript(ServerName, UseNTSecurity, LoginId, Password, DatabaseName, Script, SplitScript);

                    ((IContextChannel)PassThruService).Close();
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            return SqlString;
        }



        /// <summary>
        /// Same as RunSqlScript but with no SplitScript argument, and a separate operation on both
        /// sides. The result string is returned unchanged.
        /// </summary>
        public static String RunSqlTransScript(String ServerName, Boolean UseNTSecurity, String LoginId, String Password, String DatabaseName, String Script, string UtilitiesServicePath="")
        {
            string SqlString = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // Six arguments, with the script last, in the same order on both sides.
                    SqlString = Helper.oUtilitiesObject.RunSqlTransScript(ServerName, UseNTSecurity, LoginId, Password, DatabaseName,Script);
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    SqlString = PassThruService.RunSqlTransScript(ServerName, UseNTSecurity, LoginId, Password, DatabaseName,Script);

                    ((IContextChannel)PassThruService).Close();
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            return SqlString;
        }

        /// <summary>
        /// Like the other OLAP lookups here, it takes only a server name and passes no credentials.
        /// The version string comes straight from the executing side.
        /// </summary>
        public static string GetOLAPServerVersion(String ServerName, string UtilitiesServicePath="")
        {
            string OlapVersion = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // No parsing is done on the version text before it is returned.
                    OlapVersion = Helper.oUtilitiesObject.GetOLAPServerVersion(ServerName);
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    OlapVersion = PassThruService.GetOLAPServerVersion(ServerName);

                    ((IContextChannel)PassThruService).Close();
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            return OlapVersion;
        }
        
        /// <summary>
        /// Returns the OLAP server's collation as a string, routed like GetOLAPServerVersion.
        /// </summary>
        public static string GetOLAPServerCollation(String ServerName, string UtilitiesServicePath="")
        {
            string OlapCollation = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // Each OLAP lookup is a separate call; over WCF each opens and closes its own
                    // connection.
                    OlapCollation = Helper.oUtilitiesObject.GetOLAPServerCollation(ServerName);
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    OlapCollation = PassThruService.GetOLAPServerCollation(ServerName);

                    ((IContextChannel)PassThruService).Close();
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            return OlapCollation;
        }

        /// <summary>
        /// Returns a mode string for the named OLAP server, routed and returned exactly like the
        /// version and collation lookups.
        /// </summary>
        public static string GetOLAPServerMode(String ServerName, string UtilitiesServicePath="")
        {
            string OlapServerMode = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // The mode text is returned as is; any comparison against expected values is
                    // left to the caller.
                    OlapServerMode = Helper.oUtilitiesObject.GetOLAPServerMode(ServerName);
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    OlapServerMode = PassThruService.GetOLAPServerMode(ServerName);

                    ((IContextChannel)PassThruService).Close();
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            return OlapServerMode;
        }

        /// <summary>
        /// AllObjects is forwarded unchanged to choose the content of the returned DataSet. A large
        /// result is covered by the receive quotas raised in InitializeChannel.
        /// </summary>
        public static DataSet GetOlapDatabases(String ServerName, Boolean AllObjects, string UtilitiesServicePath = "") 
        {
            DataSet ds = null;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // The flag travels with the server name in the same order on both sides.
                    ds = Helper.oUtilitiesObject.GetOlapDatabases(ServerName, AllObjects);
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    ds = PassThruService.GetOlapDatabases(ServerName, AllObjects);

                    ((IContextChannel)PassThruService).Close();
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            return ds;
        }

        /// <summary>
        /// Returns a DataSet for one OLAP database, identified by server and database name only.
        /// </summary>
        public static DataSet GetOlapDatabaseObjects(String ServerName, String DatabaseName, string UtilitiesServicePath="")
        {
            DataSet ds = null;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // No credentials are passed, matching the other OLAP calls in this class.
                    ds = Helper.oUtilitiesObject.GetOlapDatabaseObjects(ServerName, DatabaseName);
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    ds = PassThruService.GetOlapDatabaseObjects(ServerName, DatabaseName);

                    ((IContextChannel)PassThruService).Close();
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            return ds;
        }

        /// <summary>
        /// Combines a SQL source (server, database, NT flag, user, password) with an OLAP target
        /// (server, database) and a script, eight values in all. It returns the executing side's
        /// output string. Several adjacent strings can be swapped without a compile error.
        /// </summary>
        public static String CreateOlap(String SQLServerName, String SQLDatabaseName, Boolean UseNtSecurity, String SqlUser, String SQLPassword, String OlapServerName, String OlapDatabaseName, String Script, string UtilitiesServicePath="")
        {
            string CreationOutput = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // The SQL values come first and the OLAP values after; the remote call in the
                    // else branch uses the same order.
                    CreationOutput = Helper.oUtilitiesObject.CreateOlap(SQLServerName, SQLDatabaseName, UseNtSecurity, SqlUser, SQLPassword, OlapServerName, OlapDatabaseName, Script);
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    CreationOutput = PassThruService.CreateOlap(SQLServerName, SQLDatabaseName, UseNtSecurity, SqlUser, SQLPassword, OlapServerName, OlapDatabaseName, Script);

                    ((IContextChannel)PassThruService).Close();
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            return CreationOutput;
        }

        /// <summary>
        /// Runs a script against an OLAP database and returns the string that the executing side
        /// reports. The variable name ErrMsg does not change how the value is handled; it is
        /// returned as is.
        /// </summary>
        public static String RunOlapScript(String OlapServerName, String OlapDatabaseName, String Script, string UtilitiesServicePath="")
        {
            string ErrMsg = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // Server, database and script are forwarded in the same order to both sides.
                    ErrMsg = Helper.oUtilitiesObject.RunOlapScript(OlapServerName, OlapDatabaseName, Script);
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    ErrMsg = PassThruService.RunOlapScript(OlapServerName, OlapDatabaseName, Script);

                    ((IContextChannel)PassThruService).Close();
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            return ErrMsg;
        }

        /// <summary>
        /// Looks up an identifier string for a database by server and database name and returns it
        /// unchanged.
        /// </summary>
        public static string GetDatabaseId(String ServerName, String DatabaseName, string UtilitiesServicePath="")
        {
            string DbId = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // The result is passed through as a string with no conversion.
                    DbId = Helper.oUtilitiesObject.GetDatabaseId(ServerName, DatabaseName);
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    DbId = PassThruService.GetDatabaseId(ServerName, DatabaseName);

                    ((IContextChannel)PassThruService).Close();
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            return DbId;
        }

        /// <summary>
        /// Forwards a source database name and a new name; the string result from the executing
        /// side is returned unchanged. Long runs are bounded by the four-hour timeouts set on the
        /// remote path.
        /// </summary>
        public static String CloneDatabase(String ServerName, String DatabaseName, String NewDatabaseName, string UtilitiesServicePath="")
        {
            string OutputMessage = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // DatabaseName and NewDatabaseName are adjacent strings, so keep their order
                    // identical in both branches.
                    OutputMessage = Helper.oUtilitiesObject.CloneDatabase(ServerName, DatabaseName, NewDatabaseName);
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    OutputMessage = PassThruService.CloneDatabase(ServerName, DatabaseName, NewDatabaseName);

                    ((IContextChannel)PassThruService).Close();
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            return OutputMessage;
        }

        /// <summary>
        /// Forwards only the server and database names; the executing side's message is returned
        /// unchanged.
        /// </summary>
        public static String DropDatabase(String ServerName, String DatabaseName, string UtilitiesServicePath="")
        {
            string OutputMessage = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // This method adds no confirmation or guard; the drop request is forwarded as
                    // soon as it is called.
                    OutputMessage = Helper.oUtilitiesObject.DropDatabase(ServerName, DatabaseName);
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    OutputMessage = PassThruService.DropDatabase(ServerName, DatabaseName);

                    ((IContextChannel)PassThruService).Close();
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            return OutputMessage;
        }

        /// <summary>
        /// Forwards seventeen values in one fixed order to both sides. They are a SQL version
        /// number, three connection strings, the source table, site and company identifiers and
        /// descriptions, the SQL and SSIS server names, two flags, a key string and a column list.
        /// The output string is returned unchanged.
        /// </summary>
        public static String CreatePackage(int SQLVer, String MasterDbConn, String BELMEVELDbConn, String SiteDbConn, String SourceTable, int SiteId, String siteDescription, int MasterCompanyId, int CompanyId, String CompanyCode, String CompanyDescription, String sqlServer, String ssisServer, Boolean ReCreatePackage, Boolean RunAsTransaction, String keyString, String Columns, string UtilitiesServicePath="")
        {
            string OutputMessage = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // Argument order must match the remote call below exactly; many of the values
                    // are strings or ints that the compiler cannot tell apart.
                    OutputMessage = Helper.oUtilitiesObject.CreatePackage(SQLVer, MasterDbConn, BELMEVELDbConn, SiteDbConn, SourceTable, SiteId, siteDescription, MasterCompanyId, CompanyId, CompanyCode, CompanyDescription, sqlServer, ssisServer, ReCreatePackage, RunAsTransaction, keyString, Columns);
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    OutputMessage = PassThruService.CreatePackage(SQLVer, MasterDbConn, BELMEVELDbConn, SiteDbConn, SourceTable, SiteId, siteDescription, MasterCompanyId, CompanyId, CompanyCode, CompanyDescription, sqlServer, ssisServer, ReCreatePackage, RunAsTransaction, keyString, Columns);

                    ((IContextChannel)PassThruService).Close();
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            return OutputMessage;
        }

        /// <summary>
        /// CompanyName and PackageName default to "" and DeleteCustom to false. Because
        /// UtilitiesServicePath comes after them, a caller that needs the remote path must either
        /// pass all four values or name the path argument.
        /// </summary>
        public static String DeletePackage(String SiteName, String CompanyName = "", String PackageName = "", Boolean DeleteCustom = false, String UtilitiesServicePath="")
        {
            string OutputMessage = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // The defaults are forwarded as given, so an empty company or package name
                    // reaches the executing side unchanged.
                    OutputMessage = Helper.oUtilitiesObject.DeletePackage(SiteName, CompanyName, PackageName, DeleteCustom);
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    OutputMessage = PassThruService.DeletePackage(SiteName, CompanyName, PackageName, DeleteCustom);

                    ((IContextChannel)PassThruService).Close();
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            return OutputMessage;
        }


        /// <summary>
        /// Get the Jobs info from the job server
        /// </summary>
        /// <param name="SQLServer"></param>
        /// <param name="NTSecurity"></param>
        /// <param name="SQLLoginId"></param>
        /// <param name="SQLPassword"></param>
        /// <param name="SQLDatabase"></param>
        /// <returns></returns>
        public static DataSet SelectAllJobs(String SQLServer, Boolean NTSecurity, String SQLLoginId, String SQLPassword, String SQLDatabase, string UtilitiesServicePath="")
        {
            // Returns job information as a DataSet, using the five connection values that every
            // job and schedule method below shares: server, NT flag, login, password, database.
            DataSet ds = null;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // The DataSet is returned as the executing side built it.
                    ds = Helper.oUtilitiesObject.SelectAllJobs(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase);
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    ds = PassThruService.SelectAllJobs(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase);

                    ((IContextChannel)PassThruService).Close();
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            return ds;
        }

        /// <summary>
        /// Select a job based on the Job ID
        /// </summary>
        /// <param name="SQLServer"></param>
        /// <param name="NTSecurity"></param>
        /// <param name="SQLLoginId"></param>
        /// <param name="SQLPassword"></param>
        /// <param name="SQLDatabase"></param>
        /// <param name="JobName"></param>
        /// <returns></returns>
        public static DataSet SelectJob(String SQLServer, Boolean NTSecurity, String SQLLoginId, String SQLPassword, String SQLDatabase, String JobName, string UtilitiesServicePath="")
        {
            // Adds JobName after the five shared connection values and returns the matching
            // DataSet.
            DataSet ds = null;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // The job name is forwarded as given; an unknown name is handled only by the
                    // called side.
                    ds = Helper.oUtilitiesObject.SelectJob(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase, JobName);
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    ds = PassThruService.SelectJob(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase, JobName);

                    ((IContextChannel)PassThruService).Close();
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            return ds;
        }

        /// <summary>
        /// Update a job with the specified values
        /// </summary>
        /// <param name="SQLServer"></param>
        /// <param name="NTSecurity"></param>
        /// <param name="SQLLoginId"></param>
        /// <param name="SQLPassword"></param>
        /// <param name="SQLDatabase"></param>
        /// <param name="JobName"></param>
        /// <param name="Enabled"></param>
        /// <param name="Description"></param>
        /// <param name="CategoryName"></param>
        /// <param name="NewJobName"></param>
        /// <returns></returns>
        public static String UpdateJob(String SQLServer, Boolean NTSecurity, String SQLLoginId, String SQLPassword, String SQLDatabase, String JobId, String JobName, Boolean Enabled, String Description, string CategoryName, String NewJobName, string UtilitiesServicePath="")
        {
            // Takes both JobId and JobName, in that order, before Enabled, Description,
            // CategoryName and NewJobName. The documented parameter list above leaves out JobId,
            // so count positions from this signature.
            string OutputMessage = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // Eleven arguments follow the signature order exactly; JobId and JobName are
                    // adjacent strings that would compile if swapped.
                    OutputMessage = Helper.oUtilitiesObject.UpdateJob(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase, JobId, JobName, Enabled, Description, CategoryName, NewJobName);
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    OutputMessage = PassThruService.UpdateJob(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase, JobId, JobName, Enabled, Description, CategoryName, NewJobName);

                    ((IContextChannel)PassThruService).Close();
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            return OutputMessage;
        }

        /// <summary>
        /// Delete a job based on the job name
        /// </summary>
        /// <param name="SQLServer"></param>
        /// <param name="NTSecurity"></param>
        /// <param name="SQLLoginId"></param>
        /// <param name="SQLPassword"></param>
        /// <param name="SQLDatabase"></param>
        /// <param name="JobName"></param>
        /// <returns></returns>
        public static String DeleteJob(String SQLServer, Boolean NTSecurity, String SQLLoginId, String SQLPassword, String SQLDatabase, String JobName, string UtilitiesServicePath="")
        {
            // Forwards the job name with the shared connection values and returns the executing
            // side's message.
            string OutputMessage = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // No confirmation step is made here; the delete is forwarded immediately.
                    OutputMessage = Helper.oUtilitiesObject.DeleteJob(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase, JobName);
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    OutputMessage = PassThruService.DeleteJob(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase, JobName);

                    ((IContextChannel)PassThruService).Close();
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            return OutputMessage;
        }

        /// <summary>
        /// Start a job 
        /// </summary>
        /// <param name="SQLServer"></param>
        /// <param name="NTSecurity"></param>
        /// <param name="SQLLoginId"></param>
        /// <param name="SQLPassword"></param>
        /// <param name="SQLDatabase"></param>
        /// <param name="JobName"></param>
        /// <returns></returns>
        public static String StartJob(String SQLServer, Boolean NTSecurity, String SQLLoginId, String SQLPassword, String SQLDatabase, String JobName, String StepName, string UtilitiesServicePath="")
        {
            // Besides the documented values, it passes StepName after JobName. Both go to the
            // executing side in that order, and its message is returned unchanged.
            string OutputMessage = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // StepName is forwarded as given, including an empty string.
                    OutputMessage = Helper.oUtilitiesObject.StartJob(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase, JobName, StepName);
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    OutputMessage = PassThruService.StartJob(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase, JobName, StepName);

                    ((IContextChannel)PassThruService).Close();
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            return OutputMessage;
        }

        /// <summary>
        /// Stop a running job
        /// </summary>
        /// <param name="SQLServer"></param>
        /// <param name="NTSecurity"></param>
        /// <param name="SQLLoginId"></param>
        /// <param name="SQLPassword"></param>
        /// <param name="SQLDatabase"></param>
        /// <param name="JobName"></param>
        /// <returns></returns>
        public static String StopJob(String SQLServer, Boolean NTSecurity, String SQLLoginId, String SQLPassword, String SQLDatabase, String JobName, string UtilitiesServicePath="")
        {
            // Stops the named job, with the same arguments as DeleteJob; the result message is
            // passed through.
            string OutputMessage = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // Forwarded in the same order as on the remote side.
                    OutputMessage = Helper.oUtilitiesObject.StopJob(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase, JobName);
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    OutputMessage = PassThruService.StopJob(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase, JobName);

                    ((IContextChannel)PassThruService).Close();
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            return OutputMessage;
        }

        /// <summary>
        /// Select all job steps
        /// </summary>
        /// <param name="SQLServer"></param>
        /// <param name="NTSecurity"></param>
        /// <param name="SQLLoginId"></param>
        /// <param name="SQLPassword"></param>
        /// <param name="SQLDatabase"></param>
        /// <param name="JobName"></param>
        /// <returns></returns>
        public static DataSet SelectAllJobStep(String SQLServer, Boolean NTSecurity, String SQLLoginId, String SQLPassword, String SQLDatabase, String JobName, string UtilitiesServicePath="")
        {
            // Returns the steps of one job as a DataSet, keyed by JobName.
            DataSet ds = null;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // The returned DataSet passes through without change.
                    ds = Helper.oUtilitiesObject.SelectAllJobStep(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase, JobName);
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    ds = PassThruService.SelectAllJobStep(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase, JobName);

                    ((IContextChannel)PassThruService).Close();
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            return ds;
        }

        /// <summary>
        /// Update the job step with the specified values
        /// </summary>
        /// <param name="SQLServer"></param>
        /// <param name="NTSecurity"></param>
        /// <param name="SQLLoginId"></param>
        /// <param name="SQLPassword"></param>
        /// <param name="SQLDatabase"></param>
        /// <param name="JobName"></param>
        /// <param name="StepName"></param>
        /// <param name="SubSystem"></param>
        /// <param name="SqlCommand"></param>
        /// <param name="OnSuccess"></param>
        /// <param name="OnFail"></param>
        /// <param name="ServerName"></param>
        /// <returns></returns>
        public static String UpdateJobStep(String SQLServer, Boolean NTSecurity, String SQLLoginId, String SQLPassword, String SQLDatabase, String JobName, String StepName,
            String SubSystem, String SqlCommand, Int32 OnSuccess, Int32 OnFail, String ServerName, string UtilitiesServicePath="")
        {
            // Forwards JobName and StepName, then SubSystem, SqlCommand, the OnSuccess and OnFail
            // integers and ServerName. That makes twelve values in total, passed in this order to
            // both sides.
            string OutputMessage = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // OnSuccess and OnFail are both Int32 and adjacent, so swapping them would
                    // compile; keep their order matched with the remote call.
                    OutputMessage = Helper.oUtilitiesObject.UpdateJobStep(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase, JobName, StepName, SubSystem, SqlCommand, OnSuccess, OnFail, ServerName);
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    OutputMessage = PassThruService.UpdateJobStep(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase, JobName, StepName, SubSystem, SqlCommand, OnSuccess, OnFail, ServerName);

                    ((IContextChannel)PassThruService).Close();
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            return OutputMessage;
        }

        /// <summary>
        /// Select all the schedules
        /// </summary>
        /// <param name="SQLServer"></param>
        /// <param name="NTSecurity"></param>
        /// <param name="SQLLoginId"></param>
        /// <param name="SQLPassword"></param>
        /// <param name="SQLDatabase"></param>
        /// <returns></returns>
        public static DataSet SelectAllSchedules(String SQLServer, Boolean NTSecurity, String SQLLoginId, String SQLPassword, String SQLDatabase, string UtilitiesServicePath="")
        {
            // Returns all schedules for the connection as a DataSet; no job filter is applied.
            DataSet ds = null;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // The five shared connection values are the only inputs.
                    ds = Helper.oUtilitiesObject.SelectAllSchedules(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase);
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    ds = PassThruService.SelectAllSchedules(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase);

                    ((IContextChannel)PassThruService).Close();
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            return ds;
        }

        /// <summary>
        /// Add a new schedule
        /// </summary>
        /// <param name="SQLServer"></param>
        /// <param name="NTSecurity"></param>
        /// <param name="SQLLoginId"></param>
        /// <param name="SQLPassword"></param>
        /// <param name="SQLDatabase"></param>
        /// <param name="ScheduleName"></param>
        /// <param name="Enabled"></param>
        /// <param name="FrequencyType"></param>
        /// <param name="FrequencyInterval"></param>
        /// <param name="FrequencySubDayType"></param>
        /// <param name="FrequencySubDayInterval"></param>
        /// <param name="FrequencyRelativeInterval"></param>
        /// <param name="FrequencyRecurranceFactor"></param>
        /// <param name="ActiveStartDate"></param>
        /// <param name="ActiveEndDate"></param>
        /// <param name="ActiveStartTime"></param>
        /// <param name="ActiveEndTime"></param>
        /// <returns></returns>
        public static String AddSchedule(String SQLServer, Boolean NTSecurity, String SQLLoginId, String SQLPassword, String SQLDatabase, String ScheduleName, 
                                            Boolean Enabled, int FrequencyType, int FrequencyInterval, int FrequencySubDayType, int FrequencySubDayInterval, int FrequencyRelativeInterval,
                                            int FrequencyRecurranceFactor, int ActiveStartDate, int ActiveEndDate, int ActiveStartTime, int ActiveEndTime, string UtilitiesServicePath="")
        {
            // After the connection values it takes ScheduleName, Enabled and eleven ints for
            // frequency and active dates and times. All of them go unchanged, in this order, to
            // the executing side. Its message is returned as given.
            string OutputMessage = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // The eleven int arguments are indistinguishable to the compiler, so their
                    // order here must match the remote call exactly.
                    OutputMessage = Helper.oUtilitiesObject.AddSchedule(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase, ScheduleName, Enabled, FrequencyType,
                        FrequencyInterval, FrequencySubDayType, FrequencySubDayInterval, FrequencyRelativeInterval, FrequencyRecurranceFactor, ActiveStartDate, ActiveEndDate,
                        ActiveStartTime, ActiveEndTime);
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    OutputMessage = PassThruService.AddSchedule(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase, ScheduleName, Enabled, FrequencyType, FrequencyInterval,
                        FrequencySubDayType, FrequencySubDayInterval, FrequencyRelativeInterval, FrequencyRecurranceFactor, ActiveStartDate, ActiveEndDate,
                        ActiveStartTime, ActiveEndTime);


                    ((IContextChannel)PassThruService).Close();
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            return OutputMessage;
        }

        /// <summary>
        /// Update an existing schedule
        /// </summary>
        /// <param name="SQLServer"></param>
        /// <param name="NTSecurity"></param>
        /// <param name="SQLLoginId"></param>
        /// <param name="SQLPassword"></param>
        /// <param name="SQLDatabase"></param>
        /// <param name="ScheduleName"></param>
        /// <param name="Enabled"></param>
        /// <param name="FrequencyType"></param>
        /// <param name="FrequencyInterval"></param>
        /// <param name="FrequencySubDayType"></param>
        /// <param name="FrequencySubDayInterval"></param>
        /// <param name="FrequencyRelativeInterval"></param>
        /// <param name="FrequencyRecurranceFactor"></param>
        /// <param name="ActiveStartDate"></param>
        /// <param name="ActiveEndDate"></param>
        /// <param name="ActiveStartTime"></param>
        /// <param name="ActiveEndTime"></param>
        /// <returns></returns>
        public static String UpdateSchedule(String SQLServer, Boolean NTSecurity, String SQLLoginId, String SQLPassword, String SQLDatabase, String ScheduleName, String NewScheduleName,
                                Boolean Enabled, int FrequencyType, int FrequencyInterval, int FrequencySubDayType, int FrequencySubDayInterval, int FrequencyRelativeInterval,
                                int FrequencyRecurranceFactor, int ActiveStartDate, int ActiveEndDate, int ActiveStartTime, int ActiveEndTime, string UtilitiesServicePath="")
        {
            // Same as AddSchedule, with NewScheduleName inserted right after ScheduleName. The
            // documented parameter list above does not include it, so count positions from this
            // signature.
            string OutputMessage = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // Eighteen values in signature order, the same as in the remote call below.
                    OutputMessage = Helper.oUtilitiesObject.UpdateSchedule(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase, ScheduleName, NewScheduleName, Enabled, FrequencyType,
                        FrequencyInterval, FrequencySubDayType, FrequencySubDayInterval, FrequencyRelativeInterval, FrequencyRecurranceFactor, ActiveStartDate, ActiveEndDate,
                        ActiveStartTime, ActiveEndTime);
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    OutputMessage = PassThruService.UpdateSchedule(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase, ScheduleName, NewScheduleName, Enabled, FrequencyType, FrequencyInterval,
                        FrequencySubDayType, FrequencySubDayInterval, FrequencyRelativeInterval, FrequencyRecurranceFactor, ActiveStartDate, ActiveEndDate,
                        ActiveStartTime, ActiveEndTime);

                    ((IContextChannel)PassThruService).Close();
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            return OutputMessage;
        }

        /// <summary>
        /// Delete a schedule
        /// </summary>
        /// <param name="SQLServer"></param>
        /// <param name="NTSecurity"></param>
        /// <param name="SQLLoginId"></param>
        /// <param name="SQLPassword"></param>
        /// <param name="SQLDatabase"></param>
        /// <param name="ScheduleName"></param>
        /// <param name="ForceDelete"></param>
        /// <returns></returns>
        public static String DeleteSchedule(String SQLServer, Boolean NTSecurity, String SQLLoginId, String SQLPassword, String SQLDatabase, String ScheduleName, Boolean ForceDelete, string UtilitiesServicePath="")
        {
            // Forwards ScheduleName and ForceDelete with the connection values; the message from
            // the executing side is returned unchanged.
            string OutputMessage = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // ForceDelete is passed as given; what it changes is decided by the called
                    // side.
                    OutputMessage = Helper.oUtilitiesObject.DeleteSchedule(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase, ScheduleName, ForceDelete);
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    OutputMessage = PassThruService.DeleteSchedule(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase, ScheduleName, ForceDelete);

                    ((IContextChannel)PassThruService).Close();
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            return OutputMessage;
        }

        /// <summary>
        /// Attach a schedule to a job
        /// </summary>
        /// <param name="SQLServer"></param>
        /// <param name="NTSecurity"></param>
        /// <param name="SQLLoginId"></param>
        /// <param name="SQLPassword"></param>
        /// <param name="SQLDatabase"></param>
        /// <param name="JobName"></param>
        /// <param name="ScheduleName"></param>
        /// <returns></returns>
        public static String AttachSchedule(String SQLServer, Boolean NTSecurity, String SQLLoginId, String SQLPassword, String SQLDatabase, String JobName, String ScheduleName, string UtilitiesServicePath="")
        {
            // Links a schedule to a job: JobName comes before ScheduleName, two adjacent strings
            // whose swap would compile.
            string OutputMessage = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // Same argument order as the remote call in the else branch.
                    OutputMessage = Helper.oUtilitiesObject.AttachSchedule(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase, JobName, ScheduleName);
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    OutputMessage = PassThruService.AttachSchedule(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase, JobName, ScheduleName);

                    ((IContextChannel)PassThruService).Close();
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            return OutputMessage;
        }

        /// <summary>
        /// Detache a schedule from a job
        /// </summary>
        /// <param name="SQLServer"></param>
        /// <param name="NTSecurity"></param>
        /// <param name="SQLLoginId"></param>
        /// <param name="SQLPassword"></param>
        /// <param name="SQLDatabase"></param>
        /// <param name="JobName"></param>
        /// <param name="ScheduleName"></param>
        /// <returns></returns>
        public static String DetachSchedule(String SQLServer, Boolean NTSecurity, String SQLLoginId, String SQLPassword, String SQLDatabase, String JobName, String ScheduleName, string UtilitiesServicePath="")
        {
            // The reverse of AttachSchedule, with identical arguments in identical order.
            string OutputMessage = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // JobName precedes ScheduleName here as well.
                    OutputMessage = Helper.oUtilitiesObject.DetachSchedule(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase, JobName, ScheduleName);
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    OutputMessage = PassThruService.DetachSchedule(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase, JobName, ScheduleName);

                    ((IContextChannel)PassThruService).Close();
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            return OutputMessage;
        }

        /// <summary>
        /// Select the schedule attached to a job if any
        /// </summary>
        /// <param name="SQLServer"></param>
        /// <param name="NTSecurity"></param>
        /// <param name="SQLLoginId"></param>
        /// <param name="SQLPassword"></param>
        /// <param name="SQLDatabase"></param>
        /// <param name="JobName"></param>
        /// <returns></returns>
        public static DataSet SelectJobSchedule(String SQLServer, Boolean NTSecurity, String SQLLoginId, String SQLPassword, String SQLDatabase, String JobName, string UtilitiesServicePath="")
        {
            // Returns the schedule data for one job as a DataSet; an empty or null result is
            // passed through as received.
            DataSet ds = null;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // Keyed only by JobName, after the shared connection values.
                    ds = Helper.oUtilitiesObject.SelectJobSchedule(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase, JobName);
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    ds = PassThruService.SelectJobSchedule(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase, JobName);

                    ((IContextChannel)PassThruService).Close();
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            return ds;
        }

        /// <summary>
        /// Select the job history
        /// </summary>
        /// <param name="SQLServer"></param>
        /// <param name="NTSecurity"></param>
        /// <param name="SQLLoginId"></param>
        /// <param name="SQLPassword"></param>
        /// <param name="SQLDatabase"></param>
        /// <param name="JobName"></param>
        /// <returns></returns>
        public static DataSet SelectJobHistory(String SQLServer, Boolean NTSecurity, String SQLLoginId, String SQLPassword, String SQLDatabase, String JobName, string UtilitiesServicePath="")
        {
            // Returns one job's history as a DataSet. A long history can be a large reply, which
            // the raised receive quotas allow.
            DataSet ds = null;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // JobName is the only filter forwarded.
                    ds = Helper.oUtilitiesObject.SelectJobHistory(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase, JobName);
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    ds = PassThruService.SelectJobHistory(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase, JobName);

                    ((IContextChannel)PassThruService).Close();
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            return ds;
        }

        /// <summary>
        /// Delete the job history
        /// </summary>
        /// <param name="SQLServer"></param>
        /// <param name="NTSecurity"></param>
        /// <param name="SQLLoginId"></param>
        /// <param name="SQLPassword"></param>
        /// <param name="SQLDatabase"></param>
        /// <param name="JobName"></param>
        /// <returns></returns>
        public static String DeleteJobHistory(String SQLServer, Boolean NTSecurity, String SQLLoginId, String SQLPassword, String SQLDatabase, String JobName, string UtilitiesServicePath="")
        {
            // Forwards the job name and returns the executing side's message; it pairs with
            // SelectJobHistory, which takes the same six arguments.
            string OutputMessage = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(UtilitiesServicePath))
                {
                    //this if is for local testing; 
                    if (Helper.oUtilitiesObject == null)
                    {
                        Helper.oUtilitiesObject = new BusinessObjects.UtilitiesClass();
                    }

                    // The history removal is forwarded without any check here.
                    OutputMessage = Helper.oUtilitiesObject.DeleteJobHistory(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase, JobName);
                }
                else
                {
                    //sets up the channel and end point address
                    iUtilities PassThruService = InitializeChannel(UtilitiesServicePath);

                    //call the web service method
                    OutputMessage = PassThruService.DeleteJobHistory(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase, JobName);

                    ((IContextChannel)PassThruService).Close();
                    ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }

            return OutputMessage;
        }

        /// <summary>
        /// Builds a proxy for iUtilities at the given address and stores its factory in ChannelFac
        /// for the caller to close. The public methods call it only with a non-empty path, so
        /// EndpointStr is not null here. The returned proxy is not opened explicitly.
        /// </summary>
        private static iUtilities InitializeChannel(string EndpointStr)
        {
            try
            {
                // Mono's WCF client can deadlock when called on a thread holding the WinForms SynchronizationContext.
                System.Threading.SynchronizationContext.SetSynchronizationContext(null);
                // Declared as the base Binding so that either branch can assign it and the timeout
                // settings further down apply to both binding types.
                System.ServiceModel.Channels.Binding myBinding = null;
                string strEndPoint;

                // Chooses the binding by a case-insensitive substring test: ToLower makes
                // "Net.Tcp" or "NET.TCP" match. Every other address, whether http or anything
                // else, gets BasicHttpBinding.
                if (EndpointStr.ToLower().Contains("net.tcp"))
                {
                    // Every size limit is 2147483647, which is Int32.MaxValue and far above the
                    // binding defaults, so large DataSets or long strings in replies are not
                    // rejected on receipt. SecurityMode.None requires the service endpoint to use
                    // an unsecured NetTcp binding as well; otherwise opening the channel fails.
                    myBinding = new NetTcpBinding();
                    ((NetTcpBinding)myBinding).Security.Mode = SecurityMode.None;
                    ((NetTcpBinding)myBinding).MaxReceivedMessageSize = 2147483647;
                    ((NetTcpBinding)myBinding).MaxBufferSize = 2147483647;
                    ((NetTcpBinding)myBinding).MaxBufferPoolSize = 2147483647;
                    ((NetTcpBinding)myBinding).MaxConnections = 10000000;
                    ((NetTcpBinding)myBinding).ListenBacklog = 10000000;
                    ((NetTcpBinding)myBinding).ReaderQuotas.MaxDepth = 10000;
                    ((NetTcpBinding)myBinding).ReaderQuotas.MaxArrayLength = 2147483647;
                    ((NetTcpBinding)myBinding).ReaderQuotas.MaxBytesPerRead = 2147483647;
                    ((NetTcpBinding)myBinding).ReaderQuotas.MaxNameTableCharCount = 2147483647;
                    ((NetTcpBinding)myBinding).ReaderQuotas.MaxStringContentLength = 2147483647;
                }
                else
                {
                    // MaxBufferSize is set equal to MaxReceivedMessageSize, which WCF requires in
                    // its default buffered transfer mode. With BasicHttpSecurityMode.None only
                    // plain http addresses work; an https address is rejected when the channel is
                    // built.
                    myBinding = new BasicHttpBinding();
                    ((BasicHttpBinding)myBinding).Security.Mode = BasicHttpSecurityMode.None;
                    ((BasicHttpBinding)myBinding).MaxReceivedMessageSize = 2147483647;
                    ((BasicHttpBinding)myBinding).MaxBufferSize = 2147483647;
                    ((BasicHttpBinding)myBinding).MaxBufferPoolSize = 2147483647;
                    ((BasicHttpBinding)myBinding).ReaderQuotas.MaxStringContentLength = 2147483647;
                    ((BasicHttpBinding)myBinding).ReaderQuotas.MaxDepth = 10000;
                    ((BasicHttpBinding)myBinding).ReaderQuotas.MaxArrayLength = 2147483647;
                    ((BasicHttpBinding)myBinding).ReaderQuotas.MaxBytesPerRead = 2147483647;
                }

                // All four binding timeouts become four hours. A call that runs, for example,
                // three hours still completes, and one past four hours fails with a
                // TimeoutException. OpenTimeout also limits how long connecting to an unreachable
                // host can block.
                myBinding.CloseTimeout = TimeSpan.FromHours(4);
                myBinding.SendTimeout = TimeSpan.FromHours(4);
                myBinding.ReceiveTimeout = TimeSpan.FromHours(4);
                myBinding.OpenTimeout = TimeSpan.FromHours(4);

                // The address must be an absolute Uri; otherwise the Uri constructor on the next
                // statement throws UriFormatException, which the catch below passes on to the
                // public method and then its caller.
                strEndPoint = EndpointStr;

                // establish contact information for the service
                System.ServiceModel.EndpointAddress remoteAddress = new System.ServiceModel.EndpointAddress(new Uri(strEndPoint));

                // create a channel that is used by the proxy
                ChannelFac = new ChannelFactory<iUtilities>(myBinding, remoteAddress);

                // CreateChannel opens the factory if it is not yet open. The proxy itself opens on
                // its first operation, within OpenTimeout. OperationTimeout, set next, bounds each
                // request and reply at the same four hours.
                iUtilities channel = ChannelFac.CreateChannel();

                ((IContextChannel)channel).OperationTimeout = TimeSpan.FromHours(4);

                // The caller owns this proxy. It casts it to IContextChannel to close it after its
                // single call, and then closes ChannelFac.
                return channel;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
