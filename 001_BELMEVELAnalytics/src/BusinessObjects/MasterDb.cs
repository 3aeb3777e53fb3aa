/*
 * Wraps the PostgreSQL master database in one MasterDb object. Its nested Part objects (servers,
 * sites, companies, users, settings and more) each hold the SQL for one area and hand it to the
 * shared Fill, Exec or ExecRows. Each call goes through Run, which opens a new connection and
 * transaction from the stored settings, runs the work, commits, and returns any exception as a
 * value instead of throwing it. Command rewrites [Name] to "Name" and binds arguments by position
 * as p0, p1 and so on, so every SQL text must use @pN in argument order. Reads return a DataSet
 * whose table has a fixed name; writes return an empty string on success.
 */
namespace BELMEVEL.Analytics.BusinessObjects
{
    using System;
    using System.Data;
    using System.IO;
    using Npgsql;

    /// <summary>
    /// The master database on PostgreSQL (schema: Scripts/SAN_Create_Master.sql). SQL text writes
    /// column names as [Name]; they become quoted identifiers. Failures come back as ErrorTable.
    /// </summary>
    public partial class MasterDb
    {
        /// <summary>
        /// Connection settings kept for the object's lifetime; each Run passes them to
        /// PgConnection.Open, so no connection stays open between calls.
        /// </summary>
        private readonly string server, loginId, password, database;
        private readonly bool ntSecurity;
        /// <summary>
        /// Static, so every MasterDb instance appends to the same file under the temp folder.
        /// </summary>
        private static readonly string LogFile = Path.Combine(Path.GetTempPath(), "BELMEVELAnalytics", "MasterDb.log");

        /// <summary>
        /// Every nested part gets this instance, so they all share its connection settings and its
        /// EnableLogging flag.
        /// </summary>
        public MasterDb(string sqlServer, bool ntSecurity, string loginId, string password, string database, bool enableLogging)
        {
            server = sqlServer;
            this.ntSecurity = ntSecurity;
            this.loginId = loginId;
            this.password = password;
            this.database = database;
            EnableLogging = enableLogging;
            AnalysisObject = new AnalysisObjectData(this);
            Book = new BookData(this);
            Company = new CompanyData(this);
            Cube = new CubeData(this);
            Diagnostic = new DiagnosticData(this);
            Dimension = new DimensionData(this);
            Function = new FunctionData(this);
            Script = new ScriptData(this);
            Server = new ServerData(this);
            Settings = new SettingsData(this);
            Site = new SiteData(this);
            SiteVersion = new SiteVersionData(this);
            Table = new TableData(this);
            Template = new TemplateData(this);
            User = new UserData(this);
            Variables = new VariablesData(this);
            View = new ViewData(this);
        }

        /// <summary>
        /// Read by Command and by Run's failure path at call time, so changing it later takes
        /// effect on the next call.
        /// </summary>
        public bool EnableLogging { get; set; }
        public AnalysisObjectData AnalysisObject { get; }
        public BookData Book { get; }
        public CompanyData Company { get; }
        public CubeData Cube { get; }
        public DiagnosticData Diagnostic { get; }
        public DimensionData Dimension { get; }
        public FunctionData Function { get; }
        public ScriptData Script { get; }
        public ServerData Server { get; }
        public SettingsData Settings { get; }
        public SiteData Site { get; }
        public SiteVersionData SiteVersion { get; }
        public TableData Table { get; }
        public TemplateData Template { get; }
        public UserData User { get; }
        public VariablesData Variables { get; }
        public ViewData View { get; }

        /// <summary>Base of the nested objects: they run their SQL through the owning MasterDb.</summary>
        public abstract class Part
        {
            /// <summary>
            /// The owner whose Fill, Exec and ExecRows the part calls; it is set once at
            /// construction.
            /// </summary>
            internal readonly MasterDb Db;
            internal Part(MasterDb db) { Db = db; }
        }

