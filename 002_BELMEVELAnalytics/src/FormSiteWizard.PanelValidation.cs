/*
 * Runs a multi-page site setup wizard. It shows one panel at a time, tests the connections to the
 * analytics, SQL and OLAP servers, translates the form's text, and checks what was entered on each
 * page. SetWizardActivePanel shows the panel for CurrentPage and runs that page's validator. On
 * the SQL page it first waits for a background load of SQL server names before filling the server
 * pick lists. The two connection tests set SQLConnectionValid and OLAPConnectionValid, and
 * ValidateSqlPanel reads those flags, so it cannot pass until both are true. Each validator builds
 * one message per field, hands them to SetPgItemErrorState and then calls SetControlState; every
 * method writes start, exception and end entries through LogClass when logging is on.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Data;
using System.Diagnostics;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.ServiceModel;
using System.Security.Principal;

using BELMEVEL.Analytics.Classes;
using BELMEVEL.Analytics.Interfaces;

namespace BELMEVEL.Analytics
{
    public partial class FormSiteWizard : Form
    {
        #region "DisplayWizard panel"

        /// <summary>
        /// Makes the panel at CurrentPage the only visible one and prepares that page. The
        /// analytics and SQL pages run their validators as soon as they open, so error marks show
        /// at once. Their boolean results are ignored here, so showing a page never blocks on
        /// invalid input.
        /// </summary>
        private void SetWizardActivePanel()
        {
            // logTime starts as the current time so the exception and end log calls still have a
            // value when logging is off and WriteMethodStart is never called.
            DateTime logTime = System.DateTime.Now;
            string methodName = "SetWizardActivePanel";
            if (LogClass.LogRequired)
                logTime = LogClass.WriteMethodStart(ClassName, methodName);

            try
            {
                // Exactly one panel ends up visible. For example, with CurrentPage 2 and MaxPages
                // 6 only WizardPanels[2] is shown. WizardPanels must hold at least MaxPages
                // entries.
                for (int Index = 0; Index < MaxPages; Index++)
                    WizardPanels[Index].Visible = (Index == CurrentPage);

                // Back is enabled by default and SetControlState runs before the switch, so the
                // per-page button settings below are the last ones applied.
                btnBack.Enabled = true;
                SetControlState();

                // CurrentPage is cast straight to SiteWizardStatus, so the order of WizardPanels
                // must match the enum values. A page with no case here is only made visible.
                switch ((SiteWizardStatus)CurrentPage)
                {
                    case SiteWizardStatus.WizardWelcome:
                        btnBack.Enabled = false;
                        btnNext.Enabled = true;
                        btnNext.Focus();
                        break;

                    case SiteWizardStatus.SetupAnalytics:
                        ValidateAnalyticsPanel();

                        // Selects the server item and opens it for editing so the user can type
                        // immediately.
                        pgiAnalyticsServer.Selected = true;
                        pgiAnalyticsServer.StartEdit();
                        break;

                    case SiteWizardStatus.SetupSQLServers:
                        ValidateSqlPanel();

                        // SQLServersAdded keeps the server names from being added to the three
                        // pick lists a second time when the user comes back to this page.
                        if (!SQLServersAdded)
                        {
                            if (!SQLServersLoaded)
                            {
                                // While the background load is unfinished, this loop pumps UI
                                // messages and waits in 10 ms slices, which keeps the form
                                // responsive. SQLLoadResult must be set whenever SQLServersLoaded
                                // is false.
                                while (SQLLoadResult.IsCompleted != true)
                                {
                                    Application.DoEvents();
                                    SQLLoadResult.AsyncWaitHandle.WaitOne(10, false);
                                }
                            }

                            // If the load produced no table, SQLServersAdded stays false and the
                            // next visit to this page tries again.
                            if (SQLServerTable != null)
                            {
                                foreach (DataRow DR in SQLServerTable.Rows)
                                {
                                    // Each server name from the load is offered as a choice for
                                    // the SQL, OLAP and integration server items alike.
                                    pgiSQLServer.Constraints.Add(DR["Name"].ToString(), 0);
                                    pgiOlapServer.Constraints.Add(DR["Name"].ToString(), 0);
                                    pgiIntegrationServer.Constraints.Add(DR["Name"].ToString(), 0);
                                }
                                SQLServersAdded = true;
                            }
                        }

                        pgiSQLServer.Selected = true;
                        pgiSQLServer.StartEdit();
                        break;

                    case SiteWizardStatus.SetupOperators:
                        OperatorControl.Focus();
                        OperatorControl.Select();
                        break;

                    case SiteWizardStatus.SetupCompanies:
                        CompanyControl.Focus();
                        CompanyControl.Select();
                        break;

                    // The confirmation page only moves focus to Finish; nothing is validated here.
                    case SiteWizardStatus.SetupConfirmation:
                        btnFinish.Focus();
                        break;
                } // End - Switch FormPage
            }
            catch (Exception ex)
            {
                // The exception is logged with its start time and then rethrown to the caller; the
                // finally block still writes the end entry.
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, methodName, ex.Message, logTime);
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, methodName, logTime);
            }
        }

        #endregion

        #region Test Server/Database Connections

        /// <summary>
        /// Treats an empty UtilitiesServicePath as a local server and returns true without any
        /// check. Otherwise it calls CheckConnection, and if no exception is thrown it shows a
        /// success message and returns true. Any exception becomes a critical message holding the
        /// exception text, and the method returns false. Unlike most methods here, it does not
        /// rethrow.
        /// </summary>
        private bool TestAnalyticsServer()
        {
            DateTime logTime = System.DateTime.Now;
            string methodName = "TestAnalyticsServer";
            if (LogClass.LogRequired)
                logTime = LogClass.WriteMethodStart(ClassName, methodName);

            try
            {
                if (String.IsNullOrEmpty(curServer.UtilitiesServicePath))
                {
                    if (LogClass.LogRequired)
                        LogClass.WriteMethodMessage(ClassName, methodName, "Local server");

                    // This is a local server
                    return true;
                }

                // Success is known only because no exception was thrown; any result from
                // CheckConnection is not used.
                ServerUtilityTasks.CheckConnection(curServer.UtilitiesServicePath);
                MsgClass.DisplayInformation(this, MsgClass.Item(58));
                return true;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, methodName, ex.Message, logTime);

                // The exception text is put on its own line after the message template.
                string err = Environment.NewLine + ex.Message;
                MsgClass.DisplayCritical(this, MsgClass.Item(59, err));
                return false;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, methodName, logTime);
            } // End = Try
        }

        /// <summary>
        /// Checks the SQL server version through Helper.CheckSQLServerVersion with the grid's
        /// server and credentials; an empty CheckError means success. On success it sets
        /// SQLConnectionValid, SqlServerVersion and the version item. DisplayConnectionValid
        /// controls only the success popup, and failures always show a warning. The return value is
        /// the failure text, but after an exception it may be empty, so callers should read
        /// SQLConnectionValid to tell success from failure.
        /// </summary>
        private string TestSqlConnection(bool DisplayConnectionValid)
        {
            DateTime logTime = System.DateTime.Now;
            string methodName = "TestSqlConnection";
            string ErrorMessage = string.Empty;
            if (LogClass.LogRequired)
                logTime = LogClass.WriteMethodStart(ClassName, methodName);

            try
            {
                string SqlServer = pgiSQLServer.Value.ToString();
                // An authentication value of 1 selects NT authentication, and the login and
                // password are then passed as empty strings.
                bool NtAuthentication = ((int)pgiSQLAuthentication.Value == 1);
                string SqlLogin = (NtAuthentication) ? string.Empty : pgiSQLLogin.Value.ToString();
                string SqlPassword = (NtAuthentication) ? string.Empty : pgiSQLPassword.Value.ToString();

                // The flag and the version are cleared before the check, so a failed or throwing
                // check leaves them false and 0 instead of values from an earlier test.
                SQLConnectionValid = false;

                string SqlVersion = string.Empty;
                int VersionNumber = 0;
                SqlServerVersion = 0;

                string CheckError = Helper.CheckSQLServerVersion(curServer.UtilitiesServicePath, SqlServer, NtAuthentication, SqlLogin, SqlPassword, out SqlVersion, out VersionNumber);
                if (string.IsNullOrEmpty(CheckError))
                {
                    pgiSQLVersion.Value = SqlVersion;
                    SqlServerVersion = VersionNumber;

                    SQLConnectionValid = true;
                    SetPgItemErrorState(pgiSQLTestConn, string.Empty, true);
                    if (DisplayConnectionValid)
                        MsgClass.Display(this, MessageType.ProcessCompleted, MsgClass.Item(10));
                }
                else
                {
                    // Builds the message as the template, a blank line, then the error returned by
                    // the check; the same text is marked on the test-connection item.
                    ErrorMessage = MsgClass.Item(11) + Environment.NewLine + Environment.NewLine + CheckError;
                    MsgClass.Display(this, MessageType.Warning, ErrorMessage);
                    SetPgItemErrorState(pgiSQLTestConn, ErrorMessage, true);
                }

                // The version item is written on both paths; after a failure it holds whatever the
                // out parameter returned.
                pgiSQLVersion.Value = SqlVersion;
                return ErrorMessage;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, methodName, ex.Message, logTime);

                SQLConnectionValid = false;
                MsgClass.DisplayWarning(this, MsgClass.Item(11) + Environment.NewLine + Environment.NewLine + ex.Message);
                return ErrorMessage;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, methodName, logTime);
            }
        }

        /// <summary>
        /// Checks the OLAP server version through Helper.CheckOLAPServerVersion. For versions above
        /// AnalysisServer2008_v10 it also requires the server collation to equal the chosen SQL
        /// collation and the server mode to be Multidimensional. Each later check runs only while
        /// ErrorMessage is still empty, so the first failure is the one reported. Older versions
        /// skip both extra checks. The version and collation items are updated whether the test
        /// passed or failed.
        /// </summary>
        private string TestOlapConnection(bool DisplayConnectionValid)
        {
            DateTime logTime = System.DateTime.Now;
            string methodName = "TestOlapConnection";
            string ErrorMessage = string.Empty;
            if (LogClass.LogRequired)
                logTime = LogClass.WriteMethodStart(ClassName, methodName);

            try
            {
                string OlapServer = pgiOlapServer.Value.ToString();
                string SqlServer = pgiSQLServer.Value.ToString();
                string SqlCollation = pgiSQLCollation.Value.ToString();
                // The source item parses as a bool, where true means an existing database. The
                // database name is used here only inside the collation-mismatch message.
                bool UseExisting = bool.Parse(pgiSQLDatabaseSource.Value.ToString());
                string Database = (UseExisting) ? pgiSQLExistingDatabase.Value.ToString() : pgiSQLNewDatabase.Value.ToString();

                OLAPConnectionValid = false;

                string OlapVersion = string.Empty;
                string OlapCollation = string.Empty;
                int VersionNumber = 0;
                OlapServerVersion = 0;

                string CheckError = Helper.CheckOLAPServerVersion(curServer.UtilitiesServicePath, OlapServer, out OlapVersion, out VersionNumber);
                if (String.IsNullOrEmpty(CheckError))
                {
                    // Only version numbers strictly greater than that enum value get the collation
                    // and mode checks; a version equal to it skips them.
                    if (VersionNumber > (int)OlapApplicationVersion.AnalysisServer2008_v10)
                    {
                        OlapCollation = ServerUtilityTasks.GetOLAPServerCollation(OlapServer, curServer.UtilitiesServicePath);
                        // Any non-empty text from CheckBusinessLayerError is treated as the error
                        // for the collation lookup.
                        ErrorMessage = Helper.CheckBusinessLayerError(OlapCollation, true, false, this, MsgClass.Item(465, OlapServer));
                        // The comparison ignores case, so Latin1_General_CI_AS and
                        // latin1_general_ci_as count as equal.
                        if (String.IsNullOrEmpty(ErrorMessage) && String.Compare(OlapCollation, SqlCollation, true) != 0)
                            ErrorMessage = MsgClass.Item(467, OlapServer, SqlServer, Database);

                        if (String.IsNullOrEmpty(ErrorMessage))
                        {
                            string OlapMode = ServerUtilityTasks.GetOLAPServerMode(OlapServer, curServer.UtilitiesServicePath);
                            ErrorMessage = Helper.CheckBusinessLayerError(OlapMode, true, false, this, MsgClass.Item(464, OlapServer));
                            // The mode must equal Multidimensional, ignoring case; any other mode
                            // becomes an error.
                            if (String.IsNullOrEmpty(ErrorMessage) && String.Compare(OlapMode, "Multidimensional", true) != 0)
                                ErrorMessage = MsgClass.Item(465, OlapServer);
                        }
                    }

                    if (String.IsNullOrEmpty(ErrorMessage))
                    {
                        OLAPConnectionValid = true;
                        SetPgItemErrorState(pgiOLAPTestConn, string.Empty, true);
                        if (DisplayConnectionValid)
                            MsgClass.Display(this, MessageType.ProcessCompleted, MsgClass.Item(202));
                    }
                    else
                    {
                        MsgClass.Display(this, MessageType.Warning, ErrorMessage);
                        SetPgItemErrorState(pgiOLAPTestConn, ErrorMessage, true);
                    }
                }
                else
                {
                    // A failed version check leaves OLAPConnectionValid false and marks the
                    // test-connection item with the template plus the check's error text.
                    ErrorMessage = MsgClass.Item(203) + Environment.NewLine + Environment.NewLine + CheckError;
                    MsgClass.Display(this, MessageType.Warning, ErrorMessage);
                    SetPgItemErrorState(pgiOLAPTestConn, ErrorMessage, true);
                }

                // These are written on every non-throwing path; after an early failure the
                // collation shown stays empty.
                OlapServerVersion = VersionNumber;
                pgiOlapServerVersion.Value = OlapVersion;
                pgiOLAPCollation.Value = OlapCollation;

                return ErrorMessage;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, methodName, ex.Message, logTime);

                // On an exception the flag is cleared and a warning shown; the returned text may
                // be empty or may hold a message built before the throw.
                OLAPConnectionValid = false;
                MsgClass.DisplayWarning(this, MsgClass.Item(203) + Environment.NewLine + Environment.NewLine + ex.Message);
                return ErrorMessage;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, methodName, logTime);
            }
        }

        /// <summary>
        /// Replaces the form's visible text with Helper.Translate results; the buttons are
        /// translated with a second argument of true. It also stores translated fixed phrases for
        /// authentication types, task states and user roles in the Trans fields, which stay unset
        /// until this method runs.
        /// </summary>
        private void TranslateForm()
        {
            DateTime logTime = System.DateTime.Now;
            string methodName = "TranslateForm";
            if (LogClass.LogRequired)
                logTime = LogClass.WriteMethodStart(ClassName, methodName);

            try
            {
                this.Text = Helper.Translate(this.Text);

                btnBack.Text = Helper.Translate(btnBack.Text, true);
                btnNext.Text = Helper.Translate(btnNext.Text, true);
                btnFinish.Text = Helper.Translate(btnFinish.Text, true);
                btnCancel.Text = Helper.Translate(btnCancel.Text, true);

                lblWelcome1.Text = Helper.Translate(lblWelcome1.Text);
                lblWelcome3.Text = Helper.Translate(lblWelcome3.Text);
                lblWelcome2.Text = Helper.Translate(lblWelcome2.Text);
                lblWelcome4.Text = Helper.Translate(lblWelcome4.Text);
                lblWelcome5.Text = Helper.Translate(lblWelcome5.Text);
                lblWelcome6.Text = Helper.Translate(lblWelcome6.Text);
                lblWelcome7.Text = Helper.Translate(lblWelcome7.Text);
                lblWelcome8.Text = Helper.Translate(lblWelcome8.Text);
                lblWelcome9.Text = Helper.Translate(lblWelcome9.Text);
                lblWelcome10.Text = Helper.Translate(lblWelcome10.Text);
                lblWelcome11.Text = Helper.Translate(lblWelcome11.Text);
                lblWelcome12.Text = Helper.Translate(lblWelcome12.Text);
                lblWelcome13.Text = Helper.Translate(lblWelcome13.Text);
                lblWelcome14.Text = Helper.Translate(lblWelcome14.Text);
                lblWelcome15.Text = Helper.Translate(lblWelcome15.Text);
                chkDontShowWelcome.Text = Helper.Translate(chkDontShowWelcome.Text);

                txtOperatorsHelp.Text = Helper.Translate(txtOperatorsHelp.Text);
                txtCompaniesHelp.Text = Helper.Translate(txtCompaniesHelp.Text);
                txtConfirmationHelp.Text = Helper.Translate(txtConfirmationHelp.Text);

                chCreateTask.Text = Helper.Translate(chCreateTask.Text);
                chCreateStatus.Text = Helper.Translate(chCreateStatus.Text);
                chCreateMessage.Text = Helper.Translate(chCreateMessage.Text);

                TransWindows = Helper.Translate("Windows NT authentication");
                TransSQL = Helper.Translate("SQL Server authentication");

                TransInProgress = Helper.Translate("In Progress");
                TransComplete = Helper.Translate("Complete");
                TransFailed = Helper.Translate("Failed");
                TransBypassed = Helper.Translate("Bypassed");

                TransAdministrator = Helper.Translate("Administrator");
                TransUser = Helper.Translate("User");
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, methodName, ex.Message, logTime);
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, methodName, logTime);
            }
        }

        #endregion "Test Server/Database Connections"

        #region "Validate panel data"

        /// <summary>
        /// Checks the analytics page. The server must be chosen, not stopped and, for web-service
        /// servers, reachable with matching assembly versions. The site description must be
        /// non-empty and unused, logins may be prevented only when a reason is given, and the start
        /// date may not be after the end date. As a side effect it sets curServer and
        /// DefaultServerName, which the connection tests use through UtilitiesServicePath. It
        /// returns true only when the server, site and date errors are empty; the lock error is
        /// shown but does not change the result.
        /// </summary>
        private bool ValidateAnalyticsPanel()
        {
            DateTime logTime = System.DateTime.Now;
            string methodName = "ValidateAnalyticsPanel";
            if (LogClass.LogRequired)
                logTime = LogClass.WriteMethodStart(ClassName, methodName);

            try
            {
                string serverError = string.Empty;
                string siteError = string.Empty;
                string lockError = string.Empty;
                string dateError = string.Empty;

                if (string.IsNullOrEmpty(pgiAnalyticsServer.Value.ToString()))
                    serverError = MsgClass.Item(97);
                else
                {
                    // DefaultServerName is cleared so it stays empty when no row matches the
                    // chosen display name.
                    DefaultServerName = string.Empty;
                    bool ServerStopped = false;

                    DataTable DT = AnalyticsServers.Tables["ServerDetails"];
                    // Rows are matched on display name with a case-sensitive comparison, and the
                    // first match wins; curServer is built from that row's machine name,
                    // connection method, ports and web-service setting.
                    foreach (DataRow DR in DT.Rows)
                    {
                        if (String.Compare(DR["Server_DisplayName"].ToString(), pgiAnalyticsServer.Value.ToString()) == 0)
                        {
                            curServer = new AnalyticsServer(DR["Server_MachineName"].ToString(), DR["Server_Connection_Method"].ToString(),
                                DR["Server_AdminPort"].ToString(), DR["Server_Port"].ToString(), DR["Server_UseWebService"].ToString());
                            int.Parse(DR["Server_Id"].ToString());

                            DefaultServerName = curServer.ServerName;
                            ServerStopped = bool.Parse(DR["Server_Stopped"].ToString());
                            break;
                        } // End - Display Name
                    } // End - foreach

                    // If no row matched, curServer keeps its earlier value. The stopped flag only
                    // counts for servers that use the web service.
                    if (!curServer.UseWebService)
                        ServerStopped = false;

                    if (ServerStopped)
                        serverError = MsgClass.Item(56, curServer.ServerName);
                    else
                    {
                        // For web-service servers the connection is checked first, and assembly
                        // versions only when the server answers; servers that do not use the web
                        // service skip both checks.
                        if (curServer.UseWebService)
                        {
                            bool ServerResponse = Helper.CheckBusinessConnection(curServer.UtilitiesServicePath);
                            if (ServerResponse)
                            {
                                if (!Helper.CheckAssemblyVersions(this, curServer.AdminServicePath))
                                    serverError = MsgClass.Item(402);
                            }
                            else
                                serverError = MsgClass.Item(48);
                        }
                    }
                }

                // Check site not empty
                string siteDescription = pgiDescription.Value.ToString();
                // The description is compared exactly and with case sensitivity against every
                // existing site, so Sales and sales are treated as different.
                if (string.IsNullOrEmpty(siteDescription))
                    siteError = MsgClass.Item(119);
                else
                {
                    DataTable DT = SiteList.Tables["SiteDetails"];
                    for (int Index = 0; Index < DT.Rows.Count; Index++)
                        if (String.Compare(siteDescription, DT.Rows[Index]["Site_Description"].ToString()) == 0)
                        {
                            siteError = MsgClass.Item(57);
                            break;
                        }
                }

                // A lock error is raised only when logins are prevented and the reason is empty. A
                // date that cannot be parsed throws, and the exception is rethrown below.
                if (bool.Parse(pgiPreventLogins.Value.ToString()) &&
                    string.IsNullOrEmpty(pgiLockedReason.Value.ToString()))
                    lockError = MsgClass.Item(54);

                if (DateTime.Parse(pgiStartDate.Value.ToString()) > DateTime.Parse(pgiEndDate.Value.ToString()))
                    dateError = MsgClass.Item(61);

                // An empty message clears an item's error mark, so earlier errors disappear once
                // they are corrected.
                SetPgItemErrorState(pgiAnalyticsServer, serverError, true);
                SetPgItemErrorState(pgiDescription, siteError, true);
                SetPgItemErrorState(pgiLockedReason, lockError, false);
                SetControlState();

                return string.IsNullOrEmpty(serverError) && string.IsNullOrEmpty(siteError) && string.IsNullOrEmpty(dateError);
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, methodName, ex.Message, logTime);
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, methodName, logTime);
            }
        }

        /// <summary>
        /// Checks the SQL and OLAP page. It requires the servers and login, a passed connection
        /// test for each server, and an integration server name with no backslash. Each database
        /// name must not be used by another site, and a new database must not already exist. Errors
        /// for the new or existing database are routed to whichever item matches the chosen source,
        /// and the other item is cleared. It also sets AnalysisServer, and returns true only when
        /// every field error is empty and both connection flags are true.
        /// </summary>
        private bool ValidateSqlPanel()
        {
            DateTime logTime = System.DateTime.Now;
            string methodName = "ValidateSqlPanel";
            if (LogClass.LogRequired)
                logTime = LogClass.WriteMethodStart(ClassName, methodName);

            try
            {
                string sqlServerError = string.Empty;
                string sqlLoginError = string.Empty;
                string sqlDbNameError = string.Empty;
                string sqlTestError = string.Empty;
                string olapServerError = string.Empty;

                string olapDbError = string.Empty;
                string olapTestError = string.Empty;
                string importDbError = string.Empty;
                string sqlExistingDbError = string.Empty;
                string olapExistingDbError = string.Empty;

                bool NtSecurity = ((int)pgiSQLAuthentication.Value == 1);
                string SqlServer = pgiSQLServer.Value.ToString();
                string SqlLogin = pgiSQLLogin.Value.ToString();
                string SqlPassword = pgiSQLPassword.Value.ToString();
                string SqlCollation = pgiSQLCollation.Value.ToString();
                string OlapServer = pgiOlapServer.Value.ToString();
                string BelmevelServer = pgiIntegrationServer.Value.ToString();

                bool UseExisting = bool.Parse(pgiSQLDatabaseSource.Value.ToString());
                string Database = (UseExisting) ? pgiSQLExistingDatabase.Value.ToString() : pgiSQLNewDatabase.Value.ToString();

                // The login is checked only when a server is given and SQL authentication is
                // chosen.
                if (string.IsNullOrEmpty(pgiSQLServer.Value.ToString()))
                    sqlServerError = MsgClass.Item(121);
                else if (!NtSecurity && string.IsNullOrEmpty(pgiSQLLogin.Value.ToString()))
                    sqlLoginError = MsgClass.Item(12);

                if (!SQLConnectionValid)
                    sqlTestError = MsgClass.Item(192);

                if (string.IsNullOrEmpty(OlapServer))
                    olapServerError = MsgClass.Item(123);

                if (!OLAPConnectionValid)
                    olapTestError = MsgClass.Item(204);

                // The integration server must be non-empty and contain no backslash, so HOST
                // passes while HOST\INSTANCE is rejected.
                if (string.IsNullOrEmpty(BelmevelServer))
                    importDbError = MsgClass.Item(200);
                else if (BelmevelServer.Contains("\\"))
                    importDbError = MsgClass.Item(201);

                if (string.IsNullOrEmpty(Database))
                    sqlDbNameError = MsgClass.Item(120);
                else
                {
                    // A non-empty result from CheckDatabaseInUse is placed in the message. The
                    // existence check runs only for a new database and only after a passed
                    // connection test.
                    string tmpError = CheckDatabaseInUse(Database, pgiSQLServer.Value.ToString());
                    if (!string.IsNullOrEmpty(tmpError))
                        sqlDbNameError = MsgClass.Item(60, pgiSQLServer.Value.ToString(), tmpError);
                    else if (!UseExisting && SQLConnectionValid && CheckDatabaseExists(Database))
                        sqlDbNameError = MsgClass.Item(17, pgiSQLServer.Value.ToString());
                }

                // The database error is built for whichever name was chosen, then moved to the
                // existing-database item when that source is selected.
                if (UseExisting)
                {
                    sqlExistingDbError = sqlDbNameError;
                    sqlDbNameError = string.Empty;
                }

                // UseExisting is reused: from here on it holds the OLAP source choice, and the
                // check at the end of the OLAP block depends on that.
                UseExisting = bool.Parse(pgiOLAPDatabaseSource.Value.ToString());
                string OLAPDatabase = (UseExisting) ? pgiOLAPExistingDatabase.Value.ToString() : pgiOLAPNewDatabase.Value.ToString();
                this.AnalysisServer = pgiOlapServer.Value.ToString();

                if (string.IsNullOrEmpty(OLAPDatabase))
                    olapDbError = MsgClass.Item(122);
                else
                {
                    // An OLAP database name containing a space is rejected, so SalesCube passes
                    // while Sales Cube does not.
                    if (OLAPDatabase.Contains(" "))
                        olapDbError = MsgClass.Item(86);
                    else
                    {
                        string tmpError = String.Empty;
                        // Another site that uses the same OLAP database on the same server, both
                        // compared exactly, makes the name in use, and that site's description
                        // goes into the message. A missing table skips the check.
                        DataTable DT = SiteList.Tables["SiteDetails"];
                        if (DT != null)
                            for (int Index = 0; Index < DT.Rows.Count; Index++)
                            {
                                DataRow DR = DT.Rows[Index];
                                if (String.Compare(OLAPDatabase, DR["Site_OLAPDatabase"].ToString()) == 0 &&
                                    String.Compare(AnalysisServer, DR["Site_OLAPServer"].ToString()) == 0)
                                {
                                    tmpError = DR["Site_Description"].ToString();
                                    break;
                                }
                            }

                        if (!string.IsNullOrEmpty(tmpError))
                            olapDbError = MsgClass.Item(60, pgiOlapServer.Value.ToString(), tmpError);
                        else if (!UseExisting && OLAPConnectionValid)
                        {
                            // Existence is checked against the already-loaded ValidOlapDatabases
                            // list, not by a new query, and only for a new database with a passed
                            // connection test.
                            bool DBExists = false;
                            DT = ValidOlapDatabases.Tables["OlapDatabases"];
                            if (DT != null)
                                for (int Index = 0; Index < DT.Rows.Count; Index++)
                                {
                                    DataRow DR = DT.Rows[Index];
                                    if (String.Compare(OLAPDatabase, DR["DatabaseName"].ToString()) == 0)
                                    {
                                        DBExists = true;
                                        break;
                                    }
                                }

                            if (DBExists)
                                olapDbError = MsgClass.Item(17, pgiOlapServer.Value.ToString());
                        }
                    }
                }

                if (UseExisting)
                {
                    olapExistingDbError = olapDbError;
                    olapDbError = string.Empty;
                }

                // Every item is set on each call, so marks left by an earlier validation are
                // always replaced.
                SetPgItemErrorState(pgiSQLServer, sqlServerError, true);
                SetPgItemErrorState(pgiSQLLogin, sqlLoginError, true);
                SetPgItemErrorState(pgiSQLTestConn, sqlTestError, true);
                SetPgItemErrorState(pgiOlapServer, olapServerError, true);
                SetPgItemErrorState(pgiIntegrationServer, importDbError, true);

                SetPgItemErrorState(pgiSQLNewDatabase, sqlDbNameError, true);
                SetPgItemErrorState(pgiSQLExistingDatabase, sqlExistingDbError, true);
                SetPgItemErrorState(pgiOLAPTestConn, olapTestError, true);
                SetPgItemErrorState(pgiOLAPNewDatabase, olapDbError, true);
                SetPgItemErrorState(pgiOLAPExistingDatabase, olapExistingDbError, true);

                SetControlState();

                // The two test errors are not in this sum, but the connection flags that produced
                // them are, so the result is the same.
                return string.IsNullOrEmpty(sqlServerError) && string.IsNullOrEmpty(sqlLoginError) &&
                            string.IsNullOrEmpty(olapServerError) && string.IsNullOrEmpty(importDbError) &&
                            string.IsNullOrEmpty(sqlDbNameError) && string.IsNullOrEmpty(sqlExistingDbError) &&
                            string.IsNullOrEmpty(olapDbError) && string.IsNullOrEmpty(olapExistingDbError) &&
                            SQLConnectionValid && OLAPConnectionValid;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, methodName, ex.Message, logTime);
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, methodName, logTime);
            }
        }

        /// <summary>
        /// Reads the companies chosen in CompanyControl and asks for each company database's
        /// collation, using Helper.SQLServerName and the CurrentUser credentials. The result is
        /// compared, ignoring case, with the site collation from the SQL page. All mismatches are
        /// gathered into one warning, and the method then returns false. With no selection it
        /// returns true.
        /// </summary>
        private bool ValidateCompanyPanel()
        {
            DateTime logTime = System.DateTime.Now;
            string methodName = "ValidateCompanyPanel";
            if (LogClass.LogRequired)
                logTime = LogClass.WriteMethodStart(ClassName, methodName);

            try
            {
                bool Result = true;

                string collation = pgiSQLCollation.Value.ToString();
                List<string> compList = new List<string>();

                SelectedCompanies = CompanyControl.GetSelectedCompanies();
                if (SelectedCompanies != null)
                {
                    string databaseCollation;

                    DataTable DT = SelectedCompanies.Tables["CompanyDetails"];
                    for (int Index = 0; Index < DT.Rows.Count; Index++)
                    {
                        DT.Rows[Index]["Code"].ToString();
                        string compName = DT.Rows[Index]["Name"].ToString();
                        string compDB = DT.Rows[Index]["Database"].ToString();
                        databaseCollation = ServerUtilityTasks.CheckSqlDatabaseCollation(Helper.SQLServerName, CurrentUser.UseNtSecurity, CurrentUser.LoginId,
                                                                                 CurrentUser.Password, compDB, collation, "");

                        // Any result from this check is not used; the comparison below runs on
                        // whatever text was returned.
                        Helper.CheckBusinessLayerError(databaseCollation, true, true, this, MsgClass.Item(469, compDB));
                        // For example, with site collation Latin1_General_CI_AS and database
                        // collation SQL_Latin1_General_CP1_CI_AS, the line Name -
                        // SQL_Latin1_General_CP1_CI_AS is added.
                        if (String.Compare(collation, databaseCollation, true) != 0)
                            compList.Add(compName + " - " + databaseCollation);
                    }
                }

                if (compList.Count > 0)
                {
                    // The warning is a header line, a blank line, the site collation line, another
                    // blank line, and then one line per mismatched company.
                    System.Text.StringBuilder collMsg = new System.Text.StringBuilder();
                    collMsg.AppendLine(MsgClass.Item(470));
                    collMsg.AppendLine();
                    collMsg.AppendLine(Helper.Translate("Site collation") + " - " + collation);
                    collMsg.AppendLine();

                    for (int Index = 0; Index < compList.Count; Index++)
                        collMsg.AppendLine(compList[Index]);

                    MsgClass.Display(this, MessageType.Warning, collMsg.ToString());
                    Result = false;
                }

                return Result;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, methodName, ex.Message, logTime);
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, methodName, logTime);
            }
        }

        #endregion
    }

}
