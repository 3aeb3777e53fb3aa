/*
 * Shows companies in a grid with a check column and tells the host control when the checked set
 * changes, through three events with null arguments. Rows come from an XML company list filtered
 * by database format, analytics flag and minimum version, with the Enabled column filled from a
 * company settings dataset. SetupScreen creates the columns that all later calls address through
 * the COLUMN_ constants, so it must run before PopulateCompanyList; SelectCompanies then applies a
 * stored selection, and GetSelectedCompanies, SelectionChanged and SaveControlSettings read the
 * state back or persist it. The shared LoadComplete flag is false while the loaders rewrite
 * checks, which keeps CompanySelected quiet until a load ends. User changes arrive through the
 * space key, the item-check event and a right-click popup whose button ids route back through
 * CommandBars_Execute to SelectReportItems.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Xml;

using BELMEVEL.Analytics.Classes;

namespace BELMEVEL.Analytics
{
    /// <summary>
    /// Control to display BELMEVEL companies and allow the user to select the companies they wish to analyse
    /// </summary>
    public partial class CompanyList : UserControl
    {
        # region Integers

        /// <summary>
        /// Command ids shared by the popup buttons built in repCompany_MouseUpEvent and the switch
        /// in CommandBars_Execute, so a value changed in one place must match the other.
        /// </summary>
        private const int POPUP_SELECT_ALL = 1;
        private const int POPUP_SELECT = 2;
        private const int POPUP_DESELECT_ALL = 3;
        private const int POPUP_DESELECT = 4;
        private const int POPUP_SHOW_SELECTED = 5;

        /// <summary>
        /// Column positions used both to create the columns in SetupScreen and to index record
        /// items everywhere else; the value array passed to Codejock.AddRecord in
        /// PopulateCompanyList lists its fields in this same order.
        /// </summary>
        private const int COLUMN_CHECK = 0;
        private const int COLUMN_CODE = 1;
        private const int COLUMN_NAME = 2;
        private const int COLUMN_VERSION = 3;
        private const int COLUMN_DATABASE = 4;
        private const int COLUMN_ENABLED = 5;

        #endregion Integers

        # region Constants

        /// <summary>
        /// Icon id under which SetupScreen loads Warning.ico; PopulateCompanyList puts it on the
        /// version cell of companies below the minimum version, and SelectCompanies tests for it to
        /// lock the check of those rows.
        /// </summary>
        protected const int ICO_WARNING = 101;

        #endregion Constants

        # region Variables

        /// <summary>
        /// Tag passed to every LogClass call so log entries name this control.
        /// </summary>
        private string ClassName = "BELMEVEL.Analytics.CompanyList";

        /// <summary>
        /// False while PopulateCompanyList or SelectCompanies is rewriting rows; the item-check
        /// handler, the space key and SelectReportItems raise CompanySelected only when it is true.
        /// Both loaders set it back to true in their finally blocks, so a failed load still
        /// re-enables notifications.
        /// </summary>
        private bool LoadComplete = false;
        /// <summary>
        /// Set by a column-header click and cleared by every mouse-up, so the mouse-up that follows
        /// a header click opens no popup.
        /// </summary>
        private bool ColumnClicked = false;

        #endregion Variables

        #region Global Events
        /// <summary>
        /// Informs the caller when there is a change in the companies selected
        /// </summary>
        public event EventHandler CompanySelected;
        /// <summary>
        /// Informs the caller when the 'Escape' key is pressed
        /// </summary>
        public event EventHandler EscapeSelected;
        /// <summary>
        /// Informs the caller when the 'Enter' key is pressed
        /// </summary>
        public event EventHandler EnterButtonPressed;
        #endregion Global Events

        #region Constructors

        /// <summary>
        /// Constructor for the CompanyList Class, which displays the companies available for analysis
        /// </summary>
        public CompanyList()
        {
            // The two licence objects are created only when Helper.RunEnvironment is true, and
            // before InitializeComponent creates the ActiveX controls.
            if (Helper.RunEnvironment)
                this.SetLicense();

            InitializeComponent();
        }

        #endregion Constructors

        #region Control Events

        private void CommandBars_Execute(object sender, AxXtremeCommandBars._DCommandBarsEvents_ExecuteEvent e)
        {
            DateTime dtStart = DateTime.Now;
            string ProcedureName = "CommandBars_Execute";
            try
            {
                // e.control.Id is the id given to the button by Codejock.AddButton. The plain
                // select and deselect ids act only on highlighted rows, the _ALL ids on every row;
                // any other id falls to the default and does nothing.
                switch (e.control.Id)
                {
                    case POPUP_SELECT:
                        SelectReportItems(true, false);
                        break;
                    case POPUP_DESELECT:
                        SelectReportItems(false, false);
                        break;
                    case POPUP_SELECT_ALL:
                        SelectReportItems(true, true);
                        break;
                    case POPUP_DESELECT_ALL:
                        SelectReportItems(false, true);
                        break;
                    default:
                        //Do nothing
                        break;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged when logging is on and then shown to the user as a message,
                // not passed to the caller.
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, ProcedureName, ex.Message, dtStart);

                MsgClass.DisplayCritical(this.ParentForm, ex.Message);
            }
        }

        private void repCompany_ColumnClick(object sender, AxXtremeReportControl._DReportControlEvents_ColumnClickEvent e)
        {
            DateTime dtStart = DateTime.Now;
            const string ProcedureName = "repCompany_ColumnClick";

            // Log entry into the procedure
            if (LogClass.LogRequired) dtStart = LogClass.WriteMethodStart(ClassName, ProcedureName);

            try
            {
                // Only records the click; repCompany_MouseUpEvent reads the flag to skip the row
                // popup and then resets it.
                this.ColumnClicked = true;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, ProcedureName, ex.Message, dtStart);

                MsgClass.DisplayCritical(this.ParentForm, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, ProcedureName, dtStart);
            }
        }

        private void repCompany_ItemCheck(object sender, AxXtremeReportControl._DReportControlEvents_ItemCheckEvent e)
        {
            DateTime dtStart = DateTime.Now;
            const string ProcedureName = "repCompany_ItemCheck";

            // Log entry into the procedure
            if (LogClass.LogRequired) dtStart = LogClass.WriteMethodStart(ClassName, ProcedureName);

            try
            {
                // Check events raised while a load is running are ignored, so the host gets no
                // CompanySelected call per row during loading.
                if (this.LoadComplete)
                 {
                    // An event with no item raises nothing.
                    if (e.item == null)
                        return;

                    // The host is called with a null sender and null arguments, so a handler has
                    // to read the selection through GetSelectedCompanies.
                    if (this.CompanySelected != null)
                        this.CompanySelected(null, null);
                }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, ProcedureName, ex.Message, dtStart);

                MsgClass.DisplayCritical(this.ParentForm, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, ProcedureName, dtStart);
            }
        }

        private void repCompany_KeyDownEvent(object sender, AxXtremeReportControl._DReportControlEvents_KeyDownEvent e)
        {
            DateTime dtStart = DateTime.Now;
            const string ProcedureName = "repCompany_KeyDownEvent";

            // Log entry into the procedure
            if (LogClass.LogRequired) dtStart = LogClass.WriteMethodStart(ClassName, ProcedureName);

            try
            {
                // Escape only forwards to the host's EscapeSelected handler; the control itself
                // takes no action.
                if (e.keyCode == (int)Keys.Escape)
                    if (this.EscapeSelected != null)
                        this.EscapeSelected(null, null);

                // Space flips each selected row on its own, so rows with different states each
                // swap theirs. Group rows and rows whose check cell is not editable are skipped;
                // SelectCompanies makes the check of unchecked warning rows non-editable.
                if (e.keyCode == (int)Keys.Space)
                {
                    foreach (XtremeReportControl.ReportRow row in this.repCompany.SelectedRows)
                    {
                        if (!row.GroupRow && row.Record[COLUMN_CHECK].Editable)
                            row.Record[COLUMN_CHECK].Checked = !row.Record[COLUMN_CHECK].Checked;
                    }
                    // Redraw so the flipped checks appear before the host is told.
                    this.repCompany.Redraw();
                    // CompanySelected is raised after a space press even when no row could be
                    // changed, as long as no load is running.
                    if (this.LoadComplete && this.CompanySelected != null)
                        this.CompanySelected(null, null);
                }

                // Enter, like Escape, only forwards to the host.
                if (e.keyCode == (int)Keys.Enter)
                    if (this.EnterButtonPressed != null)
                        this.EnterButtonPressed(null, null);
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, ProcedureName, ex.Message, dtStart);

                MsgClass.DisplayCritical(this.ParentForm, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, ProcedureName, dtStart);
            }
        }

        private void repCompany_MouseUpEvent(object sender, AxXtremeReportControl._DReportControlEvents_MouseUpEvent e)
        {
            DateTime dtStart = DateTime.Now;
            const string ProcedureName = "repCompany_MouseUpEvent";

            // Log entry into the procedure
            if (LogClass.LogRequired) dtStart = LogClass.WriteMethodStart(ClassName, ProcedureName);

            try
            {
                // Button value 2 is the right mouse button; the popup is built only when this
                // mouse-up does not follow a column-header click.
                if (e.button == 2 && ! this.ColumnClicked)
                {
                    // A fresh popup bar is added to CommandBars on each right-click, and its
                    // buttons carry the POPUP_ ids that CommandBars_Execute switches on.
                    XtremeCommandBars.CommandBar popup = CommandBars.Add("ListviewPopup", XtremeCommandBars.XTPBarPosition.xtpBarPopup);
                    XtremeCommandBars.CommandBarControls popupBar = popup.Controls;
                    XtremeCommandBars.CommandBarControl menuData;

                    Codejock.AddButton(popupBar, XtremeCommandBars.XTPControlType.xtpControlButton, POPUP_SELECT_ALL, string.Format("Select &All Companies"), true, string.Empty);
                    // With exactly one selected row the labels are singular and enabled to match
                    // that row: a checked row gets Select disabled and Deselect enabled, an
                    // unchecked row the reverse. Otherwise both plural items stay enabled, and
                    // with no selected row they change nothing because SelectReportItems filters
                    // on row.Selected.
                    if (this.repCompany.SelectedRows.Count == 1)
                    {
                        bool SelectedItem = (bool)this.repCompany.SelectedRows[0].Record[COLUMN_CHECK].Checked;
                        
                        menuData = Codejock.AddButton(popupBar, XtremeCommandBars.XTPControlType.xtpControlButton, POPUP_SELECT, string.Format("&Select Company"), false, string.Empty);
                        menuData.Enabled = !SelectedItem;
                        menuData = Codejock.AddButton(popupBar, XtremeCommandBars.XTPControlType.xtpControlButton, POPUP_DESELECT, string.Format("&Deselect Company"), false, string.Empty);
                        menuData.Enabled = SelectedItem;
                    }
                    else
                    {
                        Codejock.AddButton(popupBar, XtremeCommandBars.XTPControlType.xtpControlButton, POPUP_SELECT, string.Format("&Select Companies"), false, string.Empty);
                        Codejock.AddButton(popupBar, XtremeCommandBars.XTPControlType.xtpControlButton, POPUP_DESELECT, string.Format("&Deselect Companies"), false, string.Empty);
                    }
                    Codejock.AddButton(popupBar, XtremeCommandBars.XTPControlType.xtpControlButton, POPUP_DESELECT_ALL, string.Format("Deselect All &Companies"), false, string.Empty);

                    // The popup opens at the cursor's screen position.
                    popup.ShowPopup(XtremeCommandBars.XTPTrackPopupFlags.xtpTrackPopupRightButton, Control.MousePosition.X, Control.MousePosition.Y);
                }
                // Cleared after every mouse-up of any button, so one header click suppresses at
                // most one popup.
                this.ColumnClicked = false;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, ProcedureName, ex.Message, dtStart);

                MsgClass.DisplayCritical(this.ParentForm, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, ProcedureName, dtStart);
            }
        }

        #endregion Control Events

        #region External Functions and Procedures

         /// <summary>
        /// Creates a list of companies on the control
        /// </summary>
        /// <param name="HideInvalidCompanies"></param>
        internal void PopulateCompanyList(bool HideInvalidCompanies = true)
        {
            DateTime dtStart = DateTime.Now;
            const string ProcedureName = "PopulateCompanyList";

            // Log entry into the procedure
            if (LogClass.LogRequired) dtStart = LogClass.WriteMethodStart(ClassName, ProcedureName);

            try
            {
                // Turned off before the list is cleared so rewriting rows raises no
                // CompanySelected; the finally block turns it back on even if the load throws.
                this.LoadComplete = false;
                ClearCompanyList();

                // The menu bar is hidden here as well as in SetupScreen, leaving CommandBars only
                // as the host for the right-click popup.
                this.CommandBars.ActiveMenuBar.Visible = false;

                // Company settings from the master database, used only to fill the Enabled column.
                // When CheckBusinessLayerError returns a message, the XML loop is skipped but the
                // footer and Populate below still run, leaving an empty grid with a count of 0.
                DataSet dsXML = Helper.MasterDbObj().Company.SelectAll();
                if (string.IsNullOrEmpty(Helper.CheckBusinessLayerError(dsXML, true, false, Helper.MainForm, MsgClass.Item(161))))
                {
                    DataTable dtSettings = dsXML.Tables["CompanyDetails"];

                    // The XML company list is separate from the dataset above and drives which
                    // rows exist; it is written to a debug file only when
                    // Helper.SaveBuildAndBOInfo is set.
                    XmlDocument myDoc = new XmlDocument();
                    myDoc.LoadXml(Helper.GetCompanyList());
                    if (Helper.SaveBuildAndBOInfo)
                        Helper.SaveDebugFile(myDoc, "CompanyControl_ListOfCompanies.xml", "");

                    // The XPath matches every Company element directly under a Companies element
                    // anywhere in the document.
                    XmlNodeList xmlCompanies = myDoc.SelectNodes("//Companies/Company");
                    foreach (XmlNode xmlCompany in xmlCompanies)
                    {
                        // DatabaseFormat, CompanyId, CompanyName, CompanyVersion, CompanyIssue and
                        // CompanyServicePack are read without a null check. A Company node missing
                        // any of them throws and ends the load. BelmevelAnalytics and DatabaseName
                        // are optional.
                        string DatabaseFormat = xmlCompany.SelectSingleNode("DatabaseFormat").InnerText;

                        // Only companies whose format is SQL, compared without case, are
                        // considered; any other format is dropped without a message.
                        if (string.Compare(DatabaseFormat, "SQL", true) == 0)
                        {
                            // A missing BelmevelAnalytics node counts as disabled, and only the
                            // exact text "Y" enables the company.
                            bool AnalyticsEnabled = false;
                            if (xmlCompany.SelectSingleNode("BelmevelAnalytics") != null)
                                AnalyticsEnabled = xmlCompany.SelectSingleNode("BelmevelAnalytics").InnerText == "Y" ? true : false;
                            if (AnalyticsEnabled)
                            {
                                string CompanyCode = xmlCompany.SelectSingleNode("CompanyId").InnerText;
                                string CompanyName = xmlCompany.SelectSingleNode("CompanyName").InnerText;
                                string DatabaseName = string.Empty;
                                if (xmlCompany.SelectSingleNode("DatabaseName") != null)
                                    DatabaseName = xmlCompany.SelectSingleNode("DatabaseName").InnerText;

                                string belmevelVersion = xmlCompany.SelectSingleNode("CompanyVersion").InnerText;
                                string belmevelIssue = xmlCompany.SelectSingleNode("CompanyIssue").InnerText;
                                string belmevelSP = xmlCompany.SelectSingleNode("CompanyServicePack").InnerText;

                                // The separator before the service pack is " Update " for version
                                // "7.0" and " SP " for any other version, and empty when there is
                                // no service pack.
                                string spLabel;
                                if (string.Compare(belmevelVersion, "7.0") == 0)
                                    spLabel = string.IsNullOrEmpty(belmevelSP) ? string.Empty : " Update ";
                                else
                                    spLabel = string.IsNullOrEmpty(belmevelSP) ? string.Empty : " SP ";

                                string VersionString;
                                // The issue is left out of the display when it is empty or "001".
                                // Example: version "7.0", issue "001", SP "2" gives "7.0 Update
                                // 2"; version "8.1", issue "002", SP "3" gives "8.1 Issue 002 SP
                                // 3".
                                if (string.IsNullOrEmpty(belmevelIssue) || string.Compare(belmevelIssue, "001") == 0)
                                    VersionString = string.Format("{0}{1}{2}", belmevelVersion, spLabel, belmevelSP);
                                else
                                    VersionString = string.Format("{0} Issue {1}{2}{3}", belmevelVersion, belmevelIssue, spLabel, belmevelSP);

                                // Builds the comparison key by padding the service pack to three
                                // digits: version "8.1" with SP "3" gives "8.1.003", with no SP
                                // just "8.1". A service pack that is not a number leaves spInteger
                                // at 0, giving "8.1.000".
                                int spInteger = 0;
                                string CompanyVersion;
                                if (string.IsNullOrEmpty(belmevelSP))
                                    CompanyVersion = belmevelVersion;
                                else
                                {
                                    Int32.TryParse(belmevelSP, out spInteger);
                                    CompanyVersion = string.Format("{0}.{1:D3}", belmevelVersion, spInteger);
                                }
                                string ValidVersion = string.Empty;
                                // A "*" in the version marks a company in conversion: the display
                                // swaps each "*" for "." and appends " Conversion in Process", and
                                // ValidVersion stays empty.
                                if (belmevelVersion.Contains("*"))
                                {
                                    VersionString = VersionString.Replace('*', '.') + " Conversion in Process";
                                    belmevelVersion = string.Empty;
                                }
                                else
                                    ValidVersion = CompanyVersion;
                                // The key is compared with Helper.MinimumCompanyVersion as text,
                                // character by character, not as numbers. An empty ValidVersion
                                // sorts before any non-empty minimum, so companies in conversion
                                // are listed only when HideInvalidCompanies is false.
                                if (string.Compare(ValidVersion, Helper.MinimumCompanyVersion) >= 0 || !HideInvalidCompanies)
                                {
                                    // The check cell starts empty and the Enabled cell starts as
                                    // Helper.TransNo, which stays when no settings row matches
                                    // this company.
                                    XtremeReportControl.ReportRecord myRecord = Codejock.AddRecord(this.repCompany, new object[] { string.Empty, CompanyCode, CompanyName, VersionString, DatabaseName, Helper.TransNo });
                                    myRecord[COLUMN_CHECK].HasCheckbox = true;
                                    // Codes are trimmed on both sides before matching; if several
                                    // rows match, the last one sets the value. bool.Parse throws
                                    // on text other than true or false, which ends the whole load.
                                    foreach (DataRow row in dtSettings.Rows)
                                    {
                                        if (string.Compare(row["Company_Code"].ToString().Trim(), CompanyCode.Trim()) == 0)
                                            myRecord[COLUMN_ENABLED].Value = bool.Parse(row["Company_Enabled"].ToString()) ? Helper.TransYes : Helper.TransNo;
                                    }
                                    // The warning icon is shown only when below-minimum companies
                                    // are being listed rather than hidden.
                                    if (!HideInvalidCompanies && string.Compare(ValidVersion, Helper.MinimumCompanyVersion) < 0)
                                        myRecord[COLUMN_VERSION].Icon = ICO_WARNING;
                                }
                            }
                        }
                    }
                }

                // The footer counts the records added above; Populate is needed for the new
                // records to appear as rows.
                repCompany.Columns[COLUMN_CODE].FooterText = Helper.Translate("Companies: ") + " " + repCompany.Records.Count.ToString();
                repCompany.Populate();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, ProcedureName, ex.Message, dtStart);
                // Unlike the event handlers, the public methods log and rethrow, leaving the
                // message to the caller.
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, ProcedureName, dtStart);
                this.LoadComplete = true;
            }
        }

        /// <summary>
        /// Checks the companies provided in the dataset - This is used for populating companies listed as selected from external configuration files
        /// </summary>
        /// <param name="dsCompanies"></param>
        internal void SelectCompanies(DataSet dsCompanies)
        {
            DateTime dtStart = DateTime.Now;
            const string ProcedureName = "SelectCompanies";

            // Log entry into the procedure
            if (LogClass.LogRequired) dtStart = LogClass.WriteMethodStart(ClassName, ProcedureName);

            try
            {
                this.LoadComplete = false;

                // Expects a table named SiteCompanyDetails with a Company_Code column; a missing
                // table or column throws.
                DataTable dtCompanies = dsCompanies.Tables["SiteCompanyDetails"];
                foreach (XtremeReportControl.ReportRecord record in this.repCompany.Records)
                {
                    // Every check is cleared first so the grid ends up matching the dataset
                    // exactly, not merged with the previous selection.
                    record[COLUMN_CHECK].Checked = false;
                    string recordValue = record[COLUMN_CODE].Value.ToString();
                    foreach (DataRow row in dtCompanies.Rows)
                    {
                        // Codes are matched exactly, with no trimming, unlike the trimmed match
                        // used for the Enabled column.
                        if (string.Compare(recordValue, row["Company_Code"].ToString()) == 0)
                        {
                            record[COLUMN_CHECK].Checked = true;
                            // A stored company is made editable even if it carries the warning
                            // icon, so the user can still untick it.
                            record[COLUMN_CHECK].Editable = true;
                            break;
                        }
                    }
                    // Unchecked warning rows are locked so they cannot be ticked; other unmatched
                    // rows keep whatever Editable state they had.
                    if (!record[COLUMN_CHECK].Checked && record[COLUMN_VERSION].Icon == ICO_WARNING)
                        record[COLUMN_CHECK].Editable = false;
                }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, ProcedureName, ex.Message, dtStart);
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, ProcedureName, dtStart);
                this.LoadComplete = true;
            }
        }

        /// <summary>
        /// Returns a table of selected companies
        /// </summary>
        internal DataSet GetSelectedCompanies()
        {
            DateTime dtStart = DateTime.Now;
            const string ProcedureName = "GetSelectedCompanies";

            // Log entry into the procedure
            if (LogClass.LogRequired) dtStart = LogClass.WriteMethodStart(ClassName, ProcedureName);

            try
            {
                // Returns a new DataSet with a CompanyDetails table of Code, Name and Database,
                // one row per checked record, in record order and not the order the grid is sorted
                // in; with nothing checked the table is empty.
                DataSet dsCompanies = new DataSet();
                DataTable dtSettings = dsCompanies.Tables.Add("CompanyDetails");
                dtSettings.Columns.Add("Code", typeof(string));
                dtSettings.Columns.Add("Name", typeof(string));
                dtSettings.Columns.Add("Database", typeof(string));

                if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, ProcedureName, "Created Company Table");

                foreach (XtremeReportControl.ReportRecord record in this.repCompany.Records)
                {
                    if (record[COLUMN_CHECK].Checked)
                    {
                        if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, ProcedureName, "Adding '" + record[COLUMN_CODE].Value.ToString() + "', " + record[COLUMN_NAME].Value.ToString() + "', " + record[COLUMN_DATABASE].Value.ToString());
                        DataRow myRow = dtSettings.NewRow();
                        myRow["Code"] = record[COLUMN_CODE].Value.ToString();
                        myRow["Name"] = record[COLUMN_NAME].Value.ToString();
                        myRow["Database"] = record[COLUMN_DATABASE].Value.ToString();
                        dtSettings.Rows.Add(myRow);
                        if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, ProcedureName, "Added company '" + record[COLUMN_CODE].Value.ToString() + "'");
                    }
                }
                if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, ProcedureName, "Added all selected companies");

                return dsCompanies;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, ProcedureName, ex.Message, dtStart);
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, ProcedureName, dtStart);
            }
        }

        /// <summary>
        /// Clears the Companies on the control
        /// </summary>
        internal void ClearCompanyList()
        {
            DateTime dtStart = DateTime.Now;
            const string ProcedureName = "ClearCompanyList";

            // Log entry into the procedure
            if (LogClass.LogRequired) dtStart = LogClass.WriteMethodStart(ClassName, ProcedureName);

            try
            {
                // Populate after DeleteAll drops the displayed rows as well as the records.
                repCompany.Records.DeleteAll();
                repCompany.Populate();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, ProcedureName, ex.Message, dtStart);
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, ProcedureName, dtStart);
            }
        }

        /// <summary>
        /// Saves the screen settings to the Database
        /// </summary>
        internal void SaveControlSettings()
        {
            DateTime dtStart = DateTime.Now;
            const string ProcedureName = "SaveControlSettings";

            // Log entry into the procedure
            if (LogClass.LogRequired) dtStart = LogClass.WriteMethodStart(ClassName, ProcedureName);

            try
            {
                // Stores the report control's layout string under section CompanyControl and name
                // ReportControl, which LoadControlSettings reads back and applies.
                Helper.SaveSetting("CompanyControl", "ReportControl", this.repCompany.SaveSettings());
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, ProcedureName, ex.Message, dtStart);
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, ProcedureName, dtStart);
            }
        }

        /// <summary>
        /// Checks if the previously saved selection is different to the current selected companies
        /// </summary>
        /// <param name="dsCompanies">Previously Saved Company List</param>
        /// <returns></returns>
        internal bool SelectionChanged(DataSet dsCompanies)
        {
            DateTime dtStart = DateTime.Now;
            const string ProcedureName = "SelectionChanged";

            // Log entry into the procedure
            if (LogClass.LogRequired) dtStart = LogClass.WriteMethodStart(ClassName, ProcedureName);

            try
            {
                // A null dataset means there is nothing to compare against and returns false.
                bool CompaniesChanged = false;
                int ItemCount = 0;

                if (dsCompanies != null)
                {
                    DataTable dtCompanies = dsCompanies.Tables["SiteCompanyDetails"];
                    
                    foreach (XtremeReportControl.ReportRecord row in this.repCompany.Records)
                    {
                        if (row[COLUMN_CHECK].Checked)
                            ItemCount++;
                    }

                    // Different counts of checked rows and stored companies mean a change without
                    // comparing codes.
                    if (dtCompanies.Rows.Count != ItemCount)
                        return true;


                    // With equal counts, every stored code must be checked in the grid. Example:
                    // stored A and B with A and C checked gives equal counts, B is not found and
                    // the result is true; stored A and B with A and B checked gives false.
                    for (int RowsCount = 0; RowsCount < dtCompanies.Rows.Count; RowsCount++)
                    {
                        string fileCompany = dtCompanies.Rows[RowsCount]["Company_Code"].ToString();
                        bool FoundRow = false;

                        foreach (XtremeReportControl.ReportRecord row in this.repCompany.Records)
                        {
                            string CompanyCode = row[COLUMN_CODE].Value.ToString();
                            if (row[COLUMN_CHECK].Checked && string.Compare(fileCompany, CompanyCode) == 0)
                            {
                                FoundRow = true;
                                break;
                            }
                        }
                        if (!FoundRow)
                        {
                            CompaniesChanged = true;
                            break;
                        }
                    }
                }
                return CompaniesChanged;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, ProcedureName, ex.Message, dtStart);

                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, ProcedureName, dtStart);
            }
        }

        #endregion External Functions and Procedures

        #region CodeJock Functions

        /// <summary>
        /// Sets up all the Reporting controls in the form
        /// </summary>
        internal void SetupScreen()
        {
            DateTime dtStart = DateTime.Now;
            const string ProcedureName = "SetupScreen";

            // Log entry into the procedure
            if (LogClass.LogRequired) dtStart = LogClass.WriteMethodStart(ClassName, ProcedureName);

            try
            {
                // The menu bar is hidden so the control shows only the grid, while accelerators
                // stay visible in context menus.
                this.CommandBars.ActiveMenuBar.Visible = false;
                this.CommandBars.Options.ShowContextMenuAccelerators = true;

                string CurrentPath = Application.StartupPath;
                // Warning.ico is read from the application's startup folder and registered under
                // ICO_WARNING.
                this.repCompany.Icons.LoadIcon(Path.Combine(CurrentPath, "Warning.ico"), ICO_WARNING, XtremeReportControl.XTPImageState.xtpImageNormal);
                // Existing columns are removed first, so calling this again rebuilds the columns
                // instead of adding duplicates.
                this.repCompany.Columns.DeleteAll();
                this.repCompany.MultipleSelection = false;
                this.repCompany.ShowFooter = true;
                this.repCompany.PaintManager.NoItemsText = Helper.Translate("There are no Companies to show");

                // Columns are created in the order of the COLUMN_ constants, and each index passed
                // here must match its constant.
                Codejock.AddColumn(repCompany, COLUMN_CHECK, string.Empty, 20, true, false, true, false, true, false);
                Codejock.AddColumn(repCompany, COLUMN_CODE, "Company ID", 50, true, false, true, false, true, false);
                Codejock.AddColumn(repCompany, COLUMN_NAME, "Company Name", 150, true, false, true, false, true, false);
                Codejock.AddColumn(repCompany, COLUMN_VERSION, "BELMEVEL Version", 100, true, false, true, false, true, false);
                Codejock.AddColumn(repCompany, COLUMN_DATABASE, "Database Name", 100, true, false, true, false, true, false);
                Codejock.AddColumn(repCompany, COLUMN_ENABLED, "Enabled", 50, true, false, true, false, true, false);

                // Saved layout is applied only after the columns exist.
                LoadControlSettings();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, ProcedureName, ex.Message, dtStart);
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, ProcedureName, dtStart);
            }
        }

        /// <summary>
        /// Sets up the visual themes for the command bars and report controls
        /// </summary>
        internal void SetVisualThemes()
        {
            DateTime dtStart = DateTime.Now;
            const string ProcedureName = "SetVisualThemes";

            // Log entry into the procedure
            if (LogClass.LogRequired) dtStart = LogClass.WriteMethodStart(ClassName, ProcedureName);

            try
            {
                // Loads theme images into the global settings objects that SetLicense creates, so
                // this depends on SetLicense having run in the constructor.
                this.myCommandBar.ResourceImages.LoadFromFile(CurrentUser.OfficeDll, CurrentUser.ColorIni);
                this.myReportControl.ResourceImages.LoadFromFile(CurrentUser.OfficeDll, CurrentUser.ColorIni);

                // The report column style and command bar theme come from shared Codejock helpers
                // so this control matches the rest of the application.
                this.repCompany.PaintManager.ColumnStyle = Codejock.ColumnStyle();
                this.CommandBars.VisualTheme = Codejock.CommandBarStyle();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, ProcedureName, ex.Message, dtStart);
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, ProcedureName, dtStart);
            }
        }

        #endregion CodeJock Functions

        #region File Functions

        /// <summary>
        /// Loads the screen settings from the Database
        /// </summary>
        private void LoadControlSettings()
        {
            DateTime dtStart = DateTime.Now;
            const string ProcedureName = "LoadControlSettings";

            // Log entry into the procedure
            if (LogClass.ServerLogRequired) dtStart = LogClass.WriteMethodStart(ClassName, ProcedureName);

            try
            {
                // Reads the current user's settings stored under CompanyControl, the same section
                // SaveControlSettings writes to.
                DataSet dsSettings = Helper.MasterDbObj().Settings.Select(CurrentUser.UserCode, "CompanyControl");
                Helper.CheckBusinessLayerError(dsSettings, true, true, this.ParentForm, MsgClass.Item(140, "CompanyControl"));

                DataTable dtSettings = dsSettings.Tables["SettingsDetails"];

                foreach (DataRow row in dtSettings.Rows)
                {
                    string SettingName = row["Setting_Name"].ToString();
                    string SettingValue = row["Setting_Value"].ToString();
                    if (!String.IsNullOrEmpty(SettingValue))
                    {
                        // Only a non-empty ReportControl value is applied; other setting names are
                        // ignored.
                        switch (SettingName)
                        {
                            case "ReportControl":
                                repCompany.LoadSettings(SettingValue);
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (LogClass.ServerLogRequired)
                    LogClass.WriteMethodException(ClassName, ProcedureName, ex.Message, dtStart);
                throw ex;
            }
            finally
            {
                if (LogClass.ServerLogRequired) LogClass.WriteMethodEnd(ClassName, ProcedureName, dtStart);
            }
        }


        /// <summary>
        /// Sets the Check value of the selected report items to what the user selects
        /// </summary>
        /// <param name="State"></param>
        private void SelectReportItems(bool State, bool AllRows)
        {
            DateTime dtStart = DateTime.Now;
            const string ProcedureName = "SelectReportItems";

            // Log entry into the procedure
            if (LogClass.LogRequired) dtStart = LogClass.WriteMethodStart(ClassName, ProcedureName, State, AllRows);

            try
            {
                // Walks displayed rows, not records, so records hidden from the view are never
                // changed. AllRows ignores selection; group rows and rows whose check is not
                // editable are always skipped.
                foreach (XtremeReportControl.ReportRow row in this.repCompany.Rows)
                {
                    if (row.Selected || AllRows)
                        if (!row.GroupRow && row.Record[COLUMN_CHECK].Editable)
                            row.Record[COLUMN_CHECK].Checked = State;
                }
                // Redraw shows the new checks, then the host is told unless a load is running.
                this.repCompany.Redraw();
                if (this.LoadComplete && this.CompanySelected != null)
                    this.CompanySelected(null, null);
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, ProcedureName, ex.Message, dtStart);
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, ProcedureName, dtStart);
            }
        }

        /// <summary>
        /// Sets the licence codes for the Codejock libraries
        /// </summary>
        private void SetLicense()
        {
            DateTime dtStart = DateTime.Now;
            const string ProcedureName = "SetLicense";

            // Log entry into the procedure
            if (LogClass.LogRequired) dtStart = LogClass.WriteMethodStart(ClassName, ProcedureName);

            try
            {
                // Creates the global settings objects that SetVisualThemes later loads images
                // into, and assigns each its licence from Codejock.Licenses.
                this.myReportControl = new XtremeReportControl.ReportControlGlobalSettingsClass();
                this.myReportControl.License = Codejock.Licenses.ReportControl();
                this.myCommandBar = new XtremeCommandBars.CommandBarsGlobalSettingsClass();
                this.myCommandBar.License = Codejock.Licenses.CommandBar();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, ProcedureName, ex.Message, dtStart);
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, ProcedureName, dtStart);
            }
        }

        #endregion File Functions
    }
}
