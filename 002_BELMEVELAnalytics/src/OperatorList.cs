/*
 * Shows a list of operators, read from an application-server XML feed, in a Codejock report
 * control with a checkbox column. The checkboxes mark the selected operators, and the host reads,
 * sets and compares that selection as DataSets. SetupScreen builds the five columns and restores
 * the saved layout, PopulateOperatorList fills records into those columns, and SelectOperators
 * re-checks them from an existing selection, while GetSelectedOperators and SelectionChanged read
 * the checkboxes back. LoadComplete is cleared while code fills or re-checks the list, so
 * repOperators_ItemCheck ignores those writes, and the finally blocks set it again. The
 * right-click popup's button Ids pass through CommandBars_Execute to SelectReportItems, and both
 * that path and ItemCheck keep the current user's own row checked.
 */
using System;
using System.Data;
using System.Xml;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using Codejock = BELMEVEL.Analytics.Classes.Codejock;
using Helper = BELMEVEL.Analytics.Classes.Helper;
using CurrentUser = BELMEVEL.Analytics.Classes.CurrentUser;
using MsgClass = BELMEVEL.Analytics.Classes.MsgClass;
using XtremeReportControl;
using XtremeCommandBars;

namespace BELMEVEL.Analytics 
{
    public partial class OperatorList : UserControl
    {
        /// <summary>
        /// Passed to every LogClass call so that log entries name this control.
        /// </summary>
        private string ClassName = "BELMEVEL.Analytics.OperatorList";

        /// <summary>
        /// Raised from repOperators_ItemCheck after a checkbox change made while LoadComplete is
        /// true, with null sender and args, so subscribers get no event data.
        /// </summary>
        public event System.EventHandler OperatorSelected;
        /// <summary>
        /// Raised when Escape is pressed in the report, again with null sender and args.
        /// </summary>
        public event System.EventHandler EscapeSelected;
        /// <summary>
        /// Raised when Enter is pressed in the report, with null sender and args.
        /// </summary>
        public event System.EventHandler EnterButtonPressed;

        /// <summary>
        /// Column indices into each record. They must match the order of the AddColumn calls in
        /// SetupScreen and the order of the value array in PopulateOperatorList. The check column
        /// holds an empty string and carries only the checkbox.
        /// </summary>
        private const int COLUMN_CHECK = 0;
        private const int COLUMN_OPERATOR = 1;
        private const int COLUMN_NAME = 2;
        private const int COLUMN_VIEWER = 3;
        private const int COLUMN_ADMINISTRATOR = 4;

        /// <summary>
        /// Ids given to the popup buttons in repOperators_MouseUpEvent, and matched again in
        /// CommandBars_Execute to pick the SelectReportItems arguments.
        /// </summary>
        private const int BTN_SELECT_ALL = 100;
        private const int BTN_SELECT = 101;
        private const int BTN_DESELECT = 102;
        private const int BTN_DESLECT_ALL = 103;

        /// <summary>
        /// Created only in SetLicense, which the constructor calls only when Helper.RunEnvironment
        /// is true. SetVisualThemes loads resource images into both.
        /// </summary>
        private CommandBarsGlobalSettingsClass myCommandBar;
        private ReportControlGlobalSettingsClass myReportControl;

        /// <summary>
        /// ColumnClicked is set by a header click so that the mouse-up which follows shows no
        /// popup. LoadComplete gates repOperators_ItemCheck.
        /// </summary>
        private bool ColumnClicked = false;
        private bool LoadComplete = false;

        /// <summary>
        /// Filled with translated captions each time PopulateOperatorList runs.
        /// </summary>
        private string sSelectOperator;
        private string sSelectOperators;
        private string sDeselectOperator;
        private string sDeselectOperators;

        /// <summary>
        /// The license objects are set up ahead of InitializeComponent, which creates the ActiveX
        /// controls, so the license values are in place before those controls exist.
        /// </summary>
        public OperatorList()
        {
            if (Helper.RunEnvironment) SetLicense();

            InitializeComponent();
        }