        /// <summary>
        /// Fills a table with the given name from the rows the SQL returns, and callers find the
        /// table by that name (for instance "ServerDetails"). On failure the partly filled DataSet
        /// is dropped and the one UtilitiesClass.ErrorData builds from the exception is returned,
        /// so the caller gets a DataSet either way.
        /// </summary>
        internal DataSet Fill(string table, string sql, params object[] args)
        {
            DataSet ds = new DataSet();
            Exception ex = Run(cn => new NpgsqlDataAdapter(Command(cn, sql, args)).Fill(ds, table));
            return ex == null ? ds : UtilitiesClass.ErrorData(ex);
        }

        /// <summary>
        /// Returns an empty string when the statement commits, and the text from
        /// UtilitiesClass.ErrorText otherwise. The count of affected rows is discarded, so a DELETE
        /// or UPDATE that matches no row still reads as success.
        /// </summary>
        internal string Exec(string sql, params object[] args)
        {
            return ErrorXml(Run(cn => Command(cn, sql, args).ExecuteNonQuery()));
        }

        /// <summary>Runs the statement once per row of a UserBooks/UserCubes/UserTemplates table, in one transaction.</summary>
        internal string ExecRows(string sql, DataTable rows)
        {
            // All rows share one connection and one transaction: if any row throws, Run never
            // reaches its commit and none of the rows stay written. An empty table runs nothing
            // and returns an empty string.
            return ErrorXml(Run(cn =>
            {
                // Each row binds User_Id, Site_Id, Item_Id and Enabled to @p0 through @p3 in that
                // order; a missing column or a DBNull value fails the conversion, and with it the
                // whole batch.
                foreach (DataRow r in rows.Rows)
                    Command(cn, sql, Convert.ToInt32(r["User_Id"]), Convert.ToInt32(r["Site_Id"]), Convert.ToInt32(r["Item_Id"]), Convert.ToBoolean(r["Enabled"])).ExecuteNonQuery();
            }));
        }

        /// <summary>
        /// Returns null on success and the caught exception otherwise, never rethrowing it; Fill
        /// and Exec turn it into their own error values.
        /// </summary>
        private Exception Run(Action<NpgsqlConnection> work)
        {
            try
            {
                // Opens a new connection for every call; if work throws, the transaction is
                // disposed without a commit and nothing is written.
                using (NpgsqlConnection cn = PgConnection.Open(server, ntSecurity, loginId, password, database))
                using (NpgsqlTransaction tx = cn.BeginTransaction())
                {
                    work(cn);
                    // The commit comes only after the whole work delegate finishes, so work with
                    // several statements, as in ExecRows, is all or nothing.
                    tx.Commit();
                }
                return null;
            }
            catch (Exception ex)
            {
                if (EnableLogging) Log("MasterDb: " + ex.Message);
                return ex;
            }
        }

        private NpgsqlCommand Command(NpgsqlConnection cn, string sql, params object[] args)
        {
            // Every [ and ] in the text becomes a double quote, so [Server_Id] reaches PostgreSQL
            // as the quoted, case-sensitive identifier "Server_Id".
            NpgsqlCommand cmd = new NpgsqlCommand(sql.Replace('[', '"').Replace(']', '"'), cn);
            // Argument i binds to the name pi, which matches @pi in the SQL. A null argument is
            // sent as an empty string, so a null stoppedReason, for example, is stored as ''
            // rather than NULL.
            for (int i = 0; i < args.Length; i++) cmd.Parameters.AddWithValue("p" + i, args[i] ?? string.Empty);
            // The log gets the rewritten SQL with its placeholders; parameter values are not
            // written.
            if (EnableLogging) Log("MasterDb: " + cmd.CommandText);
            return cmd;
        }

        private static void Log(string line)
        {
            // Runs on every call; CreateDirectory does nothing when the folder already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(LogFile));
            File.AppendAllText(LogFile, line + Environment.NewLine);
        }

        private static string ErrorXml(Exception ex)
        {
            return ex == null ? string.Empty : UtilitiesClass.ErrorText(ex);
        }

        public class ServerData : Part
        {
            internal ServerData(MasterDb db) : base(db) { }
            /// <summary>
            /// Shared by the SELECT and by both RETURNING clauses, so Update hands back rows of the
            /// same shape as SelectAll.
            /// </summary>
            private const string Cols = "[Server_Id], [Server_UseWebService], [Server_MachineName], [Server_Connection_Method], [Server_AdminPort], [Server_Port], [Server_Stopped], [Server_StoppedReason]";

