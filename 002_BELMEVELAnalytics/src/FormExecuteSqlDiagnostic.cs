/*
 * Lists target databases in a checkable report grid and runs a supplied SQL script against each
 * database the user checks. The targets are either the single master database or one row per row
 * of the site table read through the master database object. On load the form translates its
 * captions, builds a one-button command bar and a database-selection column layout, and fills the
 * grid. Checking rows recounts the checked items, and that count enables the Execute button.
 * Execute copies the connection details of the checked rows, rebuilds the grid as a
 * Task/Status/Message progress list, and runs the script loop on a worker thread while the UI
 * thread pumps messages; the worker writes progress through Invoke-marshalled helpers, and the
 * inProgress flag stops the form closing during the run.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;

using BELMEVEL.Analytics.Classes;

#region CodeJock using directives
using XtremeReportControl;
using XtremeCommandBars;
#endregion

namespace BELMEVEL.Analytics
{
    public class FormExecuteSqlDiagnostic : System.Windows.Forms.Form
    {
        /// <summary>
        /// Column indexes of the database-selection layout; they must match both the AddColumn
        /// calls in SetupReportControl and the order of the values passed to Codejock.AddRecord in
        /// SetupForm, because ExecuteScripts reads connection details back by these indexes.
        /// </summary>
        private const int COLUMN_CHECK = 0;
        private const int COLUMN_DATABASENAME = 1;
        private const int COLUMN_SITENAME = 2;
        private const int COLUMN_SERVERNAME = 3;
        private const int COLUMN_USENTSECURITY = 4;
        private const int COLUMN_LOGINID = 5;
        private const int COLUMN_PASSWORD = 6;
        private const int COLUMN_WEBSERVICE = 7;

        /// <summary>
        /// Column indexes of the progress layout; AddListItem adds its three items in this order,
        /// and ExecuteScript's UpdateColumnValue calls with column 1 target COLUMN_STATUS.
        /// </summary>
        private const int COLUMN_TASK = 0;
        private const int COLUMN_STATUS = 1;
        private const int COLUMN_MESSAGE = 2;

        /// <summary>
        /// Command id given to the Execute button in SetupCommandBars and matched in
        /// CommandBars_Execute and CommandBars_UpdateEvent.
        /// </summary>
        private const int BTN_EXECUTE = 104;

        /// <summary>
        /// Global settings objects that carry the control licenses and resource images; they are
        /// created in SetLicense and used again by SetVisualOptions.
        /// </summary>
        private ReportControlGlobalSettings myReportControl;
        private CommandBarsGlobalSettings myCommandBar;

        /// <summary>
        /// Reference to the Execute button returned by Codejock.AddButton.
        /// </summary>
        private CommandBarControl btnScriptExecute;

        /// <summary>
        /// Number of checked non-group rows, recomputed on every item check; the Execute button is
        /// enabled only while it is above zero, and it is reset to zero once execution starts.
        /// </summary>
        private int CheckedItemCount;

        /// <summary>
        /// Set and cleared by the worker thread in ExecuteScript and read on the UI thread by
        /// FormClosing to cancel the close.
        /// </summary>
        bool inProgress;
        /// <summary>
        /// Failure flag and message written by the worker thread's catch block and read by
        /// ExecuteScripts after the worker finishes.
        /// </summary>
        bool CreateFailed;
        /// <summary>
        /// Becomes true once a progress row exists, so the worker's catch block knows
        /// CurrentListItem can be marked as failed.
        /// </summary>
        bool ListItemAdded;

        string SelectedType;
        string SelectedScript;
        /// <summary>
        /// Translated status words, filled by TranslateForm during Load; ExecuteScript writes
        /// TransComplete into each finished row.
        /// </summary>
        string TransInProgress = string.Empty;
        string TransComplete = string.Empty;
        string TransFailed = string.Empty;
        string TransBypassed = string.Empty;

        string CreateError = string.Empty;
        string CreateTrace = string.Empty;

        /// <summary>
        /// Class identifier passed to every LogClass call in this form.
        /// </summary>
        private string ClassName = "BELMEVEL.Analytics.FormExecuteSqlDiagnostic";

        /// <summary>
        /// Site data read in SetupForm; SiteTable is the "SiteDetails" table of that data set.
        /// </summary>
        DataSet dsSites;
        DataTable SiteTable;
        /// <summary>
        /// Most recent row added by AddListItem; the worker updates its Status column after each
        /// database and on failure.
        /// </summary>
        ReportRecord CurrentListItem;
        /// <summary>
        /// Built on the UI thread in ExecuteScripts before the worker starts, then only read by the
        /// worker, so the worker never reads grid rows.
        /// </summary>
        List<DatabaseList> SelectedDatabases;

        #region " Delegates "		
        /// <summary>
        /// AsyncExecuteScript lets ExecuteScript run through BeginInvoke; the other two match the
        /// signatures of AddListItem and UpdateColumnValue so those methods can re-invoke
        /// themselves on the UI thread.
        /// </summary>
        private delegate void AsyncExecuteScript();
        private delegate ReportRecord SetProgressText(ReportRecord ParentRecord, string Description, string Status, string Message, bool Populate);
        private delegate void UpdateMessageText(ReportRecord aRecord, int ColumnNo, string Message);
        #endregion

        #region "private enumerators"
        /// <summary>
        /// Selects which column layout SetupReportControl builds: database selection or execution
        /// progress.
        /// </summary>
        private enum eDisplayType
        {
            database,
            execute
        }
        #endregion

        #region "inner classes"
	    /// <summary>
	    /// Connection details copied from one checked grid row, handed to
	    /// ServerUtilityTasks.RunSqlScript by the worker.
	    /// </summary>
	    private class DatabaseList
	    {
		    internal string ServerName;
		    internal bool UseNtSecurity;
		    internal string LoginId;
		    internal string Password;
		    internal string DatabaseName;
            internal string WebServicePath;

            internal DatabaseList(string serverName, bool useNtSecurity, string loginId,
                string password, string databaseName, string webServicePath)
		    {
			    ServerName = serverName;
			    UseNtSecurity = useNtSecurity;
			    LoginId = loginId;
			    Password = password;
			    DatabaseName = databaseName;
                WebServicePath = webServicePath;
		    }
	    }
        #endregion

        #region " constructors and destructors"

        /// <summary>
        /// Type is compared case-insensitively with "master" in SetupForm to pick the target list;
        /// Script is the SQL text run against every selected database. Licenses are set before
        /// InitializeComponent, so the global settings objects exist before the controls are
        /// created.
        /// </summary>
        public FormExecuteSqlDiagnostic(string Type, string Script)
        {
            if (Helper.RunEnvironment)
            {
                SetLicense();
            }
            InitializeComponent();
            SelectedType = Type;
            SelectedScript = Script;
        }
        #endregion

        #region " Events "
        /// <summary>
        /// Any exception during translation or setup is logged, shown as a critical message, and
        /// closes the form.
        /// </summary>
        private void FormExecuteSqlDiagnostic_Load(object sender, System.EventArgs e)
        {
            //set up class specific logging variables
            DateTime EntryTime = DateTime.Now;
            string thisMethodName = "FormExecuteSqlDiagnostic_Load";
            if (LogClass.LogRequired)
                EntryTime = LogClass.WriteMethodStart(ClassName, thisMethodName);

            try
            {
                // The wait cursor covers the database read in SetupForm; the finally block
                // restores it on both success and failure.
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                TranslateForm();
                SetupForm();
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, thisMethodName, Ex.Message, EntryTime);

                MsgClass.DisplayCritical(this, Ex.Message);
                Close();
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, thisMethodName, EntryTime);

                this.Cursor = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// Escape requests a close; FormClosing still cancels it while a run is in progress.
        /// </summary>
        private void FormExecuteSqlDiagnostic_KeyDown(object sender, KeyEventArgs e)
        {
            //set up class specific logging variables
            DateTime EntryTime = DateTime.Now;
            string thisMethodName = "FormExecuteSqlDiagnostic_KeyDown";

            try
            {
                if (e.KeyCode == Keys.Escape)
                    Close();
            }
            catch (Exception Ex)
            {
                if (LogClass.ServerLogRequired)
                    LogClass.WriteMethodException(ClassName, thisMethodName, Ex.Message, EntryTime);

                MsgClass.DisplayCritical(this.ParentForm, Ex.Message);
            }
        }

        /// <summary>
        /// While the worker is running, every close request is cancelled, so the form cannot be
        /// torn down under the worker's Invoke calls.
        /// </summary>
        private void FormExecuteSqlDiagnostic_FormClosing(object sender, FormClosingEventArgs e)
        {
            //set up class specific logging variables
            DateTime EntryTime = DateTime.Now;
            string thisMethodName = "FormExecuteSqlDiagnostic_FormClosing";
            if (LogClass.LogRequired)
                EntryTime = LogClass.WriteMethodStart(ClassName, thisMethodName);

            try
            {
                if (inProgress)
                {
                    e.Cancel = true;
                    return;
                }
            }
            catch (Exception Ex)
            {
                if (LogClass.ServerLogRequired)
                    LogClass.WriteMethodException(ClassName, thisMethodName, Ex.Message, EntryTime);

                MsgClass.DisplayCritical(this.ParentForm, Ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, thisMethodName, EntryTime);
            }
        }

        /// <summary>
        /// Recounts every row instead of adjusting by the event, so the count stays right whatever
        /// order checks arrive in; for example, with three rows checked and one then unchecked, the
        /// loop finds two and Execute stays enabled.
        /// </summary>
        private void repExecute_ItemCheck(object sender, AxXtremeReportControl._DReportControlEvents_ItemCheckEvent e)
        {
            //set up class specific logging variables
            DateTime EntryTime = DateTime.Now;
            string thisMethodName = "repExecute_ItemCheck";
            if (LogClass.ServerLogRequired)
                EntryTime = LogClass.WriteMethodStart(ClassName, thisMethodName);

            try
            {
                CheckedItemCount = 0;

                foreach (ReportRow row in repExecute.Rows)
                {
                    // Group rows have no record of their own, so only data rows are checked;
                    // column 0 is COLUMN_CHECK, which holds the checkbox.
                    if (!row.GroupRow)
                    {
                        if (((ReportRecordItem)(((ReportRecord)row.Record)[0])).Checked)
                            CheckedItemCount++;
                    }
                }
            }
            catch (Exception Ex)
            {
                if (LogClass.ServerLogRequired)
                    LogClass.WriteMethodException(ClassName, thisMethodName, Ex.Message, EntryTime);

                MsgClass.DisplayCritical(this.ParentForm, Ex.Message);
            }
            finally
            {
                if (LogClass.ServerLogRequired)
                    LogClass.WriteMethodEnd(ClassName, thisMethodName, EntryTime);
            }
        }
        #endregion

        #region " Command Bar Events "
        /// <summary>
        /// Routes command bar clicks by control id; exceptions thrown out of ExecuteScripts end up
        /// here and are shown to the user.
        /// </summary>
        private void CommandBars_Execute(object sender, AxXtremeCommandBars._DCommandBarsEvents_ExecuteEvent e)
        {
            //set up class specific logging variables
            DateTime EntryTime = DateTime.Now;
            string thisMethodName = "CommandBars_Execute";

            try
            {
                int Id = e.control.Id;

                switch (Id)
                {
                    case BTN_EXECUTE:
                        ExecuteScripts();
                        break;
                }
            }
            catch (Exception Ex)
            {
                if (LogClass.ServerLogRequired)
                    LogClass.WriteMethodException(ClassName, thisMethodName, Ex.Message, EntryTime);

                MsgClass.DisplayCritical(this.ParentForm, Ex.Message);
            }
        }

        /// <summary>
        /// Sizes the grid to fill the client area below the command bar. For example, a client
        /// rectangle of (0, 0, 536, 492) with a bar height of 30 places the grid at left 0 and top
        /// 30, with width 536 and height 462.
        /// </summary>
        private void CommandBars_GetClientBordersWidth(object sender, AxXtremeCommandBars._DCommandBarsEvents_GetClientBordersWidthEvent e)
        {
            //set up class specific logging variables
            DateTime EntryTime = DateTime.Now;
            string thisMethodName = "CommandBars_GetClientBordersWidth";

            try
            {
                int cl; int ct; int cr; int cb;
                CommandBars.GetClientRect(out cl, out ct, out cr, out cb);

                repExecute.Left = cl;
                repExecute.Top = ct + CommandBars.Height;
                repExecute.Width = cr - cl;
                repExecute.Height = cb - ct - CommandBars.Height;
            }
            catch (Exception Ex)
            {
                if (LogClass.ServerLogRequired)
                    LogClass.WriteMethodException(ClassName, thisMethodName, Ex.Message, EntryTime);

                MsgClass.DisplayCritical(this.ParentForm, Ex.Message);
            }
        }

        /// <summary>
        /// Called by the command bar to refresh control state; Execute is enabled only while at
        /// least one row is checked, so it becomes disabled once ExecuteScripts resets the count.
        /// </summary>
        private void CommandBars_UpdateEvent(object sender, AxXtremeCommandBars._DCommandBarsEvents_UpdateEvent e)
        {
            //set up class specific logging variables
            DateTime EntryTime = DateTime.Now;
            string thisMethodName = "CommandBars_UpdateEvent";

            try
            {
                int Id = e.control.Id;

                switch (Id)
                {
                    case BTN_EXECUTE:
                        e.control.Enabled = (CheckedItemCount > 0);
                        break;
                }
            }
            catch (Exception Ex)
            {
                if (LogClass.ServerLogRequired)
                    LogClass.WriteMethodException(ClassName, thisMethodName, Ex.Message, EntryTime);

                MsgClass.DisplayCritical(this.ParentForm, Ex.Message);
            }
        }

        #endregion

        #region " private functions "
        /// <summary>
        /// Runs on the UI thread: it gathers the checked targets, switches the grid to the progress
        /// layout, starts ExecuteScript asynchronously and waits while keeping the dialog
        /// responsive, then reports any failure.
        /// </summary>
        private void ExecuteScripts()
        {
            //set up class specific logging variables
            DateTime EntryTime = DateTime.Now;
            string thisMethodName = "ExecuteScripts";
            if (LogClass.LogRequired)
                EntryTime = LogClass.WriteMethodStart(ClassName, thisMethodName);

            try
            {
                // The targets are collected before the grid is cleared, because the next steps
                // delete the rows they come from.
                SelectedDatabases = new List<DatabaseList>();
                foreach (ReportRow row in repExecute.Rows)
                {
                    if (!row.GroupRow)
                    {
                        if (((ReportRecordItem)(((ReportRecord)row.Record)[0])).Checked)
                        {
                            string databaseName = ((ReportRecordItem)(((ReportRecord)row.Record)[COLUMN_DATABASENAME])).Value.ToString();
                            string serverName = ((ReportRecordItem)(((ReportRecord)row.Record)[COLUMN_SERVERNAME])).Value.ToString();
                            string loginId = ((ReportRecordItem)(((ReportRecord)row.Record)[COLUMN_LOGINID])).Value.ToString();
                            string password = ((ReportRecordItem)(((ReportRecord)row.Record)[COLUMN_PASSWORD])).Value.ToString();
                            // bool.Parse accepts only "True" or "False" (case-insensitive), which
                            // is what ToString gives for the bool stored in SetupForm; any other
                            // text throws FormatException and aborts the run before it starts.
                            bool useNtSecurity = bool.Parse(((ReportRecordItem)(((ReportRecord)row.Record)[COLUMN_USENTSECURITY])).Value.ToString());
                            string webServicePath = ((ReportRecordItem)(((ReportRecord)row.Record)[COLUMN_WEBSERVICE])).Value.ToString();

                            SelectedDatabases.Add(new DatabaseList(serverName, useNtSecurity, loginId,
                                password, databaseName, webServicePath));
                        }
                    }
                }

                // Reset because the progress rows have no checkboxes, so the Execute button must
                // be disabled from here on.
                CheckedItemCount = 0;
                // Records are cleared before the layout switch; SetupReportControl replaces only
                // the columns.
                repExecute.Records.DeleteAll();
                repExecute.Populate();
                SetupReportControl(eDisplayType.execute);
                // BeginInvoke on the delegate runs ExecuteScript on a thread pool thread and
                // returns at once.
                AsyncExecuteScript ProcessCaller = new AsyncExecuteScript(ExecuteScript);
                IAsyncResult AsyncCall = ProcessCaller.BeginInvoke(null, null);

                // The worker updates the grid through Control.Invoke, which waits for the UI
                // thread; pumping messages with DoEvents lets those calls run, whereas a plain
                // blocking wait would leave the worker stuck. The 200 ms wait caps polling at
                // about five times a second.
                while (!AsyncCall.IsCompleted)
                {
                    // Re-paint this dialog to keep the progress messages refreshed
                    Application.DoEvents();
                    this.Refresh();
                    AsyncCall.AsyncWaitHandle.WaitOne(200, false);
                }

                // The worker only records the error, so the message box is shown here, on the UI
                // thread, after the worker has finished.
                if (CreateFailed)
                    MsgClass.DisplayCritical(this, CreateError);
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, thisMethodName, Ex.Message, EntryTime);

                // Rethrown to CommandBars_Execute, whose catch block shows it.
                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, thisMethodName, EntryTime);
            }
        }
        /// <summary>
        /// Runs on the worker thread. It adds a start row, then for each selected database adds a
        /// row, runs the script through ServerUtilityTasks.RunSqlScript, checks the returned string
        /// and marks that row complete. A final row closes the list. The first exception stops the
        /// loop, so the remaining databases are not run, and the catch block records the failure
        /// for ExecuteScripts.
        /// </summary>
        private void ExecuteScript()
        {
            //set up class specific logging variables
            DateTime EntryTime = DateTime.Now;
            string thisMethodName = "ExecuteScript";
            if (LogClass.LogRequired)
                EntryTime = LogClass.WriteMethodStart(ClassName, thisMethodName);

            try
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodMessage(ClassName, thisMethodName, MsgClass.Item(356));
                AddListItem(null, MsgClass.Item(356), string.Empty, string.Empty, true);
                // Closing is blocked only from here on, after the first progress row exists.
                inProgress = true;
                ListItemAdded = true;

                string returnValue;
                foreach (DatabaseList DB in SelectedDatabases)
                {
                    AddListItem(null, MsgClass.Item(357, new string[] { DB.DatabaseName, DB.ServerName }), string.Empty, string.Empty, true);
                    returnValue = ServerUtilityTasks.RunSqlScript(DB.ServerName, DB.UseNtSecurity,
                         DB.LoginId, DB.Password, DB.DatabaseName, SelectedScript, false, DB.WebServicePath);

                    // The string from RunSqlScript is passed to the shared business-layer error
                    // check, with MsgClass item 358 as its caption.
                    Helper.CheckBusinessLayerError(returnValue, true, true, this, MsgClass.Item(358));

                    // CurrentListItem is the row just added for this database, and column 1 is its
                    // Status column.
                    UpdateColumnValue(CurrentListItem, 1, TransComplete);
                }
                AddListItem(null, MsgClass.Item(359), string.Empty, string.Empty, true);
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, thisMethodName, Ex.Message, EntryTime);

                // Marks the row that was running when the failure happened, which is the last row
                // AddListItem added.
                if (ListItemAdded)
                    UpdateColumnValue(CurrentListItem, 1, Helper.TransFailed);

                CreateFailed = true;
                CreateError = Ex.Message;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, thisMethodName, EntryTime);
                // Cleared in finally so the form can be closed after both success and failure.
                inProgress = false;
            }
        }
        /// <summary>
        /// Creates the global settings objects for the report control and the command bars and
        /// assigns their licenses.
        /// </summary>
        private void SetLicense()
        {
            //set up class specific logging variables
            DateTime EntryTime = DateTime.Now;
            string thisMethodName = "SetLicense";
            if (LogClass.ServerLogRequired)
                EntryTime = LogClass.WriteMethodStart(ClassName, thisMethodName);

            try
            {//report control
                myReportControl = new ReportControlGlobalSettingsClass();
                myReportControl.License = Codejock.Licenses.ReportControl();

                //commandbars
                myCommandBar = new CommandBarsGlobalSettingsClass();
                myCommandBar.License = Codejock.Licenses.CommandBar();
            }
            catch (Exception Ex)
            {
                if (LogClass.ServerLogRequired)
                    LogClass.WriteMethodException(ClassName, thisMethodName, Ex.Message, EntryTime);

                throw Ex;
            }
            finally
            {
                if (LogClass.ServerLogRequired)
                    LogClass.WriteMethodEnd(ClassName, thisMethodName, EntryTime);
            }
        }
        /// <summary>
        /// Hides the menu bar, applies the icon set and theme, and adds one fixed, stretched
        /// toolbar holding the single Execute button.
        /// </summary>
        private void SetupCommandBars()
        {
            //set up class specific logging variables
            DateTime EntryTime = DateTime.Now;
            string thisMethodName = "SetupCommandBars";
            if (LogClass.LogRequired)
                EntryTime = LogClass.WriteMethodStart(ClassName, thisMethodName);

            try
            {
                CommandBars.ActiveMenuBar.Visible = false;
                CommandBars.Icons = ImageManager.Icons;
                CommandBars.Options.SetIconSize(false, 16, 16);
                CommandBars.Options.ShowContextMenuAccelerators = true;

                CommandBars.VisualTheme = Codejock.CommandBarStyle();

                CommandBar commandBar;
                commandBar = CommandBars.Add("Standard", XTPBarPosition.xtpBarTop);
                commandBar.Closeable = false;
                commandBar.EnableDocking(XTPToolBarFlags.xtpFlagStretched);
                commandBar.ShowGripper = false;
                commandBar.DefaultButtonStyle = XTPButtonStyle.xtpButtonIconAndCaption;

                btnScriptExecute = Codejock.AddButton(commandBar.Controls, XTPControlType.xtpControlButton, BTN_EXECUTE, "Execute", true, "Execute the SQL Script against the selected databases");
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, thisMethodName, Ex.Message, EntryTime);

                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, thisMethodName, EntryTime);
            }
        }
        /// <summary>
        /// Resets the run state, builds the command bar and the database-selection columns, applies
        /// visual options, then adds one checkable row per target before populating the grid.
        /// </summary>
        private void SetupForm()
        {
            //set up class specific logging variables
            DateTime EntryTime = DateTime.Now;
            string thisMethodName = "SetupForm";
            if (LogClass.LogRequired)
                EntryTime = LogClass.WriteMethodStart(ClassName, thisMethodName);

            try
            {
              // Columns must exist before records are added, because AddRecord places each value
              // by index.
              CheckedItemCount = 0;
              inProgress = false;
              SetupCommandBars();
                SetupReportControl(eDisplayType.database);

                SetVisualOptions();

                ReportRecord newRecord;
                // Case-insensitive, so "Master" and "MASTER" also select the master-only list.
                if (string.Compare(SelectedType, "master", true) == 0)
                {
                    // The single master row leaves the site name and web service path empty; the
                    // value order follows the COLUMN_ constants from COLUMN_CHECK to
                    // COLUMN_WEBSERVICE.
                    newRecord = Codejock.AddRecord(repExecute, new object[] {
                        string.Empty,
                        Helper.MasterDatabase,
                        string.Empty,
                        Helper.MasterSqlServer,
                        Helper.MasterNtSecurity,
                        Helper.MasterLoginId,
                        Helper.MasterPassword, string.Empty});

                    ((ReportRecordItem)(newRecord[COLUMN_CHECK])).HasCheckbox = true;
                }
                else
                {
                    // Any other type lists each row of the site table read through the master
                    // database object.
                    dsSites = Helper.MasterDbObj().Site.SelectAll();
                    // A non-empty result from the business-layer error check means the site read
                    // failed, and the form is asked to close.
                    if (!string.IsNullOrEmpty(Helper.CheckBusinessLayerError(dsSites, true, false, this, MsgClass.Item(160))))
                        Close();

                    SiteTable = dsSites.Tables["SiteDetails"];
                    foreach (DataRow dr in SiteTable.Rows)
                    {
                        string databaseName = string.Empty;
                        string sitedesc = string.Empty;
                        string serverName = string.Empty;
                        string loginId = string.Empty;
                        string password = string.Empty;
                        bool useNtSecurity = false;

                        databaseName = dr["Site_SQLDatabase"].ToString();
                        sitedesc = dr["Site_Description"].ToString();
                        serverName = dr["Site_SQLServer"].ToString();
                        // bool.Parse needs the column text to be "True" or "False"; any other
                        // value throws and the Load handler closes the form.
                        useNtSecurity = bool.Parse(dr["Site_SQLUseNtSecurity"].ToString());

                        // Built from the site row's server columns; its UtilitiesServicePath fills
                        // the hidden web service column that RunSqlScript later receives.
                        AnalyticsServer aServer = new AnalyticsServer(dr["Server_MachineName"].ToString(),
                            dr["Server_Connection_Method"].ToString(),
                            dr["Server_AdminPort"].ToString(),
                            dr["Server_Port"].ToString(),
                            dr["Server_UseWebService"].ToString());

                        //must differentiate between NT security and SQL security
                        if (!useNtSecurity)
                        {
                            loginId = dr["Site_SQLLoginId"].ToString();
                            string encryptedPassword = dr["Site_SQLPassword"].ToString();
                            // An empty stored password stays empty; only a non-empty value is
                            // passed to DecryptString.
                            if (!string.IsNullOrEmpty(encryptedPassword))
                                password = GlobalHelper.DecryptString(encryptedPassword);
                        }

                        newRecord = Codejock.AddRecord(repExecute, new object[] {
                            string.Empty,
                            databaseName, 
                            sitedesc,
                        serverName,
                        useNtSecurity,
                        loginId,
                        password,
                        aServer.UtilitiesServicePath});
                        ((ReportRecordItem)(newRecord[COLUMN_CHECK])).HasCheckbox = true;

                    }
                }
                // Rows added through AddRecord appear only after Populate.
                repExecute.Populate();
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, thisMethodName, Ex.Message, EntryTime);

                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, thisMethodName, EntryTime);
            }
        }
        /// <summary>
        /// Deletes all columns and adds the layout for the given display type; it does not touch
        /// records, so ExecuteScripts clears them first.
        /// </summary>
        private void SetupReportControl(eDisplayType SetupDisplayType)
        {
            //set up class specific logging variables
            DateTime EntryTime = DateTime.Now;
            string thisMethodName = "SetupReportControl";
            if (LogClass.LogRequired)
                EntryTime = LogClass.WriteMethodStart(ClassName, thisMethodName, SetupDisplayType.ToString());

            try
            {
                repExecute.Columns.DeleteAll();
                repExecute.PaintManager.NoItemsText = Helper.Translate("There are no databases to show");
                repExecute.PaintManager.ColumnStyle = Codejock.ColumnStyle();

                switch (SetupDisplayType)
                {
                    case eDisplayType.database:
                        // The last four database columns are added with zero width and false
                        // flags; they carry connection details that ExecuteScripts reads back by
                        // index.
                        Codejock.AddColumn(repExecute, COLUMN_CHECK, string.Empty, 20, true, false, true, false, true);
                        Codejock.AddColumn(repExecute, COLUMN_DATABASENAME, "Database Name", 200, true, false, true, false, true);
                        Codejock.AddColumn(repExecute, COLUMN_SITENAME, "Site Name", 200, true, false, true, false, true);
                        Codejock.AddColumn(repExecute, COLUMN_SERVERNAME, "Server Name", 100, true, false, true, false, true);
                        Codejock.AddColumn(repExecute, COLUMN_USENTSECURITY, "Use NT Security", 0, false, false, false, false, false);
                        Codejock.AddColumn(repExecute, COLUMN_LOGINID, "Login Id", 0, false, false, false, false, false);
                        Codejock.AddColumn(repExecute, COLUMN_PASSWORD, "Password", 0, false, false, false, false, false);
                        Codejock.AddColumn(repExecute, COLUMN_WEBSERVICE, "Web Service Path", 0, false, false, false, false, false);
                        break;

                    case eDisplayType.execute:
                        Codejock.AddColumn(repExecute, COLUMN_TASK, "Task", 200, true, false, true, true, false);
                        Codejock.AddColumn(repExecute, COLUMN_STATUS, "Status", 40, true, false, true, false, false);
                        Codejock.AddColumn(repExecute, COLUMN_MESSAGE, "Message", 0, true, false, true, false, false);
                        break;
                }
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, thisMethodName, Ex.Message, EntryTime);

                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, thisMethodName, EntryTime);
            }
        }
        /// <summary>
        /// Loads the current user's resource images into both global settings objects, then
        /// reapplies the command bar theme and the grid column style.
        /// </summary>
        public virtual void SetVisualOptions()
        {
            //set up class specific logging variables
            DateTime EntryTime = DateTime.Now;
            string thisMethodName = "SetVisualOptions";
            if (LogClass.ServerLogRequired)
                EntryTime = LogClass.WriteMethodStart(ClassName, thisMethodName);
            try
            {
                myCommandBar.ResourceImages.LoadFromFile(CurrentUser.OfficeDll, CurrentUser.ColorIni);

                myReportControl.ResourceImages.LoadFromFile(CurrentUser.OfficeDll, CurrentUser.ColorIni);

                CommandBars.VisualTheme = Codejock.CommandBarStyle();

                repExecute.PaintManager.ColumnStyle = Codejock.ColumnStyle();
            }
            catch (Exception Ex)
            {
                if (LogClass.ServerLogRequired)
                    LogClass.WriteMethodException(ClassName, thisMethodName, Ex.Message, EntryTime);

                throw Ex;
            }
            finally
            {
                if (LogClass.ServerLogRequired)
                    LogClass.WriteMethodEnd(ClassName, thisMethodName, EntryTime);
            }
        }
        /// <summary>
        /// Translates the caption and the status words; it runs in Load before any execution,
        /// because ExecuteScript writes TransComplete into rows.
        /// </summary>
        private void TranslateForm()
        {
            //set up class specific logging variables
            DateTime EntryTime = DateTime.Now;
            string thisMethodName = "TranslateForm";
            if (LogClass.LogRequired)
                EntryTime = LogClass.WriteMethodStart(ClassName, thisMethodName);

            try
            {
                this.Text = Helper.Translate(this.Text);
                TransInProgress = Helper.Translate("In Progress");
                TransComplete = Helper.Translate("Complete");
                TransFailed = Helper.Translate("Failed");
                TransBypassed = Helper.Translate("Bypassed");
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, thisMethodName, Ex.Message, EntryTime);

                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, thisMethodName, EntryTime);
            }
        }
        /// <summary>
        /// Adds a progress row with Task, Status and Message items in column order. When called
        /// from the worker it re-invokes itself on the UI thread through Invoke, which waits for
        /// the call and passes back the new record. A null parent adds a top-level row; otherwise
        /// an expanded child row is added.
        /// </summary>
        private ReportRecord AddListItem(ReportRecord ParentRecord, string Description, string Status, string Message, bool Populate)
        {
            if (repExecute.InvokeRequired)
            {
                SetProgressText MyDelegate = new SetProgressText(AddListItem);
                return (ReportRecord)repExecute.Invoke(MyDelegate, new object[] { ParentRecord, Description, Status, Message, Populate });
            }

            ReportRecord newItem;
            if (ParentRecord == null)
                newItem = repExecute.Records.Add();
            else
            {
                newItem = ParentRecord.Childs.Add();
                newItem.Expanded = true;
            }
            // Only the description is translated; status and message text are stored as given.
            newItem.AddItem(Helper.Translate(Description));
            newItem.AddItem(Status);
            newItem.AddItem(Message);

            // Recorded so later UpdateColumnValue calls from ExecuteScript target this row.
            CurrentListItem = newItem;
            ListItemAdded = true;

            // Populate is optional so callers adding several rows can refresh the grid once.
            if (Populate)
                repExecute.Populate();
            return newItem;
        }
        /// <summary>
        /// Sets one column of a progress row and refreshes the grid. From the worker it marshals
        /// through Invoke, which waits, so the update is finished before the worker goes on.
        /// </summary>
        private void UpdateColumnValue(ReportRecord aRecord, int ColumnNo, string Status)
        {
            if (repExecute.InvokeRequired)
            {
                UpdateMessageText MyDelegate = new UpdateMessageText(UpdateColumnValue);
                repExecute.Invoke(MyDelegate, new object[] { aRecord, ColumnNo, Status });
                return;
            }

            ((ReportRecordItem)aRecord[ColumnNo]).Value = Status;
            repExecute.Populate();
        }
        #endregion


        #region codejock code

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer component container when disposing is true, then lets the base
            // form release its resources.
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Grid used first for database selection and then, after ExecuteScripts, for progress
        /// rows.
        /// </summary>
        private AxXtremeReportControl.AxReportControl repExecute;
        private AxXtremeCommandBars.AxCommandBars CommandBars;
        protected AxXtremeCommandBars.AxImageManager ImageManager;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Creates the report control, command bars and image manager from saved resource state and
        /// wires the form and control events; the grid's designer size and position are replaced at
        /// run time by CommandBars_GetClientBordersWidth.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormExecuteSqlDiagnostic));
            this.repExecute = new AxXtremeReportControl.AxReportControl();
            this.CommandBars = new AxXtremeCommandBars.AxCommandBars();
            this.ImageManager = new AxXtremeCommandBars.AxImageManager();
            ((System.ComponentModel.ISupportInitialize)(this.repExecute)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CommandBars)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ImageManager)).BeginInit();
            this.SuspendLayout();
            // 
            // repExecute
            // 
            this.repExecute.Location = new System.Drawing.Point(294, 324);
            this.repExecute.Name = "repExecute";
            this.repExecute.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("repExecute.OcxState")));
            this.repExecute.Size = new System.Drawing.Size(100, 50);
            this.repExecute.TabIndex = 0;
            this.repExecute.ItemCheck += new AxXtremeReportControl._DReportControlEvents_ItemCheckEventHandler(this.repExecute_ItemCheck);
            // 
            // CommandBars
            // 
            this.CommandBars.Enabled = true;
            this.CommandBars.Location = new System.Drawing.Point(132, 164);
            this.CommandBars.Name = "CommandBars";
            this.CommandBars.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("CommandBars.OcxState")));
            this.CommandBars.Size = new System.Drawing.Size(24, 24);
            this.CommandBars.TabIndex = 1;
            this.CommandBars.Execute += new AxXtremeCommandBars._DCommandBarsEvents_ExecuteEventHandler(this.CommandBars_Execute);
            this.CommandBars.UpdateEvent += new AxXtremeCommandBars._DCommandBarsEvents_UpdateEventHandler(this.CommandBars_UpdateEvent);
            this.CommandBars.GetClientBordersWidth += new AxXtremeCommandBars._DCommandBarsEvents_GetClientBordersWidthEventHandler(this.CommandBars_GetClientBordersWidth);
            // 
            // ImageManager
            // 
            this.ImageManager.Enabled = true;
            this.ImageManager.Location = new System.Drawing.Point(256, 234);
            this.ImageManager.Name = "ImageManager";
            this.ImageManager.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("ImageManager.OcxState")));
            this.ImageManager.Size = new System.Drawing.Size(24, 24);
            this.ImageManager.TabIndex = 5;
            // 
            // FormExecuteSqlDiagnostic
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(536, 492);
            this.Controls.Add(this.ImageManager);
            this.Controls.Add(this.CommandBars);
            this.Controls.Add(this.repExecute);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormExecuteSqlDiagnostic";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select Target Database";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormExecuteSqlDiagnostic_FormClosing);
            this.Load += new System.EventHandler(this.FormExecuteSqlDiagnostic_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormExecuteSqlDiagnostic_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.repExecute)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CommandBars)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ImageManager)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
    }
}
