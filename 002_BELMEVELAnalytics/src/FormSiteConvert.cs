/*
 * A Windows Forms dialog that takes connection, OLAP, SSIS and site settings through its
 * constructor, translates its text when it loads, and runs ConvertSiteDatabases asynchronously
 * when Convert is clicked. While that work runs, the UI thread polls the StatusBarMessage,
 * StatusBarValue and StatusBarMax fields to drive the status bar and progress bar. The inProgress
 * flag stops the form from closing during the run. ConvertFailed and ConvertError are read only
 * after the asynchronous call completes, to report an error.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using BELMEVEL.Analytics.Classes;
using XtremeCommandBars;

namespace BELMEVEL.Analytics
{
    public partial class FormSiteConvert : Form
    {
        /// <summary>
        /// Lists every diagnostic table with its user column count, new table and conversion
        /// status, sorted by table name.
        /// </summary>
        private const string diagTablesSelect = "SELECT TableName,UserColCnt,NewTable,ConvStatus FROM DiagTables ORDER BY TableName";
        /// <summary>
        /// Joins each diagnostic column to its table so columns can be filtered on the table's
        /// ConvStatus, sorted by table then column.
        /// </summary>
        private const string diagUserColumnsSelect = "SELECT dc.TableName,dc.ColumnName,dc.DataType,dc.CanBeNull,dc.Collation,dc.CreateDef FROM DiagUserColumns dc INNER JOIN DiagTables dt ON dc.TableName = dt.TableName WHERE ConvStatus != 9ORDER BY dc.TableName,dc.ColumnName";
        private const int COLUMN_MESSAGE = 0;
        private const int COLUMN_STATUS = 1;
        private const int COLUMN_ERROR = 2;
        /// <summary>
        /// Format template where {0} is a column expression and {1} is a prefix. Numeric values get
        /// the prefix, so 123 with prefix X gives X123, while ABC stays ABC. RTRIM and NULLIF turn
        /// a blank result into NULL, and ISNULL then replaces it with a space.
        /// </summary>
        private const string NumericKeyInsertString = "ISNULL(NULLIF(RTRIM(CASE WHEN ISNUMERIC({0}) <> 1 THEN {0} ELSE '{1}' + {0} END),''''),'' '')";
        /// <summary>
        /// Passed as the class name to every LogClass call in this form.
        /// </summary>
        private const string ClassName = "BELMEVEL.Analytics.FormSiteConvert";

        private CommandBarsGlobalSettings myCommandBar;
        protected XtremeCommandBars.StatusBar _StatusBar;
        private ListViewItem CurrentListItem;
        private bool UseNtSecurity;
        private int OlapVersion;
        private int SiteId;
        private string ConversionData;
        private string StaticSiteConvSql;
        private string sqlDynamicStageTableScript;
        private string DiagCreateSql;
        private string DiagStoreSql;
        private string SqlBcpCodePage;
        private string SiteDataDictionary;
        private string SaveScriptsFolder;
        private string Script7Update1Content;
        /// <summary>
        /// Checked by btnConvert_Click once the asynchronous conversion has completed; ConvertError
        /// supplies the message shown.
        /// </summary>
        private bool ConvertFailed;
        private string ConvertError;
        /// <summary>
        /// True from the start of a conversion until the polling loop ends. It makes
        /// btnCancel_Click and FormClosing refuse to close the form.
        /// </summary>
        private bool inProgress;
        private bool ListItemAdded;
        private bool SaveScriptsOnly;
        private bool ConvertSSIS;
        private bool CreateWithTransaction;
        /// <summary>
        /// Together with StatusBarValue and StatusBarMax, the UI thread copies this into the status
        /// bar and progress bar on each poll.
        /// </summary>
        private string StatusBarMessage;
        private int StatusBarValue;
        private int StatusBarMax;
        private DataSet dsDiagTables;
        private DataSet dsDiagUserColumns;
        private ConversionClass myConvert;
        private linkedCompanyList LinkedCompanies;
        private List<CompanyClass> SiteCompanies;

        private System.ComponentModel.IContainer components;
        private ListView lvExecute;
        private ColumnHeader chExecuteTask;
        private ColumnHeader chExecuteStatus;
        private ColumnHeader chExecuteMessage;
        private ProgressBar ProgressBar;
        private AxXtremeCommandBars.AxCommandBars CommandBars;
        private Panel pnlConvert;
        private CheckBox chkOLAP;
        private CheckBox chkSQL;
        private Label lblPrompt2;
        private Label lblPrompt1;
        private CheckBox chkSSIS;
        private CheckBox chkCreateOnly;
        private Button btnConvert;
        private Button btnCancel;
        private CheckBox chkTransaction;

        private string SqlServer = string.Empty;
        private string LoginId = string.Empty;
        private string Password = string.Empty;
        private string SQLDb = string.Empty;
        private string WebServicePath = string.Empty;
        private string AnalyticsServicePath = string.Empty;
        private string OlapServer = string.Empty;
        private string OlapDb = string.Empty;
        private string SiteDescription = string.Empty;
        private string ServerDescription = string.Empty;
        private string SsisServer = string.Empty;
        private string SiteVersion = string.Empty;

        public FormSiteConvert(string sqlServer, string sqlDb, bool useNtSecurity,
            string sqlLoginId, string sqlPassword, string webServicePath, string analyticsServicePath,
            linkedCompanyList linkedCompanies, int siteId, string siteDescription, int olapVersion, string olapServer,
            string olapDb, string serverDescription, string ssisServer, string siteVersion)
        {
            // Runs before InitializeComponent, so it takes effect before any designer controls are
            // created.
            SetLicense();
            InitializeComponent();

            SqlServer = sqlServer;
            SQLDb = sqlDb;
            UseNtSecurity = useNtSecurity;
            LoginId = sqlLoginId;
            Password = sqlPassword;
            WebServicePath = webServicePath;
            AnalyticsServicePath = analyticsServicePath;
            LinkedCompanies = linkedCompanies;
            // Starts as an empty list rather than null.
            SiteCompanies = new List<CompanyClass>();
            OlapVersion = olapVersion;
            SiteId = siteId;
            SiteDescription = siteDescription;
            OlapServer = olapServer;
            OlapDb = olapDb;
            ServerDescription = serverDescription;
            SsisServer = ssisServer;
            SiteVersion = siteVersion;
        }

        private void FormSiteConvert_Load(object sender, EventArgs e)
        {
            // Used as the timing base when logging is off; when it is on, WriteMethodStart
            // replaces it so the exception and end entries measure from the same start.
            DateTime StartDateTime = DateTime.Now;
            const string MethodName = "FormSiteConvert_Load";
            if (LogClass.LogRequired)
                StartDateTime = LogClass.WriteMethodStart(ClassName, MethodName, new object[0]);
            try
            {
                // Shows the form before the command bar and status bar are configured.
                base.Show();
                CommandBars.ActiveMenuBar.Visible = false;
                CommandBars.VisualTheme = Codejock.CommandBarStyle();

                // Create the status bar
                _StatusBar = CommandBars.StatusBar;
                _StatusBar.Visible = true;
                // The first pane stretches with no border to hold the idle text that the
                // conversion loop updates.
                StatusBarPane pane1 = _StatusBar.AddPane(0);
                pane1.Style = XTPStatusPaneStyle.SBPS_STRETCH | XTPStatusPaneStyle.SBPS_NOBORDERS;
                // The second pane, id 100, hosts the ProgressBar control through its window handle
                // at a fixed width of 120.
                pane1 = _StatusBar.AddPane(100);
                pane1.Handle = ProgressBar.Handle.ToInt32();
                pane1.Width = 120;

                //Translate the form
                Text = Helper.Translate(Text);
                // Builds the prompt from message 422, filled with the site description and the
                // analytics release, then translates it.
                lblPrompt1.Text = Helper.Translate(MsgClass.Item(422, new string[] { SiteDescription, Helper.AnalyticsRelease }));
                lblPrompt2.Text = Helper.Translate(lblPrompt2.Text);
                // The %1 placeholder is replaced after translation, so the translated text must
                // keep %1 for the database name to appear.
                chkSQL.Text = Helper.Translate(chkSQL.Text).Replace("%1", SQLDb);
                chkOLAP.Text = Helper.Translate(chkOLAP.Text).Replace("%1", OlapDb);
                chkSSIS.Text = Helper.Translate(chkSSIS.Text);
                chkTransaction.Text = Helper.Translate(chkTransaction.Text);
                chkCreateOnly.Text = Helper.Translate(chkCreateOnly.Text);
                btnConvert.Text = Helper.Translate(btnConvert.Text);
                btnCancel.Text = Helper.Translate(btnCancel.Text);
                chExecuteTask.Text = Helper.Translate(chExecuteTask.Text);
                chExecuteStatus.Text = Helper.Translate(chExecuteStatus.Text);
                chExecuteMessage.Text = Helper.Translate(chExecuteMessage.Text);
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartDateTime);
                MsgClass.DisplayCritical(this, ex.Message);
                // Any setup failure also leaves message 430 as a row in the task list.
                AddListItem(MsgClass.Item(430, new string[0]), string.Empty, string.Empty);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, StartDateTime);
            }
        }

        private void btnConvert_Click(object sender, EventArgs e)
        {
            DateTime StartDateTime = DateTime.Now;
            const string MethodName = "btnConvert_Click";
            if (LogClass.LogRequired)
                StartDateTime = LogClass.WriteMethodStart(ClassName, MethodName, new object[0]);
            try
            {
                //Get the target folder if convert to custom, otherwise this check is ignored
                SaveScriptsFolder = string.Empty;
                // Script-only mode asks for a folder and forces both SSIS and transaction off.
                // Otherwise a transaction is used only when SSIS conversion is also checked.
                SaveScriptsOnly = chkCreateOnly.Checked;
                ConvertSSIS = CreateWithTransaction = false;
                if (SaveScriptsOnly)
                {
                    FolderBrowserDialog folderDialog = new FolderBrowserDialog();
                    folderDialog.RootFolder = Environment.SpecialFolder.MyComputer;
                    folderDialog.ShowNewFolderButton = true;

                    // Cancelling the folder dialog returns before any state changes; the finally
                    // block still writes the end log entry.
                    if (folderDialog.ShowDialog(this) == DialogResult.OK)
                        SaveScriptsFolder = folderDialog.SelectedPath;
                    else
                        return;
                }
                else
                {
                    ConvertSSIS = chkSSIS.Checked;
                    CreateWithTransaction = ConvertSSIS && chkTransaction.Checked;
                }


                // Both buttons are disabled and inProgress is set before the work starts, so the
                // form cannot be closed mid-run.
                btnCancel.Enabled = btnConvert.Enabled = false;
                inProgress = true;
                this.Cursor = Cursors.WaitCursor;
                // BeginInvoke runs ConvertSiteDatabases on a thread-pool thread, and this method
                // stays on the UI thread to poll it.
                AsyncConvertSite t = new AsyncConvertSite(ConvertSiteDatabases);
                IAsyncResult r = t.BeginInvoke(null, null);
                // Each pass copies the shared status fields into the controls, pumps messages with
                // DoEvents so the form repaints and stays responsive, and then waits up to 10 ms
                // on the handle.
                while (!r.IsCompleted)
                {
                    _StatusBar.IdleText = StatusBarMessage;
                    ProgressBar.Maximum = StatusBarMax;
                    ProgressBar.Value = StatusBarValue;
                    ProgressBar.Refresh();
                    CommandBars.Refresh();
                    Application.DoEvents();
                    r.AsyncWaitHandle.WaitOne(10, false);
                }
                // The Cancel button becomes Close and Convert stays disabled, so each form
                // instance converts only once.
                btnCancel.Enabled = true;
                btnCancel.Text = Helper.Translate("Close");
                btnConvert.Enabled = false;
                inProgress = false;
                _StatusBar.IdleText = string.Empty;
                this.Cursor = Cursors.Default;
                // Read only after IsCompleted is true, so this sees the final value the background
                // work left.
                if (ConvertFailed)
                    MsgClass.DisplayCritical(this, ConvertError);
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartDateTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, StartDateTime);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DateTime StartDateTime = DateTime.Now;
            const string MethodName = "btnCancel_Click";
            if (LogClass.LogRequired)
                StartDateTime = LogClass.WriteMethodStart(ClassName, MethodName, new object[0]);
            try
            {
                // Closing is ignored while a conversion is running.
                if (!inProgress)
                    Close();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartDateTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, StartDateTime);
            }
        }
        private void FormUpdate_FormClosing(object sender, FormClosingEventArgs e)
        {
            DateTime StartDateTime = DateTime.Now;
            const string MethodName = "FormUpdate_FormClosing";
            if (LogClass.LogRequired)
                StartDateTime = LogClass.WriteMethodStart(ClassName, MethodName, new object[0]);
            try
            {
                // Cancels every close attempt, including the title-bar button, while inProgress is
                // true.
                if (inProgress)
                    e.Cancel = true;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartDateTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, StartDateTime);
            }
        }
        private void CommandBars_GetClientBordersWidth(object sender, AxXtremeCommandBars._DCommandBarsEvents_GetClientBordersWidthEvent e)
        {
            // No start entry is written here; StartDateTime only times the exception log entry.
            DateTime StartDateTime = DateTime.Now;
            const string MethodName = "CommandBars_GetClientBordersWidth";
            try
            {
                //Move to ensure it is visible and resize
                int x, y, width, height;
                // Fits the task list into the command bar client area below pnlConvert. For
                // example, with y=0, height=400, a command bar height of 25 and a panel height of
                // 80, the list height is 400-0-25-80+5=300.
                CommandBars.GetClientRect(out x, out y, out width, out height);
                lvExecute.Left = x;
                lvExecute.Top = y + pnlConvert.Height;
                lvExecute.Width = width - x;
                lvExecute.Height = height - y - CommandBars.Height - pnlConvert.Height + 5;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartDateTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
        }
        private void chkCreateOnly_CheckedChanged(object sender, EventArgs e)
        {
            const string MethodName = "chkCreateOnly_CheckedChanged";
        }
    }
}