            public DataSet SelectAll() { return Db.Fill("ServerDetails", "SELECT " + Cols + " FROM sysaf_ServerMaster ORDER BY [Server_MachineName]"); }

            public DataSet Update(int serverId, bool useWebService, string machineName, int connectionMethod, string adminPort, string port, bool stopped, string stoppedReason)
            {
                // Id 0 means a new server: the INSERT leaves Server_Id to the database, ignores
                // @p0, and RETURNING brings back the row with its new id. Any other id updates
                // that row, and an id with no row returns an empty table rather than an error.
                string sql = serverId == 0
                    ? "INSERT INTO sysaf_ServerMaster ([Server_UseWebService], [Server_MachineName], [Server_Connection_Method], [Server_AdminPort], [Server_Port], [Server_Stopped], [Server_StoppedReason]) VALUES (@p1, @p2, @p3, @p4, @p5, @p6, @p7) RETURNING " + Cols
                    : "UPDATE sysaf_ServerMaster SET [Server_UseWebService] = @p1, [Server_MachineName] = @p2, [Server_Connection_Method] = @p3, [Server_AdminPort] = @p4, [Server_Port] = @p5, [Server_Stopped] = @p6, [Server_StoppedReason] = @p7 WHERE [Server_Id] = @p0 RETURNING " + Cols;
                // Arguments are in @p0..@p7 order; serverId is passed even for the INSERT so the
                // other values keep their positions.
                return Db.Fill("ServerDetails", sql, serverId, useWebService, machineName, connectionMethod, adminPort, port, stopped, stoppedReason);
            }

            public string Delete(int serverId) { return Db.Exec("DELETE FROM sysaf_ServerMaster WHERE [Server_Id] = @p0", serverId); }

            public string SetServerStatus(int serverId, bool stopped, string reason)
            {
                // Changes only the two stop columns and leaves the rest of the server row as it
                // is.
                return Db.Exec("UPDATE sysaf_ServerMaster SET [Server_Stopped] = @p1, [Server_StoppedReason] = @p2 WHERE [Server_Id] = @p0", serverId, stopped, reason);
            }
        }

        public class SiteData : Part
        {
            /// <summary>
            /// A site's company and user links are reached as Site.Company and Site.User, which are
            /// separate from the top-level Company and User parts.
            /// </summary>
            internal SiteData(MasterDb db) : base(db) { Company = new SiteCompanyData(db); User = new SiteUserData(db); }
            public SiteCompanyData Company { get; }
            public SiteUserData User { get; }

            /// <summary>
            /// Reads the sysaf_SiteServersView view, not the sysaf_SiteMaster table that Update and
            /// Delete write.
            /// </summary>
            public DataSet SelectAll() { return Db.Fill("SiteDetails", "SELECT * FROM sysaf_SiteServersView ORDER BY [Site_Description]"); }
            public DataSet Select(string description) { return Db.Fill("SiteDetails", "SELECT * FROM sysaf_SiteServersView WHERE [Site_Description] = @p0", description); }
            public DataSet Select(int siteId) { return Db.Fill("SiteDetails", "SELECT * FROM sysaf_SiteServersView WHERE [Site_Id] = @p0", siteId); }

