/*
 * Shows a startup window listing four load steps with a status column and progress bar, and runs
 * the environment load on a background delegate while the UI thread keeps pumping messages until
 * it finishes. LoadEnv runs the steps in a fixed order: permission flags from the current user, a
 * user-count call, Master database settings with validation and conversion scripts, then global
 * string translation. Each step reports through UpdateTickoverStatus, which marshals onto the UI
 * thread and copies the shared CurrentItem counter into the progress bar. Failures set
 * Helper.LoadFailed and, for exceptions, LoadError, which the Load handler shows before closing
 * the form.
 */
#region Using directives
using System;
using System.Xml;
using BELMEVEL.Analytics.Classes;
#endregion

namespace BELMEVEL.Analytics
{
    /// <summary>
    /// Initial spash screen and environment loading (or loading by demand)
    /// </summary>
    public class FormSplash : System.Windows.Forms.Form
    {
        /// <summary>
        /// Row indexes into lvSplash, matching the order in which FormSplash_Load adds the four
        /// task rows; UpdateTickoverStatus uses them as Items indexes, and SetMenuFlags passes a
        /// literal 0, the same row as MsgUser.
        /// </summary>
        private const int MsgUser = 0;
        private const int MsgCount = 1;
        private const int MsgMaster = 2;
        private const int MsgGlobal = 3;
        /// <summary>
        /// Designer container; Dispose only disposes it when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Passed as the class identifier to every LogClass call in this form.
        /// </summary>
        private string ClassName = "BELMEVEL.Analytics.FormSplash";
        /// <summary>
        /// Set only in LoadEnv's catch from the exception message; FormSplash_Load shows it only
        /// when Helper.LoadFailed is also true.
        /// </summary>
        private string LoadError;
        private string LoadTrace;
        /// <summary>
        /// Number of load steps started so far; each step increments it after its in-progress
        /// update, and UpdateTickoverStatus copies it into the progress bar value.
        /// </summary>
        private int CurrentItem;
        /// <summary>
        /// Program start time from the constructor, so the "Form load time" log measures from
        /// program start rather than from the Load event.
        /// </summary>
        private System.DateTime startTime;
        /// <summary>
        /// Error flag shared by CheckReturnFile and CheckReturnString; callers clear it before a
        /// check and read it afterwards.
        /// </summary>
        private bool ScriptError;

        #region Controls declarations.
        private System.Windows.Forms.Label lblTickover;
        private System.Windows.Forms.ListView lvSplash;
        private System.Windows.Forms.ColumnHeader chMessage;
        private System.Windows.Forms.ColumnHeader chStatus;
        private System.Windows.Forms.PictureBox pBoxSplash;
        private System.Windows.Forms.ProgressBar pBarSplash;

        #endregion

        /// <summary>
        /// Splash screen constructor
        /// </summary>
        /// <param name="StartTime">Start time of program</param>
        public FormSplash(DateTime StartTime)
        {
            InitializeComponent();
            // Kept in the field because FormSplash_Load declares a local of the same name for
            // method timing.
            startTime = StartTime;
        }