        /// <summary>
        /// Maps the clicked popup button to SelectReportItems(State, AllRows): Select All gives
        /// (true, true), Select gives (true, false), Deselect gives (false, false) and Deselect All
        /// gives (false, true). Any other Id does nothing.
        /// </summary>
        private void CommandBars_Execute(object sender, AxXtremeCommandBars._DCommandBarsEvents_ExecuteEvent e)
        {
            DateTime StartTime = System.DateTime.Now;
            string MethodName = "CommandBars_Execute";
            // StartTime starts as the current time and is replaced by the value from
            // WriteMethodStart when logging is on. That value is then handed to the exception and
            // end entries so they match the start entry.
            if (LogClass.LogRequired) StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
            try
            {
                switch (e.control.Id)
                {
                    case BTN_SELECT_ALL:
                        {
                            SelectReportItems(true, true);
                            break;
                        }
                    case BTN_SELECT:
                        {
                            SelectReportItems(true, false);
                            break;
                        }
                    case BTN_DESELECT:
                        {
                            SelectReportItems(false, false);
                            break;
                        }
                    case BTN_DESLECT_ALL:
                        {
                            SelectReportItems(false, true);
                            break;
                        }
                }
            }
            catch (Exception e1)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, MethodName, e1.Message, StartTime);
                // As an event handler this shows the error to the user instead of rethrowing it,
                // so the failure does not escape into the ActiveX event dispatch.
                MsgClass.DisplayCritical(this.ParentForm, e1.Message);
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
            }
        }

        /// <summary>
        /// Only raises the flag. repOperators_MouseUpEvent reads it and clears it on the next
        /// mouse-up.
        /// </summary>
        private void repOperators_ColumnClick(object sender, AxXtremeReportControl._DReportControlEvents_ColumnClickEvent e)
        {
            DateTime StartTime = System.DateTime.Now;
            string MethodName = "repOperators_ColumnClick";
            if (LogClass.LogRequired) StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
            try
            {
                ColumnClicked = true;
            }
            catch (Exception e1)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, MethodName, e1.Message, StartTime);
                MsgClass.DisplayCritical(this.ParentForm, e1.Message);
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
            }
        }

        /// <summary>
        /// Enforces that the current user's own row stays checked, and tells the host that the
        /// selection changed.
        /// </summary>
        private void repOperators_ItemCheck(object sender, AxXtremeReportControl._DReportControlEvents_ItemCheckEvent e)
        {
            DateTime StartTime = System.DateTime.Now;
            string MethodName = "repOperators_ItemCheck";
            if (LogClass.LogRequired) StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
            try
            {
                // PopulateOperatorList and SelectOperators clear LoadComplete while they write
                // checkboxes, so their changes neither trigger the own-row rule nor raise
                // OperatorSelected.
                if (LoadComplete)
                {
                    // An event without an item is ignored. The finally block still writes the end
                    // log entry.
                    if (e.item == null) return;

                    // Compares the row's Operator cell with the logged-in user's code through
                    // string.Compare, which is case-sensitive. On a match the checkbox is forced
                    // back on.
                    if (string.Compare(((ReportRow)e.row).Record[COLUMN_OPERATOR].Value.ToString(), BELMEVEL.Analytics.Classes.CurrentUser.UserCode) == 0)
                    {
                        // The message is shown only when the user has just cleared the box. It is
                        // shown over Helper.MainForm rather than the parent form.
                        if (!((ReportRecordItem)e.item).Checked)
                        {
                            BELMEVEL.Analytics.Classes.MsgClass.DisplayCritical(BELMEVEL.Analytics.Classes.Helper.MainForm, BELMEVEL.Analytics.Classes.MsgClass.Item(55));
                        }

                        ((ReportRecordItem)e.item).Checked = true;
                    }

                    // Raised for every check change once loading is done, including a click on the
                    // user's own row that was just undone.
                    if (this.OperatorSelected != null) this.OperatorSelected(null, null);
                }
            }
            catch (Exception e1)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, MethodName, e1.Message, StartTime);
                MsgClass.DisplayCritical(this.ParentForm, e1.Message);
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
            }
        }

        /// <summary>
        /// Escape, Space and Enter are checked one after another, each on its own. Other keys do
        /// nothing.
        /// </summary>
        private void repOperators_KeyDownEvent(object sender, AxXtremeReportControl._DReportControlEvents_KeyDownEvent e)
        {
            DateTime StartTime = System.DateTime.Now;
            string MethodName = "repOperators_KeyDownEvent";
            if (LogClass.LogRequired) StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
            try
            {
                if (e.keyCode == (int)Keys.Escape)
                {
                    if (this.EscapeSelected != null) this.EscapeSelected(null, null);
                }
                if (e.keyCode == (int)Keys.Space)
                {
                    // Space flips the checkbox of each selected row. SetupScreen turns off
                    // multiple selection, so this is normally at most one row. Group rows have no
                    // record of their own and are skipped.
                    foreach (ReportRow row in repOperators.SelectedRows)
                    {
                        if (!row.GroupRow)
                        {
                            row.Record[COLUMN_CHECK].Checked = !row.Record[COLUMN_CHECK].Checked;
                        }
                    }

                    // Redraw makes the changed checkboxes show, since the record values were
                    // written directly.
                    repOperators.Redraw();
                }
                if (e.keyCode == (int)Keys.Enter)
                {
                    if (this.EnterButtonPressed != null) this.EnterButtonPressed(null, null);
                }
            }
            catch (Exception e1)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, MethodName, e1.Message, StartTime);
                MsgClass.DisplayCritical(this.ParentForm, e1.Message);
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
            }
        }

        /// <summary>
        /// On a right-button release that did not follow a header click, builds and shows a context
        /// menu of select and deselect commands for the current selection.
        /// </summary>
        private void repOperators_MouseUpEvent(object sender, AxXtremeReportControl._DReportControlEvents_MouseUpEvent e)
        {
            DateTime StartTime = System.DateTime.Now;
            string MethodName = "repOperators_MouseUpEvent";
            if (LogClass.LogRequired) StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
            try
            {
                if (e.button == (int)MouseButtons.Right)
                {
                    // The popup is built only while ColumnClicked is false.
                    // repOperators_ColumnClick sets it to true, and each mouse up resets it.
                    if (!ColumnClicked)
                    {
                        // A new popup bar is added on every right-click. Its buttons carry the
                        // BTN_ Ids that CommandBars_Execute switches on.
                        CommandBar cb = CommandBars.Add("ListviewPopup", XTPBarPosition.xtpBarPopup);
                        CommandBarControls _cb = cb.Controls;
                        Codejock.AddButton(_cb, XTPControlType.xtpControlButton, BTN_SELECT_ALL, "Select All Operators", true);
                     
                        CommandBarControl ctl;
                        // With exactly one row selected, its checkbox picks the enabled item. A
                        // checked row enables only Deselect, an unchecked row only Select, and a
                        // group row counts as unchecked. With zero or several rows selected, both
                        // items are enabled and take plural captions.
                        if (repOperators.SelectedRows.Count == 1)
                        {
                            bool Checked = repOperators.SelectedRows[0].GroupRow == true ? false : repOperators.SelectedRows[0].Record[0].Checked;
                            
                            ctl = Codejock.AddButton(_cb, XTPControlType.xtpControlButton, BTN_SELECT, "Select Operator", false);
                            ctl.Enabled = !Checked;

                            ctl = Codejock.AddButton(_cb, XTPControlType.xtpControlButton, BTN_DESELECT, "Deselect Operator", false);
                            ctl.Enabled = Checked;
                        }
                        else
                        {
                            ctl = Codejock.AddButton(_cb, XTPControlType.xtpControlButton, BTN_SELECT, "Select Operators", false);
                            ctl.Enabled = true;

                            ctl = Codejock.AddButton(_cb, XTPControlType.xtpControlButton, BTN_DESELECT, "Deselect Operators", false);
                            ctl.Enabled = true;
                        }

                        Codejock.AddButton(_cb, XTPControlType.xtpControlButton, BTN_DESLECT_ALL, "Deselect All Operators", false);

                        // Opened at the screen cursor position, not at a point relative to the
                        // control.
                        cb.ShowPopup(XTPTrackPopupFlags.xtpTrackPopupRight, Control.MousePosition.X, Control.MousePosition.Y);
                    }
                }
                // Cleared after every mouse-up, of any button, so a header click suppresses only
                // one popup.
                ColumnClicked = false;
            }
            catch (Exception e1)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, MethodName, e1.Message, StartTime);
                MsgClass.DisplayCritical(this.ParentForm, e1.Message);
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
            }
        }

        /// <summary>
        /// Rebuilds the whole list from the server feed. It fills the columns SetupScreen creates
        /// and checks only the current user's row.
        /// </summary>
        internal void PopulateOperatorList()
        {
            DateTime StartTime = System.DateTime.Now;
            string MethodName = "PopulateOperatorList";
            if (LogClass.LogRequired) StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
            try
            {
                // While LoadComplete is false, repOperators_ItemCheck ignores checkbox writes. The
                // finally block sets it back to true even if loading fails.
                LoadComplete = false;
                this.sSelectOperator = Helper.Translate("&Select Operator", true);
                this.sSelectOperators = Helper.Translate("&Select Operators", true);
                this.sDeselectOperator = Helper.Translate("&Deselect Operator", true);
                this.sDeselectOperators = Helper.Translate("&Deselect Operators", true);
                
                XmlDocument Doc = new XmlDocument();
                // The "LO" file is loaded as XML. When Helper.SaveBuildAndBOInfo is set, a copy is
                // also written as a debug file.
                Doc.LoadXml(Helper.GetAppServerFile("LO"));
                if (Helper.SaveBuildAndBOInfo)
                    Helper.SaveDebugFile(Doc, "OperatorControl_ListOfOperators.xml", "");

                // ClearOperatorList runs before filling, so repeated calls replace the rows rather
                // than adding to them.
                XmlNodeList NodeList = Doc.SelectNodes("//AdmOperator/Row");
                ClearOperatorList();
                
                string Operator = string.Empty;
                string OperatorName = string.Empty;
                bool ViewerFlag = false;
                bool AdministratorFlag = false;
                
                foreach (XmlNode cNode in NodeList)
                {
                    // Each Row needs Operator, Name, AnalyticsViewer and AnalyticsAdministrator
                    // children. bool.Parse accepts only "true" or "false", in any case and with
                    // surrounding whitespace. Any other text or a missing child throws, and the
                    // exception is rethrown to the caller. Parsing runs before the skip test, so
                    // skipped rows must also parse.
                    Operator = cNode.SelectSingleNode("Operator").InnerText;
                    OperatorName = cNode.SelectSingleNode("Name").InnerText;
                    ViewerFlag = bool.Parse(cNode.SelectSingleNode("AnalyticsViewer").InnerText);
                    AdministratorFlag = bool.Parse(cNode.SelectSingleNode("AnalyticsAdministrator").InnerText);

                    // Operator codes starting with two underscores are left out of the list.
                    if (Operator.StartsWith("__"))
                        continue;

                    // Only operators with at least one of the two flags are listed. For example,
                    // Viewer true and Administrator false shows the translated Yes in the Viewer
                    // column and No in the Administrator column.
                    if (ViewerFlag == true || AdministratorFlag == true)
                    {
                        // The Yes and No translations are cached on Helper, and translated only
                        // the first time they are found empty.
                        if (string.IsNullOrEmpty(Helper.TransYes)) Helper.TransYes = Helper.Translate("Yes");
                        if (string.IsNullOrEmpty(Helper.TransNo)) Helper.TransNo = Helper.Translate("No");

                        // Values follow the COLUMN_ constants: an empty check cell, then code,
                        // name, viewer and administrator. Only the row whose code equals
                        // CurrentUser.UserCode starts checked.
                        ReportRecord tmpRecord = Codejock.AddRecord(repOperators, new Object[] { "", Operator, OperatorName, (ViewerFlag == true ? Helper.TransYes : Helper.TransNo), (AdministratorFlag == true ? Helper.TransYes : Helper.TransNo) });
                        tmpRecord[0].HasCheckbox = true;
                        tmpRecord[0].Checked = (Operator == CurrentUser.UserCode);
                    }
                }

                // The footer shows the translated label, a space and the number of records added,
                // so skipped and flagless rows are not counted.
                repOperators.Columns[COLUMN_OPERATOR].FooterText = Helper.Translate("Operators: ") + " " + repOperators.Records.Count.ToString();

                // Populate makes the added records visible in the control.
                repOperators.Populate();
            }
            catch (Exception e)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, MethodName, e.Message, StartTime);
                // Errors are logged and rethrown, so the caller must handle a failed load. The
                // finally block still restores LoadComplete.
                throw e;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
                LoadComplete = true;
            }
        }

        /// <summary>
        /// Sets the checkboxes to match the User_Code column of the "SiteUserDetails" table. A
        /// record is checked when its code equals some row there. The current user is checked in
        /// all cases. Codes in the table that have no record are ignored.
        /// </summary>
        internal void SelectOperators(DataSet dsOperators)
        {
            DateTime StartTime = System.DateTime.Now;
            string MethodName = "SelectOperators";
            if (LogClass.LogRequired) StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
            try
            {
                LoadComplete = false;
                // The dataset must hold a "SiteUserDetails" table. Without one, the first record
                // with another user's code throws and the error is rethrown.
                DataTable Table = dsOperators.Tables["SiteUserDetails"];
                string Operator;
                string Operator2;

                foreach (ReportRecord Record in repOperators.Records)
                {
                    // Every box is cleared first, so a check from an earlier selection survives
                    // only if the table lists that code again.
                    Record[COLUMN_CHECK].Checked = false;
                    Operator2 = Record[COLUMN_OPERATOR].Value.ToString();

                    if (string.Compare(Operator2, CurrentUser.UserCode) == 0)
                    {
                        Record[COLUMN_CHECK].Checked = true;
                    }
                    else
                    {
                        // This is a linear scan of the table for each record, and it stops at the
                        // first match.
                        for (int i = 0; i < Table.Rows.Count; i++)
                        {
                            Operator = Table.Rows[i]["User_Code"].ToString();
                            if (string.Compare(Operator2, Operator) == 0) // Is the operator currently checked?
                            {
                                Record[COLUMN_CHECK].Checked = true;
                                break;
                            }
                        }
                    }
                }

                // Populate refreshes the display after the direct checkbox writes. LoadComplete
                // stays false until the finally block, so ItemCheck does not react to them.
                repOperators.Populate();
            }
            catch (Exception e)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, MethodName, e.Message, StartTime);
                throw e;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
                LoadComplete = true;
            }
        }

        /// <summary>
        /// Returns a new DataSet whose "OperatorDetails" table has a Code and a Name column. It
        /// holds one row per checked record, in record order rather than display order. With
        /// nothing checked, the table is empty rather than null.
        /// </summary>
        internal DataSet GetSelectedOperators()
        {
            DateTime StartTime = System.DateTime.Now;
            string MethodName = "GetSelectedOperators";
            if (LogClass.LogRequired) StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
            try
            {
                DataSet DS = new DataSet();
                DataTable OperatorDetails = DS.Tables.Add("OperatorDetails");
                OperatorDetails.Columns.Add("Code");
                OperatorDetails.Columns.Add("Name");

                foreach (ReportRecord Record in repOperators.Records)
                {
                    if (Record[COLUMN_CHECK].Checked)
                    {
                        DataRow R = OperatorDetails.NewRow();
                        R["Code"] = Record[COLUMN_OPERATOR].Value.ToString();
                        R["Name"] = Record[COLUMN_NAME].Value.ToString();
                        OperatorDetails.Rows.Add(R);
                    }
                }

                return DS;
            }
            catch (Exception e)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, MethodName, e.Message, StartTime);
                throw e;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
            }
        }

        /// <summary>
        /// DeleteAll removes the records, and Populate is needed so the control stops showing them.
        /// </summary>
        internal void ClearOperatorList()
        {
            DateTime StartTime = System.DateTime.Now;
            string MethodName = "ClearOperatorList";
            if (LogClass.LogRequired) StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
            try
            {
                repOperators.Records.DeleteAll();
                repOperators.Populate();
            }
            catch (Exception e)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, MethodName, e.Message, StartTime);
                throw e;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
            }
        }

        /// <summary>
        /// Stores the report control's serialized layout under the "OperatorControl" and
        /// "ReportControl" names. LoadControlSettings reads the same pair back for the current
        /// user.
        /// </summary>
        internal void SaveControlSettings()
        {
            DateTime StartTime = System.DateTime.Now;
            string MethodName = "SaveControlSettings";
            if (LogClass.LogRequired) StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
            try
            {
                Helper.SaveSetting("OperatorControl", "ReportControl", repOperators.SaveSettings());
            }
            catch (Exception e)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, MethodName, e.Message, StartTime);
                throw e;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
            }
        }

        /// <summary>
        /// Returns true when the checked records differ from the User_Code rows of
        /// "SiteUserDetails", and false when dsUsers is null.
        /// </summary>
        internal bool SelectionChanged(DataSet dsUsers)
        {
            DateTime StartTime = System.DateTime.Now;
            string MethodName = "SelectionChanged";
            if (LogClass.LogRequired) StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
            try
            {
                bool ListChanged = false;
                int Count = 0;
                if (dsUsers != null)
                {
                    DataTable Users = dsUsers.Tables["SiteUserDetails"];
                    foreach (ReportRecord Record in repOperators.Records)
                    {
                        if (Record[COLUMN_CHECK].Checked)
                        {
                            Count++;
                        }
                    }

                    // Different counts mean a change at once. For example, three checked records
                    // against two table rows returns true without comparing codes.
                    if (Users.Rows.Count != Count)
                    {
                        return true;
                    }

                    // With equal counts, each table code must match some checked record. For
                    // example, checked {A, B} against table {A, C} returns true, because C is not
                    // found. A table {A, A} against checked {A, B} returns false, since only
                    // membership is tested.
                    for (int i = 0; i < Users.Rows.Count; i++)
                    {
                        string User = Users.Rows[i]["User_Code"].ToString();
                        bool Exists = false;

                        foreach (ReportRecord Record in repOperators.Records)
                        {
                            string OperatorCode = Record[COLUMN_OPERATOR].Value.ToString();
                            if (Record[COLUMN_CHECK].Checked && string.Compare(User, OperatorCode) == 0)
                                Exists = true;
                        }

                        if (!Exists)
                            ListChanged = true;
                    }
                }

                return ListChanged;
            }
            catch (Exception e)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, MethodName, e.Message, StartTime);
                throw e;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
            }
        }

        /// <summary>
        /// Sets up the command bars and rebuilds the report's columns. The footer holds the count
        /// that PopulateOperatorList writes, and selection is limited to one row.
        /// </summary>
        internal void SetupScreen()
        {
            DateTime StartTime = System.DateTime.Now;
            string MethodName = "SetupScreen";
            if (LogClass.LogRequired) StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
            try
            {
                CommandBars.ActiveMenuBar.Visible = false;
                CommandBars.Options.ShowContextMenuAccelerators = true;

                this.repOperators.Columns.DeleteAll();
                this.repOperators.MultipleSelection = false;
                this.repOperators.ShowFooter = true;
                this.repOperators.PaintManager.NoItemsText = Helper.Translate("There are no Operators to show");

                // The column index passed to AddColumn is the COLUMN_ constant, so records built
                // in PopulateOperatorList line up with these headers.
                Codejock.AddColumn(this.repOperators, COLUMN_CHECK, "", 20, true, false, true, false, true, false);
                Codejock.AddColumn(this.repOperators, COLUMN_OPERATOR, "Operator", 150, true, false, true, false, true, false);
                Codejock.AddColumn(this.repOperators, COLUMN_NAME, "Name", 200, true, false, true, false, true, false);
                Codejock.AddColumn(this.repOperators, COLUMN_VIEWER, "Viewer", 80, true, false, true, false, true, false);
                Codejock.AddColumn(this.repOperators, COLUMN_ADMINISTRATOR, "Administrator", 80, true, false, true, false, true, false);

                // The saved layout is applied only after the columns exist, so it affects the
                // columns just created.
                this.LoadControlSettings();
            }
            catch (Exception e)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, MethodName, e.Message, StartTime);
                throw e;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
            }
        }

        /// <summary>
        /// Loads theme images from the files named by CurrentUser into both global settings objects
        /// created in SetLicense. It then applies the shared column style and command bar theme
        /// from the Codejock helper.
        /// </summary>
        internal void SetVisualThemes()
        {
            DateTime StartTime = System.DateTime.Now;
            string MethodName = "SetVisualThemes";
            if (LogClass.LogRequired) StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
            try
            {
                myCommandBar.ResourceImages.LoadFromFile(CurrentUser.OfficeDll, CurrentUser.ColorIni);
                myReportControl.ResourceImages.LoadFromFile(CurrentUser.OfficeDll, CurrentUser.ColorIni);

                repOperators.PaintManager.ColumnStyle = Codejock.ColumnStyle();
                CommandBars.VisualTheme = Codejock.CommandBarStyle();
            }
            catch (Exception e)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, MethodName, e.Message, StartTime);
                throw e;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
            }
        }

        #region Private Methods

        /// <summary>
        /// Reads this user's "OperatorControl" settings and applies the one named "ReportControl"
        /// to the report. This method logs under ServerLogRequired rather than LogRequired.
        /// </summary>
        private void LoadControlSettings()
        {
            DateTime StartTime = System.DateTime.Now;
            string MethodName = "LoadControlSettings";
            if (LogClass.ServerLogRequired) StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
            try
            {

                DataSet ds = Helper.MasterDbObj().Settings.Select(CurrentUser.UserCode, "OperatorControl");

                // Business-layer errors in the result are handled by CheckBusinessLayerError, with
                // message 140 naming the settings group.
                Helper.CheckBusinessLayerError(ds, true, true, this.ParentForm, BELMEVEL.Analytics.Classes.MsgClass.Item(140, "OperatorControl"));
                DataTable tmpTable = ds.Tables["SettingsDetails"];
                string Setting;
                string Value;
                foreach (DataRow row in tmpTable.Rows)
                {
                    Setting = row["Setting_Name"].ToString();
                    Value = row["Setting_Value"].ToString();

                    // Settings with an empty value are skipped, as is any name other than
                    // "ReportControl".
                    if (!string.IsNullOrEmpty(Value))
                    {
                        switch (Setting)
                        {
                            case "ReportControl": repOperators.LoadSettings(Value);    break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                if (LogClass.ServerLogRequired) LogClass.WriteMethodException(ClassName, MethodName, e.Message, StartTime);
                throw e;
            }
            finally
            {
                if (LogClass.ServerLogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
            }
        }

        /// <summary>
        /// Sets the checkbox to State on each selected row, or on every displayed row when AllRows
        /// is true, skipping group rows. Clearing the current user's row is refused. The message is
        /// shown only when one row is selected and AllRows is false. For example, Deselect All over
        /// rows A (the current user), B and C clears B and C, leaves A checked and shows nothing.
        /// </summary>
        private void SelectReportItems(bool State, bool AllRows)
        {
            DateTime StartTime = System.DateTime.Now;
            string MethodName = "SelectReportItems";
            if (LogClass.LogRequired) StartTime = LogClass.WriteMethodStart(ClassName, MethodName, State, AllRows);
            try
            {
                foreach (ReportRow row in repOperators.Rows)
                {
                    if (row.Selected || AllRows)
                    {
                        if (!row.GroupRow)
                        {
                            if (string.Compare(row.Record[COLUMN_OPERATOR].Value.ToString(), BELMEVEL.Analytics.Classes.CurrentUser.UserCode) == 0 && State == false)
                            {
                                if (repOperators.SelectedRows.Count == 1 && !AllRows)
                                {
                                    BELMEVEL.Analytics.Classes.MsgClass.DisplayCritical(BELMEVEL.Analytics.Classes.Helper.MainForm, BELMEVEL.Analytics.Classes.MsgClass.Item(55));
                                }
                            }
                            else
                            {
                                row.Record[0].Checked = State;
                            }
                        }
                    }
                }

                // Redraw is needed because the checkboxes were written directly on the records.
                repOperators.Redraw();
            }
            catch (Exception e)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, MethodName, e.Message, StartTime);
                throw e;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
            }
        }

        /// <summary>
        /// Creates the global settings objects for both Codejock components and assigns each its
        /// license value from the Codejock helper.
        /// </summary>
        private void SetLicense()
        {
            DateTime StartTime = System.DateTime.Now;
            string MethodName = "SetLicense";
            if (LogClass.LogRequired) StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
            try
            {
                myCommandBar = new CommandBarsGlobalSettingsClass();
                myCommandBar.License = BELMEVEL.Analytics.Classes.Codejock.Licenses.CommandBar();

                myReportControl = new ReportControlGlobalSettingsClass();
                myReportControl.License = BELMEVEL.Analytics.Classes.Codejock.Licenses.ReportControl();

            }
            catch (Exception e)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, MethodName, e.Message, StartTime);
                throw e;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
            }
        }
        #endregion
    }
}