            public DataSet Update(int siteId, int serverId, string description, bool locked, string lockedReason, string sqlServer, bool useNtSecurity, string loginId, string password,
                string sqlCollation, string sqlDatabase, string stagingDatabase, string subjectDatabase, string olapServer, int olapVersion, string olapDatabase, string ssisServer, string version)
            {
                // Only a negative id inserts: -1 creates a site, while 0 goes to the UPDATE and
                // changes only a row whose Site_Id is 0. Both branches return the whole saved row
                // through RETURNING *.
                string sql = siteId < 0
                    ? "INSERT INTO sysaf_SiteMaster ([Server_Id], [Site_Description], [Site_Locked], [Site_LockedReason], [Site_SQLServer], [Site_SQLUseNtSecurity], [Site_SQLLoginId], [Site_SQLPassword], [Site_SQLCollation], [Site_SQLDatabase], [Site_StagingDatabase], [Site_SubjectDatabase], [Site_OLAPServer], [Site_OLAPVersion], [Site_OLAPDatabase], [Site_SSISServer], [Site_Version]) " +
                      "VALUES (@p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15, @p16, @p17) RETURNING *"
                    : "UPDATE sysaf_SiteMaster SET [Server_Id] = @p1, [Site_Description] = @p2, [Site_Locked] = @p3, [Site_LockedReason] = @p4, [Site_SQLServer] = @p5, [Site_SQLUseNtSecurity] = @p6, [Site_SQLLoginId] = @p7, [Site_SQLPassword] = @p8, [Site_SQLCollation] = @p9, " +
                      "[Site_SQLDatabase] = @p10, [Site_StagingDatabase] = @p11, [Site_SubjectDatabase] = @p12, [Site_OLAPServer] = @p13, [Site_OLAPVersion] = @p14, [Site_OLAPDatabase] = @p15, [Site_SSISServer] = @p16, [Site_Version] = @p17 WHERE [Site_Id] = @p0 RETURNING *";
                // The seventeen column values follow siteId in @p1..@p17 order; an argument moved
                // out of place can land in the wrong column when the types agree.
                return Db.Fill("SiteDetails", sql, siteId, serverId, description, locked, lockedReason, sqlServer, useNtSecurity, loginId, password,
                    sqlCollation, sqlDatabase, stagingDatabase, subjectDatabase, olapServer, olapVersion, olapDatabase, ssisServer, version);
            }

            public string Delete(int siteId) { return Db.Exec("DELETE FROM sysaf_SiteMaster WHERE [Site_Id] = @p0", siteId); }
            /// <summary>
            /// Changes only the version column of one site.
            /// </summary>
            public string SetSiteVersion(int siteId, string version) { return Db.Exec("UPDATE sysaf_SiteMaster SET [Site_Version] = @p1 WHERE [Site_Id] = @p0", siteId, version); }
        }

        public class SiteCompanyData : Part
        {
            internal SiteCompanyData(MasterDb db) : base(db) { }
            public DataSet SelectBySite(int siteId) { return Db.Fill("SiteCompanyDetails", "SELECT * FROM sysaf_SiteCompaniesView WHERE [Site_Id] = @p0 ORDER BY [Company_Code]", siteId); }
            /// <summary>
            /// Returns only the Site_Id column, with one row per site linked to the company.
            /// </summary>
            public DataSet SelectByCompany(int companyId) { return Db.Fill("SiteCompanyDetails", "SELECT [Site_Id] FROM sysaf_SiteCompanies WHERE [Company_Id] = @p0", companyId); }
            /// <summary>
            /// unnest turns the id array into one row per company, each paired with siteId. The
            /// INSERT has no column list, so it relies on the table's column order (site first),
            /// and ON CONFLICT DO NOTHING skips clashing rows instead of failing. Nothing is
            /// removed, so replacing a site's companies takes Delete and then Update, as two
            /// separate transactions. An empty array inserts nothing.
            /// </summary>
            public string Update(int siteId, int[] companyIds) { return Db.Exec("INSERT INTO sysaf_SiteCompanies SELECT @p0, unnest(@p1) ON CONFLICT DO NOTHING", siteId, companyIds); }
            /// <summary>
            /// Removes every company link of the site, not just one company.
            /// </summary>
            public string Delete(int siteId) { return Db.Exec("DELETE FROM sysaf_SiteCompanies WHERE [Site_Id] = @p0", siteId); }
        }

        public class SiteUserData : Part
        {
            internal SiteUserData(MasterDb db) : base(db) { }

            public DataSet SelectBySite(int siteId)
            {
                // Joins the link table to the user master so the rows carry user codes, sorted by
                // code.
                return Db.Fill("SiteUserDetails", "SELECT u.[User_Id], u.[User_Code] FROM sysaf_SiteUsers su JOIN sysaf_UserMaster u ON u.[User_Id] = su.[User_Id] WHERE su.[Site_Id] = @p0 ORDER BY u.[User_Code]", siteId);
            }

