/*
 * Base user control for the administration screens: a report list with a command bar above it, a
 * property grid for the selected row's details, and a docking pane manager that arranges them.
 * Derived screens set ChildControl, which decides the toolbar buttons, pane menu items and
 * list-popup commands, and which section name layouts are saved under. The many empty virtual
 * hooks are what the toolbar, menus and grid events here dispatch to. Shared fields tie the
 * handlers together: TrackingColumn and ColumnClicked carry a header click into the next
 * right-click menu, and SelectedIndex, CurrentRecord and InitalLoad govern when a selection change
 * loads a record. Event handlers show exceptions to the user, while the non-empty base methods log
 * and rethrow them.
 */
#region Using
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using BELMEVEL.Analytics.Classes;
using BELMEVEL.Analytics.Plugins;
using XtremeCommandBars;
using XtremeDockingPane;
using XtremePropertyGrid;
using XtremeReportControl;
using XtremeSuiteControls;

#endregion
using System.IO;

namespace BELMEVEL.Analytics
{
  /// <summary>
  /// Derived screens override the protected virtual hooks below; a screen that shows a button or
  /// menu item without overriding its hook gets a command that does nothing.
  /// </summary>
  public class ControlTemplate : UserControl
  {
    //-------------------------------------------------------------------------
    protected const Int32 CHILDPANE_DETAIL = 1;
    /// <summary>
    /// Pane ids passed to DockingPaneManager.FindPane and ShowPane. ClosePane, ShowChildPane and
    /// GetPaneClosedState look panes up only by these values, so they have to match the ids the
    /// derived screen gives the panes it creates.
    /// </summary>
    protected const Int32 CHILDPANE_OPERATOR = 2;
    protected const Int32 CHILDPANE_COMPANY = 3;
    protected const Int32 CHILDPANE_FISCAL = 8;
    protected const Int32 CHILDPANE_OPER_TEMPLATE = 4;
    protected const Int32 CHILDPANE_SCRIPT = 5;
    protected const Int32 CHILDPANE_OPER_BOOK = 6;
    protected const Int32 CHILDPANE_OPER_CUBE = 7;
    protected const Int32 CHILDPANE_OBJ_CUBE = 8;
    protected const Int32 CHILDPANE_OBJ_DIMENSION = 9;
    protected const Int32 CHILDPANE_TEMP_MEASURES = 10; 
    protected const Int32 CHILDPANE_JOB_SCHEDULE = 11;
    protected const Int32 CHILDPANE_JOB_HISTORY = 12;

    /// <summary>
    /// These are the toolbar command ids. CommandBars_Execute switches on these names.
    /// </summary>
    protected const Int32 BTN_NEW = 100;
    protected const Int32 BTN_SAVE = 101;
    protected const Int32 BTN_DELETE = 102;
    protected const Int32 BTN_REFRESH = 103;
    protected const Int32 BTN_START = 104;
    protected const Int32 BTN_STOP = 105;
    protected const Int32 BTN_UPDATE = 106;
    protected const Int32 BTN_EXECUTE = 107;
    protected const Int32 BTN_IMPORT = 108;
    protected const Int32 BTN_EXPORT = 109;
    protected const Int32 BTN_OPERATOR_FILTER = 110;
    protected const Int32 BTN_SITE_REINDEX = 111;
    protected const Int32 BTN_OBJECT_FILTER = 112;
    /// <summary>
    /// Command id of the site combo box that SetupCommandBars adds only for OlapObjects, in place
    /// of the Save button.
    /// </summary>
    protected const Int32 BTN_OLAP_SITE_LIST = 114;

    /// <summary>
    /// Icon ids loaded into the property grid by SetupPropertyGrid and shown by
    /// SetPgItemErrorState. They share values with BTN_NEW and BTN_SAVE, but they are used only as
    /// property-grid icon ids, so they never reach CommandBars_Execute.
    /// </summary>
    protected const Int32 ICO_ERROR= 100;
    protected const Int32 ICO_WARNING = 101;

    /// <summary>
    /// These are the pane menu ids. Each one has a case in CommandBars_Execute, and each pane id
    /// also has one in CommandBars_UpdateEvent. Ids 238 to 245 follow the column menu range rather
    /// than 205 and 206.
    /// </summary>
    protected const Int32 POPUP_RESET_PANE_LAYOUT = 200;
    protected const Int32 POPUP_SHOW_ALL = 201;
    protected const Int32 POPUP_DETAIL_PANE = 202;
    protected const Int32 POPUP_OPERATOR_PANE = 203;
    protected const Int32 POPUP_COMPANY_PANE = 204;
    protected const Int32 POPUP_FISCAL_PANE = 240;
    protected const Int32 POPUP_OPER_TEMPLATE_PANE = 205;
    protected const Int32 POPUP_SCRIPT_PANE = 206;
    protected const Int32 POPUP_OPER_BOOK_PANE = 238;
    protected const Int32 POPUP_OPER_CUBE_PANE = 239;
    protected const Int32 POPUP_OBJ_CUBE_PANE = 241;
    protected const Int32 POPUP_OBJ_DIMENSION_PANE = 242;
    protected const Int32 POPUP_TEMP_VIEW_PANE = 243;
    protected const Int32 POPUP_JOB_SCHEDULE_PANE = 244;
    protected const Int32 POPUP_JOB_HISTORY_PANE = 245;

    /// <summary>
    /// Ids 207 to 236 are the leaf items of the column popup built by CreateColumnPopupMenu; each
    /// has a case in CommandBars_Execute, and most also have one in CommandBars_UpdateEvent that
    /// sets Checked.
    /// </summary>
    protected const Int32 POPUP_GROUP_BY_BOX = 207;
    protected const Int32 POPUP_GROUP_BY_FIELD = 208;
    protected const Int32 POPUP_REMOVE_COLUMN = 209;
    protected const Int32 POPUP_FIELD_CHOOSER = 210;
    protected const Int32 POPUP_AUTO_SIZE = 211;
    protected const Int32 POPUP_BEST_FIT = 212;
    protected const Int32 POPUP_AUTO_PREVIEW = 213;
    protected const Int32 POPUP_MULTI_LINE = 214;
    protected const Int32 POPUP_FILTER_ROWS = 215;
    protected const Int32 POPUP_RESET_LISTVIEW = 216;
    protected const Int32 POPUP_COL_HEADERS = 217;
    protected const Int32 POPUP_H_NO_GRID = 218;
    protected const Int32 POPUP_H_SMALL_DOTS = 219;
    protected const Int32 POPUP_H_LARGE_DOTS = 220;
    protected const Int32 POPUP_H_DASHES = 221;
    protected const Int32 POPUP_H_SOLID = 222;
    protected const Int32 POPUP_V_NO_GRID = 223;
    protected const Int32 POPUP_V_SMALL_DOTS = 224;
    protected const Int32 POPUP_V_LARGE_DOTS = 225;
    protected const Int32 POPUP_V_DASHES = 226;
    protected const Int32 POPUP_V_SOLID = 227;
    /// <summary>
    /// Each freeze item sets FreezeColumnsCount to the number in its name; the 0 item also turns
    /// automatic column sizing back on.
    /// </summary>
    protected const Int32 POPUP_FREEZE_0 = 228;
    protected const Int32 POPUP_FREEZE_1 = 229;
    protected const Int32 POPUP_FREEZE_2 = 230;
    protected const Int32 POPUP_FREEZE_3 = 231;
    protected const Int32 POPUP_FREEZE_4 = 232;
    protected const Int32 POPUP_FREEZE_5 = 233;
    protected const Int32 POPUP_ALIGN_LEFT = 234;
    protected const Int32 POPUP_ALIGN_CENTER = 235;
    protected const Int32 POPUP_ALIGN_RIGHT = 236;
    /// <summary>
    /// The Ctrl+Tab item has no case in CommandBars_Execute or CommandBars_UpdateEvent;
    /// CreatePanePopupMenu adds it disabled, so it only shows a hint.
    /// </summary>
    protected const Int32 POPUP_CTRL_TAB = 237;
    //-------------------------------------------------------------------------

    private DockingPaneGlobalSettings myDockingPane;
    /// <summary>
    /// These global settings objects are created only in SetLicense, which the constructor calls
    /// only when Helper.RunEnvironment is true; SetVisualOptions dereferences four of them.
    /// </summary>
    private ReportControlGlobalSettings myReportControl;
    private PropertyGridGlobalSettings myPropertyGrid;
    private CommandBarsGlobalSettings myCommandBar;
    private SuiteControlsGlobalSettings mySuiteControls;

    /// <summary>
    /// Column whose header was clicked last. It stays set after the menu closes and is the target
    /// of the group-by, remove and alignment commands, which do nothing while it is null.
    /// </summary>
    private ReportColumn TrackingColumn;
    /// <summary>
    /// Set by a header click and cleared once the column popup has been shown; repList_MouseUpEvent
    /// reads it to choose between the column popup and the list popup.
    /// </summary>
    private Boolean ColumnClicked = false;

    /// <summary>
    /// Created on first use and replaced by a new form whenever the old one is found not Visible;
    /// the references are kept after ClosePane closes the forms.
    /// </summary>
    private FormFieldChooser frmFieldChooser;
    private FormFilterRows frmFilterRows;
    /// <summary>
    /// Both popups are built by SetupCommandBars; ShowPopupMenu and ShowColumnPopupMenu build them
    /// on demand if they are still null.
    /// </summary>
    private CommandBar PanePopup;
    private CommandBar ColumnPopup;

    protected Boolean Loading;
    /// <summary>
    /// Never set in this class; while a derived screen keeps it true, selection changes switch
    /// record without calling CheckSave.
    /// </summary>
    protected Boolean InitalLoad;
    /// <summary>
    /// Cleared at the end of LoadControl; nothing else in this class reads or sets it.
    /// </summary>
    protected Boolean SaveRequired;
    /// <summary>
    /// Compared with the first selected row's index in repList_SelectionChanged; this class assigns
    /// it only -1, after New leaves no row selected.
    /// </summary>
    protected Int32 SelectedIndex;

    protected UInt32 StoreForeColor;
    protected UInt32 StoreBackColor;

    /// <summary>
    /// Filled by LoadControlSettings when CurrentUser.SaveSettings is true; its SettingsDetails
    /// table holds one Setting_Name and Setting_Value pair per row.
    /// </summary>
    protected DataSet ControlSettings;
    protected DataTable SettingsTable;

    /// <summary>
    /// Pane layout captured by CreateChildControl and reapplied by Reset Layout or when settings
    /// are not saved; it is null until CreateChildControl has run.
    /// </summary>
    protected DockingPaneLayout DefaultPaneLayout;

    /// <summary>
    /// Toolbar buttons created by SetupCommandBars; each one stays null unless ChildControl asks
    /// for it. ShowListViewPopup copies Enabled from them for the same ChildControl cases that
    /// create them.
    /// </summary>
    protected CommandBarControl btnNew;
    protected CommandBarControl btnSave;
    protected CommandBarControl btnDelete;
    protected CommandBarControl btnRefresh;
    protected CommandBarControl btnExecute;
    protected CommandBarControl btnImport;
    protected CommandBarControl btnExport;
    protected CommandBarControl btnStart;
    protected CommandBarControl btnStop;
    protected CommandBarControl btnUpdate;
    protected CommandBarControl btnOperator;
    protected CommandBarControl btnReIndex;
    protected CommandBarControl btnAnalysisObject;
    /// <summary>
    /// Exists only for OlapObjects, where it takes the place of btnSave.
    /// </summary>
    protected CommandBarComboBox btnSiteList;

    /// <summary>
    /// Record of the selected row, or null when that row is a group row; repList_SelectionChanged
    /// sets it just before ShowSelected.
    /// </summary>
    protected ReportRecord CurrentRecord;

    /// <summary>
    /// Report layout string captured by CreateChildControl from repList.SaveSettings, reloaded by
    /// Reset View and whenever settings are not saved.
    /// </summary>
    protected String DefaultReportLayout;

    /// <summary>
    /// Translated words filled by the base TranslateForm; an override that skips the base leaves
    /// them unset.
    /// </summary>
    protected String TransStandard;
    protected String TransCustom;

    /// <summary>
    /// The screen kind. It selects toolbar buttons, pane menu items and list-popup items, and its
    /// name is the section under which settings are saved and loaded, so it has to be set before
    /// CreateObjects builds the command bars.
    /// </summary>
    public ControlType ChildControl;

    /// <summary>
    /// Passed as the class name to every LogClass call in this class.
    /// </summary>
    private string ClassName = "BELMEVEL.Analytics.ControlTemplate";
    //-------------------------------------------------------------------------

    public ControlTemplate() {
      if (Helper.RunEnvironment) SetLicense();
      InitializeComponent();
    }

