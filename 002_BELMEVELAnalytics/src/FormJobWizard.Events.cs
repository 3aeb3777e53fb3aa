/*
 * Event handlers for a multi-page job wizard form. The current step is kept as the integer
 * CurrentPage, which is cast to JobWizardStatus. Next, Back and Finish change CurrentPage and then
 * call SetWizardActivePanel to show the matching panel. Next only advances from the details,
 * objects and schedule steps once that panel's validator returns true. The companies and objects
 * lists can be checked with the keyboard or a right-click menu, and each change revalidates the
 * panel; schedule commands are passed to add, edit and delete routines. Closing is blocked while
 * CreateInProgress is set, and Finished decides the dialog result. Most handlers share one shape:
 * take a start time, optionally log the start, work inside try, and on failure log the message and
 * show it as a critical dialog.
 */
using System;
using System.Data;
using System.Windows.Forms;

using BELMEVEL.Analytics.Classes;

namespace BELMEVEL.Analytics
{

    public partial class FormJobWizard : Form
    {
        #region Local Variables
        /// <summary>
        /// Label passed as the class name to every LogClass call in these handlers, so log entries
        /// from this form can be grouped together.
        /// </summary>
        private string ClassName = "BELMEVEL.Analytics.FormJobWizard";

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// SetLicense is called before InitializeComponent, so whatever it sets up is in place
        /// before the designer-built controls are created.
        /// </summary>
        public FormJobWizard()
        {
            SetLicense();
            InitializeComponent();
        }

        #endregion

        #region Form Events

