/*
 * Applies a master database update from the UI and shows each step as a row in a list view, with a
 * progress bar in the status bar. It can first create the master database and run its creation
 * script in parts. It then reads an XML script update list, sorts the scripts into immediate,
 * diagnostic and other lists, and runs, stores or both for each one. DoUpdate starts PerformUpdate
 * on a thread-pool thread and polls it from the UI thread, copying the shared progress fields into
 * the controls until it finishes. Worker code reaches the list view and task dialog only through
 * AddListItem, UpdateColumnValue and ContinueUpdate, which marshal onto the UI thread. DoUpdate
 * must run after Load, because Load creates the status bar object it writes to.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using BELMEVEL.Analytics.Classes;
using XtremeCommandBars;
using XtremeReportControl;
using XtremeSuiteControls;

namespace BELMEVEL.Analytics
{
    public partial class FormUpdate : Form
    {
        //Variables
        private ReportControlGlobalSettings myReportControl;
        /// <summary>
        /// The three global settings objects only carry the license values assigned in SetLicense,
        /// and they are kept in fields for the form's lifetime.
        /// </summary>
        private CommandBarsGlobalSettings myCommandBar;
        private SuiteControlsGlobalSettings mySuiteControls;

        /// <summary>
        /// This is the CommandBars status bar, assigned in FormUpdate_Load. DoUpdate writes
        /// progress text to its IdleText, so it is null until the form has loaded.
        /// </summary>
        protected XtremeCommandBars.StatusBar _StatusBar;

        /// <summary>
        /// This is the row most recently added by AddListItem. UpdateColumnValue always writes into
        /// this row, so status and error text land on the latest step. PerformUpdate resets it to
        /// null, so no column update may happen before a new row exists.
        /// </summary>
        private ListViewItem CurrentListItem;
        /// <summary>
        /// This is true while the worker runs. FormUpdate_FormClosing cancels any close while it is
        /// set.
        /// </summary>
        private bool inProgress;
        /// <summary>
        /// The connection and creation settings below come from the constructor. Worker methods
        /// read them directly, and PerformUpdate also copies them into the Helper master settings.
        /// </summary>
        private string lServerName;
        private bool lUseNtSecurity;
        private string lLoginId;
        private string lPassword;
        private string lDatabaseName;
        private string lCollation;
        private bool lCreate;
        /// <summary>
        /// This holds the update list as XML text, not a path, since PerformUpdate passes it to
        /// LoadXml. CreateDatabase replaces it with the master update list fetched from the app
        /// server.
        /// </summary>
        private string lUpdateFile;
        /// <summary>
        /// These three fields are set only in PerformUpdate's catch block. DoUpdate shows
        /// CreateError as a critical message when CreateFailed is set.
        /// </summary>
        private bool CreateFailed;
        private string CreateError;
        private string CreateTrace;
        /// <summary>
        /// Once any row exists this stays true. PerformUpdate's catch uses it so that marking the
        /// current row failed is not attempted before any row was added.
        /// </summary>
        private bool ListItemAdded;
        /// <summary>
        /// This is a per-script flag set by the CheckReturn methods when they find an error.
        /// UpdateScripts clears it before each item, while ScriptErrorOccurred stays set for the
        /// whole run and triggers DoUpdate's warning.
        /// </summary>
        private bool ScriptError;
        private bool ScriptErrorOccurred;
        /// <summary>
        /// PerformUpdate sets this to true up front. CreateDatabase sets it to false on entry and
        /// to true only as its last step, so it ends false only when a started creation throws.
        /// DoUpdate returns its value.
        /// </summary>
        private bool DatabaseCreated;
        /// <summary>
        /// UpdateSite records the user's answer in ContinueUpdate. UpdateSiteRequired is set when
        /// any immediate script targets something other than the master database. Together they
        /// decide whether site scripts run and whether the app server file is deleted.
        /// </summary>
        private bool UpdateSite;
        private bool UpdateSiteRequired;
        /// <summary>
        /// The worker writes these three progress values and DoUpdate's polling loop reads them
        /// into the status bar and progress bar.
        /// </summary>
        private string StatusBarMessage;
        private int StatusBarValue;
        private int StatusBarMax;
        /// <summary>
        /// These are indexes into a row's SubItems: 0 is the item text holding the description, 1
        /// the status and 2 the message. UpdateColumnValue changes text only for the status and
        /// error indexes.
        /// </summary>
        private const int COLUMN_MESSAGE = 0;
        private const int COLUMN_STATUS = 1;
        private const int COLUMN_ERROR = 2;

        private readonly string ClassName = "BELMEVEL.Analytics.FormUpdate";
        /// <summary>
        /// Each delegate type matches a method so that it can be passed to Invoke or BeginInvoke.
        /// This one matches AddListItem, the next PerformUpdate, then UpdateColumnValue, and the
        /// last ContinueUpdate.
        /// </summary>
        private delegate void SetProgressText(string Description, string Status, string Message);
        private delegate void AsyncExecuteScript();
        private delegate void UpdateMessageText(int ColumnNo, string Message);
        private delegate void UpdateProgress();

        private delegate void AskContinueUpdate();


        public FormUpdate(string ServerName, bool UseNt, string LoginId, string Password, string DatabaseName, string Collation, bool Create)
        {
            // SetLicense runs before InitializeComponent, so the license values are assigned
            // before the CommandBars and TaskDialog ActiveX controls are created.
            SetLicense();

            InitializeComponent();

            // The arguments are only stored here. Nothing connects or checks them until DoUpdate
            // starts the worker.
            lServerName = ServerName;
            lUseNtSecurity = UseNt;
            lLoginId = LoginId;
            lPassword = Password;
            lDatabaseName = DatabaseName;
            lCollation = Collation;
            lCreate = Create;
        }

        /// <summary>
        /// Translates the column headers and caption, hides the menu bar and applies the theme. It
        /// then builds a stretching text pane and a second pane that hosts the WinForms progress
        /// bar inside the status bar. Errors are logged and shown, not rethrown.
        /// </summary>
        private void FormUpdate_Load(object sender, EventArgs e)
        {
            var sMethodName = "FormUpdate_Load";
            var lStartTime = DateTime.Now;
            if (LogClass.LogRequired) lStartTime = LogClass.WriteMethodStart(ClassName, sMethodName);
            try
            {
                //Translate
                chExecuteTask.Text = Helper.Translate(chExecuteTask.Text);
                chExecuteStatus.Text = Helper.Translate(chExecuteStatus.Text);
                chExecuteMessage.Text = Helper.Translate(chExecuteMessage.Text);
                CommandBars.ActiveMenuBar.Visible = false;
                CommandBars.VisualTheme = Codejock.CommandBarStyle();

                //Progress bar in status bar
                _StatusBar = CommandBars.StatusBar;
                _StatusBar.Visible = true;
                // Pane ids 0 and 100 are used. The first pane stretches and shows IdleText, and
                // the second is fixed at 120 wide.
                var StatusBarPane1 = _StatusBar.AddPane(0);
                StatusBarPane1.Style = XTPStatusPaneStyle.SBPS_NOBORDERS | XTPStatusPaneStyle.SBPS_STRETCH;

                var StatusBarPane2 = _StatusBar.AddPane(100);
                // The pane is given the progress bar's window handle, so the bar is drawn inside
                // the status bar rather than at its designer position.
                StatusBarPane2.Handle = ProgressBar.Handle.ToInt32();
                StatusBarPane2.Width = 120;

                Text = Helper.Translate(Text);
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, lStartTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, sMethodName, lStartTime);
            }
        }

        private void FormUpdate_FormClosing(object sender, FormClosingEventArgs e)
        {
            var sMethodName = "FormUpdate_FormClosing";
            var lStartTime = DateTime.Now;
            if (LogClass.LogRequired) lStartTime = LogClass.WriteMethodStart(ClassName, sMethodName);
            try
            {
                // Closing is refused while the worker still uses the form's controls and fields.
                // PerformUpdate's catch also clears the flag, so a failed run does not lock the
                // window.
                if (inProgress) e.Cancel = true;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, lStartTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, sMethodName, lStartTime);
            }
        }

        /// <summary>
        /// Resizes the list view to fill the CommandBars client area whenever the control asks for
        /// border widths. For example, a client rect of 0,0,686,553 with a 24-pixel bar gives a
        /// list 686 wide and 553-0-24+5 = 534 high.
        /// </summary>
        private void CommandBars_GetClientBordersWidth(object sender, AxXtremeCommandBars._DCommandBarsEvents_GetClientBordersWidthEvent e)
        {
            const string sMethodName = "CommandBars_GetClientBordersWidth";
            var lStartTime = DateTime.Now;
            try
            {
                CommandBars.GetClientRect(out var Left, out var Top, out var Right, out var Bottom);

                //position list view
                lvExecute.Left = Left;
                lvExecute.Top = Top;
                lvExecute.Width = (Right - Left);
                lvExecute.Height = Bottom - Top - CommandBars.Height + 5;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, lStartTime);
                MsgClass.DisplayCritical(this, ex.Message);
			}
		}

        /// <summary>
        /// Runs the whole update and returns whether DatabaseCreated was set at the end. Worker
        /// exceptions are caught inside PerformUpdate and come back only as flags. Exceptions
        /// raised on the UI thread here are logged and rethrown, and the cursor is restored in
        /// every case.
        /// </summary>
        internal bool DoUpdate(string UpdateFile)
        {
            const string sMethodName = "DoUpdate";
            DateTime lStartTime = DateTime.Now;
			bool InitialDatabaseCreated = false;

			if (LogClass.LogRequired) 
                lStartTime = LogClass.WriteMethodStart(ClassName, sMethodName);
            
            try
            {
                // The wait cursor stays on until the finally block, which also covers a failed
                // run.
                Cursor = Cursors.WaitCursor;

                //Set variables
                lUpdateFile = UpdateFile;

                //Prepare the progress control
                lvExecute.Items.Clear();

                //Start the script process
                if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, sMethodName, "Calling perform update routine");
                // The flag is set before the worker starts, so a close request handled during the
                // first DoEvents pass is already refused.
                inProgress = true;
				AsyncExecuteScript performUpdateCaller = PerformUpdate;
				// BeginInvoke runs PerformUpdate on a thread-pool thread with no callback.
				// Completion is detected only by polling IsCompleted below.
				IAsyncResult performUpdateResult = performUpdateCaller.BeginInvoke(null, null);

				// The UI thread loops here instead of blocking. The worker calls Invoke for every
				// list or dialog change, and those calls can complete only while
				// Application.DoEvents pumps messages; a plain wait would leave both threads
				// stuck.
				while (!performUpdateResult.IsCompleted)
				{
					_StatusBar.IdleText = StatusBarMessage;

					//Refresh the progressbar
					ProgressBar.Maximum = StatusBarMax;
					ProgressBar.Value = StatusBarValue;
					ProgressBar.Refresh();

					//Refresh controls in status bar
					CommandBars.Refresh();

					Application.DoEvents();

					//Sleep so we aren't clock cycling
					performUpdateResult.AsyncWaitHandle.WaitOne(10, false);
				}

				inProgress = false;
				// Clearing IdleText removes the last progress text, such as the success message
				// that PerformUpdate leaves there.
				_StatusBar.IdleText = string.Empty;

				//Was the script processing successful
				if (CreateFailed)
				{
					MsgClass.DisplayCritical(this, CreateError);
				}
				if (ScriptErrorOccurred)
				{
					MsgClass.DisplayWarning(this, MsgClass.Item(Messages.MSG_2046_UPDATE_ERRORS_OCCURRED));
				}
				if (!CreateFailed && !ScriptErrorOccurred)
				{
					MsgClass.DisplayInformation(this, MsgClass.Item(Messages.MSG_1796_UPDATE_SUCCESSFUL));
				}

				if (DatabaseCreated)
					InitialDatabaseCreated = true;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, lStartTime);
                // A bare throw keeps the original stack trace for the caller.
                throw;
            }
            finally
            {
				//Change cursor
				Cursor = Cursors.Default;

				if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, sMethodName, lStartTime);
            }

			return InitialDatabaseCreated;
		}

        /// <summary>
        /// For each Type node it reads the Id, then for each child File node it reads Name,
        /// Description, Version, an optional TargetDatabase and the inner text. It adds each file
        /// to ItemList with the current AnalyticsRelease and the given list Version. A missing
        /// required attribute makes GetNamedItem return null, and the resulting exception is logged
        /// and rethrown.
        /// </summary>
        private void AddUpdateItems(UpdateItems ItemList, XmlNodeList TypeList, int Version)
        {
            var sMethodName = "AddUpdateItems";
            DateTime lStartTime = DateTime.Now;
            if (LogClass.LogRequired) lStartTime = LogClass.WriteMethodStart(ClassName, sMethodName);
            try
            {
                var lFileType = string.Empty;
                var lFileContents = string.Empty;
                var lFileName = string.Empty;
                var lFileDesc = string.Empty;
                var lFileVersion = string.Empty;
                var lTargetDb = string.Empty;

                foreach (XmlNode tn in TypeList)
                {
                    //Get the update type
                    lFileType = tn.Attributes.GetNamedItem("Id").Value;

                    //Get the files of this type
                    var ScriptNodes = tn.SelectNodes("File");

                    foreach (XmlNode sn in ScriptNodes)
                    {
                        lFileName = sn.Attributes.GetNamedItem("Name").Value;
                        lFileDesc = sn.Attributes.GetNamedItem("Description").Value;
                        lFileVersion = sn.Attributes.GetNamedItem("Version").Value;
                        // TargetDatabase is optional and becomes an empty string when absent. That
                        // value differs from the master target, so such scripts count as site
                        // scripts in PerformUpdate's check.
                        lTargetDb = (sn.Attributes.GetNamedItem("TargetDatabase") == null) ? string.Empty : sn.Attributes.GetNamedItem("TargetDatabase").Value;
                        lFileContents = sn.InnerText;

                        ItemList.Add(lFileType, lFileName, lFileDesc, lFileContents, Helper.AnalyticsRelease, Version, lTargetDb, lFileVersion);
                    }
                }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, lStartTime);
                throw;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, sMethodName, lStartTime);
            }
        }

        /// <summary>
        /// Treats fetched content as an error reply only if it contains both "BELMEVELAnalytics"
        /// and "ErrorMessage". It then parses the content as XML and puts the error in the current
        /// row's message column. ScriptError is set, and it throws only when ThrowError is true, so
        /// UpdateScripts can mark an item and go on.
        /// </summary>
        private void CheckReturnFile(string FileContent, bool ThrowError)
        {
            var sMethodName = "CheckReturnFile";
            DateTime lStartTime = DateTime.Now;
            if (LogClass.LogRequired) lStartTime = LogClass.WriteMethodStart(ClassName, sMethodName, ThrowError);
            try
            {
                if (!FileContent.Contains("BELMEVELAnalytics") || !FileContent.Contains("ErrorMessage"))
                    return;

                var xd = new XmlDocument();
                xd.LoadXml(FileContent);
                var ErrorMessage = xd.SelectSingleNode("//BELMEVELAnalytics/ErrorMessage").InnerText;

                //Check return for error
                if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, sMethodName, ErrorMessage);
                UpdateColumnValue(COLUMN_ERROR, ErrorMessage);
                ScriptError = true;
                if (ThrowError) throw new Exception(ErrorMessage);
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, lStartTime);
                throw;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, sMethodName, lStartTime);
            }
        }

        /// <summary>
        /// A return string counts as an error when it contains "ErrorTable". The text of
        /// //ErrorTable/ErrorMessage is written to the current row and sets ScriptError, and it
        /// throws only when ThrowError is true.
        /// </summary>
        private void CheckReturnString(string ScriptReturn, bool ThrowError)
        {
            var sMethodName = "CheckReturnString";
            var lStartTime = DateTime.Now;
            if (LogClass.LogRequired) lStartTime = LogClass.WriteMethodStart(ClassName, sMethodName, ThrowError);
            try
            {
                if (!ScriptReturn.Contains("ErrorTable"))
                    return;

                var xd = new XmlDocument();
                xd.LoadXml(ScriptReturn);
                var ErrorMessage = xd.SelectSingleNode("//ErrorTable/ErrorMessage").InnerText;
                UpdateColumnValue(COLUMN_ERROR, ErrorMessage);
                ScriptError = true;
                if (ThrowError) throw new Exception(ErrorMessage);
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, lStartTime);
                throw;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, sMethodName, lStartTime);
            }
        }

        /// <summary>
        /// This overload checks a DataSet reply for a table named ErrorTable and reads the
        /// ErrorMessage column of its first row. Otherwise it behaves like the string overload.
        /// </summary>
        private void CheckReturnString(DataSet ScriptReturn, bool ThrowError)
        {
            var sMethodName = "CheckReturnString";
            var lStartTime = DateTime.Now;
            if (LogClass.LogRequired) lStartTime = LogClass.WriteMethodStart(ClassName, sMethodName, ThrowError);
            try
            {
                var ErrorMessage = string.Empty;
                if (ScriptReturn.Tables["ErrorTable"] == null)
                    return;

                ErrorMessage = ScriptReturn.Tables["ErrorTable"].Rows[0]["ErrorMessage"].ToString();
                UpdateColumnValue(COLUMN_ERROR, ErrorMessage);
                ScriptError = true;
                if (ThrowError) throw new Exception(ErrorMessage);
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, lStartTime);
                throw;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, sMethodName, lStartTime);
            }
        }

        /// <summary>
        /// Creates the master database if it is missing, then fetches SAN_Create_Master.sql and
        /// runs it as separate batches split on a marker line. Each part's result is checked with
        /// ThrowError true, so any failure aborts the whole run through PerformUpdate's catch. On
        /// success it swaps lUpdateFile for the master update list that PerformUpdate then
        /// processes.
        /// </summary>
        private void CreateDatabase()
        {
            var sMethodName = "CreateDatabase";
            var lStartTime = DateTime.Now;
            if (LogClass.LogRequired) lStartTime = LogClass.WriteMethodStart(ClassName, sMethodName);
            try
            {
                var ScriptReturn = string.Empty;
                var SqlScript = string.Empty;
                DatabaseCreated = false;

                // This heading row has empty status and message text. Later rows carry the
                // per-step status.
                AddListItem(MsgClass.Item(Messages.MSG_1009_UPDATING_DATABASE), string.Empty, string.Empty);
                if (!DatabaseExists())
                {
                    //Create the database
                    if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, sMethodName, $"Creating Master database '{lDatabaseName}' on server '{lServerName}' using collation '{lCollation}'.");

                    // The creation row is marked complete only after CheckReturnString finds no
                    // ErrorTable in the reply.
                    AddListItem(MsgClass.Item(Messages.MSG_1782_CREATE_SQL_DATABASE, lDatabaseName), Helper.TransInProgress, string.Empty);
                    ScriptReturn = ServerUtilityTasks.CreateSqlDatabase(lServerName, lUseNtSecurity, lLoginId, lPassword, lDatabaseName, lCollation, "");
                    CheckReturnString(ScriptReturn, true);
                    UpdateColumnValue(COLUMN_STATUS, Helper.TransComplete);
                }

                //Run all sql scripts
                if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, sMethodName, "Running SQL scripts");

                AddListItem(MsgClass.Item(Messages.MSG_1803_RUN_SCRIPT, "Create_Master.sql", lDatabaseName), Helper.TransInProgress, string.Empty);
                SqlScript = Helper.GetAppServerFile("SF", "SAN_Create_Master.sql");
                // ThrowError is true here, so an error reply in place of the script stops creation
                // before any part runs.
                CheckReturnFile(SqlScript, true);
                if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, sMethodName, "Retreived SAN_Create_Master.sql");

                //The script is executed in parts
                var ScriptParts = SqlScript.Split(new[] { "--SANBreak" }, StringSplitOptions.RemoveEmptyEntries);
                // The literal "%1" is passed as an argument so the message keeps a placeholder.
                // The loop replaces it with the current part number, while the total part count is
                // already filled in.
                var ProgressMessage = MsgClass.Item(Messages.MSG_PROGRESS_CREATE_MASTER, "%1", ScriptParts.Length.ToString());
                // The progress range is set to the part count and the value restarts at 0.
                // DoUpdate's loop picks these up on its next pass.
                StatusBarMax = ScriptParts.Length;
                StatusBarValue = 0;
                if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, sMethodName, "Set scroll bar max length");

                var iCurrentPart = 1;
                foreach (var ScriptPart in ScriptParts)
                {
                    string PartDescription;
                    // The part's description is the text between the first "PRINT '" and the next
                    // single quote. For example, PRINT 'Creating tables' gives StartPos just after
                    // the opening quote and the description Creating tables. The description is
                    // used only in log messages.
                    if (ScriptPart.Contains("PRINT '"))
                    {
                        var StartPos = ScriptPart.IndexOf("PRINT '") + 7;
                        var EndPos = ScriptPart.IndexOf("'", StartPos);
                        PartDescription = ScriptPart.Substring(StartPos, EndPos - StartPos);
                    }
                    else
                    {
                        PartDescription = MsgClass.Item(Messages.MSG_EXECUTING_SCRIPT, string.Empty);
                    }

                    // The post-increment shows 1 for the first part, 2 for the second, and so on.
                    StatusBarMessage = ProgressMessage.Replace("%1", (iCurrentPart++).ToString());
                    if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, sMethodName, "Executing script: " + PartDescription);

                    ScriptReturn = ServerUtilityTasks.RunSqlScript(lServerName, lUseNtSecurity, lLoginId, lPassword, lDatabaseName, ScriptPart, true, "");
                    CheckReturnString(ScriptReturn, true);
                    // The value grows only after a part succeeds. It therefore trails the part
                    // being run by one and ends equal to StatusBarMax.
                    StatusBarValue++;
                    if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, sMethodName, "Finished executing script: " + PartDescription);
                }

                UpdateColumnValue(COLUMN_STATUS, Helper.TransComplete);
                if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, sMethodName, "Running SQL scripts complete");

                //Update list control
                AddListItem(MsgClass.Item(Messages.MSG_1030_DATABASE_CREATED), string.Empty, string.Empty);
                StatusBarMessage = string.Empty;

                // From here on, the update list passed to DoUpdate is replaced by the master list,
                // so a create run processes that list instead.
                lUpdateFile = Helper.GetAppServerFile("SF", "SAN_ScriptUpdateList_Master.xml");
                if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, sMethodName, "Retreived SAN_ScriptUpdateList_Master.xml");

				DatabaseCreated = true;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, lStartTime);
                throw;
            }
            finally
            {
				if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, sMethodName, lStartTime);
            }
        }

        private bool DatabaseExists()
        {
            var sMethodName = "DatabaseExists";
            var lStartTime = DateTime.Now;
            if (LogClass.LogRequired) lStartTime = LogClass.WriteMethodStart(ClassName, sMethodName);
            try
            {
                // The check result is compared with "TRUE" ignoring case, so "True" gives true and
                // any other text gives false.
                var Result = ServerUtilityTasks.CheckValidSqlDatabase(lServerName, lUseNtSecurity, lLoginId, lPassword, lDatabaseName, "");
                Helper.CheckBusinessLayerError(Result, true, true, this, MsgClass.Item(Messages.MSG_1402_MSTR_DATABASE_NOT_FOUND2, lDatabaseName));
                return string.Compare(Result, "TRUE", true) == 0;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, lStartTime);
                throw;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, sMethodName, lStartTime);
            }
        }

        /// <summary>
        /// Routes one script by its target. Master scripts run once against the master database.
        /// For any other target it loads every site and skips sites whose Site_Version differs from
        /// the latest site version. For the rest it checks the SQL Server version and runs the
        /// script on the site's SQL database or OLAP cube, throwing on the first error reply.
        /// </summary>
        private void ExecuteScript(string TargetDB, string Script, string ScriptSqlVersion)
        {
            var sMethodName = "ExecuteScript";
            var lStartTime = DateTime.Now;
            if (LogClass.LogRequired) lStartTime = LogClass.WriteMethodStart(ClassName, sMethodName, TargetDB);
            try
            {
                var ScriptReturn = string.Empty;
                // Any ScriptSqlVersion other than exactly "2008", including null or empty, keeps
                // the expected major version at 9. "2008" gives 10, and the value is used only to
                // gate OLAP scripts.
                var ExpectedSqlVersion = 9; //sql 2005
                if (string.Compare(ScriptSqlVersion, "2008") == 0) ExpectedSqlVersion = 10;

                if (string.Compare(TargetDB, Helper.TransMaster, true) == 0)
                {
                    ScriptReturn = ServerUtilityTasks.RunSqlScript(lServerName, lUseNtSecurity, lLoginId, lPassword, lDatabaseName, Script, true, "");
                    CheckReturnString(ScriptReturn, true);
                }
                else
                {
                    var Ds = Helper.MasterDbObj().Site.SelectAll();
                    // An ErrorTable in the site list stops the method before any site is touched.
                    if (Ds.Tables["ErrorTable"] != null) throw new Exception(Helper.GetBusinessLayerError(Ds));
                    var Dt = Ds.Tables["SiteDetails"];

                    //Initialise the columns
                    var StatusCode = string.Empty;
                    var StatusMessage = string.Empty;
                    var SqlServerVersion = string.Empty;
                    var LiveVersion = string.Empty;
                    var SqlUserId = string.Empty;
                    var SqlPassword = string.Empty;
                    var SqlDatabase = string.Empty;
                    var Site_OLAPServer = string.Empty;
                    var OLAPDatabase = string.Empty;
                    var UtilityWebService = string.Empty;
                    bool SqlNtSecurity;

                    //Source of all site and update information
                    var SiteVersion = Helper.GetLatestSiteVersion();

                    foreach (DataRow dr in Dt.Rows)
                    {
                        //Get connection details for the site
                        LiveVersion = dr["Site_Version"].ToString();

                        //If this is only specific to a later version; don't attempt it on older versions
                        if (LiveVersion != SiteVersion) continue;

                        SqlServerVersion = dr["Site_SQLServer"].ToString();
                        // bool.Parse accepts only "True" or "False", ignoring case and surrounding
                        // spaces. Any other stored value throws FormatException, which ends the
                        // loop.
                        SqlNtSecurity = bool.Parse(dr["Site_SQLUseNtSecurity"].ToString());
                        SqlUserId = dr["Site_SQLLoginId"].ToString();
                        SqlPassword = GlobalHelper.DecryptString(dr["Site_SQLPassword"].ToString());
                        SqlDatabase = dr["Site_SQLDatabase"].ToString();
                        Site_OLAPServer = dr["Site_OLAPServer"].ToString();
                        OLAPDatabase = dr["Site_OLAPDatabase"].ToString();
                        var sa = new AnalyticsServer(
                            dr["Server_MachineName"].ToString(),
                            dr["Server_Connection_Method"].ToString(),
                            dr["Server_AdminPort"].ToString(),
                            dr["Server_Port"].ToString(),
                            dr["Server_UseWebService"].ToString());

                        // The actual SQL Server major version comes back through the out
                        // parameter. The OLAP branch below compares it with ExpectedSqlVersion.
                        StatusCode = Helper.CheckSQLServerVersion(sa.UtilitiesServicePath, SqlServerVersion, SqlNtSecurity, SqlUserId, SqlPassword, out StatusMessage, out var ActualSqlVersion);
                        Helper.CheckBusinessLayerError(StatusCode, true, true, null, MsgClass.Item(Messages.MSG_1863_SQL_VERSION_UNKOWN));

                        // Because && binds tighter than ||, the connection check runs only for
                        // servers that use the web service. A server that fails it is skipped
                        // without an error.
                        if (!sa.UseWebService || sa.UseWebService && Helper.CheckBusinessConnection(sa.UtilitiesServicePath))
                        {
                            //Always run on SQL
                            if (string.Compare(TargetDB, Helper.TransAnalyticsSQL, true) == 0)
                                ScriptReturn = ServerUtilityTasks.RunSqlScript(SqlServerVersion, SqlNtSecurity, SqlUserId, SqlPassword, SqlDatabase, Script, true, sa.UtilitiesServicePath);

                            //Only run on cube if the proper version of sql
                            if (string.Compare(TargetDB, Helper.TransAnalyticsOLAP, true) == 0 && ExpectedSqlVersion == ActualSqlVersion)
                                ScriptReturn = ServerUtilityTasks.RunOlapScript(Site_OLAPServer, OLAPDatabase, Script, sa.UtilitiesServicePath);

                            //Check for failure
                            CheckReturnString(ScriptReturn, true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, lStartTime);
                throw;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, sMethodName, lStartTime);
            }
        }

        /// <summary>
        /// Turns an update list file name into a version number by removing ".xml" and
        /// "san_scriptupdatelist_" and parsing the rest. The caller lowercases the name first, so
        /// "SAN_ScriptUpdateList_412.xml" gives 412. Any name that leaves non-numeric text gives 0,
        /// because a failed TryParse sets the output to 0.
        /// </summary>
        private int GetFileVersion(string FileName)
        {
            var sMethodName = "GetFileVersion";
            DateTime lStartTime = DateTime.Now;
            if (LogClass.LogRequired) lStartTime = LogClass.WriteMethodStart(ClassName, sMethodName, FileName);
            try
            {
                var lVersion = FileName.Replace(".xml", "");
                lVersion = lVersion.Replace("san_scriptupdatelist_", "");
                var version = 0;
                int.TryParse(lVersion, out version);
                return version;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, lStartTime);
                throw;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, sMethodName, lStartTime);
            }
        }

        /// <summary>
        /// Assigns the ActiveX license values to the report, command bar and suite control global
        /// settings. It is called from the constructor before the controls are created, and any
        /// failure is logged and rethrown to the caller.
        /// </summary>
        private void SetLicense()
        {
            var sMethodName = "SetLicense";
            DateTime lStartTime = DateTime.Now;
            if (LogClass.LogRequired) lStartTime = LogClass.WriteMethodStart(ClassName, sMethodName);
            try
            {
                //Set up active X component
                myReportControl = new ReportControlGlobalSettingsClass();
                myReportControl.License = Codejock.Licenses.ReportControl();
                myCommandBar = new CommandBarsGlobalSettingsClass();
                myCommandBar.License = Codejock.Licenses.CommandBar();
                mySuiteControls = new SuiteControlsGlobalSettingsClass();
                mySuiteControls.License = Codejock.Licenses.SuiteControls();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, lStartTime);
                throw;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, sMethodName, lStartTime);
			}
        }

        /// <summary>
        /// Runs on the worker thread started by DoUpdate. It resets the run flags, optionally
        /// creates the database, points the Helper master settings at this database and processes
        /// the update list when it is one. Any exception is caught here, marks the current row
        /// failed and is stored in CreateFailed and CreateError; nothing is rethrown, so DoUpdate's
        /// polling loop always ends.
        /// </summary>
        private void PerformUpdate()
        {
            var sMethodName = "PerformUpdate";
            DateTime lStartTime = DateTime.Now;
            if (LogClass.LogRequired) lStartTime = LogClass.WriteMethodStart(ClassName, sMethodName);
            try
            {
                CurrentListItem = null;
                ScriptErrorOccurred = false;
                ScriptError = false;
                // DatabaseCreated starts true. It turns false only if a CreateDatabase run fails
                // after starting.
                DatabaseCreated = true;

                //Create the master database, if required
                if (lCreate) CreateDatabase();              

                //Prepare for the update
                Helper.MasterSqlServer = lServerName;
                Helper.MasterNtSecurity = lUseNtSecurity;
                Helper.MasterLoginId = lLoginId;
                Helper.MasterPassword = lPassword;
                Helper.MasterDatabase = lDatabaseName;
                // AnalyticsRelease is set before the lists are built, because AddUpdateItems
                // stamps every item with it.
                Helper.AnalyticsRelease = Helper.GetLatestSiteVersion();

                // The list is processed only if its text contains "AnalyticsScriptsUpdateList".
                // Otherwise only the release value is refreshed and no list steps appear.
                if (lUpdateFile.Contains("AnalyticsScriptsUpdateList"))
                {
                    if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, sMethodName, "Loading Scripts");
                    AddListItem(MsgClass.Item(Messages.MSG_1816_LOAD_SCRIPTS), string.Empty, string.Empty);
                    var xd = new XmlDocument();
                    xd.LoadXml(lUpdateFile);
                    if (Helper.SaveBuildAndBOInfo) Helper.SaveDebugFile(xd, "Update_AnalyticsScriptsUpdateList.xml", "");
                    var lImmediate = new UpdateItems();
                    var lDiagnostic = new UpdateItems();
                    var lOther = new UpdateItems();
                    var xd2 = new XmlDocument();

                    //Might have an old script update list file, determined by lack of the File nodes
                    if (xd.SelectSingleNode("AnalyticsScriptsUpdateList/File") == null)
                    {
                        // The three XPath queries split Type nodes by Id into Immediate,
                        // Diagnostic and everything else, so each Type goes to exactly one list.
                        AddUpdateItems(lImmediate, xd.SelectNodes("//AnalyticsScriptsUpdateList/Type[@Id='Immediate']"), 0);
                        AddUpdateItems(lDiagnostic, xd.SelectNodes("//AnalyticsScriptsUpdateList/Type[@Id='Diagnostic']"), 0);
                        AddUpdateItems(lOther, xd.SelectNodes("//AnalyticsScriptsUpdateList/Type[not (@Id='Diagnostic') and not (@Id='Immediate')]"), 0);
                    }
                    else
                    {  //Each File node holds an update list; its name gives the version of the scripts
                        // Each File node's inner text is itself an update list document. xd2 is
                        // reloaded for each one, and its version comes from the File's Name
                        // attribute through GetFileVersion.
                        foreach (XmlNode fn in xd.SelectNodes("AnalyticsScriptsUpdateList/File"))
                        {
                            var FileVersion = GetFileVersion(fn.Attributes.GetNamedItem("Name").Value.ToString().ToLower());
                            xd2.LoadXml(fn.InnerText);
                            AddUpdateItems(lImmediate, xd2.SelectNodes("//AnalyticsScriptsUpdateList/Type[@Id='Immediate']"), FileVersion);
                            AddUpdateItems(lDiagnostic, xd2.SelectNodes("//AnalyticsScriptsUpdateList/Type[@Id='Diagnostic']"), FileVersion);
                            AddUpdateItems(lOther, xd2.SelectNodes("//AnalyticsScriptsUpdateList/Type[not (@Id='Diagnostic') and not (@Id='Immediate')]"), FileVersion);
                        }
                    }

                    //Do we update the sites?
                    UpdateSite = UpdateSiteRequired = false;
                    // The first immediate item not aimed at the master database sets
                    // UpdateSiteRequired and asks the user once. The break keeps the dialog from
                    // being shown more than once.
                    for (var i = 0; i < lImmediate.Count; i++)
                    {
                        if (lImmediate[i].TargetDb != Helper.TransMaster)
                        {
                            UpdateSiteRequired = true;
                            ContinueUpdate();
                            break;
                        }
                    }

                    // Lists run in a fixed order: immediate, diagnostic, then other. An empty list
                    // is skipped, so it adds no heading row.
                    if (lImmediate.Count > 0) UpdateScripts(UpdateScriptType.Immediate, lImmediate);
                    if (lDiagnostic.Count > 0) UpdateScripts(UpdateScriptType.Diagnostic, lDiagnostic);
                    if (lOther.Count > 0) UpdateScripts(UpdateScriptType.Other, lOther);

                    //Delete app server file
                    if (!UpdateSiteRequired || UpdateSiteRequired && UpdateSite)
                    {
                        if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, sMethodName, "Deleting the app server update file");
                        AddListItem(MsgClass.Item(Messages.MSG_1802_DELETING_SERVER_FILE), string.Empty, string.Empty);
                        Helper.DeleteAppServerFile("DL", string.Empty);
                        UpdateColumnValue(COLUMN_STATUS, Helper.TransComplete);
                    }

                    if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, sMethodName, "Update complete");
                    AddListItem(MsgClass.Item(Messages.MSG_1796_UPDATE_SUCCESSFUL), string.Empty, string.Empty);
                    StatusBarMessage = MsgClass.Item(Messages.MSG_1796_UPDATE_SUCCESSFUL);
                }

                Helper.AnalyticsRelease = Helper.GetLatestSiteVersion();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, lStartTime);
                // ListItemAdded stops the failure status from being written when no row has been
                // added yet.
                if (ListItemAdded) UpdateColumnValue(COLUMN_STATUS, Helper.TransFailed);
                CreateFailed = true;
                CreateError = ex.Message;
                CreateTrace = ex.StackTrace;
                inProgress = false;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, sMethodName, lStartTime);
            }
        }

        /// <summary>
        /// Adds a heading row for the script type, then for each item fetches its content from the
        /// app server by file name. If the fetch returns an error, the item is marked failed and
        /// the loop goes on. Diagnostic scripts are stored through Diagnostic.Update. Immediate
        /// scripts are executed when they target the master database or the user agreed to site
        /// updates, and immediate and other scripts are saved through Script.Update. An exception
        /// from ExecuteScript is not caught here and ends the whole run.
        /// </summary>
        private void UpdateScripts(UpdateScriptType sType, UpdateItems ItemList)
        {
            var sMethodName = "UpdateScripts";
            var lStartTime = DateTime.Now;
            if (LogClass.LogRequired) lStartTime = LogClass.WriteMethodStart(ClassName, sMethodName, sType);
            try
            {
                var TargetDb = string.Empty;
                var SqlScript = string.Empty;
                var ScriptName = string.Empty;
                var ProgressMessage = string.Empty;
                var ScriptReturnType = string.Empty;
                var iCurrentItem = 1;
                StatusBarMessage = string.Empty;
                DataSet Ds;
                int itemCount;

                itemCount = ItemList.Count;

                switch (sType)
                {
                    case UpdateScriptType.Immediate:
                        AddListItem(MsgClass.Item(Messages.MSG_1816_PROGRESS_IMMEDIATE_UPDATE, lDatabaseName), Helper.TransInProgress, string.Empty);
                        // Each message keeps a "%1" placeholder that the loop replaces with the
                        // item number, while the item count is filled in now.
                        ProgressMessage = MsgClass.Item(Messages.MSG_1818_PROGRESS_IMMEDIATE, "%1", itemCount.ToString());
                        break;

                    case UpdateScriptType.Diagnostic:
                        AddListItem(MsgClass.Item(Messages.MSG_1817_PROGRESS_DIAGNOSTIC_UPDATE, lDatabaseName), Helper.TransInProgress, string.Empty);
                        ProgressMessage = MsgClass.Item(Messages.MSG_1821_PROGRESS_DIAGNOSTIC1, "%1", itemCount.ToString());
                        break;

                    case UpdateScriptType.Other:
                        AddListItem(MsgClass.Item(Messages.MSG_1029_UPDATE_DATABASE, lDatabaseName), Helper.TransInProgress, string.Empty);
                        ProgressMessage = MsgClass.Item(Messages.MSG_1033_PROGRESS_OTHER, "%1", itemCount.ToString());
                        break;
                }

                StatusBarMax = itemCount;
                StatusBarValue = 0;
                for (int i = 0; i < itemCount; i++)
                {
                    StatusBarMessage = ProgressMessage.Replace("%1", iCurrentItem.ToString());
                    iCurrentItem++;
                    // The flag is cleared per item, so only a fetch error for this item decides
                    // whether it is executed and stored.
                    ScriptError = false;
                    ScriptName = ItemList[i].ScriptName;
                    SqlScript = Helper.GetAppServerFile("SF", ItemList[i].FileName);
                    CheckReturnFile(SqlScript, false);

                    if (ScriptError)
                    {
                        UpdateColumnValue(COLUMN_STATUS, Helper.TransFailed);
                        // This sticky flag makes DoUpdate show the "errors occurred" warning after
                        // the run.
                        ScriptErrorOccurred = true;
                    }
                    else
                    {
                        //Some scripts could contain customer names; thus uploaded scripts will be uploaded by option; available in the admin menu:
                        if (sType == UpdateScriptType.Diagnostic)
                            Ds = Helper.MasterDbObj().Diagnostic.Update(-1, ItemList[i].Description, "SQLScript", ItemList[i].TargetDb, ScriptReturnType, true, SqlScript);
                        else
                        {
                           // An immediate site script is run only if the user chose to continue.
                           // Otherwise it is still saved below without being executed.
                           if (sType == UpdateScriptType.Immediate && (ItemList[i].TargetDb == Helper.TransMaster || UpdateSite))
                            {
                                ExecuteScript(ItemList[i].TargetDb, SqlScript, ItemList[i].SqlVersion);
                            }

                            //Save to SAN_Script table
                            Ds = Helper.MasterDbObj().Script.Update(0, ItemList[i].FileType, ScriptName, ItemList[i].Description, ItemList[i].SqlVersion, SqlScript, Helper.AnalyticsRelease, ItemList[i].Version);
                        }
                        // A save error goes to the row's message column without throwing.
                        // ScriptError is cleared right after, so a save error does not set
                        // ScriptErrorOccurred.
                        CheckReturnString(Ds, false);
                        ScriptError = false;
                    }
                    // Progress advances for every item, failed ones included, so the bar ends at
                    // the item count.
                    StatusBarValue++;
                }

                UpdateColumnValue(COLUMN_STATUS, Helper.TransComplete);
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, lStartTime);
                throw;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, sMethodName, lStartTime);
            }
        }

        /// <summary>
        /// When called from the worker, Invoke runs this method on the UI thread and blocks until
        /// it finishes. This works only while DoUpdate's loop pumps messages. The description is
        /// translated, but the status and message text are shown as given.
        /// </summary>
        private void AddListItem(string Description, string Status, string Message)
        {
            if (lvExecute.InvokeRequired)
            {
                SetProgressText oSetProgressText = AddListItem;
                lvExecute.Invoke(oSetProgressText, Description, Status, Message);
                return;
            }

            var li = lvExecute.Items.Add(Helper.Translate(Description));//map id to description
            li.SubItems.Add(Status);
            li.SubItems.Add(Message);

            // The new row becomes the target of later UpdateColumnValue calls and is scrolled into
            // view.
            CurrentListItem = li;
            CurrentListItem.EnsureVisible();
            ListItemAdded = true;

            lvExecute.Refresh();
        }

        /// <summary>
        /// Marshals to the UI thread like AddListItem, then sets the status or error text of
        /// CurrentListItem. Any other column number only refreshes the view. CurrentListItem must
        /// be set, so a row has to be added first in each run.
        /// </summary>
        private void UpdateColumnValue(int ColumnNo, string Status)
        {
            if (lvExecute.InvokeRequired)
            {
                UpdateMessageText oUpdateMessageText = UpdateColumnValue;
                lvExecute.Invoke(oUpdateMessageText, ColumnNo, Status);
                return;
            }

            switch (ColumnNo)
            {
                case COLUMN_STATUS:
                    CurrentListItem.SubItems[COLUMN_STATUS].Text = Status;
                    break;
                case COLUMN_ERROR:
                    CurrentListItem.SubItems[COLUMN_ERROR].Text = Status;
                    break;
            }

            CurrentListItem.EnsureVisible();
            lvExecute.Refresh();
        }

        /// <summary>
        /// Marshals to the UI thread, configures the task dialog with a site-update warning and two
        /// buttons with ids 101 and 102, and shows it modally. The worker waits inside Invoke until
        /// the user answers. UpdateSite becomes true only when the Continue button, id 101, is
        /// chosen.
        /// </summary>
        private void ContinueUpdate()
        {

            if (lvExecute.InvokeRequired)
            {
                AskContinueUpdate oUpdateMessageText = ContinueUpdate;
                lvExecute.Invoke(oUpdateMessageText, null);
                return;
            }

            axTaskDialog1.WindowTitle = ("BELMEVEL Analytics Update");
            axTaskDialog1.MainInstructionText = ("This update contains updates to Site databases");
            axTaskDialog1.ContentText = ("This update contains one or more updates to either the SQL or OLAP Site database.  The update could be applied to Tables, Stored Procedures, Views, Functions or OLAP database objects.\n\nAny customization done to standard objects affected by this update will be overwritten.");
            axTaskDialog1.FooterText = ("Site database updates are applied to all sites that have been created.\nMaster database updates are always applied.");
            axTaskDialog1.MainIcon = TaskDialogIcon.xtpTaskDialogIconWarning;
            axTaskDialog1.FooterIcon = TaskDialogIcon.xtpTaskDialogIconInformation;
            axTaskDialog1.AllowCancellation = false;


            //Add options
            axTaskDialog1.AddButton("Continue Update", 101);
            axTaskDialog1.AddButton("Cancel Update", 102);

            axTaskDialog1.DefaultButton = 2;
            axTaskDialog1.DialogWidth = 220;

            var iResult = axTaskDialog1.ShowDialog();
            // Any result other than 101 leaves UpdateSite false. Immediate site scripts are then
            // saved but not executed, and the app server file is kept.
            UpdateSite = iResult == 101;
        }
    }
}