        /// <summary>
        /// Runs once when the form loads: builds the task rows, starts LoadEnv in the background,
        /// waits while pumping messages, reports any captured error and closes the form.
        /// </summary>
        private void FormSplash_Load(object sender, EventArgs e)
        {
            // This local shadows the startTime field; it only times this method for the log, and
            // WriteMethodStart's return replaces it when logging is on.
            var startTime = DateTime.Now;
            const string currentMethod = "FormSplash_Load";

            if (LogClass.LogRequired)
                startTime = LogClass.WriteMethodStart(this.ClassName, currentMethod);

            try
            {
                // The label and both error fields start empty so the later check only reports an
                // error LoadEnv records during this load.
                lblTickover.Text = this.LoadError = this.LoadTrace = string.Empty;
                CurrentItem = 0;
                this.pBarSplash.Value = 0;
                // The maximum is 6 whichever Action is set; the bar value itself comes from
                // CurrentItem, which the four steps raise to at most 4.
                this.pBarSplash.Maximum = Helper.Action == ActionType.All ? 6 : 6;

                // Column captions come from Helper's translated strings instead of the designer's
                // defaults.
                this.chMessage.Text = Helper.TransMessage;
                this.chStatus.Text = Helper.TransStatus;

                // Rows are added in step order: 0 for SetMenuFlags, 1 for ModifyUserCount, 2 for
                // GetMasterDBSettings, 3 for TranslateGlobalItems; reordering these calls would
                // send status text to the wrong row.
                this.AddListTask(MsgClass.Item(81));
                this.AddListTask(MsgClass.Item(79));
                this.AddListTask(MsgClass.Item(80));
                this.AddListTask(MsgClass.Item(82));

                // The form is shown and painted before the background work starts so the rows are
                // visible while the UI thread sits in the wait loop.
                this.Visible = true;
                this.Refresh();

                // Delegate BeginInvoke runs LoadEnv on a thread pool thread; no EndInvoke follows,
                // so LoadEnv itself must capture its exceptions into LoadError.
                var s = new LoadEnvironment(this.LoadEnv);

                // Start loading the environment asynchronously
                var iar = s.BeginInvoke(null, null); ;

                // Wait for operation to complete   
                while (!iar.IsCompleted)
                {
                    // Pumping messages here lets the worker's synchronous Invoke calls in
                    // UpdateTickoverStatus run on the UI thread; without it the worker would block
                    // inside Invoke and this loop would never see completion.
                    System.Windows.Forms.Application.DoEvents();
                    // Waits up to 10 ms for the completion signal before pumping messages again.
                    iar.AsyncWaitHandle.WaitOne(10, false);
                }

                // Steps that fail by returning false show their own message and leave LoadError
                // empty, so this only shows errors that arrived as exceptions.
                if (Helper.LoadFailed && !string.IsNullOrEmpty(this.LoadError))
                    MsgClass.DisplayCritical(this, this.LoadError);
                // The form closes on success and failure alike; the outcome stays in
                // Helper.LoadFailed.
                this.Close();

                // Uses the startTime field, so the logged figure is milliseconds since program
                // start.
                if (LogClass.LogRequired)
                    LogClass.WriteMethodMessage(ClassName, currentMethod, "Form load time: " + ((int)(DateTime.Now - this.startTime).TotalMilliseconds));
            }
            catch (Exception oException)
            {
                // Errors in the setup or wait loop itself are logged, shown and end the splash the
                // same way as a completed load.
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, currentMethod, oException.Message, startTime);

                MsgClass.DisplayCritical(this, oException.Message);
                this.Close();
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, currentMethod, startTime);
            }
        }

        /// <summary>
        /// Parameterless signature matching LoadEnv so it can be started with BeginInvoke.
        /// </summary>
        private delegate void LoadEnvironment();

        /// <summary>
        /// Adds one task row and selects it; called only from FormSplash_Load on the UI thread.
        /// </summary>
        private void AddListTask(string Message)
        {
            var startTime = DateTime.Now;
            const string currentMethod = "AddListTask";

            if (LogClass.LogRequired)
                startTime = LogClass.WriteMethodStart(this.ClassName, currentMethod, Message);

            try
            {
                var oListItem = this.lvSplash.Items.Add(Message);
                // The empty sub-item creates the status column cell that UpdateTickoverStatus
                // later writes through SubItems[1].
                oListItem.SubItems.Add(string.Empty);
                oListItem.Selected = true;
                this.lvSplash.Refresh();

            }
            catch (Exception oException)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, currentMethod, oException.Message, startTime);
                // Logged exceptions are rethrown so FormSplash_Load's handler displays them.
                throw oException;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, currentMethod, startTime);
            }
        }

        /// <summary>
        /// Called from GetMasterDBSettings once the Master database has validated and
        /// Helper.AnalyticsRelease is set; runs embedded resource scripts chosen by that release,
        /// then uploads the scripts listed in the app-server update list.
        /// </summary>
        private void CheckConvertMasterDatabase()
        {
            var startTime = DateTime.Now;
            const string currentMethod = "CheckConvertMasterDatabase";

            if (LogClass.LogRequired)
                startTime = LogClass.WriteMethodStart(this.ClassName, currentMethod);

            try
            {
                // Exit if the versions match
                if (Helper.AnalyticsRelease == Helper.LatestAnalyticsRelease)
                    return;

                // Holds Helper.AnalyticsRelease: "7.0" runs only the version insert, while any
                // other value, for example "6.5" or an empty string, runs all seventeen scripts of
                // the default branch.
                var latestRelease = Helper.AnalyticsRelease;

                switch (latestRelease)
                {
                    case "7.0":
                        {
                            // RunConversionScript rethrows any exception, so a failing script ends
                            // this method and the exception reaches GetMasterDBSettings.
                            this.RunConversionScript("Insert_sysaf_SiteVersion_70", Properties.Resources.Insert_sysaf_SiteVersion_70 );
                            break;
                        }
                    default:
                        {
                            // Run initial scripts to alter any tables in the Master database 
                            this.RunConversionScript("Create_sysaf_SourceFilters", Properties.Resources.Create_sysaf_SourceFilters);
                            this.RunConversionScript("Create_ServerMaster_Connection_Method", Properties.Resources.Create_ServerMaster_Connection_Method);
                            this.RunConversionScript("Update_sysaf_UserMaster", Properties.Resources.Update_sysaf_UserMaster);
                            this.RunConversionScript("Update_sysaf_SiteServersView", Properties.Resources.Update_sysaf_SiteServersView);
                            this.RunConversionScript("Update_sysaf_SiteCompaniesView", Properties.Resources.Update_sysaf_SiteCompaniesView);
                            this.RunConversionScript("Create_sysaf_SiteMaster_UpdateVersion", Properties.Resources.Create_sysaf_SiteMaster_UpdateVersion);
                            this.RunConversionScript("Create_sysaf_SourceFilters_Update", Properties.Resources.Create_sysaf_SourceFilters_Update);
                            this.RunConversionScript("Create_sysaf_SSISPackages_Delete", Properties.Resources.Create_sysaf_SSISPackages_Delete);
                            
                            this.RunConversionScript("Update_sysaf_CompanyMaster_Select", Properties.Resources.Update_sysaf_CompanyMaster_Select);
                            this.RunConversionScript("Update_sysaf_CompanyMaster_Update", Properties.Resources.Update_sysaf_CompanyMaster_Update);
                            this.RunConversionScript("Update_sysaf_ServerMaster_Select", Properties.Resources.Update_sysaf_ServerMaster_Select);
                            this.RunConversionScript("Update_sysaf_ServerMaster_Update", Properties.Resources.Update_sysaf_ServerMaster_Update);
                            this.RunConversionScript("Update_sysaf_SiteMaster_Select", Properties.Resources.Update_sysaf_SiteMaster_Select);
                            this.RunConversionScript("Update_sysaf_SiteCompanies_Select", Properties.Resources.Update_sysaf_SiteCompanies_Select);
                            this.RunConversionScript("Update_sysaf_UserMaster_Select", Properties.Resources.Update_sysaf_UserMaster_Select);
                            this.RunConversionScript("Update_sysaf_UserMaster_Update", Properties.Resources.Update_sysaf_UserMaster_Update);
                            this.RunConversionScript("Insert_sysaf_SiteVersion_70", Properties.Resources.Insert_sysaf_SiteVersion_70);
                            break;
                        }
                }

                if (LogClass.LogRequired)
                    LogClass.WriteMethodMessage(ClassName, currentMethod, $"Static scripts run against Master database: {Helper.MasterSqlServer}..{Helper.MasterDatabase}");

                // Update the Master database with the scripts for this release 
                var updateListContent = Helper.GetAppServerFile("SF", $@"SAN_ScriptUpdateList_Master.xml");

                // Loop locals reused across iterations; each File element overwrites them before
                // use.
                var scriptType = string.Empty;
                var content = string.Empty;
                var scriptName = string.Empty;
                var description = string.Empty;
                var scriptVersion = string.Empty;
                var tDatabase = string.Empty;

                var xmlUpdateScripts = new XmlDocument();
                // Invalid XML makes LoadXml throw, which is logged and rethrown up to
                // GetMasterDBSettings, where the Master row is marked failed.
                xmlUpdateScripts.LoadXml(updateListContent);

                // Each Type element's Id becomes the script type for all of its File children.
                var typeNodeList = xmlUpdateScripts.SelectNodes("//AnalyticsScriptsUpdateList/Type");
                var updateItems = new UpdateItems();

                foreach (XmlNode tNode in typeNodeList)
                {
                    scriptType = tNode.Attributes.GetNamedItem("Id").Value;
                    var fileList = tNode.SelectNodes("File");

                    foreach (XmlNode fl in fileList)
                    {
                        // Name, Description and Version must be present, since GetNamedItem
                        // returns null for a missing attribute and reading Value then throws;
                        // TargetDatabase alone is optional and falls back to an empty string.
                        scriptName = fl.Attributes.GetNamedItem("Name").Value;
                        description = fl.Attributes.GetNamedItem("Description").Value;
                        scriptVersion = fl.Attributes.GetNamedItem("Version").Value;

                        tDatabase = fl.Attributes.GetNamedItem("TargetDatabase") == null ? string.Empty : fl.Attributes.GetNamedItem("TargetDatabase").Value;
                        content = fl.InnerText;
                        // Each item is stored with the current AnalyticsRelease and the File
                        // element's inner text.
                        updateItems.Add(scriptType, scriptName, description, content, Helper.AnalyticsRelease, 0, tDatabase, scriptVersion);
                    }
                }

                var cnt = updateItems.Count;
                if (LogClass.LogRequired)
                    LogClass.WriteMethodMessage(ClassName, currentMethod, $"Updating {cnt} scripts to Master database");

                // Run and update the scripts 
                {
                    var fileContents = string.Empty;

                    for (var i = 0; i < cnt; i++)
                    {
                        // The script body is fetched again from the app server by the item's
                        // FileName and uploaded from there.
                        scriptName = updateItems[i].ScriptName;
                        // Get contents 
                        fileContents = Helper.GetAppServerFile("SF", updateItems[i].FileName);
                        // Cleared before every check so an earlier script's error does not skip
                        // this one.
                        this.ScriptError = false;
                        // With ThrowError false an error reply only sets ScriptError, so that
                        // script is skipped without an update and the loop moves to the next item.
                        this.CheckReturnFile(fileContents, false);
                        if (!this.ScriptError)
                        {
                            // Update the DB
                            var returnDataSet = Helper.MasterDbObj().Script.Update(0, updateItems[i].FileType, scriptName,
                                updateItems[i].Description, updateItems[i].SqlVersion, fileContents,
                                Helper.AnalyticsRelease, updateItems[i].Version);
                            // With ThrowError false an error table only sets ScriptError; it is
                            // read for the log and then cleared so the next script starts clean.
                            this.CheckReturnString(returnDataSet, false);
                            var updateFailed = this.ScriptError;
                            this.ScriptError = false;

                            // The log records success or failure per script; a failed update does
                            // not stop the loop.
                            if (LogClass.LogRequired)
                                LogClass.WriteMethodMessage(ClassName, currentMethod, updateFailed ? $"Failed to update script '{scriptName}' to Master database" : $"Updated script '{scriptName}' to Master database");
                        }
                    }
                }
            }
            catch (Exception oException)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, currentMethod, oException.Message, startTime);
                // Rethrown so GetMasterDBSettings marks the Master row failed and sets
                // Helper.LoadFailed.
                throw oException;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, currentMethod, startTime);
            }
        }

        /// <summary>
        /// Treats the text as an error reply only when it contains both "BELMEVELAnalytics" and
        /// "ErrorMessage"; it then parses it, logs the ErrorMessage text, sets ScriptError and
        /// throws with that text if ThrowError is true. Text lacking either substring passes
        /// unchanged. If both substrings appear but the text is not valid XML or lacks that node,
        /// the parse or lookup exception is rethrown whatever ThrowError says.
        /// </summary>
        private void CheckReturnFile(string FileContent, bool ThrowError = true)
        {
            var startTime = DateTime.Now;
            const string currentMethod = "CheckReturnFile";

            if (LogClass.LogRequired)
                startTime = LogClass.WriteMethodStart(this.ClassName, currentMethod, ThrowError);

            try
            {
                // Check to see if we got an ErrorMessage instead
                if (FileContent.Contains("BELMEVELAnalytics") && FileContent.Contains("ErrorMessage"))
                {
                    var xmlErrorMessages = new XmlDocument();
                    xmlErrorMessages.LoadXml(FileContent);
                    var result = xmlErrorMessages.SelectSingleNode("//BELMEVELAnalytics/ErrorMessage").InnerText;

                    if (LogClass.LogRequired)
                        LogClass.WriteMethodMessage(ClassName, currentMethod, result);

                    this.ScriptError = true;
                    if (ThrowError)
                        throw new Exception(result);
                }
            }
            catch (Exception oException)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, currentMethod, oException.Message, startTime);
                throw oException;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, currentMethod, startTime);
            }
        }

        /// <summary>
        /// Treats a DataSet holding a table named "ErrorTable" as a failure: reads ErrorMessage
        /// from its first row, sets ScriptError, and throws with that message when ThrowError is
        /// true. An ErrorTable with no rows makes Rows[0] throw, which is logged and rethrown.
        /// </summary>
        private void CheckReturnString(System.Data.DataSet ScriptReturn, bool ThrowError = true)
        {
            var startTime = DateTime.Now;
            const string currentMethod = "CheckReturnString";

            if (LogClass.LogRequired)
                startTime = LogClass.WriteMethodStart(this.ClassName, currentMethod, ThrowError);

            try
            {
                var errorMessage = string.Empty;

                // Check to see if we got an ErrorMessage instead
                if (ScriptReturn.Tables["ErrorTable"] != null)
                {
                    errorMessage = ScriptReturn.Tables["ErrorTable"].Rows[0]["ErrorMessage"].ToString();

                    this.ScriptError = true;
                    if (ThrowError)
                        throw new Exception(errorMessage);
                }
            }
            catch (Exception oException)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, currentMethod, oException.Message, startTime);
                throw oException;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, currentMethod, startTime);
            }
        }

        /// <summary>
        /// Runs one embedded script against the Master database using the connection values
        /// GetMasterDBSettings loaded, then passes the result to Helper.CheckBusinessLayerError
        /// with message 418 built from the latest release and the script name. Only exceptions are
        /// logged here.
        /// </summary>
        private void RunConversionScript(string ScriptName, string ScriptContent)
        {
            var startTime = DateTime.Now;
            const string currentMethod = "RunConversionScript";

            try
            {
                var serReturnDataSet = ServerUtilityTasks.RunSqlScript(Helper.MasterSqlServer, Helper.MasterNtSecurity, Helper.MasterLoginId, Helper.MasterPassword, Helper.MasterDatabase, ScriptContent, true);
                Helper.CheckBusinessLayerError(serReturnDataSet, true, true, this, MsgClass.Item(418, Helper.LatestAnalyticsRelease, ScriptName));
            }
            catch (Exception oException)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, currentMethod, oException.Message, startTime);
                throw oException;
            }
        }

        /// <summary>
        /// Runs on the worker thread started by FormSplash_Load. A step returning false sets
        /// Helper.LoadFailed and skips the remaining steps; step exceptions, which have already
        /// marked their row failed, are caught here and not rethrown, their message being left in
        /// LoadError for the UI thread.
        /// </summary>
        private void LoadEnv()
        {
            var startTime = DateTime.Now;
            const string currentMethod = "LoadEnv";

            if (LogClass.LogRequired)
                startTime = LogClass.WriteMethodStart(ClassName, currentMethod);

            try
            {
                // Help location is set before any step can fail, so it is available even after a
                // failed load.
                Helper.HelpPathName = Helper.BELMEVELBaseDir + @"\HTMLHELP\";
                Helper.HelpName = "_sanovr.htm";

                if (!this.SetMenuFlags())
                {
                    Helper.LoadFailed = true;
                    return;
                }

                // Has no return value; its failures reach the catch below as exceptions.
                this.ModifyUserCount();

                if (!this.GetMasterDBSettings())
                {
                    Helper.LoadFailed = true;
                    return;
                }

                // Reached only when both permission and Master settings checks pass.
                this.TranslateGlobalItems();
            }
            catch (Exception oException)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, currentMethod, oException.Message, startTime);

                this.LoadError = oException.Message;
                this.LoadTrace = oException.StackTrace;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, currentMethod, startTime);
            }
        }

        /// <summary>
        /// Sets Helper's Administrator, Setup and Viewer flags from CurrentUser, then requires a
        /// matching permission for the requested Action. Example: Action JobWizard for a user who
        /// is only a viewer leaves ShowSetup and ShowAdministrator false, so message 6 is shown and
        /// false returned. Action values other than the three cases pass without a check. On a
        /// false return row 0 keeps its in-progress status.
        /// </summary>
        internal bool SetMenuFlags()
        {
            var startTime = DateTime.Now;
            const string currentMethod = "SetMenuFlags";

            if (LogClass.LogRequired)
                startTime = LogClass.WriteMethodStart(this.ClassName, currentMethod);

            try
            {
                // Row 0 is the first row added, the same index as MsgUser.
                this.UpdateTickoverStatus(0, Helper.TransInProgress);
                this.CurrentItem++;

                Helper.ShowAdministrator = CurrentUser.UserIsSANAdmin;
                // Setup needs both the admin flag and the run-setup flag.
                Helper.ShowSetup = CurrentUser.UserIsSANAdmin && CurrentUser.UserCanRunSetup;
                Helper.ShowViewer = CurrentUser.UserIsSANViewer;

                switch (Helper.Action)
                {
                    case ActionType.All:
                        if (LogClass.LogRequired)
                            LogClass.WriteMethodMessage(ClassName, currentMethod, "All requested");

                        if (!Helper.ShowSetup && !Helper.ShowAdministrator && !Helper.ShowViewer)
                        {
                            // Runs on the worker thread and passes no owner window to
                            // DisplayCritical.
                            MsgClass.DisplayCritical(null, MsgClass.Item(6));
                            return false;
                        }
                        break;
                    case ActionType.JobWizard:
                        if (LogClass.LogRequired)
                            LogClass.WriteMethodMessage(ClassName, currentMethod, "Job wizard requested");

                        if (!Helper.ShowSetup && !Helper.ShowAdministrator)
                        {
                            MsgClass.DisplayCritical(null, MsgClass.Item(6));
                            return false;
                        }
                        break;
                    case ActionType.Viewer:
                        if (LogClass.LogRequired)
                            LogClass.WriteMethodMessage(ClassName, currentMethod, "Viewer requested");

                        if (!Helper.ShowViewer)
                        {
                            MsgClass.DisplayCritical(null, MsgClass.Item(6));
                            return false;
                        }
                        break;
                }

                this.UpdateTickoverStatus(0, Helper.TransComplete);

                return true;
            }
            catch (Exception oException)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, currentMethod, oException.Message, startTime);

                // Marks the row failed and sets LoadFailed before rethrowing into LoadEnv's catch.
                this.UpdateTickoverStatus(0, Helper.TransFailed);

                Helper.LoadFailed = true;

                throw oException;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, currentMethod, startTime);
            }
        }

        /// <summary>
        /// Reports row 1 while Helper.ModifyUserCount runs with the argument "A"; any exception
        /// marks the row failed, sets LoadFailed and is rethrown.
        /// </summary>
        private void ModifyUserCount()
        {
            var startTime = DateTime.Now;
            const string currentMethod = "ModifyUserCount";

            if (LogClass.LogRequired)
                startTime = LogClass.WriteMethodStart(this.ClassName, currentMethod);

            try
            {
                this.UpdateTickoverStatus(MsgCount, Helper.TransInProgress);
                this.CurrentItem++;
                Helper.ModifyUserCount("A");
                this.UpdateTickoverStatus(MsgCount, Helper.TransComplete);
            }
            catch (Exception oException)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, currentMethod, oException.Message, startTime);

                this.UpdateTickoverStatus(MsgCount, Helper.TransFailed);

                Helper.LoadFailed = true;

                throw oException;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, currentMethod, startTime);
            }
        }

        /// <summary>
        /// Reads, decrypts and validates the Master database connection settings, then brings the
        /// Master database up to date. Returns false only when the settings are missing or invalid
        /// and the user cannot go to initial setup; with setup rights and Action All it sets
        /// ShowInitialDBSetup and returns true. Row 2 is marked complete in both outcomes.
        /// </summary>
        private bool GetMasterDBSettings()
        {
            var startTime = DateTime.Now;
            const string currentMethod = "GetMasterDBSettings";

            if (LogClass.LogRequired)
                startTime = LogClass.WriteMethodStart(this.ClassName, currentMethod);

            try
            {
                var result = true;

                this.UpdateTickoverStatus(MsgMaster, Helper.TransInProgress);
                this.CurrentItem++;

                // Every Master value is reset first so no value from an earlier load survives a
                // missing or failed settings file.
                Helper.ShowInitialDBSetup = false;
                Helper.MasterDBSettingsFound = false;
                Helper.MasterSqlServer = string.Empty;
                Helper.MasterNtSecurity = true;
                Helper.MasterLoginId = string.Empty;
                Helper.MasterPassword = string.Empty;
                Helper.MasterDatabase = string.Empty;
                Helper.MasterCollation = string.Empty;

                var settingsResult = new XmlDocument();
                // The "DB" app-server file is either an error reply or a document whose root
                // element text is the encrypted settings.
                settingsResult.LoadXml(Helper.GetAppServerFile("DB", string.Empty));

                // The presence of an ErrorMessage node is what separates a failure reply from a
                // settings document.
                if (settingsResult.SelectSingleNode("//BELMEVELAnalytics/ErrorMessage") == null)
                {
                    if (LogClass.LogRequired)
                        LogClass.WriteMethodMessage(this.ClassName, currentMethod, "Master Settings file retrieved");

                    Helper.MasterDBSettingsFound = true;

                    var xmlDoc = new XmlDocument();
                    // The root element's whole inner text is decrypted and parsed as a separate
                    // MasterDbDetails document.
                    xmlDoc.LoadXml(GlobalHelper.DecryptXMLString(settingsResult.DocumentElement.InnerText));
                    Helper.MasterSqlServer = Helper.GetXMLNodeValue(xmlDoc.SelectSingleNode("//MasterDbDetails/ServerDetails/ServerName"), "ServerName", false, string.Empty);
                    Helper.MasterNtSecurity = Helper.GetXMLNodeValue(xmlDoc.SelectSingleNode("//MasterDbDetails/ServerDetails/WindowsAuthentication"), "WindowsAuthentication", false, true);
                    Helper.MasterLoginId = Helper.GetXMLNodeValue(xmlDoc.SelectSingleNode("//MasterDbDetails/ServerDetails/LoginId"), "LoginId", false, string.Empty);
                    Helper.MasterPassword = Helper.GetXMLNodeValue(xmlDoc.SelectSingleNode("//MasterDbDetails/ServerDetails/Password"), "Password", false, string.Empty);
                    Helper.MasterDatabase = Helper.GetXMLNodeValue(xmlDoc.SelectSingleNode("//MasterDbDetails/DatabaseDetails/DatabaseName"), "DatabaseName", false, string.Empty);
                    Helper.MasterCollation = Helper.GetXMLNodeValue(xmlDoc.SelectSingleNode("//MasterDbDetails/DatabaseDetails/Collation"), "Collation", false, string.Empty);

                    if (LogClass.LogRequired)
                    {
                        LogClass.WriteMethodMessage(this.ClassName, currentMethod, "Master DB - SQL Server : " + Helper.MasterSqlServer);
                        LogClass.WriteMethodMessage(this.ClassName, currentMethod, "Master DB - Use NT Security : " + Helper.MasterNtSecurity);
                        LogClass.WriteMethodMessage(this.ClassName, currentMethod, "Master DB - Login ID : " + Helper.MasterLoginId);
                        // The password is logged only as asterisks of the same length, for example
                        // an 8-character password as "********".
                        LogClass.WriteMethodMessage(this.ClassName, currentMethod, "Master DB - Password : " + "".PadRight(Helper.MasterPassword.Length, '*'));
                        LogClass.WriteMethodMessage(this.ClassName, currentMethod, "Master DB - Database name : " + Helper.MasterDatabase);
                        LogClass.WriteMethodMessage(this.ClassName, currentMethod, "Master DB - Collation : " + Helper.MasterCollation);
                    }

                    // With Windows authentication the login and password are cleared after
                    // logging, so the log shows stored values while the connection calls use none.
                    if (Helper.MasterNtSecurity)
                        Helper.MasterLoginId = Helper.MasterPassword = string.Empty;

                    var validResult = ServerUtilityTasks.CheckValidSqlDatabase(Helper.MasterSqlServer, Helper.MasterNtSecurity, Helper.MasterLoginId, Helper.MasterPassword, Helper.MasterDatabase);
                    // The check returns a string; only "true" in any letter case counts as valid,
                    // and any other text is handled as an invalid database.
                    if (string.Compare(validResult, "true", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // Must be set before CheckConvertMasterDatabase, which compares and
                        // switches on this value.
                        Helper.AnalyticsRelease = Helper.GetLatestSiteVersion();

                        this.CheckConvertMasterDatabase();

                    }
                    else
                    {
                        // The same setup-or-fail choice is made below when no settings file
                        // exists, with message 7 there in place of message 8.
                        if (Helper.ShowSetup && Helper.Action == ActionType.All)
                            Helper.ShowInitialDBSetup = true;
                        else
                        {
                            MsgClass.DisplayCritical(null, MsgClass.Item(8));
                            result = false;
                        }
                    }
                }
                else
                {
                    if (LogClass.LogRequired)
                        LogClass.WriteMethodMessage(this.ClassName, currentMethod, settingsResult.SelectSingleNode("//BELMEVELAnalytics/ErrorMessage").InnerText);

                    if (Helper.ShowSetup && Helper.Action == ActionType.All)
                        Helper.ShowInitialDBSetup = true;
                    else
                    {
                        MsgClass.DisplayCritical(null, MsgClass.Item(7));
                        result = false;
                    }
                }

                // Reached on both true and false results, so row 2 shows complete even when the
                // load stops here.
                this.UpdateTickoverStatus(MsgMaster, Helper.TransComplete);

                return result;
            }
            catch (Exception oException)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(this.ClassName, currentMethod, oException.Message, startTime);

                this.UpdateTickoverStatus(MsgMaster, Helper.TransFailed);

                Helper.LoadFailed = true;

                throw oException;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, currentMethod, startTime);
            }
        }

        /// <summary>
        /// Reports row 3 while five shared captions are translated into Helper fields; an exception
        /// marks the row failed, sets LoadFailed and is rethrown.
        /// </summary>
        internal void TranslateGlobalItems()
        {
            var startTime = DateTime.Now;
            const string currentMethod = "TranslateGlobalItems";

            if (LogClass.LogRequired)
                startTime = LogClass.WriteMethodStart(this.ClassName, currentMethod);

            try
            {
                this.UpdateTickoverStatus(MsgGlobal, Helper.TransInProgress);
                this.CurrentItem++;

                Helper.TransYes = Helper.Translate("Yes");
                Helper.TransNo = Helper.Translate("No");

                Helper.TransMaster = Helper.Translate("Master Database");
                Helper.TransAnalyticsSQL = Helper.Translate("Analytics SQL Database");
                Helper.TransAnalyticsOLAP = Helper.Translate("Analytics OLAP Database");

                this.UpdateTickoverStatus(MsgGlobal, Helper.TransComplete);
            }
            catch (Exception oException)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, currentMethod, oException.Message, startTime);

                this.UpdateTickoverStatus(MsgGlobal, Helper.TransFailed);

                Helper.LoadFailed = true;

                throw oException;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, currentMethod, startTime);
            }
        }

        #region Locking thread append methods.
        private delegate void UpdateMessage(string Message);
        /// <summary>
        /// Signature matching UpdateTickoverStatus so it can re-call itself through Invoke.
        /// </summary>
        private delegate void UpdateStatus(int ListItem, string Status);

        /// <summary>
        /// Called from the worker thread; when InvokeRequired it re-runs itself on the UI thread
        /// with a synchronous Invoke, which blocks the worker until FormSplash_Load's DoEvents loop
        /// handles it. ListItem must be 0 to 3 once the rows exist.
        /// </summary>
        private void UpdateTickoverStatus(int ListItem, string Status)
        {
            if (this.lvSplash.InvokeRequired)
            {
                var inv = new UpdateStatus(this.UpdateTickoverStatus);
                this.lvSplash.Invoke(inv, ListItem, Status);
                return;
            }

            // With no rows the status write is skipped, but the progress bar is still updated.
            if (this.lvSplash.Items.Count != 0)
            {
                var oListItem = this.lvSplash.Items[ListItem];
                oListItem.SubItems[1].Text = Status;
            }

            // Example: after ModifyUserCount raises CurrentItem to 2, its complete update sets the
            // bar to 2; the value stays within the maximum of 6.
            this.pBarSplash.Value = this.CurrentItem;
            this.pBarSplash.Refresh();
            this.lvSplash.Refresh();
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>Clean up any resources being used.</summary>
        protected override void Dispose(bool disposing)
        {
            // Only managed components are released when disposing is true; the base class handles
            // the rest.
            if (disposing)
            {
                if (this.components != null)
                    this.components.Dispose();
            }

            base.Dispose(disposing);
        }


        /// <summary>
        /// Designer layout: a fixed, centred dialog without control box, with the banner docked
        /// left, the list and progress bar beside it, and the Load event wired to FormSplash_Load.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSplash));
            this.lblTickover = new System.Windows.Forms.Label();
            this.lvSplash = new System.Windows.Forms.ListView();
            this.chMessage = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.chStatus = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.pBarSplash = new System.Windows.Forms.ProgressBar();
            this.pBoxSplash = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pBoxSplash)).BeginInit();
            this.SuspendLayout();
            // 
            // lblTickover
            // 
            this.lblTickover.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTickover.Location = new System.Drawing.Point(12, 30);
            this.lblTickover.Name = "lblTickover";
            this.lblTickover.Size = new System.Drawing.Size(394, 23);
            this.lblTickover.TabIndex = 0;
            // 
            // lvSplash
            // 
            this.lvSplash.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lvSplash.BackColor = System.Drawing.SystemColors.Window;
            this.lvSplash.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chMessage,
            this.chStatus});
            this.lvSplash.FullRowSelect = true;
            this.lvSplash.GridLines = true;
            this.lvSplash.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvSplash.Location = new System.Drawing.Point(132, 14);
            this.lvSplash.Margin = new System.Windows.Forms.Padding(5);
            this.lvSplash.MultiSelect = false;
            this.lvSplash.Name = "lvSplash";
            this.lvSplash.Scrollable = false;
            this.lvSplash.Size = new System.Drawing.Size(383, 172);
            this.lvSplash.TabIndex = 1;
            this.lvSplash.UseCompatibleStateImageBehavior = false;
            this.lvSplash.View = System.Windows.Forms.View.Details;
            // 
            // chMessage
            // 
            this.chMessage.Text = "Message";
            this.chMessage.Width = 304;
            // 
            // chStatus
            // 
            this.chStatus.Text = "Status";
            this.chStatus.Width = 100;
            // 
            // pBarSplash
            // 
            this.pBarSplash.Location = new System.Drawing.Point(132, 196);
            this.pBarSplash.Name = "pBarSplash";
            this.pBarSplash.Size = new System.Drawing.Size(383, 23);
            this.pBarSplash.TabIndex = 3;
            // 
            // pBoxSplash
            // 
            this.pBoxSplash.Dock = System.Windows.Forms.DockStyle.Left;
            this.pBoxSplash.Image = BELMEVEL.Analytics.Properties.Resources.WizardBanner;
            this.pBoxSplash.Location = new System.Drawing.Point(0, 0);
            this.pBoxSplash.Name = "pBoxSplash";
            this.pBoxSplash.Size = new System.Drawing.Size(124, 231);
            this.pBoxSplash.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pBoxSplash.TabIndex = 2;
            this.pBoxSplash.TabStop = false;
            // 
            // FormSplash
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(529, 231);
            this.ControlBox = false;
            this.Controls.Add(this.pBarSplash);
            this.Controls.Add(this.pBoxSplash);
            this.Controls.Add(this.lvSplash);
            this.Controls.Add(this.lblTickover);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSplash";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "BELMEVEL Analytics";
            this.Load += new System.EventHandler(this.FormSplash_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pBoxSplash)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
