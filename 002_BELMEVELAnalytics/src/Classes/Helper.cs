/*
 * Helper is one static class that holds process-wide state and the utility methods that read and
 * change it. The state covers environment flags, master-database connection fields, company and
 * user identifiers, translated captions and form return values. Requests to the business layer are
 * XML envelopes: BuildQueryString opens each one with a header and the caller appends a body, then
 * sends it through CCIObject.CallBELMEVEL. Master-database work goes through the cached object
 * from MasterDbObj, and results are screened by CheckBusinessLayerError. Other methods compare and
 * import analysis objects, check SQL and Analysis Services versions and read values from XML
 * nodes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Diagnostics;
using System.IO;
using BELMEVEL_Secure;

namespace BELMEVEL.Analytics.Classes
{
    /// <summary>
    /// Every member is static, so any field set here is visible to every caller in the process. The
    /// request methods read CompanyId, CCIObject and CurrentUser at call time, so these must be
    /// assigned before any request is built or sent.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// Passed as the class argument to every LogClass call in this class, so log entries from
        /// these helpers are grouped under this one label.
        /// </summary>
        private static string ClassName = "BELMEVEL.Analytics.Helper";
        //Declare environment variables
        public static string AnalyticsRelease;
        public static string LatestAnalyticsRelease = "7.0.001";
        public static string MinimumCompanyVersion = "7.0.001";
        public static bool RunEnvironment = false;
        public static bool DevEnvironment =  false;

        /// <summary>
        /// MinSqlVer and MaxSqlVer bound both the SQL Server and the Analysis Services version
        /// checks.
        /// </summary>
        public const Int32 MinSqlVer = 9;//SQL Server 2005
        public const Int32 MaxSqlVer = 12;//SQL Server 2014
        //Declare control variables
        public static bool LoadInProgress = false;
        public static bool LoadFailed = false;
        public static bool ModuleInstalled = true;
        /// <summary>
        /// Set to true by ModifyUserCount once its user-count request has been sent. It is set for
        /// any action code passed in, including a remove, and nothing in this class resets it.
        /// </summary>
        public static bool UserCountAdded = false;
        //Declare global variables
        public static string CompanyId = string.Empty;
        /// <summary>
        /// Trimmed and placed inside a CDATA section in the header of every request that
        /// BuildQueryString builds, and also sent as the Company element of the product message.
        /// Because of the Trim call it must not be null when a request is built, which the
        /// empty-string default ensures until something assigns it.
        /// </summary>
        public static string DsnName = string.Empty;
        public static string IniFile = string.Empty;
        public static string IpAddress = string.Empty;
        public static string LanguageCode = string.Empty;
        /// <summary>
        /// Sent unescaped as the Parent element of the product message that ModifyProductMessage
        /// posts after a user-count change.
        /// </summary>
        public static string ParentId = string.Empty;
        public static string PortNumber = string.Empty;
        public static string Server = string.Empty;
        public static string ShortDateFormat = string.Empty;
        /// <summary>
        /// Recorded as the server name of a company row that GetCompanyId inserts into the master
        /// database when the company is missing.
        /// </summary>
        public static string SQLServerName = string.Empty;
        public static string WrkFile = string.Empty;
        /// <summary>
        /// Holds the date and time strings stamped into the product message. The single myDateTime
        /// instance keeps them between calls, so a later message can reuse a stamp set by an
        /// earlier one.
        /// </summary>
        private struct DateTimeRecord
        {
            /// <summary>
            /// Filled by GetDateString as year, zero-padded month and zero-padded day run together.
            /// </summary>
            internal string DateField;
            /// <summary>
            /// Filled by GetTimeString as hours, minutes, seconds and milliseconds run together.
            /// </summary>
            internal string TimeField;
        }

        //Declare local variables
        private static DateTimeRecord myDateTime = new DateTimeRecord();
        /// <summary>
        /// Created lazily by MasterDbObj and rebuilt when the Master* fields change (oMasterDbSettings
        /// holds the ones it was built with).
        /// </summary>
        private static BELMEVEL.Analytics.BusinessObjects.MasterDb oMasterDbObject;
        private static string oMasterDbSettings;
        public static BELMEVEL.Analytics.AdminTasks.Administration oAdministrationObject;
        public static BELMEVEL.Analytics.BusinessObjects.UtilitiesClass oUtilitiesObject;
        public static BELMEVEL.Analytics.BusinessObjects.AnalyticsDb oAnalyticsDbObject;
        /// <summary>
        /// Passed to the MasterDb constructor and copied onto EnableLogging on each MasterDbObj
        /// call, so it controls logging for all master-database access made through this class.
        /// </summary>
        public static bool ServerLogRequired = false;

        //Options
        public static bool ClientServer = false;
        /// <summary>
        /// Used twice: as part of the settings key that decides whether MasterDbObj rebuilds its
        /// object, and as the WindowsAuthentication value written by CreateMasterDbString.
        /// </summary>
        public static bool MasterNtSecurity = false;
        public static bool SaveBuildAndBOInfo = false;

        //Form Return Values
        public static bool ShowAdministrator = false;
        public static bool ShowInitialDBSetup = false;
        public static bool ShowSetup = false;
        public static bool ShowViewer = false;
        public static bool MasterDBSettingsFound = false;
        public static bool MasterDbCreateFailed = false;
        public static bool MasterDBSetupCanceled = false;
        public static bool SeperatePanesChanged = false;
        public static ActionType Action = ActionType.Viewer;
        public static bool SaveSqlScripts = false;

        //Other
        public static string HelpName;
        public static string HelpPathName;
        /// <summary>
        /// Default folder used by SaveDebugFile when no folder name is given; the folder is created
        /// on demand if it does not exist.
        /// </summary>
        public static string TempPathName;
        /// <summary>
        /// Written into the settings XML by CreateMasterDbString but not included in the key
        /// MasterDbObj compares, so changing only the collation does not cause the cached MasterDb
        /// to be rebuilt.
        /// </summary>
        public static string MasterCollation;
        public static string MasterDatabase;
        public static string MasterLoginId;
        public static string MasterPassword;
        public static string MasterSqlServer;
        public static string FormReturnValue;
        public static string BELMEVELBaseDir;
        public static string BELMEVELInst;
        public static string BELMEVELSession;
        public static int ViewerSeats = 0;
        //Translations
        public static string TransYes;
        public static string TransNo;
        public static string TransInProgress;
        public static string TransComplete;
        public static string TransFailed;
        public static string TransSkipped;
        public static string TransMaster;
        public static string TransAnalyticsSQL;
        public static string TransAnalyticsOLAP;
        public static string TransMessage;
        public static string TransStatus;
        public static string NewSiteDescription;
        public static string NewJobDescription;
        //Sysproreportingservices
        public static sysproreportingservices.sysproreportingservices CCIObject;
        /// <summary>
        /// Parent window for the error and warning dialogs shown by the analysis-object check,
        /// export and import helpers, which pass it to CheckBusinessLayerError and MsgClass.
        /// </summary>
        public static FormMain MainForm;

        #region Check Functions
        /// <summary>
        /// Returns true when the object still has cube or dimension links in the master database.
        /// Both queries are filtered by ObjectId, so any returned row counts as a hit. No
        /// business-layer error check is made here; a table that is missing from the result comes
        /// back as null and is simply skipped.
        /// </summary>
        public static bool CheckAnalysisObjectInUse(int ObjectId)
        {
            // _MethodStart defaults to the current time and is replaced by WriteMethodStart's
            // return only when logging is on. The catch block logs the message with that start
            // time and rethrows, and the finally block writes the end entry, so each exit is
            // logged. Most methods below repeat this pattern.
            DateTime _MethodStart = System.DateTime.Now;
            string _MethodName = "CheckAnalysisObjectInUse";
            if (LogClass.LogRequired == true) { _MethodStart = LogClass.WriteMethodStart(Helper.ClassName, _MethodName, ObjectId); }
            
            try
            {
                bool ObjectInUse = false;
                // Both data sets are fetched before either is scanned, so a query failure throws
                // even when the cube check alone would have found a hit.
                DataSet dsAnalysisObjectCubes = Helper.MasterDbObj().AnalysisObject.Cubes.SelectByObject(ObjectId);
                DataTable dtAnalysisObjectCubes = dsAnalysisObjectCubes.Tables["AnalysisObjectCubesDetails"];

                DataSet dsAnalysisObjectDimensions = Helper.MasterDbObj().AnalysisObject.Dimensions.SelectAll(ObjectId);
                DataTable dtAnalysisObjectDimensions = dsAnalysisObjectDimensions.Tables["AnalysisObjectDimensionsDetails"];
                
                //Check cubes
                if (dtAnalysisObjectCubes != null)
                {
                    foreach (DataRow dr in dtAnalysisObjectCubes.Rows)
                    {
                        // Ids are compared as text, so ObjectId 12 matches a column value of "12"
                        // but the comparison is exact and ordinal-style; no numeric conversion of
                        // the column takes place.
                        if (string.Compare(ObjectId.ToString(), dr["AnalysisObject_Id"].ToString()) == 0)
                        {
                            ObjectInUse = true;
                            break;
                        }
                    }
                }

                //Check dimensions
                if (!ObjectInUse && dtAnalysisObjectDimensions != null)
                {
                    // Reached only when no cube row matched, so a hit in the cube table skips the
                    // dimension scan entirely.
                    foreach (DataRow dr in dtAnalysisObjectDimensions.Rows)
                    {
                        if (string.Compare(ObjectId.ToString(), dr["AnalysisObject_Id"].ToString()) == 0)
                        {
                            ObjectInUse = true;
                            break;
                        }
                    }
                }

                return ObjectInUse;
            }
            catch (Exception err)
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodException(Helper.ClassName, _MethodName, err.Message, _MethodStart); }
                throw err;
            }
            finally
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodEnd(Helper.ClassName, _MethodName, _MethodStart); }
            }
        }

        /// <summary>
        /// Decides whether an imported analysis object must be written and under which name. It
        /// returns false when an object with the same name, description, package, cubes and
        /// dimensions already exists, so nothing needs importing. It returns true with NewName set
        /// to a free name, or with OldObjectId set when the name belongs to a standard object that
        /// keeps its name.
        /// </summary>
        public static bool CheckAnalysisObject(string Name, string Description, string PackageName, List<string> CubeList, List<string> DimensionList, out string NewName, out int OldObjectId)
        {
            DateTime _MethodStart = System.DateTime.Now;
            string _MethodName = "CheckAnalysisObject";
            if (LogClass.LogRequired == true) { _MethodStart = LogClass.WriteMethodStart(Helper.ClassName, _MethodName, Name, Description, PackageName); }

            try
            {
                bool ObjectExists = false;
                NewName = Name;
                OldObjectId = -1;
                // The suffix counter starts at 1 and is incremented before use, so the first
                // renamed candidate is "Name (2)", then "Name (3)" and so on.
                int i = 1;
                bool ObjectFound = true;

                //Get html, baseobject
                string sName, sDescription, sPackageName;
                sName = sPackageName = sDescription = string.Empty;
                int iObjectId, iObjectStandard;
                iObjectId = iObjectStandard = 0;
                List<string> sCubeNameList = new List<string>();
                List<string> sDimensionNameList = new List<string>();

                //Load Analysis Objects
                DataSet dsAnalysisObject = Helper.MasterDbObj().AnalysisObject.SelectAll();
                // Display and raise are both true, so an error from loading the object list shows
                // nothing here and instead throws with message 222 prefixed to the business-layer
                // text.
                Helper.CheckBusinessLayerError(dsAnalysisObject, true, true, Helper.MainForm, MsgClass.Item(222));
                DataTable dtAnalysisObject = dsAnalysisObject.Tables["AnalysisObjectDetails"];

                //Check object
                //Loop through until either object details match, or new name is uniquie
                while (ObjectFound == true)
                {
                    // Reset on every pass of the outer loop, because each pass tests a new
                    // candidate name against the whole object list.
                    bool NameMatch, CubeMatch, DimensionMatch, DescMatch;
                    NameMatch = CubeMatch = DimensionMatch = DescMatch = false;

                    //Loop through analysis objects
                    foreach (DataRow dr in dtAnalysisObject.Rows)
                    {
                        // int.Parse throws on an empty or non-numeric id or standard flag; the
                        // exception is logged and rethrown by the outer catch.
                        iObjectId = int.Parse(dr["AnalysisObject_Id"].ToString());
                        sName = dr["AnalysisObject_Name"].ToString();
                        sDescription = dr["AnalysisObject_Description"].ToString();
                        sPackageName = dr["AnalysisObject_PackageName"].ToString();
                        iObjectStandard = int.Parse(dr["AnalysisObject_Standard"].ToString());

                        // Names match without regard to case and are tested against the current
                        // candidate NewName, not the original Name, so later passes look for the
                        // suffixed names.
                        if (string.Compare(NewName, sName, true) == 0) //Object Names Match
                        {
                            NameMatch = true;

                            //compare description and packagename
                            if (string.Compare(Description, sDescription, true) != 0 || string.Compare(PackageName, sPackageName, true) != 0)
                            {
                                // Breaking here leaves DescMatch, CubeMatch and DimensionMatch
                                // false, which sends the resolution step below into the
                                // rename-or-keep branch.
                                break;
                            }

                            DescMatch = true;

                            //compare cubes
                            //Get cubes for existing object
                            DataSet dsObjectCubes = Helper.MasterDbObj().AnalysisObject.Cubes.SelectByObject(iObjectId);
                            Helper.CheckBusinessLayerError(dsObjectCubes, true, true, Helper.MainForm, MsgClass.Item(226, sName));
                            DataTable dtObjectCubes = dsObjectCubes.Tables["AnalysisObjectCubesDetails"];
                            // The two name lists are reused across passes and rows, so they are
                            // cleared before each fill to avoid carrying names over from an
                            // earlier object.
                            sCubeNameList.Clear();
                            foreach (DataRow drCubes in dtObjectCubes.Rows)
                            {
                                sCubeNameList.Add(drCubes["Cube_Name"].ToString());
                            }

                            //Compare cube lists
                            CubeMatch = Helper.CompareLists(CubeList, sCubeNameList);
                            // CompareLists sorts both lists in place, so the caller's CubeList
                            // comes back sorted, and it compares case-sensitively, unlike the name
                            // test above.
                            if (!CubeMatch)
                            {
                                break;
                            }

                            //Compare dimensions
                            //Get dimensions for existing object
                            DataSet dsObjectDimensions = Helper.MasterDbObj().AnalysisObject.Dimensions.SelectAll(iObjectId);
                            Helper.CheckBusinessLayerError(dsObjectDimensions, true, true, Helper.MainForm, MsgClass.Item(227, sName));
                            DataTable dtObjectDimensions = dsObjectDimensions.Tables["AnalysisObjectDimensionsDetails"];
                            sDimensionNameList.Clear();
                            foreach (DataRow drDimensions in dtObjectDimensions.Rows)
                            {
                                sDimensionNameList.Add(drDimensions["Dimension_Name"].ToString());
                            }

                            //Compare dimension lists
                            DimensionMatch = Helper.CompareLists(DimensionList, sDimensionNameList);
                            // The loop stops at the first row whose name matches, whatever the
                            // dimension result, so iObjectId and iObjectStandard keep that row's
                            // values for the resolution step.
                            break;
                        }
                    }

                    // NameMatch true means the candidate name is taken; false means no row carries
                    // it and the candidate can be used as it is.
                    if (NameMatch) //Object already exists
                    {
                        // An identical object already exists, so the loop ends with ObjectExists
                        // still false and the caller skips the import.
                        if (DescMatch && CubeMatch != false && DimensionMatch != false)
                        {
                            ObjectFound = false;
                            break;
                        }

                        // Example: importing "Sales" when a non-standard "Sales" differs in
                        // description. Pass one renames to "Sales (2)"; if no row has that name,
                        // pass two ends with ObjectExists true and NewName "Sales (2)".
                        if (iObjectStandard == 0)
                        {
                            i++;
                            NewName = Name + " (" + i + ")";
                        }
                        else
                        {
                            // A matching name on a standard object ends the search without
                            // renaming: the name stays as it is and the existing object's id is
                            // handed back through OldObjectId.
                            ObjectFound = false;
                            OldObjectId = iObjectId;
                            ObjectExists = true;
                        }
                    }
                    else
                    {
                        // No row has the candidate name, so the object is new under NewName and
                        // the caller should add it.
                        ObjectFound = false;
                        ObjectExists = true;
                    }
                }

                // True means the caller should write the object under NewName; false means an
                // identical object is already present and nothing needs to be written.
                return ObjectExists;
            }
            catch (Exception err)
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodException(Helper.ClassName, _MethodName, err.Message, _MethodStart); }
                throw err;
            }
            finally
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodEnd(Helper.ClassName, _MethodName, _MethodStart); }
            }
        }

        /// <summary>
        /// Check Analytics assemblies are the same version as AdminService
        /// </summary>
        /// <param name="ParentForm">Form that generates message</param>
        /// <param name="AdminServicePath">Admin Service EndPoint name/address</param>
        /// <returns>True if okay, else false</returns>
        public static bool CheckAssemblyVersions(Form ParentForm, string AdminServicePath)
        {
            DateTime _MethodStart = System.DateTime.Now;
            string _MethodName = "CheckAssemblyVersions";
            if (LogClass.LogRequired == true) { _MethodStart = LogClass.WriteMethodStart(Helper.ClassName, _MethodName, AdminServicePath); }

            try
            {
                string sAssemblyLocalInfo, sAssemblyServerInfo;
                // Starts true and is cleared only by a positive mismatch, so files that cannot be
                // compared on either side never cause a false result. The version list request
                // below sits outside the inner try, so its failure reaches the outer catch and is
                // rethrown.
                bool VersionsEqual = true;

                //Get the requested assembly names
                string sAssemblyNames = Helper.GetAppServerFile("SF", "SAN_VersionList.xml");

                //Get server version list from admin service
                XmlDocument xmlServerData = new XmlDocument();
                // Any failure talking to the admin service is swallowed here and turned into an
                // empty string, which the next test reports to the user as message 403 and answers
                // with false rather than throwing.
                try
                {
                    sAssemblyServerInfo = ServerAdminTasks.GetAssemblyVersion(sAssemblyNames, AdminServicePath);
                }
                catch
                {
                    sAssemblyServerInfo = string.Empty;
                }

                if (string.IsNullOrEmpty(sAssemblyServerInfo))
                {
                    MsgClass.DisplayCritical(ParentForm, MsgClass.Item(403, AdminServicePath));
                    return false;
                }
                else
                {
                    xmlServerData.LoadXml(sAssemblyServerInfo);
                }

                //Get local version information
                XmlDocument xmlLocalData = new XmlDocument();
                // The same name list drives both sides, so the local and server documents describe
                // the same set of files.
                sAssemblyLocalInfo = GetAssemblyVersion(sAssemblyNames);

                if (string.IsNullOrEmpty(sAssemblyLocalInfo))
                {
                    MsgClass.DisplayCritical(ParentForm, MsgClass.Item(404));
                    return false;
                }
                else
                {
                    xmlLocalData.LoadXml(sAssemblyLocalInfo);
                }

                //Compare version information
                string sName, sVersion, sAssemblyXPath;
                XmlNode xmlAssemblyNode;
                // Driven from the local list: only files named locally are compared, and extra
                // files known only to the server are ignored.
                foreach (XmlNode xmlNode in xmlLocalData.SelectNodes(@"//AssemblyInformation/File"))
                {
                    sName = sVersion = string.Empty;
                    sName = Helper.GetXMLAttrValue(xmlNode, "Name", false, string.Empty);
                    sVersion = Helper.GetXMLAttrValue(xmlNode, "Version", false, string.Empty);

                    //Find server version for local filename
                    string ServerName, ServerVersion;
                    ServerName = ServerVersion = string.Empty;
                    // A file missing on disk is written by GetAssemblyVersion without a Version
                    // attribute, so it is skipped here and the server lookup is not made for it.
                    if (!string.IsNullOrEmpty(sName) && !string.IsNullOrEmpty(sVersion))
                    {
                        sAssemblyXPath = string.Format(@"//AssemblyInformation/File[@Name='{0}']", sName);
                        xmlAssemblyNode = Helper.GetXMLNode(xmlServerData, sAssemblyXPath, "File", false);
                        if (xmlAssemblyNode != null)
                        {
                            ServerName = Helper.GetXMLAttrValue(xmlAssemblyNode, "Name", false, string.Empty);
                            ServerVersion = Helper.GetXMLAttrValue(xmlAssemblyNode, "Version", false, string.Empty);
                        }
                    }

                    if (string.Compare(ServerName, sName) == 0 && string.Compare(ServerVersion, sVersion) != 0)
                    {   //Versions differ, so return false
                        VersionsEqual = false;
                        break;
                    }
                }

                return VersionsEqual;
            }
            catch (Exception err)
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodException(Helper.ClassName, _MethodName, err.Message, _MethodStart); }
                throw err;
            }
            finally
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodEnd(Helper.ClassName, _MethodName, _MethodStart); }
            }
        }

        /// <summary>
        /// Check that BusinessLayer connection exists
        /// </summary>
        /// <param name="UtilitiesServicePath">Connection string</param>
        public static bool CheckBusinessConnection(string UtilitiesServicePath)
        {
            DateTime _MethodStart = System.DateTime.Now;
            string _MethodName = "CheckBusinessConnection";
            if (LogClass.LogRequired == true) { _MethodStart = LogClass.WriteMethodStart(Helper.ClassName, _MethodName, UtilitiesServicePath); }

            try
            {
                // Any exception from the connection check is logged and answered with false
                // instead of being rethrown, so the caller only ever sees true or false.
                ServerUtilityTasks.CheckConnection(UtilitiesServicePath);
                return true;
            }
            catch (Exception err)
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodException(Helper.ClassName, _MethodName, err.Message, _MethodStart); }
                return false;
            }
            finally
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodEnd(Helper.ClassName, _MethodName, _MethodStart); }
            }
        }
        #endregion
        #region SQL Server Functions
        /// <summary>
        /// Check sql server version and return result as SqlVersion server name responds plus name, serice pack and edition causes errer
        /// </summary>
        /// <param name="UtilitiesServicePath"></param>
        /// <param name="ServerName">Server name to check</param>
        /// <param name="UseNtSecurity">Use NT Authentication</param>
        /// <param name="LoginId">Loginid if useing SA</param>
        /// <param name="Password">Password</param>
        /// <param name="VersionString">Version parts retunred</param>
        /// <param name="SqlVersion">Retun the  actual version</param>
        /// <returns>Empty if pass, else error message</returns>
        public static string CheckSQLServerVersion(string UtilitiesServicePath, string ServerName, bool UseNtSecurity, string LoginId, string Password, out string VersionString, out Int32 SqlVersion)
        {
            DateTime _MethodStart = System.DateTime.Now;
            string _MethodName = "CheckSQLServerVersion";
            // The password is logged only as a run of asterisks of the same length, so its value
            // never reaches the log file.
            if (LogClass.LogRequired == true) { _MethodStart = LogClass.WriteMethodStart(Helper.ClassName, _MethodName, ServerName, UseNtSecurity, LoginId, "".PadRight(Password.Length, '*')); }

            try
            {
                string sVersion, sReturnValue;
                string[] sVersionData;
                string vVersion, vServicePack, vEdition, sProductName;
                Int32 iVersion;

                SqlVersion = 0;
                VersionString = string.Empty;
                // The reply is expected to be a comma-separated text of major version, service
                // pack and edition, or an error XML reply from the business layer.
                sVersion = ServerUtilityTasks.GetServerMajorVersion(ServerName, UseNtSecurity, LoginId, Password, UtilitiesServicePath);
                // Neither display nor raise is requested, so an error comes back only as text; an
                // empty result means the reply is version data and can be parsed.
                sReturnValue = Helper.CheckBusinessLayerError(sVersion, false, false, null, string.Empty);
                if (string.IsNullOrEmpty(sReturnValue))
                {
                    // Index 1 and 2 are read without a length check, so a reply with fewer than
                    // three parts throws, which is then logged and rethrown by the catch below.
                    sVersionData = sVersion.Split(new char[] { ',' });
                    vVersion = sVersionData[0];
                    sProductName = "SQL Server " + vVersion;
                    vServicePack = sVersionData[1];
                    vEdition = sVersionData[2];
                    // Only the part before the first dot is kept. Example: "10.5" becomes "10",
                    // which parses to 10 and maps to SQL Server 2008.
                    if (vVersion.Contains("."))
                    {
                        vVersion = vVersion.Substring(0, vVersion.IndexOf("."));
                    }
                    iVersion = Int32.Parse(vVersion);
                    // A major version of zero gives message 16, while a version outside MinSqlVer
                    // to MaxSqlVer gives message 15; either way the method still fills the output
                    // values below.
                    if (iVersion == 0)
                    {
                        sReturnValue = MsgClass.Item(16);
                    }
                    else if (iVersion < Helper.MinSqlVer || iVersion > Helper.MaxSqlVer)
                    {
                        // Example: major version 13 is above MaxSqlVer 12, so message 15 is
                        // returned and the product name stays "SQL Server 13.0", built from the
                        // raw first part before truncation.
                        sReturnValue = MsgClass.Item(15);
                    }
                    else
                    {
                        // Each value in the allowed range 9 to 12 has a case here, so an in-range
                        // version always gets a year-based product name.
                        switch (iVersion)
                        {
                            case 9:
                                sProductName = "SQL Server 2005";
                                break;
                            case 10:
                                sProductName = "SQL Server 2008";
                                break;
                            case 11:
                                sProductName = "SQL Server 2012";
                                break;
                            case 12:
                                sProductName = "SQL Server 2014";
                                break;
                        }
                    }

                    // Example: reply "10.5,SP2,Express" gives VersionString "SQL Server 2008 SP2
                    // (Express)" and SqlVersion 10. An empty service pack or edition part is left
                    // out along with its separator.
                    VersionString = sProductName;
                    SqlVersion = iVersion;
                    if (!string.IsNullOrEmpty(vServicePack))
                    {
                        VersionString += " " + vServicePack;
                    }
                    if (!string.IsNullOrEmpty(vEdition))
                    {
                        VersionString += " (" + vEdition + ")";
                    }
                }
                // Empty means the server passed; otherwise the text explains why. The out values
                // are set even when the version is out of range, so callers can still show what
                // was found.
                return sReturnValue;
            }
            catch (Exception err)
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodException(Helper.ClassName, _MethodName, err.Message, _MethodStart); }
                throw err;
            }
            finally
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodEnd(Helper.ClassName, _MethodName, _MethodStart); }
            }
        }

        /// <summary>
        /// Check Olap server version and return result as string and Int
        /// </summary>
        /// <param name="UtilitiesServicePath"></param>
        /// <param name="ServerName">Server name to check</param>
        /// <param name="VersionString">Version parts retunred</param>
        /// <param name="SqlVersion">Retun the  actual version</param>
        /// <returns>Empty if pass, else error message</returns>
        public static string CheckOLAPServerVersion(string UtilitiesServicePath, string ServerName, out string VersionString, out Int32 OlapVersion)
        {
            DateTime _MethodStart = System.DateTime.Now;
            string _MethodName = "CheckOLAPServerVersion";
            if (LogClass.LogRequired == true) { _MethodStart = LogClass.WriteMethodStart(Helper.ClassName, _MethodName, ServerName); }

            try
            {
                string sVersion, sReturnValue;
                string vVersion, vServicePack, vEdition, sProductName;
                Int32 iVersion;

                OlapVersion = 0;
                VersionString = string.Empty;
                sVersion = ServerUtilityTasks.GetOLAPServerVersion(ServerName, UtilitiesServicePath);
                sReturnValue = Helper.CheckBusinessLayerError(sVersion, false, false, null, string.Empty);
                if (string.IsNullOrEmpty(sReturnValue))
                {
                    vVersion = string.Empty;
                    vServicePack = string.Empty;
                    vEdition = string.Empty;
                    // Unlike the SQL check, a reply without commas is accepted and taken whole as
                    // the version; a reply with commas must still have at least three parts.
                    if (sVersion.Contains(","))
                    {
                        string[] sVersionData = sVersion.Split(new char[] { ',' });
                        vVersion = sVersionData[0];
                        vServicePack = sVersionData[1];
                        vEdition = sVersionData[2];
                    }
                    else
                    {
                        vVersion = sVersion;
                    }

                    // The product name is only set for versions 9 to 12, so for zero or
                    // out-of-range versions VersionString carries at most the service pack and
                    // edition.
                    sProductName = string.Empty;
                    if (vVersion.Contains("."))
                    {
                        vVersion = vVersion.Substring(0, vVersion.IndexOf("."));
                    }
                    // Example: "11.0" is cut to "11" and maps to Analysis Services Server 2012.
                    // Text that is not numeric makes Int32.Parse throw, which is logged and
                    // rethrown.
                    iVersion = Int32.Parse(vVersion);
                    if (iVersion == 0)
                    {
                        sReturnValue = MsgClass.Item(462);
                    }
                    else if (iVersion < Helper.MinSqlVer || iVersion > Helper.MaxSqlVer)
                    {
                        sReturnValue = MsgClass.Item(463);
                    }
                    else
                    {
                        switch (iVersion)
                        {
                            case 9:
                                sProductName = "Analysis Services Server 2005";
                                break;
                            case 10:
                                sProductName = "Analysis Services Server 2008";
                                break;
                            case 11:
                                sProductName = "Analysis Services Server 2012";
                                break;
                            case 12:
                                sProductName = "Analysis Services Server 2014";
                                break;
                        }
                    }

                    // The output is composed in the same way as the SQL check: product name, then
                    // the service pack, then the edition in brackets.
                    VersionString = sProductName;
                    OlapVersion = iVersion;
                    if (!string.IsNullOrEmpty(vServicePack))
                    {
                        VersionString += " " + vServicePack;
                    }
                    if (!string.IsNullOrEmpty(vEdition))
                    {
                        VersionString += " (" + vEdition + ")";
                    }
                }
                return sReturnValue;
            }
            catch (Exception err)
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodException(Helper.ClassName, _MethodName, err.Message, _MethodStart); }
                throw err;
            }
            finally
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodEnd(Helper.ClassName, _MethodName, _MethodStart); }
            }
        }
        #endregion


        #region Helper Functions
        /// <summary>
        /// Compares two string lists containing the same number of enties
        /// </summary>
        /// <param name="List1">List1 to compare</param>
        /// <param name="List2">List2 to compare</param>
        /// <returns>True if entries match, else false</returns>
        public static bool CompareLists(List<string> List1, List<string> List2)
        {
            // Lists of different lengths are unequal at once; otherwise both are sorted and
            // compared position by position, so order does not matter but duplicates do.
            bool ListsEqual = true;
            if (List1.Count != List2.Count)
            {
                ListsEqual = false;
            }
            else
            {
                // Sorting happens in place, so both caller lists come back reordered after this
                // call.
                List1.Sort();
                List2.Sort();
                for (int i = 0; i < List1.Count; i++)
                {
                    // The comparison is case-sensitive. Example: ["B","A"] against ["a","b"] sorts
                    // to ["A","B"] and ["a","b"], and "A" against "a" is unequal, so the result is
                    // false.
                    if (string.Compare(List1[i], List2[i]) != 0)
                    {
                        ListsEqual = false;
                        break;
                    }
                }
            }

            return ListsEqual;
        }

        /// <summary>
        /// Builds the master-database settings XML from the Master* fields. The values, including
        /// the password, are XML-escaped before insertion.
        /// </summary>
        public static string CreateMasterDbString()
        {
            DateTime _MethodStart = System.DateTime.Now;
            string _MethodName = "CreateMasterDbString";
            if (LogClass.LogRequired == true) { _MethodStart = LogClass.WriteMethodStart(Helper.ClassName, _MethodName); }

            try
            {
                StringBuilder sbDetails = new StringBuilder();
                sbDetails.Append("<MasterDbDetails>");
                sbDetails.Append("<ServerDetails>");
                sbDetails.Append(string.Format("<ServerName>{0}</ServerName>", System.Security.SecurityElement.Escape(Helper.MasterSqlServer)));
                // The flag is written by bool.ToString, so the element contains "True" or "False".
                sbDetails.Append(string.Format("<WindowsAuthentication>{0}</WindowsAuthentication>", Helper.MasterNtSecurity.ToString()));
                sbDetails.Append(string.Format("<LoginId>{0}</LoginId>", System.Security.SecurityElement.Escape(Helper.MasterLoginId)));
                sbDetails.Append(string.Format("<Password>{0}</Password>", System.Security.SecurityElement.Escape(Helper.MasterPassword)));
                sbDetails.Append("</ServerDetails>");
                sbDetails.Append("<DatabaseDetails>");
                sbDetails.Append(string.Format("<DatabaseName>{0}</DatabaseName>", System.Security.SecurityElement.Escape(Helper.MasterDatabase)));
                sbDetails.Append(string.Format("<Collation>{0}</Collation>", System.Security.SecurityElement.Escape(Helper.MasterCollation)));
                sbDetails.Append("</DatabaseDetails>");
                sbDetails.Append("</MasterDbDetails>");

                return sbDetails.ToString();
            }
            catch (Exception err)
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodException(Helper.ClassName, _MethodName, err.Message, _MethodStart); }
                throw err;
            }
            finally
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodEnd(Helper.ClassName, _MethodName, _MethodStart); }
            }
        }

        /// <summary>
        /// Create Server File that can be saved back to Admin service
        /// </summary>
        /// <param name="FileContent">File Contents to save</param>
        /// <param name="EncryptFile">Whether to encrypt file contents</param>
        /// <returns>Xml to save back to Admin Service</returns>
        public static string CreateServerFile(string FileContent, bool EncryptFile)
        {
            DateTime _MethodStart = System.DateTime.Now;
            string _MethodName = "CreateServerFile";
            if (LogClass.LogRequired == true) { _MethodStart = LogClass.WriteMethodStart(Helper.ClassName, _MethodName, EncryptFile); }

            try
            {
                XmlDocument doc = new XmlDocument();
                // The content is carried in a CDATA section under a single BELMEVELAnalytics root
                // element, so markup inside the content is kept as text rather than parsed as XML.
                doc.LoadXml("<BELMEVELAnalytics/>");
                XmlCDataSection cdSection = null;
                if (EncryptFile)
                {
                    BELMEVELEncryption encrypt = new BELMEVELEncryption();
                    // When encryption is requested, the CDATA section holds the output of
                    // EncryptXMLString instead of the plain content.
                    cdSection = doc.CreateCDataSection(encrypt.EncryptXMLString(FileContent));
                }
                else
                {
                    cdSection = doc.CreateCDataSection(FileContent);
                }
                doc.DocumentElement.AppendChild(cdSection);
                // OuterXml returns the root element with its CDATA child and no XML declaration.
                return doc.OuterXml;
            }
            catch (Exception err)
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodException(Helper.ClassName, _MethodName, err.Message, _MethodStart); }
                throw err;
            }
            finally
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodEnd(Helper.ClassName, _MethodName, _MethodStart); }
            }
        }

        /// <summary>
        /// Create Database Indexes in specified database
        /// </summary>
        /// <param name="ServerName">Server to connect to</param>
        /// <param name="UseNtSecurity">Nt Security or SQL</param>
        /// <param name="LoginId">Sa Login</param>
        /// <param name="Password">Sa Password</param>
        /// <param name="DatabaseName">Database to create indexes in</param>
        /// <param name="UtilitiesServicePath">Utilities connection</param>
        public static void CreateSiteIndexes(string ServerName, bool UseNtSecurity, string LoginId, string Password, string DatabaseName, string UtilitiesServicePath)
        {
            DateTime _MethodStart = System.DateTime.Now;
            string _MethodName = "CreateSiteIndexes";
            if (LogClass.LogRequired == true) { _MethodStart = LogClass.WriteMethodStart(Helper.ClassName, _MethodName, UtilitiesServicePath, ServerName, UseNtSecurity, LoginId, "".PadRight(Password.Length, '*'), DatabaseName); }

            try
            {
                try
                {
                    // An empty script is the default, so if no row matches the filter below, the
                    // split yields no batches and nothing is run.
                    string sIndexes = string.Empty;
                    DataSet dsScripts = Helper.MasterDbObj().Script.Select("Create", "CreateAnalyticsIndexes");
                    DataTable dtScript = dsScripts.Tables["ScriptDetails"];
                    foreach (DataRow dr in dtScript.Rows)
                    {
                        // The first row whose SQL-version column, trimmed and compared without
                        // regard to case, reads "All" is used; rows for specific versions are
                        // ignored.
                        if (string.Compare("All", dr["Script_SQLVersion"].ToString().Trim(), true) == 0)
                        {
                            sIndexes = dr["Script_Content"].ToString();
                            break;
                        }
                    }

                    // RemoveEmptyEntries drops empty pieces, such as the one produced when the
                    // script starts with the marker or has two markers in a row.
                    string[] sScriptList = sIndexes.Split(new string[] { "--SANBreak" }, StringSplitOptions.RemoveEmptyEntries);
                    //Split command by '--SANBreak' and invoke each command separately
                    {
                        string sReturnValue = string.Empty;
                        foreach (string sScript in sScriptList)
                        {
                            // Batches run in script order. Display and raise are both set in the
                            // check that follows, so the first failing batch throws and the
                            // batches after it are not run.
                            sReturnValue = ServerUtilityTasks.RunSqlScript(ServerName, UseNtSecurity, LoginId, Password, DatabaseName, sScript, true, UtilitiesServicePath);
                            Helper.CheckBusinessLayerError(sReturnValue, true, true, null, MsgClass.Item(165, DatabaseName));
                        }
                    }
                }
                catch (Exception err)
                {
                    if (LogClass.LogRequired == true) { LogClass.WriteMethodException(Helper.ClassName, _MethodName, err.Message, _MethodStart); }
                    throw err;
                }
            }
            finally
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodEnd(Helper.ClassName, _MethodName, _MethodStart); }
            }

        }

        /// <summary>
        /// Delete BELMEVEL file from the app server company folder
        /// </summary>
        /// <param name="Type">Type of file</param>
        /// <param name="FileName">Filename to delete</param>
        public static void DeleteAppServerFile(string Type, string FileName)
        {
            DateTime _MethodStart = System.DateTime.Now;
            string _MethodName = "DeleteAppServerFile";
            if (LogClass.LogRequired == true) { _MethodStart = LogClass.WriteMethodStart(Helper.ClassName, _MethodName, Type, FileName); }

            try
            {
                try
                {
                    //Create query
                    StringBuilder sbQuery = new StringBuilder();
                    //Build header
                    sbQuery.Append(BuildQueryString("COMTSA", "Delete"));

                    //Build body
                    sbQuery.Append("<FunctionData>");
                    // The file type goes into the parameter XML and the file reference into the
                    // function XML, mirroring the layout SaveAppServerFile uses for the same
                    // business object with the Update method.
                    sbQuery.Append("<FunctionParameterXmlIn>");
                    sbQuery.Append("<SetupComtsa>");
                    sbQuery.Append("<Parameters>");
                    // The type is inserted without escaping, so it must not contain XML markup
                    // characters.
                    sbQuery.Append(string.Format("<filetype>{0}</filetype>", Type));
                    sbQuery.Append("</Parameters>");
                    sbQuery.Append("</SetupComtsa>");
                    sbQuery.Append("</FunctionParameterXmlIn>");
                    sbQuery.Append("<FunctionXMLIn>");
                    // FileName is appended as raw XML, so it must already be a well-formed
                    // fragment that can sit inside the FunctionXMLIn element.
                    sbQuery.Append(FileName);
                    sbQuery.Append("</FunctionXMLIn>");
                    sbQuery.Append("</FunctionData>");
                    // Closes the Report element that BuildQueryString opened; every request built
                    // in this class must end this way.
                    sbQuery.Append("</Report>");

                    // The reply is discarded, so a business-layer error that comes back as text
                    // rather than as an exception is not detected here.
                    Helper.CCIObject.CallBELMEVEL(string.Empty, sbQuery.ToString());
                }
                catch (Exception err)
                {
                    if (LogClass.LogRequired == true) { LogClass.WriteMethodException(Helper.ClassName, _MethodName, err.Message, _MethodStart); }
                    throw err;
                }
            }
            finally
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodEnd(Helper.ClassName, _MethodName, _MethodStart); }
            }
        }

        /// <summary>
        /// Display Help File
        /// </summary>
        /// <param name="Helpfile"></param>
        public static void DisplayHelpContents(string Helpfile)
        {

        }

        /// <summary>
        /// Writes an AffectedCubes element holding one CubeName per linked cube under ParentNode.
        /// This is the same layout ImportAnalysisObjects reads back through the path
        /// AffectedCubes/CubeName.
        /// </summary>
        public static void ExtractAnalysisObjectCubes(XmlDocument xmlExport, XmlNode ParentNode, int AnalysisObjectId, string AnalysisObjectName)
        {
            DateTime _MethodStart = System.DateTime.Now;
            string _MethodName = "ExtractAnalysisObjectCubes";
            if (LogClass.LogRequired == true) { _MethodStart = LogClass.WriteMethodStart(Helper.ClassName, _MethodName, AnalysisObjectId, AnalysisObjectName); }

            try
            {
                DataSet dsAnalysisObjectCubes = Helper.MasterDbObj().AnalysisObject.Cubes.SelectByObject(AnalysisObjectId);
                // Display and raise are both true, so a business-layer error throws with message
                // 226 naming the object.
                Helper.CheckBusinessLayerError(dsAnalysisObjectCubes, true, true, Helper.MainForm, MsgClass.Item(226, AnalysisObjectName));
                DataTable dtAnalysisObjectCubes = dsAnalysisObjectCubes.Tables["AnalysisObjectCubesDetails"];
                // No element is added for an object without cubes, so an empty AffectedCubes
                // element never appears in the export.
                if (dtAnalysisObjectCubes == null) { return; }
                if (dtAnalysisObjectCubes.Rows.Count == 0) { return; }

                //Create cube aggregation
                XmlNode xmlNode = xmlExport.CreateElement("AffectedCubes");
                ParentNode.AppendChild(xmlNode);

                //Get each cube
                foreach (DataRow dr in dtAnalysisObjectCubes.Rows)
                {
                    //export cube name
                    XmlNode xmlCube = xmlExport.CreateElement("CubeName");
                    xmlCube.InnerText = dr["Cube_Name"].ToString();
                    xmlNode.AppendChild(xmlCube);
                }
            }
            catch (Exception err)
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodException(Helper.ClassName, _MethodName, err.Message, _MethodStart); }
                throw err;
            }
            finally
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodEnd(Helper.ClassName, _MethodName, _MethodStart); }
            }
        }

        public static void ExtractAnalysisObjectDimensions(XmlDocument xmlExport, XmlNode ParentNode, int AnalysisObjectId, string AnalysisObjectName)
        {
            DateTime _MethodStart = System.DateTime.Now;
            string _MethodName = "ExtractAnalysisObjectDimensions";
            if (LogClass.LogRequired == true) { _MethodStart = LogClass.WriteMethodStart(Helper.ClassName, _MethodName, AnalysisObjectId, AnalysisObjectName); }

            try
            {
                DataSet dsAnalysisObjectDimensions = Helper.MasterDbObj().AnalysisObject.Dimensions.SelectAll(AnalysisObjectId);
                // Raise is false here, unlike the cube export, so an error is shown to the user
                // and processing continues; a failed result without the details table then returns
                // below without exporting any dimensions.
                Helper.CheckBusinessLayerError(dsAnalysisObjectDimensions, true, false, Helper.MainForm, MsgClass.Item(227, AnalysisObjectName));
                DataTable dtAnalysisObjectDimensions = dsAnalysisObjectDimensions.Tables["AnalysisObjectDimensionsDetails"];
                // As with cubes, an object without dimensions gets no AffectedDimensions element.
                if (dtAnalysisObjectDimensions == null) { return; }
                if (dtAnalysisObjectDimensions.Rows.Count == 0) { return; }

                //Create dimension aggregation
                XmlNode xmlNode = xmlExport.CreateElement("AffectedDimensions");
                ParentNode.AppendChild(xmlNode);

                //Get each dimension
                foreach (DataRow dr in dtAnalysisObjectDimensions.Rows)
                {
                    //export dimension name
                    XmlNode xmlDimension = xmlExport.CreateElement("DimensionName");
                    // Set through InnerText, so any markup characters in a dimension name are
                    // escaped in the exported XML.
                    xmlDimension.InnerText = dr["Dimension_Name"].ToString();
                    xmlNode.AppendChild(xmlDimension);
                }
            }
            catch (Exception err)
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodException(Helper.ClassName, _MethodName, err.Message, _MethodStart); }
                throw err;
            }
            finally
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodEnd(Helper.ClassName, _MethodName, _MethodStart); }
            }
        }

        /// <summary>
        /// Retrieve BELMEVEL file from the app server company folder
        /// </summary>
        /// <param name="FileType">Type of file</param>
        /// <param name="Option">Option value for the file type</param>
        /// <returns>File contents</returns>
        public static string GetAppServerFile(string FileType, string Option = "")
        {
            DateTime _MethodStart = System.DateTime.Now;
            string _MethodName = "GetAppServerFile";
            if (LogClass.LogRequired == true) { _MethodStart = LogClass.WriteMethodStart(Helper.ClassName, _MethodName, FileType, Option); }

            try
            {

                //Create query
                StringBuilder sbQuery = new StringBuilder();
                //Build header
                sbQuery.Append(BuildQueryString("COMQSA", "Query"));

                //Build body
                sbQuery.Append("<FunctionData>");
                // The parameter block is fixed to a single D element with the text "try", whatever
                // file type is requested.
                sbQuery.Append("<FunctionParameterXmlIn><D>try</D></FunctionParameterXmlIn>");
                sbQuery.Append("<FunctionXMLIn>");
                sbQuery.Append("<Query>");
                sbQuery.Append("<Key>");
                sbQuery.Append(string.Format("<FileType>{0}</FileType>", FileType));
                sbQuery.Append("</Key>");
                // The option element depends on the file type. Example: FileType "SF" with Option
                // "SAN_VersionList.xml" adds Option/Filename holding that name. Types not listed
                // here send only the key.
                if (FileType == "SF" || FileType == "BS")
                {
                    sbQuery.Append(string.Format("<Option><Filename>{0}</Filename></Option>", Option));
                }
                if (FileType == "CO" || FileType == "DV")
                {
                    sbQuery.Append(string.Format("<Option><CompanyId>{0}</CompanyId></Option>", Option));
                }
                if (FileType == "CV")
                {
                    sbQuery.Append(string.Format("<Option><OlapVersion>{0}</OlapVersion></Option>", Option));
                }
                // "DV" also matched the CompanyId branch above, so a DV query carries two Option
                // elements, both holding the same Option value.
                if (FileType == "DV")
                {
                    sbQuery.Append(string.Format("<Option><ScriptFileName>{0}</ScriptFileName></Option>", Option));
                }
                if (FileType == "TC")
                {
                    sbQuery.Append(string.Format("<Option><Tables>{0}</Tables></Option>", Option));
                }
                sbQuery.Append("</Query>");
                sbQuery.Append("</FunctionXMLIn>");
                sbQuery.Append("</FunctionData>");
                sbQuery.Append("</Report>");

                // The raw reply is returned unchecked; callers such as CheckAssemblyVersions use
                // it directly as the file contents.
                return Helper.CCIObject.CallBELMEVEL(string.Empty, sbQuery.ToString());
            }
            catch (Exception err)
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodException(Helper.ClassName, _MethodName, err.Message, _MethodStart); }
                throw err;
            }
            finally
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodEnd(Helper.ClassName, _MethodName, _MethodStart); }
            }
        }

        /// <summary>
        /// Retrieve BELMEVEL file from the app server company folder
        /// </summary>
        /// <param name="FileType">Type of file</param>
        /// <param name="Option">Option value for the file type</param>
        /// <param name="ClientFileName">Client file name</param>
        /// <returns>File contents</returns>
        public static string GetAppServerFile(string FileType, string Option, string ClientFileName)
        {
            DateTime _MethodStart = System.DateTime.Now;
            string _MethodName = "GetAppServerFile";
            if (LogClass.LogRequired == true) { _MethodStart = LogClass.WriteMethodStart(Helper.ClassName, _MethodName, FileType, ClientFileName, ClientFileName); }

            try
            {

                //Create query
                StringBuilder sbQuery = new StringBuilder();
                //Build header
                sbQuery.Append(BuildQueryString("COMQSA", "Query"));

                //Build body
                sbQuery.Append("<FunctionData>");
                sbQuery.Append("<FunctionParameterXmlIn><D>try</D></FunctionParameterXmlIn>");
                sbQuery.Append("<FunctionXMLIn>");
                sbQuery.Append("<Query>");
                sbQuery.Append("<Key>");
                sbQuery.Append(string.Format("<FileType>{0}</FileType>", FileType));
                sbQuery.Append("</Key>");
                // Only "SF" and "PT" carry a file name option in this overload; the other type
                // codes accepted by the first overload are not handled here.
                if (FileType == "SF" || FileType == "PT")
                {
                    sbQuery.Append(string.Format("<Option><Filename>{0}</Filename></Option>", Option));
                }
                sbQuery.Append("</Query>");
                sbQuery.Append("</FunctionXMLIn>");
                sbQuery.Append("</FunctionData>");
                sbQuery.Append("</Report>");

                // ClientFileName is wrapped in CDATA, so characters such as angle brackets in it
                // do not break this XML; it is sent as the first argument of CallBELMEVEL, which
                // the other requests leave empty.
                string sSecureData = "<?xml version='1.0' encoding='Windows-1252'?>" +
                    "<test>" +
                    "<filename><![CDATA[" + ClientFileName + "]]></filename>" +
                    "<objecttype>f</objecttype>" +
                    "</test>";

                return Helper.CCIObject.CallBELMEVEL(sSecureData, sbQuery.ToString() );
            }
            catch (Exception err)
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodException(Helper.ClassName, _MethodName, err.Message, _MethodStart); }
                throw err;
            }
            finally
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodEnd(Helper.ClassName, _MethodName, _MethodStart); }
            }
        }

        /// <summary>
        /// Extract error from business layer return value
        /// </summary>
        /// <param name="BusinessReturnValue">Business Layer Return Value</param>
        /// <returns>Error text if exists, else empty string</returns>
        public static string GetBusinessLayerError(string BusinessReturnValue)
        {
            DateTime _MethodStart = System.DateTime.Now;
            string _MethodName = "GetBusinessLayerError";
            if (LogClass.LogRequired == true) { _MethodStart = LogClass.WriteMethodStart(Helper.ClassName, _MethodName); }

            try
            {
                string sReturnValue = string.Empty;
                // A plain substring test: only a reply containing the text "ErrorTable" is parsed,
                // and a reply that has it but lacks an ErrorTable/ErrorMessage node makes
                // InnerText throw on the null result.
                if (BusinessReturnValue.Contains("ErrorTable"))
                {
                    XmlDocument xmlReturnData = new XmlDocument();
                    xmlReturnData.LoadXml(BusinessReturnValue);
                    sReturnValue = xmlReturnData.SelectSingleNode("//ErrorTable/ErrorMessage").InnerText;
                }
                return sReturnValue;
            }
            catch (Exception err)
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodException(Helper.ClassName, _MethodName, err.Message, _MethodStart); }
                throw err;
            }
            finally
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodEnd(Helper.ClassName, _MethodName, _MethodStart); }
            }
        }

        /// <summary>
        /// Extract error from business layer return value
        /// </summary>
        /// <param name="BusinessReturnValue">Business Layer Return Value</param>
        /// <returns>Error text if exists, else empty string</returns>
        public static string GetBusinessLayerError(DataSet BusinessReturnValue)
        {
            DateTime _MethodStart = System.DateTime.Now;
            string _MethodName = "GetBusinessLayerError";
            if (LogClass.LogRequired == true) { _MethodStart = LogClass.WriteMethodStart(Helper.ClassName, _MethodName); }

            try
            {
                string sReturnValue = string.Empty;
                // Only the first row's message is returned, and an ErrorTable with no rows makes
                // Rows[0] throw.
                if (BusinessReturnValue.Tables["ErrorTable"] != null)
                {
                    sReturnValue = BusinessReturnValue.Tables["ErrorTable"].Rows[0]["ErrorMessage"].ToString();
                }
                return sReturnValue;
            }
            catch (Exception err)
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodException(Helper.ClassName, _MethodName, err.Message, _MethodStart); }
                throw err;
            }
            finally
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodEnd(Helper.ClassName, _MethodName, _MethodStart); }
            }
        }

        /// <summary>
        /// Catches error message in return value, and optionally displays and/or raises as an error
        /// </summary>
        /// <param name="BusinessReturnValue">Business Layer Return Value</param>
        /// <param name="DisplayError">Display error message on parent form</param>
        /// <param name="RaiseException">Raise error and throw exception back to caller</param>
        /// <param name="ErrorParentForm">Parent Form to attach error to</param>
        /// <param name="ClientMessage">Detailed error to attach to message</param>
        /// <returns></returns>
        public static string CheckBusinessLayerError(object BusinessReturnValue, bool DisplayError, bool RaiseException, Form ErrorParentForm, string ClientMessage)
        {
            DateTime _MethodStart = System.DateTime.Now;
            string _MethodName = "CheckBusinessLayerError";
            if (LogClass.LogRequired == true) { _MethodStart = LogClass.WriteMethodStart(Helper.ClassName, _MethodName); }

            try
            {
                string sError = string.Empty;
                bool ErrorExists = false;
                // A null result counts as an error with message 151, so a missing reply is treated
                // like a failed one.
                if (BusinessReturnValue == null)
                {
                    sError = MsgClass.Item(151);
                    ErrorExists = true;
                }
                else if (BusinessReturnValue.GetType() == typeof(System.String))
                {
                    // String replies are scanned for the text "ErrorTable" and parsed as XML only
                    // then, so any other text, including version data, passes as no error.
                    string sReturnValue = BusinessReturnValue.ToString();
                    if (sReturnValue.Contains("ErrorTable"))
                    {
                        XmlDocument xmlReturnData = new XmlDocument();
                        xmlReturnData.LoadXml(BusinessReturnValue.ToString());
                        sError = xmlReturnData.SelectSingleNode("//ErrorTable/ErrorMessage").InnerText;
                        ErrorExists = true;
                    }
                }
                else if (BusinessReturnValue.GetType() == typeof(System.Data.DataSet))
                {
                    // A data set signals an error by containing a table named ErrorTable; only its
                    // first row's message is used.
                    DataSet dsReturnValue = (DataSet)BusinessReturnValue;
                    if (dsReturnValue.Tables["ErrorTable"] != null)
                    {
                        sError = dsReturnValue.Tables["ErrorTable"].Rows[0]["ErrorMessage"].ToString();
                        ErrorExists = true;
                    }
                }
                else if (BusinessReturnValue.GetType() == typeof(System.Data.DataTable))
                {
                    // A data table is an error only when its name is exactly "ErrorTable"; values
                    // of any other type are never treated as errors.
                    DataTable dtReturnValue = (DataTable)BusinessReturnValue;
                    if (string.Compare(dtReturnValue.TableName, "ErrorTable") == 0)
                    {
                        sError = dtReturnValue.Rows[0]["ErrorMessage"].ToString();
                        ErrorExists = true;
                    }
                }

                // Example: ClientMessage "Cannot load cubes" and business text "Timeout" give
                // "Cannot load cubes", two line breaks, then "Timeout". With no business text,
                // ClientMessage is used alone, and message 172 is used when both are empty.
                if (ErrorExists)
                {
                    if (string.IsNullOrEmpty(sError))
                    {
                        if (string.IsNullOrEmpty(ClientMessage))
                        {
                            sError = MsgClass.Item(172);
                        }
                        else
                        {
                            sError = ClientMessage;
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(ClientMessage))
                        {
                            sError = ClientMessage + Environment.NewLine + Environment.NewLine + sError;
                        }
                    }
                    if (LogClass.LogRequired == true) { LogClass.WriteMethodMessage(Helper.ClassName, _MethodName, sError); }

                    // Raising needs display to be set too, and then the exception replaces the
                    // dialog. Display alone shows a critical message and returns the text; with
                    // display off the text is only returned and RaiseException is ignored.
                    if (DisplayError)
                    {
                        if (RaiseException) { throw new Exception(sError); }
                        MsgClass.DisplayCritical(ErrorParentForm, sError);
                    }
                }

                // Empty when no error was found, so callers can test the result with
                // IsNullOrEmpty.
                return sError;
            }
            catch (Exception err)
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodException(Helper.ClassName, _MethodName, err.Message, _MethodStart); }
                throw err;
            }
            finally
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodEnd(Helper.ClassName, _MethodName, _MethodStart); }
            }
        }

        /// <summary>
        /// Returns requested assembly paths and versions through xml
        /// </summary>
        /// <param name="AssemblyNames">Xml containing tree assemblies to obtaion version information from</param>
        /// <returns>Assembly version information as Xml</returns>
        public static string GetAssemblyVersion(string AssemblyNames)
        {
            DateTime _MethodStart = System.DateTime.Now;
            string _MethodName = "GetAssemblyVersion";
            if (LogClass.LogRequired == true) { _MethodStart = LogClass.WriteMethodStart(Helper.ClassName, _MethodName); }

            try
            {
                // Only the exact empty string is rejected here; null is not caught by this test
                // and instead fails when the reader is created below.
                if (AssemblyNames == string.Empty)
                {
                    throw new Exception("Assembly names not provided");
                }

                // The input is read forward-only, and every element named File at any depth
                // supplies one file name.
                XmlReader xmlAssemblies = XmlReader.Create(new StringReader(AssemblyNames));
                string sFile;
                DateTime creationTime, writeTime;
                FileAttributes Attr;
                StringBuilder sbXmlData = new StringBuilder();

                sbXmlData.Append("<AssemblyInformation>");
                while (xmlAssemblies.Read())
                {
                    if (xmlAssemblies.IsStartElement() && xmlAssemblies.Name == "File")
                    {
                        // ReadString returns the element's text and moves the reader on, so each
                        // File element is handled once.
                        sFile = xmlAssemblies.ReadString();
                        sbXmlData.Append("<File");
                        // The name is written into the attribute without escaping, so a name
                        // containing a double quote would break the returned XML.
                        sbXmlData.Append(string.Format(" Name=\"{0}\"", sFile));
                        // Names are resolved against the application's startup folder, so relative
                        // names such as a plain DLL file name refer to files next to the
                        // executable.
                        string assemblyPath = Path.Combine(Application.StartupPath, sFile);
                        // A missing file still gets a File element, but with only the Name
                        // attribute; CheckAssemblyVersions skips such entries because they have no
                        // Version.
                        if (File.Exists(assemblyPath))
                        {
                            creationTime = File.GetCreationTimeUtc(assemblyPath);
                            writeTime = File.GetLastWriteTimeUtc(assemblyPath);
                            Attr = File.GetAttributes(assemblyPath);
                            FileVersionInfo v = FileVersionInfo.GetVersionInfo(assemblyPath);
                            sbXmlData.Append(string.Format(" Version=\"{0}\"", v.FileVersion));
                            sbXmlData.Append(string.Format(" ReadOnly=\"{0}\"", ((Attr & FileAttributes.ReadOnly) == FileAttributes.ReadOnly).ToString()));
                            sbXmlData.Append(string.Format(" FileSize=\"{0}\"", new FileInfo(assemblyPath).Length));
                            // The times are UTC but formatted with the current culture's short
                            // date and time patterns, so the text differs between machines with
                            // different regional settings.
                            sbXmlData.Append(string.Format(" DateCreated=\"{0}\"", creationTime.ToShortDateString()));
                            sbXmlData.Append(string.Format(" TimeCreated=\"{0}\"", creationTime.ToShortTimeString()));
                            sbXmlData.Append(string.Format(" DateModified=\"{0}\"", writeTime.ToShortDateString()));
                            sbXmlData.Append(string.Format(" TimeModified=\"{0}\"", writeTime.ToShortTimeString()));
                        }

                        sbXmlData.Append("/>");
                    }
                }

                sbXmlData.Append("</AssemblyInformation>");
                return sbXmlData.ToString();
            }
            catch (Exception err)
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodException(Helper.ClassName, _MethodName, err.Message, _MethodStart); }
                throw err;
            }
            finally
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodEnd(Helper.ClassName, _MethodName, _MethodStart); }
            }
        }

        /// <summary>
        /// Extract CompanyId from Master Database with company details, create if requested
        /// </summary>
        /// <param name="CompanyCode">Company code from Business Layer</param>
        /// <param name="Description">Description from Business Layer</param>
        /// <param name="Database">Database string</param>
        /// <param name="AddCompany">Whether to add the company if it doesnt' exist</param>
        /// <returns>CompanyId, or 0 if not found</returns>
        public static Int32 GetCompanyId(string CompanyCode, string Description, string Database, bool AddCompany = true)
        {
            DateTime _MethodStart = System.DateTime.Now;
            string _MethodName = "GetCompanyId";
            if (LogClass.LogRequired == true) { _MethodStart = LogClass.WriteMethodStart(Helper.ClassName, _MethodName, CompanyCode, Description, Database, AddCompany); }

            try
            {
                Int32 iCompanyId = 0;
                DataSet dsCompanies = Helper.MasterDbObj().Company.Select(CompanyCode);

                //Check whether the submitted company already exists, only relevant when creating a new site
                if (dsCompanies.Tables["ErrorTable"] != null)
                {
                    // An error result is thrown straight away with the business-layer message,
                    // instead of being treated as a missing company.
                    throw new Exception(dsCompanies.Tables["ErrorTable"].Rows[0]["ErrorMessage"].ToString());
                }

                DataTable dtCompanies = dsCompanies.Tables["CompanyDetails"];
                if (dtCompanies.Rows.Count == 0)
                {//Company doesn't exist
                    if (AddCompany)
                    {//Add company now and return CompanyId
                        // The current user's password is stored encrypted with
                        // GlobalHelper.EncryptString in the new company row.
                        string sPassword = GlobalHelper.EncryptString(CurrentUser.Password);
                        
                        DataSet dsNewCompanies = Helper.MasterDbObj().Company.Update(-1, CompanyCode, Description, Helper.SQLServerName, CurrentUser.UseNtSecurity, CurrentUser.LoginId, sPassword, Database, false, true, string.Empty);
                        // Display and raise are both set, so a failed insert throws with message
                        // 134 naming the company and the re-read below is not reached.
                        Helper.CheckBusinessLayerError(dsNewCompanies, true, true, null, MsgClass.Item(134, Description));
                        // After the insert the method calls itself to read the new row, so the
                        // returned id is the one stored in the database; AddCompany takes its
                        // default of true in that call.
                        iCompanyId = GetCompanyId(CompanyCode, Description, Database);
                    }
                    else
                    {//Return company not found message
                        // With AddCompany false, a missing company is an exception carrying
                        // message 434 rather than a zero result.
                        throw new Exception(MsgClass.Item(434, Description));
                    }
                }
                else
                {//Get and return company Id
                    string sCompanyId = dtCompanies.Rows[0]["Company_Id"].ToString();
                    // TryParse leaves iCompanyId at 0 when the Company_Id text is not numeric, so
                    // 0 is returned instead of an exception.
                    Int32.TryParse(sCompanyId, out iCompanyId);
                }

                return iCompanyId;
            }
            catch (Exception err)
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodException(Helper.ClassName, _MethodName, err.Message, _MethodStart); }
                throw err;
            }
            finally
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodEnd(Helper.ClassName, _MethodName, _MethodStart); }
            }
        }

        /// <summary>
        /// Retrieve company list from COMQCO
        /// </summary>
        /// <returns>Company list as Xml, or empty of errors</returns>
        public static string GetCompanyList()
        {
            DateTime _MethodStart = System.DateTime.Now;
            string _MethodName = "GetCompanyList";
            if (LogClass.LogRequired == true) { _MethodStart = LogClass.WriteMethodStart(Helper.ClassName, _MethodName); }

            try
            {
                //Build request string
                StringBuilder sbQuery = new StringBuilder();
                sbQuery.Append(BuildQueryString("COMQCO", "Query"));
                sbQuery.Append("<FunctionData>");
                sbQuery.Append("<FunctionParameterXmlIn><D>try</D></FunctionParameterXmlIn>");
                sbQuery.Append("<FunctionXMLIn>");
                sbQuery.Append("<Query>");
                sbQuery.Append("<Option>");
                // The option holds only an empty stylesheet element, so the company list comes
                // back as plain XML without a stylesheet applied.
                sbQuery.Append(string.Format("<XslStylesheet />"));
                sbQuery.Append("</Option>");
                sbQuery.Append("</Query>");
                sbQuery.Append("</FunctionXMLIn>");
                sbQuery.Append("</FunctionData>");
                sbQuery.Append("</Report>");
                // The reply is returned as received, without passing it through
                // CheckBusinessLayerError.
                string sCompanyObject = Helper.CCIObject.CallBELMEVEL(string.Empty, sbQuery.ToString());

                return sCompanyObject;
            }
            catch (Exception err)
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodException(Helper.ClassName, _MethodName, err.Message, _MethodStart); }
                throw err;
            }
            finally
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodEnd(Helper.ClassName, _MethodName, _MethodStart); }
            }
        }

        /// <summary>
        /// Extract latest version from SiteVersion
        /// </summary>
        /// <returns>Release string or empty of not exists</returns>
        public static string GetLatestSiteVersion()
        {
            DateTime _MethodStart = System.DateTime.Now;
            string _MethodName = "GetLatestSiteVersion";
            if (LogClass.LogRequired == true) { _MethodStart = LogClass.WriteMethodStart(Helper.ClassName, _MethodName); }

            try
            {
                DataSet dsSiteVersion = Helper.MasterDbObj().SiteVersion.SelectMax();
                Helper.CheckBusinessLayerError(dsSiteVersion, true, true, null, MsgClass.Item(129));
                DataTable dtSiteVersion = dsSiteVersion.Tables["SiteVersionDetails"];
                // Only the first row is read; if the query returns no rows, Rows[0] throws, and
                // the exception is logged and rethrown.
                return dtSiteVersion.Rows[0]["SiteVersion_Version"].ToString();
            }
            catch (Exception err)
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodException(Helper.ClassName, _MethodName, err.Message, _MethodStart); }
                throw err;
            }
            finally
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodEnd(Helper.ClassName, _MethodName, _MethodStart); }
            }
        }

        /// <summary>
        /// Receive integer value from an attribute in a node, return default if not exists
        /// </summary>
        /// <param name="aNode">The node that contains it</param>
        /// <param name="AttrName">The attribute name</param>
        /// <param name="FailIfNull">Whether to fail if null</param>
        /// <param name="DefaultValue">Default Value</param>
        public static Int32 GetXMLAttrValue(XmlNode aNode, string AttrName, bool FailIfNull, Int32 DefaultValue)
        {
            DateTime _MethodStart = System.DateTime.Now;
            string _MethodName = "GetXMLAttrValue";

            // These XML readers log only on exception and have no start or end entries, so
            // ordinary calls leave no trace in the log.
            try
            {
                Int32 iReturnValue = DefaultValue;
                // A null node throws only when FailIfNull is set; otherwise the default is kept
                // and returned.
                if (aNode == null)
                {
                    if (FailIfNull)
                        throw new System.InvalidProgramException(MsgClass.Item(2, false, AttrName));
                }
                // The default is returned when the attribute is absent. A present attribute is
                // trimmed and parsed, so " 12 " gives 12, while empty or non-numeric text throws a
                // FormatException.
                if (aNode != null && aNode.Attributes.GetNamedItem(AttrName) != null)
                    iReturnValue = ((aNode == null) ? DefaultValue : Int32.Parse(aNode.Attributes.GetNamedItem(AttrName).Value.Trim()));
                return iReturnValue;
            }
            catch (Exception err)
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodException(Helper.ClassName, _MethodName, err.Message, _MethodStart); }
                throw err;
            }
        }

        /// <summary>
        /// Receive string value from an attribute in a node, return default if not exists
        /// </summary>
        /// <param name="aNode">The node that contains it</param>
        /// <param name="AttrName">The attribute name</param>
        /// <param name="FailIfNull">Whether to fail if null</param>
        /// <param name="DefaultValue">Default Value</param>
        public static string GetXMLAttrValue(XmlNode aNode, string AttrName, bool FailIfNull, string DefaultValue)
        {
            DateTime _MethodStart = System.DateTime.Now;
            string _MethodName = "GetXMLAttrValue";

            try
            {
                string sReturnValue = DefaultValue;
                if (aNode == null)
                {
                    if (FailIfNull)
                        throw new System.InvalidProgramException(MsgClass.Item(2, false, AttrName));
                }
                // Example: attribute Name=" Sales " returns "Sales"; an absent attribute returns
                // DefaultValue unchanged, even though a present but empty attribute returns an
                // empty string.
                if (aNode != null && aNode.Attributes.GetNamedItem(AttrName) != null)
                    sReturnValue = ((aNode == null) ? DefaultValue : aNode.Attributes.GetNamedItem(AttrName).Value.Trim());
                return sReturnValue;
            }
            catch (Exception err)
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodException(Helper.ClassName, _MethodName, err.Message, _MethodStart); }
                throw err;
            }
        }

        /// <summary>
        /// Receive boolean value from an attribute in a node, return default if not exists
        /// </summary>
        /// <param name="aNode">The node that contains it</param>
        /// <param name="AttrName">The attribute name</param>
        /// <param name="FailIfNull">Whether to fail if null</param>
        /// <param name="DefaultValue">Default Value</param>
        public static bool GetXMLAttrValue(XmlNode aNode, string AttrName, bool FailIfNull, bool DefaultValue)
        {
            DateTime _MethodStart = System.DateTime.Now;
            string _MethodName = "GetXMLAttrValue";

            try
            {
                bool bReturnValue = DefaultValue;
                if (aNode == null)
                {
                    if (FailIfNull)
                        throw new System.InvalidProgramException(MsgClass.Item(2, false, AttrName));
                }
                if (aNode != null && aNode.Attributes.GetNamedItem(AttrName) != null)
                {
                    string sValue = aNode.Attributes.GetNamedItem(AttrName).Value.Trim();
                    // Empty text reads as false, and bool.Parse accepts "true" or "false" in any
                    // case, with any other text throwing a FormatException.
                    bReturnValue = ((aNode == null) ? DefaultValue : bool.Parse(string.IsNullOrEmpty(sValue) ? "false" : sValue));
                }
                return bReturnValue;
            }
            catch (Exception err)
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodException(Helper.ClassName, _MethodName, err.Message, _MethodStart); }
                throw err;
            }

        }

        /// <summary>
        /// Receive XmlNode value from a path in XmlDocument
        /// </summary>
        /// <param name="xmlDoc">The xml document to search within</param>
        /// <param name="NodePath">The node search path</param>
        /// <param name="NodeName">The node name</param>
        /// <param name="FailIfNull">Whether to fail if null</param>
        public static XmlNode GetXMLNode(XmlDocument xmlDoc, string NodePath, string NodeName, bool FailIfNull)
        {
            DateTime _MethodStart = System.DateTime.Now;
            string _MethodName = "GetXMLNode";

            try
            {
                // The first node matching the path is returned. The XPath query runs twice on
                // success, once for the test and once for the returned value.
                if (xmlDoc.SelectSingleNode(NodePath) == null)
                {
                    if (FailIfNull)
                    {
                        throw new System.InvalidProgramException(MsgClass.Item(2, false, NodeName));
                    }
                    return null;
                }
                else
                {
                    return xmlDoc.SelectSingleNode(NodePath);
                }
            }
            catch (Exception err)
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodException(Helper.ClassName, _MethodName, err.Message, _MethodStart); }
                throw err;
            }
        }

        /// <summary>
        /// Receive string value from a node's inner text, return default if not exists
        /// </summary>
        /// <param name="aNode">The node that contains it</param>
        /// <param name="NodeName">The node name</param>
        /// <param name="FailIfNull">Whether to fail if null</param>
        /// <param name="DefaultValue">Default Value</param>
        public static string GetXMLNodeValue(XmlNode aNode, string NodeName, bool FailIfNull, string DefaultValue = "")
        {
            DateTime _MethodStart = System.DateTime.Now;
            string _MethodName = "GetXMLNodeValue";

            try
            {
                if (aNode == null)
                {
                    if (FailIfNull)
                        throw new System.InvalidProgramException(MsgClass.Item(2, false, NodeName));
                }
                // The inner text is trimmed before any CDATA markers are removed, so surrounding
                // whitespace does not stop StripCDATA from seeing the prefix.
                return ((aNode == null) ? DefaultValue : Helper.StripCDATA(aNode.InnerText.Trim()));
            }
            catch (Exception err)
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodException(Helper.ClassName, _MethodName, err.Message, _MethodStart); }
                throw err;
            }

        }

        /// <summary>
        /// Receive bool value from a node's inner text, return default if not exists
        /// </summary>
        /// <param name="aNode">The node that contains it</param>
        /// <param name="NodeName">The node name</param>
        /// <param name="FailIfNull">Whether to fail if null</param>
        /// <param name="DefaultValue">Default Value</param>
        public static bool GetXMLNodeValue(XmlNode aNode, string NodeName, bool FailIfNull, bool DefaultValue)
        {
            DateTime _MethodStart = System.DateTime.Now;
            string _MethodName = "GetXMLNodeValue";

            try
            {
                if (aNode == null)
                {
                    if (FailIfNull)
                        throw new System.InvalidProgramException(MsgClass.Item(2, false, NodeName));
                }
                string sValue = (aNode == null) ? string.Empty : Helper.StripCDATA(aNode.InnerText.Trim());
                // With a null node the default is returned; otherwise empty text reads as false
                // and other text must parse with bool.Parse.
                return ((aNode == null) ? DefaultValue : bool.Parse(string.IsNullOrEmpty(sValue) ? "false" : sValue));
            }
            catch (Exception err)
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodException(Helper.ClassName, _MethodName, err.Message, _MethodStart); }
                throw err;
            }

        }

        /// <summary>
        /// Imports analysis objects from xml objects
        /// </summary>
        /// <param name="ObjNodes"></param>
        public static void ImportAnalysisObjects(XmlNodeList ObjNodes)
        {
            DateTime _MethodStart = System.DateTime.Now;
            string _MethodName = "ImportAnalysisObjects";
            if (LogClass.LogRequired == true) { _MethodStart = LogClass.WriteMethodStart(Helper.ClassName, _MethodName); }

            try
            {
                try
                {
                    // Each node is imported on its own. A warning return below ends the whole
                    // import, so the nodes after a failing one are not processed.
                    foreach (XmlNode xmlObj in ObjNodes)
                    {
                        string sName = string.Empty;
                        string sDescription = string.Empty;
                        string sPackageName = string.Empty;
                        int iHistoryType, iHistoryPeriod;
                        iHistoryType = iHistoryPeriod = 0;

                        //Get details
                        if (xmlObj.SelectSingleNode("AnalysisObject_Name") != null)
                        {
                            sName = xmlObj.SelectSingleNode("AnalysisObject_Name").InnerText;
                        }
                        if (xmlObj.SelectSingleNode("AnalysisObject_Description") != null)
                        {
                            sDescription = xmlObj.SelectSingleNode("AnalysisObject_Description").InnerText;
                        }
                        if (xmlObj.SelectSingleNode("AnalysisObject_PackageName") != null)
                        {
                            sPackageName = xmlObj.SelectSingleNode("AnalysisObject_PackageName").InnerText;
                        }
                        if (xmlObj.SelectSingleNode("AnalysisObject_HistoryType") != null)
                        {
                            // History values must be numeric when present; int.Parse throws
                            // otherwise, and the exception ends the import through the catch
                            // below.
                            iHistoryType = int.Parse(xmlObj.SelectSingleNode("AnalysisObject_HistoryType").InnerText);
                        }
                        if (xmlObj.SelectSingleNode("AnalysisObject_HistoryPeriod") != null)
                        {
                            iHistoryPeriod = int.Parse(xmlObj.SelectSingleNode("AnalysisObject_HistoryPeriod").InnerText);
                        }

                        // A node needs a name or a package name to be imported; nodes with neither
                        // are skipped silently.
                        if (!string.IsNullOrEmpty(sName) || !string.IsNullOrEmpty(sPackageName))
                        {
                            //Get AffectedCubes
                            List<string> CubeNameList = new List<string>();
                            // The same AffectedCubes/CubeName and AffectedDimensions/DimensionName
                            // layout is written by the two export helpers, so exported objects can
                            // be imported back.
                            XmlNodeList xmlNodesCube = xmlObj.SelectNodes(@"AffectedCubes/CubeName");
                            if (xmlNodesCube != null)
                            {
                                foreach (XmlNode xmlCubes in xmlNodesCube)
                                {
                                    CubeNameList.Add(xmlCubes.InnerText);
                                }
                            }

                            //Get AffectedDimensions
                            List<string> DimensionNameList = new List<string>();
                            XmlNodeList xmlNodesDimension = xmlObj.SelectNodes(@"AffectedDimensions/DimensionName");
                            if (xmlNodesDimension != null)
                            {
                                foreach (XmlNode xmlDimensions in xmlNodesDimension)
                                {
                                    DimensionNameList.Add(xmlDimensions.InnerText);
                                }
                            }

                            //Check Analysis Object
                            int iObjectId = 0;
                            // sName is passed in and also received as the out name, so after this
                            // call it holds the possibly suffixed name that is written below.
                            if (Helper.CheckAnalysisObject(sName, sDescription, sPackageName, CubeNameList, DimensionNameList, out sName, out iObjectId))
                            {
                                //Add / Update analysis object
                                System.Data.DataSet dsObject = Helper.MasterDbObj().AnalysisObject.Update(-1, sName, sDescription, sPackageName, 0, iHistoryType, iHistoryPeriod);
                                // Display and raise are both set, so a failed update throws with
                                // message 253 and ends the import.
                                Helper.CheckBusinessLayerError(dsObject, true, true, Helper.MainForm, MsgClass.Item(253, sName));
                                System.Data.DataTable dtAnalysisObject = dsObject.Tables["AnalysisObjectDetails"];
                                if (dtAnalysisObject == null)
                                {
                                    if (LogClass.LogRequired == true) { LogClass.WriteMethodMessage(Helper.ClassName, _MethodName, "Error loading analysis object dataset, analysis object table missing"); }
                                    MsgClass.DisplayWarning(Helper.MainForm, MsgClass.Item(232, sName));
                                    return;
                                }
                                else
                                {
                                    int AObjectId = 0;
                                    // The id of the saved object comes from the first returned
                                    // row; an unparseable or zero id ends the import with warning
                                    // 232.
                                    if (!int.TryParse(dtAnalysisObject.Rows[0]["AnalysisObject_Id"].ToString(), out AObjectId))
                                    {
                                        if (LogClass.LogRequired == true) { LogClass.WriteMethodMessage(Helper.ClassName, _MethodName, "Error parsing analysis object id: " + dtAnalysisObject.Rows[0]["AnalysisObject_Id"].ToString()); }
                                        MsgClass.DisplayWarning(Helper.MainForm, MsgClass.Item(232, sName));
                                        return;
                                    }
                                    if (AObjectId == 0)
                                    {
                                        if (LogClass.LogRequired == true) { LogClass.WriteMethodMessage(Helper.ClassName, _MethodName, "Error parsing analysis object id: Id is zero"); }
                                        MsgClass.DisplayWarning(Helper.MainForm, MsgClass.Item(232, sName));
                                        return;
                                    }

                                    //Add / Update cubes
                                    Helper.MasterDbObj().AnalysisObject.Cubes.Delete(AObjectId);
                                    // Together with the cube delete above, the object's existing
                                    // links are cleared before the new ones are written, so links
                                    // on the object are replaced, not merged. A return after this
                                    // point leaves the links cleared.
                                    Helper.MasterDbObj().AnalysisObject.Dimensions.Delete(AObjectId);

                                    //Update cubes if any
                                    if (CubeNameList.Count > 0)
                                    {
                                        // One slot per cube name; the counter advances only after
                                        // a successful lookup, so the slots fill in list order.
                                        Int32[] iCubes = new Int32[CubeNameList.Count]; //Create array for cubes
                                        Int32 iCubesCount = 0;
                                        for (Int32 i = 0; i < CubeNameList.Count; i++)
                                        {
                                            // Cubes are looked up by name. If no row comes back,
                                            // Rows[0] below throws, which is logged and rethrown
                                            // by the catch.
                                            System.Data.DataSet dsCubes = Helper.MasterDbObj().Cube.Select(CubeNameList[i]);
                                            Helper.CheckBusinessLayerError(dsCubes, true, true, Helper.MainForm, MsgClass.Item(254, CubeNameList[i]));
                                            System.Data.DataTable dtCubes = dsCubes.Tables["CubeDetails"];
                                            if (dtCubes == null)
                                            {
                                                if (LogClass.LogRequired == true) { LogClass.WriteMethodMessage(Helper.ClassName, _MethodName, "Error loading cube dataset, cube table missing"); }
                                                MsgClass.DisplayWarning(Helper.MainForm, MsgClass.Item(254, CubeNameList[i]));
                                                return;
                                            }
                                            // TryParse writes straight into the array slot; a
                                            // non-numeric id ends the import with warning 254
                                            // naming the cube.
                                            if (!int.TryParse(dtCubes.Rows[0]["Cube_Id"].ToString(), out iCubes[iCubesCount]))
                                            {
                                                if (LogClass.LogRequired == true) { LogClass.WriteMethodMessage(Helper.ClassName, _MethodName, "Error parsing cube id: " + dtCubes.Rows[0]["Cube_Id"].ToString()); }
                                                MsgClass.DisplayWarning(Helper.MainForm, MsgClass.Item(254, CubeNameList[i]));
                                                return;
                                            }
                                            iCubesCount++;
                                        }
                                        if (iCubes.Length > 0)
                                        {
                                            // All cube ids are written in one call, only after
                                            // every name has resolved to an id.
                                            Helper.MasterDbObj().AnalysisObject.Cubes.Update(AObjectId, iCubes);
                                        }
                                    }

                                    //Update dimensions if any
                                    if (DimensionNameList.Count > 0)
                                    {
                                        // Sized from the XML node count, which equals
                                        // DimensionNameList.Count because the list was filled from
                                        // those nodes one per node.
                                        Int32[] iDimensions = new Int32[xmlNodesDimension.Count]; //Create array for dimensions
                                        Int32 iDimensionsCount = 0;
                                        for (Int32 i = 0; i < DimensionNameList.Count; i++)
                                        {
                                            System.Data.DataSet dsDimensions = Helper.MasterDbObj().Dimension.Select(DimensionNameList[i]);
                                            Helper.CheckBusinessLayerError(dsDimensions, true, true, Helper.MainForm, MsgClass.Item(255, DimensionNameList[i]));
                                            System.Data.DataTable dtDimensions = dsDimensions.Tables["DimensionDetails"];
                                            if (dtDimensions == null)
                                            {
                                                if (LogClass.LogRequired == true) { LogClass.WriteMethodMessage(Helper.ClassName, _MethodName, "Error loading dimension dataset, dimension table missing"); }
                                                MsgClass.DisplayWarning(Helper.MainForm, MsgClass.Item(255, DimensionNameList[i]));
                                                return;
                                            }
                                            if (!int.TryParse(dtDimensions.Rows[0]["Dimension_Id"].ToString(), out iDimensions[iDimensionsCount]))
                                            {
                                                if (LogClass.LogRequired == true) { LogClass.WriteMethodMessage(Helper.ClassName, _MethodName, "Error parsing dimension id: " + dtDimensions.Rows[0]["Dimension_Id"].ToString()); }
                                                MsgClass.DisplayWarning(Helper.MainForm, MsgClass.Item(255, DimensionNameList[i]));
                                                return;
                                            }
                                            iDimensionsCount++;
                                        }
                                        if (iDimensions.Length > 0)
                                        {
                                            // As with cubes, the dimension ids are written in one
                                            // call after all lookups have succeeded.
                                            Helper.MasterDbObj().AnalysisObject.Dimensions.Update(AObjectId, iDimensions);
                                        }
                                    }
                                }
                            }
                        }
                    }  
                }
                catch (Exception err)
                {
                    if (LogClass.LogRequired == true) { LogClass.WriteMethodException(Helper.ClassName, _MethodName, err.Message, _MethodStart); }
                    throw err;
                }
            }
            finally
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodEnd(Helper.ClassName, _MethodName, _MethodStart); }
            }
        }

        /// <summary>
        /// Send user count to BELMEVEL
        /// </summary>
        public static void ModifyUserCount(string sAction) //Add=A, Remove=R
        {
            DateTime _MethodStart = System.DateTime.Now;
            string _MethodName = "ModifyUserCount";
            if (LogClass.LogRequired == true) { _MethodStart = LogClass.WriteMethodStart(Helper.ClassName, _MethodName, sAction); }

            try
            {
                //Create query
                StringBuilder sbQuery = new StringBuilder();
                //Build header
                sbQuery.Append(BuildQueryString("COMTIM", "Post"));

                //Build body
                sbQuery.Append("<FunctionRequest>");
                sbQuery.Append("<Printer/>");
                sbQuery.Append("<Schema/>");
                sbQuery.Append("<RouteTo><Person>ADMIN</Person></RouteTo>");
                sbQuery.Append("<ReportName>Customer Query</ReportName>");
                sbQuery.Append("<ReportExtractType/>");
                sbQuery.Append("</FunctionRequest>");

                sbQuery.Append("<FunctionData>");
                // The action code is inserted as given; the inline comment on this method names A
                // for add and R for remove.
                sbQuery.Append(string.Format("<FunctionParameterXmlIn><posttimeout><parameters><action>{0}</action>", sAction));
                sbQuery.Append("<product>SAN</product></parameters></posttimeout></FunctionParameterXmlIn>");
                sbQuery.Append("<FunctionXMLIn>");
                // The count sent is CurrentUser.UserNum, and the fixed product code SAN is placed
                // in the parameters above.
                sbQuery.Append(string.Format("<posttimeout><key><usercount>{0}</usercount></key></posttimeout>", CurrentUser.UserNum));
                sbQuery.Append("</FunctionXMLIn></FunctionData></Report>");

                Helper.CCIObject.CallBELMEVEL(string.Empty, sbQuery.ToString());

                // The flag is set only after the count request returns without throwing, and
                // before the product message is sent, so a failure in that message still leaves it
                // true.
                UserCountAdded = true;
                Helper.ModifyProductMessage(sAction);
            }
            catch (Exception err)
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodException(Helper.ClassName, _MethodName, err.Message, _MethodStart); }
                throw err;
            }
            finally
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodEnd(Helper.ClassName, _MethodName, _MethodStart); }
            }
        }
        /// <summary>
        /// Save BELMEVEL file to the app server company folder
        /// </summary>
        /// <param name="Type">Type of file</param>
        /// <param name="FileContent">Contents to save</param>
        public static void SaveAppServerFile(string Type, string FileContent)
        {
            DateTime _MethodStart = System.DateTime.Now;
            string _MethodName = "SaveAppServerFile";
            if (LogClass.LogRequired == true) { _MethodStart = LogClass.WriteMethodStart(Helper.ClassName, _MethodName, Type); }

            try
            {
                //Create query
                StringBuilder sbQuery = new StringBuilder();
                //Build header
                sbQuery.Append(BuildQueryString("COMTSA", "Update"));

                //Build body
                sbQuery.Append("<FunctionData>");
                sbQuery.Append("<FunctionParameterXmlIn>");
                sbQuery.Append("<SetupComtsa>");
                sbQuery.Append("<Parameters>");
                sbQuery.Append(string.Format("<filetype>{0}</filetype>", Type));
                sbQuery.Append("</Parameters>");
                sbQuery.Append("</SetupComtsa>");
                sbQuery.Append("</FunctionParameterXmlIn>");
                sbQuery.Append("<FunctionXMLIn>");
                // FileContent is appended as raw XML, so it must be a well-formed fragment that
                // can sit inside the FunctionXMLIn element.
                sbQuery.Append(FileContent);
                sbQuery.Append("</FunctionXMLIn>");
                sbQuery.Append("</FunctionData>");
                sbQuery.Append("</Report>");

                Helper.CCIObject.CallBELMEVEL(string.Empty, sbQuery.ToString());
            }
            catch (Exception err)
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodException(Helper.ClassName, _MethodName, err.Message, _MethodStart); }
                throw err;
            }
            finally
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodEnd(Helper.ClassName, _MethodName, _MethodStart); }
            }
        }

        /// <summary>
        /// Save user's setting to the database
        /// </summary>
        /// <param name="Location">Setting location</param>
        /// <param name="Name">Setting name</param>
        /// <param name="Value">Setting value</param>
        public static void SaveSetting(string Location, string Name, object Value)
        {
            DateTime _MethodStart = System.DateTime.Now;
            string _MethodName = "SaveSetting";
            if (LogClass.LogRequired == true) { _MethodStart = LogClass.WriteMethodStart(Helper.ClassName, _MethodName, Location, Name, Value); }

            try
            {
                // Settings are written only when the user has saving turned on, with the exception
                // of the setting named exactly "SaveSettings" (case-sensitive), which is always
                // written so the user can still switch saving on or off.
                if (CurrentUser.SaveSettings || string.Compare(Name, "SaveSettings") == 0)
                {
                    // Value.ToString() is used for every value, so a null Value throws, and the
                    // stored text follows each type's own ToString format.
                    DataSet dsUpdate = Helper.MasterDbObj().Settings.Update(CurrentUser.UserCode, Location, Name, Value.ToString());
                    // Raise is false, so a failed save shows message 135 naming the setting but
                    // does not throw to the caller.
                    Helper.CheckBusinessLayerError(dsUpdate, true, false, null, MsgClass.Item(135, Name));
                }
            }
            catch (Exception err)
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodException(Helper.ClassName, _MethodName, err.Message, _MethodStart); }
                throw err;
            }
            finally
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodEnd(Helper.ClassName, _MethodName, _MethodStart); }
            }
        }

        /// <summary>
        /// Save object to tem file
        /// </summary>
        /// <param name="objData"></param>
        /// <param name="FileName"></param>
        /// <param name="FolderName"></param>
        public static void SaveDebugFile(object objData, string FileName, string FolderName = "")
        {
            DateTime _MethodStart = System.DateTime.Now;
            string _MethodName = "SaveDebugFile";

            try
            {
                // An empty file name makes the call do nothing at all, without an error.
                if (!string.IsNullOrEmpty(FileName))
                {
                    string SavePath = FolderName;
                    // A missing folder is created first, so File.Delete and the writers below have
                    // a folder to work in.
                    if (string.IsNullOrEmpty(SavePath)) { SavePath = Helper.TempPathName; }
                    if (!Directory.Exists(SavePath)) { Directory.CreateDirectory(SavePath); }

                    string SaveFileName = Path.Combine(SavePath, FileName);
                    if (LogClass.LogRequired == true) { LogClass.WriteMethodMessage(Helper.ClassName, _MethodName, "Saving debug file: " + SaveFileName); }

                    //Delete file if exists
                    if (File.Exists(SaveFileName)) { File.Delete(SaveFileName); }

                    //Check Object Type and save
                    if (objData.GetType() == typeof(string))
                    {
                        // Types are matched exactly: only string, XmlDocument and DataSet are
                        // written. Any other type, including a subclass of these, writes nothing,
                        // after an existing file of that name has already been deleted.
                        StreamWriter sw = new StreamWriter(SaveFileName);
                        sw.Write(objData.ToString());
                        sw.Close();
                    }
                    else if (objData.GetType() == typeof(XmlDocument))
                    {
                        ((XmlDocument)objData).Save(SaveFileName);
                    }
                    else if (objData.GetType() == typeof(DataSet))
                    {
                        ((DataSet)objData).WriteXml(SaveFileName);
                    }
                }
            }
            catch (Exception err)
            {
                // Exceptions are logged but not rethrown, so a failed debug save never interrupts
                // the caller.
                if (LogClass.LogRequired == true) { LogClass.WriteMethodException(Helper.ClassName, _MethodName, err.Message, _MethodStart); }
            }
        }
        /// <summary>
        /// Get the correct blink style for errors and warnings
        /// </summary>
        /// <returns>Selected ErrorBlinkStyle</returns>
        public static ErrorBlinkStyle SelectedBlinkStyle()
        {
            DateTime _MethodStart = System.DateTime.Now;
            string _MethodName = "SelectedBlinkStyle";

            try
            {
                ErrorBlinkStyle myStyle = ErrorBlinkStyle.NeverBlink;
                // Icons blink only when the user's flash option is on, and then only when the
                // error differs from the one already shown.
                if (CurrentUser.FlashValidationIcons) { myStyle = ErrorBlinkStyle.BlinkIfDifferentError; }
                return myStyle;
            }
            catch (Exception err)
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodException(Helper.ClassName, _MethodName, err.Message, _MethodStart); }
                throw err;
            }
        }

        /// <summary>
        /// Display help file
        /// </summary>
        /// <param name="Parent">Parent form for help display</param>
        public static void ShowHelp(Form Parent)
        {
            DateTime _MethodStart = System.DateTime.Now;
            string _MethodName = "ShowHelp";
            if (LogClass.LogRequired == true) { _MethodStart = LogClass.WriteMethodStart(Helper.ClassName, _MethodName); }

            try
            {
                FormHelp fHelp = new FormHelp();
                // Shown modeless with Parent as owner, so the help window stays above the parent
                // without blocking it.
                fHelp.Show(Parent);
                fHelp.BringToFront();
            }
            catch (Exception err)
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodException(Helper.ClassName, _MethodName, err.Message, _MethodStart); }
                throw err;
            }
            finally
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodEnd(Helper.ClassName, _MethodName, _MethodStart); }
            }
        }

        /// <summary>
        /// Ask sysproreportingservices to translate the given strong
        /// </summary>
        /// <param name="StringToTranslate">String to translate</param>
        /// <returns>TranslatedString or the StringToTranslate</returns>
        public static string Translate(string StringToTranslate)
        {
            DateTime _MethodStart = System.DateTime.Now;
            string _MethodName = "Translate";

            try
            {
                // Delegates with StripAmpersend false, so ampersands are passed to the translator
                // unchanged.
                return Translate(StringToTranslate, false);
            }
            catch (Exception err)
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodException(Helper.ClassName, _MethodName, err.Message, _MethodStart); }
                throw err;
            }
        }

        /// <summary>
        /// Ask sysproreportingservices to translate the given string taking out the ampersand
        /// </summary>
        /// <param name="StringToTranslate">String to translate</param>
        /// <param name="StripAmpersend">String to translate with ampersand removed</param>
        /// <returns>TranslatedString or the StringToTranslate</returns>
        public static string Translate(string StringToTranslate, bool StripAmpersend)
        {
            DateTime _MethodStart = System.DateTime.Now;
            string _MethodName = "Translate";

            try
            {
                string sTranslated = string.Empty;
                // Without a translator object the text is returned unchanged, so captions still
                // appear, untranslated, before CCIObject has been set.
                if (Helper.CCIObject == null)
                {
                    sTranslated = StringToTranslate;
                    if (LogClass.LogRequired == true) { LogClass.WriteMethodMessage(Helper.ClassName, _MethodName, "CCIObject is null: " + StringToTranslate); }
                }
                else
                {
                    if (StripAmpersend)
                    {
                        // Each ampersand becomes a tilde before translation and each tilde becomes
                        // an ampersand afterwards. Example: "&File" is sent as "~File", and a
                        // result of "~Datei" comes back as "&Datei". A tilde already in the input
                        // also comes back as an ampersand.
                        string sTranslate = Helper.CCIObject.Translate(StringToTranslate.Replace("&", "~"));
                        sTranslated = sTranslate.Replace("~", "&");
                    }
                    else
                    {
                        sTranslated = Helper.CCIObject.Translate(StringToTranslate);
                    }
                }

                return sTranslated;
            }
            catch (Exception err)
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodException(Helper.ClassName, _MethodName, err.Message, _MethodStart); }
                throw err;
            }
        }
        #endregion
        #region Mastr Db Helper Functions
        /// <summary>
        /// Returns the single shared MasterDb, created from the Master* fields on first use and after they change.
        /// EnableLogging is refreshed on every call, so a change to ServerLogRequired takes effect
        /// on the next call.
        /// </summary>
        public static BusinessObjects.MasterDb MasterDbObj()
        {
            DateTime _MethodStart = System.DateTime.Now;
            string _MethodName = "MasterDbObj";

            try
            {
                // The key joins server, NT-security flag, login, password and database with
                // semicolons; the collation is not part of it, so changing only that does not
                // rebuild the object.
                string settings = string.Join(";", Helper.MasterSqlServer, Helper.MasterNtSecurity, Helper.MasterLoginId, Helper.MasterPassword, Helper.MasterDatabase);
                // The object is rebuilt only when no instance exists yet or any of the key fields
                // has changed since the last build.
                if (oMasterDbObject == null || settings != oMasterDbSettings)
                {
                    oMasterDbObject = new BusinessObjects.MasterDb(Helper.MasterSqlServer, Helper.MasterNtSecurity, Helper.MasterLoginId, Helper.MasterPassword, Helper.MasterDatabase, ServerLogRequired);
                    oMasterDbSettings = settings;
                }

                oMasterDbObject.EnableLogging = ServerLogRequired;
                return oMasterDbObject;
            }
            catch (Exception err)
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodException(Helper.ClassName, _MethodName, err.Message, _MethodStart); }
                throw err;
            }
        }


        #endregion

        #region private functions

        /// <summary>
        /// Create query header
        /// </summary>
        /// <param name="BusObject">Business Object</param>
        /// <param name="BusFunction">Business Function</param>
        /// <returns>Xml query header</returns>
        private static string BuildQueryString(string BusObject, string BusFunction)
        {
            DateTime _MethodStart = System.DateTime.Now;
            string _MethodName = "BuildQueryString";

            try 
            {
                StringBuilder sbHeader = new StringBuilder();
                // The Report element is opened here but not closed, so each caller must append its
                // body and then the closing Report tag.
                sbHeader.Append("<Report>");
                sbHeader.Append("<FunctionInformation>");
                sbHeader.Append(string.Format("<FunctionMethod>{0}</FunctionMethod>", BusFunction.Trim()));
                sbHeader.Append(string.Format("<FunctionObject>{0}</FunctionObject>", BusObject.Trim()));
                sbHeader.Append("</FunctionInformation>");
                sbHeader.Append("<FunctionCredentials>");
                // The user login code and company id are trimmed and wrapped in CDATA, so
                // characters such as ampersands in them do not break the XML; a null value would
                // make Trim throw.
                sbHeader.Append(string.Format("<UserName><![CDATA[{0}]]></UserName>", CurrentUser.UserLoginCode.Trim()));
                sbHeader.Append("<Password/>");
                sbHeader.Append(string.Format("<CompanyID><![CDATA[{0}]]></CompanyID>", CompanyId.Trim()));
                sbHeader.Append("<CompanyPassword/>");
                sbHeader.Append("<LanguageCode/>");
                sbHeader.Append("<LogLevel/>");
                sbHeader.Append("<ServiceAccount/>");
                sbHeader.Append("<ExtendedData>");
                sbHeader.Append("<Logon><Product>BELMEVEL Analytics</Product><Token>YOUR_LOGON_TOKEN</Token></Logon>");
                sbHeader.Append("</ExtendedData>");
                sbHeader.Append("</FunctionCredentials>");

                return sbHeader.ToString();
            }
            catch (Exception err)
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodException(Helper.ClassName, _MethodName, err.Message, _MethodStart); }
                throw err;
            }
        }

        /// <summary>
        /// Create YMD date string
        /// </summary>
        /// <returns></returns>
        private static string GetDateString()
        {
            DateTime _MethodStart = System.DateTime.Now;
            string _MethodName = "GetDateString";

            string DateString, sMonth, sDay, sYear;
            try
            {
                // Month and day are padded to two digits, so month 3 and day 7 give "03" and "07"
                // after the four-digit year.
                sYear = System.DateTime.Now.Year.ToString();
                sMonth = System.DateTime.Now.Month.ToString().Length < 2 ? "0" + System.DateTime.Now.Month.ToString() : System.DateTime.Now.Month.ToString();
                sDay = System.DateTime.Now.Day.ToString().Length < 2 ? "0" + System.DateTime.Now.Day.ToString() : System.DateTime.Now.Day.ToString();
                DateString = sYear + sMonth + sDay;
            }
            catch (Exception err)
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodException(Helper.ClassName, _MethodName, err.Message, _MethodStart); }
                throw err;
            }
            return DateString;
        }


        /// <summary>
        /// Create HMSMS time string
        /// </summary>
        /// <returns></returns>
        private static string GetTimeString()
        {
            DateTime _MethodStart = System.DateTime.Now;
            string _MethodName = "GetTimeString";

            string TimeString, sHour, sMinute, sSecond, sMilli;

            try
            {
                sHour = System.DateTime.Now.Hour.ToString().Length < 2 ? "0" + System.DateTime.Now.Hour.ToString() : System.DateTime.Now.Hour.ToString();
                sMinute = System.DateTime.Now.Minute.ToString().Length < 2 ? "0" + System.DateTime.Now.Minute.ToString() : System.DateTime.Now.Minute.ToString();
                sSecond = System.DateTime.Now.Second.ToString().Length < 2 ? "0" + System.DateTime.Now.Second.ToString() : System.DateTime.Now.Second.ToString();
                // Milliseconds are padded only to two digits, so 5 ms gives "05" and 500 ms gives
                // "500", and the full string is eight or nine characters long.
                sMilli = System.DateTime.Now.Millisecond.ToString().Length < 2 ? "0" + System.DateTime.Now.Millisecond.ToString() : System.DateTime.Now.Millisecond.ToString();
                TimeString = sHour + sMinute + sSecond + sMilli;
            }
            catch (Exception err)
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodException(Helper.ClassName, _MethodName, err.Message, _MethodStart); }
                throw err;
            }

            return TimeString;
        }

        /// <summary>
        /// Posts a product message carrying the user count, parent id, company, operator and a
        /// date-time stamp. It is called from ModifyUserCount after the count has been posted.
        /// </summary>
        private static void ModifyProductMessage(string sAction)
        {
            DateTime _MethodStart = System.DateTime.Now;
            string _MethodName = "ModifyProductMessage";
            if (LogClass.LogRequired == true) { _MethodStart = LogClass.WriteMethodStart(Helper.ClassName, _MethodName, sAction); }

            try
            {
                //Build Desciption String
                string ProductDescription = "BELMEVEL Analytics";

                //Build Date and Time
                if (sAction == "A")
                {
                    // A new stamp is taken only for the add action. Other actions reuse the stamp
                    // from the last add, so a remove carries the time of the preceding add, or
                    // empty elements if none was made.
                    myDateTime.DateField = Helper.GetDateString();
                    myDateTime.TimeField = Helper.GetTimeString();
                }

                //Build Query String
                StringBuilder sbQuery = new StringBuilder();

                sbQuery.Append(BuildQueryString("COMTSM", "Post"));

                //Build body
                sbQuery.Append("<FunctionRequest>");
                sbQuery.Append("<Printer/>");
                sbQuery.Append("<Schema/>");
                sbQuery.Append("<RouteTo><Person>ADMIN</Person></RouteTo>");
                sbQuery.Append("<ReportName>Customer Query</ReportName>");
                sbQuery.Append("<ReportExtractType/>");
                sbQuery.Append("</FunctionRequest>");

                sbQuery.Append("<FunctionData>");
                sbQuery.Append(string.Format("<FunctionParameterXmlIn><postproductmessage><parameters><action>{0}</action>", sAction));
                sbQuery.Append("<product>SAN</product></parameters></postproductmessage></FunctionParameterXmlIn>");
                sbQuery.Append("<FunctionXMLIn>");
                sbQuery.Append(string.Format("<postproductmessage><MessageItem><UserCount>{0}</UserCount>", CurrentUser.UserNum));
                // ParentId and CompanyId are inserted without escaping, so they must not contain
                // XML markup characters.
                sbQuery.Append(string.Format("<Parent>{0}</Parent>", ParentId));
                sbQuery.Append(string.Format("<ProductDate>{0}</ProductDate>", myDateTime.DateField));
                sbQuery.Append(string.Format("<ProductTime>{0}</ProductTime>", myDateTime.TimeField));
                sbQuery.Append(string.Format("<Company>{0}</Company>", Helper.CompanyId));
                sbQuery.Append(string.Format("<Operator>{0}</Operator>", CurrentUser.UserCode));
                sbQuery.Append(string.Format("<Message>{0}</Message>", ProductDescription));
                sbQuery.Append("<ProductDescription>BELMEVEL Analytics</ProductDescription>");
                sbQuery.Append("</MessageItem></postproductmessage>");
                sbQuery.Append("</FunctionXMLIn></FunctionData></Report>");

                // The reply is discarded; only an exception from the call ends up in the log.
                Helper.CCIObject.CallBELMEVEL(string.Empty, sbQuery.ToString());
            }
            catch (Exception err)
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodException(Helper.ClassName, _MethodName, err.Message, _MethodStart); }
                throw err;
            }
            finally
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodEnd(Helper.ClassName, _MethodName, _MethodStart); }
            }

        }

        /// <summary>
        /// Removes a literal CDATA wrapper from text that begins with the CDATA prefix and returns
        /// any other text unchanged.
        /// </summary>
        private static string StripCDATA(string sValue)
        {
            DateTime _MethodStart = System.DateTime.Now;
            string _MethodName = "StripCDATA";

            try
            {
                string sReturnValue = sValue;
                if (sValue.StartsWith("<![CDATA["))
                {
                    // The start index is just after the last '[', and the length removes twelve
                    // characters: nine for the prefix and three for the closing "]]>". Example:
                    // "<![CDATA[abc]]>" has length 15, so reading starts at index 9 and takes 3
                    // characters, giving "abc".
                    sReturnValue = sValue.Substring(sValue.LastIndexOf('[') + 1, sValue.Length - ("<![CDATA[".Length + "]]>".Length));
                }
                return sReturnValue;
            }
            catch (Exception err)
            {
                if (LogClass.LogRequired == true) { LogClass.WriteMethodException(Helper.ClassName, _MethodName, err.Message, _MethodStart); }
                throw (err);
            }

        }

        #endregion
    }
}
