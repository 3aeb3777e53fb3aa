/*
 * Hosts a two-list picker: a grid of available items on one side and a grid of chosen items on the
 * other, each in its own docking pane with a toolbar above it. The caller sets AvailableList and
 * SelectedList and calls SetupScreen. SetupScreen builds the toolbars, grid columns and panes and
 * restores the saved grid layouts. Double-clicks and toolbar buttons move items by changing
 * _Selected and the name list _SelectedNames, then rebuilding both grids, so the Available grid
 * only shows items whose name is not already selected. Event handlers log failures and show them
 * in a message box; the helper methods log and rethrow to their handler.
 */
using BELMEVEL.Analytics.Classes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using XtremeDockingPane;
using XtremeCommandBars;
using XtremeReportControl;

namespace BELMEVEL.Analytics
{
    public partial class ListSelect : UserControl
    {
        #region Local Module's constants
        //Pane Constants
        protected const int PANE_AVAILABLE = 1;
        /// <summary>
        /// Pane ids are given to CreatePane in SetupDockingPane and matched again in
        /// DockingPaneManager_AttachPaneEvent. Both places must use the same values, or a pane is
        /// created but never gets its panel.
        /// </summary>
        protected const int PANE_SELECTED = 2;

        //Column Constants
        const int COLUMN_NAME = 0;
        /// <summary>
        /// Column positions match the order of the object arrays passed to Codejock.AddRecord: Name
        /// at 0, Type at 1. They are also the indexes used to read Row.Record in AssignSelected and
        /// RemoveSelected.
        /// </summary>
        const int COLUMN_TYPE = 1;

        //CommandBar Button Constants
        protected const int BTN_ASSIGN_SEL = 100;
        /// <summary>
        /// Button ids 100 to 103 are given to Codejock.AddButton in SetupCommandBars and switched
        /// on in the Execute and UpdateEvent handlers. The Assign ids live on the Available toolbar
        /// and the Remove ids on the Selected toolbar.
        /// </summary>
        protected const int BTN_ASSIGN_ALL = 101;
        protected const int BTN_REMOVE_SEL = 102;
        protected const int BTN_REMOVE_ALL = 103;
        #endregion

        #region Local Variable Declaration
        /// <summary>
        /// Passed with each method name to LogClass so that log entries from this control can be
        /// told apart.
        /// </summary>
        string ClassName = "BELMEVEL.Analytics.usrListSelect";
        private DockingPaneGlobalSettings myDockingPane;
        private ReportControlGlobalSettings myReportControl;
        private CommandBarsGlobalSettings myCommandBar;
        /// <summary>
        /// Full set of candidate items. It is only read, never changed here; what the Available
        /// grid shows is this set minus any name found in _SelectedNames.
        /// </summary>
        private ListItems _Available;
        /// <summary>
        /// Items currently chosen. AssignAll, AssignSelected, RemoveSelected and RemoveAll add to
        /// it or remove from it, and LoadSelectedList draws the Selected grid from it.
        /// </summary>
        private ListItems _Selected;
        /// <summary>
        /// Names of the items in _Selected, kept so that membership tests are by name only. Two
        /// items with the same Name but a different Type count as the same item. LoadSelectedList
        /// rebuilds this list from _Selected, and the assign and remove methods also update it step
        /// by step.
        /// </summary>
        private List<string> _SelectedNames;
        /// <summary>
        /// Toolbar buttons returned by Codejock.AddButton in SetupCommandBars. Their enabled state
        /// is set by the UpdateEvent handlers, not through these fields.
        /// </summary>
        private CommandBarControl btnAssignSel;
        private CommandBarControl btnAssignAll;
        private CommandBarControl btnRemoveSel;
        private CommandBarControl btnRemoveAll;
        /// <summary>
        /// Translated footer prefixes, filled in by SetupScreen. A grid loaded before SetupScreen
        /// runs gets a footer with only a space and the count, for example " 3".
        /// </summary>
        private string TransAvailable = "";
        private string TransSelected = "";
        #endregion

        #region Class Properties
        /// <summary>
        /// Write-only property. Assigning it reloads the Available grid at once, filtered against
        /// whatever selection is already known.
        /// </summary>
        public ListItems AvailableList
        {
            set
            {
                _Available = value;

                // CheckCreateSelectedNames inside LoadAvailableList makes this safe even when
                // SelectedList has never been set; all items are then shown.
                LoadAvailableList();
            }
        }