            public DataSet SelectByUser(int userId)
            {
                // The same join seen from the user side, returning site ids and descriptions
                // sorted by description.
                return Db.Fill("SiteUserDetails", "SELECT s.[Site_Id], s.[Site_Description] FROM sysaf_SiteUsers su JOIN sysaf_SiteMaster s ON s.[Site_Id] = su.[Site_Id] WHERE su.[User_Id] = @p0 ORDER BY s.[Site_Description]", userId);
            }

            /// <summary>
            /// Works like SiteCompanyData.Update: unnest gives one row per user id, clashing rows
            /// are skipped, and nothing is removed.
            /// </summary>
            public string Update(int siteId, int[] userIds) { return Db.Exec("INSERT INTO sysaf_SiteUsers SELECT @p0, unnest(@p1) ON CONFLICT DO NOTHING", siteId, userIds); }
            public string Delete(int siteId) { return Db.Exec("DELETE FROM sysaf_SiteUsers WHERE [Site_Id] = @p0", siteId); }
        }

        public class SiteVersionData : Part
        {
            internal SiteVersionData(MasterDb db) : base(db) { }
            /// <summary>
            /// The latest version is the row with the highest SiteVersion_Id, not the highest
            /// version text; an empty table gives a DataSet with no rows.
            /// </summary>
            public DataSet SelectMax() { return Db.Fill("SiteVersionDetails", "SELECT [SiteVersion_Version] FROM sysaf_SiteVersion ORDER BY [SiteVersion_Id] DESC LIMIT 1"); }
        }

        public class CompanyData : Part
        {
            internal CompanyData(MasterDb db) : base(db) { }
            public DataSet Select(string companyCode) { return Db.Fill("CompanyDetails", "SELECT * FROM sysaf_CompanyMaster WHERE [Company_Code] = @p0", companyCode); }
            public DataSet Select(int companyId) { return Db.Fill("CompanyDetails", "SELECT * FROM sysaf_CompanyMaster WHERE [Company_Id] = @p0", companyId); }
            public DataSet SelectAll() { return Db.Fill("CompanyDetails", "SELECT * FROM sysaf_CompanyMaster ORDER BY [Company_Code]"); }

            public DataSet Update(int companyId, string code, string localDescription, string sqlServer, bool useNtSecurity, string sqlLoginId, string sqlPassword, string database, bool enabled, bool useOperCredentials, string companyVersion)
            {
                // Unlike sites and users, 0 and negative ids both insert here; only a positive id
                // updates.
                string sql = companyId <= 0 // FormCompanies sends 0 for a company not yet configured
                    ? "INSERT INTO sysaf_CompanyMaster ([Company_Code], [Company_LocalDescription], [Company_SQLServer], [Company_UseNtSecurity], [Company_SQLLoginId], [Company_SQLPassword], [Company_Database], [Company_Enabled], [Company_UseOperCredentials], [Company_Version]) " +
                      "VALUES (@p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10) RETURNING *"
                    : "UPDATE sysaf_CompanyMaster SET [Company_Code] = @p1, [Company_LocalDescription] = @p2, [Company_SQLServer] = @p3, [Company_UseNtSecurity] = @p4, [Company_SQLLoginId] = @p5, [Company_SQLPassword] = @p6, " +
                      "[Company_Database] = @p7, [Company_Enabled] = @p8, [Company_UseOperCredentials] = @p9, [Company_Version] = @p10 WHERE [Company_Id] = @p0 RETURNING *";
                // Arguments follow companyId in @p1..@p10 order; RETURNING * gives back the saved
                // row with its id.
                return Db.Fill("CompanyDetails", sql, companyId, code, localDescription, sqlServer, useNtSecurity, sqlLoginId, sqlPassword, database, enabled, useOperCredentials, companyVersion);
            }
        }

        public class UserData : Part
        {
            /// <summary>
            /// A user's book, cube and template rights are reached through these nested parts.
            /// </summary>
            internal UserData(MasterDb db) : base(db) { Book = new UserBookData(db); Cube = new UserCubeData(db); Template = new UserTemplateData(db); }
            public UserBookData Book { get; }
            public UserCubeData Cube { get; }
            public UserTemplateData Template { get; }

