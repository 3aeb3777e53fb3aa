/*
 * Helper methods for the site wizard form, loading the lookup data that drives its property grid
 * and setting up its pages. The loaders call the master database object and ServerUtilityTasks,
 * store the returned DataSets in form fields (AnalyticsServers, ValidOlapDatabases,
 * ValidSqlCollations, ValidSqlDatabases, SQLServerTable), and copy names into item Constraints so
 * the grid offers them as choices. LoadNewSite reads SiteList and AnalyticsServers, so both must
 * be loaded first; the SQL and OLAP loaders read the server, authentication and login values
 * already in the grid and use curServer.UtilitiesServicePath. SetControlState sends each wizard
 * page to its own setup routine. Apart from CheckServerName, each method logs its start, logs and
 * rethrows any exception, and logs its end in finally.
 */
#region References
using System;
using System.Data;
using System.Windows.Forms;
using BELMEVEL.Analytics.Classes;
using BELMEVEL.Analytics.AdminTasks;
using System.ServiceModel;
using System.Xml;
using System.Linq;
#endregion

namespace BELMEVEL.Analytics
{
    /// <summary>
    /// Summary description for FormSiteWizard.
    /// </summary>
    public partial class FormSiteWizard : System.Windows.Forms.Form
    {

        #region Helper Methods

        /// <summary>
        /// Check if database is in use by another Analytics Site
        /// </summary>
        /// <param name="Database"></param>
        /// <param name="Server"></param>
        /// <returns></returns>
        private string CheckDatabaseInUse(string Database, string Server)
        {
            // The method name is passed to every LogClass call so the start, exception and end
            // entries can be matched; methodStart is replaced by the value WriteMethodStart
            // returns when logging is on.
            const string method = "CheckDatabaseInUse";
            var methodStart = DateTime.Now;

            if (LogClass.LogRequired)
                methodStart = LogClass.WriteMethodStart(ClassName, method, Database, Server);

            try
            {
                // An empty result means no loaded site uses this server and database pair.
                string result = string.Empty;

                // Only the sites already held in SiteList are checked; the database itself is not
                // queried here.
                DataTable siteDetails = SiteList.Tables["SiteDetails"];

                for (int rowIndex = 0; rowIndex < siteDetails.Rows.Count; rowIndex++)
                {
                    DataRow siteRow = siteDetails.Rows[rowIndex];

                    // Both comparisons are ordinal and case-sensitive, and both must match. For
                    // example, Database "Sales" on Server "SRV1" matches a row holding "Sales" and
                    // "SRV1", but not a row holding "sales" and "SRV1" or "Sales" and "SRV2".
                    if (string.Compare(Database, siteRow["Site_SQLDatabase"].ToString()) == 0 && string.Compare(Server, siteRow["Site_SQLServer"].ToString()) == 0)
                    {
                        result = siteRow["Site_Description"].ToString();
                        break;
                    }
                }

                // Only the first matching row's description is returned because the loop breaks on
                // the first hit.
                return result;
            }
            catch (Exception e)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, method, e.Message, methodStart);