        /// <summary>
        /// Setting this replaces the selected items and reloads the Selected grid. The Available
        /// grid is then filtered again against the new selection.
        /// </summary>
        public ListItems SelectedList
        {
            set
            {
                _Selected = value;

                // The name list is replaced with an empty one before the reload. If the new value
                // is null, LoadSelectedList leaves it empty, and the Available grid then shows
                // every item.
                _SelectedNames = new List<string>();
                _SelectedNames.Clear();

                // LoadSelectedList must run first because it rebuilds _SelectedNames from the new
                // _Selected. LoadAvailableList then filters against those names; the other order
                // would filter against a stale or empty list.
                LoadSelectedList();
                LoadAvailableList();
            }
        }
        #endregion

        #region Ctor and Dtors

        /// <summary>
        /// Creates the control and lays out the ActiveX panes, toolbars and grids. The lists stay
        /// empty until SetupScreen is called and the list properties are set.
        /// </summary>
        public ListSelect()
        {
            // The license objects are set up only when Helper.RunEnvironment is true. When they
            // are, this happens before InitializeComponent creates the ActiveX controls.
            if (Helper.RunEnvironment)
            {
                SetLicense();
            }

            InitializeComponent();
        }

        #endregion

        #region Events
        #region Report Controls
        /// <summary>
        /// A double-click on any available row assigns every currently selected row, not only the
        /// one clicked, because AssignSelected walks repAvailable.SelectedRows.
        /// </summary>
        private void repAvailable_RowDblClick(object sender, AxXtremeReportControl._DReportControlEvents_RowDblClickEvent e)
        {
            string MethodName = "repAvailable_RowDblClick";
            DateTime dtStart = DateTime.Now;

            try
            {
                AssignSelected();
            }
            catch(Exception ex)
            {
                if (LogClass.ServerLogRequired)
                {
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, dtStart);
                }

                // Errors stop here: they are logged to the server only when ServerLogRequired is
                // set, and shown to the user in every case. Nothing is rethrown to the ActiveX
                // event source.
                MsgClass.DisplayCritical(this.ParentForm, ex.Message);
            }
        }

