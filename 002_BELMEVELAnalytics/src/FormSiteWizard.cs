/*
 * Runs a multi-page setup wizard that collects analytics server, SQL and OLAP server, and company
 * settings. The integer CurrentPage, cast to SiteWizardStatus, selects the page: btnNext_Click
 * validates the current page and only then increments it, btnBack_Click decrements it,
 * btnFinish_Click jumps straight to page 6, and SetWizardActivePanel displays whichever page
 * results. Enter and Escape from the form, both property grids and the embedded operator and
 * company controls are routed to btnNext_Click or Close. Shared flags tie the handlers together:
 * the connection-valid flags are reset when connection inputs change, UserChangedServer stops the
 * defaults from being reapplied, CreateInProgress blocks closing, and Finished picks the dialog
 * result.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BELMEVEL.Analytics.Classes;

using BELMEVEL.Analytics.Interfaces;

namespace BELMEVEL.Analytics
{
    public partial class FormSiteWizard : System.Windows.Forms.Form
    {
        #region " Windows Form Designer generated code "

        /// <summary>
        /// SetLicense runs before InitializeComponent, so whatever it sets is already in place when
        /// the designer controls are built; AddNew is then set to true once the controls exist.
        /// </summary>
        public FormSiteWizard()
        {
            SetLicense();

            //This call is required by the Windows Form Designer.
            InitializeComponent();

            //Add any initialization after the InitializeComponent() call
            AddNew = true;
        }

        /// <summary>
        /// Passed as the class identifier to every LogClass call in this form, so log entries from
        /// these handlers can be told apart from other classes.
        /// </summary>
        private string ClassName = "BELMEVEL.Analytics.FormSiteWizard";

        #endregion

		/// <summary>
		/// Resets both connection flags, starts from a fresh AnalyticsServer, prepares the two
		/// embedded controls, then translates and lays out the form. If any of these steps throws,
		/// the message is shown and the wizard closes instead of opening half-initialised.
		/// </summary>
		private void FormSiteWizard_Load(object sender, System.EventArgs e)
		{
            // Starts as the current time so it has a value even when logging is off; when logging
            // is on, the time returned by WriteMethodStart replaces it and is passed to the later
            // exception and end entries.
            System.DateTime methodStartTime = System.DateTime.Now;
            string CurrentMethod = "FormSiteWizard_Load";
            if (LogClass.LogRequired) methodStartTime = LogClass.WriteMethodStart(ClassName, CurrentMethod);
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // Both connections count as untested until the servers page tests them; the grid
                // handlers set these flags back to false whenever a value that affects that
                // connection changes.
                this.SQLConnectionValid = false;
                this.OLAPConnectionValid = false;
                this.curServer = new AnalyticsServer();

                this.OperatorControl.SetupScreen();
                this.CompanyControl.SetupScreen();

                TranslateForm();
                SetupForm();
            }
            catch (System.Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, CurrentMethod, ex.Message, methodStartTime);
                MsgClass.DisplayCritical(this, ex.Message);
                // Closing here still passes through FormClosing. CreateInProgress is not set
                // anywhere in this file, so the close goes ahead and the result is Cancel.
                this.Close();
            }
            finally
            {
                // The finally block restores the cursor even after a failure, so the wait cursor
                // never stays stuck on a wizard that has failed to load.
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, CurrentMethod, methodStartTime);
                this.Cursor = Cursors.Default;
            }
		}

        /// <summary>
		/// Handles saving the settings when the form is closed.
		/// </summary>
		private void FormSiteWizard_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            System.DateTime methodStartTime = System.DateTime.Now;
            string CurrentMethod = "FormSiteWizard_FormClosing";
            if (LogClass.LogRequired) methodStartTime = LogClass.WriteMethodStart(ClassName, CurrentMethod);
            try
            {
                // While CreateInProgress is true, every close request is refused, whether it comes
                // from Escape, Cancel, the embedded controls or the window's close box. The
                // DialogResult below is still assigned when the close is refused.
                e.Cancel = this.CreateInProgress;

                // The caller of the dialog sees OK only when Finished is set; any other way of
                // closing, including Escape, reports Cancel.
                if (this.Finished) this.DialogResult = DialogResult.OK;
                else this.DialogResult = DialogResult.Cancel;
            }
            catch (System.Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, CurrentMethod, ex.Message, methodStartTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, CurrentMethod, methodStartTime);
            }
        }

        /// <summary>
        /// Escape closes the form, which FormClosing may still refuse. Enter acts as Next only
        /// while Next is enabled, and the KeyEventArgs is passed through as plain EventArgs. Unlike
        /// the other handlers, this one writes no start or end log entry.
        /// </summary>
        private void FormSiteWizard_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            System.DateTime methodStartTime = System.DateTime.Now;
            string CurrentMethod = "FormSiteWizard_KeyDown";
            try
            {
                if (e.KeyCode == Keys.Escape) this.Close();

                if (e.KeyCode == Keys.Enter)
                {
                    if (this.btnNext.Enabled) this.btnNext_Click(sender, e);
                    else return;
                }

            }
            catch (System.Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, CurrentMethod, ex.Message, methodStartTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
        }

        #region " Button click events "

        /// <summary>
        /// Moves one page back without running any validation; SetWizardActivePanel decides what
        /// the new page number shows.
        /// </summary>
        private void btnBack_Click(object sender, System.EventArgs e)
        {
            System.DateTime methodStartTime = System.DateTime.Now;
            string CurrentMethod = "btnBack_Click";
            if (LogClass.LogRequired) methodStartTime = LogClass.WriteMethodStart(ClassName, CurrentMethod);
            try
            {
                this.Cursor = Cursors.WaitCursor;
                this.CurrentPage--;
                this.SetWizardActivePanel();
            }
            catch (System.Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, CurrentMethod, ex.Message, methodStartTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, CurrentMethod, methodStartTime);
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Each case validates the page the user is leaving. Any failed check returns before
        /// CurrentPage changes, and the finally block still logs the end and restores the cursor.
        /// Pages with no case advance with no checks at all. The sender and event arguments are
        /// never read, so callers may pass null.
        /// </summary>
        private void btnNext_Click(object sender, System.EventArgs e)
        {
            System.DateTime methodStartTime = System.DateTime.Now;
            string CurrentMethod = "btnNext_Click";
            if (LogClass.LogRequired) methodStartTime = LogClass.WriteMethodStart(ClassName, CurrentMethod);
            try
            {
                this.Cursor = Cursors.WaitCursor;

                // Used only by the analytics-server case to build the default database name.
                string DatabaseTag;

                switch ((SiteWizardStatus)this.CurrentPage)
                {
                    // The server test must pass before the panel is validated; if either fails,
                    // the wizard stays on this page.
                    case SiteWizardStatus.SetupAnalytics:
                        if (this.TestAnalyticsServer() == false) return;
                        if (!ValidateAnalyticsPanel()) return;

                        // Until the user edits the SQL server on the next page, each pass through
                        // this page copies DefaultServerName into the SQL, OLAP and integration
                        // server items. Once pgSQLServers_ValueChanged sets UserChangedServer, the
                        // user's choices are kept even after going Back and Next again.
                        if (this.UserChangedServer == false)
                        {
                            string defaultServerName = this.DefaultServerName;
                            pgiSQLServer.Value = defaultServerName;
                            pgiIntegrationServer.Value = pgiOlapServer.Value = defaultServerName;
                        }
                        // The database name comes from the description, with spaces and dots
                        // replaced by underscores, so "Main Site v2.1" becomes "Main_Site_v2_1". A
                        // null description throws here, so the catch shows the message and the
                        // page does not advance.
                        DatabaseTag = pgiDescription.Value.ToString().Replace(' ', '_');
                        DatabaseTag = DatabaseTag.Replace('.', '_');

                        string databaseName = DatabaseTag;
                        // The same name is written to both the new SQL database and the new OLAP
                        // database, replacing any name typed there on every pass through this
                        // page.
                        pgiOLAPNewDatabase.Value = pgiSQLNewDatabase.Value = databaseName;
                        break;
                    // The panel is validated first, then the SQL connection is tested, then the
                    // OLAP connection. A non-empty string returned from either test counts as a
                    // failure and keeps the user on this page.
                    case SiteWizardStatus.SetupSQLServers:
                        if (this.ValidateSqlPanel() == false) return;
                        if (!string.IsNullOrEmpty(this.TestSqlConnection(false))) return;
                        if (!string.IsNullOrEmpty(this.TestOlapConnection(false))) return;
                        break;
                    case SiteWizardStatus.SetupCompanies: 
                        if (!ValidateCompanyPanel()) return;
                        break;
                }

                this.CurrentPage += 1;
                this.SetWizardActivePanel();
            }
            catch (System.Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, CurrentMethod, ex.Message, methodStartTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, CurrentMethod, methodStartTime);
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Sets the fixed page number 6 directly, so none of the per-page checks in btnNext_Click
        /// run for the page being left.
        /// </summary>
        private void btnFinish_Click(object sender, System.EventArgs e)
        {
            System.DateTime methodStartTime = System.DateTime.Now;
            string CurrentMethod = "btnFinish_Click";
            if (LogClass.LogRequired) methodStartTime = LogClass.WriteMethodStart(ClassName, CurrentMethod);
            try
            {
                this.Cursor = Cursors.WaitCursor;
                this.CurrentPage = 6;
                this.SetWizardActivePanel();
            }
            catch (System.Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, CurrentMethod, ex.Message, methodStartTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, CurrentMethod, methodStartTime);
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Goes through FormClosing, so Cancel does nothing while CreateInProgress is true, and
        /// otherwise reports Cancel unless Finished is set.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            System.DateTime methodStartTime = System.DateTime.Now;
            string CurrentMethod = "btnCancel_Click";
            if (LogClass.LogRequired) methodStartTime = LogClass.WriteMethodStart(ClassName, CurrentMethod);
            try
            {
                Close();
            }
            catch (System.Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, CurrentMethod, ex.Message, methodStartTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, CurrentMethod, methodStartTime);
            }
        }

        /// <summary>
        /// When a key is previewed on the Cancel button while the analytics page or the SQL servers
        /// page is current, editing starts in that page's server item. On every other page, nothing
        /// happens.
        /// </summary>
        private void btnCancel_PreviewKeyDown(object sender, System.Windows.Forms.PreviewKeyDownEventArgs e)
        {
            System.DateTime methodStartTime = System.DateTime.Now;
            string CurrentMethod = "btnCancel_PreviewKeyDown";
            try
            {
                switch ((SiteWizardStatus)this.CurrentPage)
                {
                    case SiteWizardStatus.SetupAnalytics:
                        this.pgiAnalyticsServer.StartEdit();
                        break;
                    case SiteWizardStatus.SetupSQLServers:
                        this.pgiSQLServer.StartEdit();
                        break;
                }
            }
            catch (System.Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, CurrentMethod, ex.Message, methodStartTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
        }

        private void chkDontShowWelcome_CheckedChanged(object sender, System.EventArgs e)
        {
            System.DateTime methodStartTime = System.DateTime.Now;
            string CurrentMethod = "chkDontShowWelcome_CheckedChanged";
            if (LogClass.LogRequired) methodStartTime = LogClass.WriteMethodStart(ClassName, CurrentMethod);
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // The checkbox is stored inverted, so ticking "don't show" saves ShowWelcome as
                // false. The value is saved at once on every change, whether or not the wizard is
                // later finished or cancelled.
                Helper.SaveSetting("SiteWizard", "ShowWelcome", !this.chkDontShowWelcome.Checked);
            }
            catch (System.Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, CurrentMethod, ex.Message, methodStartTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, CurrentMethod, methodStartTime);
                this.Cursor = Cursors.Default;
            }
        }

        #endregion

        #region " Setup and Create Summary grid events and private procedures "

        /// <summary>
        /// Handles keys only when no modifier is held, that is when shift is 0. Key code 27 equals
        /// Keys.Escape and closes the form, and Enter acts as Next while Next is enabled. The grid
        /// handlers log under ServerLogRequired rather than LogRequired.
        /// </summary>
        private void pgAnalyticsServer_KeyDownEvent(object sender, AxXtremePropertyGrid._DPropertyGridEvents_KeyDownEvent e)
        {
            System.DateTime methodStartTime = System.DateTime.Now;
            string CurrentMethod = "pgAnalyticsServer_KeyDownEvent";
            if (LogClass.ServerLogRequired) methodStartTime = LogClass.WriteMethodStart(ClassName, CurrentMethod);

            try
            {
                switch (e.shift)
                {
                    case 0:

                        if (e.keyCode == 27) this.Close();
                        if (e.keyCode == (int)Keys.Enter)
                        {
                            // Null arguments are safe here because btnNext_Click never reads its
                            // sender or event arguments.
                            if (this.btnNext.Enabled) this.btnNext_Click(null, null);
                            else return;
                        }
                        
                        break;

                }
            }
            catch (System.Exception ex)
            {
                if (LogClass.ServerLogRequired) LogClass.WriteMethodException(ClassName, CurrentMethod, ex.Message, methodStartTime);

                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.ServerLogRequired) LogClass.WriteMethodEnd(ClassName, CurrentMethod, methodStartTime);
            }
        }

        /// <summary>
        /// Runs after any item on the analytics grid changes. The whole panel is then revalidated
        /// and the grid redrawn, so the enabled state of buttons and the grid display match the new
        /// value.
        /// </summary>
        private void pgAnalyticsServer_ValueChanged(object sender, AxXtremePropertyGrid._DPropertyGridEvents_ValueChangedEvent e)
        {
            System.DateTime methodStartTime = System.DateTime.Now;
            string CurrentMethod = "pgAnalyticsServer_ValueChanged";
            if (LogClass.ServerLogRequired) methodStartTime = LogClass.WriteMethodStart(ClassName, CurrentMethod);
            try
            {
                this.Cursor = Cursors.WaitCursor;
                int ChangedId = e.item.Id;

                switch (ChangedId)
                {

                    case ITEM_SITE_LOCKED: // Prevent the user from logging into the server's database
                        // bool.Parse accepts only "True" or "False" in any letter case; any other
                        // value throws and is shown by the catch. When logins are being prevented,
                        // editing moves straight to the reason item.
                        if (bool.Parse(pgiPreventLogins.Value.ToString()))
                        {
                            pgiLockedReason.StartEdit();
                        }
                        break;
                }
                this.ValidateAnalyticsPanel();
                this.pgAnalyticsServer.Refresh();
            }
            catch (System.Exception ex)
            {
                if (LogClass.ServerLogRequired) LogClass.WriteMethodException(ClassName, CurrentMethod, ex.Message, methodStartTime);

                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.ServerLogRequired) LogClass.WriteMethodEnd(ClassName, CurrentMethod, methodStartTime);
                this.Cursor = Cursors.Default;
            }
        }
        /// <summary>
        /// Same key routing as the analytics grid: it acts only with no modifier held, Escape
        /// closes, and Enter acts as Next while Next is enabled.
        /// </summary>
        private void pgSQLServers_KeyDownEvent(object sender, AxXtremePropertyGrid._DPropertyGridEvents_KeyDownEvent e)
        {
            System.DateTime methodStartTime = System.DateTime.Now;
            string CurrentMethod = "pgSQLServers_KeyDownEvent";
            if (LogClass.ServerLogRequired) methodStartTime = LogClass.WriteMethodStart(ClassName, CurrentMethod);

            try
            {
                switch (e.shift)
                {
                    case 0:

                        if (e.keyCode == 27) this.Close();
                        if (e.keyCode == (int)Keys.Enter)
                        {
                            if (this.btnNext.Enabled) this.btnNext_Click(null, null);
                            else return;
                        }

                        break;

                }
            }
            catch (System.Exception ex)
            {
                if (LogClass.ServerLogRequired) LogClass.WriteMethodException(ClassName, CurrentMethod, ex.Message, methodStartTime);

                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.ServerLogRequired) LogClass.WriteMethodEnd(ClassName, CurrentMethod, methodStartTime);
            }
        }

        /// <summary>
        /// Each case first clears the connection-valid flag its item affects, where there is one,
        /// and revalidates the panel. Some cases then move the focus or edit position to the item
        /// the user most likely needs next. The grid is redrawn at the end whatever item changed.
        /// </summary>
        private void pgSQLServers_ValueChanged(object sender, AxXtremePropertyGrid._DPropertyGridEvents_ValueChangedEvent e)
        {
            System.DateTime methodStartTime = System.DateTime.Now;
            string CurrentMethod = "pgSQLServers_ValueChanged";
            if (LogClass.ServerLogRequired) methodStartTime = LogClass.WriteMethodStart(ClassName, CurrentMethod);
            try
            {
                this.Cursor = Cursors.WaitCursor;

                int highLevelChange = e.item.Id;
                switch (highLevelChange)
                {
                    // Editing the SQL server sets UserChangedServer, so later passes through the
                    // analytics page stop replacing the server names with the default.
                    case ITEM_SQL_SERVER:
                        SQLConnectionValid = false;
                        UserChangedServer = true;
                        // The normalised name is copied to the OLAP server as well. The
                        // integration server gets only the part before a backslash, so
                        // "DBHOST\SQL01" becomes "DBHOST"; a name with no backslash is copied
                        // unchanged.
                        string server = CheckServerName(pgiSQLServer.Value.ToString());
                        pgiSQLServer.Value = pgiOlapServer.Value = server;
                        if (server.Contains("\\"))
                        {
                            server = server.Substring(0, server.IndexOf('\\'));
                        }
                        pgiIntegrationServer.Value = server;
                        this.ValidateSqlPanel();
                        break;

                    case ITEM_SQL_AUTHENTICATION:
                        SQLConnectionValid = false;
                        this.ValidateSqlPanel();
                        // When the authentication value is 1, the login and password are cleared;
                        // any other value moves editing to the login item.
                        if ((int)pgiSQLAuthentication.Value == 1)
                        {
                            pgiSQLLogin.Value = string.Empty;
                            pgiSQLPassword.Value = string.Empty;
                        }
                        else pgiSQLLogin.StartEdit();
                        break;
                    case ITEM_SQL_LOGIN:
                    case ITEM_SQL_PASSWORD:
                        SQLConnectionValid = false;
                        this.ValidateSqlPanel();
                        break;

                    // Only the OLAP flag is reset here, so an OLAP server change leaves an earlier
                    // successful SQL test standing.
                    case ITEM_OLAP_SERVER:
                        pgiOlapServer.Value = CheckServerName(pgiOlapServer.Value.ToString());
                        OLAPConnectionValid = false; 
                        this.ValidateSqlPanel();
                        break;
                    // The integration server has no connection flag, so a change here only
                    // normalises the name and revalidates.
                    case ITEM_INTEGRATION_SERVER:
                        pgiIntegrationServer.Value = CheckServerName(pgiIntegrationServer.Value.ToString());
                        this.ValidateSqlPanel();
                        break;
                    case ITEM_SQL_DB_SOURCE:
                        this.ValidateSqlPanel();
                        // True moves selection and editing to the existing-database item, and
                        // false to the new-database item. The OLAP source below follows the same
                        // rule.
                        if (bool.Parse(pgiSQLDatabaseSource.Value.ToString()))
                        {
                            pgiSQLExistingDatabase.Selected = true;
                            pgiSQLExistingDatabase.StartEdit();
                        }
                        else
                        {
                            pgiSQLNewDatabase.Selected = true;
                            pgiSQLNewDatabase.StartEdit();
                        }
                        break;
                    case ITEM_OLAP_DB_SOURCE:
                        this.ValidateSqlPanel();
                        if (bool.Parse(pgiOLAPDatabaseSource.Value.ToString()))
                        {
                            pgiOLAPExistingDatabase.Selected = true;
                            pgiOLAPExistingDatabase.StartEdit();
                        }
                        else
                        {
                            pgiOLAPNewDatabase.Selected = true;
                            pgiOLAPNewDatabase.StartEdit();
                        }
                        break;

                    // Changing a database name affects only validation; no connection flag is
                    // reset.
                    case ITEM_SQL_DB_NEW:
                    case ITEM_SQL_DB_EXISTING:
                    case ITEM_OLAP_DB_NEW:
                    case ITEM_OLAP_DB_EXISTING:
                        this.ValidateSqlPanel();
                        break;
                }
                this.pgSQLServers.Refresh();
            }
            catch (System.Exception ex)
            {
                if (LogClass.ServerLogRequired) LogClass.WriteMethodException(ClassName, CurrentMethod, ex.Message, methodStartTime);

                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.ServerLogRequired) LogClass.WriteMethodEnd(ClassName, CurrentMethod, methodStartTime);
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Clicking a test button validates the panel without checking its result, then runs the
        /// test. A non-empty result returns before the wait form is created. On success, the wait
        /// form stays visible while the server lists load and the panel is rebuilt.
        /// </summary>
        private void pgSQLServers_InplaceButtonDown(object sender, AxXtremePropertyGrid._DPropertyGridEvents_InplaceButtonDownEvent e)
        {
            System.DateTime methodStartTime = System.DateTime.Now;
            string CurrentMethod = "pgSQLServers_InplaceButtonDown";

            FormWait waitForm = null;

            if (LogClass.ServerLogRequired) methodStartTime = LogClass.WriteMethodStart(ClassName, CurrentMethod);
            try
            {
                switch (e.button.Id)
                {
                    case TEST_SQL_CONNECTION:
                            this.ValidateSqlPanel();
                            this.Cursor = Cursors.WaitCursor;
                            if (!string.IsNullOrEmpty(this.TestSqlConnection(true))) return;
                            else
                            {
                                waitForm = new FormWait();
                                // Centres the wait form over the wizard: a wizard at X 100 and
                                // width 800 with a 300-wide wait form gives 100 + (800 - 300) / 2
                                // = 350. Y is found the same way from the heights.
                                int x = Location.X + ((this.Width - waitForm.Width) / 2);
                                int y = Location.Y + ((this.Height - waitForm.Height) / 2);
                                waitForm.Location = new System.Drawing.Point(x, y);
                                waitForm.Show(this);
                                // Databases are loaded before collations, and SetupSqlServerPanel
                                // runs last, so the panel is rebuilt after both lists have been
                                // refreshed.
                                this.LoadSqlDatabases();
                                this.LoadSqlCollations();
                                this.SetupSqlServerPanel();
                            }
                            break;
                    case TEST_OLAP_CONNECTION:
                        this.ValidateSqlPanel();
                        this.Cursor = Cursors.WaitCursor;
                        if (!string.IsNullOrEmpty(this.TestOlapConnection(true))) return;
                        else
                        {
                            waitForm = new FormWait();
                            int x = Location.X + ((this.Width - waitForm.Width) / 2);
                            int y = Location.Y + ((this.Height - waitForm.Height) / 2);
                            waitForm.Location = new System.Drawing.Point(x, y);
                            waitForm.Show(this);
                            this.LoadOlapDatabases();
                            this.SetupSqlServerPanel();
                        }
                        break;
                }
            }
            catch (System.Exception ex)
            {
                if (LogClass.ServerLogRequired) LogClass.WriteMethodException(ClassName, CurrentMethod, ex.Message, methodStartTime);

                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.ServerLogRequired) LogClass.WriteMethodEnd(ClassName, CurrentMethod, methodStartTime);
                // The wait form is disposed here (Mono ignores Close while the wizard is modal) so
                // that it also goes away when loading throws, not only when it succeeds.
                if (waitForm != null) waitForm.Dispose();
                // The cursor is reset in the finally block because the early return after a failed
                // test skips the rest of the try block.
                this.Cursor = Cursors.Default;
            }
        }
        #endregion

        #region " Database levels"

        /// <summary>
        /// Escape in the operator control closes the wizard, subject to the same FormClosing rules
        /// as the Cancel button.
        /// </summary>
        private void OperatorControl_EscapeSelected(object sender, System.EventArgs e)
		{
            System.DateTime methodStartTime = System.DateTime.Now;
            string CurrentMethod = "OperatorControl_EscapeSelected";
            if (LogClass.LogRequired) methodStartTime = LogClass.WriteMethodStart(ClassName, CurrentMethod);
            try
            {
                Close();
            }
            catch (System.Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, CurrentMethod, ex.Message, methodStartTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, CurrentMethod, methodStartTime);
            }
		}

		/// <summary>
		/// Enter in the operator control acts as Next only while Next is enabled, so a page that
		/// has not passed validation cannot be skipped this way.
		/// </summary>
		private void OperatorControl_EnterButtonPressed(object sender, System.EventArgs e)
		{
            System.DateTime methodStartTime = System.DateTime.Now;
            string CurrentMethod = "OperatorControl_EnterButtonPressed";
            if (LogClass.LogRequired) methodStartTime = LogClass.WriteMethodStart(ClassName, CurrentMethod);
            try
            {
                if (this.btnNext.Enabled) this.btnNext_Click(sender, e);
            }
            catch (System.Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, CurrentMethod, ex.Message, methodStartTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, CurrentMethod, methodStartTime);
            }
		}

        /// <summary>
        /// Escape in the company control closes the wizard in the same way as the operator control.
        /// </summary>
        private void CompanyControl_EscapeSelected(object sender, System.EventArgs e)
		{
            System.DateTime methodStartTime = System.DateTime.Now;
            string CurrentMethod = "CompanyControl_EscapeSelected";
            if (LogClass.LogRequired) methodStartTime = LogClass.WriteMethodStart(ClassName, CurrentMethod);
            try
            {
                Close();
            }
            catch (System.Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, CurrentMethod, ex.Message, methodStartTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, CurrentMethod, methodStartTime);
            }
		}

		/// <summary>
		/// Enter in the company control leads to the companies page check in btnNext_Click,
		/// ValidateCompanyPanel, before the page can advance.
		/// </summary>
		private void CompanyControl_EnterButtonPressed(object sender, System.EventArgs e)
		{
            System.DateTime methodStartTime = System.DateTime.Now;
            string CurrentMethod = "CompanyControl_EnterButtonPressed";
            if (LogClass.LogRequired) methodStartTime = LogClass.WriteMethodStart(ClassName, CurrentMethod);
            try
            {
                if (this.btnNext.Enabled) this.btnNext_Click(sender, e);
            }
            catch (System.Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, CurrentMethod, ex.Message, methodStartTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, CurrentMethod, methodStartTime);
            }
		}
        #endregion
    }
}