            /// <summary>
            /// The table is named OperatorDetails rather than after the user table, and callers
            /// find it by that name.
            /// </summary>
            public DataSet Select(string userCode) { return Db.Fill("OperatorDetails", "SELECT * FROM sysaf_UserMaster WHERE [User_Code] = @p0", userCode); }
            public DataSet SelectAll() { return Db.Fill("OperatorDetails", "SELECT * FROM sysaf_UserMaster ORDER BY [User_Code]"); }

            public DataSet Update(int userId, string userCode, bool locked, bool loggedIn, bool automaticLogin, bool allowViewTemplates, bool allowViewBooks, bool allowCreateBooks,
                bool allowChangeBooks, bool allowDeleteBooks, bool allowViewCubes, int defaultSite, int currentSite, string lockedReason)
            {
                // A negative id inserts; 0 and positive ids go to the UPDATE, which changes
                // nothing when no row has that id. RETURNING * hands back the saved row either
                // way.
                string sql = userId < 0
                    ? "INSERT INTO sysaf_UserMaster ([User_Code], [User_Locked], [User_LoggedIn], [User_AutomaticLogin], [User_AllowViewTemplates], [User_AllowViewBooks], [User_AllowCreateBooks], [User_AllowChangeBooks], [User_AllowDeleteBooks], [User_AllowViewCubes], [User_DefaultSite], [User_CurrentSite], [User_LockedReason]) " +
                      "VALUES (@p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13) RETURNING *"
                    : "UPDATE sysaf_UserMaster SET [User_Code] = @p1, [User_Locked] = @p2, [User_LoggedIn] = @p3, [User_AutomaticLogin] = @p4, [User_AllowViewTemplates] = @p5, [User_AllowViewBooks] = @p6, [User_AllowCreateBooks] = @p7, " +
                      "[User_AllowChangeBooks] = @p8, [User_AllowDeleteBooks] = @p9, [User_AllowViewCubes] = @p10, [User_DefaultSite] = @p11, [User_CurrentSite] = @p12, [User_LockedReason] = @p13 WHERE [User_Id] = @p0 RETURNING *";
                return Db.Fill("OperatorDetails", sql, userId, userCode, locked, loggedIn, automaticLogin, allowViewTemplates, allowViewBooks, allowCreateBooks,
                    allowChangeBooks, allowDeleteBooks, allowViewCubes, defaultSite, currentSite, lockedReason);
            }

            public string UpdateLoggedIn(int userId, bool loggedIn, int siteId)
            {
                // Logging in or out also records the current site, in the same statement.
                return Db.Exec("UPDATE sysaf_UserMaster SET [User_LoggedIn] = @p1, [User_CurrentSite] = @p2 WHERE [User_Id] = @p0", userId, loggedIn, siteId);
            }
        }

        public class SettingsData : Part
        {
            internal SettingsData(MasterDb db) : base(db) { }

            public DataSet Select(string userCode, string location)
            {
                // Returns only name and value pairs for one user and location; an unknown pair
                // gives an empty table.
                return Db.Fill("SettingsDetails", "SELECT [Setting_Name], [Setting_Value] FROM sysaf_Settings WHERE [Setting_User] = @p0 AND [Setting_Location] = @p1", userCode, location);
            }

            public DataSet Update(string userCode, string location, string name, string value)
            {
                // An upsert: a new (user, location, name) key inserts, and an existing one only
                // has its value replaced, with @p3 used in both places. The VALUES list has no
                // column list, so the table's column order must match the argument order.
                // RETURNING gives back the stored pair.
                return Db.Fill("SettingsDetails", "INSERT INTO sysaf_Settings VALUES (@p0, @p1, @p2, @p3) ON CONFLICT ([Setting_User], [Setting_Location], [Setting_Name]) DO UPDATE SET [Setting_Value] = @p3 RETURNING [Setting_Name], [Setting_Value]",
                    userCode, location, name, value);
            }
        }
    }
}
