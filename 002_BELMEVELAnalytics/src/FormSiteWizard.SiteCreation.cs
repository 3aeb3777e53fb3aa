/*
 * Builds a new analytics site in a fixed sequence of steps, each shown as a progress entry in the
 * wizard's list. The sequence checks the utilities connection, creates the SQL database with its
 * staging and temp tables and scripted objects, and fills the date dimension. It then saves the
 * site, its users and its companies to the master database and finally creates the OLAP database
 * from a stored script. Every step reads shared form fields (server, credentials, database names,
 * NewSiteId) and writes shared status fields. Each step method logs its start, end and any
 * exception and rethrows it, so the first failure stops the run and is recorded in CreateFailed
 * and CreateError.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using BELMEVEL.Analytics.Classes;
using System.Xml;

namespace BELMEVEL.Analytics
{
  /// <summary>
  /// Form for the Site Wizard
  /// </summary>
  public partial class FormSiteWizard : Form
  {
    /// <summary>
    /// Create the analytics database and the base tables
    /// </summary>
    /// <exception cref="Exception">
    /// Create analytics database (system exception).
    /// </exception>
    private void CreateAnalyticsDatabase()
    {
      // Set to now so the exception and end log calls always have a start time; when logging is on
      // it is replaced by the time WriteMethodStart returns.
      DateTime BenchmarkStart = DateTime.Now;
      string Method = "CreateAnalyticsDatabase";
      if (LogClass.LogRequired == true) BenchmarkStart = LogClass.WriteMethodStart(ClassName, Method);
      try
      {
        string RetResult;

        // With an existing database the create call is skipped, but the staging, temp and script
        // steps below still run against SQLDatabaseName, so that database must already be
        // reachable with the same credentials.
        if (UseExistingDatabase == false)
        {
          if (LogClass.LogRequired == true) LogClass.WriteMethodMessage(ClassName, Method, String.Format("Creating SQL database '{0}' on server '{1}' using collation '{2}'.", SQLDatabaseName, SqlServer, Collation));
          AddListItem(MsgClass.Item(23, new string[] { SQLDatabaseName }), TransInProgress, string.Empty); //" Creating SQL database '" + SQLDatabaseName + "'"
          // Creation goes through the utilities service path on the current server rather than a
          // direct connection, using the collation chosen in the wizard.
          RetResult = ServerUtilityTasks.CreateSqlDatabase
                      (SqlServer,
                       UseNtSecurity,
                       LoginId,
                       Password,
                       SQLDatabaseName,
                       Collation,
                       curServer.UtilitiesServicePath
                       );
          Helper.CheckBusinessLayerError(RetResult, true, true, this, MsgClass.Item(163, new string[] { SQLDatabaseName })); //"An error occured attempting to create the Database " + SQLDatabaseName
          // Marks the "creating database" progress entry added above as complete; it only runs
          // when that entry was added.
          UpdateColumnValue(COLUMN_STATUS, TransComplete);
        }
        if (LogClass.LogRequired == true) LogClass.WriteMethodMessage(ClassName, Method, "Creating Staging tables");
        AddListItem(MsgClass.Item(85), TransInProgress, string.Empty);  //" Creating staging and temp tables"

        // The table list is XML; LoadXml throws on malformed text, which the catch below logs and
        // rethrows, so no table is created.
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(BELMEVELTableList);

        if (Helper.SaveBuildAndBOInfo == true) Helper.SaveDebugFile(xmlDoc, "SiteWizard_AnalyticsDatabaseTables.xml");

        // Matches every Table element under any CreateTable element at any depth; each one is
        // expected to have a TableName child and Columns/Column children that carry a Type
        // attribute.
        XmlNodeList nl = xmlDoc.SelectNodes("//CreateTable/Table");

        foreach (XmlNode node in nl)
        {
          // Trimmed so whitespace around the name in the XML does not end up inside the Stage_ and
          // Temp_ table names.
          string TableName = node.SelectSingleNode("TableName").InnerText.Trim();
          if (LogClass.LogRequired == true) LogClass.WriteMethodMessage(ClassName, Method, String.Format("Creating Staging table '{0}'", TableName));

          // Build a SQL script to create the table if it does not exist... otherwise will fall through
          StringBuilder sb = new StringBuilder();
          // The whole CREATE sits inside IF NOT EXISTS, so rerunning the wizard leaves existing
          // staging tables as they are, even when the XML now lists different columns.
          sb.Append(string.Format("IF NOT EXISTS(SELECT name FROM [sys].[tables] WHERE name = 'Stage_{0}' AND type = 'U')", TableName)
            + "\r\n");
          sb.Append("BEGIN" + "\r\n");
          sb.AppendLine(string.Format("CREATE TABLE [Stage_{0}] (", TableName));
          // Every staging table gets the same leading columns: an identity ID that becomes the key
          // below, and a nullable Company_Id.
          sb.Append("  ID                  BIGINT IDENTITY(1,1) NOT NULL," + "\r\n");
          sb.Append("  Company_Id          BIGINT               NULL," + "\r\n");

          XmlNodeList nlCols = node.SelectNodes("Columns/Column");
          foreach (XmlNode nodeCol in nlCols)
          {
            string ColName = nodeCol.InnerText;
            // A Column without a Type attribute makes GetNamedItem return null and this line
            // throw. The type is upper-cased for the staging table only.
            string ColType = nodeCol.Attributes.GetNamedItem("Type").Value.ToString().ToUpper();
            // Pads to fixed widths so the script lines up. For example, name "Amount" and type
            // "DECIMAL(18,2)" become "  Amount" plus 14 spaces, then "DECIMAL(18,2)" plus 8
            // spaces, then "NULL,". Every XML column is created nullable.
            sb.Append(string.Format("  {0,-20}", ColName));
            sb.Append(string.Format("{0,-21}", ColType));
            sb.Append("NULL," + "\r\n");
          }
          // The same trailing columns appear in the temp table below, so both tables share
          // Company_Id, the XML columns, TimeStamp and the two validity dates.
          sb.Append("  TimeStamp           BIGINT               NULL," + "\r\n");
          sb.Append("  DateValidFrom       DATETIME             NULL," + "\r\n");
          sb.AppendLine("  DateValidTo         DATETIME             NULL");
          // The key on ID is NONCLUSTERED and is named PK_Stage_ plus the table name.
          sb.AppendLine(string.Format("  CONSTRAINT [PK_Stage_{0}] PRIMARY KEY NONCLUSTERED (", TableName));
          sb.AppendLine("    [ID] ASC");
          sb.AppendLine("  ) ON [PRIMARY]");
          sb.AppendLine(")");
          sb.AppendLine("END");

          // The script runs in SQLDatabaseName through the utilities service. The result is
          // checked before the temp table is attempted, with an error text naming the Stage_
          // table.
          RetResult = ServerUtilityTasks.RunSqlScript
                      (SqlServer,
                       UseNtSecurity,
                       LoginId,
                       Password,
                       SQLDatabaseName,
                       sb.ToString(),
                       false,
                       curServer.UtilitiesServicePath
                       );
          Helper.CheckBusinessLayerError(RetResult, true, true, this, MsgClass.Item(164, new string[] { "Stage_" + TableName })); //"An error occured attempting to create Stage Table  " + "Stage_" + TableName

          // Now do the temp tables    
          sb = new StringBuilder();
          // The temp table existence check uses sysobjects and OBJECT_ID with the IsUserTable
          // property rather than sys.tables, but it gives the same "create only when missing"
          // behaviour.
          sb.Append(string.Format("IF NOT EXISTS(SELECT * FROM [dbo].[sysobjects] WHERE id = OBJECT_ID(N'[Temp_{0}]')", TableName));
          sb.AppendLine(" AND OBJECTPROPERTY(id, N'IsUserTable') = 1)");
          sb.AppendLine("BEGIN");
          // The temp table has no ID column or key, and it keeps each type exactly as written in
          // the XML, not upper-cased. For example, it produces "CREATE TABLE [Temp_Sales]
          // (Company_Id Bigint, Amount decimal(18,2), TimeStamp Bigint, ...".
          sb.Append(string.Format("CREATE TABLE [Temp_{0}] (Company_Id Bigint, ", TableName));
          nlCols = node.SelectNodes("Columns/Column");
          foreach (XmlNode nodeCol in nlCols)
          {
            sb.Append(nodeCol.InnerText + " " + nodeCol.Attributes.GetNamedItem("Type").Value.ToString() + ", ");
          }
          sb.AppendLine("TimeStamp Bigint, DateValidFrom datetime, DateValidTo datetime)");
          sb.Append("END");

          RetResult = ServerUtilityTasks.RunSqlScript
                      (SqlServer,
                       UseNtSecurity,
                       LoginId,
                       Password,
                       SQLDatabaseName,
                       sb.ToString(),
                       false,
                       curServer.UtilitiesServicePath
                       );
          Helper.CheckBusinessLayerError(RetResult, true, true, this, MsgClass.Item(164, new string[] { "Temp_" + TableName })); //"An error occured attempting to create Temp Table  " + "Temp_" + TableName
        }
        // One status update covers the whole staging and temp table loop, so the entry completes
        // only after every table in the XML has been handled.
        UpdateColumnValue(COLUMN_STATUS, TransComplete);

        if (LogClass.LogRequired == true) LogClass.WriteMethodMessage(ClassName, Method, "Running SQL script 'Create_Analytics.sql'");

        // Now all the other bits

        AddListItem(MsgClass.Item(24, new string[] { "Create_Analytics.sql", SQLDatabaseName }), TransInProgress, string.Empty);  // Running SQL script, on Database

        string Remainder = string.Empty;

        // Stored scripts are read from the master database by type and name; the matching rows are
        // expected in the ScriptDetails table.
        DataSet dsScript = Helper.MasterDbObj().Script.Select("Create", "CreateAnalytics");

        DataTable dtScript = dsScript.Tables["ScriptDetails"];
        foreach (DataRow dr in dtScript.Rows)
        {
          // The first row whose Script_SQLVersion is "All" (case-insensitive) is used. If no row
          // matches, Remainder stays empty, the split below yields no parts and no script runs.
          if (String.Compare("All", dr["Script_SQLVersion"].ToString().Trim(), true) == 0)
          {
            Remainder = dr["Script_Content"].ToString();
            break;
          }
        }

        // The script is cut at each "--SANBreak" marker and each part runs separately. For
        // example, "A--SANBreakB--SANBreak" gives "A" and "B"; RemoveEmptyEntries drops the empty
        // piece after the last marker.
        string[] SqlScriptArray = Remainder.Split(new string[] { "--SANBreak" }, StringSplitOptions.RemoveEmptyEntries);

        foreach (string SqlScript in SqlScriptArray)
        {
          string SqlScriptDesc;

          // The error text for a part comes from its first PRINT statement. For "PRINT 'Building
          // facts'", StartPosition points just past "PRINT '" (7 characters), EndPosition is the
          // next quote, and the description is "Building facts". A PRINT with no closing quote
          // makes EndPosition -1, and Substring then throws.
          if (SqlScript.Contains("PRINT '") == true)
          {
            // find end of script
            int StartPosition = SqlScript.IndexOf("PRINT '") + 7;
            int EndPosition = SqlScript.IndexOf("'", StartPosition);
            SqlScriptDesc = SqlScript.Substring(StartPosition, EndPosition - StartPosition);
          }
          else
          {
            // Parts without a PRINT statement share one general description in their error
            // message.
            SqlScriptDesc = MsgClass.Item(25);  // Belmevel Analytics
          }

          // The parts run in the order they appear in the stored script, and each result is
          // checked before the next part runs.
          RetResult = ServerUtilityTasks.RunSqlScript
            (SqlServer,
             UseNtSecurity,
             LoginId,
             Password,
             SQLDatabaseName,
             SqlScript,
             true,
             curServer.UtilitiesServicePath
             );
          Helper.CheckBusinessLayerError(RetResult, true, true, this, MsgClass.Item(165, new string[] { SqlScriptDesc, SQLDatabaseName })); //1 of 5.  An error was encountered rebuilding " + SqlScriptDesc + " on the Database " + SQLDatabaseName
        }

        // Index creation runs only after every script part has succeeded, so the tables it indexes
        // already exist.
        Helper.CreateSiteIndexes(SqlServer, UseNtSecurity, LoginId, Password, SQLDatabaseName, curServer.UtilitiesServicePath);

        UpdateColumnValue(COLUMN_STATUS, TransComplete);
      }
      catch (Exception ex)
      {
        // Only the message is logged; the exception is then rethrown so SaveSite can record the
        // failure.
        if (LogClass.LogRequired == true) LogClass.WriteMethodException(ClassName, Method, ex.Message, BenchmarkStart);
        throw ex;
      }
      finally
      {
        if (LogClass.LogRequired == true) LogClass.WriteMethodEnd(ClassName, Method, BenchmarkStart);
      }
    }

    /// <summary>
    /// Create the initial Date Dimension table entries.
    /// </summary>
    private void CreateInitialDateEntries()
    {
      DateTime BenchmarkStart = DateTime.Now;
      string Method = "CreateInitialDateEntries";
      if (LogClass.LogRequired == true) BenchmarkStart = LogClass.WriteMethodStart(ClassName, Method);
      try
      {
        AddListItem(MsgClass.Item(69), TransInProgress, string.Empty);  // Insert Initial Date Dimension Entries
        // The date dimension is filled for StartDate to EndDate through the analytics database
        // service path, not the utilities path used elsewhere. It relies on the tables the create
        // step above has just built.
        string RetResult = ServerAnalyticsDbTasks.SetDateDimensionRange
                          (SqlServer,
                           UseNtSecurity,
                           LoginId,
                           Password,
                           SQLDatabaseName,
                           StartDate,
                           EndDate,
                           curServer.AnalyticsDbServicePath
                           );
        Helper.CheckBusinessLayerError(RetResult, true, true, this, MsgClass.Item(166, new string[] { SQLDatabaseName })); //"An error occured attempting to set the date ranges for the Dimension Date lookup on the Database " + SQLDatabaseName
        UpdateColumnValue(COLUMN_STATUS, Helper.TransComplete);
      }
      catch (Exception ex)
      {
        if (LogClass.LogRequired == true) LogClass.WriteMethodException(ClassName, Method, ex.Message, BenchmarkStart);
        throw ex;
      }
      finally
      {
        if (LogClass.LogRequired == true) LogClass.WriteMethodEnd(ClassName, Method, BenchmarkStart);
      }
    }

    /// <summary>
    /// Create the OLAP Database for the Site.
    /// </summary>
    private void CreateOlapDatabase()
    {
      DateTime BenchmarkStart = DateTime.Now;
      string Method = "CreateOlapDatabase";
      if (LogClass.LogRequired == true) BenchmarkStart = LogClass.WriteMethodStart(ClassName, Method);
      try
      {
        AddListItem(MsgClass.Item(68, new string[] { OlapDatabase }), TransInProgress, string.Empty);  // Create OLAP Database OlapDatabase

        string RetResult;

        // The OLAP definition is another stored script, looked up under the name "Entire" and a
        // site-level name. One row exists per Analysis Services version.
        DataSet dsScript = Helper.MasterDbObj().Script.Select("Entire", "Belmevel Analytics");

        DataTable dtScript = dsScript.Tables["ScriptDetails"];
        string Remain = string.Empty;
        string SqlServerVersionScript;
        // Maps the server version to the Script_SQLVersion value to look for. Version 11 maps to
        // "2012", version 10 to "2008", and anything else falls back to "2005".
        if (SqlServerVersion == (int)OlapApplicationVersion.AnalysisServer2012_v11)
        {
          SqlServerVersionScript = "2012";
        }
        else if (SqlServerVersion == (int)OlapApplicationVersion.AnalysisServer2008_v10)
        {
          SqlServerVersionScript = "2008";
        }
        else
        {
          SqlServerVersionScript = "2005";
        }
        // The first row for that version is used, compared case-insensitively. If none matches,
        // Remain stays empty and is still passed to CreateOlap.
        foreach (DataRow dr in dtScript.Rows)
        {
          if (String.Compare(SqlServerVersionScript, dr["Script_SQLVersion"].ToString().Trim(), true) == 0)
          {
            Remain = dr["Script_Content"].ToString();
            break;
          }
        }

        // When build information is being saved, the exact script sent to the server is written
        // out as an .xmla file.
        if (Helper.SaveBuildAndBOInfo == true) Helper.SaveDebugFile(Remain, "SiteWizard_CreateOlapDatabase.xmla");

        // The argument order here differs from the other service calls: SQLDatabaseName comes
        // before the security flag. The SQL database is passed along with the analysis server and
        // OLAP database names.
        RetResult = ServerUtilityTasks.CreateOlap
                              (SqlServer,
                               SQLDatabaseName,
                               UseNtSecurity,
                               LoginId,
                               Password,
                               AnalysisServer,
                               OlapDatabase,
                               Remain,
                               curServer.UtilitiesServicePath
                               );
        Helper.CheckBusinessLayerError(RetResult, true, true, this, MsgClass.Item(167, new string[] { OlapDatabase })); //"An error occured attempting to create Olap Database  " + OlapDatabase
        UpdateColumnValue(COLUMN_STATUS, Helper.TransComplete);
      }
      catch (Exception ex)
      {
        if (LogClass.LogRequired == true) LogClass.WriteMethodException(ClassName, Method, ex.Message, BenchmarkStart);
        throw ex;
      }
      finally
      {
        if (LogClass.LogRequired == true) LogClass.WriteMethodEnd(ClassName, Method, BenchmarkStart);
      }
    }

    /// <summary>
    /// Create the company information on the master database as well as to the site database.
    /// </summary>
    /// <exception cref="Exception">
    /// Create site company information (system exception).
    /// </exception>
    private void CreateSiteCompanyInformation()
    {
      DateTime BenchmarkStart = DateTime.Now;
      string Method = "CreateSiteCompanyInformation";
      if (LogClass.LogRequired == true) BenchmarkStart = LogClass.WriteMethodStart(ClassName, Method);
      try
      {
        AddListItem(MsgClass.Item(67), TransInProgress, string.Empty);
        // Clears any companies saved for NewSiteId by an earlier run. NewSiteId is set by
        // CreateSiteInformation, so that step must run first.
        Helper.MasterDbObj().Site.Company.Delete(NewSiteId);  // Delete the companies, in case the Wizard has been rerun

        string RetResult;
        // Each selected row supplies Code, Name and Database; the row count also sizes the master
        // company id array.
        DataTable dt = SelectedCompanies.Tables["CompanyDetails"];

        // Holds master database company ids in the same order as the rows in dt. They are saved in
        // one call after the loop.
        int[] CompanyIds = new int[dt.Rows.Count];
        string Code;
        string Name;
        string Database;

        // The orphan script is read once. The loop below copies it and inserts each company's id.
        DataSet dsScript = Helper.MasterDbObj().Script.Select("Create", "CreateAnalyticsOrphans");
        DataTable dtScript = dsScript.Tables["ScriptDetails"];
        string Remain = string.Empty;
        string RemainDtl = string.Empty;
        foreach (DataRow dr in dtScript.Rows)
        {
          if (String.Compare("All", dr["Script_SQLVersion"].ToString().Trim(), true) == 0)
          {
            Remain = dr["Script_Content"].ToString();
            break;
          }
        }

        for (int i = 0; i < dt.Rows.Count; i++)  // Retrieve the company Ids based on the code
        {
          Code = dt.Rows[i]["Code"].ToString();
          Name = dt.Rows[i]["Name"].ToString();
          Database = dt.Rows[i]["Database"].ToString();

          // This id comes from the master database. The Company_Id read below is a separate value
          // from the site's company dimension.
          CompanyIds[i] = Helper.GetCompanyId(Code, Name, Database, true);

          DataSet ds = ServerAnalyticsDbTasks.SelectCompanyDimension
                                (SqlServer,
                                 UseNtSecurity,
                                 LoginId,
                                 Password,
                                 SQLDatabaseName,
                                 0,
                                 Code,
                                 curServer.AnalyticsDbServicePath
                                 );

          Helper.CheckBusinessLayerError(ds, true, true, this, MsgClass.Item(173, new string[] { Code })); // An error occured reading Company Dimension for Company


          // A company missing from the dimension is inserted and then read back. After that,
          // Rows[0] below is expected to exist.
          if (ds.Tables["SiteCompanyDetails"].Rows.Count == 0)
          {
            // The company was not on the company dimension, create it
            RetResult = ServerAnalyticsDbTasks.InsertCompanyDimension
                                   (SqlServer,
                                    UseNtSecurity,
                                    LoginId,
                                    Password,
                                    SQLDatabaseName,
                                    Code,
                                    Name,
                                    curServer.AnalyticsDbServicePath
                                    );
            Helper.CheckBusinessLayerError(RetResult, true, true, this, MsgClass.Item(134, new string[] { Name })); //"Unable to update company dimension for Company

            ds = ServerAnalyticsDbTasks.SelectCompanyDimension
                                  (SqlServer,
                                   UseNtSecurity,
                                   LoginId,
                                   Password,
                                   SQLDatabaseName,
                                   0,
                                   Code,
                                   curServer.AnalyticsDbServicePath
                                   );
            Helper.CheckBusinessLayerError(ds, true, true, this, MsgClass.Item(173, new string[] { Code })); // An error occured reading Company Dimension for Company
          }

          int CompanyId = -1;
          // If the value does not parse, TryParse sets CompanyId to 0, so the -1 start value is
          // never used.
          int.TryParse(ds.Tables["SiteCompanyDetails"].Rows[0]["Company_Id"].ToString(), out CompanyId);

          // Runs for every company, including one just inserted, so the dimension row always
          // carries the current code and name.
          RetResult = ServerAnalyticsDbTasks.UpdateCompanyDimension
                                  (SqlServer,
                                   UseNtSecurity,
                                   LoginId,
                                   Password,
                                   SQLDatabaseName,
                                   CompanyId,
                                   Code,
                                   Name,
                                   curServer.AnalyticsDbServicePath
                                   );
          Helper.CheckBusinessLayerError(RetResult, true, true, this, MsgClass.Item(134, new string[] { Name })); //"Unable to update company dimension for Company

          // Points the orphan script at this company. For example, with CompanyId 42 every "SET
          // @Company_Id = 1" becomes "SET @Company_Id = 42". The text must match exactly, spacing
          // included, for the replacement to happen.
          RemainDtl = Remain.Replace("SET @Company_Id = 1", "SET @Company_Id = " + CompanyId);

          RetResult = ServerUtilityTasks.RunSqlScript
            (SqlServer,
             UseNtSecurity,
             LoginId,
             Password,
             SQLDatabaseName,
             RemainDtl,
             true,
             curServer.UtilitiesServicePath
             );
          Helper.CheckBusinessLayerError(RetResult, true, true, this, MsgClass.Item(224, new string[] { SQLDatabaseName, Name } )); //"An error was encountered updating orphan data on the Database " + SQLDatabaseName + " for Company " + Name
        }

        // Saves all master company ids in one call after the loop. If a company fails earlier, the
        // Delete above has already removed this site's previous company list.
        RetResult = Helper.MasterDbObj().Site.Company.Update(NewSiteId, CompanyIds);  // Update the master database with the site company info
        Helper.CheckBusinessLayerError(RetResult, true, true, this, MsgClass.Item(155, new string[] { SiteDescription })); //"An error occured attempting to save the Site Company relationship for the site  " + SiteDescription

        UpdateColumnValue(COLUMN_STATUS, TransComplete);
      }
      catch (Exception ex)
      {
        if (LogClass.LogRequired == true) LogClass.WriteMethodException(ClassName, Method, ex.Message, BenchmarkStart);
        throw ex;
      }
      finally
      {
        if (LogClass.LogRequired == true) LogClass.WriteMethodEnd(ClassName, Method, BenchmarkStart);
      }
    }

    /// <summary>
    /// Create the site information on the master database
    /// </summary>
    /// <exception cref="Exception">
    /// Create site information (system exception).
    /// </exception>
    private void CreateSiteInformation()
    {
      DateTime BenchmarkStart = DateTime.Now;
      string Method = "CreateSiteInformation";
      if (LogClass.LogRequired == true) BenchmarkStart = LogClass.WriteMethodStart(ClassName, Method);
      try
      {
        if (LogClass.LogRequired == true) LogClass.WriteMethodMessage(ClassName, Method, "Saving the site to the master database");
        AddListItem(MsgClass.Item(65), TransInProgress, string.Empty);

        string Pass = string.Empty;

        // Encrypt first
        if (UseNtSecurity == false)
        {
          // The password is stored encrypted, and only for SQL authentication. With Windows
          // security an empty password is saved.
          Pass = GlobalHelper.EncryptString(Password);
        }

        // Reset so a value left over from an earlier run cannot hide a missing server.
        AnalyticsServerId = 0;

        // Get analytics id for Name
        DataTable dt = AnalyticsServers.Tables["ServerDetails"];

        // The loop does not break, so with duplicate display names the last match wins. The
        // comparison is case-sensitive.
        foreach (DataRow dr in dt.Rows)
        {
          if (String.Compare(dr["Server_DisplayName"].ToString(), this.AnalyticsServer) == 0)
          {
            int.TryParse(dr["Server_Id"].ToString(), out AnalyticsServerId);
          }
        }

        // 0 means no display name matched, or the matching Server_Id did not parse, because
        // TryParse sets 0 on failure.
        if (AnalyticsServerId == 0)
        {
          throw new Exception(MsgClass.Item(174, new string[] { AnalyticsServer })); //"Unable to get analytics server id for " + this.AnalyticsServer
        }

        // -1 is passed as the site id. The new id is not read from the returned DataSet; it is
        // looked up again by SiteDescription.
        DataSet DS = Helper.MasterDbObj().Site.Update(-1, AnalyticsServerId, SiteDescription, SiteLocked, LockedReason,
                          SqlServer, UseNtSecurity, LoginId, Pass, Collation, SQLDatabaseName, string.Empty, string.Empty, AnalysisServer,
                          OlapServerVersion, OlapDatabase, IntegrationServer, Helper.AnalyticsRelease);
        Helper.CheckBusinessLayerError(DS, true, true, this, MsgClass.Item(150, new string[] { SiteDescription })); //"An error occured attempting to save the site  " + SiteDescription
        // Later steps (users and companies) depend on NewSiteId set here.
        NewSiteId = GetSiteId(SiteDescription);
        UpdateColumnValue(COLUMN_STATUS, TransComplete);
      }
      catch (Exception ex)
      {
        if (LogClass.LogRequired == true) LogClass.WriteMethodException(ClassName, Method, ex.Message, BenchmarkStart);
        throw ex;
      }
      finally
      {
        if (LogClass.LogRequired == true) LogClass.WriteMethodEnd(ClassName, Method, BenchmarkStart);
      }
    }

    /// <summary>
    /// Create the user information on the master database.
    /// </summary>
    /// <exception cref="Exception">
    /// Create site user information (system exception).
    /// </exception>
    private void CreateSiteUserInformation()
    {
      DateTime BenchmarkStart = DateTime.Now;
      string Method = "CreateSiteUserInformation";
      if (LogClass.LogRequired == true) BenchmarkStart = LogClass.WriteMethodStart(ClassName, Method);
      try
      {
        AddListItem(MsgClass.Item(66), TransInProgress, string.Empty);
        // Removes earlier site users so a rerun does not duplicate them. Like the company step,
        // this needs NewSiteId.
        Helper.MasterDbObj().Site.User.Delete(NewSiteId); // Delete site users, in case the Wizard is being rerun

        DataTable dt = SelectedOperators.Tables["OperatorDetails"];

        int[] UserIds = new int[dt.Rows.Count];

        for (int i = 0; i < dt.Rows.Count; i++)
        {
          // GetUserId creates a master user for any operator code that does not have one yet, so
          // every selected operator gets an id.
          UserIds[i] = GetUserId(dt.Rows[i]["Code"].ToString());
        }

        string RetResult = Helper.MasterDbObj().Site.User.Update(NewSiteId, UserIds);
        Helper.CheckBusinessLayerError(RetResult, true, true, this, MsgClass.Item(153, new string[] { SiteDescription })); //"An error occured attempting to save the Site User relationship for the site  " + SiteDescription

        // Get ALL the cubes
        DataSet dsAllCubes = Helper.MasterDbObj().Cube.SelectAll();
        Helper.CheckBusinessLayerError(dsAllCubes, true, true, Helper.MainForm, MsgClass.Item(220)); //"An error occured attempting to retrieve cubes."
        DataTable dtAllCubes = dsAllCubes.Tables["CubeDetails"];
        DataTable dtCubes = new DataTable("UserCubes");  // Columns must match USP_User_Cube_Update
        dtCubes.Columns.Add("User_Id");
        dtCubes.Columns.Add("Site_Id");
        dtCubes.Columns.Add("Item_Id");
        dtCubes.Columns.Add("Enabled");

        // Get All the templates
        DataSet dsAllTemplates = Helper.MasterDbObj().Template.SelectAll();
        Helper.CheckBusinessLayerError(dsAllTemplates, true, true, Helper.MainForm, MsgClass.Item(241));
        DataTable dtAllTemplates = dsAllTemplates.Tables["TemplateDetails"];
        DataTable dtTemplates = new DataTable("UserTemplates");  // Columns must match USP_User_Template_Update
        dtTemplates.Columns.Add("User_Id");
        dtTemplates.Columns.Add("Site_Id");
        dtTemplates.Columns.Add("Item_Id");
        dtTemplates.Columns.Add("Enabled");


        // dtCubes and dtTemplates are created once, outside this loop, so their rows build up.
        // Each Update call sends the rows for every user handled so far, not just the current one.
        for (int i = 0; i < UserIds.Length; i++)
        {
          int ItemId;
          if (dtAllCubes != null)
          {
            if (LogClass.LogRequired == true) LogClass.WriteMethodMessage(ClassName, Method, "Saving cube details for user: " + UserIds[i].ToString());
            // Setup access to all cubes to enable on site cube details
            for (int j = 0; j < dtAllCubes.Rows.Count; j++)
            {
              ItemId = 0;
              // A Cube_Id that is 0 or does not parse leaves ItemId at 0, and that cube is
              // skipped.
              int.TryParse(dtAllCubes.Rows[j]["Cube_Id"].ToString(), out ItemId);
              // Each row is added with Enabled false, so the user is listed for the cube on this
              // site without access turned on.
              if (ItemId != 0) dtCubes.Rows.Add(new object[] { UserIds[i], NewSiteId, ItemId, false });
            }

            // Save access to all cubes
            RetResult = Helper.MasterDbObj().User.Cube.Update(dtCubes);
            Helper.CheckBusinessLayerError(RetResult, true, true, this, MsgClass.Item(243, new string[] { SiteDescription })); //"An error occured attempting to save the Cube Permissions for the site  " + SiteDescription
          }

          if (dtAllTemplates != null)
          {
            if (LogClass.LogRequired == true) LogClass.WriteMethodMessage(ClassName, Method, "Saving template details for user: " + UserIds[i].ToString());
            for (int j = 0; j < dtAllTemplates.Rows.Count; j++)
            {
              ItemId = 0;
              // Templates follow the same rule as cubes: an id of 0 or one that does not parse is
              // skipped, and rows are added disabled.
              int.TryParse(dtAllTemplates.Rows[j]["Template_Id"].ToString(), out ItemId);
              if (ItemId != 0) dtTemplates.Rows.Add(new object[] { UserIds[i], NewSiteId, ItemId, false });
            }
            RetResult = Helper.MasterDbObj().User.Template.Update(dtTemplates);
            Helper.CheckBusinessLayerError(RetResult, true, true, this, MsgClass.Item(245, new string[] { SiteDescription })); //"An error occured attempting to save the Template Permissions for the site  " + SiteDescription
          }
        }
        UpdateColumnValue(COLUMN_STATUS, TransComplete);
      }
      catch (Exception ex)
      {
        if (LogClass.LogRequired == true) LogClass.WriteMethodException(ClassName, Method, ex.Message, BenchmarkStart);
        throw ex;
      }
      finally
      {
        if (LogClass.LogRequired == true) LogClass.WriteMethodEnd(ClassName, Method, BenchmarkStart);
      }
    }

    /// <summary>
    /// Retrieve the userid for the Site User Id
    /// </summary>
    /// <remarks>
    /// Will create the user if it does not already exist
    /// </remarks>
    /// <param name="OperatorCode">
    /// The Belmevel Operator Code.
    /// </param>
    /// <returns>
    /// The user Id.
    /// </returns>
    /// <exception cref="Exception">
    /// Get user id (system exception).
    /// </exception>
    private int GetUserId(string OperatorCode)
    {
      DateTime BenchmarkStart = DateTime.Now;
      string Method = "GetUserId";
      if (LogClass.LogRequired == true) BenchmarkStart = LogClass.WriteMethodStart(ClassName, Method, OperatorCode);
      try
      {
        int ReturnValue = 0;

        // Looks the operator up in the master database; a matching user is expected in the
        // OperatorDetails table.
        DataSet ds = Helper.MasterDbObj().User.Select(OperatorCode);
        Helper.CheckBusinessLayerError(ds, true, true, Helper.MainForm, MsgClass.Item(157, new string[] { OperatorCode })); //"Unable to check site user details for Operator
        DataTable dt = ds.Tables["OperatorDetails"];

        if (dt.Rows.Count == 0)
        {
          // A missing operator is inserted with id -1, every permission flag false and zero
          // numeric settings.
          DataSet dsRet = Helper.MasterDbObj().User.Update(-1, OperatorCode, false, false, false, false, false, false, false, false, false, 0, 0, string.Empty);
          Helper.CheckBusinessLayerError(dsRet, true, true, this, MsgClass.Item(156, new string[] { OperatorCode })); //"Unable to save user details for Operator
          // Calls itself to read back the id of the user just inserted; the second lookup is
          // expected to find the row.
          ReturnValue = GetUserId(OperatorCode);
        }
        else
        {
          string RetVal = dt.Rows[0]["User_Id"].ToString();
          // If User_Id does not parse, ReturnValue becomes 0.
          int.TryParse(RetVal, out ReturnValue);
        }

        return ReturnValue;
      }
      catch (Exception ex)
      {
        if (LogClass.LogRequired == true) LogClass.WriteMethodException(ClassName, Method, ex.Message, BenchmarkStart);
        throw ex;
      }
      finally
      {
        if (LogClass.LogRequired == true) LogClass.WriteMethodEnd(ClassName, Method, BenchmarkStart);
      }
    }

    /// <summary>
    /// Save the site and all it's data.  This includes dimensions, master database entries and the actual build.
    /// </summary>
    /// <exception cref="Exception">
    /// Save Site (system exception).
    /// </exception>
    private void SaveSite()
    {
      DateTime BenchmarkStart = DateTime.Now;
      string Method = "SaveSite";
      if (LogClass.LogRequired == true) BenchmarkStart = LogClass.WriteMethodStart(ClassName, Method);
      try
      {
        if (LogClass.LogRequired == true) LogClass.WriteMethodMessage(ClassName, Method, String.Format("Saving Site '{0}'", SiteDescription));
        // Resets the progress and failure fields before a run, so a rerun of the wizard starts
        // clean.
        ListItemAdded = false;  // Clear the text trapper
        CreateFailed = false;
        CreateError = string.Empty;
        CreateInProgress = true;

        if (LogClass.LogRequired == true) LogClass.WriteMethodMessage(ClassName, Method, "Translating process messages");

        AddListItem(MsgClass.Item(62), string.Empty, string.Empty);  // Process Being Performed
        // From here on a failure can mark the latest progress entry as failed (see the catch
        // below).
        ListItemAdded = true;

        // The steps run in a required order. The database and its tables must exist before the
        // date entries and scripts. The site must be saved before users and companies so NewSiteId
        // is set. The OLAP database is built last, from the finished SQL database.
        TestBusinessConnection(curServer.UtilitiesServicePath);

        CreateAnalyticsDatabase();

        CreateInitialDateEntries();

        CreateSiteInformation();

        CreateSiteUserInformation();

        CreateSiteCompanyInformation();

        CreateOlapDatabase();

        // Passes the new site's description on through Helper once every step has succeeded.
        Helper.NewSiteDescription = SiteDescription;

        if (LogClass.LogRequired == true) LogClass.WriteMethodMessage(ClassName, Method, "Site creation process complete");
        AddListItem(MsgClass.Item(70), string.Empty, string.Empty);
      }
      catch (Exception ex)
      {
        if (LogClass.LogRequired == true) LogClass.WriteMethodException(ClassName, Method, ex.Message, BenchmarkStart);
        // The exception is not rethrown. Callers learn of the failure only through CreateFailed
        // and CreateError, and the current progress entry shows TransFailed.
        if (ListItemAdded == true) UpdateColumnValue(COLUMN_STATUS, TransFailed);
        CreateFailed = true;
        CreateError = ex.Message;
      }
      finally
      {
        if (LogClass.LogRequired == true) LogClass.WriteMethodEnd(ClassName, Method, BenchmarkStart);
        // Cleared in finally, so it is reset whether the run succeeded or failed.
        CreateInProgress = false;
      }
    }

    /// <summary>
    /// Test the business connection to ensure it is alive and well.
    /// </summary>
    /// <exception cref="Exception">
    /// Test business connection (system exception).
    /// </exception>
    private void TestBusinessConnection(string UtilitiesServicePath)
    {
      DateTime BenchmarkStart = DateTime.Now;
      string Method = "TestBusinessConnection";
      if (LogClass.LogRequired == true) BenchmarkStart = LogClass.WriteMethodStart(ClassName, Method, curServer.UtilitiesServicePath);
      try
      {
        string CheckBusinessServerText = MsgClass.Item(63);  // Connecting to Utilities Business Server
        string checkLocalDatabaseText = MsgClass.Item(64);  // checking local database

        // An empty service path gets the local-database message; otherwise the message names the
        // business server connection.
        AddListItem(string.IsNullOrEmpty(curServer.UtilitiesServicePath) ? checkLocalDatabaseText : CheckBusinessServerText, TransInProgress, string.Empty);

        // Any connection failure throws out of here and stops SaveSite before the database is
        // created.
        ServerUtilityTasks.CheckConnection(curServer.UtilitiesServicePath);
        UpdateColumnValue(COLUMN_STATUS, TransComplete);
      }
      catch (Exception ex)
      {
        if (LogClass.LogRequired == true) LogClass.WriteMethodException(ClassName, Method, ex.Message, BenchmarkStart);
        throw ex;
      }
      finally
      {
        if (LogClass.LogRequired == true) LogClass.WriteMethodEnd(ClassName, Method, BenchmarkStart);
      }
    }

    /// <summary>
    /// Check if the SQL database exists
    /// </summary>
    /// <param name="Database">
    /// Database name
    /// </param>
    /// <returns>
    /// True if valid.
    /// </returns>
    private bool CheckDatabaseExists(string Database)
    {
      DateTime BenchmarkStart = DateTime.Now;
      string Method = "CheckDatabaseExists";
      if (LogClass.LogRequired == true) BenchmarkStart = LogClass.WriteMethodStart(ClassName, Method, Database);
      try
      {
        bool Flag = false;

        // Reads the server and credentials straight from the property grid items rather than from
        // the wizard fields, so it reflects what is typed before the site is saved.
        string SQLServer = ((XtremePropertyGrid.IPropertyGridItem)pgiSQLServer).Value.ToString();
        // An authentication value of 1 means Windows security. In that case login and password are
        // sent as empty strings.
        bool UseNTSecurity = (int)((XtremePropertyGrid.IPropertyGridItem)pgiSQLAuthentication).Value == 1;
        string LoginId = UseNTSecurity ? string.Empty : ((XtremePropertyGrid.IPropertyGridItem)pgiSQLLogin).Value.ToString();
        string Password = UseNTSecurity ? string.Empty : ((XtremePropertyGrid.IPropertyGridItem)pgiSQLPassword).Value.ToString();

        string Ret = ServerUtilityTasks.CheckValidSqlDatabase(SQLServer, UseNTSecurity, LoginId, Password, Database, curServer.UtilitiesServicePath);
        Helper.CheckBusinessLayerError(Ret, true, true, this, MsgClass.Item(162, new string[] { Database })); //"An error occured attempting to check the valid state of the Database " + Database

        // The service reply is parsed as a boolean. Any reply other than "True" or "False" leaves
        // Flag false.
        bool.TryParse(Ret, out Flag);

        return Flag;
      }
      catch (Exception ex)
      {
        if (LogClass.LogRequired == true) LogClass.WriteMethodException(ClassName, Method, ex.Message, BenchmarkStart);
        throw ex;
      }
      finally
      {
        if (LogClass.LogRequired == true) LogClass.WriteMethodEnd(ClassName, Method, BenchmarkStart);
      }
    }
  }
}
