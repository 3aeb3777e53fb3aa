using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using BELMEVEL.Analytics.Classes;

namespace BELMEVEL.Analytics
{
    /// <summary>
    /// Class to allow the master database settings to be viewed and if needs be updated
    /// </summary>
    public partial class FormMasterDBSettings : Form
    {
        /// <summary>
        /// Classname to use for all logging
        /// </summary>
        private string ClassName = "BELMEVEL.Analytics.FormMasterDBSettings";

        private bool Loading;
        private bool SqlServerValid;
        private bool SqlServerTested;
        private bool CreatingDetails;
        private bool StoreNtAuthentication;
        private string LastTestedSqlServer;
        private string StoreSqlServer;
        private string StoreLoginId;
        private string StorePassword;
        private string StoreDatabase;
        private string StoreCollation;
        private DataSet ValidSqlServerList;
        private DataSet ValidDatabaseList;

        #region Form Events

        /// <summary>
        /// Constructor for the master database settings
        /// </summary>
        public FormMasterDBSettings()
        {
            //Create the components
            InitializeComponent();
        }
       
        /// <summary>
        /// Load event of the form. 
        /// </summary>
        /// <param name="sender">A reference to the object sending the event</param>
        /// <param name="e">The arguments passed with the event</param>
        private void FormMasterDBSettings_Load(System.Object sender, System.EventArgs e)
        {
            // StartTime is replaced by the logger's start time only when logging is on. It is then
            // passed to the end and exception entries.
            DateTime StartTime = DateTime.Now;
            string MethodName = "FormMasterDBSettings_Load";

            if (LogClass.LogRequired) StartTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                this.Cursor = Cursors.WaitCursor;

                // Loading is set so that the field resets below do not fire validation, and with
                // it a server check, through the change events.
                Loading = true;

                LastTestedSqlServer = string.Empty;
                // Clearing the cached list forces LoadDatabases to query the server again.
                ValidDatabaseList = null;

                //Clear the fields
                cmbSQLServer.Text = string.Empty;
                rbWindowsNT.Checked = true;
                txtLoginID.Text = string.Empty;
                txtPassword.Text = string.Empty;
                txtNewDatabase.Text = string.Empty;
                chkUseExisting.Checked = false;
                cmbDatabases.Text = string.Empty;
                cmbCollation.Text = string.Empty;

                //Translate any text we display
                TranslateForm();

                //Set the validation and other options
                SetValidationOptions();

                //Get a list of valid servers
                ValidSqlServerList = ServerUtilityTasks.GetSQLServers(string.Empty);
                // An empty string means the server list came back without error. On error the list
                // stays empty and the cache is cleared.
                string ErrorMsg = Helper.CheckBusinessLayerError(ValidSqlServerList, true, false, this, MsgClass.Item(136));
                if (string.IsNullOrEmpty(ErrorMsg))
                {
                    //We got a list of valid servers
                    DataTable Servers = ValidSqlServerList.Tables[0];
                    if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, MethodName, "Retrieved list of SQL servers");

                    //Save the server list if debug mode
                    if (Helper.SaveBuildAndBOInfo)
                        Helper.SaveDebugFile(ValidSqlServerList, "MasterDBSetup_ListofSQLServers.xml", string.Empty);

                    bool foundLocal = false;

                    //Add the servers to the list
                    cmbSQLServer.Items.Clear();
                    cmbSQLServer.Text = string.Empty;

                    // Local aliases are kept out of the list so that the real machine name is
                    // shown in their place.
                    foreach (DataRow dr in Servers.Rows)
                    {
                        //Don't add the local item to the list as we want to display the actual server name instead
                        if (string.Compare(dr["Name"].ToString(), "(local)", true) != 0 &&
                            string.Compare(dr["Name"].ToString(), "local", true) != 0 &&
                            string.Compare(dr["Name"].ToString(), ".", true) != 0)
                            cmbSQLServer.Items.Add(dr["Name"].ToString());

                        if (string.Compare(dr["Name"].ToString(), System.Environment.MachineName, true) == 0)
                            foundLocal = true;
                    }
                    // The machine name is always in the list, whether or not discovery returned
                    // it.
                    if (!foundLocal)
                        cmbSQLServer.Items.Add(System.Environment.MachineName);

                    //Make sure the list is sorted
                    cmbSQLServer.Sorted = true;

                    //Make sure nothing is selected
                    cmbSQLServer.SelectionLength = 0;
                }
                else
                {
                    if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, MethodName, "Error retrieving list of SQL servers");
                    ValidSqlServerList = null;
                }

                //Show the correct details pane according to the current store settings
                if (Helper.ShowInitialDBSetup) LoadControlCreate();
                else LoadControlShow();

                //Validate possible value properties
                ValidateControl(true, false);
                // While Loading is true, ValidateControl returns at once without a server check.
                // These lists load only if SqlServerValid is already true from before.
                if (SqlServerValid) LoadServerCollations();
                if (SqlServerValid) LoadDatabases();

                //Make sure things are setup properly
                Loading = false;

                //Validate all the controls
                ValidateControl(true, false);

                //Validate possible value properties
                if (SqlServerValid) LoadServerCollations();
                if (SqlServerValid) LoadDatabases();

                //Make sure the correct screen information is displayed
                Loading = true;