                throw e;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, method, methodStart);
            }
        }

        /// <summary>
        /// check content of return file for error
        /// </summary>
        /// <param name="FileContent"></param>
        /// <param name="ThrowError"></param>
        private void CheckReturnFile(string FileContent, bool ThrowError)
        {
            const string method = "CheckReturnFile";
            var methodStart = DateTime.Now;

            if (LogClass.LogRequired)
                methodStart = LogClass.WriteMethodStart(ClassName, method, ThrowError);

            try
            {
                // The content is parsed as XML only when both markers appear in it; ordinary file
                // content without them passes through with no effect.
                if (FileContent.Contains("BELMEVELAnalytics") && FileContent.Contains("ErrorMessage"))
                {
                    XmlDocument document = new XmlDocument();
                    // LoadXml throws if the content holds the markers but is not well-formed XML;
                    // the exception is logged and rethrown by the catch below.
                    document.LoadXml(FileContent);

                    // The XPath finds the first ErrorMessage element directly under a
                    // BELMEVELAnalytics element anywhere in the document. If the markers are
                    // present but no such element exists, SelectSingleNode returns null and
                    // reading InnerText throws, which reaches the catch.
                    String errorMessage = document.SelectSingleNode("//BELMEVELAnalytics/ErrorMessage").InnerText;

                    if (LogClass.LogRequired)
                        LogClass.WriteMethodMessage(ClassName, method, errorMessage);

                    // The message goes to the Detail column whether or not ThrowError is set, so
                    // the user sees it even when processing continues.
                    UpdateColumnValue(Columns.Detail, errorMessage);

                    // With ThrowError false the method returns normally after recording the
                    // message; with true the same text is raised as an exception and also logged
                    // by the catch.
                    if (ThrowError)
                        throw new Exception(errorMessage);
                }

            }
            catch (Exception e)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, method, e.Message, methodStart);

                throw e;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, method, methodStart);
            }
        }

        /// <summary>
        /// Returns a valid server name from a "friendly name"
        /// "." , "localhost" etc are converted to the machine name
        /// </summary>
        /// <param name="ServerName"></param>
        /// <returns></returns>
        private string CheckServerName(string ServerName)
        {
            // No start or end entries are written here; only an exception is logged.
            const string method = "CheckServerName";
            var methodStart = DateTime.Now;

            // The four aliases are compared case-insensitively, so "LocalHost" or "(LOCAL)" also
            // map to the machine name. For a machine called ws01, "localhost" returns "WS01".
            // Because the input is not trimmed, " localhost" with a leading space is returned
            // unchanged.
            try
            {
                //we do not trim ServerName
                if (string.Compare(ServerName, ".", true) == 0 ||
                    string.Compare(ServerName, "(local)", true) == 0 ||
                    string.Compare(ServerName, "local", true) == 0 ||
                    string.Compare(ServerName, "localhost", true) == 0)
                {
                    //ok this is the local machine we need to return the machine name
                    return System.Environment.MachineName.ToUpper();
                }
                else
                {
                    // Any other name, including a name that already equals the machine name in a
                    // different case, is returned exactly as given.
                    return ServerName;
                }
            }
            catch (Exception e)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, method, e.Message, methodStart);

                throw e;
            }
        }

        /// <summary>
        /// Get SiteId from description
        /// </summary>
        /// <param name="Description"></param>
        /// <returns></returns>
        private int GetSiteId(string Description)
        {
            const string method = "GetSiteId";
            var methodStart = DateTime.Now;

            if (LogClass.LogRequired)
                methodStart = LogClass.WriteMethodStart(ClassName, method, Description);

            try
            {
                int result = 0;

                // The site is looked up by its description through the master database object
                // rather than from the SiteList loaded in the form.
                DataSet dataSet = Helper.MasterDbObj().Site.Select(Description);
                // The business-layer check runs before the ErrorTable test, with a message built
                // from the description.
                Helper.CheckBusinessLayerError(dataSet, true, true, this, MsgClass.Item(169, Description));

                // If an ErrorTable is still present, its first row's ErrorMessage becomes the
                // exception text, which the catch logs and rethrows.
                if (dataSet.Tables["ErrorTable"] != null)
                {
                    throw new Exception(dataSet.Tables["ErrorTable"].Rows[0]["ErrorMessage"].ToString());
                }

                DataTable siteDetails = dataSet.Tables["SiteDetails"];

                // No matching row leaves the result at 0, so callers get 0 for an unknown
                // description.
                if (siteDetails.Rows.Count > 0)
                {
                    string tempStr = siteDetails.Rows[0]["Site_Id"].ToString();
                    // int.Parse throws a FormatException if Site_Id does not hold an integer; that
                    // also goes through the catch.
                    result = int.Parse(tempStr);
                }

                return result;
            }
            catch (Exception e)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, method, e.Message, methodStart);

                throw e;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, method, methodStart);
            }
        }

        /// <summary>
        /// Populate Analytics Server property
        /// </summary>
        private void LoadAnalyticsServers()
        {
            const string method = "LoadAnalyticsServers";
            var methodStart = DateTime.Now;

            if (LogClass.LogRequired)
                methodStart = LogClass.WriteMethodStart(ClassName, method);

            try
            {
                // The old choices and selection are cleared first, so the list shows only servers
                // from this load, and the selection is empty even if loading fails.
                pgiAnalyticsServer.Constraints.Clear();
                pgiAnalyticsServer.Value = string.Empty;

                // The result replaces the AnalyticsServers field, which LoadNewSite later extends
                // with a placeholder row.
                AnalyticsServers = Helper.MasterDbObj().Server.SelectAll();
                // A non-empty string from the error check means loading failed, and the form is
                // closed. Close does not leave this method, so the lines below still run against
                // the returned DataSet.
                if (!string.IsNullOrEmpty(Helper.CheckBusinessLayerError(AnalyticsServers, true, false, this, MsgClass.Item(147))))
                    Close();

                DataTable serverData = AnalyticsServers.Tables["ServerDetails"];
                // A Server_DisplayName column is added to the ServerDetails table just returned,
                // so each row can hold the text shown in the grid.
                serverData.Columns.Add("Server_DisplayName");

                string displayName = string.Empty;
                foreach (DataRow dataRow in serverData.Rows)
                {
                    // bool.Parse accepts only "True" or "False" (case-insensitive, surrounding
                    // spaces allowed); any other value in Server_UseWebService throws. Web-service
                    // servers get a display text that includes the port, and the others get one
                    // built from the machine name only.
                    if (bool.Parse(dataRow["Server_UseWebService"].ToString()))
                        displayName = MsgClass.Item(71, dataRow["Server_MachineName"].ToString(), dataRow["Server_Port"].ToString());
                    else
                        displayName = MsgClass.Item(72, dataRow["Server_MachineName"].ToString());

                    dataRow["Server_DisplayName"] = displayName;
                    // Each choice pairs the display text with the row's Server_Id, so selecting a
                    // server in the grid maps it back to its id.
                    pgiAnalyticsServer.Constraints.Add(displayName, dataRow["Server_Id"]);
                }

            }
            catch (Exception e)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, method, e.Message, methodStart);

                throw e;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, method, methodStart);
            }
        }

        /// <summary>
        /// Setup all values for a new site
        /// </summary>
        private void LoadNewSite()
        {
            const string method = "LoadNewSite";
            var methodStart = DateTime.Now;

            if (LogClass.LogRequired)
                methodStart = LogClass.WriteMethodStart(ClassName, method);

            try
            {

                // SiteList must already be loaded, since every existing description is checked
                // against it.
                DataTable siteDetails = SiteList.Tables["SiteDetails"];

                // A placeholder row is appended to the first table of AnalyticsServers. Its values
                // are assigned to columns by position, so this array must stay in step with that
                // table's column order and types.
                AnalyticsServers.Tables[0].Rows.Add(new object[] { 0, false, string.Empty, 0, string.Empty, string.Empty, true, string.Empty, string.Empty });

                //we need to get a new default description, lets go for BELMEVEL Analytics Site X
                //search for the first pass and keep going until we do not have an equal description
                int index = 0;
                // The loop stops at the first number not taken by an existing site. For example,
                // with "BELMEVEL Analytics Site 1" and "BELMEVEL Analytics Site 2" already
                // present, the default becomes "BELMEVEL Analytics Site 3". Gaps are reused: with
                // only "Site 2" present, the default is "Site 1".
                bool found;
                // The loop always runs at least once, so description is always assigned before it
                // is used below.
                string description;
                do
                {
                    index++;
                    found = true;

                    // The candidate is rebuilt on each pass with the next number, starting at 1.
                    description = string.Format("BELMEVEL Analytics Site {0}", index);
                    for (int rowIndex = 0; rowIndex < siteDetails.Rows.Count; rowIndex++)
                    {
                        DataRow siteRow = siteDetails.Rows[rowIndex];

                        // The comparison is ordinal and case-sensitive, so a site named "belmevel
                        // analytics site 1" does not block "BELMEVEL Analytics Site 1". The loop
                        // does not break on a match, so every row is scanned on each pass.
                        if (string.Compare(description, siteRow["Site_Description"].ToString()) == 0)
                            found = false;
                    }

                }
                while (found == false);

                //setup default values
                pgiAnalyticsServer.Value = string.Empty;
                // The description found above becomes the default, so a new site never starts with
                // a name already in SiteList under an exact, case-sensitive match.
                pgiDescription.Value = description;
                pgiPreventLogins.Value = false;
                pgiLockedReason.Value = string.Empty;
                // The start date is a fixed early value, so the initial range begins before any
                // likely data.
                pgiStartDate.Value = new DateTime(1970, 1, 1);
                // The end date is 31 December, fifty years after the current year, computed when
                // the wizard sets up the new site.
                pgiEndDate.Value = new DateTime(DateTime.Now.Year + 50, 12, 31);

                // The SQL server defaults to the upper-cased local machine name, the same form
                // CheckServerName gives for local aliases.
                pgiSQLServer.Value = System.Environment.MachineName.ToUpper();
                // Authentication 1 is the value the SQL loaders treat as Windows authentication,
                // so the login and password are ignored until it changes.
                pgiSQLAuthentication.Value = 1;
                pgiSQLLogin.Value = string.Empty;
                pgiSQLPassword.Value = string.Empty;

                // The OLAP and integration servers start as copies of the SQL server value, so all
                // three default to the local machine.
                pgiOlapServer.Value = pgiSQLServer.Value;
                pgiIntegrationServer.Value = pgiSQLServer.Value;

                pgiSQLDatabaseSource.Value = false;
                pgiSQLCollation.Value = string.Empty;
                pgiOLAPDatabaseSource.Value = false;
            }
            catch (Exception e)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, method, e.Message, methodStart);

                throw e;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, method, methodStart);
            }
        }

        /// <summary>
        /// Populate OLAP database property
        /// </summary>
        private void LoadOlapDatabases()
        {
            const string method = "LoadOlapDatabases";
            var methodStart = DateTime.Now;

            if (LogClass.LogRequired)
                methodStart = LogClass.WriteMethodStart(ClassName, method);

            try
            {
                // The choices are cleared before the early returns, so the list is left empty when
                // no Analytics or OLAP server is chosen.
                pgiOLAPExistingDatabase.Constraints.Clear();

                //no need to continue if no Analytics Server selected
                if (string.IsNullOrEmpty(pgiAnalyticsServer.Value.ToString()))
                {
                    // With no Analytics server selected, no OLAP query is made.
                    if (LogClass.LogRequired)
                        LogClass.WriteMethodMessage(ClassName, method, "No Analytics server selected");

                    return;
                }

                // A blank OLAP server name also stops the method before any remote call.
                string oLapServer = pgiOlapServer.Value.ToString();
                if (string.IsNullOrEmpty(oLapServer))
                {
                    if (LogClass.LogRequired)
                        LogClass.WriteMethodMessage(ClassName, method, "No Olap server selected");

                    return;
                }

                // The query goes through the utilities service path of curServer, which must be
                // set before this runs.
                ValidOlapDatabases = ServerUtilityTasks.GetOlapDatabases(oLapServer, false, curServer.UtilitiesServicePath); 
                // The databases are listed only when the error check returns null or empty;
                // otherwise the choices stay empty.
                if (string.IsNullOrEmpty(Helper.CheckBusinessLayerError(ValidOlapDatabases, true, true, this, MsgClass.Item(170, oLapServer))))
                {
                    DataTable oLapDatabases = ValidOlapDatabases.Tables["OlapDatabases"];
                    if (oLapDatabases != null)
                    {
                        for (int rowIndex = 0; rowIndex < oLapDatabases.Rows.Count; rowIndex++)
                        {
                            DataRow oLapRow = oLapDatabases.Rows[rowIndex];
                            // Each database name is added with a value of 0; only the name is used
                            // as the choice.
                            pgiOLAPExistingDatabase.Constraints.Add(oLapRow["DatabaseName"].ToString(), 0);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, method, e.Message, methodStart);

                throw e;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, method, methodStart);
            }
        }

        /// <summary>
        /// Populate Sql Collation property
        /// </summary>
        private void LoadSqlCollations()
        {
            const string method = "LoadSqlCollations";
            var methodStart = DateTime.Now;

            if (LogClass.LogRequired)
                methodStart = LogClass.WriteMethodStart(ClassName, method);

            try
            {
                // The server, authentication and credentials are read from the grid at call time,
                // so they must be filled in before the collations are loaded.
                string sqlServer = pgiSQLServer.Value.ToString();

                // The cast requires the authentication value to hold a boxed int, such as the 1
                // set in LoadNewSite; a value of another type throws InvalidCastException. Any
                // value other than 1 uses SQL login and password.
                bool Win = (int)pgiSQLAuthentication.Value == 1;
                string userName = Win ? string.Empty : pgiSQLLogin.Value.ToString();
                string password = Win ? string.Empty : pgiSQLPassword.Value.ToString();

                // With Windows authentication the login and password are passed as empty strings
                // even if the grid holds values.
                ValidSqlCollations = ServerUtilityTasks.GetSqlServerCollations(sqlServer, Win, userName, password, curServer.UtilitiesServicePath);
                // The choices are filled and the default set only when the error check reports no
                // error.
                if (string.IsNullOrEmpty(Helper.CheckBusinessLayerError(ValidSqlCollations, true, false, this, MsgClass.Item(171, sqlServer))))
                {
                    // The collation names are read from the first table of the result, one per
                    // row.
                    DataTable collationTable = ValidSqlCollations.Tables[0];

                    foreach (DataRow dataRow in collationTable.Rows)
                    {
                        pgiSQLCollation.Constraints.Add(dataRow["Name"].ToString(), 0);
                    }

                    // A second call gets the server's own collation and makes it the selected
                    // value, so the default matches the server.
                    pgiSQLCollation.Value = ServerUtilityTasks.GetSqlServerCollation(sqlServer, Win, userName, password, curServer.UtilitiesServicePath);
                }
            }
            catch (Exception e)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, method, e.Message, methodStart);

                throw e;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, method, methodStart);
            }
        }

        /// <summary>
        /// Populate Sql Database property
        /// </summary>
        private void LoadSqlDatabases()
        {
            const string method = "LoadSqlDatabases";
            var methodStart = DateTime.Now;

            if (LogClass.LogRequired)
                methodStart = LogClass.WriteMethodStart(ClassName, method);

            try
            {
                // The connection values are read the same way as in LoadSqlCollations, with
                // credentials blanked under Windows authentication.
                string sqlServer = pgiSQLServer.Value.ToString();

                bool Win = (int)pgiSQLAuthentication.Value == 1;
                string userName = Win ? string.Empty : pgiSQLLogin.Value.ToString();
                string password = Win ? string.Empty : pgiSQLPassword.Value.ToString();

                // The choices are cleared before the query, so a failed query leaves an empty list
                // instead of the previous server's databases.
                pgiSQLExistingDatabase.Constraints.Clear();

                // The result is kept in ValidSqlDatabases as well as being copied into the
                // choices.
                ValidSqlDatabases = ServerUtilityTasks.GetSqlDatabases(sqlServer, Win, userName, password, curServer.UtilitiesServicePath);
                if (string.IsNullOrEmpty(Helper.CheckBusinessLayerError(ValidSqlDatabases, true, false, this, MsgClass.Item(137, sqlServer))))
                {
                    // Only the first table is read, and each of its rows supplies one database
                    // name.
                    DataTable SqlDatabases = ValidSqlDatabases.Tables[0];
                    if (SqlDatabases != null)
                    {
                        foreach (DataRow dataRow in SqlDatabases.Rows)
                            pgiSQLExistingDatabase.Constraints.Add(dataRow["Name"].ToString(), 0);
                    }
                }
            }
            catch (Exception e)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, method, e.Message, methodStart);

                throw e;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, method, methodStart);
            }
        }

        /// <summary>
        /// Populates a datatable with server names
        /// </summary>
        private void LoadSqlServers()
        {
            const string method = "LoadSqlServers";
            var methodStart = DateTime.Now;

            if (LogClass.LogRequired)
                methodStart = LogClass.WriteMethodStart(ClassName, method);

            try
            {
                // An empty string is passed as the single argument, and only the first table of
                // the result is kept.
                DataSet SqlServers = ServerUtilityTasks.GetSQLServers(string.Empty);
                SQLServerTable = SqlServers.Tables[0];
                // The loaded flag is set only after the table is stored, so if GetSQLServers
                // throws, the flag keeps its earlier value.
                SQLServersLoaded = true;
            }
            catch (Exception e)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, method, e.Message, methodStart);

                throw e;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, method, methodStart);
            }
        }

        /// <summary>
        /// Populate imported table property
        /// </summary>
        private void LoadBELMEVELTables()
        {
            const string method = "LoadBELMEVELTables";
            var methodStart = DateTime.Now;

            if (LogClass.LogRequired)
                methodStart = LogClass.WriteMethodStart(ClassName, method);

            try
            {
                // The result is kept in BELMEVELTableList for later use by the wizard.
                BELMEVELTableList = Helper.GetAppServerFile(SYSCON.CT, string.Empty);

                // A debug copy is written to a fixed file name only when SaveBuildAndBOInfo is on.
                if (Helper.SaveBuildAndBOInfo)
                    Helper.SaveDebugFile(BELMEVELTableList, "SiteWizard_ListofTables.xml");
            }
            catch (Exception e)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, method, e.Message, methodStart);

                throw e;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, method, methodStart);
            }
        }

        /// <summary>
        /// Set availability of wizard buttons
        /// </summary>
        private void SetControlState()
        {
            const string method = "SetControlState";
            var methodStart = DateTime.Now;

            if (LogClass.LogRequired)
                methodStart = LogClass.WriteMethodStart(ClassName, method);

            try
            {
                // Back is disabled only on the first page.
                btnBack.Enabled = !(CurrentPage == (int)SiteWizardStatus.SetupAnalytics);

                // Finish is reset to disabled on every call before the page handler runs, so a
                // page that allows finishing must enable it again in its own setup.
                btnFinish.Enabled = false;

                // A page value that matches none of these cases leaves Next as it was.
                switch ((SiteWizardStatus)CurrentPage)
                {
                    case SiteWizardStatus.SetupAnalytics:
                        SetupAnalyticsPanel();
                        break;

                    case SiteWizardStatus.SetupSQLServers:
                        SetupSqlServerPanel();
                        break;

                    case SiteWizardStatus.SetupOperators:
                    case SiteWizardStatus.SetupCompanies:
                        {
                            // The operators and companies pages always allow Next, with no
                            // validation here.
                            btnNext.Enabled = true;
                            break;
                        }

                    case SiteWizardStatus.SetupConfirmation:
                        SetupConfirmPanel();
                        break;

                    case SiteWizardStatus.SetupFinal:
                        SetupFinalPanel();
                        break;
                }
            }
            catch (Exception e)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, method, e.Message, methodStart);

                throw e;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, method, methodStart);
            }
        }

        /// <summary>
        /// Set control suite license keys
        /// </summary>
        private void SetLicense()
        {
            const string method = "SetLicense";
            var methodStart = DateTime.Now;

            if (LogClass.LogRequired)
                methodStart = LogClass.WriteMethodStart(ClassName, method);

            try
            {
                // A new global settings object is created for each grid control type and given its
                // license key.
                myReportControl = new XtremeReportControl.ReportControlGlobalSettingsClass();
                myReportControl.License = Codejock.Licenses.ReportControl();

                myPropertyGrid = new XtremePropertyGrid.PropertyGridGlobalSettingsClass();
                myPropertyGrid.License = Codejock.Licenses.PropertyGrid();
            }
            catch (Exception e)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, method, e.Message, methodStart);

                throw e;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, method, methodStart);
            }
        }

        /// <summary>
        /// Init page 1 setup of wizard
        /// </summary>
        private void SetupAnalyticsPanel()
        {
            const string method = "SetupAnalyticsPanel";
            var methodStart = DateTime.Now;

            if (LogClass.LogRequired)
                methodStart = LogClass.WriteMethodStart(ClassName, method);

            try
            {
                // Locked reason is editable only while Prevent logins is true. Convert.ToBoolean
                // on the value's text accepts "True" or "False" and throws on anything else.
                pgiLockedReason.ReadOnly = !Convert.ToBoolean(pgiPreventLogins.Value.ToString());
                // Flags of 0 remove the edit flag, so the item shows no editor while it is
                // read-only.
                pgiLockedReason.Flags = (pgiLockedReason.ReadOnly ? 0 : XtremePropertyGrid.PropertyItemFlags.xtpGridItemHasEdit);
                // Next is enabled only when all four items have empty tooltips; a non-empty
                // tooltip on any of them blocks moving on.
                btnNext.Enabled = string.IsNullOrEmpty(pgiAnalyticsServer.Tooltip) && string.IsNullOrEmpty(pgiDescription.Tooltip) &&
                                  string.IsNullOrEmpty(pgiStartDate.Tooltip) && string.IsNullOrEmpty(pgiEndDate.Tooltip);
            }
            catch (Exception e)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, method, e.Message, methodStart);

                throw e;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, method, methodStart);
            }
        }

        /// <summary>
        /// Prepare confirmation items
        /// </summary>
        private void SetupConfirmItems()
        {
            const string method = "SetupConfirmItems";
            var methodStart = DateTime.Now;

            if (LogClass.LogRequired)
                methodStart = LogClass.WriteMethodStart(ClassName, method);

            try
            {
                // Create Confirmation categories and properties

                pgConfirm.Categories.Clear();

                // Confirm:		Analytics Business Layer          

                XtremePropertyGrid.PropertyGridItem Category;
                // The categories were cleared above, so rebuilding the confirmation page never
                // duplicates items.
                Category = Codejock.AddCategory(pgConfirm, "Analytics Business Layer");

                // Items are found later by their numeric ids.
                XtremePropertyGrid.PropertyGridItem Child = Codejock.AddChildItem(Category, XtremePropertyGrid.PropertyItemType.PropertyItemString, "Analytics Server", string.Empty, ITEM_CONF_ANALYTICS_SERVER);
                // Flags of 0 leave each confirmation item without an editor, so the page only
                // shows values. Every item starts with an empty value.
                Child.Flags = 0;
                Child = Codejock.AddChildItem(Category, XtremePropertyGrid.PropertyItemType.PropertyItemString, "Site description", string.Empty, ITEM_CONF_SITE_DESCRIPTION);
                Child.Flags = 0;
                Child = Codejock.AddChildItem(Category, XtremePropertyGrid.PropertyItemType.PropertyItemString, "Site locked", string.Empty, ITEM_CONF_SITE_LOCKED);
                Child.Flags = 0;
                Child = Codejock.AddChildItem(Category, XtremePropertyGrid.PropertyItemType.PropertyItemString, "Locked reason", string.Empty, ITEM_CONF_LOCKED_REASON);
                Child.Flags = 0;

                // Confirm:		SQL Server

                Category = Codejock.AddCategory(pgConfirm, "SQL Server");

                Child = Codejock.AddChildItem(Category, XtremePropertyGrid.PropertyItemType.PropertyItemString, "SQL Server name", string.Empty, ITEM_CONF_SQL_SERVER);
                Child.Flags = 0;
                Child = Codejock.AddChildItem(Category, XtremePropertyGrid.PropertyItemType.PropertyItemString, "SQL Server version", string.Empty, ITEM_CONF_SQL_SERVER_VER);
                Child.Flags = 0;
                Child = Codejock.AddChildItem(Category, XtremePropertyGrid.PropertyItemType.PropertyItemString, "Authentication method", string.Empty, ITEM_CONF_AUTHENTICATION);
                Child.Flags = 0;
                Child = Codejock.AddChildItem(Category, XtremePropertyGrid.PropertyItemType.PropertyItemString, "SQL user loging ID", string.Empty, ITEM_CONF_LOGIN_ID);
                Child.Flags = 0;
                Child = Codejock.AddChildItem(Category, XtremePropertyGrid.PropertyItemType.PropertyItemString, "SQL user password", string.Empty, ITEM_CONF_PASSWORD);
                // The password item is masked so the confirmation page does not show it as text.
                Child.PasswordMask = true;
                Child.Flags = 0;
                Child = Codejock.AddChildItem(Category, XtremePropertyGrid.PropertyItemType.PropertyItemString, "SQL database name", string.Empty, ITEM_CONF_SQL_DATABASE);
                Child.Flags = 0;
                Child = Codejock.AddChildItem(Category, XtremePropertyGrid.PropertyItemType.PropertyItemString, "Database collation method", string.Empty, ITEM_CONF_COLLATION);
                Child.Flags = 0;

                // Confirm:		Analysis Server (OLAP)

                Category = Codejock.AddCategory(pgConfirm, "Analysis Server (OLAP)");

                Child = Codejock.AddChildItem(Category, XtremePropertyGrid.PropertyItemType.PropertyItemString, "Analysis Server name", string.Empty, ITEM_CONF_OLAP_SERVER);
                Child.Flags = 0;
                Child = Codejock.AddChildItem(Category, XtremePropertyGrid.PropertyItemType.PropertyItemString, "Analysis Server version", string.Empty, ITEM_CONF_OLAP_SERVER_VER);
                Child.Flags = 0;
                Child = Codejock.AddChildItem(Category, XtremePropertyGrid.PropertyItemType.PropertyItemString, "Analysis Server collation", string.Empty, ITEM_CONF_OLAP_COLLATION);
                Child.Flags = 0;
                Child = Codejock.AddChildItem(Category, XtremePropertyGrid.PropertyItemType.PropertyItemString, "Analysis database name", string.Empty, ITEM_CONF_OLAP_DATABASE);
                Child.Flags = 0;

                // Confirm:		Integration Server (SSIS)

                Category = Codejock.AddCategory(pgConfirm, "Integration Server (SSIS)");

                Child = Codejock.AddChildItem(Category, XtremePropertyGrid.PropertyItemType.PropertyItemString, "Integration Server name", string.Empty, ITEM_CONF_SSIS_SERVER);
                Child.Flags = 0;

                // Confirm:		Initial Date Range

                Category = Codejock.AddCategory(pgConfirm, "Initial Date Range");

                Child = Codejock.AddChildItem(Category, XtremePropertyGrid.PropertyItemType.PropertyItemString, "Start date", string.Empty, ITEM_CONF_START_DATE);
                Child.Flags = 0;
                Child = Codejock.AddChildItem(Category, XtremePropertyGrid.PropertyItemType.PropertyItemString, "End date", string.Empty, ITEM_CONF_END_DATE);
                Child.Flags = 0;

                // Confirm:		Operators            

                Category = Codejock.AddCategory(pgConfirm, "Operators");

                // Operators and companies each get a single summary item rather than one item per
                // entry.
                Child = Codejock.AddChildItem(Category, XtremePropertyGrid.PropertyItemType.PropertyItemString, "Valid operators", string.Empty, ITEM_CONF_OPERATORS);
                Child.Flags = 0;

                // Confirm:		Companies            

                Category = Codejock.AddCategory(pgConfirm, "Companies");

                Child = Codejock.AddChildItem(Category, XtremePropertyGrid.PropertyItemType.PropertyItemString, "Valid companies", string.Empty, ITEM_CONF_COMPANIES);
                Child.Flags = 0;
            }
            catch (Exception e)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, method, e.Message, methodStart);

                throw e;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, method, methodStart);
            }
        }
        #endregion
    }
}
