/*
 * Converts one site's SQL database and OLAP database to the release held in
 * Helper.AnalyticsRelease, in a single long method that keeps its progress in form fields. It
 * first marks the site version as in progress. It then loads conversion data and scripts from the
 * application server, fills diagnostic tables on the site database, and reads them back to decide
 * which tables and user objects must be rebuilt. From that state it builds a site SQL script, a
 * master-database filter script and an OLAP create script. With SaveScriptsOnly set it writes
 * those to a folder and returns; otherwise it runs them, rebuilds the OLAP database, can create
 * SSIS packages, and then writes the plain release as the site version. Any exception ends the run
 * in the catch block, which records the failure in ConvertFailed and ConvertError instead of
 * rethrowing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using BELMEVEL.Analytics.Classes;
using System.Data;

namespace BELMEVEL.Analytics
{
    public partial class FormSiteConvert : Form
    {
        /// <summary>
        /// Reads SiteId, SiteDescription, SiteVersion, the SQL and OLAP connection fields and
        /// LinkedCompanies from the form. It leaves its results in fields such as SiteCompanies,
        /// myConvert, ConvertFailed and ConvertError. The steps must run in this order because
        /// later ones read tables that earlier ones fill: the diagnostic tables are loaded before
        /// they are queried, and the generated scripts depend on the ConversionRequired flags set
        /// from those queries.
        /// </summary>
        private void ConvertSiteDatabases()
        {
            // This method performs a conversion on the Site SQL and OLAP database for the
            // Site specified in the SiteId variable.

            string boReturnString = string.Empty;
            DateTime entryTime = DateTime.Now;
            string method = "ConvertSiteDatabases";

            // When logging is on, entryTime takes the value returned by the start log call and is
            // then passed to the exception and end log calls.
            if (LogClass.LogRequired) entryTime = LogClass.WriteMethodStart(ClassName, method);

            try
            {
                // Clears the message, error text and status bar left by any earlier run on this
                // form before work starts, so stale progress from a previous site is not shown.
                ConvertError = string.Empty;
                StatusBarMessage = string.Empty;
                StatusBarValue = StatusBarMax = 0;
                inProgress = true;
                CompanyClass TickerCompany;

                // A version written with '.' separators counts as already converted. The
                // in-progress marker written at the next step uses '*' instead, so a site whose
                // SiteVersion holds that marker reads as not converted and takes the path that can
                // reuse existing diagnostic data.
                Boolean AlreadyConverted = SiteVersion.Contains(".");

                AddListItem(MsgClass.Item(428));

                // Turn on maintenance mode for the required site
                string ReturnString;

                // Writes the release with every '.' replaced by '*', so 7.0.001 becomes 7*0*001;
                // this marks the site as being converted. The unchanged release is written only at
                // the very end of the live path, so a run that fails or stops after saving scripts
                // leaves this marker in place.
                ReturnString = Helper.MasterDbObj().Site.SetSiteVersion(SiteId, Helper.AnalyticsRelease.Replace(".", "*"));
                Helper.CheckBusinessLayerError(ReturnString, true, true, Helper.MainForm, MsgClass.Item(433, SiteDescription, Helper.AnalyticsRelease.Replace(".", "*")));

                // Get the OLAP version and set it into the static
                ReturnString = ServerUtilityTasks.GetOLAPServerVersion(OlapServer, WebServicePath);
                Helper.CheckBusinessLayerError(ReturnString, true, true, this, MsgClass.Item(203));
                // The major number is the text before the first '.', so a reply of 12.0 gives 12.
                // A reply with no '.' makes IndexOf return -1, and then Substring throws, which
                // ends in the catch block.
                string Version = ReturnString.Substring(0, ReturnString.IndexOf('.'));
                // We have checked that ReturnString is a number above, so we cant check
                // the result of int.TryParse as it will always be true here.
                int.TryParse(Version, out OlapVersion);

                if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, method, "OLAP Server version: " + OlapVersion);
                // Only major versions 9 to 12 inclusive go on. A result of 8 or 13 throws here and
                // stops the conversion before any diagnostic table is touched, although the site
                // version already holds the '*' marker.
                if (OlapVersion < 9 || OlapVersion > 12)
                {
                    // We dont support version below OLAP 9, so throw an exception
                    throw new Exception("Could not retrieve OLAP server version");
                }

                // Create the export filename based on the site description
                string ExportFile = SiteDescription.Replace(' ', '_');
                // The site description becomes a file-name fragment: spaces turn into '_' first,
                // then each character returned by GetInvalidChars is replaced with '_'.
                List<char> invalidChars = GetInvalidChars();

                // Example: the description 'North Site' becomes 'North_Site'; if ':' were in the
                // returned list, 'A:B' would become 'A_B'. The Contains test only skips a Replace
                // that would change nothing.
                for (int i = 0; i < invalidChars.Count; i++)
                {
                    if (ExportFile.Contains(invalidChars[i]))
                    {
                        ExportFile = ExportFile.Replace(invalidChars[i], '_');
                    }
                }
                // With ExportFile 'North_Site' this gives
                // settings\_IMPC7C_SAN_North_Site_Script.sql, a relative path that is written into
                // the parameter file and later sent back to the application server to fetch the
                // generated Stage table script.
                string ExportPath = @"settings\_IMPC7C_SAN_" + ExportFile + "_Script.sql";

                // Get information from the site database for conversion
                if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, method, "Loading conversion data");
                AddListItem("Loading conversion data", Helper.TransInProgress);

                // Chooses the conversion-data variant from the OLAP major version. 12 gives 2014,
                // and the values of the AnalysisServer2012_v11 and AnalysisServer2008_v10 members
                // give 2012 and 2008. Any other version that passed the range check gives 2005.
                string SqlVer = OlapVersion == 12 ? "2014" : OlapVersion == (int)OlapApplicationVersion.AnalysisServer2012_v11 ? "2012" : OlapVersion == (int)OlapApplicationVersion.AnalysisServer2008_v10 ? "2008" : "2005";
                // Requests the CV file for that variant. The reply is the XML parsed below, which
                // holds the data dictionary, the static site script, the diagnostic scripts and
                // the remaining conversion details.
                ConversionData = Helper.GetAppServerFile("CV", SqlVer);

                CheckBoReturnString(ConversionData);

                // When SaveBuildAndBOInfo is set, the raw reply is kept as a debug file before any
                // nodes are removed from it.
                if (Helper.SaveBuildAndBOInfo) 
                    Helper.SaveDebugFile(ConversionData, "FormSiteConvert_ConversionData.xml");
                
                if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, method, "Conversion data loaded");

                XmlDocument xmlDoc = new XmlDocument();
                // LoadXml throws on text that is not well-formed XML, and that ends the run in the
                // catch block.
                xmlDoc.LoadXml(ConversionData);

                // If the File node is not there, SelectSingleNode returns null and reading
                // InnerText throws. The empty test covers a node that exists but has no text.
                // Either way the run stops in the catch block.
                SiteDataDictionary = xmlDoc.SelectSingleNode("//ConvertDetails/DataDictionary/File[@Name='SAN_DataDictionary.xml']").InnerText;
                if (string.IsNullOrEmpty(SiteDataDictionary))
                {
                    throw new System.Exception("Error retrieving the Site data dictionary information");
                }
                if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, method, "Data Dictionary data loaded");
                    
                // The static site script is held in a field and appended to the generated site
                // script later, after the Dim and Fact section.
                StaticSiteConvSql = xmlDoc.SelectSingleNode("//ConvertDetails/SiteConversionScript/File[@Name='SAN_BELMEVEL7_Conversion_Site.sql']").InnerText;
                if (string.IsNullOrEmpty(StaticSiteConvSql))
                {
                    throw new System.Exception("Error retrieving the static sql conversion script for the Site database");
                }
                if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, method, "Site static SQL script loaded");
                    
                // DiagCreateSql runs against the site database before any diagnostic table is
                // used. DiagStoreSql, read next, runs only while StoreObjects stays true.
                DiagCreateSql = xmlDoc.SelectSingleNode("//ConvertDetails/DiagnosticScripts/File[@Name='BELMEVEL7_DiagCreateTables.sql']").InnerText;
                if (string.IsNullOrEmpty(DiagCreateSql))
                {
                    throw new System.Exception("Error retrieving the sql script used to create the diagnostic tables");
                }

                DiagStoreSql = xmlDoc.SelectSingleNode("//ConvertDetails/DiagnosticScripts/File[@Name='BELMEVEL7_DiagStoreUserObjects.sql']").InnerText;
                if (string.IsNullOrEmpty(DiagStoreSql))
                {
                    throw new System.Exception("Error retrieving the sql script used to store diagnostic information");
                }
                if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, method, "Diagnostic scripts loaded");

                // Delete the data dictionary element, static scripts and diagnostic scripts
                var documentNode = xmlDoc.DocumentElement;
                // Removes the three payload elements so that the XML handed to ConversionClass
                // holds only the remaining conversion details; their texts are already held in
                // fields. The paths here are relative to the root element, so these elements must
                // be its direct children.
                xmlDoc.DocumentElement.RemoveChild(documentNode.SelectSingleNode("DataDictionary"));
                xmlDoc.DocumentElement.RemoveChild(documentNode.SelectSingleNode("SiteConversionScript"));
                xmlDoc.DocumentElement.RemoveChild(documentNode.SelectSingleNode("DiagnosticScripts"));
                // ConversionData now holds the trimmed document, not the full reply that was saved
                // to the debug file.
                ConversionData = xmlDoc.OuterXml;

                // Retrieve and save the source filter records as these are exported
                if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, method, "Loading source filter records");
                // For each linked company, gathers its connection details into SiteCompanies and
                // its source filter rows into SourceFilterItems. Both are used much later:
                // SiteCompanies for the per-company Tmp inserts, the [Companies] section and the
                // SSIS packages, and SourceFilterItems for the master filter script.
                for (int i = 0; i < LinkedCompanies.Count; i++)
                {
                    // An entry with CompanyId 0 is skipped, so it gets no SiteCompanies entry and
                    // no new filter list here.
                    if (LinkedCompanies[i].CompanyId != 0)
                    {
                        DataSet CompDS = Helper.MasterDbObj().Company.Select(LinkedCompanies[i].CompanyId);
                        Helper.CheckBusinessLayerError(CompDS, true, true, Helper.MainForm, MsgClass.Item(175, LinkedCompanies[i].CompanyCode));

                        DataTable CompDT = CompDS.Tables["CompanyDetails"];
                        // When the master database returns no detail row for the company, the
                        // company is skipped without an error.
                        if (CompDT.Rows.Count != 0)
                        {
                            string SQLServer = CompDT.Rows[0]["Company_Code"].ToString();
                            string CompanyCode = CompDT.Rows[0]["Company_SQLServer"].ToString();
                            // Boolean.Parse accepts only True or False text, in any case; any
                            // other value throws and stops the conversion.
                            Boolean UseNTSecurity = Boolean.Parse(CompDT.Rows[0]["Company_UseNtSecurity"].ToString());
                            string CompLoginId = CompDT.Rows[0]["Company_SQLLoginId"].ToString();
                            string CompPassword = CompDT.Rows[0]["Company_SQLPassword"].ToString();
                            string Database = CompDT.Rows[0]["Company_Database"].ToString();

                            // Get the site company id to retain the site filters in ADM050
                            DataSet SDS = ServerAnalyticsDbTasks.SelectCompanyDimension(
                                SqlServer,
                                UseNtSecurity,
                                LoginId,
                                Password,
                                SQLDb,
                                0, // BaseCompanyId
                                SQLServer, AnalyticsServicePath);

                            // The site company dimension is read from the site SQL database using
                            // the form's site connection fields, with a BaseCompanyId of 0.
                            Helper.CheckBusinessLayerError(SDS, true, true, Helper.MainForm, MsgClass.Item(173, SQLServer));
                            int CompId;
                            // Company_Id is taken from the first SiteCompanyDetails row; if it
                            // does not parse, CompId stays 0. An empty table makes Rows[0] throw.
                            int.TryParse(SDS.Tables["SiteCompanyDetails"].Rows[0]["Company_Id"].ToString(), out CompId);

                            string DecryptedPassword = string.Empty;
                            // The stored password is decrypted only when it is not empty. The
                            // decrypted text is used for the filter query below, while
                            // CompanyClass receives the stored CompPassword value.
                            if (!string.IsNullOrEmpty(CompPassword)) DecryptedPassword = GlobalHelper.DecryptString(CompPassword);
                            // Each added entry carries the master company id, the site company id
                            // from CompId and the connection values. Later loops pair
                            // SiteCompanies entries with CompList entries by trimmed Code.
                            SiteCompanies.Add(
                                new CompanyClass(LinkedCompanies[i].CompanyId,
                                SQLServer,
                                LinkedCompanies[i].CompanyName,
                                CompDT.Rows[0]["Company_LocalDescription"].ToString(),
                                UseNTSecurity,
                                CompanyCode,
                                Database,
                                CompLoginId,
                                CompPassword,
                                CompId));
                            
                            // Reads this site's filter rows from AdmAnalyticsCtl in the company
                            // database, leaving out rows whose FilterValue is 0, ordered by
                            // FilterTable. SiteId is formatted into the text, so a SiteId of 3
                            // gives WHERE (FilterSite = 3 AND FilterValue != 0).
                            DataSet DS = ServerUtilityTasks.CallFillDataSet(
                                CompanyCode, Database, UseNTSecurity, CompLoginId, DecryptedPassword, "Table1",
                                String.Format("SELECT FilterSite,FilterTable,FilterValue FROM AdmAnalyticsCtl WHERE (FilterSite = {0} AND FilterValue != 0) ORDER BY FilterTable", SiteId));

                            CheckReturnString(DS, true, MsgClass.Item(431, LinkedCompanies[i].CompanyCode, SiteDescription));
                            DataTable dt = DS.Tables[0];

                            // A new list replaces any list from an earlier run, so running the
                            // conversion again does not add duplicate filters.
                            LinkedCompanies[i].SourceFilterItems = new List<sourceFilterItem>();
                            foreach (DataRow dr in dt.Rows)
                            {
                                // Values are trimmed because the filter script matches FilterTable
                                // by equality and writes FilterValue into a quoted literal.
                                string FilterTable = dr["FilterTable"].ToString().Trim();
                                string FilterValue = dr["FilterValue"].ToString().Trim();
                                LinkedCompanies[i].SourceFilterItems.Add(new sourceFilterItem(FilterTable, FilterValue));
                            }

                        }
                    }
                }

                // Retrieve the other site databases update 1 changes
                Script7Update1Content = Helper.GetAppServerFile("SF", @"SAN_Convert_Site_To_7_Update_1.sql");
                // The update script fetched just above is held unchanged. It runs on its own
                // against the site database near the end of the live path, after the OLAP and SSIS
                // steps.
                if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, method, "Retreived SAN_Convert_Site_To_7_Update_1.sql");

                // Marks the 'Loading conversion data' progress item as complete.
                UpdateColumnValue(COLUMN_STATUS, Helper.TransComplete);

                if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, method, "Creating conversion class");
                AddListItem("Creating conversion class", Helper.TransInProgress);

                // ConversionClass builds the table, company and obsolete-item lists from the
                // trimmed XML and the data dictionary. myConvert is the source of the table,
                // company and obsolete-item loops below.
                myConvert = new ConversionClass(ConversionData, SiteDataDictionary);
                UpdateColumnValue(COLUMN_STATUS, Helper.TransComplete);
                
                // Setup the diagnostic tables
                if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, method, "Performing Site database analysis");

                AddListItem("Performing Site database analysis", Helper.TransInProgress);
                // Creates the diagnostic tables on the site database before they are truncated,
                // loaded or queried.
                boReturnString = ServerUtilityTasks.RunSqlScript(SqlServer, UseNtSecurity, LoginId, Password, SQLDb, DiagCreateSql, true, WebServicePath);
                CheckReturnString(boReturnString, true, MsgClass.Item(435));

                // Check if the site diagnostic databases are populated
                bool BuildTables = true;
                bool StoreObjects = true;

                // When the site version shows a previous conversion, all diagnostic data is
                // rebuilt. Otherwise existing data can be reused. DiagTables is rebuilt only if
                // none of its rows has a nonzero ConvStatus. DiagStoreSql runs only if no
                // DiagUserObjects row is at status 2, which the generated drop script sets once an
                // object is dropped.
                if (!AlreadyConverted)
                {
                    // Tables DS
                    DataSet tablesDS = ServerUtilityTasks.CallFillDataSet(SqlServer, SQLDb, UseNtSecurity, LoginId, Password, "Table1",
                        @"SELECT TableName, ConvStatus FROM DiagTables WHERE ConvStatus != 0");

                    CheckReturnString(tablesDS, true, MsgClass.Item(457, SiteDescription));

                    // DiagUserObjects DS
                    DataSet userObjectsDS = ServerUtilityTasks.CallFillDataSet(SqlServer, SQLDb, UseNtSecurity, LoginId, Password, "Table1",
                        @"SELECT TableName, ObjectName, ObjectType, ConvStatus FROM DiagUserObjects WHERE ConvStatus = 2");

                    CheckReturnString(userObjectsDS, true, MsgClass.Item(458, SiteDescription));

                    // Example: a single DiagTables row with ConvStatus 9 makes BuildTables false,
                    // so the rows and statuses from the earlier run are kept instead of truncated.
                    BuildTables = tablesDS.Tables[0].Rows.Count == 0;
                    // With a row at status 2, DiagStoreSql is not run, so DiagUserObjects keeps
                    // the rows and CreateDef text that the earlier run stored. The re-create
                    // script reads CreateDef from those rows.
                    StoreObjects = userObjectsDS.Tables[0].Rows.Count == 0;
                }

                if (BuildTables)
                {
                    // The four diagnostic tables are emptied before the bulk loads, so rows from
                    // an earlier run are not left beside the new ones.
                    TruncateTable("DiagTables");
                    TruncateTable("DiagObjects");
                    TruncateTable("DiagObsObjects");
                    TruncateTable("DiagCompanySetup");

                    // Use BULK INSERT for much faster performance
                    StringBuilder sb = new StringBuilder();
                    StringBuilder sb2 = new StringBuilder();
                    // These counts are passed to BULK INSERT as ROWS_PER_BATCH, so they must grow
                    // in step with each AppendLine to the matching builder.
                    int DiagTableRowCount = 0;
                    int DiagObjectRowCount = 0;
                    foreach (dbTableItem aTable in myConvert.BelmevelTableList)
                    {
                        // Each DiagTables row has 19 tab-separated fields in format-file order:
                        // name, ConvStatus 0, a blank ConvMessage, nine zero counts, four blank
                        // flags, a blank KeyDiffTableName, MissingColumns 0 and the NewTable flag.
                        // For example, a new table Stage_X gives Stage_X, 0, a blank, nine zeros,
                        // five blanks, 0 and Y.
                        sb.AppendLine(String.Format("{0}\t{1}\t \t0\t0\t0\t0\t0\t0\t0\t0\t0\t \t \t \t \t \t0\t{2}",
                            aTable.StageTableName, // 1 TableName: Stage_{tablename}
                            "0", // 2 ConvStatus: Not used - set to zero
                            aTable.NewTable ? "Y" : "N")); // 19 NewTable: Y if the table is new to the Analytics database
                        
                        // Each Belmevel table adds two DiagTables rows, one for its Stage_ copy
                        // and one for its Temp_ copy.
                        sb.AppendLine(String.Format("{0}\t{1}\t \t0\t0\t0\t0\t0\t0\t0\t0\t0\t \t \t \t \t \t0\t{2}",
                            aTable.TempTableName, // TableName: Temp_{tablename}
                            "0", // ConvStatus: Not used - set to zero
                            aTable.NewTable ? "Y" : "N")); // NewTable: Y if the table is new to the Analytics database

                        DiagTableRowCount += 2; // Total number of rows being entered into DiagTables

                        // DiagObjects rows have six tab-separated fields in table-column order,
                        // because that load uses no format file: TableName, ObjectType,
                        // ColumnName, KeyPosition, a blank field and NewColumn. The ID column is
                        // added for the Stage_ table only, with key position 1.
                        sb2.AppendLine(String.Format("{0}\t{1}\t{2}\t{3}\t \t{4}",
                            aTable.StageTableName, // TableName: Stage_{tablename}
                            "C", // ObjectType: C fox Column
                            "ID", // ColumnName: ID
                            "1", // KeyPosition: always 1
                            "N")); // NewColumn: N - this is never a new table

                        DiagObjectRowCount++;
                        sb2.AppendLine(String.Format("{0}\t{1}\t{2}\t{3}\t \t{4}",
                            aTable.StageTableName, // TableName: Stage_{tablename}
                            "C", // ObjectType: C fox Column
                            "Company_Id", // ColumnName: Company_Id
                            " ", // KeyPosition: always blank
                            "N")); // NewColumn: always N

                        sb2.AppendLine(String.Format("{0}\t{1}\t{2}\t{3}\t \t{4}",
                            aTable.TempTableName, // TableName: Temp_{tablename}
                            "C", // ObjectType: C fox Column
                            "Company_Id", // ColumnName: Company_Id
                            " ", // KeyPosition: always blank
                            "N")); // NewColumn: always N

                        DiagObjectRowCount += 2;

                        // Each mapped column is listed for both the Stage_ and the Temp_ copy,
                        // with that column's own NewColumn value.
                        foreach(dbColumnItem ColItem in aTable.ColumnList)
                        {
                            sb2.AppendLine(String.Format("{0}\t{1}\t{2}\t{3}\t \t{4}",
                            aTable.StageTableName, // TableName: Stage_{tablename}
                            "C", // ObjectType: C fox Column
                            ColItem.ColumnName, // ColumnName: 
                            " ", // KeyPosition: always blank
                            ColItem.NewColumn)); // NewColumn: Y if new column, N if not

                            sb2.AppendLine(String.Format("{0}\t{1}\t{2}\t{3}\t \t{4}",
                            aTable.TempTableName, // TableName: Temp_{tablename}
                            "C", // ObjectType: C fox Column
                            ColItem.ColumnName, // ColumnName: 
                            " ", // KeyPosition: always blank
                            ColItem.NewColumn)); // NewColumn: Y if new column, N if not

                            DiagObjectRowCount += 2;
                        }

                        // The TimeStamp, DateValidFrom and DateValidTo rows close each table. For
                        // n columns, each table gives DiagObjects 9 + 2n rows: one ID row, two
                        // Company_Id rows, 2n column rows and six rows for these three columns. A
                        // table with 3 columns therefore adds 15.
                        sb2.AppendLine(String.Format("{0}\t{1}\t{2}\t{3}\t \t{4}",
                            aTable.StageTableName, // TableName: Stage_{tablename}
                            "C", // ObjectType: C fox Column
                            "TimeStamp", // ColumnName: TimeStamp
                            " ", // KeyPosition: always blank
                            "N")); // NewColumn: always N
                        DiagObjectRowCount++;

                        sb2.AppendLine(String.Format("{0}\t{1}\t{2}\t{3}\t \t{4}",
                            aTable.TempTableName, // TableName: Temp_{tablename}
                            "C", // ObjectType: C fox Column
                            "TimeStamp", // ColumnName: TimeStamp
                            " ", // KeyPosition: always blank
                            "N")); // NewColumn: always N
                        DiagObjectRowCount++;

                        sb2.AppendLine(String.Format("{0}\t{1}\t{2}\t{3}\t \t{4}",
                            aTable.StageTableName, // TableName: Stage_{tablename}
                            "C", // ObjectType: C fox Column
                            "DateValidFrom", // ColumnName: DateValidFrom
                            " ", // KeyPosition: always blank
                            "N")); // NewColumn: always N
                        DiagObjectRowCount++;

                        sb2.AppendLine(String.Format("{0}\t{1}\t{2}\t{3}\t \t{4}",
                            aTable.TempTableName, // TableName: Temp_{tablename}
                            "C", // ObjectType: C fox Column
                            "DateValidFrom", // ColumnName: DateValidFrom
                            " ", // KeyPosition: always blank
                            "N")); // NewColumn: always N
                        DiagObjectRowCount++;

                        sb2.AppendLine(String.Format("{0}\t{1}\t{2}\t{3}\t \t{4}",
                            aTable.StageTableName, // TableName: Stage_{tablename}
                            "C", // ObjectType: C fox Column
                            "DateValidTo", // ColumnName: DateValidTo
                            " ", // KeyPosition: always blank
                            "N")); // NewColumn: always N
                        DiagObjectRowCount++;

                        sb2.AppendLine(String.Format("{0}\t{1}\t{2}\t{3}\t \t{4}",
                            aTable.TempTableName, // TableName: Temp_{tablename}
                            "C", // ObjectType: C fox Column
                            "DateValidTo", // ColumnName: DateValidTo
                            " ", // KeyPosition: always blank
                            "N")); // NewColumn: always N
                        DiagObjectRowCount++;
                    }

                    // Site tables have no Stage_ or Temp_ copies. Each one adds one DiagTables row
                    // under its base name and one DiagObjects row per column, with no added ID,
                    // Company_Id or date columns.
                    foreach (dbTableItem aTable in myConvert.SiteTableList)
                    {
                        sb.AppendLine(String.Format("{0}\t{1}\t \t0\t0\t0\t0\t0\t0\t0\t0\t0\t \t \t \t \t \t0\t{2}",
                            aTable.BaseTableName, // 1 TableName: {tablename}
                            "0", // 2 ConvStatus: Not used - set to zero
                            aTable.NewTable ? "Y" : "N")); // 19 NewTable: Y if the table is new to the Analytics database
                        DiagTableRowCount++; // Total number of rows being entered into Diagtables
                        foreach (dbColumnItem ColItem in aTable.ColumnList)
                        {
                            // Key columns carry their position, so KeyFlag K with KeyPosition 2
                            // writes 2; any other flag writes a single space.
                            sb2.AppendLine(String.Format("{0}\t{1}\t{2}\t{3}\t \t{4}",
                            aTable.BaseTableName, // TableName: {tablename}
                            "C", // ObjectType: C for Column
                            ColItem.ColumnName, // ColumnName: 
                            ColItem.KeyFlag == "K" ? ColItem.KeyPosition.ToString() : " ", // KeyPosition: Key position if K, zero-length if N
                            ColItem.NewColumn)); // NewColumn: Y if new column, N if not
                            DiagObjectRowCount++;
                        }
                    }

                    // Obsolete objects go to DiagObsObjects as three fields: TableName, ObjectType
                    // and ObjectName. Each is written once for the Stage_ copy and once for the
                    // Temp_ copy, so objectsRowCount is twice the list size.
                    StringBuilder obsoleteObjectsSb = new StringBuilder();
                    int objectsRowCount = 0;

                    foreach (dbObsoleteObjectItem oItem in myConvert.ObsoleteObjectsList)
                    {
                        obsoleteObjectsSb.AppendLine($"{oItem.StageTableName}\t{oItem.ObjectType}\t{oItem.ObjectName}");
                        obsoleteObjectsSb.AppendLine($"{oItem.TempTableName}\t{oItem.ObjectType}\t{oItem.ObjectName}");
                        objectsRowCount += 2;
                    }

                    // Setup the DiagCompanySetup from the CompList object
                    foreach (dbCompanyKeyItem CompItem in myConvert.CompList)
                    {
                        // DiagCompanySetup is not bulk loaded. For each company in CompList, one
                        // INSERT is built and run against the site database.
                        StringBuilder companySetupSB = new StringBuilder();
                        companySetupSB.Append("INSERT INTO DiagCompanySetup (");
                        companySetupSB.Append("CtlFlag, CompanyId, CompanyName, ConvStatus, ");
                        companySetupSB.Append("SRSArcTableCnt, DBCompatLevel, DBCompatError, DBCaseInsensitive, DBVersion, ");
                        companySetupSB.Append("ApGrnAlphaNumeric, ApGrnPrefix, ApSupAlphaNumeric, ApSupPrefix, ");
                        companySetupSB.Append("ArBgrAlphaNumeric, ArBgrPrefix, ArCusAlphaNumeric, ArCusPrefix, ");
                        companySetupSB.Append("ArInvAlphaNumeric, ArInvPrefix, InLotAlphaNumeric, InLotPrefix, ");
                        companySetupSB.Append("PoOrdAlphaNumeric, PoOrdPrefix, QuoteAlphaNumeric, QuotePrefix, ");
                        companySetupSB.Append("SoOrdAlphaNumeric, SoOrdPrefix, SoRmaAlphaNumeric, SoRmaPrefix, ");
                        companySetupSB.Append("WpInsAlphaNumeric, WpInsPrefix, WpJobAlphaNumeric, WpJobPrefix, ");
                        companySetupSB.Append("BomRevAlphaNumeric, BomRelAlphaNumeric, EccStockLevel, ");
                        companySetupSB.Append("BomEcoAlphaNumeric, BomEcoPrefix, ConvMessage) ");

                        companySetupSB.Append("VALUES (");
                        // Company code and name are quoted with embedded quotes doubled, so A'B
                        // becomes A''B, and null becomes an empty string. The code is written into
                        // the CompanyId column.
                        companySetupSB.Append(String.Format("'CTL', '{0}', '{1}', 0, 0, 0, '', '', 0, ",
                            (CompItem.CompanyCode ?? string.Empty).Replace("'", "''"),
                            (CompItem.CompanyName ?? string.Empty).Replace("'", "''")));
                        // Values are matched to columns by position. Each key is quoted and each
                        // prefix is written bare, so the twelve key and prefix pairs must stay in
                        // the order of the AlphaNumeric and Prefix columns listed above. In all,
                        // 39 columns are named and 39 values supplied.
                        companySetupSB.Append(String.Format("'{0}', {1}, ", CompItem.Im50GrnKey, CompItem.Im50GrnPrefix));
                        companySetupSB.Append(String.Format("'{0}', {1}, ", CompItem.Im0SupKey, CompItem.Im0SupPrefix));
                        companySetupSB.Append(String.Format("'{0}', {1}, ", CompItem.Im2BuyKey, CompItem.Im2BuyPrefix));
                        companySetupSB.Append(String.Format("'{0}', {1}, ", CompItem.Im0CusKey, CompItem.Im0CusPrefix));
                        companySetupSB.Append(String.Format("'{0}', {1}, ", CompItem.Im50InvKey, CompItem.Im50InvPrefix));
                        companySetupSB.Append(String.Format("'{0}', {1}, ", CompItem.Im50LotKey, CompItem.Im50LotPrefix));
                        companySetupSB.Append(String.Format("'{0}', {1}, ", CompItem.Im0PurKey, CompItem.Im0PurPrefix));
                        companySetupSB.Append(String.Format("'{0}', {1}, ", CompItem.Im0EstKey, CompItem.Im0EstPrefix));
                        companySetupSB.Append(String.Format("'{0}', {1}, ", CompItem.Im0OrdKey, CompItem.Im0OrdPrefix));
                        companySetupSB.Append(String.Format("'{0}', {1}, ", CompItem.Im0RmaKey, CompItem.Im0RmaPrefix));
                        companySetupSB.Append(String.Format("'{0}', {1}, ", CompItem.Im40WipInsKey, CompItem.Im40WipInsPrefix));
                        companySetupSB.Append(String.Format("'{0}', {1}, ", CompItem.Im0JobKey, CompItem.Im0JobPrefix));
                        companySetupSB.Append(String.Format("'{0}', ", CompItem.Im40EccRevTyp));
                        companySetupSB.Append(String.Format("'{0}', ", CompItem.Im40EccRelTyp));
                        companySetupSB.Append(String.Format("'{0}', ", CompItem.im40EccStkLvl));
                        // The closing '' fills ConvMessage.
                        companySetupSB.Append(String.Format("'{0}', {1}, '')", CompItem.Im40EccOrdKey, CompItem.Im40EccOrdPrefix));

                        boReturnString = ServerUtilityTasks.RunSqlScript(SqlServer, UseNtSecurity, LoginId, Password, SQLDb, companySetupSB.ToString(), false, WebServicePath);
                        CheckReturnString(boReturnString, true, MsgClass.Item(437, CompItem.CompanyCode));
                    }

                    // Perform the BCP load
                    string BCPTablesFile = Path.Combine(Path.GetTempPath(), "ANLTAB.BCP");
                    string BCPColumnsFile = Path.Combine(Path.GetTempPath(), "ANLCOL.BCP");
                    string BCPObjectsFile = Path.Combine(Path.GetTempPath(), "ANLOBS.BCP");
                    // The format file sits beside the tables file with .BCP changed to .FMT, which
                    // gives ANLTAB.FMT in the temp folder.
                    string BCPFormatFile = BCPTablesFile.Replace(".BCP", ".FMT");

                    // Encoding.ASCII writes any non-ASCII character as '?', so table, column and
                    // object names reach the server as plain ASCII.
                    File.WriteAllText(BCPTablesFile, sb.ToString(), Encoding.ASCII);
                    File.WriteAllText(BCPColumnsFile, sb2.ToString(), Encoding.ASCII);
                    File.WriteAllText(BCPObjectsFile, obsoleteObjectsSb.ToString(), Encoding.ASCII);

                    StringBuilder FormatFile = new StringBuilder();
                    // Builds a non-XML bcp format file: version 8.0, then 19 host fields. Each
                    // field line gives the field order, type SQLCHAR, prefix length 0, maximum
                    // length, terminator, target column number, column name and an empty
                    // collation.
                    FormatFile.AppendLine("8.0");
                    FormatFile.AppendLine("19");
                    // Host field 1 goes to DiagTables column 1, and fields 2 to 19 go to columns 4
                    // to 21, so columns 2 and 3 get nothing from the file. The maximum lengths
                    // must fit the written text, for example 1 character for ConvStatus '0' and
                    // for NewTable 'Y' or 'N'.
                    FormatFile.AppendLine("1     SQLCHAR 0 128   \"\\t\"   1     TableName          \"\"");
                    FormatFile.AppendLine("2     SQLCHAR 0 1     \"\\t\"   4     ConvStatus         \"\"");
                    FormatFile.AppendLine("3     SQLCHAR 0 1     \"\\t\"   5     ConvMessage        \"\"");
                    FormatFile.AppendLine("4     SQLCHAR 0 3     \"\\t\"   6     UserColCnt         \"\"");
                    FormatFile.AppendLine("5     SQLCHAR 0 3     \"\\t\"   7     UserTriggerCnt     \"\"");
                    FormatFile.AppendLine("6     SQLCHAR 0 3     \"\\t\"   8     UserComputedCnt    \"\"");
                    FormatFile.AppendLine("7     SQLCHAR 0 3     \"\\t\"   9     UserViewCnt        \"\"");
                    FormatFile.AppendLine("8     SQLCHAR 0 3     \"\\t\"   10    UserConstraintCnt  \"\"");
                    FormatFile.AppendLine("9     SQLCHAR 0 3     \"\\t\"   11    UserIndexCnt       \"\"");
                    FormatFile.AppendLine("10    SQLCHAR 0 3     \"\\t\"   12    UserKeyCnt         \"\"");
                    FormatFile.AppendLine("11    SQLCHAR 0 3     \"\\t\"   13    UserInvColCnt      \"\"");
                    FormatFile.AppendLine("12    SQLCHAR 0 3     \"\\t\"   14    DupRowCnt          \"\"");
                    FormatFile.AppendLine("13    SQLCHAR 0 1     \"\\t\"   15    KeyFound           \"\"");
                    FormatFile.AppendLine("14    SQLCHAR 0 1     \"\\t\"   16    TableFound         \"\"");
                    FormatFile.AppendLine("15    SQLCHAR 0 1     \"\\t\"   17    KeyRenamed         \"\"");
                    FormatFile.AppendLine("16    SQLCHAR 0 1     \"\\t\"   18    KeyOnDiffTable     \"\"");
                    FormatFile.AppendLine("17    SQLCHAR 0 128   \"\\t\"   19    KeyDiffTableName   \"\"");
                    FormatFile.AppendLine("18    SQLCHAR 0 3     \"\\t\"   20    MissingColumns     \"\"");
                    // The last field ends with \r\n, which is what AppendLine writes on Windows,
                    // so each DiagTables text line loads as one row.
                    FormatFile.AppendLine("19    SQLCHAR 0 1     \"\\r\\n\" 21    NewTable           \"\"");

                    File.WriteAllText(BCPFormatFile, FormatFile.ToString(), Encoding.ASCII);

                    // Each local file is sent as bytes through the web service. After checking,
                    // the returned text is used as the server-side path in BULK INSERT, which
                    // opens the file from the SQL Server machine rather than the client.
                    boReturnString = ServerUtilityTasks.CopyBCPFilesToTemp(BCPTablesFile, File.ReadAllBytes(BCPTablesFile), WebServicePath);
                    CheckReturnString(boReturnString, true, MsgClass.Item(449, BCPTablesFile, ServerDescription));
                    string BCPTablesTemp = boReturnString; // Store the temp filename
                    
                    boReturnString = ServerUtilityTasks.CopyBCPFilesToTemp(BCPFormatFile, File.ReadAllBytes(BCPFormatFile), WebServicePath);
                    CheckReturnString(boReturnString, true, MsgClass.Item(449, BCPFormatFile, ServerDescription));
                    string BCPFormatTemp = boReturnString; // Store the temp filename

                    boReturnString = ServerUtilityTasks.CopyBCPFilesToTemp(BCPColumnsFile, File.ReadAllBytes(BCPColumnsFile), WebServicePath);
                    CheckReturnString(boReturnString, true, MsgClass.Item(449, BCPColumnsFile, ServerDescription));
                    string BCPColumnsTemp = boReturnString; // Store the temp filename

                    boReturnString = ServerUtilityTasks.CopyBCPFilesToTemp(BCPObjectsFile, File.ReadAllBytes(BCPObjectsFile), WebServicePath);
                    CheckReturnString(boReturnString, true, MsgClass.Item(449, BCPObjectsFile, ServerDescription));
                    string BCPObjectsTemp = boReturnString; // Store the temp filename

                    // Code page 1252 is used when none is configured. DiagTables is loaded through
                    // the format file. All three loads use KEEPNULLS and MAXERRORS = 1, and each
                    // gets its counted rows as ROWS_PER_BATCH.
                    if (string.IsNullOrEmpty(SqlBcpCodePage)) SqlBcpCodePage = "1252";
                    // Script to import the diagnostic tables file
                    boReturnString = ServerUtilityTasks.RunSqlScript(SqlServer, UseNtSecurity, LoginId, Password, SQLDb,
                        string.Format(@"BULK INSERT DiagTables FROM '{0}' WITH (CODEPAGE = {1},ROWS_PER_BATCH = {2},KEEPNULLS,MAXERRORS = 1,FORMATFILE = '{3}')",
                        BCPTablesTemp, SqlBcpCodePage, DiagTableRowCount, BCPFormatTemp), false, WebServicePath);

                    CheckReturnString(boReturnString, true, MsgClass.Item(438, "DiagTables", SQLDb));

                    // DiagObjects and DiagObsObjects are loaded without a format file. BULK
                    // INSERT's default tab field terminator and newline row terminator apply, so
                    // the file fields must follow the table's column order.
                    boReturnString = ServerUtilityTasks.RunSqlScript(SqlServer, UseNtSecurity, LoginId, Password, SQLDb,
                        string.Format(@"BULK INSERT DiagObjects FROM '{0}' WITH (CODEPAGE = {1},ROWS_PER_BATCH = {2},KEEPNULLS,MAXERRORS = 1)",
                        BCPColumnsTemp, SqlBcpCodePage, DiagObjectRowCount), false, WebServicePath);

                    CheckReturnString(boReturnString, true, MsgClass.Item(438, "DiagObjects", SQLDb));

                    boReturnString = ServerUtilityTasks.RunSqlScript(SqlServer, UseNtSecurity, LoginId, Password, SQLDb,
                        string.Format(@"BULK INSERT DiagObsObjects FROM '{0}' WITH (CODEPAGE = {1},ROWS_PER_BATCH = {2},KEEPNULLS,MAXERRORS = 1)",
                        BCPObjectsTemp, SqlBcpCodePage, objectsRowCount), false, WebServicePath);

                    CheckReturnString(boReturnString, true, MsgClass.Item(438, "DiagObsObjects", SQLDb));

                    // The server-side copies are deleted after all three loads have run; the
                    // return values are not checked.
                    boReturnString = ServerUtilityTasks.DeleteFile(BCPTablesTemp);
                    boReturnString = ServerUtilityTasks.DeleteFile(BCPFormatTemp);
                    boReturnString = ServerUtilityTasks.DeleteFile(BCPColumnsTemp);
                    boReturnString = ServerUtilityTasks.DeleteFile(BCPObjectsTemp);
                }
                if (StoreObjects)
                {
                    // Runs the diagnostic store script. The drop and re-create sections below read
                    // their DropDef and CreateDef text from DiagUserObjects.
                    boReturnString = ServerUtilityTasks.RunSqlScript(SqlServer, UseNtSecurity, LoginId, Password, SQLDb, DiagStoreSql, true, WebServicePath);
                    CheckReturnString(boReturnString, true, MsgClass.Item(439, SQLDb));
                }

                {
                    // Objects still at status 0 are the ones to drop. They are ordered by
                    // ObjectType and ViewSeq descending, the reverse of the order used for
                    // re-creation.
                    DataSet DS = ServerUtilityTasks.CallFillDataSet(SqlServer, SQLDb, UseNtSecurity, LoginId, Password, "Table1",
                        @"SELECT TableName,ObjectType,ObjectName,SchemaName FROM DiagUserObjects WHERE ConvStatus = 0 ORDER BY ObjectType DESC, ViewSeq DESC");
                    CheckReturnString(DS, true, MsgClass.Item(440, SiteDescription));
                    DataTable diagUserObjects = DS.Tables[0];

                    // Every DiagUserObjects row is read for re-creation, in ascending ObjectType
                    // and ViewSeq order. The generated script acts on a row only if its status is
                    // 2 when the script runs.
                    DS = ServerUtilityTasks.CallFillDataSet(SqlServer, SQLDb, UseNtSecurity, LoginId, Password, "Table1",
                        @"SELECT TableName,ObjectType,ObjectName,SchemaName,ColumnName,TriggerEnabled FROM DiagUserObjects ORDER BY ObjectType, ViewSeq");
                    CheckReturnString(DS, true, MsgClass.Item(441, SiteDescription));
                    DataTable userObjects = DS.Tables[0];

                    UpdateColumnValue(COLUMN_STATUS, Helper.TransComplete);

                    if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, method, "Loading Site database analysis information");
                    AddListItem("Loading Site database analysis information", Helper.TransInProgress);
                    
                    // Get list of user columns on the database
                    dsDiagUserColumns = ServerUtilityTasks.CallFillDataSet(SqlServer, SQLDb, UseNtSecurity, LoginId, Password, "Table1", diagUserColumnsSelect);
                    // dsDiagUserColumns is kept in a field and read again when the [UserColumns]
                    // section of the parameter file is written.
                    Helper.CheckBusinessLayerError(dsDiagUserColumns, true, false, Helper.MainForm, MsgClass.Item(446, SiteDescription));

                    DataTable diagColumns = dsDiagUserColumns.Tables[0];

                    // Safety check - there should be no temporary tables in the results
                    var results = diagColumns.AsEnumerable()
                        .Where(column => column.Field<string>("TableName").ToUpper().StartsWith("TEMP_")).ToList();

                    // Any user-column row on a table whose name starts with TEMP_, in any letter
                    // case, stops the conversion with a message.
                    if (results.Count() > 0) throw new Exception(MsgClass.Item(452));

                    // Get list of conversion status for all tables on the database
                    dsDiagTables = ServerUtilityTasks.CallFillDataSet(SqlServer, SQLDb, UseNtSecurity, LoginId, Password, "Table1", diagTablesSelect);
                    Helper.CheckBusinessLayerError(dsDiagTables, true, true, Helper.MainForm, MsgClass.Item(445, SiteDescription));
                    // diagTablesSelect returns a status per table name. These rows set the
                    // ConversionRequired flags that the script builders test.
                    DataTable diagTables = dsDiagTables.Tables[0];

                    foreach (DataRow DR in diagTables.Rows)
                    {
                        string TableName = DR["TableName"].ToString();
                        int Status = 0;
                        // A status that does not parse counts as 0, which marks the table as
                        // needing conversion.
                        int.TryParse(DR["ConvStatus"].ToString(), out Status);

                        // The Temp_ and Stage_ prefixes are removed to look up the Belmevel table.
                        // Any other name is looked up as a site table. Status 9 means the table is
                        // already converted and is skipped.
                        if (TableName.StartsWith("Temp_"))
                        {
                            TableName = TableName = TableName.Substring(5);
                            // Temp_AdmTax loses five characters and becomes AdmTax; Stage_AdmTax
                            // loses six. The base name then indexes BelmevelTableList. A status of
                            // 9 clears the flag, and any other value sets it. The prefix tests are
                            // case-sensitive.
                            myConvert.BelmevelTableList[TableName].TempConversionRequired = (Status != 9);
                        }
                        else if (TableName.StartsWith("Stage_"))
                        {
                            TableName = TableName = TableName.Substring(6);
                            myConvert.BelmevelTableList[TableName].ConversionRequired = (Status != 9);
                        }
                        else
                        {
                            // Names without either prefix set the flag on the matching
                            // SiteTableList entry.
                            myConvert.SiteTableList[TableName].ConversionRequired = (Status != 9);
                        }
                    }

                    // Right after this, the status bar maximum is set to the sum of the row and
                    // list counts plus 3. The increments that follow match it: one per dropped
                    // object, Belmevel table, obsolete table, site table, re-created object and
                    // linked company, plus one each for the update section, the Stage script and
                    // the static script.
                    UpdateColumnValue(COLUMN_STATUS, Helper.TransComplete);

                    // Setup the status bar for progress bars for SQL, OLAP and SSIS processing:
                    StatusBarMax = (diagUserObjects.Rows.Count + userObjects.Rows.Count +
                                        myConvert.BelmevelTableList.Count + myConvert.SiteTableList.Count +
                                        myConvert.ObsoleteTablesList.Count + LinkedCompanies.Count) + 3;

                    // Based upon the conversion data, generate an upgrade script to convert the user tables to BELMEVEL 7:
                    if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, method, "Generating SQL conversion Script");

                    AddListItem("Generating SQL conversion script", Helper.TransInProgress);
                    // SQLSB collects the whole site-database script in run order: update section,
                    // drops, Temp tables, first orphan fix, Stage tables, Dim and Fact tables,
                    // static script, second orphan fix and re-creation.
                    StringBuilder SQLSB = new StringBuilder();
                    SQLSB.AppendLine("--! BELMEVEL Analytics 7 Upgrade Script     @(#) Version " + Helper.AnalyticsRelease);
                    SQLSB.AppendLine("");
                    SQLSB.AppendLine("--! This script will drop and recreate empty tables on the Site database.");
                    SQLSB.AppendLine("");
                    SQLSB.AppendLine(string.Format("--! Script dynamically generated {0:yyyy/MM/dd HH:mm} for site {1}", DateTime.Now, SiteDescription));
                    SQLSB.AppendLine("--! Please wait while the script executes...");
                    SQLSB.AppendLine("--");
                    SQLSB.AppendLine("");

                    // SQLFilterSB is a separate script because it runs against the master
                    // database, not the site database.
                    StringBuilder SQLFilterSB = new StringBuilder();
                    SQLFilterSB.AppendLine("--! BELMEVEL Analytics 7 Upgrade Script     @(#) Version " + Helper.AnalyticsRelease);
                    SQLFilterSB.AppendLine("");
                    SQLFilterSB.AppendLine("--! This script will move the company filter records to the Master database.");
                    SQLFilterSB.AppendLine("");
                    SQLFilterSB.AppendLine(string.Format("--! Script dynamically generated {0:yyyy/MM/dd HH:mm} for site {1}", DateTime.Now, SiteDescription));
                    SQLFilterSB.AppendLine("--! Please wait while the script executes...");
                    SQLFilterSB.AppendLine("--");
                    SQLFilterSB.AppendLine("");

                    // Add the TaxRateDecimals column to the AdmTax Temp and Stage tables
                    if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, method, "Generating SQL Script to convert from 6.1 to 6.1 SP1");
                    // Adds TaxRateDecimals to Temp_AdmTax and Stage_AdmTax only when
                    // INFORMATION_SCHEMA shows the column is not there, so running the script
                    // again adds nothing. GO lines end each batch.
                    StringBuilder ScriptUpdate1Sb = new StringBuilder();
                    ScriptUpdate1Sb.AppendLine("-- New column for table AdmTax");
                    ScriptUpdate1Sb.AppendLine("IF (SELECT COUNT(*) FROM INFORMATION_SCHEMA.COLUMNS WHERE [TABLE_NAME] = 'Temp_AdmTax' AND [COLUMN_NAME] = 'TaxRateDecimals') = 0");
                    ScriptUpdate1Sb.AppendLine("BEGIN");
                    ScriptUpdate1Sb.AppendLine("  ALTER TABLE [Temp_AdmTax] ADD [TaxRateDecimals] float NULL");
                    ScriptUpdate1Sb.AppendLine("END");
                    ScriptUpdate1Sb.AppendLine("GO");
                    ScriptUpdate1Sb.AppendLine("");
                    ScriptUpdate1Sb.AppendLine("IF (SELECT COUNT(*) FROM INFORMATION_SCHEMA.COLUMNS WHERE [TABLE_NAME] = 'Stage_AdmTax' AND [COLUMN_NAME] = 'TaxRateDecimals') = 0");
                    ScriptUpdate1Sb.AppendLine("BEGIN");
                    ScriptUpdate1Sb.AppendLine("  ALTER TABLE [Stage_AdmTax] ADD [TaxRateDecimals] float NULL");
                    ScriptUpdate1Sb.AppendLine("END");
                    ScriptUpdate1Sb.AppendLine("GO");

                    SQLSB.Append(ScriptUpdate1Sb.ToString());
                    // Counts as one of the three fixed steps in the status bar maximum.
                    StatusBarValue++;

                    if (Helper.SaveBuildAndBOInfo) Helper.SaveDebugFile(ScriptUpdate1Sb.ToString(), "1 - SP1 Conversion.sql");

                    // We have to drop all views, functions etc, because we will be changing column widths in the base tables, then we can add back
                    // the routines, procedures etc
                    if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, method, "Generating SQL Script to drop database constraints");

                    // Builds one drop block per object awaiting drop. The status moves to 1,
                    // 'Dropping', in its own batch before the transaction, so that mark is kept
                    // even if the drop rolls back. Success sets 2 and failure sets 8.
                    StringBuilder dropBuilder = new StringBuilder();
                    foreach (DataRow dr in diagUserObjects.Rows)
                    {
                        string TableName = dr["TableName"].ToString().Trim();
                        string ObjectType = dr["ObjectType"].ToString().Trim();
                        string ObjectName = dr["ObjectName"].ToString().Trim();
                        string SchemaName = dr["SchemaName"].ToString().Trim();

                        // GetObjectTypeName gives the readable type name used in the script
                        // comments and PRINT messages.
                        string LongName = GetObjectTypeName(ObjectType);

                        // Append an update to the ConvStatus to zero to indicate the start of the drop process
                        dropBuilder.AppendLine(string.Format(@"--Dropping {0} '{1}'", LongName, ObjectName));
                        dropBuilder.AppendLine(string.Format(@"PRINT 'Starting drop of {0} {1}.'", LongName, ObjectName));
                        dropBuilder.AppendLine(@"UPDATE DiagUserObjects SET ConvStatus = 1, ConvMessage = 'Dropping', StartDate = GetDate(), EndDate = NULL");
                        dropBuilder.AppendLine(string.Format(@"       WHERE TableName = '{0}' AND ObjectType = '{1}' AND ObjectName = '{2}'", TableName, ObjectType, ObjectName));
                        dropBuilder.AppendLine(@"GO");
                        dropBuilder.AppendLine(@"DECLARE @DropDef NVARCHAR(MAX)");
                        dropBuilder.AppendLine(@"BEGIN TRANSACTION");
                        dropBuilder.AppendLine(@"BEGIN TRY");
                        // The drop statement is read from DropDef when the script runs and
                        // executed with sp_executesql, so the script text holds only the lookup
                        // key.
                        dropBuilder.Append(@"  SET @DropDef = (SELECT DropDef FROM DiagUserObjects ");
                        dropBuilder.AppendLine(string.Format(@"WHERE TableName = '{0}' AND ObjectType = '{1}' AND ObjectName = '{2}')", TableName, ObjectType, ObjectName));
                        dropBuilder.AppendLine(@"  EXEC sp_executesql @DropDef");
                        dropBuilder.AppendLine(@"");
                        dropBuilder.AppendLine(@"  --  End of script");
                        // After the drop, a dynamic EXEC checks the catalog view for the object's
                        // type to see whether the object still exists. Quotes inside the EXEC
                        // string are doubled, so ''Dropped'' runs as 'Dropped'.
                        dropBuilder.Append(@"  EXEC('IF EXISTS(SELECT name FROM ");
                        // Views and triggers are looked up by schema and object name. Columns,
                        // indexes, foreign keys, check constraints and default constraints are
                        // looked up by their parent table and their own name.
                        switch (ObjectType)
                        {
                            case "V":
                                dropBuilder.AppendLine(string.Format(@"sys.views WHERE object_id = OBJECT_ID(N''[{0}].[{1}]''))", SchemaName, ObjectName));
                                break;
                            case "TR":
                                dropBuilder.AppendLine(string.Format(@"sys.triggers WHERE object_id = OBJECT_ID(N''[{0}].[{1}]''))", SchemaName, ObjectName));
                                break;
                            case "C":
                                dropBuilder.AppendLine(string.Format(@"sys.columns WHERE object_id = OBJECT_ID(N''[{0}].[{1}]'') AND name = ''{2}'')", SchemaName, TableName, ObjectName));
                                break;
                            case "I":
                                dropBuilder.AppendLine(string.Format(@"sys.indexes WHERE object_id = OBJECT_ID(N''[{0}].[{1}]'') AND name = ''{2}'')", SchemaName, TableName, ObjectName));
                                break;
                            case "F":
                                dropBuilder.AppendLine(string.Format(@"sys.foreign_keys WHERE parent_object_id = OBJECT_ID(N''[{0}].[{1}]'') AND name = ''{2}'')", SchemaName, TableName, ObjectName));
                                break;
                            case "CC":
                                dropBuilder.AppendLine(string.Format(@"sys.check_constraints WHERE parent_object_id = OBJECT_ID(N''[{0}].[{1}]'') AND name = ''{2}'')", SchemaName, TableName, ObjectName));
                                break;
                            case "DC":
                                dropBuilder.AppendLine(string.Format(@"sys.default_constraints WHERE parent_object_id = OBJECT_ID(N''[{0}].[{1}]'') AND name = ''{2}'')", SchemaName, TableName, ObjectName));
                                break;
                        }
                        dropBuilder.AppendLine(@"  BEGIN");
                        // Status 8 with this message records a drop that raised no error but left
                        // the object in place.
                        dropBuilder.Append(@"    UPDATE DiagUserObjects SET ConvStatus = 8,");
                        dropBuilder.Append("ConvMessage = ''The drop definition script ran succesfully but the object still exists on the database.'',");
                        dropBuilder.AppendLine("EndDate = GetDate()");
                        dropBuilder.AppendLine(string.Format(@"           WHERE TableName = ''{0}'' AND ObjectType = ''{1}'' AND ObjectName = ''{2}''", TableName, ObjectType, ObjectName));
                        dropBuilder.AppendLine(@"  END");
                        dropBuilder.AppendLine(@"  ELSE");
                        dropBuilder.AppendLine(@"  BEGIN");
                        // Status 2 means dropped. Both the re-create block and the StoreObjects
                        // test check for this value.
                        dropBuilder.AppendLine(@"    UPDATE DiagUserObjects SET ConvStatus = 2,ConvMessage = ''Dropped'',EndDate = GetDate()");
                        dropBuilder.AppendLine(string.Format(@"           WHERE TableName = ''{0}'' AND ObjectType = ''{1}'' AND ObjectName = ''{2}''", TableName, ObjectType, ObjectName));
                        dropBuilder.AppendLine(@"  END')");

                        dropBuilder.AppendLine(@"");
                        dropBuilder.AppendLine(string.Format(@"  PRINT CONVERT(CHAR(19), GETDATE(), 120) + '   ' + 'Drop of {0} {1} complete.'", LongName, ObjectName));

                        dropBuilder.AppendLine(@"  COMMIT TRANSACTION");
                        dropBuilder.AppendLine("END TRY");
                        // On error, the transaction is rolled back if one is open, and the row is
                        // set to 8 with SQL Server's error text.
                        dropBuilder.AppendLine("BEGIN CATCH");
                        dropBuilder.AppendLine("  IF @@TRANCOUNT > 0");
                        dropBuilder.AppendLine("    ROLLBACK TRANSACTION");
                        dropBuilder.AppendLine("  UPDATE DiagUserObjects SET ConvStatus = 8,ConvMessage = 'Drop failed: ' + ERROR_MESSAGE(), EndDate = NULL");
                        dropBuilder.AppendLine(string.Format(@"         WHERE TableName = '{0}' AND ObjectType = '{1}' AND ObjectName = '{2}'", TableName, ObjectType, ObjectName));
                        dropBuilder.AppendLine(string.Format(@"  PRINT CONVERT(CHAR(19), GETDATE(), 120) + '   ' + 'Drop of {0} {1} failed.'", LongName, ObjectName));
                        dropBuilder.AppendLine("END CATCH");

                        dropBuilder.AppendLine(string.Format(@"PRINT 'Finished dropping {0} {1}.'", LongName, ObjectName));
                        dropBuilder.AppendLine(@"GO");
                        StatusBarValue++;
                    }

                    SQLSB.Append(dropBuilder.ToString());
                    // Debug files are numbered 1 to 7 in the order their sections appear in SQLSB;
                    // 8 is the master filter script.
                    if (Helper.SaveBuildAndBOInfo) Helper.SaveDebugFile(dropBuilder.ToString(), "2 - Drop Objects.sql");

                    // Temp table SQL
                    if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, method, "Generating SQL Script for Temp tables");
                    // Temp tables are regenerated only for Belmevel tables whose Temp_ status was
                    // not 9. The SQLScript helpers drop and recreate each one inside its own
                    // transaction.
                    StringBuilder tempBuilder = new StringBuilder();

                    foreach (dbTableItem aTable in myConvert.BelmevelTableList)
                    {
                        if (aTable.TempConversionRequired)
                        {
                            SQLScriptAddHeader(ref tempBuilder, aTable.TempTableName);
                            SQLScriptBeginTransaction(ref tempBuilder);
                            SQLScriptDropTable(ref tempBuilder, aTable.TempTableName, aTable.TempTableNameSafe, "  ");
                            tempBuilder.AppendLine("");
                            SQLScriptCreateTempTable(ref tempBuilder, aTable);
                            SQLScriptCloseTransactionAndCatch(ref tempBuilder, aTable.TempTableName);
                            tempBuilder.AppendLine("");
                        }
                        // The status bar counts every Belmevel table, whether or not a block was
                        // written for it.
                        StatusBarValue++;
                    }

                    // Get a list of objolete tables and drop the temp table if it exists
                    if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, method, "Generating SQL Script for Obsolete Temp tables");
                    tempBuilder.AppendLine("");
                    tempBuilder.AppendLine("PRINT 'Dropping obsolete tables'");
                    foreach (dbObsoleteTableItem OTable in myConvert.ObsoleteTablesList)
                    {
                        // An obsolete Temp_ table is dropped only when INFORMATION_SCHEMA lists
                        // it. The plain name is used for the lookup and the Safe name for DROP
                        // TABLE.
                        tempBuilder.AppendLine(string.Format("IF (SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = '{0}') <> 0", OTable.TempTableName));
                        tempBuilder.AppendLine("BEGIN");
                        tempBuilder.AppendLine(string.Format("  DROP TABLE {0}", OTable.SafeTempTableName));
                        tempBuilder.AppendLine("END");
                        tempBuilder.AppendLine("GO");
                        tempBuilder.AppendLine(string.Format("PRINT 'Dropped obsolete table {0}'", OTable.TempTableName));
                        tempBuilder.AppendLine("");
                        StatusBarValue++;
                    }

                    SQLSB.Append(tempBuilder.ToString());
                    if (Helper.SaveBuildAndBOInfo) Helper.SaveDebugFile(tempBuilder.ToString(), "3 - Temp Tables.sql");

                    // Get the dynamic sql to create the populated Stage tables
                    if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, method, "Generating SQL Script for non-empty Stage tables");

                    // Store these conversion status values
                    if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, method, "Saving conversion information");

                    // Builds the parameter file for the application server. [Parameters] names the
                    // export file, and [Tables] lists the Belmevel tables needing conversion with
                    // their user column counts. [UserColumns] lists those columns, and [Companies]
                    // lists each site company with its key list.
                    StringBuilder paramSB = new StringBuilder();
                    paramSB.AppendLine("; Parameters passed to IMPC7C");
                    paramSB.AppendLine(";");
                    paramSB.AppendLine("[Parameters]");
                    paramSB.AppendLine(";Param Value");
                    paramSB.AppendLine(";----- -------------------------");
                    paramSB.AppendLine("Type   Analytics");
                    paramSB.AppendLine("File   " + ExportPath);
                    paramSB.AppendLine("Open   Create");
                    paramSB.AppendLine(";");
                    paramSB.AppendLine("[Tables]");
                    paramSB.AppendLine("; Table            User Cols New");
                    paramSB.AppendLine(";----------------- --------- ---");
                    // Only Belmevel tables whose Stage_ status was not 9 appear in [Tables].
                    var customCols = myConvert.BelmevelTableList.Where(table => table.ConversionRequired).ToList();
                    foreach (dbTableItem aTable in customCols)
                    {
                        string aTable2 = aTable.BaseTableName;
                        // customColumnList is built from the diagnostic user-column rows whose
                        // TableName exactly equals the Stage_ name, so the count written is that
                        // table's number of user columns.
                        aTable.customColumnList = new dbColumnList(aTable2,
                            diagColumns.AsEnumerable().Where(column => column.Field<string>("TableName") == aTable.StageTableName).ToList());

                        int CustCount = 0;
                        string NewTable = String.Empty;
                        if (aTable.customColumnList != null)
                        {
                            CustCount = aTable.customColumnList.Count;
                        }
                        if (aTable.NewTable)
                        {
                            NewTable = @"New";
                        }
                        // Example: a new table AdmTax with 2 user columns gives AdmTax padded to
                        // 18 characters, a space, 2 right-aligned in 9 characters, a space and
                        // New. For an existing table NewTable is empty, and Trim removes the
                        // trailing space.
                        paramSB.AppendLine(String.Format(@"{0,-18} {1,9} {2}", aTable.BaseTableName, CustCount.ToString("D1"), NewTable).Trim());
                    }

                    paramSB.AppendLine(";");
                    paramSB.AppendLine("[UserColumns]");
                    paramSB.AppendLine("; TableName        ColumnName                                         DataType             CanBeNull Collation                                          CreatDef");
                    paramSB.AppendLine(";----------------- -------------------------------------------------- -------------------- --------- -------------------------------------------------- ----------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------");
                    if (dsDiagUserColumns != null)
                    {
                        DataTable userCols = dsDiagUserColumns.Tables[0];
                        foreach (DataRow dr in userCols.Rows)
                        {
                            // Colummns TableName,ColumnName,findColumn("ConvStatus"),fullTableName,belmevelTableName,belmevelColumnName,objectType,DataType,CanBeNull,Collation,CreateDef
                            // We are not including the ConvStatus and sysprotablecolumn name field

                            string TableName = dr["TableName"].ToString().Trim().Replace("Stage_", "");
                            // Replace removes Stage_ wherever it occurs in the name, so
                            // Stage_InvMaster is written as InvMaster.
                            string ColumnName = dr["ColumnName"].ToString().Trim();
                            string DataType = dr["DataType"].ToString().Trim();
                            string CanBeNull = dr["CanBeNull"].ToString().Trim();
                            string Collation = dr["Collation"].ToString().Trim();
                            string CreateDef = dr["CreateDef"].ToString().Trim();

                            // Uses the fixed-width layout of the dashed header above; Trim drops
                            // the padding after an empty CreateDef.
                            paramSB.AppendLine(String.Format(@"{0,-18} {1,-50} {2,-20} {3,-9} {4,-50} {5,-250}",
                                TableName, ColumnName, DataType, CanBeNull, Collation, CreateDef).Trim());
                        }
                    }
                    paramSB.AppendLine(";");
                    paramSB.AppendLine("[Companies]");
                    paramSB.AppendLine(";Com  Id   Company name                   Key types");
                    paramSB.AppendLine(";--- ----- ------------------------------ ------------------");

                    // DiagCtlRow values for the companies
                    for (int i = 0; i < SiteCompanies.Count; i++)
                    {
                        TickerCompany = SiteCompanies[i];
                        // Companies are matched to CompList by trimmed code. A company without a
                        // CompList entry is left out of [Companies], just as it is left out of the
                        // Tmp inserts.
                        dbCompanyKeyItem CompItem = myConvert.CompList[TickerCompany.Code.Trim()];
                        if (CompItem != null)
                        {
                            // Site_Id is written as five digits, so 12 becomes 00012, and the
                            // company name is padded to 30 characters.
                            paramSB.AppendLine(String.Format(@"{0,-4} {1,5} {2,-30} {3}", TickerCompany.Code.Trim(), TickerCompany.Site_Id.ToString("D5"), CompItem.CompanyName, CompItem.KeyList));
                        }
                    }

                    paramSB.AppendLine(";");
                    paramSB.AppendLine("; End of file");

                    // The parameter file is saved before the DV request is made, and the DV
                    // request names the same ExportPath as the File parameter.
                    Helper.SaveAppServerFile("CI", paramSB.ToString());

                    if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, method, "Calling application server to generate Stage table SQL");

                    // The application server returns the dynamic Stage table script, which is
                    // appended to SQLSB after the first orphan fix.
                    sqlDynamicStageTableScript = Helper.GetAppServerFile("DV", ExportPath);
                    CheckBoReturnString(sqlDynamicStageTableScript);

                    if (Helper.SaveSqlScripts)
                        Helper.SaveDebugFile(sqlDynamicStageTableScript, "FormSiteConvert_DynamicSiteConversionSql.sql");

                    // Orphan script

                    StringBuilder OrpahnSql = new StringBuilder();
                    // Purchase orders coded '000000' are blanked in the Stage and Fact tables
                    // before the Stage script is appended.
                    OrpahnSql.AppendLine("--Change Purchase Order Header orphan records to have a blank code");
                    OrpahnSql.AppendLine("UPDATE [Stage_PorMasterHdr] SET [PurchaseOrder] = '' WHERE [PurchaseOrder] = '000000'");
                    OrpahnSql.AppendLine("GO");
                    OrpahnSql.AppendLine("UPDATE [Fact_PorMasterHdr] SET [PurchaseOrder] = '' WHERE [PurchaseOrder] = '000000'");
                    OrpahnSql.AppendLine("GO");
                    OrpahnSql.AppendLine();

                    SQLSB.Append(OrpahnSql.ToString());
                    if (Helper.SaveBuildAndBOInfo) Helper.SaveDebugFile(OrpahnSql.ToString(), "3a - Orphan records 1.sql");

                    // Counts as the second fixed step for the status bar.
                    SQLSB.Append(sqlDynamicStageTableScript);
                    StatusBarValue++;
                    if (Helper.SaveBuildAndBOInfo) Helper.SaveDebugFile(sqlDynamicStageTableScript, "4 - Stage Tables.sql");

                    // Now call some static Sql to create the Dimension and Fact tables
                    if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, method, "Generating SQL Script for Dimension and Fact tables");

                    StringBuilder factBuilder = new StringBuilder();
                    // Makes sure Dim_Company has a Company_Id 0 'No Company' row. IDENTITY_INSERT
                    // is switched on only around that insert, and the IF NOT EXISTS test means a
                    // rerun adds nothing.
                    factBuilder.AppendLine("-- Add the company dimension orphan record");
                    factBuilder.AppendLine(@"IF NOT EXISTS (SELECT [Company_Id] FROM [dbo].[Dim_Company] WHERE [Company_Id] = 0)");
                    factBuilder.AppendLine(@"BEGIN");
                    factBuilder.AppendLine(@"  SET IDENTITY_INSERT [dbo].[Dim_Company] ON");
                    factBuilder.AppendLine(@"  INSERT INTO [dbo].[Dim_Company] ([Company_Id],[Company_Code],[Company_Name]) VALUES (0,'','No Company')");
                    factBuilder.AppendLine(@"  SET IDENTITY_INSERT [dbo].[Dim_Company] OFF");
                    factBuilder.AppendLine(@"END");
                    factBuilder.AppendLine(@"GO");
                    factBuilder.AppendLine(@"");

                    foreach (dbTableItem aTable in myConvert.SiteTableList)
                    {
                        // customColumnList is rebuilt for every site table from the user-column
                        // rows matching its base name, before the ConversionRequired test.
                        aTable.customColumnList = new dbColumnList(aTable.BaseTableName,
                            diagColumns.AsEnumerable().Where(column => column.Field<string>("TableName") == aTable.BaseTableName).ToList());

                        if (aTable.ConversionRequired)
                        {
                            SQLScriptAddHeader(ref factBuilder, aTable.BaseTableName);
                            // The Tmp table is dropped in its own batch, before the transaction
                            // starts.
                            SQLScriptDropTable(ref factBuilder, aTable.TmpTableName, aTable.TmpTableNameSafe, "");
                            factBuilder.AppendLine(@"GO");
                            SQLScriptBeginTransaction(ref factBuilder);
                            SQLScriptCreateTmpTable(ref factBuilder, aTable);

                            // Dim_ tables are filled once, with no company code, site id 0 and no
                            // key item. Other site tables are filled once per site company that
                            // has a CompList entry.
                            if (aTable.BaseTableName.StartsWith("Dim_"))
                            {
                                SQLScriptInsertIntoTmp(ref factBuilder, aTable, "", 0, null);
                            }
                            else
                            {
                                dbCompanyKeyItem ComKeys = null;
                                for (int i = 0; i < SiteCompanies.Count; i++)
                                {
                                    TickerCompany = SiteCompanies[i];
                                    ComKeys = myConvert.CompList[TickerCompany.Code.Trim()];
                                    if (ComKeys != null)
                                    {
                                        SQLScriptInsertIntoTmp(ref factBuilder, aTable, TickerCompany.Code.Trim(), TickerCompany.Site_Id, ComKeys);
                                    }
                                }
                            }

                            factBuilder.AppendLine("");
                            // The old table is dropped and the Tmp table renamed into its place
                            // inside the same transaction. If the name starts with DIM_ in any
                            // letter case, the key is renamed too, so PK_Dim_Company7 becomes
                            // PK_Dim_Company.
                            factBuilder.AppendLine(string.Format("  EXEC ('DROP TABLE {0}')", aTable.BaseTableNameSafe));
                            factBuilder.AppendLine(string.Format("  EXEC sp_rename '{0}','{1}','OBJECT'", aTable.TmpTableName, aTable.BaseTableName));
                            if (aTable.BaseTableNameUpper.StartsWith("DIM_"))
                            {
                                factBuilder.AppendLine(string.Format("  EXEC sp_rename 'PK_{0}7','PK_{0}','OBJECT'", aTable.BaseTableName));
                            }

                            // Indexes are added after the rename; then the helper closes the
                            // transaction and adds its catch block.
                            SQLScriptCreateAddIndexes(ref factBuilder, aTable);
                            SQLScriptCloseTransactionAndCatch(ref factBuilder, aTable.BaseTableName);
                        }
                        // Counts every site table, whether it was converted or not.
                        StatusBarValue++;
                    }

                    SQLSB.Append(factBuilder.ToString());
                    if (Helper.SaveBuildAndBOInfo) Helper.SaveDebugFile(factBuilder.ToString(), "5 - Dim and Fact.sql");

                    // Now add the static Site conversion SQL script
                    SQLSB.Append(StaticSiteConvSql);
                    // Third fixed step for the status bar.
                    StatusBarValue++;
                    if (Helper.SaveBuildAndBOInfo) Helper.SaveDebugFile(StaticSiteConvSql, "6 - Static script.sql");

                    // Orphan script

                    OrpahnSql.Clear();
                    // A Stage_BomEmployee row with Employee 0 and Name 'No Employee' gets a blank
                    // Employee; this runs after the static script.
                    OrpahnSql.AppendLine("--Change Bom Employee orphan record to have a blank code");
                    OrpahnSql.AppendLine("UPDATE [Stage_BomEmployee] SET [Employee] = '' WHERE [Employee] = 0 AND [Name] = 'No Employee'");
                    OrpahnSql.AppendLine("GO");
                    OrpahnSql.AppendLine();

                    SQLSB.Append(OrpahnSql.ToString());
                    if (Helper.SaveBuildAndBOInfo) Helper.SaveDebugFile(OrpahnSql.ToString(), "6a - Orphan records 2.sql");

                    // Re-create all views, functions etc
                    if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, method, "Generating SQL Script to re-add database constraints");

                    StringBuilder addBuilder = new StringBuilder();
                    // Builds a re-create block for every DiagUserObjects row. Each block is
                    // wrapped in a test on ConvStatus = 2, so when the script runs, only objects
                    // the drop section removed are re-created.
                    foreach (DataRow dr in userObjects.Rows)
                    {
                        string TableName = dr["TableName"].ToString().Trim();
                        string ObjectType = dr["ObjectType"].ToString().Trim();
                        string ObjectName = dr["ObjectName"].ToString().Trim();
                        string SchemaName = dr["SchemaName"].ToString().Trim();
                        string ColumnName = dr["ColumnName"].ToString().Trim();
                        string TriggerEnabled = dr["TriggerEnabled"].ToString().Trim();

                        string LongName = GetObjectTypeName(ObjectType);

                        addBuilder.AppendLine(string.Format(@"--Re-creating {0} '{1}'", LongName, ObjectName));

                        addBuilder.Append(@"IF (SELECT ConvStatus FROM DiagUserObjects");
                        addBuilder.AppendLine(string.Format(@" WHERE TableName = '{0}' AND ObjectType = '{1}' AND ObjectName = '{2}') = 2", TableName, ObjectType, ObjectName));
                        addBuilder.AppendLine(@"BEGIN");
                        addBuilder.AppendLine(string.Format(@"  PRINT 'Starting re-creation of {0} {1}.'", LongName, ObjectName));
                        // The status moves to 3 before the transaction. Success sets 9, and an
                        // error or an object not found afterwards sets 8.
                        addBuilder.AppendLine(@"  UPDATE DiagUserObjects SET ConvStatus = 3, ConvMessage = 'Re-creating', StartDate = GetDate(), EndDate = NULL");
                        addBuilder.AppendLine(string.Format(@"         WHERE TableName = '{0}' AND ObjectType = '{1}' AND ObjectName = '{2}'", TableName, ObjectType, ObjectName));
                        addBuilder.AppendLine(@"");
                        addBuilder.AppendLine(@"  DECLARE @CreateDef NVARCHAR(MAX)");
                        addBuilder.AppendLine(@"  BEGIN TRANSACTION");
                        addBuilder.AppendLine(@"  BEGIN TRY");
                        addBuilder.Append(@"    SET @CreateDef = (SELECT CreateDef FROM DiagUserObjects ");
                        addBuilder.AppendLine(string.Format(@"WHERE TableName = '{0}' AND ObjectType = '{1}' AND ObjectName = '{2}')", TableName, ObjectType, ObjectName));
                        // CreateDef is read from DiagUserObjects when the script runs and executed
                        // with sp_executesql.
                        addBuilder.AppendLine(@"    EXEC sp_executesql @CreateDef");
                        if (ObjectType == "F")
                        {
                            // A re-created foreign key is disabled with NOCHECK right after
                            // creation.
                            addBuilder.AppendLine(string.Format(@"    EXEC ('ALTER TABLE [{0}] NOCHECK CONSTRAINT [{1}]')", TableName, ObjectName));
                        }
                        if (ObjectType == "TR" && TriggerEnabled == "N")
                        {
                            // A trigger recorded with TriggerEnabled N is disabled again after
                            // creation, keeping the state it had before the drop.
                            addBuilder.AppendLine(string.Format(@"    EXEC ('ALTER TABLE [{0}] DISABLE TRIGGER [{1}]')", TableName, ObjectName));
                        }
                        addBuilder.AppendLine(@"");
                        addBuilder.AppendLine(@"    --  End of script");
                        addBuilder.Append(@"    EXEC('IF EXISTS(SELECT name FROM ");
                        switch (ObjectType)
                        {
                            case "V":
                                addBuilder.AppendLine(string.Format(@"sys.views WHERE object_id = OBJECT_ID(N''[{0}].[{1}]''))", SchemaName, ObjectName));
                                break;
                            case "TR":
                                addBuilder.AppendLine(string.Format(@"sys.triggers WHERE object_id = OBJECT_ID(N''[{0}].[{1}]''))", SchemaName, ObjectName));
                                break;
                            case "C":
                                addBuilder.AppendLine(string.Format(@"sys.columns WHERE object_id = OBJECT_ID(N''[{0}].[{1}]'') AND name = ''{2}'')", SchemaName, TableName, ObjectName));
                                break;
                            case "I":
                                addBuilder.AppendLine(string.Format(@"sys.indexes WHERE object_id = OBJECT_ID(N''[{0}].[{1}]'') AND name = ''{2}'')", SchemaName, TableName, ObjectName));
                                break;
                            case "F":
                                addBuilder.AppendLine(string.Format(@"sys.foreign_keys WHERE parent_object_id = OBJECT_ID(N''[{0}].[{1}]'') AND name = ''{2}'')", SchemaName, TableName, ObjectName));
                                break;
                            case "CC":
                                addBuilder.AppendLine(string.Format(@"sys.check_constraints WHERE parent_object_id = OBJECT_ID(N''[{0}].[{1}]'') AND name = ''{2}'')", SchemaName, TableName, ObjectName));
                                break;
                            case "DC":
                                addBuilder.AppendLine(string.Format(@"sys.default_constraints WHERE parent_object_id = OBJECT_ID(N''[{0}].[{1}]'') AND name = ''{2}'')", SchemaName, TableName, ObjectName));
                                break;
                        }
                        addBuilder.AppendLine(@"    BEGIN");
                        // Status 9 marks an object as re-created and found in the catalog.
                        addBuilder.AppendLine(@"      UPDATE DiagUserObjects SET ConvStatus = 9,ConvMessage = ''Re-created'',EndDate = GetDate()");
                        addBuilder.AppendLine(string.Format(@"             WHERE TableName = ''{0}'' AND ObjectType = ''{1}'' AND ObjectName = ''{2}''", TableName, ObjectType, ObjectName));
                        addBuilder.AppendLine(@"    END");
                        addBuilder.AppendLine(@"    ELSE");
                        addBuilder.AppendLine(@"    BEGIN");
                        addBuilder.Append(@"      UPDATE DiagUserObjects SET ConvStatus = 8,");
                        addBuilder.Append("ConvMessage = ''The create definition script ran succesfully but the object does not exist on the database.'',");
                        addBuilder.AppendLine("EndDate = GetDate()");
                        addBuilder.AppendLine(string.Format(@"             WHERE TableName = ''{0}'' AND ObjectType = ''{1}'' AND ObjectName = ''{2}''", TableName, ObjectType, ObjectName));
                        addBuilder.AppendLine(@"    END')");

                        addBuilder.AppendLine(@"");
                        addBuilder.AppendLine(string.Format(@"    PRINT CONVERT(CHAR(19), GETDATE(), 120) + '   ' + 'Re-create of {0} {1} complete.'", LongName, ObjectName));

                        addBuilder.AppendLine(@"    COMMIT TRANSACTION");
                        addBuilder.AppendLine(@"  END TRY");
                        addBuilder.AppendLine(@"  BEGIN CATCH");
                        addBuilder.AppendLine(@"    IF @@TRANCOUNT > 0");
                        addBuilder.AppendLine(@"      ROLLBACK TRANSACTION");
                        addBuilder.AppendLine(@"    UPDATE DiagUserObjects SET ConvStatus = 8,ConvMessage = 'Re-create failed: ' + ERROR_MESSAGE(), EndDate = NULL");
                        addBuilder.AppendLine(string.Format(@"           WHERE TableName = '{0}' AND ObjectType = '{1}' AND ObjectName = '{2}'", TableName, ObjectType, ObjectName));
                        addBuilder.AppendLine(string.Format(@"    PRINT CONVERT(CHAR(19), GETDATE(), 120) + '   ' + 'Re-create of {0} {1} failed.'", LongName, ObjectName));
                        addBuilder.AppendLine(@"  END CATCH");

                        addBuilder.AppendLine(string.Format(@"  PRINT 'Finished re-creation {0} {1}.'", LongName, ObjectName));
                        // END closes the ConvStatus = 2 test, and GO ends the batch so the next
                        // block can declare @CreateDef again.
                        addBuilder.AppendLine(@"END");
                        addBuilder.AppendLine(@"GO");
                        StatusBarValue++;

                    }

                    SQLSB.Append(addBuilder.ToString());
                    if (Helper.SaveBuildAndBOInfo) Helper.SaveDebugFile(addBuilder.ToString(), "7 - Add objects.sql");

                    // Now create the SQL script required to copy source filter values
                    if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, method, "Generating SQL Script to move Source Filter values");
                    // Builds the master filter script from the SourceFilterItems gathered earlier,
                    // with one batch per filter.
                    StringBuilder filterBuilder = new StringBuilder();
                    for (int i = 0; i < LinkedCompanies.Count; i++)
                    {
                        int CompId = LinkedCompanies[i].CompanyId;
                        for (int f = 0; f < LinkedCompanies[i].SourceFilterItems.Count; f++)
                        {
                            string FilterTable = LinkedCompanies[i].SourceFilterItems[f].FilterTable;
                            string FilterValue = LinkedCompanies[i].SourceFilterItems[f].FilterValue;

                            filterBuilder.AppendLine(@"DECLARE @Cur_Filter_Id BIGINT");
                            filterBuilder.AppendLine(@"");
                            // Looks up the existing Filter_Id for this site, company and table, or
                            // -1 when there is none, and passes it to sysaf_SourceFilters_Update.
                            // Example: SiteId 3, company 5 and table ArCustomer give WHERE
                            // Filter_Site = 3 and Filter_Company = 5 and Filter_Table =
                            // 'ArCustomer'. The company value is the master CompanyId.
                            filterBuilder.AppendLine(@"SET @Cur_Filter_Id = (SELECT ISNULL((");
                            filterBuilder.AppendLine(@"  SELECT [Filter_Id] FROM [dbo].[sysaf_SourceFilters] ");
                            filterBuilder.AppendLine(String.Format(@"  WHERE Filter_Site = {0} and Filter_Company = {1} and Filter_Table = '{2}'),-1))", SiteId, CompId, (FilterTable ?? string.Empty).Replace("'", "''")));
                            filterBuilder.AppendLine(@"EXEC [dbo].[sysaf_SourceFilters_Update]");
                            filterBuilder.Append(@"  @Filter_Id = @Cur_Filter_Id, ");
                            filterBuilder.AppendLine(String.Format(@"@Filter_Site = {0}, @Filter_Company = {1}, @Filter_Table = '{2}', @Filter_Value = '{3}'", SiteId, CompId,
                                (FilterTable ?? string.Empty).Replace("'", "''"), (FilterValue ?? string.Empty).Replace("'", "''")));
                            filterBuilder.AppendLine(@"GO");
                            filterBuilder.AppendLine(@"");
                        }
                        // The status bar moves once per linked company, however many filters that
                        // company has.
                        StatusBarValue++;
                    }

                    SQLFilterSB.Append(filterBuilder.ToString());

                    if (Helper.SaveBuildAndBOInfo) Helper.SaveDebugFile(filterBuilder.ToString(), "8 - Source Filter.sql");

                    UpdateColumnValue(COLUMN_STATUS, Helper.TransComplete);

                    // Reset the status bar
                    StatusBarMax = StatusBarValue = 0;

                    // Reads the OLAP create scripts and takes the first row whose
                    // Script_SQLVersion matches sqlVersion, ignoring letter case and surrounding
                    // spaces.
                    DataSet olapScriptDS = Helper.MasterDbObj().Script.Select("Entire", "Belmevel Analytics");
                    DataTable scriptDT = olapScriptDS.Tables["ScriptDetails"];
                    string olapSql = string.Empty;
                    // Maps the OLAP version to a script label using the 2012 and 2008 enum
                    // members; any other version gives 2005.
                    string sqlVersion = OlapVersion == (int)OlapApplicationVersion.AnalysisServer2012_v11 ? "2012" : OlapVersion == (int)OlapApplicationVersion.AnalysisServer2008_v10 ? "2008" : "2005";

                    if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, method, "OLAP Script version: " + sqlVersion);
                    foreach (DataRow row in scriptDT.Rows)
                    {
                        if (string.Compare(sqlVersion, row["Script_SQLVersion"].ToString().Trim(), true) == 0)
                        {
                            olapSql = row["Script_Content"].ToString();
                            break;
                        }
                    }

                    if (Helper.SaveBuildAndBOInfo) Helper.SaveDebugFile(olapSql, "FormSiteConvert_CreateOlapDatabase.xmla");

                    // No matching row, or a matching row with empty content, stops the run before
                    // the generated scripts are saved or run.
                    if (string.IsNullOrEmpty(olapSql))
                    {
                        throw new Exception("Could not retrieve OLAP database create script");
                    }

                    // Script-only mode writes the generated scripts to disk and returns without
                    // running them. It also leaves the site version at the '*' marker. The finally
                    // block still writes the end log.
                    if (SaveScriptsOnly)
                    {
                        //********************************************************
                        //* SAVE ONLY SCRIPTS - NO DATABASE CHANGES
                        //********************************************************

                        // Save the SQL Script to an output folder
                        if (!System.IO.Directory.Exists(SaveScriptsFolder))
                        {
                            // CreateDirectory throws if it fails; the Exists check after it adds a
                            // specific message if the directory still cannot be found.
                            System.IO.Directory.CreateDirectory(SaveScriptsFolder);
                            if (!System.IO.Directory.Exists(SaveScriptsFolder))
                            {
                                throw new Exception(MsgClass.Item(177, SaveScriptsFolder));
                            }
                        }

                        // Scripts go to a subfolder named after the cleaned site description, the
                        // same text held in ExportFile.
                        string SiteFolder = Path.Combine(SaveScriptsFolder, ExportFile);
                        if (!System.IO.Directory.Exists(SiteFolder))
                        {
                            System.IO.Directory.CreateDirectory(SiteFolder);
                            if (!System.IO.Directory.Exists(SiteFolder))
                            {
                                throw new Exception(MsgClass.Item(177, SiteFolder));
                            }
                        }

                        int FileCount = 0;
                        if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, method, "Save the SQL Script to the output folder");

                        FileCount++;
                        // FileCount numbers the files 01 to 04 with D2 padding, which gives the
                        // order the ReadMe tells the user to follow.
                        string FileName = String.Format("BELMEVELAnalytics7_Conversion_{0:D2}_ReadMeFirst.txt", FileCount);

                        StringBuilder txtSb = new StringBuilder();
                        txtSb.AppendLine("Conversion files created on " + System.DateTime.Now.ToShortDateString() +
                            " at " + System.DateTime.Now.ToShortTimeString());
                        txtSb.AppendLine();
                        txtSb.AppendLine(@"Remember to take a backup of all your databases before starting");
                        txtSb.AppendLine(@"Run the scripts in the order that they are numbered");
                        txtSb.AppendLine();
                        txtSb.AppendLine(@"Remember to re-create your SQL jobs and select to re-create the SSIS");
                        txtSb.AppendLine(@"packages so that they use the correct BELMEVEL 7 table layout.");
                        txtSb.AppendLine();
                        txtSb.AppendLine(@"The '%Site_OLAP.xmla' script in this folder will create a new database,");
                        txtSb.AppendLine(@"using your existing database Name and Id.  Because of this you will have");
                        txtSb.AppendLine(@"to detach your existing database before running the XMLA script.");
                        txtSb.AppendLine(@"You cannot simply rename the database as this does not change the database Id");
                        txtSb.AppendLine();
                        txtSb.AppendLine(@"Description of files:");
                        txtSb.AppendLine(@"1. '%Site_SQL.sql'   - Converts the Site SQL database to the BELMEVEL 7 format.");
                        txtSb.AppendLine(@"2. '%MasterSQL.sql'  - Migrates the Site filter values to the master database.");
                        txtSb.AppendLine(@"3. '%Site_OLAP.xmla' - Creates the Site OLAP database in the BELMEVEL 7 format.");

                        Helper.SaveDebugFile(txtSb.ToString(), FileName, SiteFolder);

                        FileCount++;
                        FileName = String.Format("BELMEVELAnalytics7_Conversion_{0:D2}_Site_SQL.sql", FileCount);
                        Helper.SaveDebugFile(SQLSB.ToString(), FileName, SiteFolder);

                        FileCount++;
                        FileName = String.Format("BELMEVELAnalytics7_Conversion_{0:D2}_MasterSQL.sql", FileCount);
                        Helper.SaveDebugFile(SQLFilterSB.ToString(), FileName, SiteFolder);

                        FileCount++;
                        FileName = String.Format("BELMEVELAnalytics7_Conversion_{0:D2}_Site_OLAP.xmla", FileCount);
                        // The placeholders in the OLAP script are replaced with the site values
                        // only here. The live path passes olapSql unchanged to CreateOlap,
                        // together with OlapDb and the connection values.
                        olapSql = olapSql.Replace("BELMEVEL Analytics", OlapDb);
                        olapSql = olapSql.Replace("Data Source=(Local)", String.Format("Data Source={0}", SqlServer));
                        olapSql = olapSql.Replace("Initial Catalog=SA61_DW_DB", String.Format("Initial Catalog={0}", SQLDb));
                        // With SQL authentication, the integrated-security setting is replaced by
                        // the site login id and password, which are then written into the saved
                        // file.
                        if (!UseNtSecurity) olapSql = olapSql.Replace("Integrated Security=SSPI", String.Format("User Id={0};Password={1}", LoginId, Password));

                        Helper.SaveDebugFile(olapSql, FileName, SiteFolder);

                        return;
                    }

                    //********************************************************
                    //* LIVE PERFORMANCE - MAKE DATABASE AND SERVER CHANGES
                    //********************************************************

                    // Perform the conversion of the Site SQL database using application call
                    AddListItem("Converting Site SQL Database", Helper.TransInProgress);
                    // Runs the whole site script through the application server, using ExportFile
                    // as its name.
                    boReturnString = ServerUtilityTasks.ConvertSiteSQL(ExportFile, SqlServer, SQLDb, UseNtSecurity, LoginId, Password, SQLSB.ToString(), WebServicePath);
                    CheckReturnString(boReturnString, true, MsgClass.Item(454, SQLDb, Helper.AnalyticsRelease));
                    UpdateColumnValue(COLUMN_STATUS, Helper.TransComplete);

                    // ***************************************
                    // *  Perform the Master SQL filter update
                    // ***************************************

                    AddListItem("Migrating Source Filter records", Helper.TransInProgress);
                    // Runs the filter script against the master database with the master
                    // connection settings.
                    boReturnString = ServerUtilityTasks.ConvertSiteSQL("MasterSourceFilters",
                        Helper.MasterSqlServer,
                        Helper.MasterDatabase,
                        Helper.MasterNtSecurity,
                        Helper.MasterLoginId,
                        Helper.MasterPassword,
                        SQLFilterSB.ToString(),
                        WebServicePath);

                    CheckReturnString(boReturnString, true, MsgClass.Item(454, SQLDb, Helper.AnalyticsRelease));
                    UpdateColumnValue(COLUMN_STATUS, Helper.TransComplete);

                    // ***********************************
                    // * Create the OLAP and SSIS databases
                    // ***********************************

                    // First create the OLAP database
                    AddListItem("Renaming Site OLAP Database", Helper.TransInProgress);
                    // The backup name is OlapDb followed by _ConversionBackup_, the date as
                    // yyyyMMdd, an underscore and the time as HHmmss.
                    string olapBackup = String.Format("{0}_ConversionBackup_{1:yyyyMMdd}_{1:HHmmss}",
                        OlapDb, DateTime.Now);
                    if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, method, "Cloning OLAP DatabaseTable");

                    // The clone is made and its result checked before the drop, so the existing
                    // database is copied before it is removed.
                    boReturnString = ServerUtilityTasks.CloneDatabase(OlapServer, OlapDb, olapBackup, WebServicePath);
                    Helper.CheckBusinessLayerError(boReturnString, true, true, this, MsgClass.Item(459, OlapDb));
                    if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, method, "Dropping OLAP DatabaseTable");

                    boReturnString = ServerUtilityTasks.DropDatabase(OlapServer, OlapDb, WebServicePath);
                    Helper.CheckBusinessLayerError(boReturnString, true, true, this, MsgClass.Item(460, OlapDb));

                    UpdateColumnValue(COLUMN_STATUS, Helper.TransComplete);

                    AddListItem("Creating Site OLAP Database", Helper.TransInProgress);
                    if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, method, "Creating OLAP DatabaseTable");

                    // Creates the new OLAP database from olapSql, passing the site SQL connection
                    // values.
                    boReturnString = ServerUtilityTasks.CreateOlap(SqlServer, SQLDb, UseNtSecurity, LoginId, Password,
                        OlapServer, OlapDb, olapSql, WebServicePath);
                    Helper.CheckBusinessLayerError(boReturnString, true, true, this, MsgClass.Item(167, OlapDb));

                    UpdateColumnValue(COLUMN_STATUS, Helper.TransComplete);

                    if (ConvertSSIS)
                    {
                        AddListItem("Converting Site SSIS Packages", Helper.TransInProgress);

                        // OLAP version 9 uses the msdb tables sysdtspackages90 and
                        // sysdtspackagefolders90; later versions use sysssispackages and
                        // sysssispackagefolders.
                        string SSisTableName = OlapVersion == 9 ? "sysdtspackages90" : @"sysssispackages";
                        string SSisFolderTable = OlapVersion == 9 ? "sysdtspackagefolders90" : @"sysssispackagefolders";

                        // Build the folder structure for the SSIS catalog.  A display path will be:
                        // \Belmevel Analytics\Site - 7 - ConversionTest_Export\Company HOK - SQL 7\Ap Grn Costings - 01 (AGH_01)

                        string MasterDbConnStr;
                        string MasterAnalyticsConn;

                        // The site folder name gets the same invalid-character replacement as
                        // ExportFile, but its spaces are kept.
                        string siteName = SiteDescription;
                        for (int i = 0; i < invalidChars.Count; i++)
                        {
                            if (siteName.Contains(invalidChars[i]))
                            {
                                siteName = siteName.Replace(invalidChars[i], '_');
                            }
                        }

                        // The master and site connection strings each use integrated security or a
                        // login according to their own settings, and both set Auto Translate to
                        // False.
                        if (Helper.MasterNtSecurity)
                        {
                            MasterDbConnStr = String.Format("Data Source={0};Initial Catalog={1};Integrated Security=SSPI;Auto Translate = False;",
                                Helper.MasterSqlServer, Helper.MasterDatabase);
                        }
                        else
                        {
                            MasterDbConnStr = String.Format("Data Source={0};Initial Catalog={1};User Id={2};Password={3};Auto Translate = False;Persist Security Info=True;",
                                 Helper.MasterSqlServer, Helper.MasterDatabase, Helper.MasterLoginId, Helper.MasterPassword);
                        }
                        if (UseNtSecurity)
                        {
                            MasterAnalyticsConn = String.Format("Data Source={0};Initial Catalog={1};Integrated Security=SSPI;Auto Translate = False;", SqlServer, SQLDb);
                        }
                        else
                        {
                            MasterAnalyticsConn = String.Format("Data Source={0};Initial Catalog={1};User Id={2};Password={3};Auto Translate = False;Persist Security Info=True;",
                                 SqlServer, SQLDb, LoginId, Password);
                        }

                        // First remove any old SSIS conversion packages
                        for (int i = 0; i < SiteCompanies.Count; i++)
                        {
                            // For each site company, finds the packages in that company's SSIS
                            // folder and creates a package for each table named there.
                            TickerCompany = SiteCompanies[i];
                            string CompanyConn = TickerCompany.DbConn;
                            string CompDescription = TickerCompany.Description;

                            for (int j = 0; j < invalidChars.Count; j++)
                            {
                                if (CompDescription.Contains(invalidChars[j]))
                                {
                                    CompDescription = CompDescription.Replace(invalidChars[j], '_');
                                }
                            }
                            // The company folder name is 'Company', the code, ' - ' and the
                            // cleaned description, for example Company A1 - Main Ledger.
                            CompDescription = "Company " + TickerCompany.Code + " - " + CompDescription;

                            StringBuilder sbFolders = new StringBuilder();
                            // This query finds the packages in the folder path BELMEVEL Analytics,
                            // then the site name, then the company description. Names with invalid
                            // characters are matched after those characters are replaced with '_'.
                            sbFolders.Append(String.Format("SELECT name FROM msdb.dbo.{0} WHERE folderid = (", SSisTableName));
                            // The nested subqueries walk down from the root folder to the site
                            // folder and then to the company folder. Quotes in the folder names
                            // are doubled.
                            sbFolders.Append(String.Format("SELECT folderid FROM msdb.dbo.{0} WHERE foldername = '{1}' AND parentfolderid = (", SSisFolderTable, CompDescription.Replace("'", "''")));
                            sbFolders.Append(String.Format("SELECT folderid FROM msdb.dbo.{0} WHERE foldername = '{1}' AND parentfolderid = (", SSisFolderTable, siteName.Replace("'", "''")));
                            sbFolders.Append(String.Format("SELECT folderid FROM msdb.dbo.{0} WHERE foldername = 'BELMEVEL Analytics')))", SSisFolderTable));

                            DataSet SDS = ServerUtilityTasks.CallFillDataSet(SqlServer, SQLDb, UseNtSecurity, LoginId, Password, "Table1", sbFolders.ToString(), WebServicePath);
                            CheckReturnString(SDS, true, MsgClass.Item(453, TickerCompany.Code, SiteDescription));

                            DataTable TableDT = SDS.Tables[0];

                            // Fetch all the site tables first
                            if (TableDT.Rows.Count > 0)
                            {
                                // Package names are sent as <Table> elements to the application
                                // server, which returns the columns of each table.
                                StringBuilder siteTables = new StringBuilder();
                                foreach (DataRow DR in TableDT.Rows)
                                {
                                    siteTables.Append(string.Format("<Table>{0}</Table>", DR["name"].ToString()));
                                }

                                string tableColumnsXml = Helper.GetAppServerFile("TC", siteTables.ToString());
                                if (Helper.SaveBuildAndBOInfo) Helper.SaveDebugFile(tableColumnsXml, @"SiteConvert_ListOfTableColumns.xml");

                                XmlDocument tableColumnsDoc = new XmlDocument();
                                tableColumnsDoc.LoadXml(tableColumnsXml);
                                
                                XmlNodeList tables = tableColumnsDoc.SelectNodes("//TableColumns/Table");
                                XmlNodeList columns = null;

                                // The status bar is reset for each company to that company's table
                                // count.
                                StatusBarValue = 0;
                                StatusBarMax = tables.Count;
                                foreach (XmlNode tableNode in tables)
                                {
                                    StatusBarValue++;
                                    string tableName = tableNode.SelectSingleNode("TableName").InnerText;
                                    columns = tableNode.SelectNodes("Columns/Column");
                                    string keys = string.Empty; 
                                    string cols = string.Empty;
                                    bool first = true;
                                    bool firstKeys = true;
                                    // Builds the comma-separated column list and, from the columns
                                    // whose Key attribute is true, the key list. Example: columns
                                    // A (key), B (key) and C give cols A,B,C and keys A,B.
                                    foreach (XmlNode colNode in columns)
                                    {
                                        if (first)
                                        {
                                            first = false;
                                        }
                                        else
                                        {
                                            cols += ",";
                                        }
                                        cols += colNode.InnerText;

                                        // bool.Parse needs the Key attribute to be True or False
                                        // text.
                                        if (bool.Parse(colNode.Attributes.GetNamedItem("Key").Value))
                                        {
                                            if (firstKeys)
                                            {
                                                firstKeys = false;
                                            }
                                            else
                                            {
                                                keys += ",";
                                            }
                                            keys += colNode.InnerText;
                                        }
                                    }

                                    // ***************************************
                                    // * Create the SSIS child package
                                    // ***************************************
                                    boReturnString = ServerUtilityTasks.CreatePackage(OlapVersion, MasterDbConnStr, CompanyConn, MasterAnalyticsConn, tableName, SiteId,
                                        SiteDescription, TickerCompany.Id, TickerCompany.Site_Id, TickerCompany.Code, TickerCompany.Description, SqlServer, SsisServer, true,
                                        CreateWithTransaction, keys, cols, WebServicePath);

                                    // Each package result is checked as it is created, before the
                                    // next table is handled.
                                    Helper.CheckBusinessLayerError(boReturnString, true, true, this, MsgClass.Item(309, tableName));
                                }
                            }
                        }

                        UpdateColumnValue(COLUMN_STATUS, Helper.TransComplete);
                    }

                    // ****************************************
                    // * Update the Site database to version 7 Update 1
                    // ****************************************

                    AddListItem("Converting Site Database to version 7 Update 1", Helper.TransInProgress);
                    // The update script fetched at the start runs last against the site database,
                    // after the OLAP and SSIS steps.
                    boReturnString = ServerUtilityTasks.ConvertSiteSQL(ExportFile, SqlServer, SQLDb, UseNtSecurity, LoginId, Password, Script7Update1Content, WebServicePath);
                    CheckReturnString(boReturnString, true, MsgClass.Item(454, SQLDb, Helper.AnalyticsRelease));
                    UpdateColumnValue(COLUMN_STATUS, Helper.TransComplete);

                    // ***********************************
                    // * Turn off maintenance mode for the required site
                    if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, method, "Updating Site version to 7.0.001");
                    // Writing the release with its '.' separators ends maintenance mode, and the
                    // site then counts as converted at the next run's version test.
                    ReturnString = Helper.MasterDbObj().Site.SetSiteVersion(SiteId, Helper.AnalyticsRelease);
                    Helper.CheckBusinessLayerError(ReturnString, true, true, Helper.MainForm, MsgClass.Item(433, SiteDescription, Helper.AnalyticsRelease));

                    // ***********************************
                    AddListItem(MsgClass.Item(430));
                    StatusBarMessage = MsgClass.Item(430);
                    // Sets the status bar to full for the completed run.
                    StatusBarMax = StatusBarValue = 1;
                    if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, method, "Conversion complete");
                }
            }
            catch (Exception err)
            {
                // Show an error
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, method, err.Message, entryTime);
                // The failed mark is applied only when a progress item has been added.
                if (ListItemAdded) UpdateColumnValue(COLUMN_STATUS, Helper.TransFailed);
                // The error is not rethrown; callers read ConvertFailed and ConvertError to learn
                // the outcome.
                ConvertFailed = true;
                ConvertError = err.Message;
            }
            finally
            {
                // Runs on success, on failure and on the script-only return.
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, method, entryTime);
            }
        }
    }
}