                //Make sure the database is selected
                if (CreatingDetails)
                {
                    cmbDatabases.Text = string.Empty;
                    // A new database defaults to this collation. When viewing, the saved database
                    // and collation are restored instead.
                    cmbCollation.Text = "Latin1_General_Bin";
                }
                else
                {
                    cmbDatabases.Text = Helper.MasterDatabase;
                    cmbCollation.Text = Helper.MasterCollation;
                }

                //Turn off the loading flag
                Loading = false;

                //Validate all the controls
                ValidateControl(true, false);

                //Store the current settings
                StoreValues();

                //Set the focus to the correct control
                if (CreatingDetails)
                {
                    cmbSQLServer.SelectAll();
                    cmbSQLServer.Focus();
                    cmbSQLServer.Select();
                }
                else if (rbWindowsNT.Checked)
                {
                    rbWindowsNT.Focus();
                    rbWindowsNT.Select();
                }
                else
                {
                    rbSQL.Focus();
                    rbSQL.Select();
                }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                // Event handlers show the error and stop. The private methods rethrow so that the
                // handler that called them reports it.
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
            }
        }

        /// <summary>
        /// Form closing event of the screen
        /// </summary>
        /// <param name="sender">A reference to the object sending the event</param>
        /// <param name="e">The arguments passed with the event</param>
        private void FormMasterDBSettings_FormClosing(object sender, FormClosingEventArgs e)
        {
            DateTime StartTime = DateTime.Now;
            string MethodName = "FormMasterDBSettings_FormClosing";

            if (LogClass.LogRequired) StartTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                // During initial setup, any close asks for confirmation, including Cancel and the
                // title bar button. Answering No keeps the form open. A successful save clears the
                // flag first, so it is not asked.
                if (Helper.ShowInitialDBSetup && MsgClass.DisplayQuery(this, MsgClass.Item(21)) == DialogResult.No)
                {
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
            }
        }
        #endregion

        #region Control Events
        /// <summary>
        /// Event to check on the leave event
        /// </summary>
        /// <param name="sender">A reference to the object sending the event</param>
        /// <param name="e">The arguments passed with the event</param>
        private void cmbSQLServer_Leave(object sender, EventArgs e)
        {
            DateTime StartTime = DateTime.Now;
            string MethodName = "cmbSQLServer_Leave";

            if (LogClass.LogRequired) StartTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                //Capitalise the local name
                if (string.Compare(cmbSQLServer.Text, ".", true) == 0 ||
                    string.Compare(cmbSQLServer.Text, "(local)", true) == 0 ||
                    string.Compare(cmbSQLServer.Text, "local", true) == 0)
                    cmbSQLServer.Text = System.Environment.MachineName.ToUpper();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
            }
        }

        /// <summary>
        /// Event to set the control state when Windows NT authentication is used
        /// </summary>
        /// <param name="sender">A reference to the object sending the event</param>
        /// <param name="e">The arguments passed with the event</param>
        private void rbWindowsNT_CheckedChanged(object sender, EventArgs e)
        {
            DateTime StartTime = DateTime.Now;
            string MethodName = "rbWindowsNT_CheckedChanged";

            if (LogClass.LogRequired) StartTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                // CheckedChanged fires on both radio buttons when the choice switches. Acting only
                // on the checked one runs SetControlState once per switch.
                if (rbWindowsNT.Checked)
                {
                    SetControlState();
                }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
            }
        }

        /// <summary>
        /// Event to set the control state when Sql credentials authentication is used
        /// </summary>
        /// <param name="sender">A reference to the object sending the event</param>
        /// <param name="e">The arguments passed with the event</param>
        private void rbSQL_CheckedChanged(object sender, EventArgs e)
        {
            DateTime StartTime = DateTime.Now;
            string MethodName = "rbSQL_CheckedChanged";

            if (LogClass.LogRequired) StartTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                if (rbSQL.Checked)
                {
                    SetControlState();
                    txtLoginID.SelectAll();
                    txtLoginID.Focus();
                }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
            }
        }

        /// <summary>
        /// Event to set the control state when leaving the Login ID
        /// </summary>
        /// <param name="sender">A reference to the object sending the event</param>
        /// <param name="e">The arguments passed with the event</param>
        private void txtLoginID_Leave(object sender, EventArgs e)
        {
            DateTime StartTime = DateTime.Now;
            string MethodName = "txtLoginID_Leave";

            if (LogClass.LogRequired) StartTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                SetControlState();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
            }
        }

        /// <summary>
        /// Event to allow the user to finish the settings update by pressing the enter key
        /// </summary>
        /// <param name="sender">A reference to the object sending the event</param>
        /// <param name="e">The arguments passed with the event</param>
        private void txtLoginID_KeyDown(object sender, KeyEventArgs e)
        {
            DateTime StartTime = DateTime.Now;
            string MethodName = "txtLoginID_KeyDown";

            try
            {
                // Enter saves from this box. Tab refreshes the control state before focus moves.
                if (e.KeyCode == Keys.Return)
                    SaveSelected();
                if (e.KeyCode == Keys.Tab)
                    SetControlState();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
        }

        /// <summary>
        /// Event to allow the user to finish the settings update by pressing the enter key
        /// </summary>
        /// <param name="sender">A reference to the object sending the event</param>
        /// <param name="e">The arguments passed with the event</param>
        private void txtPassword_KeyDown(object sender, KeyEventArgs e)
        {
            DateTime StartTime = DateTime.Now;
            string MethodName = "txtPassword_KeyDown";

            try
            {
                if (e.KeyCode == Keys.Return)
                    SaveSelected();
                if (e.KeyCode == Keys.Tab)
                    SetControlState();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
        }

        /// <summary>
        /// Event to test the SQL Server connection
        /// </summary>
        /// <param name="sender">A reference to the object sending the event</param>
        /// <param name="e">The arguments passed with the event</param>
        private void btnTestSqlConnection_Click(object sender, EventArgs e)
        {
            DateTime StartTime = DateTime.Now;
            string MethodName = "btnTestSqlConnection_Click";

            if (LogClass.LogRequired) StartTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                if (ValidateControl(false, true))
                {
                    CheckSqlVersion();
                    if (SqlServerValid)
                    {
                        // SqlServerTested is set here after a successful test. It is cleared only
                        // by LoadControlCreate, and it gates the database group and the Save
                        // button.
                        SqlServerTested = true;

                        LoadServerCollations();
                        LoadDatabases();

                        // This is re-run now that the server is marked tested, so SetControlState
                        // can enable the database group.
                        ValidateControl(true, true);

                        MsgClass.DisplayInformation(this, MsgClass.Item(10));
                    }

                    // Focus moves to the new-name box whether or not the test succeeded.
                    txtNewDatabase.SelectAll();
                    txtNewDatabase.Focus();
                }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
            }
        }

        /// <summary>
        /// Event to allow the user to finish the settings update by pressing the enter key
        /// </summary>
        /// <param name="sender">A reference to the object sending the event</param>
        /// <param name="e">The arguments passed with the event</param>
        private void txtNewDatabase_KeyDown(object sender, KeyEventArgs e)
        {
            DateTime StartTime = DateTime.Now;
            string MethodName = "txtNewDatabase_KeyDown";

            try
            {
                if (e.KeyCode == Keys.Return)
                    SaveSelected();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
        }

        /// <summary>
        /// Event check the string is valid
        /// </summary>
        /// <param name="sender">A reference to the object sending the event</param>
        /// <param name="e">The arguments passed with the event</param>
        private void txtNewDatabase_Leave(object sender, EventArgs e)
        {
            DateTime StartTime = DateTime.Now;
            string MethodName = "txtNewDatabase_Leave";

            if (LogClass.LogRequired) StartTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                //Validate all the controls
                ValidateControl(true, true);
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
            }
        }

        /// <summary>
        /// Event check the string is valid
        /// </summary>
        /// <param name="sender">A reference to the object sending the event</param>
        /// <param name="e">The arguments passed with the event</param>
        private void cmbDatabases_SelectedIndexChanged(object sender, EventArgs e)
        {
            DateTime StartTime = DateTime.Now;
            string MethodName = "cmbDatabases_SelectedIndexChanged";

            if (LogClass.LogRequired) StartTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                //Validate all the controls
                ValidateControl(true, true);

                string ErrMsg = ErrorProvider.GetError(cmbDatabases);
                if (!string.IsNullOrEmpty(ErrMsg))
                {
                    MsgClass.DisplayCritical(this, ErrMsg);
                }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
            }
        }

        /// <summary>
        /// Event to fill in the database box with the same details just entered
        /// </summary>
        /// <param name="sender">A reference to the object sending the event</param>
        /// <param name="e">The arguments passed with the event</param>
        private void chkUseExisting_CheckedChanged(object sender, System.EventArgs e)
        {
            DateTime StartTime = DateTime.Now;
            string MethodName = "chkUseExisting_CheckedChanged";

            if (LogClass.LogRequired) StartTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                // The typed name is copied only when it is non-empty and the new-name box carries
                // an error. With a non-empty name, ValidateControl sets that error only when the
                // existence check reported the database present while creating.
                if (chkUseExisting.Checked && 
                    !string.IsNullOrEmpty(txtNewDatabase.Text) && 
                    !string.IsNullOrEmpty(ErrorProvider.GetError(txtNewDatabase)))
                    cmbDatabases.Text = txtNewDatabase.Text;

                //Validate all the controls
                ValidateControl(true, true);
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
            }
        }

        /// <summary>
        /// Event check the string is valid
        /// </summary>
        /// <param name="sender">A reference to the object sending the event</param>
        /// <param name="e">The arguments passed with the event</param>
        private void cmbCollation_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            DateTime StartTime = DateTime.Now;
            string MethodName = "cmbCollation_SelectedIndexChanged";

            if (LogClass.LogRequired) StartTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                //Validate all the controls
                ValidateControl(false, true);
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
            }
        }
       
        /// <summary>
        /// Event to make sure the focus is set to the correct control
        /// </summary>
        /// <param name="sender">A reference to the object sending the event</param>
        /// <param name="e">The arguments passed with the event</param>
        private void txtDummy_Enter(System.Object sender, System.EventArgs e)
        {
            DateTime StartTime = DateTime.Now;
            string MethodName = "txtDummy_Enter";

            try
            {
                // This box sits off screen and has the highest tab index. Tabbing past the last
                // control lands here, and focus is sent back to the first usable control.
                if (cmbSQLServer.Enabled)
                {
                    cmbSQLServer.Focus();
                }
                else if (rbWindowsNT.Checked)
                {
                    rbWindowsNT.Focus();
                }
                else
                {
                    rbSQL.Focus();
                }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
        }
       
        /// <summary>
        /// Event to switch the screen to recreating the master database
        /// </summary>
        /// <param name="sender">A reference to the object sending the event</param>
        /// <param name="e">The arguments passed with the event</param>
        private void btnRecreate_Click(object sender, EventArgs e)
        {
            DateTime StartTime = DateTime.Now;
            string MethodName = "btnRecreate_Click";

            if (LogClass.LogRequired) StartTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                string Msg = MsgClass.Item(19);
                if (MsgClass.DisplayQuery(this, Msg) == DialogResult.Yes)
                {
                    // Clearing the last tested server and the valid flag means the database group
                    // stays disabled until a new test succeeds.
                    LastTestedSqlServer = string.Empty;
                    SqlServerValid = false;

                    //Make sure things are setup properly
                    Loading = true;

                    LoadControlCreate();

                    // A stale error from the previous settings would otherwise stay on the
                    // new-name box.
                    ErrorProvider.SetError(txtNewDatabase, string.Empty);
                    gbDatabase.Enabled = false;

                    //Turn off the loading flag
                    Loading = false;
                }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
            }
        }

        /// <summary>
        /// Event to run the update scripts against the master database
        /// </summary>
        /// <param name="sender">A reference to the object sending the event</param>
        /// <param name="e">The arguments passed with the event</param>
        private void btnUpdate_Click(object sender, System.EventArgs e)
        {
            DateTime StartTime = DateTime.Now;
            string MethodName = "btnUpdate_Click";

            if (LogClass.LogRequired) StartTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                if (MsgClass.DisplayQuery(this, MsgClass.Item(20)) == DialogResult.Yes)
                {
                    //does the update server file exist
                    string ScriptFile = Helper.GetAppServerFile("SF", "SAN_ScriptUpdateList_Master.xml");

                    string Server = cmbSQLServer.Text;

                    // With Windows authentication, the login fields are cleared, so empty
                    // credentials are passed on.
                    if (rbWindowsNT.Checked)
                    {
                        txtLoginID.Text = string.Empty;
                        txtPassword.Text = string.Empty;
                    }
                    string LoginID = txtLoginID.Text;
                    string Password = txtPassword.Text;

                    string Database;
                    if (chkUseExisting.Checked)
                    {
                        Database = cmbDatabases.Text;
                    }
                    else
                    {
                        Database = txtNewDatabase.Text;
                    }

                    string Collation = cmbCollation.Text;

                    //We need to do the update and present the results
                    FormUpdate UpFrm = new FormUpdate(Server, rbWindowsNT.Checked, LoginID, Password, Database, Collation, false);
                    
                    //Center the window over the main window
                    int MainX = Helper.MainForm.Location.X;
                    int MainY = Helper.MainForm.Location.Y;
                    int MainWidth = Helper.MainForm.Size.Width;
                    int MainHeight = Helper.MainForm.Size.Height;
                    int ChildWidth = UpFrm.Width;
                    int ChildHeight = UpFrm.Height;
                    // The update window is centred over the main window. For example, a main
                    // window at X 100 and 1000 wide with a 400-wide child gives X = (1000 - 400) /
                    // 2 + 100 = 400. A child wider than the main window gives a position left of
                    // the main window.
                    int X = (MainWidth - ChildWidth) / 2 + MainX;
                    int Y = (MainHeight - ChildHeight) / 2 + MainY;
                    UpFrm.Location = new Point(X, Y);

                    // The window is shown modeless with this form as owner, then the script list
                    // file is run. CreateMasterDB passes true to the constructor and an empty
                    // script file instead.
                    UpFrm.Show((IWin32Window)this);
                    UpFrm.DoUpdate(ScriptFile);
                }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
            }
        }

        /// <summary>
        /// Event to save the selected settings
        /// </summary>
        /// <param name="sender">A reference to the object sending the event</param>
        /// <param name="e">The arguments passed with the event</param>
        private void btnSave_Click(object sender, EventArgs e)
        {
            DateTime StartTime = DateTime.Now;
            string MethodName = "btnSave_Click";

            if (LogClass.LogRequired) StartTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                SaveSelected();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
            }
        }

        /// <summary>
        /// Event to close the form without saving
        /// </summary>
        /// <param name="sender">A reference to the object sending the event</param>
        /// <param name="e">The arguments passed with the event</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            DateTime StartTime = DateTime.Now;
            string MethodName = "btnCancel_Click";

            if (LogClass.LogRequired) StartTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                if (Helper.ShowInitialDBSetup)
                {
                    // DialogResult is set only during initial setup. Closing still goes through
                    // the confirmation in the closing handler.
                    this.DialogResult = DialogResult.Cancel;
                }
                else this.Close();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Local procedure to call the business layer function to check the SQL connection
        /// of the entered server, if no values valid an error will be returned
        /// </summary>
        /// <returns>an empty string if successfull, otherwise an error message</returns>
        private string CheckSqlVersion()
        {
            DateTime StartTime = DateTime.Now;
            string MethodName = "CheckSqlVersion";

            if (LogClass.LogRequired) StartTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                string ErrorMsg = string.Empty;
                string Version = string.Empty;
                int MajorVersion = 0;

                //Assume that the server is not valid
                SqlServerValid = false;

                ErrorMsg = Helper.CheckSQLServerVersion(string.Empty, cmbSQLServer.Text, rbWindowsNT.Checked,
                txtLoginID.Text, txtPassword.Text, out Version, out MajorVersion);

                // The returned version is shown even when the check failed.
                txtSQLServerVer.Text = Version;

                // The flag is true exactly when the returned message is empty.
                SqlServerValid = String.IsNullOrEmpty(ErrorMsg);
                LastTestedSqlServer = cmbSQLServer.Text;
                ValidDatabaseList = null;
                
                //Make sure we have the latest list of databases
                if (String.IsNullOrEmpty(ErrorMsg)) LoadDatabases();
                
                // An empty string means the connection and version check succeeded.
                return ErrorMsg;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
            }
        }

        /// <summary>
        /// Local function to create the master database
        /// </summary>
        /// <returns>true if the database was created</returns>
        private bool CreateMasterDB()
        {
            DateTime StartTime = DateTime.Now;
            string MethodName = "CreateMasterDB";

            if (LogClass.LogRequired) StartTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                string Server = cmbSQLServer.Text;
                // ValidateControl already replaces local aliases. This ordinal compare matches
                // only the exact spelling "(Local)".
                if (string.Compare(Server, "(Local)") == 0)
                    Server = System.Environment.MachineName;

                // Credentials are blanked for Windows authentication before they are read.
                if (rbWindowsNT.Checked)
                {
                    txtLoginID.Text = string.Empty;
                    txtPassword.Text = string.Empty;
                }
                string LoginID = txtLoginID.Text;
                string Password = txtPassword.Text;

                string Database;
                if (chkUseExisting.Checked)
                {
                    Database = cmbDatabases.Text;
                }
                else
                {
                    Database = txtNewDatabase.Text;
                }

                string Collation = cmbCollation.Text;

                //Create the master database
                FormUpdate UpFrm = new FormUpdate(Server, rbWindowsNT.Checked, LoginID, Password, Database, Collation, true);
                
                //Center the window over the main window
                int MainX = Helper.MainForm.Location.X;
                int MainY = Helper.MainForm.Location.Y;
                int MainWidth = Helper.MainForm.Size.Width;
                int MainHeight = Helper.MainForm.Size.Height;
                int ChildWidth = UpFrm.Width;
                int ChildHeight = UpFrm.Height;
                int X = (MainWidth - ChildWidth) / 2 + MainX;
                int Y = (MainHeight - ChildHeight) / 2 + MainY;
                UpFrm.Location = new Point(X, Y);

                bool Success = true;
                // The shared failure flag is reset before each creation run.
                Helper.MasterDbCreateFailed = false;
                UpFrm.Show((IWin32Window)this);
                // An empty script file is passed for the creation run. A false result stops
                // SaveSelected from saving the settings.
                if (!(UpFrm.DoUpdate(string.Empty))) Success = false;

                //make sure we refresh the database list in the drop down box.
                ValidDatabaseList = null;
                LoadDatabases();

                return Success;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
            }
        }

        /// <summary>
        /// Local procedure to set the controls when creating a master database
        /// </summary>
        private void LoadControlCreate()
        {
            DateTime StartTime = DateTime.Now;
            string MethodName = "LoadControlCreate";

            if (LogClass.LogRequired) StartTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                //Set the correct display settings
                CreatingDetails = true;
                rbWindowsNT.Checked = true;
                txtLoginID.Text = string.Empty;
                txtPassword.Text = string.Empty;
                txtNewDatabase.Text = "BELMEVEL_Analytics_Master";
                chkUseExisting.Checked = false;

                //Turn off the unwanted controls
                cmbSQLServer.Enabled = true;
                chkUseExisting.Enabled = true;
                // Recreate and Update act on existing settings, so they are off while creating.
                btnRecreate.Enabled = false;
                btnUpdate.Enabled = false;
                gbSQLServer.Enabled = true;
                // The database group stays disabled and the test flag cleared until a connection
                // test succeeds.
                gbDatabase.Enabled = false;
                SqlServerTested = false;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
            }
        }

        /// <summary>
        /// Local procedure to set the controls when showing master database
        /// </summary>
        private void LoadControlShow()
        {
            DateTime StartTime = DateTime.Now;
            string MethodName = "LoadControlShow";

            if (LogClass.LogRequired) StartTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                //Set the correct display settings
                CreatingDetails = false;
                btnRecreate.Enabled = true;
                btnUpdate.Enabled = true;

                //Set the correct server details
                cmbSQLServer.Text = Helper.MasterSqlServer;
                // Both radio buttons are set explicitly from the saved security flag.
                rbWindowsNT.Checked = Helper.MasterNtSecurity;
                rbSQL.Checked = !Helper.MasterNtSecurity;
                txtLoginID.Text = Helper.MasterLoginId;
                txtPassword.Text = Helper.MasterPassword;
                txtNewDatabase.Text = string.Empty;
                // The saved database is shown through the existing-database list, not the new-name
                // box.
                chkUseExisting.Checked = true;

                //Make sure nothing is selected
                cmbSQLServer.SelectionLength = 0;
                this.Refresh();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
            }
        }

        /// <summary>
        /// Local procedure to set the list of databases
        /// </summary>
        private void LoadDatabases()
        {
            DateTime StartTime = DateTime.Now;
            string MethodName = "LoadDatabases";

            if (LogClass.LogRequired) StartTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                // Loading stops the Items.Clear and Text changes below from running validation
                // through the list's change event. The finally block always leaves Loading false,
                // whatever it was on entry. Every caller, including CheckSqlVersion, therefore
                // ends with Loading off.
                Loading = true;

                    //Get the value from the combo box if it exists
                    string ExistingSelected = string.Empty;
                    // The current text is kept so that it can be put back after the list is
                    // rebuilt.
                    if (!string.IsNullOrEmpty(cmbDatabases.Text)) ExistingSelected = cmbDatabases.Text;

                    //Clear items
                    cmbDatabases.Items.Clear();

                    //Clear the messages if no values
                    if (string.IsNullOrEmpty(cmbSQLServer.Text))
                    {
                        if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, MethodName, "No server selected");
                        // With no server, the list is left empty and nothing is queried.
                        return;
                    }

                    string Server = cmbSQLServer.Text;
                    string LoginId = txtLoginID.Text;
                    string Password = txtPassword.Text;

                    //Get the list of databases if the Sql server has changed
                    if (string.Compare(LastTestedSqlServer, cmbSQLServer.Text) != 0 ||
                        ValidDatabaseList == null)
                    {
                        ValidDatabaseList = ServerUtilityTasks.GetSqlDatabases(cmbSQLServer.Text, rbWindowsNT.Checked, txtLoginID.Text, txtPassword.Text, string.Empty);
                        string ErrorMsg = Helper.CheckBusinessLayerError(ValidDatabaseList, true, false, this, MsgClass.Item(137, new string[] { cmbSQLServer.Text }));
                        if (!string.IsNullOrEmpty(ErrorMsg))
                        {
                            if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, MethodName, ErrorMsg);
                            // On error the cache is cleared, so the list stays empty and the next
                            // call tries again.
                            ValidDatabaseList = null;
                        }
                    }

                    //Load the entries into the list if any were returned
                    if (ValidDatabaseList != null)
                    {
                        if (Helper.SaveBuildAndBOInfo)
                            Helper.SaveDebugFile(ValidDatabaseList, "MasterDBSetup_ListOfDatabases.xml", string.Empty);

                        DataTable Databases = ValidDatabaseList.Tables[0];

                        foreach (DataRow dr in Databases.Rows)
                        {
                            cmbDatabases.Items.Add(dr["name"].ToString());
                        }
                    }

                    //Put back the entry if it was changed
                    cmbDatabases.Text = ExistingSelected;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
                // This runs even on the early return for an empty server name.
                Loading = false;
            }
        }

        /// <summary>
        /// Local procedure to retrieve the list of possible collations from the SQL server
        /// </summary>
        private void LoadServerCollations()
        {
            DateTime StartTime = DateTime.Now;
            string MethodName = "LoadServerCollations";

            if (LogClass.LogRequired) StartTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                //Clear items
                cmbCollation.Items.Clear();

                //Retrieve the values from the store
                DataSet Collations = ServerUtilityTasks.GetSqlServerCollations(cmbSQLServer.Text, rbWindowsNT.Checked, txtLoginID.Text, txtPassword.Text, "");
                if (!string.IsNullOrEmpty(Helper.CheckBusinessLayerError(Collations, true, false, this, MsgClass.Item(14, new string[] { cmbSQLServer.Text }))))
                {
                    Collations = null;
                }

                if (Collations != null)
                {
                    if (Helper.SaveBuildAndBOInfo)
                        Helper.SaveDebugFile(Collations, "MasterDBSetup_ListOfCollations.xml", string.Empty);
                    
                    //Don't try to do anything if we don't have any collations
                    if (Collations.Tables.Count > 0)
                    {
                        string Collation = string.Empty;
                        foreach (DataRow dr in Collations.Tables[0].Rows)
                        {
                            Collation = dr[0].ToString();
                            cmbCollation.Items.Add(Collation);
                            // A case-insensitive match preselects this collation as the default
                            // whenever the server lists it.
                            if (string.Compare(Collation, "Latin1_General_Bin", true) == 0)
                                cmbCollation.Text = Collation;
                        }
                    }
                }
                else
                {
                    if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, MethodName, "Could not retrieve collations");
                    // If the list cannot be retrieved, the default collation name is put in the
                    // text instead.
                    cmbCollation.Text = "Latin1_General_BIN";
                }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);

                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
            }
        }
       
        /// <summary>
        /// Local procedure to save the selected settings and close the form
        /// </summary>
        private void SaveSelected()
        {
            DateTime StartTime = DateTime.Now;
            string MethodName = "SaveSelected";

            if (LogClass.LogRequired) StartTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                // A full validation with the database check and messages runs before anything is
                // created or saved.
                if (!ValidateControl(true, true))
                {
                    MsgClass.DisplayCritical(this, MsgClass.Item(9));
                    return;
                }

                if (CreatingDetails)
                {
                    if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, MethodName, "Creating Master DB");
                    // When creating, the database must be built successfully before the settings
                    // are stored.
                    if (!CreateMasterDB()) return;
                }

                //Rebuild The Server information
                string Server = cmbSQLServer.Text;

                //Save the settings
                Helper.MasterSqlServer = Server;
                Helper.MasterNtSecurity = rbWindowsNT.Checked;
                Helper.MasterLoginId = txtLoginID.Text;
                Helper.MasterPassword = txtPassword.Text;

                // The database name comes from the list or the new-name box, matching the mode in
                // use. The same rule applies in btnUpdate_Click and CreateMasterDB.
                if (chkUseExisting.Checked)
                {
                    Helper.MasterDatabase = cmbDatabases.Text;
                }
                else
                {
                    Helper.MasterDatabase = txtNewDatabase.Text;
                }
                Helper.MasterCollation = cmbCollation.Text;

                //make sure we get the version number or we will end up with an error
                Helper.AnalyticsRelease = Helper.GetLatestSiteVersion();

                string Xml = Helper.CreateServerFile(Helper.CreateMasterDbString(), true);
                Helper.SaveAppServerFile("DB", Xml);

                // The message has no owner window, so it shows even though this form is about to
                // close.
                MsgClass.DisplayInformation(null, MsgClass.Item(18));

                // ShowInitialDBSetup is cleared before Close so that the closing handler does not
                // ask the user to confirm leaving after a successful save.
                Helper.ShowInitialDBSetup = false;
                this.DialogResult = DialogResult.OK;

                this.Close();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
            }
        }

        /// <summary>
        /// Local procedure to set the control states based on current options
        /// </summary>
        private void SetControlState()
        {
            DateTime StartTime = DateTime.Now;
            string MethodName = "SetControlState";

            if (LogClass.LogRequired) StartTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                // This local reads the error shown on the server box, while the field
                // SqlServerValid holds the result of the last version check. The database group is
                // gated on the field, and the Save button on this local value.
                bool SQLServerValid = (String.IsNullOrEmpty(ErrorProvider.GetError(cmbSQLServer)));
                bool NewDBValid = (String.IsNullOrEmpty(ErrorProvider.GetError(txtNewDatabase)));
                bool ExistingDBValid = (String.IsNullOrEmpty(ErrorProvider.GetError(cmbDatabases)));
                bool LoginValid = (String.IsNullOrEmpty(ErrorProvider.GetError(txtLoginID)));
                bool ExistingDB = chkUseExisting.Checked;

                //Make sure other options are available
                cmbSQLServer.Enabled = true;
                gbSQLServer.Enabled = true;

                //If we need NT Authentication, zero out the login ID and password
                if (rbWindowsNT.Checked)
                {
                    // This runs on every call, so switching to Windows authentication discards any
                    // login and password already typed.
                    txtLoginID.Text = string.Empty;
                    txtPassword.Text = string.Empty;
                }

                //Enable controls as necessary
                if (SqlServerValid && SqlServerTested)
                {
                    gbDatabase.Enabled = true;
                    txtNewDatabase.Enabled = !chkUseExisting.Checked;
                    cmbDatabases.Enabled = chkUseExisting.Checked;
                }
                else
                {
                    gbDatabase.Enabled = false;
                    ErrorProvider.SetError(cmbDatabases, string.Empty);
                    WarningProvider.SetError(txtNewDatabase, string.Empty);
                }

                //Enable the login id and password if valid sql server
                gbAuthentication.Enabled = rbSQL.Checked;

                // When viewing settings that already exist, outside initial setup, the server and
                // database cannot be changed. Only the authentication fields remain editable. This
                // runs after the enabling above, so it overrides it.
                if (!Helper.ShowInitialDBSetup && !CreatingDetails)
                {
                    cmbSQLServer.Enabled = false;
                    gbDatabase.Enabled = false;
                    WarningProvider.SetError(txtNewDatabase, string.Empty);
                }

                // Save needs a server with no error, a completed test, a login with no error, and
                // a valid database for the chosen mode. For example, if "use existing" is ticked,
                // only the list's error counts, so a leftover error on the new-name box does not
                // block saving.
                bool Valid = SQLServerValid && SqlServerTested && LoginValid && ((ExistingDB && ExistingDBValid) || (!ExistingDB && NewDBValid));
                btnSave.Enabled = Valid;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
            }
        }
       
        /// <summary>
        /// Local procedure to set the validation and warning options
        /// </summary>
        private void SetValidationOptions()
        {
            DateTime StartTime = DateTime.Now;
            string MethodName = "SetValidationOptions";

            if (LogClass.LogRequired) StartTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                //Set the flashing option
                if (BELMEVEL.Analytics.Classes.CurrentUser.FlashValidationIcons)
                {
                    // Icons blink only when the current user has chosen flashing validation icons.
                    ErrorProvider.BlinkStyle = ErrorBlinkStyle.BlinkIfDifferentError;
                    WarningProvider.BlinkStyle = ErrorBlinkStyle.BlinkIfDifferentError;
                }
                else
                {
                    ErrorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
                    WarningProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
                }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
            }
        }

        /// <summary>
        /// Local procedure to store the Sql and Database values
        /// </summary>
        private void StoreValues()
        {
            DateTime StartTime = DateTime.Now;
            string MethodName = "StoreValues";

            if (LogClass.LogRequired) StartTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                StoreSqlServer = cmbSQLServer.Text;
                StoreNtAuthentication = rbWindowsNT.Checked;
                StoreLoginId = txtLoginID.Text;
                StorePassword = txtPassword.Text;
                StoreDatabase = cmbDatabases.Text;
                StoreCollation = cmbCollation.Text;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
            }
        }

        /// <summary>
        /// Local procedure to call the language translation for form
        /// </summary>
        private void TranslateForm()
        {
            DateTime StartTime = DateTime.Now;
            string MethodName = "TranslateForm";

            if (LogClass.LogRequired) StartTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                this.Text = Helper.Translate(this.Text);
                gbSQLServer.Text = Helper.Translate(gbSQLServer.Text);
                lblSQLServer.Text = Helper.Translate(lblSQLServer.Text);
                lblQueryAuthentication.Text = Helper.Translate(lblQueryAuthentication.Text);
                // The second argument is true for exactly those texts that carry an '&' access
                // key.
                rbWindowsNT.Text = Helper.Translate(rbWindowsNT.Text, true);
                rbSQL.Text = Helper.Translate(rbSQL.Text, true);
                lblLoginID.Text = Helper.Translate(lblLoginID.Text);
                lblPassword.Text = Helper.Translate(lblPassword.Text);
                gbDatabase.Text = Helper.Translate(gbDatabase.Text);
                lbNewlDatabase.Text = Helper.Translate(lbNewlDatabase.Text);
                chkUseExisting.Text = Helper.Translate(chkUseExisting.Text, true);
                lblCollation.Text = Helper.Translate(lblCollation.Text);
                // The tag receives the translated word rather than a translated copy of the
                // control text.
                cmbCollation.Tag = Helper.Translate("Collation");
                btnSave.Text = Helper.Translate(btnSave.Text, true);
                btnCancel.Text = Helper.Translate(btnCancel.Text, true);
                btnRecreate.Text = Helper.Translate(btnRecreate.Text, true);
                btnUpdate.Text = Helper.Translate(btnUpdate.Text, true);
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
            }
        }
       
        /// <summary>
        /// Function to check if the fields are valid and set the save button
        /// </summary>
        /// <param name="ValidateDatabase">Is the database validation is required</param>
        /// <param name="DisplayError">Should any errors be displayed</param>
        /// <returns>if all filled in ok</returns>
        private bool ValidateControl(bool ValidateDatabase, bool DisplayError)
        {
            DateTime StartTime = DateTime.Now;
            string MethodName = "ValidateControl";
            if (LogClass.LogRequired) StartTime = LogClass.WriteMethodStart(ClassName, MethodName, ValidateDatabase);

            try
            {
                //See if we can carry on, do nothing if loading the information
                if (Loading)
                {
                    if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, MethodName, "Loading details panel");
                    return true;
                }

                // The wait cursor is reset in the finally block, including on the early loading
                // return.
                this.Cursor = Cursors.WaitCursor;
                
                //Make sure the minimum amount of information is present.  This must be present before we try to retrieve or compare any other information
                string Server = cmbSQLServer.Text.ToLower();
                
                //Capitalise and test the local name
                if (string.Compare(Server, "(local)", true) == 0 ||
                    string.Compare(Server, "local", true) == 0 ||
                    string.Compare(Server, ".", true) == 0)
                    cmbSQLServer.Text = System.Environment.MachineName;

                //Get the new values
                string Svr = cmbSQLServer.Text;
                bool NtAuthentication = rbWindowsNT.Checked;
                string Login = txtLoginID.Text;
                string Password = txtPassword.Text;
                string NewDatabase = txtNewDatabase.Text;
                string SqlMsg = string.Empty;
                string PwdMsg = string.Empty;
                string DbMsg = string.Empty;
                string ClMsg = string.Empty;

                if (string.IsNullOrEmpty(Svr))
                {
                    SqlMsg = MsgClass.Item(13);
                }
                if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, MethodName, string.Format("Server message '{0}'", SqlMsg));

                // SQL login requires a login ID. An empty password is allowed.
                if (rbSQL.Checked && txtLoginID.TextLength == 0)
                {
                    PwdMsg = MsgClass.Item(12);
                }
                if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, MethodName, string.Format("Login Id message '{0}'", PwdMsg));

                // The server is contacted only when a server name is present and, for SQL login, a
                // login ID is given. Each such validation runs a fresh version check and database
                // list load.
                if (string.IsNullOrEmpty(SqlMsg) && string.IsNullOrEmpty(PwdMsg))
                {
                    SqlMsg = CheckSqlVersion();
                    if (DisplayError && !string.IsNullOrEmpty(SqlMsg))
                    {
                        MsgClass.DisplayCritical(this, SqlMsg);
                    }
                }
                
                //Only worry about the database and collation stuff of the database name was entered
                if (this.SqlServerValid && !chkUseExisting.Checked)
                {
                    //If creating databases, ensure the database doesn't exist
                    if (string.IsNullOrEmpty(NewDatabase))
                    {
                        DbMsg = MsgClass.Item(95);
                    }
                    else if (ValidateDatabase)
                    {
                        //Test if the datatabase already exists
                        string ValidDbRes = ServerUtilityTasks.CheckValidSqlDatabase(Svr, NtAuthentication, Login, Password, NewDatabase, string.Empty);
                        Helper.CheckBusinessLayerError(ValidDbRes, true, false, this, MsgClass.Item(138, new string[] { NewDatabase }));
                        // The check returns the text "true", compared without regard to case. Any
                        // other text, including an error, counts as not existing.
                        bool ValidDatabase = String.Compare(ValidDbRes, "true", true) == 0;
                        
                        // An existing database with the new name is an error only while creating.
                        // Otherwise the result of the check raises no message.
                        if (CreatingDetails)
                        {
                            if (ValidDatabase)
                            {
                                DbMsg = MsgClass.Item(17, new string[] { Svr });
                            }
                        }

                        //See if a collation was entered
                        if (String.IsNullOrEmpty(cmbCollation.Text))
                        {
                            ClMsg = MsgClass.Item(96);
                        }
                    }
                }

                // An empty message clears that control's error icon.
                ErrorProvider.SetError(cmbSQLServer, SqlMsg);
                ErrorProvider.SetError(txtLoginID, PwdMsg);
                ErrorProvider.SetError(txtNewDatabase, DbMsg);
                ErrorProvider.SetError(cmbCollation, ClMsg);

                // SetControlState reads the errors just set, so it must run after them.
                SetControlState();

                // The server result comes from the field set by CheckSqlVersion, not from SqlMsg.
                // An empty server name leaves the field at its last value.
                return SqlServerValid && string.IsNullOrEmpty(PwdMsg) && string.IsNullOrEmpty(DbMsg) && string.IsNullOrEmpty(ClMsg);
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);

                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
                this.Cursor = Cursors.Default;
            }
        }
        #endregion
    }
}