        /// <summary>
        /// Prepares the form on load by translating its text and then setting up its controls, with
        /// a wait cursor shown during the work. If either step throws, the error is logged and
        /// shown, and the form closes instead of staying open half set up.
        /// </summary>
        private void FormJobWizard_Load(object sender, EventArgs e)
        {
            // dtStart starts as the current time so it is always assigned. When logging is on, it
            // is replaced by the timestamp that WriteMethodStart returns, and that value is passed
            // to the exception and end entries.
            DateTime dtStart = DateTime.Now;
            string sMethodName = "FormJobWizard_Load";
            if (LogClass.LogRequired)
            {
                dtStart = LogClass.WriteMethodStart(ClassName, sMethodName);
            }
            try
            {
                Cursor = Cursors.WaitCursor;
                // TranslateForm runs before SetupForm, so any text that setup derives from the
                // controls is already translated.
                TranslateForm();
                SetupForm();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, dtStart);
                }
                MsgClass.DisplayCritical(this, ex.Message);
                // Close raises FormClosing, so this still goes through the CreateInProgress check
                // and the DialogResult choice made there.
                Close();
            }
            finally
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodEnd(ClassName, sMethodName, dtStart);
                }
                // Restoring the cursor in finally puts it back even when setup failed and the form
                // is closing.
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Decides whether the form may close and what result the caller receives. Closing is
        /// refused while CreateInProgress is true. The dialog result is OK only when Finished is
        /// true and Cancel otherwise, so a caller showing this modally gets OK only after the
        /// wizard has completed.
        /// </summary>
        private void FormJobWizard_FormClosing(object sender, FormClosingEventArgs e)
        {
            DateTime dtStart = DateTime.Now;
            string sMethodName = "FormJobWizard_FormClosing";
            if (LogClass.LogRequired)
            {
                dtStart = LogClass.WriteMethodStart(ClassName, sMethodName);
            }
            try
            {
                // While creation is running, every route to closing (Escape, Cancel, the title
                // bar) is refused here, because each of them ends up in this handler.
                e.Cancel = CreateInProgress;
                // DialogResult is assigned even when the close was just cancelled by the line
                // above.
                if (Finished)
                {
                    DialogResult = DialogResult.OK;
                }
                else
                {
                    DialogResult = DialogResult.Cancel;
                }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, dtStart);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodEnd(ClassName, sMethodName, dtStart);
                }
            }
        }

        /// <summary>
        /// Keyboard shortcuts for the whole form: Escape asks the form to close, and Enter acts
        /// like Next. Only exceptions are logged here, with no start or end entries.
        /// </summary>
        private void FormJobWizard_KeyDown(object sender, KeyEventArgs e)
        {
            DateTime dtStart = DateTime.Now;
            string sMethodName = "FormJobWizard_KeyDown";
            try
            {
                if (e.KeyCode == Keys.Escape)
                {
                    // Escape goes through Close, so it is still refused by FormClosing while
                    // creation is in progress.
                    Close();
                }
                // Checking btnNext.Enabled keeps Enter from moving past a step whose Next button
                // is disabled. The key event args are passed on, and btnNext_Click does not read
                // them.
                if (e.KeyCode == Keys.Enter && btnNext.Enabled)
                {
                    btnNext_Click(sender, e);
                }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, dtStart);
                MsgClass.DisplayCritical(this, ex.Message);
            }
        }

        #endregion

        #region Button Events

        /// <summary>
        /// Moves the wizard one step back. This handler applies no bound to CurrentPage; the panel
        /// shown is whatever SetWizardActivePanel makes of the lowered value.
        /// </summary>
        private void btnBack_Click(object sender, EventArgs e)
        {
            DateTime dtStart = DateTime.Now;
            string sMethodName = "btnBack_Click";
            if (LogClass.LogRequired)
            {
                dtStart = LogClass.WriteMethodStart(ClassName, sMethodName);
            }
            try
            {
                Cursor = Cursors.WaitCursor;
                CurrentPage -= 1;
                SetWizardActivePanel();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, dtStart);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodEnd(ClassName, sMethodName, dtStart);
                }
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Advances the wizard one step, but for the details, objects and schedule steps only after
        /// the matching Validate...Panel call returns true. When validation fails, break leaves
        /// CurrentPage unchanged, so the user stays on the page. When it passes, goto default runs
        /// the shared increment. For example, on SetupObjects with ValidateObjectsPanel returning
        /// true, CurrentPage goes up by one and the next panel is shown; if it returns false,
        /// nothing changes.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            DateTime dtStart = DateTime.Now;
            string sMethodName = "btnNext_Click";
            if (LogClass.LogRequired)
            {
                dtStart = LogClass.WriteMethodStart(ClassName, sMethodName);
            }
            try
            {
                Cursor = Cursors.WaitCursor;
                // Any CurrentPage value without its own case, including SetupCompanies, falls into
                // default and advances with no validation in this handler.
                switch ((JobWizardStatus)CurrentPage)
                {
                    case JobWizardStatus.SetupDetails:
                        if (!ValidateDetailsPanel())
                        {
                            break;
                        }
                        // goto default sends every validated step through the same increment and
                        // panel switch, so the advance logic lives in one place.
                        goto default;

                    case JobWizardStatus.SetupObjects:
                        if (!ValidateObjectsPanel())
                        {
                            break;
                        }
                        goto default;

                    case JobWizardStatus.SetupSchedule:

                        if (!ValidateSchedulesPanel())
                        {
                            break;
                        }
                        goto default;

                    // The welcome page has nothing to validate, so it shares the default branch
                    // directly.
                    case JobWizardStatus.WizardWelcome:
                    default:
                        CurrentPage += 1;
                        SetWizardActivePanel();
                        break;
                }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, dtStart);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodEnd(ClassName, sMethodName, dtStart);
                }
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Jumps straight to the SetupFinal step, skipping any steps in between and the validation
        /// that Next would have run on them.
        /// </summary>
        private void btnFinish_Click(object sender, EventArgs e)
        {
            DateTime dtStart = DateTime.Now;
            string sMethodName = "btnFinish_Click";
            if (LogClass.LogRequired)
            {
                dtStart = LogClass.WriteMethodStart(ClassName, sMethodName);
            }
            try
            {
                Cursor = Cursors.WaitCursor;
                // CurrentPage is set to an absolute value here, not incremented, so Finish lands
                // on the final step from any page.
                CurrentPage = (int)JobWizardStatus.SetupFinal;
                SetWizardActivePanel();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, dtStart);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodEnd(ClassName, sMethodName, dtStart);
                }
                Cursor = Cursors.Default;
            }

        }

        /// <summary>
        /// Only asks the form to close. The dialog result, and whether the close is allowed at all,
        /// are decided in FormClosing.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            DateTime dtStart = DateTime.Now;
            string sMethodName = "btnCancel_Click";
            if (LogClass.LogRequired)
            {
                dtStart = LogClass.WriteMethodStart(ClassName, sMethodName);
            }
            try
            {
                Close();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, dtStart);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodEnd(ClassName, sMethodName, dtStart);
                }
            }
        }

        #endregion

        #region General Events
        /// <summary>
        /// Runs before the Cancel button handles a key. On the SetupDetails step it starts an edit
        /// in pgiAnalyticsSite; on the companies, objects and schedule steps it does nothing. Only
        /// exceptions are logged here.
        /// </summary>
        private void btnCancel_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            DateTime dtStart = DateTime.Now;
            string sMethodName = "btnCancel_PreviewKeyDown";
            try
            {


                switch ((JobWizardStatus)CurrentPage)
                {
                    case JobWizardStatus.SetupDetails:
                        // setup the proper focus and the edit in the Propgrid.
                        pgiAnalyticsSite.StartEdit();
                        break;

                    case JobWizardStatus.SetupCompanies:
                        break;

                    case JobWizardStatus.SetupObjects:

                        break;

                    case JobWizardStatus.SetupSchedule:

                        break;
                }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, dtStart);
                MsgClass.DisplayCritical(this, ex.Message);
            }
        }

        /// <summary>
        /// Saves the welcome-page preference as soon as the box changes. The stored ShowWelcome
        /// value is the inverse of the check state, so ticking "don't show" saves false and
        /// clearing it saves true.
        /// </summary>
        private void chkDontShowWelcome_CheckedChanged(object sender, EventArgs e)
        {
            DateTime dtStart = DateTime.Now;
            string sMethodName = "chkDontShowWelcome_CheckedChanged";
            if (LogClass.LogRequired)
            {
                dtStart = LogClass.WriteMethodStart(ClassName, sMethodName);
            }
            try
            {
                Cursor = Cursors.WaitCursor;
                // The setting is written under the "JobWizard" section on every toggle, so there
                // is no separate save step.
                Helper.SaveSetting("JobWizard", "ShowWelcome", !chkDontShowWelcome.Checked);
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, dtStart);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodEnd(ClassName, sMethodName, dtStart);
                }
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Keyboard handling inside the details property grid, with its logging switched by
        /// ServerLogRequired. Only a shift argument of 0 is acted on: key code 27 closes the form,
        /// and key code 13 acts like Next when Next is enabled. Shift value 1 is matched but does
        /// nothing, and any other shift value matches no case.
        /// </summary>
        private void pgDetails_KeyDownEvent(object sender, AxXtremePropertyGrid._DPropertyGridEvents_KeyDownEvent e)
        {
            DateTime dtStart = DateTime.Now;
            string sMethodName = "pgDetails_KeyDownEvent";
            if (LogClass.ServerLogRequired)
            {
                dtStart = LogClass.WriteMethodStart(ClassName, sMethodName);
            }
            try
            {
                switch (e.shift)
                {
                    case 0:
                        if (e.keyCode == 27)    // Escape
                        {
                            Close();
                        }
                        // Enter moves on only when Next is enabled, matching the form-level Enter
                        // shortcut.
                        if (e.keyCode == 13 && btnNext.Enabled)
                        {
                            // Null sender and args are passed because btnNext_Click uses neither
                            // of them.
                            btnNext_Click(null, null);
                        }
                        break;
                    case 1:
                        break;
                }
            }
            catch (Exception ex)
            {
                if (LogClass.ServerLogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, dtStart);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.ServerLogRequired)
                {
                    LogClass.WriteMethodEnd(ClassName, sMethodName, dtStart);
                }
            }
        }

        /// <summary>
        /// Reacts to an edited value in the details grid. When the edited item is the ServerDetails
        /// entry, the site server details are fetched first. Then the whole details panel is
        /// revalidated and the grid is redrawn so it shows the new values and validation state.
        /// </summary>
        private void pgDetails_ValueChanged(object sender, AxXtremePropertyGrid._DPropertyGridEvents_ValueChangedEvent e)
        {
            DateTime dtStart = DateTime.Now;
            string sMethodName = "pgDetails_ValueChanged";
            if (LogClass.ServerLogRequired)
            {
                dtStart = LogClass.WriteMethodStart(ClassName, sMethodName);
            }
            try
            {
                Cursor = Cursors.WaitCursor;
                int iItemid = e.item.Id;
                // GetSiteServerDetails runs before ValidateDetailsPanel, so validation sees the
                // details just fetched and not the earlier ones.
                if (iItemid == (int)AnalyticsJobWizardDetailsSubItem.ServerDetails)
                {
                    GetSiteServerDetails();
                }
                // This validation result is not checked here. The call runs for its effects on the
                // panel, and Next runs the same validation again before advancing.
                ValidateDetailsPanel();
                pgDetails.Refresh();
            }
            catch (Exception ex)
            {
                if (LogClass.ServerLogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, dtStart);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.ServerLogRequired)
                {
                    LogClass.WriteMethodEnd(ClassName, sMethodName, dtStart);
                }
                Cursor = Cursors.Default;
            }
        }
        #endregion General Events

        #region Company Events

        /// <summary>
        /// Used to detect when a checkbox is clicked.
        /// </summary>
        private void repCompanies_ItemCheck(object sender, AxXtremeReportControl._DReportControlEvents_ItemCheckEvent e)
        {
            // Revalidates the companies panel after every check change, so the state that
            // validation drives follows each click. Errors are shown against ParentForm, and
            // logging is switched by ServerLogRequired.
            DateTime dtStart = DateTime.Now;
            string sMethodName = "repCompanies_ItemCheck";
            if (LogClass.ServerLogRequired)
            {
                dtStart = LogClass.WriteMethodStart(ClassName, sMethodName);
            }
            try
            {
                ValidateCompaniesPanel();
            }
            catch (Exception ex)
            {
                if (LogClass.ServerLogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, dtStart);
                MsgClass.DisplayCritical(ParentForm, ex.Message);
            }
            finally
            {
                if (LogClass.ServerLogRequired)
                {
                    LogClass.WriteMethodEnd(ClassName, sMethodName, dtStart);
                }
            }
        }

        /// <summary>
        /// Keyboard handling for the companies list. Escape closes the form, Space toggles the
        /// selection, and Enter acts like Next when it is enabled. The three checks are separate
        /// ifs, but one key code can match only one of them.
        /// </summary>
        private void repCompanies_KeyDownEvent(object sender, AxXtremeReportControl._DReportControlEvents_KeyDownEvent e)
        {
            DateTime dtStart = DateTime.Now;
            string sMethodName = "repCompanies_KeyDownEvent";
            if (LogClass.LogRequired)
            {
                dtStart = LogClass.WriteMethodStart(ClassName, sMethodName);
            }
            try
            {
                if (e.keyCode == 27)	// Escape
                {
                    Close();
                }
                if (e.keyCode == 32) // Space
                {
                    // Space flips the first item's check in every selected row. For example, with
                    // three rows selected, one a group row and two company rows (one checked, one
                    // not), the two company rows swap states and the group row is left alone.
                    foreach (XtremeReportControl.ReportRow reportRow in repCompanies.SelectedRows)
                    {
                        // Group rows are skipped because only record rows carry the check item
                        // that is flipped.
                        if (!reportRow.GroupRow)
                        {
                            XtremeReportControl.IReportRecord repRecord = (XtremeReportControl.ReportRecord)reportRow.Record;
                            repRecord[0].Checked = !repRecord[0].Checked;
                        }
                    }
                    // Redraw runs after all the toggles so the list shows the new check states
                    // once. Validation then runs on the final set.
                    repCompanies.Redraw();
                    ValidateCompaniesPanel();
                }
                if (e.keyCode == 13 && btnNext.Enabled)
                {
                    btnNext_Click(null, null);
                }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, dtStart);
                MsgClass.DisplayCritical(ParentForm, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodEnd(ClassName, sMethodName, dtStart);
                }
            }

        }

        /// <summary>
        /// On a right click over the companies list, builds a context menu and shows it at the
        /// mouse position. The menu offers Select All, Select, Deselect and Deselect All. Whether
        /// Select All and Deselect All are enabled is decided later in cmdCompanies_UpdateEvent.
        /// The popup bar is added to cmdCompanies again on every right click.
        /// </summary>
        private void repCompanies_MouseUpEvent(object sender, AxXtremeReportControl._DReportControlEvents_MouseUpEvent e)
        {
            DateTime dtStart = DateTime.Now;
            string sMethodName = "repCompanies_MouseUpEvent";
            if (LogClass.ServerLogRequired)
            {
                dtStart = LogClass.WriteMethodStart(ClassName, sMethodName);
            }
            try
            {
                if (e.button == 2)	// right click
                {
                    XtremeCommandBars.CommandBar popup = cmdCompanies.Add("CompanyPopup", XtremeCommandBars.XTPBarPosition.xtpBarPopup);
                    XtremeCommandBars.CommandBarControls cbControls = popup.Controls;

                    Classes.Codejock.AddButton(cbControls, XtremeCommandBars.XTPControlType.xtpControlButton, (int)AnalyticsSystemCompanyCommandBarIDs.SelectAll, "Select All Companies", true);

                    XtremeCommandBars.CommandBarControl cbc;
                    // With exactly one row selected, only the action that would change it is
                    // enabled: Select if it is unchecked, Deselect if it is checked. With zero or
                    // several rows selected, the else branch enables both.
                    if (repCompanies.SelectedRows.Count == 1)
                    {
                        bool bChecked;
                        // A group row has no check item of its own, so it is treated as unchecked:
                        // Select is enabled and Deselect is disabled.
                        if (((XtremeReportControl.ReportRow)repCompanies.SelectedRows[0]).GroupRow)
                        {
                            bChecked = false;
                        }
                        else
                        {
                            XtremeReportControl.IReportRecordItem repItem2 = ((XtremeReportControl.ReportRow)repCompanies.SelectedRows[0]).Record.Items[0];
                            bChecked = repItem2.Checked;
                        }
                        cbc = Classes.Codejock.AddButton(cbControls, XtremeCommandBars.XTPControlType.xtpControlButton, (int)AnalyticsSystemCompanyCommandBarIDs.Select, "Select Company", false);
                        cbc.Enabled = !bChecked;
                        cbc = Classes.Codejock.AddButton(cbControls, XtremeCommandBars.XTPControlType.xtpControlButton, (int)AnalyticsSystemCompanyCommandBarIDs.Deselect, "Deselect Company", false);
                        cbc.Enabled = bChecked;
                    }
                    else
                    {
                        cbc = Classes.Codejock.AddButton(cbControls, XtremeCommandBars.XTPControlType.xtpControlButton, (int)AnalyticsSystemCompanyCommandBarIDs.Select, "Select Companies", false);
                        cbc.Enabled = true;
                        cbc = Classes.Codejock.AddButton(cbControls, XtremeCommandBars.XTPControlType.xtpControlButton, (int)AnalyticsSystemCompanyCommandBarIDs.Deselect, "Deselect Companies", false);
                        cbc.Enabled = true;
                    }
                    Classes.Codejock.AddButton(cbControls, XtremeCommandBars.XTPControlType.xtpControlButton, (int)AnalyticsSystemCompanyCommandBarIDs.DeselectAll, "Deselect All Companies", false);

                    // Control.MousePosition is in screen coordinates, and the popup opens to the
                    // right of that point.
                    popup.ShowPopup(XtremeCommandBars.XTPTrackPopupFlags.xtpTrackPopupRight, Control.MousePosition.X, Control.MousePosition.Y);
                }
            }
            catch (Exception ex)
            {
                if (LogClass.ServerLogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, dtStart);
                MsgClass.DisplayCritical(ParentForm, ex.Message);
            }
            finally
            {
                if (LogClass.ServerLogRequired)
                {
                    LogClass.WriteMethodEnd(ClassName, sMethodName, dtStart);
                }
            }
        }

        /// <summary>
        /// Carries out a companies menu command by calling SelectCompanyItems. The first argument
        /// is the new check state, and the second is whether the command applies to all rows or
        /// only the selected ones. For example, Deselect All calls SelectCompanyItems(false, true).
        /// </summary>
        private void cmdCompanies_Execute(object sender, AxXtremeCommandBars._DCommandBarsEvents_ExecuteEvent e)
        {
            DateTime dtStart = DateTime.Now;
            string sMethodName = "cmdCompanies_Execute";
            try
            {
                switch (e.control.Id)
                {
                    case (int)AnalyticsSystemCompanyCommandBarIDs.Select:
                        SelectCompanyItems(true, false);
                        break;

                    case (int)AnalyticsSystemCompanyCommandBarIDs.Deselect:
                        SelectCompanyItems(false, false);
                        break;

                    case (int)AnalyticsSystemCompanyCommandBarIDs.SelectAll:
                        SelectCompanyItems(true, true);
                        break;

                    case (int)AnalyticsSystemCompanyCommandBarIDs.DeselectAll:
                        SelectCompanyItems(false, true);
                        break;
                }
                // Validation runs after every command, including an id that matched no case, so
                // the panel state always follows the menu action.
                ValidateCompaniesPanel();
            }
            catch (Exception ex)
            {
                if (LogClass.ServerLogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, dtStart);
                MsgClass.DisplayCritical(ParentForm, ex.Message);
            }
        }

        /// <summary>
        /// Lays out the companies list so that it fills the command bars' client area below the
        /// bar. The event args are not changed; the report control is moved and sized directly.
        /// </summary>
        private void cmdCompanies_GetClientBordersWidth(object sender, AxXtremeCommandBars._DCommandBarsEvents_GetClientBordersWidthEvent e)
        {
            DateTime dtStart = DateTime.Now;
            string sMethodName = "cmdCompanies_GetClientBordersWidth";

            int iLeft;
            int iTop;
            int iRight;
            int iBottom;

            try
            {
                // GetClientRect returns the edges of the client area. With values of 0, 0, 400 and
                // 300 and a bar height of 30, the list gets Left 0, Top 30, Width 400 and Height
                // 270.
                cmdCompanies.GetClientRect(out iLeft, out iTop, out iRight, out iBottom);

                repCompanies.Left = iLeft;
                // Adding the bar height to Top and subtracting it from Height keeps the list from
                // sitting under the command bar.
                repCompanies.Top = iTop + cmdCompanies.Height;
                repCompanies.Width = iRight - iLeft;
                repCompanies.Height = iBottom - iTop - cmdCompanies.Height;
            }
            catch (Exception ex)
            {
                if (LogClass.ServerLogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, dtStart);
                MsgClass.DisplayCritical(ParentForm, ex.Message);
            }
        }

        /// <summary>
        /// Enables Select All and Deselect All only while the list holds at least one record, so an
        /// empty list leaves both greyed out. Other command ids are left as they are.
        /// </summary>
        private void cmdCompanies_UpdateEvent(object sender, AxXtremeCommandBars._DCommandBarsEvents_UpdateEvent e)
        {
            DateTime dtStart = DateTime.Now;
            string sMethodName = "cmdCompanies_UpdateEvent";
            try
            {
                switch (e.control.Id)
                {
                    case (int)AnalyticsSystemCompanyCommandBarIDs.SelectAll:
                        e.control.Enabled = repCompanies.Records.Count > 0;
                        break;

                    case (int)AnalyticsSystemCompanyCommandBarIDs.DeselectAll:
                        e.control.Enabled = repCompanies.Records.Count > 0;
                        break;
                }
            }
            catch (Exception ex)
            {
                if (LogClass.ServerLogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, dtStart);
                MsgClass.DisplayCritical(ParentForm, ex.Message);
            }
        }

        #endregion Company Events

        #region Objects Events

        /// <summary>
        /// Used to detect when a checkbox is clicked.
        /// </summary>
        private void repObjects_ItemCheck(object sender, AxXtremeReportControl._DReportControlEvents_ItemCheckEvent e)
        {
            // Revalidates the objects panel after every check change in the objects list, in the
            // same way as the companies list. Logging is switched by ServerLogRequired.
            DateTime dtStart = DateTime.Now;
            string sMethodName = "repObjects_ItemCheck";
            if (LogClass.ServerLogRequired)
            {
                dtStart = LogClass.WriteMethodStart(ClassName, sMethodName);
            }
            try
            {
                ValidateObjectsPanel();
            }
            catch (Exception ex)
            {
                if (LogClass.ServerLogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, dtStart);
                MsgClass.DisplayCritical(ParentForm, ex.Message);
            }
            finally
            {
                if (LogClass.ServerLogRequired)
                {
                    LogClass.WriteMethodEnd(ClassName, sMethodName, dtStart);
                }
            }
        }

        /// <summary>
        /// Keyboard handling for the objects list, matching the companies list: Escape closes the
        /// form, Space toggles the check of each selected non-group row, and Enter acts like Next
        /// when Next is enabled.
        /// </summary>
        private void repObjects_KeyDownEvent(object sender, AxXtremeReportControl._DReportControlEvents_KeyDownEvent e)
        {
            DateTime dtStart = DateTime.Now;
            string sMethodName = "repObjects_KeyDownEvent";
            if (LogClass.LogRequired)
            {
                dtStart = LogClass.WriteMethodStart(ClassName, sMethodName);
            }
            try
            {
                if (e.keyCode == 27)	// Escape
                {
                    Close();
                }
                if (e.keyCode == 32) // Space
                {
                    foreach (XtremeReportControl.ReportRow reportRow in repObjects.SelectedRows)
                    {
                        if (!reportRow.GroupRow)
                        {
                            XtremeReportControl.IReportRecord repRecord = (XtremeReportControl.ReportRecord)reportRow.Record;
                            repRecord[0].Checked = !repRecord[0].Checked;
                        }
                    }
                    // The objects list is redrawn once after all the toggles, and then
                    // ValidateObjectsPanel reads the final check states.
                    repObjects.Redraw();
                    ValidateObjectsPanel();
                }
                if (e.keyCode == 13 && btnNext.Enabled)
                {
                    // Enter here leads to ValidateObjectsPanel inside btnNext_Click when the
                    // current step is SetupObjects, so the step only advances if that validation
                    // passes.
                    btnNext_Click(null, null);
                }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, dtStart);
                MsgClass.DisplayCritical(ParentForm, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodEnd(ClassName, sMethodName, dtStart);
                }
            }

        }

        /// <summary>
        /// Builds and shows the right-click menu for the objects list using the
        /// AnalyticsObjectCommandBarIDs values. The enabling rules are the same as for companies:
        /// with one row selected, only the action that changes its state is enabled, and a group
        /// row counts as unchecked.
        /// </summary>
        private void repObjects_MouseUpEvent(object sender, AxXtremeReportControl._DReportControlEvents_MouseUpEvent e)
        {
            DateTime dtStart = DateTime.Now;
            string sMethodName = "repObjects_MouseUpEvent";
            if (LogClass.ServerLogRequired)
            {
                dtStart = LogClass.WriteMethodStart(ClassName, sMethodName);
            }
            try
            {
                if (e.button == 2)	// right click
                {
                    XtremeCommandBars.CommandBar popup = cmdObjects.Add("ObjectPopup", XtremeCommandBars.XTPBarPosition.xtpBarPopup);
                    XtremeCommandBars.CommandBarControls cbControls = popup.Controls;

                    Classes.Codejock.AddButton(cbControls, XtremeCommandBars.XTPControlType.xtpControlButton, (int)AnalyticsObjectCommandBarIDs.SelectAll, "Select All Objects", true);

                    XtremeCommandBars.CommandBarControl cbc;
                    // With zero or several rows selected, both Select and Deselect are offered.
                    if (repObjects.SelectedRows.Count == 1)
                    {
                        bool bChecked;
                        if (((XtremeReportControl.ReportRow)repObjects.SelectedRows[0]).GroupRow)
                        {
                            bChecked = false;
                        }
                        else
                        {
                            XtremeReportControl.IReportRecordItem repItem2 = ((XtremeReportControl.ReportRow)repObjects.SelectedRows[0]).Record.Items[0];
                            bChecked = repItem2.Checked;
                        }
                        cbc = Classes.Codejock.AddButton(cbControls, XtremeCommandBars.XTPControlType.xtpControlButton, (int)AnalyticsObjectCommandBarIDs.Select, "Select Object", false);
                        cbc.Enabled = !bChecked;
                        cbc = Classes.Codejock.AddButton(cbControls, XtremeCommandBars.XTPControlType.xtpControlButton, (int)AnalyticsObjectCommandBarIDs.Deselect, "Deselect Object", false);
                        cbc.Enabled = bChecked;
                    }
                    else
                    {
                        cbc = Classes.Codejock.AddButton(cbControls, XtremeCommandBars.XTPControlType.xtpControlButton, (int)AnalyticsObjectCommandBarIDs.Select, "Select Objects", false);
                        cbc.Enabled = true;
                        cbc = Classes.Codejock.AddButton(cbControls, XtremeCommandBars.XTPControlType.xtpControlButton, (int)AnalyticsObjectCommandBarIDs.Deselect, "Deselect Objects", false);
                        cbc.Enabled = true;
                    }
                    Classes.Codejock.AddButton(cbControls, XtremeCommandBars.XTPControlType.xtpControlButton, (int)AnalyticsObjectCommandBarIDs.DeselectAll, "Deselect All Objects", false);

                    popup.ShowPopup(XtremeCommandBars.XTPTrackPopupFlags.xtpTrackPopupRight, Control.MousePosition.X, Control.MousePosition.Y);
                }
            }
            catch (Exception ex)
            {
                if (LogClass.ServerLogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, dtStart);
                MsgClass.DisplayCritical(ParentForm, ex.Message);
            }
            finally
            {
                if (LogClass.ServerLogRequired)
                {
                    LogClass.WriteMethodEnd(ClassName, sMethodName, dtStart);
                }
            }
        }

        /// <summary>
        /// Carries out an objects menu command through SelectObjectItems, with the new check state
        /// and the all-rows flag, and then revalidates the objects panel whatever id was executed.
        /// </summary>
        private void cmdObjects_Execute(object sender, AxXtremeCommandBars._DCommandBarsEvents_ExecuteEvent e)
        {
            DateTime dtStart = DateTime.Now;
            string sMethodName = "cmdObjects_Execute";
            try
            {
                switch (e.control.Id)
                {
                    case (int)AnalyticsObjectCommandBarIDs.Select:
                        SelectObjectItems(true, false);
                        break;

                    case (int)AnalyticsObjectCommandBarIDs.Deselect:
                        SelectObjectItems(false, false);
                        break;

                    case (int)AnalyticsObjectCommandBarIDs.SelectAll:
                        SelectObjectItems(true, true);
                        break;

                    case (int)AnalyticsObjectCommandBarIDs.DeselectAll:
                        SelectObjectItems(false, true);
                        break;
                }
                // Revalidating here keeps the panel state in line with the new selection before
                // the user presses Next.
                ValidateObjectsPanel();
            }
            catch (Exception ex)
            {
                if (LogClass.ServerLogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, dtStart);
                MsgClass.DisplayCritical(ParentForm, ex.Message);
            }
        }

        /// <summary>
        /// Places the objects list under the command bar inside the client rectangle, with the same
        /// arithmetic as the companies layout: Top is moved down and Height reduced by the bar
        /// height.
        /// </summary>
        private void cmdObjects_GetClientBordersWidth(object sender, AxXtremeCommandBars._DCommandBarsEvents_GetClientBordersWidthEvent e)
        {
            DateTime dtStart = DateTime.Now;
            string sMethodName = "cmdObjects_GetClientBordersWidth";

            int iLeft;
            int iTop;
            int iRight;
            int iBottom;

            try
            {
                cmdObjects.GetClientRect(out iLeft, out iTop, out iRight, out iBottom);

                repObjects.Left = iLeft;
                repObjects.Top = iTop + cmdObjects.Height;
                repObjects.Width = iRight - iLeft;
                repObjects.Height = iBottom - iTop - cmdObjects.Height;
            }
            catch (Exception ex)
            {
                if (LogClass.ServerLogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, dtStart);
                MsgClass.DisplayCritical(ParentForm, ex.Message);
            }
        }

        /// <summary>
        /// Select All and Deselect All for objects are enabled only when repObjects has at least
        /// one record.
        /// </summary>
        private void cmdObjects_UpdateEvent(object sender, AxXtremeCommandBars._DCommandBarsEvents_UpdateEvent e)
        {
            DateTime dtStart = DateTime.Now;
            string sMethodName = "cmdObjects_UpdateEvent";
            try
            {
                switch (e.control.Id)
                {
                    case (int)AnalyticsObjectCommandBarIDs.SelectAll:
                        e.control.Enabled = repObjects.Records.Count > 0;
                        break;

                    case (int)AnalyticsObjectCommandBarIDs.DeselectAll:
                        e.control.Enabled = repObjects.Records.Count > 0;
                        break;
                }
            }
            catch (Exception ex)
            {
                if (LogClass.ServerLogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, dtStart);
                MsgClass.DisplayCritical(ParentForm, ex.Message);
            }
        }

        #endregion Objects Events

        #region Schedule Events

        /// <summary>
        /// Dispatches schedule toolbar commands to AddSchedule, MaintainSchedule or DeleteSchedule.
        /// Unlike the companies and objects handlers, no panel validation runs afterwards;
        /// ValidateSchedulesPanel runs when Next is pressed on the schedule step. Ids that match no
        /// case do nothing.
        /// </summary>
        private void cmdSchedule_Execute(object sender, AxXtremeCommandBars._DCommandBarsEvents_ExecuteEvent e)
        {
            DateTime dtStart = DateTime.Now;
            string sMethodName = "cmdSchedule_Execute";
            try
            {
                switch (e.control.Id)
                {
                    case (int)AnalyticsJobWizardScheduleCommandBarIDs.AddSchedule:
                        AddSchedule();
                        break;

                    case (int)AnalyticsJobWizardScheduleCommandBarIDs.EditSchedule:
                        MaintainSchedule();
                        break;

                    case (int)AnalyticsJobWizardScheduleCommandBarIDs.DeleteSchedule:
                        DeleteSchedule();
                        break;

                    case (int)AnalyticsJobWizardScheduleCommandBarIDs.RefreshSchedule:
                        // not supported for Wizard
                        break;
                }
            }
            catch (Exception ex)
            {
                if (LogClass.ServerLogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, dtStart);
                MsgClass.DisplayCritical(ParentForm, ex.Message);
            }
        }

        /// <summary>
        /// Sizes the schedule list to fill the command bars' client area below the bar. For
        /// example, client edges of 10, 5, 510 and 305 with a bar height of 25 give Left 10, Top
        /// 30, Width 500 and Height 275.
        /// </summary>
        private void cmdSchedule_GetClientBordersWidth(object sender, AxXtremeCommandBars._DCommandBarsEvents_GetClientBordersWidthEvent e)
        {
            DateTime dtStart = DateTime.Now;
            string sMethodName = "cmdSchedule_GetClientBordersWidth";

            int iLeft;
            int iTop;
            int iRight;
            int iBottom;

            try
            {
                cmdSchedule.GetClientRect(out iLeft, out iTop, out iRight, out iBottom);

                repSchedule.Left = iLeft;
                repSchedule.Top = iTop + cmdSchedule.Height;
                repSchedule.Width = iRight - iLeft;
                repSchedule.Height = iBottom - iTop - cmdSchedule.Height;
            }
            catch (Exception ex)
            {
                if (LogClass.ServerLogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, dtStart);
                MsgClass.DisplayCritical(ParentForm, ex.Message);
            }
        }
        #endregion Schedule Events

    }
}
#pragma warning restore 1591