    /// <summary>
    /// The designer container is disposed only on explicit disposal, not on the finalizer path.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if(disposing && (components != null)) {
        components.Dispose();
      }
    base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Designer code: builds the list panel holding the report and command bars, the detail panel
    /// holding the property grid, and the docking and image managers, and wires the handlers below.
    /// Each ActiveX control's initial state comes from its OcxState entry in the resource file.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlTemplate));
      this.pnlList = new System.Windows.Forms.Panel();
      this.repList = new AxXtremeReportControl.AxReportControl();
      this.CommandBars = new AxXtremeCommandBars.AxCommandBars();
      this.pnlDetails = new System.Windows.Forms.Panel();
      this.pgDetail = new AxXtremePropertyGrid.AxPropertyGrid();
      this.DockingPaneManager = new AxXtremeDockingPane.AxDockingPane();
      this.ImageManager = new AxXtremeCommandBars.AxImageManager();
      this.pnlList.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.repList)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.CommandBars)).BeginInit();
      this.pnlDetails.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pgDetail)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.DockingPaneManager)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.ImageManager)).BeginInit();
      this.SuspendLayout();
      // 
      // pnlList
      // 
      this.pnlList.Controls.Add(this.repList);
      this.pnlList.Controls.Add(this.CommandBars);
      this.pnlList.Location = new System.Drawing.Point(50, 10);
      this.pnlList.Name = "pnlList";
      this.pnlList.Size = new System.Drawing.Size(600, 150);
      this.pnlList.TabIndex = 1;
      // 
      // repList
      // 
      this.repList.Location = new System.Drawing.Point(42, 48);
      this.repList.Name = "repList";
      this.repList.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("repList.OcxState")));
      this.repList.Size = new System.Drawing.Size(506, 86);
      this.repList.TabIndex = 0;
      this.repList.ColumnClick += new AxXtremeReportControl._DReportControlEvents_ColumnClickEventHandler(this.repList_ColumnClick);
      this.repList.RowDblClick += new AxXtremeReportControl._DReportControlEvents_RowDblClickEventHandler(this.repList_RowDblClick);
      this.repList.SelectionChanged += new System.EventHandler(this.repList_SelectionChanged);
      this.repList.KeyDownEvent += new AxXtremeReportControl._DReportControlEvents_KeyDownEventHandler(this.repList_KeyDownEvent);
      this.repList.MouseMoveEvent += new AxXtremeReportControl._DReportControlEvents_MouseMoveEventHandler(this.repList_MouseMoveEvent);
      this.repList.MouseUpEvent += new AxXtremeReportControl._DReportControlEvents_MouseUpEventHandler(this.repList_MouseUpEvent);
      // 
      // CommandBars
      // 
      this.CommandBars.Enabled = true;
      this.CommandBars.Location = new System.Drawing.Point(121, 18);
      this.CommandBars.Name = "CommandBars";
      this.CommandBars.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("CommandBars.OcxState")));
      this.CommandBars.Size = new System.Drawing.Size(24, 24);
      this.CommandBars.TabIndex = 1;
      this.CommandBars.Execute += new AxXtremeCommandBars._DCommandBarsEvents_ExecuteEventHandler(this.CommandBars_Execute);
      this.CommandBars.UpdateEvent += new AxXtremeCommandBars._DCommandBarsEvents_UpdateEventHandler(this.CommandBars_UpdateEvent);
      this.CommandBars.GetClientBordersWidth += new AxXtremeCommandBars._DCommandBarsEvents_GetClientBordersWidthEventHandler(this.CommandBars_GetClientBordersWidth);
      // 
      // pnlDetails
      // 
      this.pnlDetails.Controls.Add(this.pgDetail);
      this.pnlDetails.Location = new System.Drawing.Point(50, 167);
      this.pnlDetails.Name = "pnlDetails";
      this.pnlDetails.Size = new System.Drawing.Size(600, 150);
      this.pnlDetails.TabIndex = 3;
      // 
      // pgDetail
      // 
      this.pgDetail.Dock = System.Windows.Forms.DockStyle.Fill;
      this.pgDetail.Location = new System.Drawing.Point(0, 0);
      this.pgDetail.Name = "pgDetail";
      this.pgDetail.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("pgDetail.OcxState")));
      this.pgDetail.Size = new System.Drawing.Size(600, 150);
      this.pgDetail.TabIndex = 0;
      this.pgDetail.ValueChanged += new AxXtremePropertyGrid._DPropertyGridEvents_ValueChangedEventHandler(this.pgDetail_ValueChanged);
      this.pgDetail.InplaceButtonDown += new AxXtremePropertyGrid._DPropertyGridEvents_InplaceButtonDownEventHandler(this.pgDetail_InplaceButtonDown);
      this.pgDetail.VerbClick += new AxXtremePropertyGrid._DPropertyGridEvents_VerbClickEventHandler(this.pgDetail_VerbClick);
      this.pgDetail.KeyDownEvent += new AxXtremePropertyGrid._DPropertyGridEvents_KeyDownEventHandler(this.pgDetail_KeyDownEvent);
      this.pgDetail.ExpandChanged += new AxXtremePropertyGrid._DPropertyGridEvents_ExpandChangedEventHandler(this.pgDetail_ExpandChanged);
      // 
      // DockingPaneManager
      // 
      this.DockingPaneManager.Enabled = true;
      this.DockingPaneManager.Location = new System.Drawing.Point(10, 10);
      this.DockingPaneManager.Name = "DockingPaneManager";
      this.DockingPaneManager.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("DockingPaneManager.OcxState")));
      this.DockingPaneManager.Size = new System.Drawing.Size(24, 24);
      this.DockingPaneManager.TabIndex = 0;
      this.DockingPaneManager.AttachPaneEvent += new AxXtremeDockingPane._DDockingPaneEvents_AttachPaneEventHandler(this.DockingPaneManager_AttachPaneEvent);
      this.DockingPaneManager.ResizeEvent += new System.EventHandler(this.DockingPaneManager_ResizeEvent);
      // 
      // ImageManager
      // 
      this.ImageManager.Enabled = true;
      this.ImageManager.Location = new System.Drawing.Point(10, 41);
      this.ImageManager.Name = "ImageManager";
      this.ImageManager.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("ImageManager.OcxState")));
      this.ImageManager.Size = new System.Drawing.Size(24, 24);
      this.ImageManager.TabIndex = 4;
      // 
      // ControlTemplate
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoScroll = true;
      this.Controls.Add(this.ImageManager);
      this.Controls.Add(this.DockingPaneManager);
      this.Controls.Add(this.pnlList);
      this.Controls.Add(this.pnlDetails);
      this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.Name = "ControlTemplate";
      this.Size = new System.Drawing.Size(710, 420);
      this.pnlList.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.repList)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.CommandBars)).EndInit();
      this.pnlDetails.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.pgDetail)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.DockingPaneManager)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.ImageManager)).EndInit();
      this.ResumeLayout(false);
    }

    private System.ComponentModel.IContainer components;
    protected AxXtremeDockingPane.AxDockingPane DockingPaneManager;
    protected System.Windows.Forms.Panel pnlList;
    protected AxXtremeReportControl.AxReportControl repList;
    protected AxXtremePropertyGrid.AxPropertyGrid pgDetail;
    protected System.Windows.Forms.Panel pnlDetails;
    /// <summary>
    /// Private, so derived screens reach the toolbar only through the protected button fields and
    /// the command ids.
    /// </summary>
    private AxXtremeCommandBars.AxCommandBars CommandBars;
    protected AxXtremeCommandBars.AxImageManager ImageManager;

    #endregion

    /// <summary>
    /// Only records the header click; the column menu itself opens on the following mouse-up.
    /// </summary>
    private void repList_ColumnClick(object sender, AxXtremeReportControl._DReportControlEvents_ColumnClickEvent e)
    {
      // startTime defaults to now and is replaced by WriteMethodStart's return when server logging
      // is on, so WriteMethodEnd and WriteMethodException receive the logged start time.
      DateTime startTime = DateTime.Now;
      string strMethodName = "repList_ColumnClick";

      if (LogClass.ServerLogRequired)
        startTime = LogClass.WriteMethodStart(ClassName, strMethodName);

      try
      {
        TrackingColumn = e.column;
        ColumnClicked = true;
      }
      catch (Exception ex)
      {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, startTime);
        // Event handlers stop exceptions here and show the message, so a failing hook is reported
        // to the user rather than propagating out of the ActiveX event.
        MsgClass.DisplayCritical(ParentForm, ex.Message);

      }
      finally
      {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodEnd(ClassName, strMethodName, startTime);

      }

    }
    /// <summary>
    /// Keyboard shortcuts handled by the report itself, next to the CommandBars key bindings; keys
    /// that match no case have no effect here.
    /// </summary>
    private void repList_KeyDownEvent(object sender, AxXtremeReportControl._DReportControlEvents_KeyDownEvent e)
    {
      DateTime startTime = DateTime.Now;
      string strMethodName = "repList_KeyDownEvent";

      try
      {
        // e.shift is matched as a whole value, so a key pressed with an extra modifier matches no
        // case.
        switch (e.shift)
        {
          // Shift value 2 with key 70 opens the filter form that POPUP_FILTER_ROWS also opens, and
          // with Keys.F1 opens the column popup at the mouse pointer for whichever column was
          // clicked last.
          case 2:
            if (e.keyCode == 70)
            {
              ShowFilterTextBox();
            }
            // This is the only keyboard route in this class to the column popup; no key binding
            // targets it.
            if (e.keyCode == (int)Keys.F1)
            {
              ShowColumnPopupMenu();
            }
            break;
          // 5 is 1 + 4, Shift+Alt. This gives the same Best Fit as the Alt+Shift+F5 key binding.
          case 5:
            if (e.keyCode == ID.VK_F5)
            {
              BestFit();
            }
            break;
        }
      }
      catch (Exception ex)
      {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, startTime);
        MsgClass.DisplayCritical(ParentForm, ex.Message);

      }

    }

    /// <summary>
    /// Repaints the whole report on every mouse move over it.
    /// </summary>
    private void repList_MouseMoveEvent(object sender, AxXtremeReportControl._DReportControlEvents_MouseMoveEvent e)
    {
      DateTime startTime = DateTime.Now;
      string strMethodName = "repList_MouseMoveEvent";

      try { repList.Refresh(); }
      catch (Exception ex)
      {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, startTime);
        MsgClass.DisplayCritical(ParentForm, ex.Message);

      }
    }
    /// <summary>
    /// Only button value 2 opens a menu: the column popup if a header click came just before,
    /// otherwise the list popup with the screen's commands.
    /// </summary>
    private void repList_MouseUpEvent(object sender, AxXtremeReportControl._DReportControlEvents_MouseUpEvent e)
    {
      DateTime startTime = DateTime.Now;
      string strMethodName = "repList_MouseUpEvent";

      try
      {
        if (e.button == 2)
        {
          if (ColumnClicked)
          {
            ShowColumnPopupMenu();
          }
          else
          {
            ShowListViewPopup();
          }
        }
      }
      catch (Exception ex)
      {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, startTime);
        MsgClass.DisplayCritical(ParentForm, ex.Message);

      }
    }

    /// <summary>
    /// A double-click calls ReportRowAccepted, which is empty here.
    /// </summary>
    private void repList_RowDblClick(object sender, AxXtremeReportControl._DReportControlEvents_RowDblClickEvent e)
    {
      DateTime startTime = DateTime.Now;
      string strMethodName = "repList_RowDblClick";

      if (LogClass.ServerLogRequired)
        startTime = LogClass.WriteMethodStart(ClassName, strMethodName);

      try
      {
        ReportRowAccepted();
      }
      catch (Exception ex)
      {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, startTime);
        MsgClass.DisplayCritical(ParentForm, ex.Message);

      }
      finally
      {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodEnd(ClassName, strMethodName, startTime);

      }

    }

    /// <summary>
    /// Switches the detail view to the newly selected record. It stops early on multi-select or an
    /// empty selection; otherwise it calls CheckSave, sets CurrentRecord and calls ShowSelected.
    /// </summary>
    private void repList_SelectionChanged(object sender, EventArgs e)
    {
      DateTime startTime = DateTime.Now;
      string strMethodName = "repList_SelectionChanged";

      if (LogClass.ServerLogRequired)
        startTime = LogClass.WriteMethodStart(ClassName, strMethodName);

      try
      {
        // With several rows selected no single record is shown: Save is disabled for
        // GlobalVariables, AnalysisObjects and Templates, SetPgItemsState(true) runs and the
        // details are cleared. CurrentRecord keeps its previous value.
        if (repList.SelectedRows.Count > 1)
        {
          if (LogClass.LogRequired)
            LogClass.WriteMethodMessage(ClassName, strMethodName, "Multiple selected");
          if (ChildControl == ControlType.GlobalVariables || ChildControl == ControlType.AnalysisObjects || ChildControl == ControlType.Templates) btnSave.Enabled = false;
          SetPgItemsState(true);
          ClearDetails();
          return;
        }

        // An empty selection leaves the details and CurrentRecord as they were.
        if (repList.SelectedRows.Count == 0)
        {
          return;
        }

        // New leaves SelectedIndex at -1 when no row is shown. The record is switched only when
        // the first selected row's index differs from it, so a derived screen that keeps
        // SelectedIndex current avoids reloading the row already shown.
        if (repList.SelectedRows[0].Index != SelectedIndex)
        {

          // Example: SelectedIndex 3 and a click on row 5 give index 5, so the switch runs;
          // another event for row 5 is skipped only if a derived screen has stored 5 in
          // SelectedIndex.
          Int32 index = repList.SelectedRows[0].Index;
          // CheckSave runs before CurrentRecord changes, so an override still sees the record
          // being left.
          if (!InitalLoad)
            CheckSave();

          // Re-marks the first selected row as selected by its index before the record is read.
          repList.Rows[index].Selected = true;
          // Group rows carry no record, so ShowSelected is called with CurrentRecord null and has
          // to handle that case.
          if (repList.Rows[index].GroupRow)
          {
            CurrentRecord = null;
          }
          else
          {
            CurrentRecord = repList.Rows[index].Record;
          }
          ShowSelected();

        }
      }
      catch (Exception ex)
      {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, startTime);
        MsgClass.DisplayCritical(ParentForm, ex.Message);

      }
      finally
      {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodEnd(ClassName, strMethodName, startTime);
      }
    }

    protected void repList_HyperlinkClick(object sender, AxXtremeReportControl._DReportControlEvents_HyperlinkClickEvent e)
    {
      DateTime startTime = DateTime.Now;
      string strMethodName = "repList_HyperlinkClick";

      if (LogClass.ServerLogRequired)
        startTime = LogClass.WriteMethodStart(ClassName, strMethodName);

      try
      {
        ReportRecord data;

        data = repList.SelectedRows[0].Record;
      }
      catch (Exception ex)
      {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, startTime);
        MsgClass.DisplayCritical(ParentForm, ex.Message);

      }
      finally
      {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodEnd(ClassName, strMethodName, startTime);
      }
    }

    /// <summary>
    /// Forwards the pane being attached to the AttachPaneEvent hook, which is empty here.
    /// </summary>
    private void DockingPaneManager_AttachPaneEvent(object sender, AxXtremeDockingPane._DDockingPaneEvents_AttachPaneEvent e)
    {
      DateTime startTime = DateTime.Now;
      string strMethodName = "DockingPaneManager_AttachPaneEvent";

      if (LogClass.ServerLogRequired)
        startTime = LogClass.WriteMethodStart(ClassName, strMethodName);

      try
      {
        AttachPaneEvent(e.item);
      }
      catch (Exception ex)
      {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, startTime);
        MsgClass.DisplayCritical(ParentForm, ex.Message);

      }
      finally
      {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodEnd(ClassName, strMethodName, startTime);

      }
    }

    /// <summary>
    /// Fits pnlList to the client rectangle left free by the docked panes. Example: a rectangle of
    /// 0, 0, 600, 400 puts pnlList at 0,0 with size 600 by 400.
    /// </summary>
    private void DockingPaneManager_ResizeEvent(object sender, EventArgs e)
    {
      DateTime startTime = DateTime.Now;
      string strMethodName = "DockingPaneManager_ResizeEvent";

      try
      {
        int Left, Top, Right, Bottom;

        DockingPaneManager.GetClientRect(out Left, out Top, out Right, out Bottom);
        pnlList.SetBounds(Left, Top, Right - Left, Bottom - Top);
      }
      catch (Exception ex)
      {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, startTime);
        MsgClass.DisplayCritical(ParentForm, ex.Message);

      }
    }

    private void pgDetail_KeyDownEvent(object sender, AxXtremePropertyGrid._DPropertyGridEvents_KeyDownEvent e)
    {
      DateTime startTime = DateTime.Now;
      string strMethodName = "pgDetail_KeyDownEvent";

      try
      {
        switch (e.shift)
        {

          // Key code 13 with shift value 0 saves the details, in the same focus-then-save order as
          // the Save button.
          case 0:
            if (e.keyCode == 13)
            {
              repList.Focus();    // focus onto Report Control so that updates will be made on Validated event
              SaveSelected(true);   // if required save details to db
            }
            break;
        }
      }
      catch (Exception ex)
      {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, startTime);
        MsgClass.DisplayCritical(ParentForm, ex.Message);

      }
    }

    /// <summary>
    /// Passes the edited item's Id and new Value to the ValueChanged hook; the ids are those the
    /// derived screen gives its grid items.
    /// </summary>
    private void pgDetail_ValueChanged(object sender, AxXtremePropertyGrid._DPropertyGridEvents_ValueChangedEvent e)
    {
      DateTime startTime = DateTime.Now;
      string strMethodName = "pgDetail_ValueChanged";

      try
      {
        ValueChanged(e.item.Id, e.item.Value);
      }
      catch (Exception ex)
      {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, startTime);
        MsgClass.DisplayCritical(ParentForm, ex.Message);

      }
    }

    /// <summary>
    /// The grid handlers from here on only unpack the event and call the matching hook with the
    /// verb, button or item id.
    /// </summary>
    private void pgDetail_VerbClick(object sender, AxXtremePropertyGrid._DPropertyGridEvents_VerbClickEvent e)
    {
      DateTime startTime = DateTime.Now;
      string strMethodName = "pgDetail_VerbClick";

      if (LogClass.ServerLogRequired)
        startTime = LogClass.WriteMethodStart(ClassName, strMethodName);

      try
      {
        VerbClicked(e.verb.Id);
      }
      catch (Exception ex)
      {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, startTime);
        MsgClass.DisplayCritical(ParentForm, ex.Message);

      }
      finally
      {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodEnd(ClassName, strMethodName, startTime);

      }
    }

    private void pgDetail_InplaceButtonDown(object sender, AxXtremePropertyGrid._DPropertyGridEvents_InplaceButtonDownEvent e)
    {
      DateTime startTime = DateTime.Now;
      string strMethodName = "pgDetail_InplaceButtonDown";

      if (LogClass.ServerLogRequired)
        startTime = LogClass.WriteMethodStart(ClassName, strMethodName);

      try
      {
        InPlaceButtonClicked(e.button.Id);
      }
      catch (Exception ex)
      {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, startTime);
        MsgClass.DisplayCritical(ParentForm, ex.Message);

      }
      finally
      {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodEnd(ClassName, strMethodName, startTime);

      }
    }
    private void pgDetail_ExpandChanged(object sender, AxXtremePropertyGrid._DPropertyGridEvents_ExpandChangedEvent e)
    {
      DateTime startTime = DateTime.Now;
      string strMethodName = "pgDetail_ExpandChanged";

      try
      {
        ExpandChanged(e.item.Id, e.item.Expanded);
      }
      catch (Exception ex)
      {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, startTime);
        MsgClass.DisplayCritical(ParentForm, ex.Message);

      }
    }

    /// <summary>
    /// Dispatches every toolbar, key-binding and popup command by control id. Toggle items flip
    /// their own Checked and copy it into the report, and CommandBars_UpdateEvent later reads
    /// Checked back from the report, so the report property decides what the menu shows.
    /// </summary>
    private void CommandBars_Execute(object sender, AxXtremeCommandBars._DCommandBarsEvents_ExecuteEvent e) {
      DateTime startTime = DateTime.Now;
      string strMethodName = "CommandBars_Execute";

      try {
        switch (e.control.Id) {
          // Standard buttons
          case BTN_NEW:
            // NewItem runs first, so the SelectedIndex reset sees whatever selection the hook
            // leaves behind.
            NewItem();
            if (repList.SelectedRows.Count == 0)
              SelectedIndex = -1;   // no row shown, so a click on any row shows it
            break;
          case BTN_SAVE:
            repList.Focus();    // focus onto Report Control so that updates will be made on Validated event
            SaveSelected(true);   // if required save details to db
            break;
          case BTN_DELETE:
            DeleteSelected();
            break;
          case BTN_REFRESH:
            RefreshList();
            break;
          case BTN_START:
            StartSelected();
            break;
          case BTN_STOP:
            StopSelected();
            break;
          case BTN_UPDATE:
            UpdateSelected();
            break;
          case BTN_EXECUTE:
            ExecuteSelected();
            break;
          case BTN_IMPORT:
            ImportItem();
            break;
          case BTN_EXPORT:
            ExportSelected();
            break;
          case BTN_OPERATOR_FILTER:
            OperatorFilter();
            break;
          case BTN_SITE_REINDEX:
            ReIndexDatabase();
            break;
          case BTN_OBJECT_FILTER:
            AnalysisObjectFilter();
            break;
          case BTN_OLAP_SITE_LIST:
            SelectSiteOlapAdmin();
            break;
          // Docking Pane buttons
          case POPUP_RESET_PANE_LAYOUT:
            // Restores the layout captured by CreateChildControl; TranslateForm, including any
            // override, then runs again.
            DockingPaneManager.SetLayout(DefaultPaneLayout);
            TranslateForm();
            break;
          case POPUP_SHOW_ALL:
            ShowAllPanes();
            break;
          case POPUP_DETAIL_PANE:
            ShowChildPane(CHILDPANE_DETAIL);
            break;
          case POPUP_OPERATOR_PANE:
            ShowChildPane(CHILDPANE_OPERATOR);
            break;
          case POPUP_COMPANY_PANE:
            ShowChildPane(CHILDPANE_COMPANY);
            break;
          case POPUP_FISCAL_PANE:
            ShowChildPane(CHILDPANE_FISCAL);
            break;
          case POPUP_SCRIPT_PANE:
            ShowChildPane(CHILDPANE_SCRIPT);
            break;
          case POPUP_OPER_TEMPLATE_PANE:
            ShowChildPane(CHILDPANE_OPER_TEMPLATE);
            break;
          case POPUP_OPER_BOOK_PANE:
            ShowChildPane(CHILDPANE_OPER_BOOK);
            break;
          case POPUP_OPER_CUBE_PANE:
            ShowChildPane(CHILDPANE_OPER_CUBE);
            break;
          case POPUP_OBJ_CUBE_PANE:
            ShowChildPane(CHILDPANE_OBJ_CUBE);
            break;
          case POPUP_OBJ_DIMENSION_PANE:
            ShowChildPane(CHILDPANE_OBJ_DIMENSION);
            break;
          case POPUP_TEMP_VIEW_PANE:
            ShowChildPane(CHILDPANE_TEMP_MEASURES);
            break;
          case POPUP_JOB_SCHEDULE_PANE:
            ShowChildPane(CHILDPANE_JOB_SCHEDULE);
            break;
          case POPUP_JOB_HISTORY_PANE:
            ShowChildPane(CHILDPANE_JOB_HISTORY);
            break;
          // Pop Up Menu Buttons
          case POPUP_GROUP_BY_BOX:
            // Example: an unchecked Group by Box item becomes checked, and ShowGroupBox becomes
            // true.
            e.control.Checked = !e.control.Checked;
            repList.ShowGroupBox = e.control.Checked;
            break;
          case POPUP_GROUP_BY_FIELD:
            // Grouping by the clicked column shows the group box, appends the column to
            // GroupsOrder and hides it from the body; Populate then rebuilds the rows into groups,
            // and the UpdateEvent case shows the item checked.
            if (null != TrackingColumn)
            {
              repList.ShowGroupBox = true;
              repList.GroupsOrder.Add(TrackingColumn);
              TrackingColumn.Visible = false;
              repList.Populate();
            }
            break;
          case POPUP_REMOVE_COLUMN:
            // This needs TrackingColumn, which is set only by a header click. Without one, the
            // command does nothing.
            if (null != TrackingColumn)
              TrackingColumn.Visible = false;
            break;
          case POPUP_FIELD_CHOOSER:
            ShowFieldChooser();
            break;
          case POPUP_AUTO_SIZE:
            e.control.Checked = !e.control.Checked;
            // AutoColumnSizing is also changed by the freeze items, and the UpdateEvent case shows
            // whichever was set last.
            repList.AutoColumnSizing = e.control.Checked;
            break;
          case POPUP_BEST_FIT:
            BestFit();
            break;
          case POPUP_AUTO_PREVIEW:
            e.control.Checked = !e.control.Checked;
            repList.PreviewMode = e.control.Checked;
            break;
          case POPUP_MULTI_LINE:
            e.control.Checked = !e.control.Checked;
            // ShowMultiLineLayout sets the alignment of every column, which the UpdateEvent case
            // reads back from column 0 alone.
            ShowMultiLineLayout(e.control.Checked);
            break;
          case POPUP_FILTER_ROWS:
            ShowFilterTextBox();
            break;
          case POPUP_RESET_LISTVIEW:
            // Reloads the report layout captured by CreateChildControl, discarding changes made
            // since.
            repList.LoadSettings(DefaultReportLayout);
            break;
          case POPUP_COL_HEADERS:
            e.control.Checked = !e.control.Checked;
            // The Ctrl+Shift+V key binding reaches this case too, with e.control being the bound
            // command.
            repList.ShowHeader = e.control.Checked;
            break;
          case POPUP_H_NO_GRID:     // Horizontal options
            // Each grid-style item sets one PaintManager style and redraws; the UpdateEvent cases
            // check only the item matching the current style, so the five items of each direction
            // behave as a radio group.
            repList.PaintManager.HorizontalGridStyle = XTPReportGridStyle.xtpGridNoLines;
            repList.Redraw();
            break;
          case POPUP_H_SMALL_DOTS:
            repList.PaintManager.HorizontalGridStyle = XTPReportGridStyle.xtpGridSmallDots;
            repList.Redraw();
            break;
          case POPUP_H_LARGE_DOTS:
            repList.PaintManager.HorizontalGridStyle = XTPReportGridStyle.xtpGridLargeDots;
            repList.Redraw();
            break;
          case POPUP_H_DASHES:
            repList.PaintManager.HorizontalGridStyle = XTPReportGridStyle.xtpGridDashes;
            repList.Redraw();
            break;
          case POPUP_H_SOLID:
            repList.PaintManager.HorizontalGridStyle = XTPReportGridStyle.xtpGridSolid;
            repList.Redraw();
            break;
          case POPUP_V_NO_GRID:     // Vertical options
            repList.PaintManager.VerticalGridStyle = XTPReportGridStyle.xtpGridNoLines;
            repList.Redraw();
            break;
          case POPUP_V_SMALL_DOTS:
            repList.PaintManager.VerticalGridStyle = XTPReportGridStyle.xtpGridSmallDots;
            repList.Redraw();
            break;
          case POPUP_V_LARGE_DOTS:
            repList.PaintManager.VerticalGridStyle = XTPReportGridStyle.xtpGridLargeDots;
            repList.Redraw();
            break;
          case POPUP_V_DASHES:
            repList.PaintManager.VerticalGridStyle = XTPReportGridStyle.xtpGridDashes;
            repList.Redraw();
            break;
          case POPUP_V_SOLID:
            repList.PaintManager.VerticalGridStyle = XTPReportGridStyle.xtpGridSolid;
            repList.Redraw();
            break;
          case POPUP_FREEZE_0:
            // None unfreezes and turns automatic sizing on; counts 1 to 5 turn automatic sizing
            // off before freezing that many columns.
            repList.AutoColumnSizing = true;
            repList.FreezeColumnsCount = 0;
            break;
          case POPUP_FREEZE_1:
            repList.AutoColumnSizing = false;
            repList.FreezeColumnsCount = 1;
            break;
          case POPUP_FREEZE_2:
            repList.AutoColumnSizing = false;
            repList.FreezeColumnsCount = 2;
            break;
          case POPUP_FREEZE_3:
            repList.AutoColumnSizing = false;
            repList.FreezeColumnsCount = 3;
            break;
          case POPUP_FREEZE_4:
            repList.AutoColumnSizing = false;
            repList.FreezeColumnsCount = 4;
            break;
          case POPUP_FREEZE_5:
            repList.AutoColumnSizing = false;
            repList.FreezeColumnsCount = 5;
            break;
          case POPUP_ALIGN_LEFT:
            // The alignment commands also act on TrackingColumn, and do nothing without one.
            // Populate rebuilds the rows so the new alignment is drawn.
            if (null == TrackingColumn) break;
            TrackingColumn.Alignment = XTPColumnAlignment.xtpColumnTextLeft;
            repList.Populate();
            break;
          case POPUP_ALIGN_CENTER:
            if (null == TrackingColumn) break;
            TrackingColumn.Alignment = XTPColumnAlignment.xtpColumnTextCenter;
            repList.Populate();
            break;
          case POPUP_ALIGN_RIGHT:
            if (null == TrackingColumn) break;
            TrackingColumn.Alignment = XTPColumnAlignment.xtpColumnTextRight;
            repList.Populate();
            break;
        }
      } catch (Exception ex) {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, startTime);
        MsgClass.DisplayCritical(ParentForm, ex.Message);

      }
    }
    /// <summary>
    /// Places repList below the command bar inside the bar's client rectangle. Example: a rectangle
    /// of 0, 0, 600, 150 with a bar height of 30 gives repList Left 0, Top 30, Width 600 and Height
    /// 120.
    /// </summary>
    private void CommandBars_GetClientBordersWidth(object sender, AxXtremeCommandBars._DCommandBarsEvents_GetClientBordersWidthEvent e)
    {
      DateTime startTime = DateTime.Now;
      string strMethodName = "CommandBars_GetClientBordersWidth";

      try
      {
        int Left, Top, Right, Bottom;

        CommandBars.GetClientRect(out Left, out Top, out Right, out Bottom);
        repList.Left = Left;
        repList.Top = Top + CommandBars.Height;
        repList.Width = Right - Left;
        repList.Height = Bottom - Top - CommandBars.Height;

      }
      catch (Exception ex)
      {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, startTime);
        MsgClass.DisplayCritical(ParentForm, ex.Message);

      }
    }
    /// <summary>
    /// Sets Enabled and Checked of menu items from the current panes, report and forms each time
    /// the command bars ask for an update; ids without a case keep their state.
    /// </summary>
    private void CommandBars_UpdateEvent(object sender, AxXtremeCommandBars._DCommandBarsEvents_UpdateEvent e)
    {
      DateTime startTime = DateTime.Now;
      string strMethodName = "CommandBars_UpdateEvent";

      try
      {
        switch (e.control.Id)
        {
          // GetPaneClosedState returns true for a closed or missing pane. Execute can only show
          // panes, so a closed pane's item is enabled and unchecked, and an open pane's item is
          // disabled and checked.
          case POPUP_DETAIL_PANE:
            e.control.Enabled = GetPaneClosedState(CHILDPANE_DETAIL);
            e.control.Checked = !e.control.Enabled;
            break;
          case POPUP_OPERATOR_PANE:
            e.control.Enabled = GetPaneClosedState(CHILDPANE_OPERATOR);
            e.control.Checked = !e.control.Enabled;
            break;
          case POPUP_COMPANY_PANE:
            e.control.Enabled = GetPaneClosedState(CHILDPANE_COMPANY);
            e.control.Checked = !e.control.Enabled;
            break;
          case POPUP_FISCAL_PANE:
            e.control.Enabled = GetPaneClosedState(CHILDPANE_FISCAL);
            e.control.Checked = !e.control.Enabled;
            break;
          case POPUP_SCRIPT_PANE:
            e.control.Enabled = GetPaneClosedState(CHILDPANE_SCRIPT);
            e.control.Checked = !e.control.Enabled;
            break;
          case POPUP_OPER_TEMPLATE_PANE:
            e.control.Enabled = GetPaneClosedState(CHILDPANE_OPER_TEMPLATE);
            e.control.Checked = !e.control.Enabled;
            break;
          case POPUP_OPER_BOOK_PANE:
            e.control.Enabled = GetPaneClosedState(CHILDPANE_OPER_BOOK);
            e.control.Checked = !e.control.Enabled;
            break;
          case POPUP_OPER_CUBE_PANE:
            e.control.Enabled = GetPaneClosedState(CHILDPANE_OPER_CUBE);
            e.control.Checked = !e.control.Enabled;
            break;
          case POPUP_OBJ_CUBE_PANE:
            e.control.Enabled = GetPaneClosedState(CHILDPANE_OBJ_CUBE);
            e.control.Checked = !e.control.Enabled;
            break;
          case POPUP_OBJ_DIMENSION_PANE:
            e.control.Enabled = GetPaneClosedState(CHILDPANE_OBJ_DIMENSION);
            e.control.Checked = !e.control.Enabled;
            break;
          case POPUP_TEMP_VIEW_PANE:
            e.control.Enabled = GetPaneClosedState(CHILDPANE_TEMP_MEASURES);
            e.control.Checked = !e.control.Enabled;
            break;
          case POPUP_JOB_SCHEDULE_PANE:
            e.control.Enabled = GetPaneClosedState(CHILDPANE_JOB_SCHEDULE);
            e.control.Checked = !e.control.Enabled;
            break;
          case POPUP_JOB_HISTORY_PANE:
            e.control.Enabled = GetPaneClosedState(CHILDPANE_JOB_HISTORY);
            e.control.Checked = !e.control.Enabled;
            break;
          // Pop Up Menu Buttons
          case POPUP_GROUP_BY_BOX:
            // The command bar layout is recalculated after the check state is read from the
            // report.
            e.control.Checked = repList.ShowGroupBox;
            CommandBars.RecalcLayout();
            break;
          case POPUP_GROUP_BY_FIELD:
            // Checked when the last clicked column is already one of the grouping columns.
            e.control.Checked = !(repList.GroupsOrder.IndexOf(TrackingColumn) == -1);
            break;
          case POPUP_FIELD_CHOOSER:
            // Checked only while a field chooser form exists and is visible.
            if (null == frmFieldChooser)
            {
              e.control.Checked = false;
            }
            else
            {
              e.control.Checked = frmFieldChooser.Visible;
            }
            break;
          case POPUP_AUTO_SIZE:
            e.control.Checked = repList.AutoColumnSizing;
            break;
          case POPUP_AUTO_PREVIEW:
            e.control.Checked = repList.PreviewMode;
            break;
          case POPUP_MULTI_LINE:
            // Reads multi-line state from column 0, which ShowMultiLineLayout sets along with
            // every other column.
            e.control.Checked = (XTPColumnAlignment.xtpColumnWordBreak == repList.Columns[0].Alignment);
            break;
          case POPUP_FILTER_ROWS:
            if (null == frmFilterRows)
            {
              e.control.Checked = false;
            }
            else
            {
              e.control.Checked = frmFilterRows.Visible;
            }
            break;
          case POPUP_COL_HEADERS:
            e.control.Checked = repList.ShowHeader;
            break;
          case POPUP_H_NO_GRID:     // Horizontal options
            e.control.Checked = (repList.PaintManager.HorizontalGridStyle == XTPReportGridStyle.xtpGridNoLines);
            break;
          case POPUP_H_SMALL_DOTS:
            e.control.Checked = (repList.PaintManager.HorizontalGridStyle == XTPReportGridStyle.xtpGridSmallDots);
            break;
          case POPUP_H_LARGE_DOTS:
            e.control.Checked = (repList.PaintManager.HorizontalGridStyle == XTPReportGridStyle.xtpGridLargeDots);
            break;
          case POPUP_H_DASHES:
            e.control.Checked = (repList.PaintManager.HorizontalGridStyle == XTPReportGridStyle.xtpGridDashes);
            break;
          case POPUP_H_SOLID:
            e.control.Checked = (repList.PaintManager.HorizontalGridStyle == XTPReportGridStyle.xtpGridSolid);
            break;
          case POPUP_V_NO_GRID:     // Vertical options
            e.control.Checked = (repList.PaintManager.VerticalGridStyle == XTPReportGridStyle.xtpGridNoLines);
            break;
          case POPUP_V_SMALL_DOTS:
            e.control.Checked = (repList.PaintManager.VerticalGridStyle == XTPReportGridStyle.xtpGridSmallDots);
            break;
          case POPUP_V_LARGE_DOTS:
            e.control.Checked = (repList.PaintManager.VerticalGridStyle == XTPReportGridStyle.xtpGridLargeDots);
            break;
          case POPUP_V_DASHES:
            e.control.Checked = (repList.PaintManager.VerticalGridStyle == XTPReportGridStyle.xtpGridDashes);
            break;
          case POPUP_V_SOLID:
            e.control.Checked = (repList.PaintManager.VerticalGridStyle == XTPReportGridStyle.xtpGridSolid);
            break;
          case POPUP_FREEZE_0:
            // Exactly one freeze item is checked when FreezeColumnsCount is 0 to 5; other counts
            // leave all unchecked.
            e.control.Checked = repList.FreezeColumnsCount == 0;
            break;
          case POPUP_FREEZE_1:
            e.control.Checked = repList.FreezeColumnsCount == 1;
            break;
          case POPUP_FREEZE_2:
            e.control.Checked = repList.FreezeColumnsCount == 2;
            break;
          case POPUP_FREEZE_3:
            e.control.Checked = repList.FreezeColumnsCount == 3;
            break;
          case POPUP_FREEZE_4:
            e.control.Checked = repList.FreezeColumnsCount == 4;
            break;
          case POPUP_FREEZE_5:
            e.control.Checked = repList.FreezeColumnsCount == 5;
            break;
          case POPUP_ALIGN_LEFT:
            // The alignment items stay unchecked until a header has been clicked.
            e.control.Checked = null != TrackingColumn && XTPColumnAlignment.xtpColumnTextLeft == TrackingColumn.Alignment;
            break;
          case POPUP_ALIGN_CENTER:
            e.control.Checked = null != TrackingColumn && XTPColumnAlignment.xtpColumnTextCenter == TrackingColumn.Alignment;
            break;
          case POPUP_ALIGN_RIGHT:
            e.control.Checked = null != TrackingColumn && XTPColumnAlignment.xtpColumnTextRight == TrackingColumn.Alignment;
            break;
        }
      }
      catch (Exception ex)
      {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, startTime);
        MsgClass.DisplayCritical(ParentForm, ex.Message);

      }
    }

    #region Base Methods

    /// <summary>
    /// Called before switching to another row unless InitalLoad is set; empty here, so no save
    /// check happens unless a screen overrides it.
    /// </summary>
    public virtual void CheckSave()
    {
    }

    /// <summary>
    /// Saves the layouts first, then hides only the floating panes among the known ids and closes
    /// the filter and field chooser forms if visible; docked panes are left as they are.
    /// </summary>
    public virtual void ClosePane()
    {
      DateTime startTime = DateTime.Now;
      string strMethodName = "ClosePane";

      if (LogClass.ServerLogRequired)
        startTime = LogClass.WriteMethodStart(ClassName, strMethodName);

      try
      {
        SaveControlSettings();

        // FindPane returns null for ids a screen never created, so each id is checked before
        // Floating is read.
        if (DockingPaneManager.FindPane(CHILDPANE_DETAIL) != null && DockingPaneManager.FindPane(CHILDPANE_DETAIL).Floating) DockingPaneManager.FindPane(CHILDPANE_DETAIL).Hide();
        if (DockingPaneManager.FindPane(CHILDPANE_OPERATOR) != null && DockingPaneManager.FindPane(CHILDPANE_OPERATOR).Floating) DockingPaneManager.FindPane(CHILDPANE_OPERATOR).Hide();
        if (DockingPaneManager.FindPane(CHILDPANE_COMPANY) != null && DockingPaneManager.FindPane(CHILDPANE_COMPANY).Floating) DockingPaneManager.FindPane(CHILDPANE_COMPANY).Hide();
        if (DockingPaneManager.FindPane(CHILDPANE_FISCAL) != null && DockingPaneManager.FindPane(CHILDPANE_FISCAL).Floating) DockingPaneManager.FindPane(CHILDPANE_FISCAL).Hide();
        if (DockingPaneManager.FindPane(CHILDPANE_OPER_TEMPLATE) != null && DockingPaneManager.FindPane(CHILDPANE_OPER_TEMPLATE).Floating) DockingPaneManager.FindPane(CHILDPANE_OPER_TEMPLATE).Hide();
        if (DockingPaneManager.FindPane(CHILDPANE_OPER_CUBE) != null && DockingPaneManager.FindPane(CHILDPANE_OPER_CUBE).Floating) DockingPaneManager.FindPane(CHILDPANE_OPER_CUBE).Hide();
        if (DockingPaneManager.FindPane(CHILDPANE_OPER_BOOK) != null && DockingPaneManager.FindPane(CHILDPANE_OPER_BOOK).Floating) DockingPaneManager.FindPane(CHILDPANE_OPER_BOOK).Hide();
        if (DockingPaneManager.FindPane(CHILDPANE_OBJ_CUBE) != null && DockingPaneManager.FindPane(CHILDPANE_OBJ_CUBE).Floating) DockingPaneManager.FindPane(CHILDPANE_OBJ_CUBE).Hide();
        if (DockingPaneManager.FindPane(CHILDPANE_OBJ_DIMENSION) != null && DockingPaneManager.FindPane(CHILDPANE_OBJ_DIMENSION).Floating) DockingPaneManager.FindPane(CHILDPANE_OBJ_DIMENSION).Hide();
        if (DockingPaneManager.FindPane(CHILDPANE_TEMP_MEASURES) != null && DockingPaneManager.FindPane(CHILDPANE_TEMP_MEASURES).Floating) DockingPaneManager.FindPane(CHILDPANE_TEMP_MEASURES).Hide();
        if (DockingPaneManager.FindPane(CHILDPANE_JOB_SCHEDULE) != null && DockingPaneManager.FindPane(CHILDPANE_JOB_SCHEDULE).Floating) DockingPaneManager.FindPane(CHILDPANE_JOB_SCHEDULE).Hide();
        if (DockingPaneManager.FindPane(CHILDPANE_JOB_HISTORY) != null && DockingPaneManager.FindPane(CHILDPANE_JOB_HISTORY).Floating) DockingPaneManager.FindPane(CHILDPANE_JOB_HISTORY).Hide();

        // The form fields keep their references after Close; ShowFilterTextBox and
        // ShowFieldChooser then find them not Visible and create new forms.
        if (frmFilterRows != null)
          if (frmFilterRows.Visible) frmFilterRows.Close();

        if (frmFieldChooser != null)
          if (frmFieldChooser.Visible) frmFieldChooser.Close();

      }
      catch (Exception ex)
      {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, startTime);
        // Base methods log and rethrow, leaving the message to the event handler that called them.
        throw ex;
      }
      finally
      {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodEnd(ClassName, strMethodName, startTime);

      }
    }

    /// <summary>
    /// Captures the current pane layout and report settings as defaults. Reset Layout, Reset View
    /// and LoadControlSettings with saving off all reapply these, so anything added to panes or
    /// columns after this call is not part of the defaults.
    /// </summary>
    public virtual void CreateChildControl() {
      DateTime startTime = DateTime.Now;
      string strMethodName = "CreateChildControl";

      if (LogClass.ServerLogRequired)
        startTime = LogClass.WriteMethodStart(ClassName, strMethodName);

      try {
        DefaultPaneLayout = DockingPaneManager.CreateLayout();
        DockingPaneManager.GetLayout(DefaultPaneLayout);
        DefaultReportLayout = repList.SaveSettings();
        DockingPaneManager.Options.StickerStyle = DockingContextStickerStyle.xtpPaneStickerStyleVS2005;
      } catch (Exception ex) {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, startTime);
        throw ex;
      } finally {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodEnd(ClassName, strMethodName, startTime);

      }
    }

    /// <summary>
    /// The order matters: SetupScreen applies saved layouts before LoadItems fills the rows,
    /// SelectFirstRow then shows the first record, and SaveRequired is cleared last so anything the
    /// hooks set during loading is reset.
    /// </summary>
    public virtual void LoadControl() {
      DateTime startTime = DateTime.Now;
      string strMethodName = "LoadControl";

      if (LogClass.ServerLogRequired)
        startTime = LogClass.WriteMethodStart(ClassName, strMethodName);

      try {
        SetupScreen();
        TranslateForm();
        LoadItems();
        SelectFirstRow();
        SetControlState();
        SaveRequired = false;

      } catch (Exception ex) {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, startTime);
        throw ex;
      } finally {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodEnd(ClassName, strMethodName, startTime);

      }
    }

    /// <summary>
    /// Opens the View Panes menu at the mouse position, building it first if SetupCommandBars has
    /// not already done so.
    /// </summary>
    public void ShowPopupMenu() {
      DateTime startTime = DateTime.Now;
      string strMethodName = "ShowPopupMenu";

      if (LogClass.ServerLogRequired)
        startTime = LogClass.WriteMethodStart(ClassName, strMethodName);

      try {
        if (null == PanePopup) CreatePanePopupMenu();

        PanePopup.ShowPopup(XTPTrackPopupFlags.xtpTrackLeftAlign, Control.MousePosition.X, Control.MousePosition.Y);
      } catch (Exception ex) {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, startTime);
        throw ex;
      } finally {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodEnd(ClassName, strMethodName, startTime);

      }
    }

    /// <summary>
    /// Stores three values under the ChildControl name; the setting names match the cases
    /// LoadControlSettings reads back. ClosePane calls this on every close.
    /// </summary>
    public virtual void SaveControlSettings() {
      DateTime startTime = DateTime.Now;
      string strMethodName = "SaveControlSettings";

      if (LogClass.ServerLogRequired)
        startTime = LogClass.WriteMethodStart(ClassName, strMethodName);

      try {
        Helper.SaveSetting(ChildControl.ToString(), "ReportControl", repList.SaveSettings());
        Helper.SaveSetting(ChildControl.ToString(), "DockingPane", DockingPaneManager.SaveStateToString());
        Helper.SaveSetting(ChildControl.ToString(), "PGSplitterPos", pgDetail.SplitterPos);
      } catch (Exception ex) {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, startTime);
        throw ex;
      } finally {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodEnd(ClassName, strMethodName, startTime);

      }
    }

    /// <summary>
    /// Loads the user's resource images into four of the global settings objects and applies the
    /// theme choices from Codejock and CurrentUser; it needs SetLicense to have created those
    /// objects.
    /// </summary>
    public virtual void SetVisualOptions() {
      DateTime startTime = DateTime.Now;
      string strMethodName = "SetVisualOptions";

      if (LogClass.ServerLogRequired)
        startTime = LogClass.WriteMethodStart(ClassName, strMethodName);

      try {
        myDockingPane.ResourceImages.LoadFromFile(CurrentUser.OfficeDll, CurrentUser.ColorIni);
        myPropertyGrid.ResourceImages.LoadFromFile(CurrentUser.OfficeDll, CurrentUser.ColorIni);
        myCommandBar.ResourceImages.LoadFromFile(CurrentUser.OfficeDll, CurrentUser.ColorIni);
        myReportControl.ResourceImages.LoadFromFile(CurrentUser.OfficeDll, CurrentUser.ColorIni);

        // SplitterSize 1 gives a splitter size of 8 and 2 gives 12; any other value leaves the
        // paint manager's current size.
        switch (CurrentUser.SplitterSize) {
          case 1:
            DockingPaneManager.PaintManager.SplitterSize = 8;
            break;
          case 2:
            DockingPaneManager.PaintManager.SplitterSize = 12;
            break;
        }

        CommandBars.VisualTheme = Codejock.CommandBarStyle();
        repList.PaintManager.ColumnStyle = Codejock.ColumnStyle();

        DockingPaneManager.PaintManager.SplitterStyle = Codejock.SplitterStyle();
        DockingPaneManager.TabPaintManager.Appearance = Codejock.TabStyle();
        DockingPaneManager.VisualTheme = Codejock.PaneStyle();

        pgDetail.VisualTheme = Codejock.PropertyGridStyle();
        // Tabs are drawn bold when selected and placed on the right, with captions shown and a
        // caption margin of 7.
        DockingPaneManager.TabPaintManager.BoldSelected = true;
        DockingPaneManager.TabPaintManager.Position = XTPTabPosition.xtpTabPositionRight;
        DockingPaneManager.PaintManager.CaptionMargin = 7;
        DockingPaneManager.PaintManager.ShowCaption = true;

        // Layout is recalculated and panes redrawn after all paint settings have been assigned.
        DockingPaneManager.RecalcLayout();
        DockingPaneManager.RedrawPanes();

      } catch (Exception ex) {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, startTime);
        throw ex;
      } finally {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodEnd(ClassName, strMethodName, startTime);

      }
    }
    #endregion

    #region Protected Virtual Methods

    protected virtual void AnalysisObjectFilter() {
      
    }
    protected virtual void AttachPaneEvent(Pane Item) {
      
    }
    protected virtual void ClearDetails()
    {
    }
    /// <summary>
    /// Builds command bars, docking options, report and property grid, then applies visual options.
    /// ChildControl has to be set already, since SetupCommandBars and both popup menus branch on
    /// it.
    /// </summary>
    protected void CreateObjects()
    {
      DateTime startTime = DateTime.Now;
      string strMethodName = "CreateObjects";

      if (LogClass.ServerLogRequired)
        startTime = LogClass.WriteMethodStart(ClassName, strMethodName);

      try
      {
        SetupCommandBars();
        SetupDockingPane();
        SetupReportControl();
        SetupPropertyGrid();
        SetVisualOptions();
      }
      catch (Exception ex)
      {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, startTime);
        throw ex;
      }
      finally
      {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodEnd(ClassName, strMethodName, startTime);

      }
    }

    protected virtual void DeleteSelected() {
      
    }
    protected virtual void ExecuteSelected() {
      
    }
    protected virtual void ExpandChanged(Int32 ItemId, Boolean Expanded) {
      
    }
    protected virtual void ExportSelected() {
      
    }
    protected virtual void GetCurrentValues() {
    }
    protected virtual void ImportItem() {
      
    }

    protected virtual void InPlaceButtonClicked(Int32 ButtonId) {
      
    }
    protected virtual void KeyUpEvent(Int32 Item, Int32 KeyCode, Int32 ShiftCode) {
      
    }
    /// <summary>
    /// With saving on, reads this user's rows for the screen and applies each non-empty value by
    /// name; with saving off, reapplies the defaults captured by CreateChildControl.
    /// </summary>
    protected virtual void LoadControlSettings() {
      DateTime startTime = DateTime.Now;
      string strMethodName = "LoadControlSettings";

      if (LogClass.ServerLogRequired)
        startTime = LogClass.WriteMethodStart(ClassName, strMethodName);
      try {
        if (CurrentUser.SaveSettings) {
          // Settings are selected by the current user's code and the screen name, so each user
          // keeps a separate layout per screen.
          ControlSettings = Helper.MasterDbObj().Settings.Select(CurrentUser.UserCode, ChildControl.ToString());
          Helper.CheckBusinessLayerError(ControlSettings, true, true, ParentForm, MsgClass.Item(140, ChildControl.ToString()));

          SettingsTable = ControlSettings.Tables["SettingsDetails"];

          // Unknown setting names are ignored, and when a name appears twice the later row wins
          // because rows are applied in order.
          foreach (DataRow dRow in SettingsTable.Rows)
          {
            String Name, Value;
              Double splitterPos;
            Name = dRow["Setting_Name"].ToString();
            Value = dRow["Setting_Value"].ToString();
            if (!String.IsNullOrEmpty(Value))
            {
              switch (Name) {
                case "ReportControl":
                  repList.LoadSettings(Value);
                  break;
                case "DockingPane":
                  DockingPaneManager.LoadStateFromString(Value);
                  break;
                  // A value that does not parse leaves splitterPos at 0 and is ignored, as is a
                  // stored 0. Example: "0.35" sets SplitterPos to 0.35, while "abc" changes
                  // nothing.
                  case "PGSplitterPos":
                    splitterPos = 0;
                      Double.TryParse(Value,out splitterPos);
                      if (splitterPos != 0)
                      {
                          pgDetail.SplitterPos = splitterPos;
                      }
                      break;
              }
            }
          }
        } else {
          // Both defaults are null if CreateChildControl has not run before this.
          repList.LoadSettings(DefaultReportLayout);
          DockingPaneManager.SetLayout(DefaultPaneLayout);
        }
      } catch (Exception ex) {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, startTime);
        throw ex;
      } finally {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodEnd(ClassName, strMethodName, startTime);

      }
    }

    protected virtual void LoadItems() {
      
    }
    protected virtual void NewItem() {
      
    }
    protected virtual void OperatorFilter() {
      
    }
    protected virtual void RefreshList() {
      
    }
    protected virtual void ReIndexDatabase() {
      
    }
    protected virtual void ReportRowAccepted() {
      
    }
    protected virtual void SaveSelected(bool Reload) {
      
    }
    /// <summary>
    /// Clears the selection and selects the first non-group row. Example: rows group, group, record
    /// select index 2. ShowSelected runs only if a row got selected, so a list of no rows or only
    /// group rows shows nothing.
    /// </summary>
    protected void SelectFirstRow() {
      DateTime startTime = DateTime.Now;
      string strMethodName = "SelectFirstRow";

      if (LogClass.ServerLogRequired)
        startTime = LogClass.WriteMethodStart(ClassName, strMethodName);

      try {
        // Clearing first means only one row ends up selected.
        repList.SelectedRows.DeleteAll();

        for (int i = 0; i < repList.Rows.Count; i++) {
          if (!repList.Rows[i].GroupRow) {
            repList.Rows[i].Selected = true;
            break;
          }
        }

        if (repList.SelectedRows.Count > 0) ShowSelected();
      } catch (Exception ex) {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, startTime);
        throw ex;

      } finally {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodEnd(ClassName, strMethodName, startTime);

      }
    }
    protected virtual void SelectRow(params String[] SelectValues)
    {
    }

    protected virtual void SelectSiteOlapAdmin()
    {
    }

    protected virtual void SetControlState() {
      
    }
    protected virtual void SetDetailState(Boolean State) {
      
    }
    protected virtual void SetPgItemsState(Boolean State) {
      
    }

    /// <summary>
    /// The two-argument form treats a non-empty message as critical.
    /// </summary>
    protected void SetPgItemErrorState(PropertyGridItem aItem, String ErrorString) {
      DateTime startTime = DateTime.Now;
      string strMethodName = "SetPgItemErrorState";

      try {
        SetPgItemErrorState(aItem, ErrorString, true);
      } catch (Exception ex) {
        if (LogClass.LogRequired)
          LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, startTime);
        throw ex;

      }
    }

    /// <summary>
    /// Sets the tooltip to the message. A null or empty message sets icon index 0; otherwise the
    /// icon is ICO_ERROR or ICO_WARNING, the ids SetupPropertyGrid loaded. Example: "Name required"
    /// with Critical false shows icon 101.
    /// </summary>
    protected void SetPgItemErrorState(PropertyGridItem aItem, String ErrorString, Boolean Critical) {
      DateTime startTime = DateTime.Now;
      string strMethodName = "SetPgItemErrorState";

      try {
        aItem.Tooltip = ErrorString;
        if (String.IsNullOrEmpty(ErrorString)) {
          aItem.CaptionMetrics.IconIndex = 0;
        } else {
          aItem.CaptionMetrics.IconIndex = Critical ? ICO_ERROR : ICO_WARNING;
        }
      } catch (Exception ex) {
        if (LogClass.LogRequired)
          LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, startTime);
        throw ex;

      }
    }
    
    /// <summary>
    /// Builds the Standard toolbar from ChildControl, then both popup menus. Example: Servers gets
    /// New, Delete, Save, Refresh, Start, Stop and Update; OlapObjects gets the site combo box and
    /// Refresh but no Save.
    /// </summary>
    protected virtual void SetupCommandBars()
    {
      DateTime startTime = DateTime.Now;
      string strMethodName = "SetupCommandBars";

      if (LogClass.ServerLogRequired)
        startTime = LogClass.WriteMethodStart(ClassName, strMethodName);

      try
      {
        Boolean NewButton, DeleteButton;
        // True only for OlapObjects; it swaps the Save button for the site list combo box.
        Boolean RefreshImport = ChildControl == ControlType.OlapObjects;
        switch (ChildControl)
        {
          case ControlType.Servers:
          case ControlType.Sites:
          case ControlType.GlobalVariables:
          case ControlType.AnalysisObjects:
          case ControlType.Templates:
          case ControlType.Diagnostics:
          case ControlType.Jobs:
            NewButton = true;
            DeleteButton = true;
            break;
          // Companies, Operators and any other kind get neither New nor Delete.
          case ControlType.Companies:
          case ControlType.Operators:
            NewButton = false;
            DeleteButton = false;
            break;
          default:
            NewButton = false;
            DeleteButton = false;
            break;

        }

        CommandBars.ActiveMenuBar.Visible = false;
        CommandBars.Icons = ImageManager.Icons;
        CommandBars.Options.SetIconSize(false, 16, 16);
        CommandBars.Options.ShowContextMenuAccelerators = true;

        CommandBar mbStandard = CommandBars.Add("Standard", XTPBarPosition.xtpBarTop);
        mbStandard.Closeable = false;
        mbStandard.EnableDocking(XTPToolBarFlags.xtpFlagStretched);
        mbStandard.ShowGripper = false;
        mbStandard.DefaultButtonStyle = XTPButtonStyle.xtpButtonIconAndCaption;

        if (NewButton) btnNew = Codejock.AddButton(mbStandard.Controls, XTPControlType.xtpControlButton, BTN_NEW, "New", false, "Add a new item");
        if (DeleteButton) btnDelete = Codejock.AddButton(mbStandard.Controls, XTPControlType.xtpControlButton, BTN_DELETE, String.Empty, true, "Delete the selected item");
        if (!RefreshImport) btnSave = Codejock.AddButton(mbStandard.Controls, XTPControlType.xtpControlButton, BTN_SAVE, String.Empty, false, "Save the currently selected item");
        if (RefreshImport)
        {
            // The returned control is cast to CommandBarComboBox so its Width and DropDownWidth
            // can be set.
            btnSiteList = (CommandBarComboBox) Codejock.AddButton(mbStandard.Controls, XTPControlType.xtpControlComboBox, BTN_OLAP_SITE_LIST, "Available Sites", true,
                                 "Select a Site to customize the Analysis database objects");
            btnSiteList.Width = 400;
            btnSiteList.DropDownWidth = 300;
        }
        btnRefresh = Codejock.AddButton(mbStandard.Controls, XTPControlType.xtpControlButton, BTN_REFRESH, "Refresh", true, "Reloads the listview");
        switch (ChildControl) {
          case ControlType.Servers:
            btnStart = Codejock.AddButton(mbStandard.Controls, XTPControlType.xtpControlButton, BTN_START, "Start", true, "Start the Business layer on the selected BELMEVEL Analytics server");
            btnStop = Codejock.AddButton(mbStandard.Controls, XTPControlType.xtpControlButton, BTN_STOP, "Stop", false, "Stop the Business layer on the selected BELMEVEL Analytics server");
            btnUpdate = Codejock.AddButton(mbStandard.Controls, XTPControlType.xtpControlButton, BTN_UPDATE, "Update", false, "Update the  Business layer on the selected BELMEVEL Analytics server");
            break;
          case ControlType.Sites:
            btnReIndex = Codejock.AddButton(mbStandard.Controls, XTPControlType.xtpControlButton, BTN_SITE_REINDEX, "Re-Index", true, "Drop and Recreate the indexes against the selected Sites database");
            break;
          case ControlType.Operators:
            btnOperator = Codejock.AddButton(mbStandard.Controls, XTPControlType.xtpControlButton, BTN_OPERATOR_FILTER, "Show All Operators", true, "Toggle between showing just the Analytics operators and all of the BELMEVEL Operators");
            break;
          case ControlType.GlobalVariables:
            btnImport = Codejock.AddButton(mbStandard.Controls, XTPControlType.xtpControlButton, BTN_IMPORT, "Import", true, "Import global variables from a XML file");
            btnExport = Codejock.AddButton(mbStandard.Controls, XTPControlType.xtpControlButton, BTN_EXPORT, "Export", true, "Export selected global variables to a XML file");
            break;
          case ControlType.AnalysisObjects:
            btnImport = Codejock.AddButton(mbStandard.Controls, XTPControlType.xtpControlButton, BTN_IMPORT, "Import", true, "Import analysis objects from a XML file");
            btnExport = Codejock.AddButton(mbStandard.Controls, XTPControlType.xtpControlButton, BTN_EXPORT, "Export", true, "Export selected analysis objects to a XML file");
            btnAnalysisObject = Codejock.AddButton(mbStandard.Controls, XTPControlType.xtpControlButton, BTN_OBJECT_FILTER, "Show All Analysis Objects", true, "Toggle between showing all Analysis Objects and just those objects that are used");
            break;
          case ControlType.Templates:
            btnImport = Codejock.AddButton(mbStandard.Controls, XTPControlType.xtpControlButton, BTN_IMPORT, "Import", true, "Import templates from a XML file");
            btnExport = Codejock.AddButton(mbStandard.Controls, XTPControlType.xtpControlButton, BTN_EXPORT, "Export", true, "Export selected templates to a XML file");
            break;
          case ControlType.Diagnostics:
            btnExecute = Codejock.AddButton(mbStandard.Controls, XTPControlType.xtpControlButton, BTN_EXECUTE, "Execute", true, "Execute the selected diagnostic routine");
            btnImport = Codejock.AddButton(mbStandard.Controls, XTPControlType.xtpControlButton, BTN_IMPORT, "Import", true, "Import a diagnostic routine from a SQL script file");
            btnExport = Codejock.AddButton(mbStandard.Controls, XTPControlType.xtpControlButton, BTN_EXPORT, "Export", false, "Export a diagnostic routine to a SQL script file");
            break;
          case ControlType.Jobs:
            btnStart = Codejock.AddButton(mbStandard.Controls, XTPControlType.xtpControlButton, BTN_START, "Start", true, "Start the SQL Server Agent job");
            btnStop = Codejock.AddButton(mbStandard.Controls, XTPControlType.xtpControlButton, BTN_STOP, "Stop", false, "Stop the SQL Server Agent job");
            break;
        }

        // Both popups are built here, so the on-demand creation in ShowColumnPopupMenu and
        // ShowPopupMenu only applies if an override skips this base method.
        CreateColumnPopupMenu();
        CreatePanePopupMenu();
        CommandBars.Options.ShowExpandButtonAlways = false;
      } catch (Exception ex) {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, startTime);
        throw ex;
      } finally {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodEnd(ClassName, strMethodName, startTime);

      }
    }

    /// <summary>
    /// Loads Error.ico and Warning.ico from the application folder under ids ICO_ERROR and
    /// ICO_WARNING, which SetPgItemErrorState uses, then clears the grid categories so a screen
    /// starts from an empty grid.
    /// </summary>
    protected virtual void SetupPropertyGrid()
    {
      DateTime startTime = DateTime.Now;
      string strMethodName = "SetupPropertyGrid";

      try
      {
        String appDir = Application.StartupPath;
        pgDetail.Icons.LoadIcon(Path.Combine(appDir, "Error.ico"), ICO_ERROR, XTPImageState.xtpImageNormal);
        pgDetail.Icons.LoadIcon(Path.Combine(appDir, "Warning.ico"), ICO_WARNING, XTPImageState.xtpImageNormal);

        int nCount = pgDetail.Icons.Count;
        // clear categories

        pgDetail.Categories.Clear();
      }
      catch (Exception ex)
      {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, startTime);
        throw ex;

      }
  }

    protected virtual void SetupReportControl() {
      
    }
    /// <summary>
    /// Wraps LoadControlSettings as the first step of LoadControl.
    /// </summary>
    protected void SetupScreen() {
      DateTime startTime = DateTime.Now;
      string strMethodName = "SetupScreen";

      if (LogClass.ServerLogRequired)
        startTime = LogClass.WriteMethodStart(ClassName, strMethodName);

      try {
        LoadControlSettings();
      } catch (Exception ex) {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, startTime);
        throw ex;
      } finally {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodEnd(ClassName, strMethodName, startTime);

      }
    }
    protected virtual void ShowAllPanes() {
      
    }
    protected virtual void ShowAdditionalDetailPane() {
      
    }

    /// <summary>
    /// Shows the pane with the given id and repaints; the pane menu offers this only while
    /// GetPaneClosedState reports the pane closed.
    /// </summary>
    protected void ShowChildPane(Int32 PaneId) {
      DateTime startTime = DateTime.Now;
      string strMethodName = "ShowChildPane";

      if (LogClass.ServerLogRequired)
        startTime = LogClass.WriteMethodStart(ClassName, strMethodName, PaneId);

      try {
        DockingPaneManager.ShowPane(PaneId);
        DockingPaneManager.RedrawPanes();
        DockingPaneManager.Refresh();
      } catch (Exception ex) {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, startTime);
        throw ex;
      } finally {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodEnd(ClassName, strMethodName, startTime);

      }
    }
    protected virtual void ShowCompanyPane() {
      
    }
    protected virtual void ShowOperatorPane() {
      
    }
    protected virtual void ShowScriptPane() {
      
    }
    protected virtual void ShowSelected() {
      
    }
    protected virtual void ShowSQLAuthenticationPane() {
      
    }
    protected virtual void ShowTemplatePane() {
      
    }
    protected virtual void StartSelected() {
      
    }
    protected virtual void StopSelected() {
      
    }
    /// <summary>
    /// Runs in LoadControl and again after Reset Layout.
    /// </summary>
    protected virtual void TranslateForm() {
      DateTime startTime = DateTime.Now;
      string strMethodName = "TranslateForm";

      if (LogClass.ServerLogRequired)
        startTime = LogClass.WriteMethodStart(ClassName, strMethodName);

      try {
        TransStandard = Helper.Translate("Standard");
        TransCustom = Helper.Translate("Custom");
      } catch (Exception ex) {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, startTime);
        throw ex;
      } finally {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodEnd(ClassName, strMethodName, startTime);

      }
    }
    protected virtual void UpdateSelected() {
      
    }
    protected virtual void ValueChanged(Int32 ItemId, object Value) {
      
    }
    /// <summary>
    /// The default accepts every state.
    /// </summary>
    protected virtual Boolean ValidateControl(Boolean FullValidation)  
    {
      return true;
    }
    protected virtual void VerbClicked(Int32 VerbId) {
      
    }
    #endregion

    #region Private Methods

    /// <summary>
    /// Applies BestFit to each column; reached from the menu item, the Alt+Shift+F5 binding and the
    /// report's own key handler.
    /// </summary>
    private void BestFit() {
      DateTime startTime = DateTime.Now;
      string strMethodName = "BestFit";

      if (LogClass.ServerLogRequired)
        startTime = LogClass.WriteMethodStart(ClassName, strMethodName);

      try {
        foreach (ReportColumn inColumn in repList.Columns) {
          inColumn.BestFit();
        }
      } catch (Exception ex) {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, startTime);
        throw ex;
      } finally {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodEnd(ClassName, strMethodName, startTime);

      }
    }
    /// <summary>
    /// Builds the report context menu: a Customize submenu with grid line styles, column headers
    /// and freeze options, then grouping, column, sizing, alignment, preview, multi-line, filter
    /// and reset items. Submenu containers use id 0, so only leaf items reach CommandBars_Execute
    /// with a handled id.
    /// </summary>
    private void CreateColumnPopupMenu() {
      DateTime startTime = DateTime.Now;
      string strMethodName = "CreateColumnPopupMenu";

      if (LogClass.ServerLogRequired)
        startTime = LogClass.WriteMethodStart(ClassName, strMethodName);

      try {
        ColumnPopup = CommandBars.Add("ColumnPopup", XTPBarPosition.xtpBarPopup);
        CommandBarControls controls;
        CommandBarControls customize_controls;
        CommandBarControls sb_controls;
        CommandBarControls gls_controls;
        CommandBarControl sb;
        CommandBarControl gls;
        controls = ColumnPopup.Controls;
        // sb and gls are reused as handles to each submenu in turn while the tree is built.
        sb = Codejock.AddButton(controls, XTPControlType.xtpControlPopup, 0, "Customi&ze", true);
        customize_controls = sb.CommandBar.Controls;
        
        gls = Codejock.AddButton(customize_controls, XTPControlType.xtpControlPopup, 0, "Grid &Line Styles", true);
        gls_controls = gls.CommandBar.Controls;
        
        sb = Codejock.AddButton(gls_controls, XTPControlType.xtpControlPopup, 0, "&Horizontal", true);
        sb_controls = sb.CommandBar.Controls;
        Codejock.AddButton(sb_controls, XTPControlType.xtpControlButton, POPUP_H_NO_GRID, "&No Grid Lines", true);
        Codejock.AddButton(sb_controls, XTPControlType.xtpControlButton, POPUP_H_SMALL_DOTS, "&Small Dots", false);
        Codejock.AddButton(sb_controls, XTPControlType.xtpControlButton, POPUP_H_LARGE_DOTS, "&Large Dots", false);
        Codejock.AddButton(sb_controls, XTPControlType.xtpControlButton, POPUP_H_DASHES, "&Dashes", false);
        Codejock.AddButton(sb_controls, XTPControlType.xtpControlButton, POPUP_H_SOLID, "S&olid", false);

        sb = Codejock.AddButton(gls_controls, XTPControlType.xtpControlPopup, 0, "&Vertical", false);
        sb_controls = sb.CommandBar.Controls;
        Codejock.AddButton(sb_controls, XTPControlType.xtpControlButton, POPUP_V_NO_GRID, "&No Grid Lines", true);
        Codejock.AddButton(sb_controls, XTPControlType.xtpControlButton, POPUP_V_SMALL_DOTS, "&Small Dots", false);
        Codejock.AddButton(sb_controls, XTPControlType.xtpControlButton, POPUP_V_LARGE_DOTS, "&Large Dots", false);
        Codejock.AddButton(sb_controls, XTPControlType.xtpControlButton, POPUP_V_DASHES, "&Dashes", false);
        Codejock.AddButton(sb_controls, XTPControlType.xtpControlButton, POPUP_V_SOLID, "S&olid", false);

        Codejock.AddButton(customize_controls, XTPControlType.xtpControlButton, POPUP_COL_HEADERS, "Column Header&s", false);

        gls = Codejock.AddButton(customize_controls, XTPControlType.xtpControlPopup, 0, "Freeze C&olumns", true);
        gls_controls = gls.CommandBar.Controls;
        Codejock.AddButton(gls_controls, XTPControlType.xtpControlButton, POPUP_FREEZE_0, "&None (0)", true);
        Codejock.AddButton(gls_controls, XTPControlType.xtpControlButton, POPUP_FREEZE_1, "&1", false);
        Codejock.AddButton(gls_controls, XTPControlType.xtpControlButton, POPUP_FREEZE_2, "&2", false);
        Codejock.AddButton(gls_controls, XTPControlType.xtpControlButton, POPUP_FREEZE_3, "&3", false);
        Codejock.AddButton(gls_controls, XTPControlType.xtpControlButton, POPUP_FREEZE_4, "&4", false);
        Codejock.AddButton(gls_controls, XTPControlType.xtpControlButton, POPUP_FREEZE_5, "&5", false);

        Codejock.AddButton(controls, XTPControlType.xtpControlButton, POPUP_GROUP_BY_BOX, "&Group by Box", true);
        Codejock.AddButton(controls, XTPControlType.xtpControlButton, POPUP_GROUP_BY_FIELD, "Group &by This Field", false);
        Codejock.AddButton(controls, XTPControlType.xtpControlButton, POPUP_REMOVE_COLUMN, "&Remove This Column", true);
        Codejock.AddButton(controls, XTPControlType.xtpControlButton, POPUP_FIELD_CHOOSER, "Field &Chooser", false);
        Codejock.AddButton(controls, XTPControlType.xtpControlButton, POPUP_AUTO_SIZE, "Automatic Column &Sizing", true);
        Codejock.AddButton(controls, XTPControlType.xtpControlButton, POPUP_BEST_FIT, "Best Fi&t", false);

        sb = Codejock.AddButton(controls, XTPControlType.xtpControlPopup, 0, "Alig&nment", false);
        sb_controls = sb.CommandBar.Controls;
        Codejock.AddButton(sb_controls, XTPControlType.xtpControlButton, POPUP_ALIGN_LEFT, "&Left", true);
        Codejock.AddButton(sb_controls, XTPControlType.xtpControlButton, POPUP_ALIGN_CENTER, "&Center", false);
        Codejock.AddButton(sb_controls, XTPControlType.xtpControlButton, POPUP_ALIGN_RIGHT, "&Right", false);

        Codejock.AddButton(controls, XTPControlType.xtpControlButton, POPUP_AUTO_PREVIEW, "&Auto Preview", true);
        Codejock.AddButton(controls, XTPControlType.xtpControlButton, POPUP_MULTI_LINE, "&Multi-line Layout", false);
        Codejock.AddButton(controls, XTPControlType.xtpControlButton, POPUP_FILTER_ROWS, "&Filter Rows", true);
        Codejock.AddButton(controls, XTPControlType.xtpControlButton, POPUP_RESET_LISTVIEW, "Reset &View", false);

        // KeyBindings takes the ID accelerator flags, not the event shift mask. Key 70 is F and 86
        // is V. Each binding raises Execute with the given command id.
        CommandBars.KeyBindings.Add(ID.FALTSHIFT, ID.VK_F5, POPUP_BEST_FIT);            // Alt+Shift+F5
        CommandBars.KeyBindings.Add(ID.FCONTROL, 70, POPUP_FILTER_ROWS);                // Ctrl+F
        CommandBars.KeyBindings.Add(ID.FCONTROL | ID.FSHIFT, 86, POPUP_COL_HEADERS);    // Ctrl+Shift+V
        CommandBars.KeyBindings.Add(ID.FCONTROL, ID.VK_F5, POPUP_RESET_LISTVIEW);       // Ctrl+F5
      } catch (Exception ex) {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, startTime);
        throw ex;
      } finally {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodEnd(ClassName, strMethodName, startTime);

      }
    }
    /// <summary>
    /// Builds the View Panes submenu: Reset Layout, Show All for the listed screen kinds, a
    /// disabled Ctrl+Tab hint, the Detail Pane, and pane items for the current ChildControl. Each
    /// pane id added here has a case in CommandBars_UpdateEvent that enables it by the pane's
    /// closed state.
    /// </summary>
    private void CreatePanePopupMenu() {
      DateTime startTime = DateTime.Now;
      string strMethodName = "CreatePanePopupMenu";

      if (LogClass.ServerLogRequired)
        startTime = LogClass.WriteMethodStart(ClassName, strMethodName);

      try {
        CommandBarControls controls;
        CommandBarControl buttonPopup;

        PanePopup = CommandBars.Add("PanePopup", XTPBarPosition.xtpBarPopup);
        controls = PanePopup.Controls;
        buttonPopup = Codejock.AddButton(controls, XTPControlType.xtpControlPopup, 0, "View Panes", true);
        controls = buttonPopup.CommandBar.Controls;
        Codejock.AddButton(controls, XTPControlType.xtpControlButton, POPUP_RESET_PANE_LAYOUT, "&Reset Layout", true);
        // Servers, GlobalVariables and Companies get no Show All item.
        if (ChildControl == ControlType.Sites ||
            ChildControl == ControlType.Diagnostics ||
            ChildControl == ControlType.Operators ||
            ChildControl == ControlType.AnalysisObjects ||
            ChildControl == ControlType.Templates ||
            ChildControl == ControlType.Jobs ||
            ChildControl == ControlType.OlapObjects
        )
        {
          Codejock.AddButton(controls, XTPControlType.xtpControlButton, POPUP_SHOW_ALL, "&Show All", true);
        }
        CommandBarControl ctrlTab = Codejock.AddButton(controls, XTPControlType.xtpControlButton, POPUP_CTRL_TAB, "Press CTRL+TAB to select a pane", true);
        ctrlTab.Enabled = false;
        Codejock.AddButton(controls, XTPControlType.xtpControlButton, POPUP_DETAIL_PANE, "&Detail Pane", true);
        if (ChildControl == ControlType.Sites) {
          Codejock.AddButton(controls, XTPControlType.xtpControlButton, POPUP_OPERATOR_PANE, "&Operator Pane", true);
          Codejock.AddButton(controls, XTPControlType.xtpControlButton, POPUP_COMPANY_PANE, "&Company Pane", true);
          Codejock.AddButton(controls, XTPControlType.xtpControlButton, POPUP_FISCAL_PANE, "&Fiscal Period Pane", true);
        }
        if (ChildControl == ControlType.Diagnostics)
        {
          Codejock.AddButton(controls, XTPControlType.xtpControlButton, POPUP_SCRIPT_PANE, "&Script Pane", true);
        }
        if (ChildControl == ControlType.Operators) {
          Codejock.AddButton(controls, XTPControlType.xtpControlButton, POPUP_OPER_TEMPLATE_PANE, "&Template Pane", true);
          Codejock.AddButton(controls, XTPControlType.xtpControlButton, POPUP_OPER_BOOK_PANE, "&Book Pane", true);
          Codejock.AddButton(controls, XTPControlType.xtpControlButton, POPUP_OPER_CUBE_PANE, "&Cube Pane", true);
        }
        if (ChildControl == ControlType.AnalysisObjects)
        {
          Codejock.AddButton(controls, XTPControlType.xtpControlButton, POPUP_OBJ_CUBE_PANE, "&Cube Pane", true);
          Codejock.AddButton(controls, XTPControlType.xtpControlButton, POPUP_OBJ_DIMENSION_PANE, "&Dimension Pane", true);
        }
        if (ChildControl == ControlType.Templates)
        {
          Codejock.AddButton(controls, XTPControlType.xtpControlButton, POPUP_TEMP_VIEW_PANE, "&Measure Pane", true);
        }
        if (ChildControl == ControlType.Jobs) {
          Codejock.AddButton(controls, XTPControlType.xtpControlButton, POPUP_JOB_SCHEDULE_PANE, "&Schedules Pane", true);
          Codejock.AddButton(controls, XTPControlType.xtpControlButton, POPUP_JOB_HISTORY_PANE, "&History Pane", true);
        }
      } catch (Exception ex) {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, startTime);
        throw ex;
      } finally {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodEnd(ClassName, strMethodName, startTime);

      }
    }

    /// <summary>
    /// A pane that FindPane does not find counts as closed. This method logs under LogRequired
    /// rather than ServerLogRequired.
    /// </summary>
    private Boolean GetPaneClosedState(Int32 PaneId) {
      DateTime startTime = DateTime.Now;
      string strMethodName = "GetPaneClosedState";

      if (LogClass.LogRequired)
        startTime = LogClass.WriteMethodStart(ClassName, strMethodName, PaneId);

      try {
        Pane aPane = null;
        Boolean bClosed = true;
        if ((aPane = DockingPaneManager.FindPane(PaneId)) != null) {
          bClosed = aPane.Closed;
        }
        return bClosed;
      } catch (Exception ex) {
        if (LogClass.LogRequired)
          LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, startTime);
        throw ex;
      } finally {
        if (LogClass.LogRequired)
          LogClass.WriteMethodEnd(ClassName, strMethodName, startTime);

      }
    }
    /// <summary>
    /// Creates the five global settings objects and assigns each its license from
    /// Codejock.Licenses.
    /// </summary>
    private void SetLicense() {
      DateTime startTime = DateTime.Now;
      string strMethodName = "SetLicense";

      if (LogClass.ServerLogRequired)
        startTime = LogClass.WriteMethodStart(ClassName, strMethodName);

      try {
        myDockingPane = new DockingPaneGlobalSettings();
        myDockingPane.License = Codejock.Licenses.DockingPaneControl();
        myReportControl = new ReportControlGlobalSettings();
        myReportControl.License = Codejock.Licenses.ReportControl();
        myPropertyGrid = new PropertyGridGlobalSettings();
        myPropertyGrid.License = Codejock.Licenses.PropertyGrid();
        myCommandBar = new CommandBarsGlobalSettings();
        myCommandBar.License = Codejock.Licenses.CommandBar();
        mySuiteControls = new SuiteControlsGlobalSettings();
        mySuiteControls.License = Codejock.Licenses.SuiteControls();

      } catch (Exception ex) {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, startTime);
        throw ex;
      } finally {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodEnd(ClassName, strMethodName, startTime);

      }
    }
    /// <summary>
    /// Sets theme, docking stickers, dragging and splitter behaviour and keyboard navigation;
    /// HideClient false keeps the client area, where pnlList sits, visible.
    /// </summary>
    private void SetupDockingPane()
    {
      DateTime startTime = DateTime.Now;
      string strMethodName = "SetupDockingPane";

      if (LogClass.ServerLogRequired)
        startTime = LogClass.WriteMethodStart(ClassName, strMethodName);

      try
      {
        DockingPaneManager.Options.ThemedFloatingFrames = true;
        DockingPaneManager.Options.LunaColors = true;
        DockingPaneManager.VisualTheme = VisualTheme.xtpThemeOffice2007;
        DockingPaneManager.TabPaintManager.OneNoteColors = false;
        DockingPaneManager.PanelPaintManager.OneNoteColors = false;
        DockingPaneManager.TabPaintManager.ClientFrame = XTPTabClientFrame.xtpTabFrameNone;
        DockingPaneManager.Options.ShowDockingContextStickers = true;
        // Alpha docking context is turned on when the OS major version is 5 or higher.
        DockingPaneManager.Options.AlphaDockingContext = (Environment.OSVersion.Version.Major >= 5);

        DockingPaneManager.Options.ShowCaptionMaximizeButton = false;
        DockingPaneManager.Options.HideGroupOnButtonClick = true;
        DockingPaneManager.Options.ShowContentsWhileDragging = true;
        DockingPaneManager.Options.UseSplitterTracker = true;

        DockingPaneManager.Options.StickerStyle = DockingContextStickerStyle.xtpPaneStickerStyleVS2005;

        DockingPaneManager.EnableKeyboardNavigate(DockingPaneKeyboardNavigate.xtpPaneNavigateAll);

        DockingPaneManager.Options.HideClient = false;
      }
      catch (Exception ex)
      {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, startTime);
        throw ex;
      }
      finally
      {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodEnd(ClassName, strMethodName, startTime);
      }
    }
    /// <summary>
    /// Shows the column menu at the mouse and then clears ColumnClicked, so a later right-click
    /// without a new header click opens the list popup.
    /// </summary>
    private void ShowColumnPopupMenu() {
      DateTime startTime = DateTime.Now;
      string strMethodName = "ShowColumnPopupMenu";

      if (LogClass.ServerLogRequired)
        startTime = LogClass.WriteMethodStart(ClassName, strMethodName);

      try {
        if (null == ColumnPopup) CreateColumnPopupMenu();

        ColumnPopup.ShowPopup(XTPTrackPopupFlags.xtpTrackLeftAlign, Control.MousePosition.X, Control.MousePosition.Y);
        ColumnClicked = false;
      } catch (Exception ex) {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, startTime);
        throw ex;
      } finally {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodEnd(ClassName, strMethodName, startTime);

      }
    }
    /// <summary>
    /// A missing or hidden form is replaced by a new one, and a visible one is only focused; either
    /// way it is then brought to the front.
    /// </summary>
    private void ShowFieldChooser() {
      DateTime startTime = DateTime.Now;
      string strMethodName = "ShowFieldChooser";

      if (LogClass.ServerLogRequired)
        startTime = LogClass.WriteMethodStart(ClassName, strMethodName);

      try {
        if (null == frmFieldChooser) {
          ShowFieldChooserForm();
        } else {
          if (frmFieldChooser.Visible) {
            frmFieldChooser.Select();
          } else {
            ShowFieldChooserForm();
          }
        }
        frmFieldChooser.StartPosition = FormStartPosition.CenterParent;
        frmFieldChooser.BringToFront();
      } catch (Exception ex) {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, startTime);
        throw ex;
      } finally {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodEnd(ClassName, strMethodName, startTime);

      }
    }
    /// <summary>
    /// Opens the form 60 above the mouse position, owned by the parent form, and links its
    /// FieldChooser to repList. Example: a mouse at 400, 300 places the form at 400, 240.
    /// </summary>
    private void ShowFieldChooserForm() {
      DateTime startTime = DateTime.Now;
      string strMethodName = "ShowFieldChooserForm";

      if (LogClass.ServerLogRequired)
        startTime = LogClass.WriteMethodStart(ClassName, strMethodName);

      try {
        frmFieldChooser = new FormFieldChooser();
        frmFieldChooser.Owner = ParentForm;
        frmFieldChooser.Location = new Point(Control.MousePosition.X, Control.MousePosition.Y - 60);
        frmFieldChooser.Show();

        Object OCX;
        // GetOcx returns the underlying ActiveX object, which is cast to the library's
        // FieldChooser type before being assigned.
        OCX = frmFieldChooser.FieldChooser.GetOcx();
        repList.FieldChooser = (FieldChooser)OCX;
      } catch (Exception ex) {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, startTime);
        throw ex;
      } finally {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodEnd(ClassName, strMethodName, startTime);

      }
    }
    /// <summary>
    /// Same reuse rule as ShowFieldChooser, but the form is not brought to the front.
    /// </summary>
    private void ShowFilterTextBox() {
      DateTime startTime = DateTime.Now;
      string strMethodName = "ShowFilterTextBox";

      if (LogClass.ServerLogRequired)
        startTime = LogClass.WriteMethodStart(ClassName, strMethodName);

      try {
        if (null == frmFilterRows) {
          ShowFilterTextBoxForm();
        } else {
          if (frmFilterRows.Visible) {
            frmFilterRows.Select();
          } else {
            ShowFilterTextBoxForm();
          }
        }
      } catch (Exception ex) {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, startTime);
        throw ex;
      } finally {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodEnd(ClassName, strMethodName, startTime);

      }
    }
    /// <summary>
    /// Places the filter form 50 right of and 50 below this control's top-left corner on screen,
    /// which PointToScreen of 0,0 gives. Example: a corner at 200, 100 puts the form at 250, 150.
    /// The report control is handed over in Tag.
    /// </summary>
    private void ShowFilterTextBoxForm() {
      DateTime startTime = DateTime.Now;
      string strMethodName = "ShowFilterTextBoxForm";

      if (LogClass.ServerLogRequired)
        startTime = LogClass.WriteMethodStart(ClassName, strMethodName);

      try {
        frmFilterRows = new FormFilterRows();

        Point point = new Point(0, 0);
        Point bottomLeft = PointToScreen(point);

        frmFilterRows.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        frmFilterRows.Left = bottomLeft.X + 50;
        frmFilterRows.Top = bottomLeft.Y + 50;
        frmFilterRows.Tag = repList;
        frmFilterRows.Show();
      } catch (Exception ex) {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, startTime);
        throw ex;
      } finally {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodEnd(ClassName, strMethodName, startTime);

      }
    }
    /// <summary>
    /// Builds the list context menu on each call, mirroring the toolbar for the same ChildControl
    /// and copying each button's Enabled state. Its switch matches the one in SetupCommandBars, so
    /// the button fields it reads exist in each case.
    /// </summary>
    private void ShowListViewPopup() {
      DateTime startTime = DateTime.Now;
      string strMethodName = "ShowListViewPopup";

      if (LogClass.ServerLogRequired)
      {
        startTime = LogClass.WriteMethodStart(ClassName, strMethodName);
      }

      try
      {
        Boolean NewButton, DeleteButton;

        switch (ChildControl)
        {
          case ControlType.Servers:
          case ControlType.Sites:
          case ControlType.GlobalVariables:
          case ControlType.AnalysisObjects:
          case ControlType.Templates:
          case ControlType.Diagnostics:
          case ControlType.Jobs:
            NewButton = true;
            DeleteButton = true;
            break;
          case ControlType.Companies:
          case ControlType.Operators:
            NewButton = false;
            DeleteButton = false;
            break;
          default:
            NewButton = false;
            DeleteButton = false;
            break;

        }

        CommandBar ListviewPopup = CommandBars.Add("ListviewPopup", XTPBarPosition.xtpBarPopup);
        CommandBarControls ctrls = ListviewPopup.Controls;

        CommandBarControl ctrNew;
        // New and Delete are added enabled regardless of the toolbar buttons' state.
        if (NewButton) ctrNew = Codejock.AddButton(ctrls, XTPControlType.xtpControlButton, BTN_NEW, "&New", false, "Add a new item");
        if (DeleteButton) ctrNew = Codejock.AddButton(ctrls, XTPControlType.xtpControlButton, BTN_DELETE, "&Delete", true, "Add a new item");

        Codejock.AddButton(ctrls, XTPControlType.xtpControlButton, BTN_REFRESH, "&Refresh", true, "Reloads the listview");
        switch (ChildControl)
        {
          case ControlType.Diagnostics:
            ctrNew = Codejock.AddButton(ctrls, XTPControlType.xtpControlButton, BTN_EXECUTE, "&Execute", true, "Execute the selected diagnostic routine");
            ctrNew.Enabled = btnExecute.Enabled;
            ctrNew = Codejock.AddButton(ctrls, XTPControlType.xtpControlButton, BTN_IMPORT, "&Import", false, "Import a diagnostic routine from a SQL script file");
            ctrNew.Enabled = btnImport.Enabled;
            ctrNew = Codejock.AddButton(ctrls, XTPControlType.xtpControlButton, BTN_EXPORT, "E&xport", false, "Export a diagnostic routine to a SQL script file");
            ctrNew.Enabled = btnExport.Enabled;
            break;
          case ControlType.Operators:
            ctrNew = Codejock.AddButton(ctrls, XTPControlType.xtpControlButton, BTN_OPERATOR_FILTER, "&Show All Operators", true, "Toggle between showing just the Analytics operators and all of the BELMEVEL Operators");
            ctrNew.Enabled = btnOperator.Enabled;
            break;
          case ControlType.Servers:
            ctrNew = Codejock.AddButton(ctrls, XTPControlType.xtpControlButton, BTN_START, "&Start", true, "Start the  Business layer on the selected BELMEVEL Analytics server");
            ctrNew.Enabled = btnStart.Enabled;
            ctrNew = Codejock.AddButton(ctrls, XTPControlType.xtpControlButton, BTN_STOP, "S&top", false, "Stop the  Business layer on the selected BELMEVEL Analytics server");
            ctrNew.Enabled = btnStop.Enabled;
            ctrNew = Codejock.AddButton(ctrls, XTPControlType.xtpControlButton, BTN_UPDATE, "&Update", false, "Update the  Business layer on the selected BELMEVEL Analytics server");
            ctrNew.Enabled = btnUpdate.Enabled;
            break;
          case ControlType.GlobalVariables:
            ctrNew = Codejock.AddButton(ctrls, XTPControlType.xtpControlButton, BTN_IMPORT, "Import", true, "Import global variables from a XML file");
            ctrNew.Enabled = btnImport.Enabled;
            ctrNew = Codejock.AddButton(ctrls, XTPControlType.xtpControlButton, BTN_EXPORT, "Export", true, "Export selected global variables to a XML file");
            ctrNew.Enabled = btnExport.Enabled;
            break;
          case ControlType.AnalysisObjects:
            ctrNew = Codejock.AddButton(ctrls, XTPControlType.xtpControlButton, BTN_IMPORT, "Import", true, "Import global variables from a XML file");
            ctrNew.Enabled = btnImport.Enabled;
            ctrNew = Codejock.AddButton(ctrls, XTPControlType.xtpControlButton, BTN_EXPORT, "Export", true, "Export selected global variables to a XML file");
            ctrNew.Enabled = btnExport.Enabled;
            ctrNew = Codejock.AddButton(ctrls, XTPControlType.xtpControlButton, BTN_OBJECT_FILTER, "Show All Analysis Objects", true, "Toggle between showing all Analysis Objects and just those objects that are used");
            ctrNew.Enabled = btnAnalysisObject.Enabled;
            break;
          case ControlType.Sites:
            ctrNew = Codejock.AddButton(ctrls, XTPControlType.xtpControlButton, BTN_SITE_REINDEX, "Re-Index", true, "Drop and Recreate the indexes against the selected Sites database");
            ctrNew.Enabled = btnReIndex.Enabled;
            break;
          case ControlType.Jobs:
            ctrNew = Codejock.AddButton(ctrls, XTPControlType.xtpControlButton, BTN_START, "Start", true, "Start the SQL Server Agent job");
            ctrNew.Enabled = btnStart.Enabled;
            ctrNew = Codejock.AddButton(ctrls, XTPControlType.xtpControlButton, BTN_STOP, "Stop", false, "Stop the SQL Server Agent job");
            ctrNew.Enabled = btnStop.Enabled;
            break;
        }
        // For OlapObjects the menu is built but not shown.
        if (ChildControl != ControlType.OlapObjects)
        {
            ListviewPopup.ShowPopup(XTPTrackPopupFlags.xtpTrackLeftAlign, Control.MousePosition.X, Control.MousePosition.Y);
        }
      }
      catch (Exception ex)
      {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, startTime);
        throw ex;
      }
      finally
      {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodEnd(ClassName, strMethodName, startTime);

      }
    }
    /// <summary>
    /// Checked sets every column to word break and lets row heights vary; unchecked sets no
    /// wrapping and fixed row heights.
    /// </summary>
    private void ShowMultiLineLayout(Boolean Checked) {
      DateTime startTime = DateTime.Now;
      string strMethodName = "ShowMultiLineLayout";

      if (LogClass.ServerLogRequired)
        startTime = LogClass.WriteMethodStart(ClassName, strMethodName);

      try {
        foreach (ReportColumn aColumn in repList.Columns) {
          if (Checked) {
            aColumn.Alignment = XTPColumnAlignment.xtpColumnWordBreak;
            repList.PaintManager.FixedRowHeight = false;
          } else {
            aColumn.Alignment = XTPColumnAlignment.xtpColumnNoWrap;
            repList.PaintManager.FixedRowHeight = true;
          }
        }
      } catch (Exception ex) {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, startTime);
        throw ex;
      } finally {
        if (LogClass.ServerLogRequired)
          LogClass.WriteMethodEnd(ClassName, strMethodName, startTime);

      }
    }
    #endregion
  }
}