        /// <summary>
        /// Mirror of the Available double-click: removes every highlighted row in the Selected grid
        /// through RemoveSelected.
        /// </summary>
        private void repSelected_RowDblClick(object sender, AxXtremeReportControl._DReportControlEvents_RowDblClickEvent e)
        {
            string MethodName = "repSelected_RowDblClick";
            DateTime dtStart = DateTime.Now;

            try
            {
                RemoveSelected();
            }
            catch (Exception ex)
            {
                if (LogClass.ServerLogRequired)
                {
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, dtStart);
                }

                MsgClass.DisplayCritical(this.ParentForm, ex.Message);
            }
        }
        #endregion

        #region DockingPaneManager Events
        /// <summary>
        /// Raised when a docking pane needs its content window. The matching WinForms panel's
        /// window handle is given to the pane, so each panel, with its toolbar and grid, is drawn
        /// inside its pane.
        /// </summary>
        private void DockingPaneManager_AttachPaneEvent(object sender, AxXtremeDockingPane._DDockingPaneEvents_AttachPaneEvent e)
        {
            string MethodName = "DockingPaneManager_AttachPaneEvent";
            DateTime dtStart = DateTime.Now;

            try
            {
                // Any other pane id is ignored, so a pane created with an id other than the two
                // constants stays empty.
                switch (e.item.Id)
                {
                    case PANE_AVAILABLE:
                        DockingPaneManager.FindPane(PANE_AVAILABLE).Handle = pnlAvailable.Handle.ToInt32();
                        break;
                    case PANE_SELECTED:
                        DockingPaneManager.FindPane(PANE_SELECTED).Handle = pnlSelected.Handle.ToInt32();
                        break;
                }
            }
            catch (Exception ex)
            {
                if (LogClass.ServerLogRequired)
                {
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, dtStart);
                }

                MsgClass.DisplayCritical(this.ParentForm, ex.Message);
            }
        }
        #endregion

        #region CommandBar Events
        /// <summary>
        /// Routes the Available toolbar's buttons by id. Ids not listed fall through and do
        /// nothing.
        /// </summary>
        private void cmdAvailable_Execute(object sender, AxXtremeCommandBars._DCommandBarsEvents_ExecuteEvent e)
        {
            string MethodName = "cmdAvailable_Execute";
            DateTime dtStart = DateTime.Now;

            try
            {
                switch (e.control.Id)
                {
                    case BTN_ASSIGN_ALL:
                        AssignAll();
                        break;
                    case BTN_ASSIGN_SEL:
                        AssignSelected();
                        break;
                }
            }
            catch (Exception ex)
            {
                if (LogClass.ServerLogRequired)
                {
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, dtStart);
                }

                MsgClass.DisplayCritical(this.ParentForm, ex.Message);
            }
        }

        /// <summary>
        /// Places the grid under the toolbar inside the toolbar's client area. Example: with a
        /// client rect of 0,0,194,100 and a toolbar height of 26, repAvailable is placed at Left 0,
        /// Top 26, Width 194 and Height 74.
        /// </summary>
        private void cmdAvailable_GetClientBordersWidth(object sender, AxXtremeCommandBars._DCommandBarsEvents_GetClientBordersWidthEvent e)
        {
            string MethodName = "cmdAvailable_GetClientBordersWidth";
            DateTime dtStart = DateTime.Now;

            try
            {
                int Left;
                int Top;
                int Right;
                int Bottom;

                cmdAvailable.GetClientRect(out Left, out Top, out Right, out Bottom);

                repAvailable.Left = Left;
                repAvailable.Top = Top + cmdAvailable.Height;
                repAvailable.Width = Right - Left;
                repAvailable.Height = Bottom - Top - cmdAvailable.Height;
            }
            catch (Exception ex)
            {
                if (LogClass.ServerLogRequired)
                {
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, dtStart);
                }

                MsgClass.DisplayCritical(this.ParentForm, ex.Message);
            }
        }

        /// <summary>
        /// Called by the command bars to refresh button state. Assign Selected is enabled only
        /// while at least one row is highlighted. Assign All is enabled only while the grid has
        /// rows, so it turns off once every item has been assigned, because assigned names are
        /// filtered out of this grid.
        /// </summary>
        private void cmdAvailable_UpdateEvent(object sender, AxXtremeCommandBars._DCommandBarsEvents_UpdateEvent e)
        {
            string MethodName = "cmdAvailable_UpdateEvent";
            DateTime dtStart = DateTime.Now;

            try
            {
                // Rows.Count counts only rows shown after Populate, so it reflects the filtered
                // list, not _Available.
                int CountAvailable = repAvailable.Rows.Count;
                int SelectedAvailable = repAvailable.SelectedRows.Count;

                switch (e.control.Id)
                {
                    case BTN_ASSIGN_SEL:
                        e.control.Enabled = (SelectedAvailable != 0);
                        break;

                    case BTN_ASSIGN_ALL:
                        e.control.Enabled = (CountAvailable != 0);
                        break;
                }
            }
            catch (Exception ex)
            {
                if (LogClass.ServerLogRequired)
                {
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, dtStart);
                }

                MsgClass.DisplayCritical(this.ParentForm, ex.Message);
            }
        }

        /// <summary>
        /// Routes the Selected toolbar's buttons by id; unknown ids do nothing.
        /// </summary>
        private void cmdSelected_Execute(object sender, AxXtremeCommandBars._DCommandBarsEvents_ExecuteEvent e)
        {
            string MethodName = "cmdSelected_Execute";
            DateTime dtStart = DateTime.Now;

            try
            {
                switch (e.control.Id)
                {
                    case BTN_REMOVE_SEL:
                        RemoveSelected();
                        break;
                    case BTN_REMOVE_ALL:
                        RemoveAll();
                        break;
                }
            }
            catch (Exception ex)
            {
                if (LogClass.ServerLogRequired)
                {
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, dtStart);
                }

                MsgClass.DisplayCritical(this.ParentForm, ex.Message);
            }
        }

        /// <summary>
        /// Same layout rule as the Available toolbar: the grid fills the client rect below the
        /// toolbar's height.
        /// </summary>
        private void cmdSelected_GetClientBordersWidth(object sender, AxXtremeCommandBars._DCommandBarsEvents_GetClientBordersWidthEvent e)
        {
            string MethodName = "cmdSelected_GetClientBordersWidth";
            DateTime dtStart = DateTime.Now;

            try
            {
                int Left;
                int Top;
                int Right;
                int Bottom;

                cmdSelected.GetClientRect(out Left, out Top, out Right, out Bottom);

                repSelected.Left = Left;
                repSelected.Top = Top + cmdSelected.Height;
                repSelected.Width = Right - Left;
                repSelected.Height = Bottom - Top - cmdSelected.Height;
            }
            catch (Exception ex)
            {
                if (LogClass.ServerLogRequired)
                {
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, dtStart);
                }

                MsgClass.DisplayCritical(this.ParentForm, ex.Message);
            }
        }

        /// <summary>
        /// Remove Selected needs a highlighted row and Remove All needs at least one row in the
        /// Selected grid; otherwise the button is disabled.
        /// </summary>
        private void cmdSelected_UpdateEvent(object sender, AxXtremeCommandBars._DCommandBarsEvents_UpdateEvent e)
        {
            string MethodName = "cmdSelected_UpdateEvent";
            DateTime dtStart = DateTime.Now;

            try
            {
                int CountSelected = repSelected.Rows.Count;
                int SelectedSelected = repSelected.SelectedRows.Count;

                switch (e.control.Id)
                {
                    case BTN_REMOVE_SEL:
                        e.control.Enabled = (SelectedSelected != 0);
                        break;
                    case BTN_REMOVE_ALL:
                        e.control.Enabled = (CountSelected != 0);
                        break;
                }
            }
            catch (Exception ex)
            {
                if (LogClass.ServerLogRequired)
                {
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, dtStart);
                }

                MsgClass.DisplayCritical(this.ParentForm, ex.Message);
            }
        }
        #endregion
        #endregion

        #region Class Methods

        #region Class Methods

        /// <summary>
        /// Stores both grids' layout strings under the "OperatorControl" category.
        /// LoadControlSettings later reads them back by the names "ReportAvailable" and
        /// "ReportSelected", so these names must stay in step with its switch.
        /// </summary>
        internal void SaveControlSettings()
        {
            string MethodName = "SaveControlSettings";
            DateTime dtStart = DateTime.Now;
            if (LogClass.LogRequired)
            {
                dtStart = LogClass.WriteMethodStart(ClassName, MethodName);
            }

            try
            {
                Helper.SaveSetting("OperatorControl", "ReportAvailable", repAvailable.SaveSettings());
                Helper.SaveSetting("OperatorControl", "ReportSelected", repSelected.SaveSettings());
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, dtStart);
                }

                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodEnd(ClassName, MethodName, dtStart);
                }
            }
        }

        /// <summary>
        /// Must be called once before the control is used. Without it the grids have no columns and
        /// the toolbars have no buttons.
        /// </summary>
        internal void SetupScreen()
        {
            string MethodName = "SetupScreen";
            DateTime dtStart = DateTime.Now;
            if (LogClass.LogRequired)
            {
                dtStart = LogClass.WriteMethodStart(ClassName, MethodName);
            }

            try
            {
                SetupCommandBars();

                // Columns are created here, before LoadControlSettings. Saved layouts are then
                // applied to existing columns, and COLUMN_NAME exists when the load methods set
                // its footer.
                SetupReportControl();

                SetupDockingPane();

                // Reads settings from the database through Helper.MasterDbObj; a failure there is
                // rethrown and aborts the setup.
                LoadControlSettings();

                // The footer prefixes are only set here, after the layout load. Lists loaded
                // earlier keep a footer without a prefix until they are reloaded.
                TransAvailable = Helper.Translate("Available count:");
                TransSelected = Helper.Translate("Selected count:");
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, dtStart);
                }

                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodEnd(ClassName, MethodName, dtStart);
                }
            }
        }

        /// <summary>
        /// Empties both grids and their footers but leaves _Available, _Selected and _SelectedNames
        /// untouched. Any later move or list assignment redraws the grids from that data again.
        /// </summary>
        internal void Clear()
        {
            string MethodName = "Clear";
            DateTime dtStart = DateTime.Now;
            if (LogClass.LogRequired)
            {
                dtStart = LogClass.WriteMethodStart(ClassName, MethodName);
            }

            try
            {
                repAvailable.Records.DeleteAll();
                // Populate is needed after DeleteAll for the grid to show the empty record set;
                // the footer is then blanked rather than set to a count of 0.
                repAvailable.Populate();

                repSelected.Records.DeleteAll();
                repSelected.Populate();

                repAvailable.Columns.get_Column(COLUMN_NAME).FooterText = "";
                repSelected.Columns.get_Column(COLUMN_NAME).FooterText = "";
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, dtStart);
                }

                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodEnd(ClassName, MethodName, dtStart);
                }
            }
        }

        #endregion

        #region Local Methods

        /// <summary>
        /// Copies every available item into the selection, skipping names already chosen. Duplicate
        /// names within _Available are only added once, because each added name goes into
        /// _SelectedNames right away.
        /// </summary>
        private void AssignAll()
        {
            string MethodName = "AssignAll";
            DateTime dtStart = DateTime.Now;
            if (LogClass.ServerLogRequired)
            {
                dtStart = LogClass.WriteMethodStart(ClassName, MethodName);
            }

            try
            {
                CheckCreateSelectedNames();

                // Iterates the source list _Available, not the grid. This gives the same result
                // because the grid holds exactly the unselected items of _Available.
                foreach (ListItem item in _Available)
                {
                    if (!_SelectedNames.Contains(item.Name))
                    {
                        // A new ListItem is built from the name and type, so _Selected does not
                        // hold the same objects as _Available.
                        _Selected.Add(new ListItem(item.Name, item.Type));
                        _SelectedNames.Add(item.Name);
                    }
                }

                // The names are already updated, so the Available grid can be refiltered first;
                // LoadSelectedList then rebuilds _SelectedNames from _Selected.
                LoadAvailableList();
                LoadSelectedList();
            }
            catch (Exception ex)
            {
                if (LogClass.ServerLogRequired)
                {
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, dtStart);
                }
                throw ex;
            }
            finally
            {
                if (LogClass.ServerLogRequired)
                {
                    LogClass.WriteMethodEnd(ClassName, MethodName, dtStart);
                }
            }
        }

        /// <summary>
        /// Moves the highlighted rows of the Available grid into the selection. The name and type
        /// are read back from the grid record as strings through the COLUMN_NAME and COLUMN_TYPE
        /// positions.
        /// </summary>
        private void AssignSelected()
        {
            string MethodName = "AssignSelected";
            DateTime dtStart = DateTime.Now;
            if (LogClass.ServerLogRequired)
            {
                dtStart = LogClass.WriteMethodStart(ClassName, MethodName);
            }

            try
            {
                string Name;
                string Type;

                CheckCreateSelectedNames();

                // SelectedRows is read before any reload; the reloads at the end clear and refill
                // the grid, which would lose the highlight.
                foreach (ReportRow Row in repAvailable.SelectedRows)
                {
                    Name = Row.Record[COLUMN_NAME].Value.ToString();
                    Type = Row.Record[COLUMN_TYPE].Value.ToString();

                    // Example: with rows A and B highlighted and A already in _SelectedNames, only
                    // B is added.
                    if (!_SelectedNames.Contains(Name))
                    {
                        _SelectedNames.Add(Name);
                        _Selected.Add(new ListItem(Name, Type));
                    }
                }

                LoadAvailableList();
                LoadSelectedList();
            }
            catch (Exception ex)
            {
                if (LogClass.ServerLogRequired)
                {
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, dtStart);
                }
                throw ex;
            }
            finally
            {
                if (LogClass.ServerLogRequired)
                {
                    LogClass.WriteMethodEnd(ClassName, MethodName, dtStart);
                }
            }
        }

        /// <summary>
        /// Lazily creates the name list so that callers can test Contains without a null check. It
        /// does nothing if the list already exists.
        /// </summary>
        private void CheckCreateSelectedNames()
        {
            string MethodName = "CreateSelectedNames";
            DateTime dtStart = DateTime.Now;
            if (LogClass.LogRequired)
            {
                dtStart = LogClass.WriteMethodStart(ClassName, MethodName);
            }

            try
            {
                if (_SelectedNames == null)
                {
                    _SelectedNames = new List<string>();
                    _SelectedNames.Clear();
                }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, dtStart);
                }

                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodEnd(ClassName, MethodName, dtStart);
                }
            }
        }

        /// <summary>
        /// Rebuilds the Available grid from _Available, leaving out every item whose name is in
        /// _SelectedNames. It then sets the footer. Example: with _Available holding A, B and C and
        /// A selected, the grid shows B and C and the footer reads the Available prefix followed by
        /// " 2".
        /// </summary>
        private void LoadAvailableList()
        {
            string MethodName = "LoadAvailableList";
            DateTime dtStart = DateTime.Now;
            if (LogClass.LogRequired)
            {
                dtStart = LogClass.WriteMethodStart(ClassName, MethodName);
            }

            try
            {
                // Records are cleared first, so each call gives a fresh copy rather than appending
                // to the old rows.
                repAvailable.Records.DeleteAll();

                CheckCreateSelectedNames();

                // With no available list set, the grid is left empty, but Populate and the footer
                // still run, so the count shows 0.
                if (_Available != null)
                {

                    foreach (ListItem item in _Available)
                    {
                        if (!_SelectedNames.Contains(item.Name))
                        {

                            Codejock.AddRecord(repAvailable, new object[] { item.Name, item.Type });
                        }
                    }
                }

                repAvailable.Populate();
                // The count is taken after Populate, because Rows reflects only the records that
                // have been populated.
                repAvailable.Columns.get_Column(COLUMN_NAME).FooterText = TransAvailable + " " + repAvailable.Rows.Count;
                }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, dtStart);
                }

                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodEnd(ClassName, MethodName, dtStart);
                }
            }
        }
        
        /// <summary>
        /// Reads the current user's "OperatorControl" settings and applies any saved grid layout to
        /// the matching grid. CheckBusinessLayerError is called with the loaded DataSet and this
        /// control's parent form before the "SettingsDetails" table is read.
        /// </summary>
        private void LoadControlSettings()
        {
            string MethodName = "LoadControlSettings";
            DateTime dtStart = DateTime.Now;
            if (LogClass.ServerLogRequired)
            {
                dtStart = LogClass.WriteMethodStart(ClassName, MethodName);
            }

            try
            {
                DataSet ds = Helper.MasterDbObj().Settings.Select(CurrentUser.UserCode, "OperatorControl");
                Helper.CheckBusinessLayerError(ds, true, true, this.ParentForm, MsgClass.Item(140, new string[] { "OperatorControl" }));
                DataTable Table = ds.Tables["SettingsDetails"];

                foreach (DataRow Row in Table.Rows)
                {
                    string SettingName = Row["Setting_Name"].ToString();
                    string Setting = Row["Setting_Value"].ToString();

                    // Empty values are skipped, so a blank stored layout keeps the grid's current
                    // layout. Setting names other than the two grid keys are ignored.
                    if (!string.IsNullOrEmpty(Setting))
                    {
                        switch (SettingName)
                        {
                            case "ReportAvailable":
                                repAvailable.LoadSettings(Setting);
                                break;
                            case "ReportSelected":
                                repSelected.LoadSettings(Setting);
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (LogClass.ServerLogRequired)
                {
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, dtStart);
                }

                throw ex;
            }
            finally
            {
                if (LogClass.ServerLogRequired)
                {
                    LogClass.WriteMethodEnd(ClassName, MethodName, dtStart);
                }
            }
        }

        /// <summary>
        /// Rebuilds the Selected grid from _Selected and, as it goes, rebuilds _SelectedNames in
        /// the same order. This keeps the two in step after any change.
        /// </summary>
        private void LoadSelectedList()
        {
            string MethodName = "LoadSelectedList";
            DateTime dtStart = DateTime.Now;
            if (LogClass.LogRequired)
            {
                dtStart = LogClass.WriteMethodStart(ClassName, MethodName);
            }

            try
            {
                repSelected.Records.DeleteAll();

                // When _Selected is null the old _SelectedNames list is kept, not cleared. The
                // grid is still emptied and shows a count of 0.
                if (_Selected != null)
                {
                    // A new list is created on every reload, so names removed from _Selected in
                    // other ways do not stay behind.
                    _SelectedNames = new List<string>();
                    _SelectedNames.Clear();

                    foreach (ListItem item in _Selected)
                    {
                        Codejock.AddRecord(repSelected, new object[] { item.Name, item.Type });

                        _SelectedNames.Add(item.Name);
                    }
                }

                repSelected.Populate();
                repSelected.Columns.get_Column(COLUMN_NAME).FooterText = TransSelected+ " " + repSelected.Rows.Count;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, dtStart);
                }

                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodEnd(ClassName, MethodName, dtStart);
                }
            }
        }

        /// <summary>
        /// Empties both the selection and its name list. The Available grid is then rebuilt first
        /// and shows every item again, and after that the Selected grid is rebuilt empty.
        /// </summary>
        private void RemoveAll()
        {
            string MethodName = "RemoveAll";
            DateTime dtStart = DateTime.Now;
            if (LogClass.ServerLogRequired)
            {
                dtStart = LogClass.WriteMethodStart(ClassName, MethodName);
            }

            try
            {
                _Selected.Clear();
                _SelectedNames.Clear();

                LoadAvailableList();
                LoadSelectedList();
            }
            catch (Exception ex)
            {
                if (LogClass.ServerLogRequired)
                {
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, dtStart);
                }
                throw ex;
            }
            finally
            {
                if (LogClass.ServerLogRequired)
                {
                    LogClass.WriteMethodEnd(ClassName, MethodName, dtStart);
                }
            }
        }

        /// <summary>
        /// Removes each highlighted row of the Selected grid from both _SelectedNames and
        /// _Selected, matching by name only, then redraws both grids.
        /// </summary>
        private void RemoveSelected()
        {
            string MethodName = "RemoveSelected";
            DateTime dtStart = DateTime.Now;
            if (LogClass.ServerLogRequired)
            {
                dtStart = LogClass.WriteMethodStart(ClassName, MethodName);
            }

            try
            {
                string Name;

                CheckCreateSelectedNames();

                foreach (ReportRow Row in repSelected.SelectedRows)
                {
                    Name = Row.Record[COLUMN_NAME].Value.ToString();

                    // The Contains check skips a row whose name was already removed earlier in the
                    // same loop, so a repeated name is only handled once.
                    if (_SelectedNames.Contains(Name))
                    {
                        _SelectedNames.Remove(Name);

                        foreach (ListItem item in _Selected)
                        {
                            if (string.Compare(item.Name, Name) == 0)
                            {
                                _Selected.Remove(item);
                                // The break stops the inner loop right after the removal, so
                                // enumeration does not go on over the changed collection. Only the
                                // first item with that name is removed.
                                break;
                            }
                        }
                    }
                }

                // LoadSelectedList runs first and rebuilds _SelectedNames from the trimmed
                // _Selected; LoadAvailableList then shows the removed names again.
                LoadSelectedList();
                LoadAvailableList();
            }
            catch (Exception ex)
            {
                if (LogClass.ServerLogRequired)
                {
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, dtStart);
                }
                throw ex;
            }
            finally
            {
                if (LogClass.ServerLogRequired)
                {
                    LogClass.WriteMethodEnd(ClassName, MethodName, dtStart);
                }
            }
        }

        /// <summary>
        /// Creates a global settings object for each of the three Codejock libraries and assigns it
        /// a license from Codejock.Licenses. The objects are held in fields for the life of the
        /// control.
        /// </summary>
        private void SetLicense()
        {
            string MethodName = "SetLicense";
            DateTime dtStart = DateTime.Now;
            if (LogClass.LogRequired)
            {
                dtStart = LogClass.WriteMethodStart(ClassName, MethodName);
            }

            try
            {
                //set_RuntimeLicense
                this.myDockingPane = new DockingPaneGlobalSettings();
                this.myDockingPane.License = Codejock.Licenses.DockingPaneControl();

                this.myCommandBar = new CommandBarsGlobalSettings();
                this.myCommandBar.License = Codejock.Licenses.CommandBar();

                this.myReportControl = new ReportControlGlobalSettings();
                this.myReportControl.License = Codejock.Licenses.ReportControl();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, dtStart);
                }

                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodEnd(ClassName, MethodName, dtStart);
                }
            }
        }

        /// <summary>
        /// Builds one stretched, non-closeable toolbar without a gripper on each command bar host.
        /// It then adds the two buttons for each side, using ids that the Execute and UpdateEvent
        /// handlers switch on.
        /// </summary>
        private void SetupCommandBars()
        {
            string MethodName = "SetupCommandBars";
            DateTime dtStart = DateTime.Now;
            if (LogClass.LogRequired)
            {
                dtStart = LogClass.WriteMethodStart(ClassName, MethodName);
            }

            try
            {
                #region Available CommandBar
                cmdAvailable.ActiveMenuBar.Visible = false;
                // Both hosts share ImageManager's icon set, which is set up in the designer from
                // its saved OcxState.
                cmdAvailable.Icons = ImageManager.Icons;
                cmdAvailable.Options.SetIconSize(false, 16, 16);
                cmdAvailable.Options.ShowContextMenuAccelerators = true;

                // The returned CommandBar is the one that later receives the buttons; the built-in
                // menu bar is hidden above.
                CommandBar cbAvailable = cmdAvailable.Add("Available", XTPBarPosition.xtpBarTop);
                cbAvailable.Closeable = false;
                cbAvailable.EnableDocking(XTPToolBarFlags.xtpFlagStretched);
                cbAvailable.ShowGripper = false;
                cbAvailable.DefaultButtonStyle = XTPButtonStyle.xtpButtonCaptionAndDescription;
                cmdAvailable.Options.ShowExpandButtonAlways = false;
                #endregion

                #region Selected CommandBar
                cmdSelected.ActiveMenuBar.Visible = false;
                cmdSelected.Icons = ImageManager.Icons;
                cmdSelected.Options.SetIconSize(false, 16, 16);
                cmdSelected.Options.ShowContextMenuAccelerators = true;

                CommandBar cbSelected = cmdSelected.Add("Selected", XTPBarPosition.xtpBarTop);
                cbSelected.Closeable = false;
                cbSelected.EnableDocking(XTPToolBarFlags.xtpFlagStretched);
                cbSelected.ShowGripper = false;
                cbSelected.DefaultButtonStyle = XTPButtonStyle.xtpButtonCaptionAndDescription;
                cmdSelected.Options.ShowExpandButtonAlways = false;
                #endregion

                #region CommandBar Buttons
                //First CommandBar
                btnAssignSel = Codejock.AddButton(cbAvailable.Controls, XTPControlType.xtpControlButton
                                                , BTN_ASSIGN_SEL, "Assign Selected", true
                                                , "Adds all of the selected items to the Selected list");

                // Each button gets its id, caption and description; UpdateEvent later enables or
                // disables it by the same id.
                btnAssignAll = Codejock.AddButton(cbAvailable.Controls, XTPControlType.xtpControlButton
                                                , BTN_ASSIGN_ALL, "Assign All", true
                                                , "Adds all of the items to the Selected list");

                //Second CommandBar
                btnRemoveSel = Codejock.AddButton(cbSelected.Controls, XTPControlType.xtpControlButton
                                                , BTN_REMOVE_SEL, "Remove Selected", true
                                                , "Remove the selected items from the Selected list");
                btnRemoveAll = Codejock.AddButton(cbSelected.Controls, XTPControlType.xtpControlButton
                                                , BTN_REMOVE_ALL, "Remove All", true
                                                , "Remove all the items from the Selected list");
                #endregion
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, dtStart);
                }

                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodEnd(ClassName, MethodName, dtStart);
                }
            }
        }

        /// <summary>
        /// Creates the two panes, left for available items and right for selected items. It locks
        /// them so they cannot be hidden, captioned or floated, applies the theme and docking
        /// options, and fills the control with the pane manager. The panes only get their content
        /// when AttachPaneEvent hands over the panel handles.
        /// </summary>
        private void SetupDockingPane()
        {
            string MethodName = "SetupDockingPane";
            DateTime dtStart = DateTime.Now;
            if (LogClass.LogRequired)
            {
                dtStart = LogClass.WriteMethodStart(ClassName, MethodName);
            }

            try
            {
                DockingPaneManager.Options.ThemedFloatingFrames = true;

                //Create available items pane
                Pane pane = DockingPaneManager.CreatePane(PANE_AVAILABLE, 500, 320, DockingDirection.xtpPaneDockLeft);
                // These flags keep the user from hiding, floating or removing the caption of the
                // pane, so both lists stay visible side by side.
                pane.Options = PaneOptions.xtpPaneNoHide | PaneOptions.xtpPaneNoCaption | PaneOptions.xtpPaneNoFloatable;
                pane.Title = Helper.Translate("Available Items");

                //Create selected items pane
                pane = DockingPaneManager.CreatePane(PANE_SELECTED, 500, 320, DockingDirection.xtpPaneDockRight, null);
                // The second pane is docked on the right with the same size and the same locked
                // options as the first.
                pane.Options = PaneOptions.xtpPaneNoHide | PaneOptions.xtpPaneNoCaption | PaneOptions.xtpPaneNoFloatable;
                pane.Title = Helper.Translate("Selected Items");

                DockingPaneManager.Options.LunaColors = true;
                DockingPaneManager.VisualTheme = VisualTheme.xtpThemeOffice2007;
                DockingPaneManager.TabPaintManager.OneNoteColors = false;
                DockingPaneManager.PanelPaintManager.OneNoteColors = false;
                DockingPaneManager.TabPaintManager.ClientFrame = XTPTabClientFrame.xtpTabFrameBorder;

                DockingPaneManager.Options.ShowDockingContextStickers = true;
                // Alpha docking context is set from the OS version and is only turned on when the
                // major version is 5 or higher.
                DockingPaneManager.Options.AlphaDockingContext = Environment.OSVersion.Version.Major >= 5;
                DockingPaneManager.Options.ShowCaptionMaximizeButton = false;
                DockingPaneManager.Options.HideGroupOnButtonClick = true;
                DockingPaneManager.Options.ShowContentsWhileDragging = true;
                DockingPaneManager.Options.UseSplitterTracker = true;
                DockingPaneManager.Options.StickerStyle = DockingContextStickerStyle.xtpDockingContextStickerStyleSmall;
                DockingPaneManager.Options.FloatingFrameCaption = "List Items";
                DockingPaneManager.EnableKeyboardNavigate(DockingPaneKeyboardNavigate.DockingPaneKeyboardNavigateCircularGroup);

                // Hiding the client area leaves the two docked panes to share the whole space of
                // the pane manager.
                DockingPaneManager.Options.HideClient = true;

                // Fill docking makes the pane manager, and with it both panes, resize with the
                // user control.
                DockingPaneManager.Dock = DockStyle.Fill;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, dtStart);
                }

                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodEnd(ClassName, MethodName, dtStart);
                }
            }
        }

        /// <summary>
        /// Clears and rebuilds the columns of both grids with the same layout: Name at COLUMN_NAME
        /// and Type at COLUMN_TYPE, each 80 wide. Both grids also get footers, which the load
        /// methods use for the item counts.
        /// </summary>
        private void SetupReportControl()
        {
            string MethodName = "SetupReportControl";
            DateTime dtStart = DateTime.Now;
            if (LogClass.LogRequired)
            {
                dtStart = LogClass.WriteMethodStart(ClassName, MethodName);
            }

            try
            {
                // Columns are deleted first, so calling SetupScreen again does not add a second
                // set of columns.
                repAvailable.Columns.DeleteAll();
                repAvailable.ShowFooter = true;

                Codejock.AddColumn(repAvailable, COLUMN_NAME, "Name", 80
                                , true, false, true, false, true, false);
                Codejock.AddColumn(repAvailable, COLUMN_TYPE, "Type", 80
                                , true, false, true, false, true, false);

                repSelected.Columns.DeleteAll();
                repSelected.ShowFooter = true;

                Codejock.AddColumn(repSelected, COLUMN_NAME, "Name", 80
                                , true, false, true, false, true, false);
                Codejock.AddColumn(repSelected, COLUMN_TYPE, "Type", 80
                                , true, false, true, false, true, false);
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, dtStart);
                }

                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodEnd(ClassName, MethodName, dtStart);
                }
            }
        }
        #endregion

        #endregion
    }
}
