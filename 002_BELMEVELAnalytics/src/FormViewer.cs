/*
 * Hosts an OLAP pivot table, a chart and a query text box as three dockable panes under a toolbar,
 * and runs either a query or a saved XML layout through them. The constructor sets the licensed
 * global settings, builds the toolbar, creates and titles the panes, loads saved pane state, hides
 * the three panels until the docking manager attaches them, and then applies the visual theme.
 * LoadControl stores the query text, the command type and the server, database and cube in fields.
 * Execute later reads these fields and sends Template and OlapReport commands to ExecuteMDXCommand
 * and View commands to ExecuteBookXML; both paths switch CurrentUser.AutoSynchronize off while
 * they work and call Synchronize once, which binds the chart to the pivot table's data. Toolbar
 * and popup clicks arrive in CommandBars_Execute by control id, and CommandBars_UpdateEvent sets
 * each control's state from the Enable flags and the panes' closed state.
 */
#region USING DIRECTIVES

using System;
using System.Data;
using System.Windows.Forms;
using System.IO;

using BELMEVEL.Analytics.Classes;
using BELMEVEL.Analytics.Plugins;

using XtremeDockingPane;
using XtremeCommandBars;

using MSDATASRC;

using OWC11;

#endregion

namespace BELMEVEL.Analytics
{
  public partial class FormViewer : UserControl
  {
    #region CONSTANTS
    /// <summary>
    /// Pane ids shared by CreatePane, FindPane and ShowPane, and by the AttachPaneEvent switch,
    /// which maps each id to the panel that fills that pane.
    /// </summary>
    protected const int CHILDPANE_CHART = 1;
    protected const int CHILDPANE_GRID  = 2;
    protected const int CHILDPANE_MDX   = 3;

    /// <summary>
    /// Toolbar control ids. CommandBars_Execute and CommandBars_UpdateEvent both switch on these
    /// values, so a new button needs a case in each to do anything and to get its state.
    /// </summary>
    private const int BTN_PRINT        = 100;
    private const int BTN_UPDATE       = 101;
    private const int BTN_EXECUTE      = 102;
    private const int BTN_SYNCHRONIZE  = 103;
    private const int BTN_EXPORT_PPOINT = 105;
    private const int BTN_EXPORT_WORD  = 106;

    /// <summary>
    /// Popup menu ids built in CreatePanePopupMenu. POPUP_CTRL_TAB belongs to a disabled hint line
    /// and falls to the default case of both switches.
    /// </summary>
    protected const int POPUP_RESET_PANE_LAYOUT = 200;
    protected const int POPUP_SHOW_ALL          = 201;
    protected const int POPUP_CHART_PANE        = 202;
    protected const int POPUP_GRID_PANE         = 203;
    protected const int POPUP_MDX_PANE          = 204;
    protected const int POPUP_CTRL_TAB          = 237;
    #endregion

    #region VARIABLES
    /// <summary>
    /// Created in SetLicense only when Helper.RunEnvironment is true. SetVisualOptions loads
    /// resource images through both objects, so it depends on SetLicense having run first.
    /// </summary>
    private DockingPaneGlobalSettings  myDockingPane;
    private CommandBarsGlobalSettings  myCommandBar;

    /// <summary>
    /// Pane objects returned by CreatePane in SetupDockingPane. DockingPaneManager_Action compares
    /// e.pane against these references to tell which pane is closing.
    /// </summary>
    private Pane                       ChartPane;
    private Pane                       GridPane;
    private Pane                       MDXPane;

    /// <summary>
    /// Kept from SetupCommandBars. Enabled and visible state is not set through these fields;
    /// CommandBars_UpdateEvent sets it by control id.
    /// </summary>
    private CommandBarControl          btnPrint;
    private CommandBarControl          btnUpdateView;
    private CommandBarControl          btnExecute;
    private CommandBarControl          btnSynchronize;
    private CommandBarPopup            mnuExport;
    private CommandBarControl          mnuExportPPoint;
    private CommandBarControl          mnuExportWord;

    /// <summary>
    /// Filled in LoadControlSettings only when CurrentUser.SaveSettings is on; SettingsTable is its
    /// "SettingsDetails" table and is protected so derived viewers can read it.
    /// </summary>
    private DataSet                    ControlSettings;
    protected DataTable                SettingsTable;
    /// <summary>
    /// Snapshot of the pane layout taken in CreateChildControl. Reset Layout restores it, and
    /// LoadControlSettings uses it when saved settings are off; it stays null until
    /// CreateChildControl runs.
    /// </summary>
    private DockingPaneLayout          DefaultPaneLayout;

    /// <summary>
    /// The toolbar is built in SetupCommandBars; the pane popup is created on the first call to
    /// ShowPopupMenu and then reused.
    /// </summary>
    private CommandBar                 viewerToolBar;
    private CommandBar                 PanePopup;

    /// <summary>
    /// Read by the closing logic in DockingPaneManager_Action, which clears the flag of the pane
    /// being closed. They start as false.
    /// </summary>
    private bool                       ChartVisible;
    private bool                       GridVisible;
    private bool                       MdxVisible;
    /// <summary>
    /// An eCommandType value stored by LoadControl or Execute(int). Execute() dispatches on it, so
    /// the toolbar Execute button reruns whatever type was stored last.
    /// </summary>
    private int                        mTypeOfCommand;
    /// <summary>
    /// Set by LoadControl and read only by ExecuteMDXCommand: server and database go into the
    /// connection string, and the cube becomes the pivot table's DataMember.
    /// </summary>
    private string                     mOlapServer;
    private string                     mOlapDatabase;
    private string                     mOlapCube;
    /// <summary>
    /// Passed as the class name to every LogClass call in this class.
    /// </summary>
    private string                     ClassName = "BELMEVEL.Analytics.FormViewer";
    #endregion

    #region PROPERTIES
    /// <summary>
    /// The chart's current state as XML, read straight from the chart control on each access;
    /// nothing is cached.
    /// </summary>
    internal string ChartData
    {
      get { return ChartSpace.XMLData; }
    }

    /// <summary>
    /// The pivot table's current state as XML, read from the control on each access, like
    /// ChartData.
    /// </summary>
    internal string PivotData
    {
      get { return PivotTable.XMLData; }
    }

    internal string ParentName  { get; set; }

    internal string ViewName   { get; set; }

    /// <summary>
    /// The Enable flags are read by CommandBars_UpdateEvent each time the command bars refresh a
    /// control, so a change shows on the next update. EnableUpdateView drives Visible rather than
    /// Enabled: false hides the Update View button.
    /// </summary>
    internal bool EnablePrint   { get; set; }

    internal bool EnableUpdateView   { get; set; }

    internal bool EnableExecute   { get; set; }

    internal bool EnableSynchronize { get; set; }

    internal bool EnableExportPPoint { get; set; }

    internal bool EnableExportWord { get; set; }
    #endregion
    #region EVENTS
    /// <summary>
    /// Raised by the Update View toolbar button with a null sender and null event arguments, so
    /// handlers must not read either.
    /// </summary>
    public event EventHandler UpdateView;
    #endregion
    #region EVENT HANDLERS
    /// <summary>
    /// Rebinds the chart to the pivot table on each pivot data change when
    /// CurrentUser.AutoSynchronize is on. Both execute paths switch that setting off while they
    /// run, so their own pivot refreshes do not rebind here and they call Synchronize once at the
    /// end instead. This handler logs under LogRequired and writes no start or end entry.
    /// </summary>
    private void PivotTable_DataChange(object sender, AxOWC11.IPivotControlEvents_DataChangeEvent e)
    {
      DateTime StartTime   = DateTime.Now;
      string MethodName = "PivotTable_DataChange";
      try
      {
        if (CurrentUser.AutoSynchronize)
        {
          Synchronize();
        }
      }
      catch (Exception ex)
      {
        if (LogClass.LogRequired)
        {
          LogClass.WriteMethodException(this.ClassName, MethodName, ex.Message, StartTime);
        }

        // The error is shown to the user and not rethrown, so a failed rebind does not leave this
        // event handler.
        MsgClass.DisplayCritical(Helper.MainForm, ex.Message);
      }
    }    

    /// <summary>
    /// The docking manager raises this when it needs a window for a pane. The handler hands it the
    /// native handle of the matching panel as an int and makes the panel visible again after
    /// SetupScreen hid it. For an id outside the three panes, e.item.Handle is left unchanged.
    /// </summary>
    private void DockingPaneManager_AttachPaneEvent(object sender, AxXtremeDockingPane._DDockingPaneEvents_AttachPaneEvent e)
    {
      DateTime StartTime = DateTime.Now;
      string MethodName  = "DockingPaneManager_AttachPaneEvent";
      if (LogClass.ServerLogRequired)
      {
        StartTime = LogClass.WriteMethodStart(this.ClassName, MethodName);
      }

      try
      {
        switch (e.item.Id)
        {
          case CHILDPANE_CHART:
            // Reading Handle creates the panel's window if it does not exist yet.
            e.item.Handle = pnlChart.Handle.ToInt32();
            pnlChart.Visible = true; 
            break;

          case CHILDPANE_GRID:
            e.item.Handle = pnlGrid.Handle.ToInt32();
            pnlGrid.Visible = true;
            break;

          case CHILDPANE_MDX:
            e.item.Handle = pnlMDX.Handle.ToInt32();
            pnlMDX.Visible = true;
            break;
        }
      }
      catch (Exception ex)
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodException(this.ClassName, MethodName, ex.Message, StartTime);
        }

        MsgClass.DisplayCritical(this.ParentForm, ex.Message);
      }
      finally
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodEnd(this.ClassName, MethodName, StartTime);
        }
      }
    }

    /// <summary>
    /// When a pane starts closing and exactly one of the other two is marked visible, that
    /// remaining pane becomes non-closeable and keeps its menu button. For example, closing the
    /// grid with ChartVisible true and MdxVisible false sets ChartPane to PaneNoCloseable. If both
    /// others are marked visible, or neither is, no options change. All other actions go to the
    /// main form's CheckViewerNode.
    /// </summary>
    private void DockingPaneManager_Action(object sender, AxXtremeDockingPane._DDockingPaneEvents_ActionEvent e)
    {
      DateTime StartTime = DateTime.Now;
      string MethodName  = "DockingPaneManager_Action";
      if (LogClass.ServerLogRequired)
      {
        StartTime = LogClass.WriteMethodStart(this.ClassName, MethodName);
      }

      try
      {
        if (e.action == DockingPaneAction.PaneActionClosing)
        {

          if (e.pane == ChartPane)
          {
            // Only one of these two branches can match, because each needs the other flag to be
            // false.
            if (GridVisible && !MdxVisible)
            {
              GridPane.Options = PaneOptions.PaneNoCloseable | PaneOptions.PaneHasMenuButton;
            }
            if (MdxVisible && !GridVisible)
            {
              MDXPane.Options = PaneOptions.PaneNoCloseable | PaneOptions.PaneHasMenuButton;
            }
            // The flag is cleared after the options are changed, so the checks above still see
            // this pane's old state.
            ChartVisible = false;
          }

          if (e.pane == GridPane)
          {
            if (ChartVisible && !MdxVisible)
            {
              ChartPane.Options = PaneOptions.PaneNoCloseable | PaneOptions.PaneHasMenuButton;
            }
            if (MdxVisible && !ChartVisible)
            {
              MDXPane.Options = PaneOptions.PaneNoCloseable | PaneOptions.PaneHasMenuButton;
            }
            GridVisible = false;
          }

          if (e.pane == MDXPane)
          {
            if (ChartVisible && !GridVisible)
            {
              ChartPane.Options = PaneOptions.PaneNoCloseable | PaneOptions.PaneHasMenuButton;
            }
            if (GridVisible && !ChartVisible)
            {
              GridPane.Options = PaneOptions.PaneNoCloseable | PaneOptions.PaneHasMenuButton;
            }

            MdxVisible = false;
          }
        }
        else
        {
          // Any action other than closing, for any pane, is passed to the main form.
          Helper.MainForm.CheckViewerNode();
        }
      }
      catch (Exception ex)
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodException(this.ClassName, MethodName, ex.Message, StartTime);
        }

        MsgClass.DisplayCritical(this.ParentForm, ex.Message);
      }
      finally
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodEnd(this.ClassName, MethodName, StartTime);
        }
      }
    }

    /// <summary>
    /// Dispatches a toolbar or popup click by control id. The Export popup, with id 0, and the
    /// CTRL+TAB hint fall to the default case and do nothing. Errors are shown in a message box and
    /// not rethrown.
    /// </summary>
    private void CommandBars_Execute(object sender, AxXtremeCommandBars._DCommandBarsEvents_ExecuteEvent e)
    {
      DateTime StartTime = DateTime.Now;
      string MethodName = "CommandBars_Execute";
      try
      {
        switch (e.control.Id)
        {
          case BTN_PRINT:
            Print();
            break;
          
          case BTN_UPDATE:
            // The event has no delegate when nothing has subscribed, so raising it unchecked would
            // throw.
            if (this.UpdateView != null)
            {
              this.UpdateView(null, null);
            }
            break;

          case BTN_EXECUTE:
            Execute();
            break;

          case BTN_SYNCHRONIZE:
            Synchronize();
            break;

          case BTN_EXPORT_PPOINT:
            ExportPowerPoint();
            break;

          case BTN_EXPORT_WORD:
            ExportWord();
            break;

          case POPUP_RESET_PANE_LAYOUT:
            // Restores the layout captured in CreateChildControl.
            this.DockingPaneManager.SetLayout(DefaultPaneLayout);
            break;

          case POPUP_SHOW_ALL:
            ShowAllPanes();
            break;

          case POPUP_CHART_PANE:
            ShowChildPane(CHILDPANE_CHART);
            break;

          case POPUP_GRID_PANE:
            ShowChildPane(CHILDPANE_GRID);
            break;

          case POPUP_MDX_PANE:
            ShowChildPane(CHILDPANE_MDX);
            break;

          default:
            break;
        }
      }
      catch (Exception ex)
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodException(this.ClassName, MethodName, ex.Message, StartTime);
        }
        
        MsgClass.DisplayCritical(this.ParentForm, ex.Message);
      }
    }

    /// <summary>
    /// The command bars call this to ask for each control's current state. The three pane items are
    /// enabled only while their pane is closed or missing, and checked while it is open. For
    /// example, an open chart pane makes GetPaneClosedState return false, so Chart Pane is disabled
    /// and checked and cannot be shown twice.
    /// </summary>
    private void CommandBars_UpdateEvent(object sender, AxXtremeCommandBars._DCommandBarsEvents_UpdateEvent e)
    {
      DateTime StartTime = DateTime.Now;
      string MethodName = "CommandBars_UpdateEvent";
      try
      {
        switch (e.control.Id)
        {
          case BTN_PRINT:
            e.control.Enabled = EnablePrint;
            break;

          case BTN_UPDATE:
            e.control.Visible = EnableUpdateView;
            break;

          case BTN_EXECUTE:
            e.control.Enabled = this.EnableExecute;
            break;

          case BTN_SYNCHRONIZE:
            e.control.Enabled = this.EnableSynchronize;
            break;

          case BTN_EXPORT_PPOINT:
            e.control.Enabled = this.EnableExportPPoint;
            break;

          case BTN_EXPORT_WORD:
            e.control.Enabled = this.EnableExportWord;
            break;

          case POPUP_CHART_PANE:
            e.control.Enabled = GetPaneClosedState(CHILDPANE_CHART);
            e.control.Checked = !e.control.Enabled;
            break;

          case POPUP_GRID_PANE:
            e.control.Enabled = GetPaneClosedState(CHILDPANE_GRID);
            e.control.Checked = !e.control.Enabled;
            break;

          case POPUP_MDX_PANE:
            e.control.Enabled = GetPaneClosedState(CHILDPANE_MDX);
            e.control.Checked = !e.control.Enabled;
            break;
          default:
            break;
        }
      }
      catch (Exception ex)
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodException(this.ClassName, MethodName, ex.Message, StartTime);
        }

        MsgClass.DisplayCritical(this.ParentForm, ex.Message);
      }
    }
    #endregion

    #region METHODS
    /// <summary>
    /// SetLicense runs before InitializeComponent creates the controls, and when
    /// Helper.RunEnvironment is false it is skipped and both global settings fields stay null. The
    /// setup order matters: SetupDockingPane hands the command bars to the docking manager, so the
    /// bars come first; TranslateForm titles the panes SetupDockingPane created; SetupScreen loads
    /// saved pane state; SetVisualOptions then overrides the pane theme chosen in SetupDockingPane.
    /// </summary>
    public FormViewer()
    {
      if (Helper.RunEnvironment)
      {
        SetLicense();
      }

      InitializeComponent();

      DateTime StartTime = DateTime.Now;
      string MethodName = "FormViewer";
      try
      {
        SetupCommandBars();
        SetupDockingPane();
        TranslateForm();
        SetupScreen();
        SetVisualOptions();
      }
      catch (Exception ex)
      {
        if (LogClass.LogRequired)
        {
          LogClass.WriteMethodException(this.ClassName, MethodName, ex.Message, StartTime);
        }
        // The exception is rethrown, so a failed setup makes construction fail.
        throw ex;
      }
    }
    /// <summary>
    /// The pane state is saved first, while floating panes are still shown, so the saved state
    /// reflects the layout as the user left it. Afterwards only floating panes are hidden; docked
    /// panes are left as they are.
    /// </summary>
    internal void ClosePane()
    {
      DateTime StartTime = DateTime.Now;
      string MethodName = "ClosePane";
      if (LogClass.ServerLogRequired)
      {
        StartTime = LogClass.WriteMethodStart(this.ClassName, MethodName);
      }
      
      try
      {
        SaveControlSettings();

        // FindPane returns null for an id with no pane, so each lookup is checked before its
        // Floating property is read.
        if (DockingPaneManager.FindPane(CHILDPANE_CHART) != null)
        {
          if (DockingPaneManager.FindPane(CHILDPANE_CHART).Floating)
          {
            DockingPaneManager.FindPane(CHILDPANE_CHART).Hide();
          }
        }

        if (DockingPaneManager.FindPane(CHILDPANE_GRID) != null)
        {
          if (DockingPaneManager.FindPane(CHILDPANE_GRID).Floating)
          {
            DockingPaneManager.FindPane(CHILDPANE_GRID).Hide();
          }
        }

        if (DockingPaneManager.FindPane(CHILDPANE_MDX) != null)
        {
          if (DockingPaneManager.FindPane(CHILDPANE_MDX).Floating)
          {
            DockingPaneManager.FindPane(CHILDPANE_MDX).Hide();
          }
        }
      }
      catch (Exception ex)
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodException(this.ClassName, MethodName, ex.Message, StartTime);
        }
        throw ex;
      }
      finally
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodEnd(this.ClassName, MethodName, StartTime);
        }
      }
    }

    /// <summary>
    /// Captures the current layout as the default for Reset Layout and for LoadControlSettings. It
    /// is not called in the constructor, so the host must call it after construction for the
    /// snapshot to exist.
    /// </summary>
    internal void CreateChildControl()
    {
      DateTime StartTime = DateTime.Now;
      string MethodName = "CreateChildControl";
      if (LogClass.ServerLogRequired)
      {
        StartTime = LogClass.WriteMethodStart(this.ClassName, MethodName);
      }
      
      try
      {
        DefaultPaneLayout = DockingPaneManager.CreateLayout();
        DockingPaneManager.GetLayout(DefaultPaneLayout);
        DockingPaneManager.Options.StickerStyle = DockingContextStickerStyle.xtpDockingContextStickerStyleNew;
      }
      catch (Exception ex)
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodException(this.ClassName, MethodName, ex.Message, StartTime);
        }
        throw ex;
      }
      finally
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodEnd(this.ClassName, MethodName, StartTime);
        }
      }
    }

    /// <summary>
    /// Stores the command type before running, so a later click on the toolbar Execute button
    /// reruns the same kind of command.
    /// </summary>
    internal void Execute(int TypeOfCommand)
    {
      DateTime StartTime = DateTime.Now;
      string MethodName = "Execute";
      if (LogClass.ServerLogRequired)
      {
        StartTime = LogClass.WriteMethodStart(this.ClassName, MethodName, TypeOfCommand);
      }

      try
      {
        mTypeOfCommand = TypeOfCommand;
        Execute();
      }
      catch (Exception ex)
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodException(this.ClassName, MethodName, ex.Message, StartTime);
        }
        throw ex;
      }
      finally
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodEnd(this.ClassName, MethodName, StartTime);
        }
      }
    }

    /// <summary>
    /// Called directly by the toolbar Execute button and by LoadControl when AutoExecute is on;
    /// both rely on mTypeOfCommand already being set.
    /// </summary>
    internal void Execute()
    {
      DateTime StartTime = DateTime.Now;
      string MethodName = "Execute";
      if (LogClass.ServerLogRequired)
      {
        StartTime = LogClass.WriteMethodStart(this.ClassName, MethodName);
      }

      try
      {
        // Templates and OLAP reports run the query text against the cube, and a view loads a
        // saved XML layout from the same text box. Any other value does nothing and raises no error.
        switch (mTypeOfCommand)
        {
          case (int)eCommandType.Template :
          case (int)eCommandType.OlapReport :
            ExecuteMDXCommand();
            break;
          
          case (int)eCommandType.View :
            ExecuteBookXML();
            break;
        }
      }
      catch (Exception ex)
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodException(this.ClassName, MethodName, ex.Message, StartTime);
        }
        throw ex;
      }
      finally
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodEnd(this.ClassName, MethodName, StartTime);
        }
      }
    }

    /// <summary>
    /// Copies the export template from the application server into the user's temp folder and has
    /// the PowerPoint plugin build the document from the chart and pivot XML. Only the text
    /// returned by the plugin decides whether an error message is shown.
    /// </summary>
    internal void ExportPowerPoint()
    {
      DateTime StartTime = DateTime.Now;
      string MethodName = "ExportPowerPoint";
      if (LogClass.ServerLogRequired)
      {
        StartTime = LogClass.WriteMethodStart(this.ClassName, MethodName);
      }

      try 
      {
        // Both XML sources are read below, and the export runs only when the pivot control exists.
        if (PivotTable != null)
        { 
          // The template goes to the user's temp folder, for example
          // %TEMP%\BELMEVELAnalytics\BELMEVEL Analytics Export.pot, and the plugin builds the
          // document from the chart and pivot XML.
          string ExportFilePath = Path.Combine(Path.GetTempPath(), "BELMEVELAnalytics");
          ExportFilePath = Path.Combine(ExportFilePath, "BELMEVEL Analytics Export.pot");
          string ErrorText = Helper.GetAppServerFile("PT", "SAN_BELMEVEL_Analytics_Export.pot", ExportFilePath);

          PowerPointPlugin p = new PowerPointPlugin();
          ErrorText = p.Create(ChartSpace.XMLData, PivotTable.XMLData, ExportFilePath);

          if (!String.IsNullOrEmpty(ErrorText))
          {
            MsgClass.DisplayCritical(Helper.MainForm, ErrorText);
          }
        }
      }
      catch (Exception ex)
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodException(this.ClassName, MethodName, ex.Message, StartTime);
        }
        throw ex;
      }
      finally
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodEnd(this.ClassName, MethodName, StartTime);
        }
      }
    }

    /// <summary>
    /// Same steps as ExportPowerPoint, with a .dot template and the Word plugin.
    /// </summary>
    internal void ExportWord()
    {
      DateTime StartTime = DateTime.Now;
      string MethodName = "ExportWord";
      if (LogClass.ServerLogRequired)
      {
        StartTime = LogClass.WriteMethodStart(this.ClassName, MethodName);
      }

      try 
      {
        if (PivotTable != null)
        {
          string ExportFilePath = Path.Combine(Path.GetTempPath(), "BELMEVELAnalytics");
          ExportFilePath = Path.Combine(ExportFilePath, "BELMEVEL Analytics Export.dot");
          string ErrorText = Helper.GetAppServerFile("PT", "SAN_BELMEVEL_Analytics_Export.dot", ExportFilePath);

          WordPlugin p = new WordPlugin();
          ErrorText = p.Create(ChartSpace.XMLData, PivotTable.XMLData, ExportFilePath);
          if (!String.IsNullOrEmpty(ErrorText))
          {
            MsgClass.DisplayCritical(Helper.MainForm, ErrorText);
          }
        }
      }
      catch (Exception ex)
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodException(this.ClassName, MethodName, ex.Message, StartTime);
        }
        throw ex;
      }
      finally
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodEnd(this.ClassName, MethodName, StartTime);
        }
      }
    }

    /// <summary>
    /// Stores the query text in the MDX pane's text box, along with the command type and the
    /// server, database and cube, and runs it at once only when CurrentUser.AutoExecute is on;
    /// otherwise the user starts it with Execute. The wait cursor is reset in the finally block, so
    /// it is restored even when execution throws.
    /// </summary>
    internal void LoadControl(string MdxStatement, int TypeofCommand, 
                              string OlapServer, string OlapDatabase, string OlapCube)
    {
      DateTime StartTime = DateTime.Now;
      string MethodName = "LoadControl";
      if (LogClass.ServerLogRequired)
      {
        StartTime = LogClass.WriteMethodStart(this.ClassName, MethodName);
      }

      try
      {
        this.Cursor = Cursors.WaitCursor;

        mTypeOfCommand = TypeofCommand;
        txtMDX.Text = MdxStatement;
        mOlapServer = OlapServer;
        mOlapDatabase = OlapDatabase;
        mOlapCube = OlapCube;

        if (CurrentUser.AutoExecute)
        {
          Execute();
        }
      }
      catch (Exception ex)
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodException(this.ClassName, MethodName, ex.Message, StartTime);
        }
        throw ex;
      }
      finally
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodEnd(this.ClassName, MethodName, StartTime);
        }
        this.Cursor = Cursors.Default;
      }
    }

    /// <summary>
    /// Opens the same print options dialog as Print, but with the third argument true; both dialogs
    /// are modal to the main form.
    /// </summary>
    internal void Preview()
    {
      DateTime StartTime = DateTime.Now;
      string MethodName = "Preview";
      if (LogClass.ServerLogRequired)
      {
        StartTime = LogClass.WriteMethodStart(this.ClassName, MethodName);
      }

      try
      {
        FormPrintOptions s = new FormPrintOptions(PivotTable, ChartSpace, true);
        s.ShowDialog(Helper.MainForm);
      }
      catch (Exception ex)
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodException(this.ClassName, MethodName, ex.Message, StartTime);
        }
        throw ex;
      }
      finally
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodEnd(this.ClassName, MethodName, StartTime);
        }
      }
    }

    internal void Print()
    {
      DateTime StartTime = DateTime.Now;
      string MethodName = "Print";
      if (LogClass.ServerLogRequired)
      {
        StartTime = LogClass.WriteMethodStart(this.ClassName, MethodName);
      }

      try
      {
        FormPrintOptions f = new FormPrintOptions(PivotTable, ChartSpace, false);
        f.ShowDialog(Helper.MainForm);
      }
      catch (Exception ex)
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodException(this.ClassName, MethodName, ex.Message, StartTime);
        }
        throw ex;
      }
      finally
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodEnd(this.ClassName, MethodName, StartTime);
        }
      }
    }

    /// <summary>
    /// Saves the docking layout as a string under section "Viewer" and name "DockingPane", the same
    /// section and setting name that LoadControlSettings matches when it restores the layout.
    /// </summary>
    internal void SaveControlSettings()
    {
      DateTime StartTime = DateTime.Now;
      string MethodName = "SaveControlSettings";
      if (LogClass.ServerLogRequired)
      {
        StartTime = LogClass.WriteMethodStart(this.ClassName, MethodName);
      }

      try
      {
        Helper.SaveSetting("Viewer", "DockingPane", DockingPaneManager.SaveStateToString());
      }
      catch (Exception ex)
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodException(this.ClassName, MethodName, ex.Message, StartTime);
        }
        throw ex;
      }
      finally
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodEnd(this.ClassName, MethodName, StartTime);
        }
      }
    }

    /// <summary>
    /// Loads the user's resource images into both global settings objects, applies the themes
    /// returned by the Codejock helper, then fixed tab and caption options. RecalcLayout and
    /// RedrawPanes run last so the changed metrics show at once. Because it runs after
    /// SetupDockingPane, its VisualTheme replaces the Office 2007 theme set there.
    /// </summary>
    internal void SetVisualOptions()
    {
      DateTime StartTime = DateTime.Now;
      string MethodName = "SetVisualOptions";
      if (LogClass.ServerLogRequired)
      {
        StartTime = LogClass.WriteMethodStart(this.ClassName, MethodName);
      }
      try
      {
        myDockingPane.ResourceImages.LoadFromFile(CurrentUser.OfficeDll, CurrentUser.ColorIni);
        myCommandBar.ResourceImages.LoadFromFile(CurrentUser.OfficeDll, CurrentUser.ColorIni);

        CommandBars.VisualTheme = Codejock.CommandBarStyle();
        DockingPaneManager.PaintManager.SplitterStyle = Codejock.SplitterStyle();
        DockingPaneManager.TabPaintManager.Appearance = Codejock.TabStyle();
        DockingPaneManager.VisualTheme = Codejock.PaneStyle();
        DockingPaneManager.TabPaintManager.BoldSelected = true;
        DockingPaneManager.TabPaintManager.Position = XTPTabPosition.xtpTabPositionRight;
        DockingPaneManager.PaintManager.CaptionMargin = 7;
        DockingPaneManager.PaintManager.ShowCaption = true;
        DockingPaneManager.RecalcLayout();
        DockingPaneManager.RedrawPanes();
      }
      catch (Exception ex)
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodException(this.ClassName, MethodName, ex.Message, StartTime);
        }
        throw ex;
      }
      finally
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodEnd(this.ClassName, MethodName, StartTime);
        }
      }
    }

    /// <summary>
    /// Builds the popup on first use and shows it at the current mouse position in screen
    /// coordinates.
    /// </summary>
    internal void ShowPopupMenu()
    {
      DateTime StartTime = DateTime.Now;
      string MethodName = "ShowPopupMenu";
      if (LogClass.ServerLogRequired)
      {
        StartTime = LogClass.WriteMethodStart(this.ClassName, MethodName);
      }
      try
      {
        if (PanePopup == null) { CreatePanePopupMenu(); }
        PanePopup.ShowPopup(XTPTrackPopupFlags.xtpTrackPopupRightButton, Control.MousePosition.X, Control.MousePosition.Y);
      }
      catch (Exception ex)
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodException(this.ClassName, MethodName, ex.Message, StartTime);
        }
        throw ex;
      }
      finally
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodEnd(this.ClassName, MethodName, StartTime);
        }
      }
    }

    /// <summary>
    /// Binds the chart to the pivot table's underlying control as its data source, so the chart
    /// plots what the pivot shows. Called from the toolbar, from PivotTable_DataChange when
    /// AutoSynchronize is on, and once at the end of each execute path.
    /// </summary>
    internal void Synchronize()
    {
      DateTime StartTime = DateTime.Now;
      string MethodName  = "Synchronize";
      if (LogClass.ServerLogRequired)
      {
        StartTime = LogClass.WriteMethodStart(this.ClassName, MethodName);
      }

      try
      {
        ChartSpace.DataSource = (DataSource) PivotTable.GetOcx();
      }
      catch (Exception ex)
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodException(this.ClassName, MethodName, ex.Message, StartTime);
        }
        throw ex;
      }
      finally
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodEnd(this.ClassName, MethodName, StartTime);
        }
      }
    }
    #endregion

    #region PRIVATE METHODS
    /// <summary>
    /// Adds a popup bar holding one "View Panes" submenu. Its items carry the POPUP ids that
    /// CommandBars_Execute and CommandBars_UpdateEvent act on.
    /// </summary>
    private void CreatePanePopupMenu()
    {
      DateTime StartTime = DateTime.Now;
      string MethodName = "CreatePanePopupMenu";
      if (LogClass.ServerLogRequired)
      {
        StartTime = LogClass.WriteMethodStart(this.ClassName, MethodName);
      }
      try
      {
        PanePopup = CommandBars.Add("PanePopup", XTPBarPosition.xtpBarPopup);
        
        CommandBarControls popup = PanePopup.Controls;
        CommandBarControl popBtn = Codejock.AddButton(popup, XTPControlType.xtpControlPopup, 0, "View Panes", true);

        popup = popBtn.CommandBar.Controls;
        Codejock.AddButton(popup, XTPControlType.xtpControlButton, POPUP_RESET_PANE_LAYOUT, "&Reset Layout", true);
        Codejock.AddButton(popup, XTPControlType.xtpControlButton, POPUP_SHOW_ALL, "&Show All", true);

        CommandBarControl popLbl = Codejock.AddButton(popup, XTPControlType.xtpControlButton, POPUP_CTRL_TAB, "Press CTRL+TAB to select a pane", true);
        // A disabled item that only shows the keyboard hint; its id is matched by no case.
        popLbl.Enabled = false;

        Codejock.AddButton(popup, XTPControlType.xtpControlButton, POPUP_CHART_PANE, "&Chart Pane", true);
        Codejock.AddButton(popup, XTPControlType.xtpControlButton, POPUP_GRID_PANE, "&Grid Pane", false);
        Codejock.AddButton(popup, XTPControlType.xtpControlButton, POPUP_MDX_PANE, "&MDX Pane", false);
      }
      catch (Exception ex)
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodException(this.ClassName, MethodName, ex.Message, StartTime);
        }
        throw ex;
      }
      finally
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodEnd(this.ClassName, MethodName, StartTime);
        }
      }
    }

    /// <summary>
    /// Returns true when the pane is closed or when no pane has that id. For example, if
    /// FindPane(CHILDPANE_GRID) returns null, the result is true and the Grid Pane menu item is
    /// enabled.
    /// </summary>
    private bool GetPaneClosedState(int PaneId)
    {
      DateTime StartTime = DateTime.Now;
      string MethodName = "GetPaneClosedState";
      if (LogClass.LogRequired)
      {
        StartTime = LogClass.WriteMethodStart(this.ClassName, MethodName, PaneId);
      }

      try
      {
        Pane p = null;
        bool b = true;
        
        if ((p = DockingPaneManager.FindPane(PaneId)) != null) { b = p.Closed; }

        return b;
      }
      catch (Exception ex)
      {
        if (LogClass.LogRequired)
        {
          LogClass.WriteMethodException(this.ClassName, MethodName, ex.Message, StartTime);
        }
        throw ex;
      }
      finally
      {
        if (LogClass.LogRequired)
        {
          LogClass.WriteMethodEnd(this.ClassName, MethodName, StartTime);
        }
      }
    }

    /// <summary>
    /// With saved settings on, reads the user's "Viewer" rows and applies each non-empty
    /// DockingPane value; if several rows match, the last one applied wins, and other setting names
    /// are ignored. With saved settings off it restores DefaultPaneLayout, which is still null when
    /// this runs from the constructor, so nothing changes then. Virtual, so derived viewers can
    /// handle more settings.
    /// </summary>
    protected virtual void LoadControlSettings()
    {
      DateTime StartTime = DateTime.Now;
      string MethodName = "LoadControlSettings";
      if (LogClass.ServerLogRequired)
      {
        StartTime = LogClass.WriteMethodStart(this.ClassName, MethodName);
      }
      
      try
      {
        if (CurrentUser.SaveSettings)
        {
          ControlSettings = Helper.MasterDbObj().Settings.Select(CurrentUser.UserCode, "Viewer");
          // Checks the returned dataset for a business layer error before its tables are read.
          Helper.CheckBusinessLayerError(ControlSettings, 
                                         true, true, this.ParentForm, MsgClass.Item(140, new string[] { "Viewer" }));
          
          SettingsTable = ControlSettings.Tables["SettingsDetails"];
          
          foreach (DataRow dr in SettingsTable.Rows)
          {
            string settingName = dr["Setting_Name"].ToString();
            string settingValue = dr["Setting_Value"].ToString();
            // Empty values are skipped so a blank saved state does not replace the current layout.
            if (!string.IsNullOrEmpty(settingValue))
            {
              switch (settingName)
              {
                case "DockingPane":
                  this.DockingPaneManager.LoadStateFromString(settingValue);
                  break;
              }
            }
          }
        }
        else
        {
          if (DefaultPaneLayout != null)
          {
            this.DockingPaneManager.SetLayout(DefaultPaneLayout);
          }
        }
      }
      catch (Exception ex)
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodException(this.ClassName, MethodName, ex.Message, StartTime);
        }
        throw ex;
      }
      finally
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodEnd(this.ClassName, MethodName, StartTime);
        }
      }
    }

    /// <summary>
    /// Creates the docking pane and command bar global settings objects and sets the license on
    /// each from the Codejock licence helper.
    /// </summary>
    private void SetLicense()
    {
      DateTime StartTime = DateTime.Now;
      string MethodName = "SetLicense";
      if (LogClass.ServerLogRequired)
      {
        StartTime = LogClass.WriteMethodStart(this.ClassName, MethodName);
      }

      try 
      {
        myDockingPane = new DockingPaneGlobalSettingsClass();
        myDockingPane.License = Codejock.Licenses.DockingPaneControl();
        myCommandBar = new CommandBarsGlobalSettingsClass();
        myCommandBar.License = Codejock.Licenses.CommandBar();
      }
      catch (Exception ex)
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodException(this.ClassName, MethodName, ex.Message, StartTime);
        }
        throw ex;
      }
      finally
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodEnd(this.ClassName, MethodName, StartTime);
        }
      }
    }

    /// <summary>
    /// Hides the default menu bar, takes 16 by 16 icons from the ImageManager, and adds one
    /// stretched, non-closeable toolbar at the top with no gripper. The Print button has an empty
    /// caption, and the Export entry is a popup with id 0 whose two items carry the export ids.
    /// </summary>
    private void SetupCommandBars()
    {
      DateTime StartTime = DateTime.Now;
      string MethodName = "SetupCommandBars";
      if (LogClass.ServerLogRequired)
      {
        StartTime = LogClass.WriteMethodStart(this.ClassName, MethodName);
      }
      
      try
      {
        CommandBars.ActiveMenuBar.Visible = false;
        CommandBars.Icons = ImageManager.Icons;
        CommandBars.Options.SetIconSize(false, 16, 16);
        CommandBars.Options.ShowContextMenuAccelerators  = true;

        viewerToolBar = CommandBars.Add("Viewer", XTPBarPosition.xtpBarTop);
        viewerToolBar.Closeable = false;
        viewerToolBar.EnableDocking(XTPToolBarFlags.xtpFlagStretched);
        viewerToolBar.ShowGripper = false;
        viewerToolBar.DefaultButtonStyle = XTPButtonStyle.xtpButtonIconAndCaption;

        btnPrint       = Codejock.AddButton(viewerToolBar.Controls, XTPControlType.xtpControlButton, BTN_PRINT, string.Empty, false, "Prints the selected Template or View");
        btnUpdateView  = Codejock.AddButton(viewerToolBar.Controls, XTPControlType.xtpControlButton, BTN_UPDATE, "Update View", true, "Update the selected View");
        btnExecute     = Codejock.AddButton(viewerToolBar.Controls, XTPControlType.xtpControlButton, BTN_EXECUTE, "Execute", true, "Executes the selected Template or View");
        btnSynchronize = Codejock.AddButton(viewerToolBar.Controls, XTPControlType.xtpControlButton, BTN_SYNCHRONIZE, "Synchronize", false, "Synchronize the chart and the grid");
        // The cast to CommandBarPopup gives access to the sub-bar that holds the two export items.
        mnuExport      = (CommandBarPopup)Codejock.AddButton(viewerToolBar.Controls, XTPControlType.xtpControlPopup, 0, "Export", true, "Export");

        CommandBarControls popup   = mnuExport.CommandBar.Controls;
        mnuExportPPoint = Codejock.AddButton(popup, XTPControlType.xtpControlButton, BTN_EXPORT_PPOINT, "Export To PowerPoint", false, "Export the selected Template or View to  Microsoft PowerPoint");
        mnuExportWord  = Codejock.AddButton(popup, XTPControlType.xtpControlButton, BTN_EXPORT_WORD, "Export To Word", false, "Export the selected Template or View to Microsoft Word");

        CommandBars.Options.ShowExpandButtonAlways = false;
      }
      catch (Exception ex)
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodException(this.ClassName, MethodName, ex.Message, StartTime);
        }
        throw ex;
      }
      finally
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodEnd(this.ClassName, MethodName, StartTime);
        }
      }
    }

    /// <summary>
    /// Links the docking manager to the command bars, then creates the three panes with the same
    /// size arguments: chart docked at the top, grid and MDX at the bottom. The MDX pane joins the
    /// grid pane's group. HideClient and Dock Fill let the panes fill the whole control.
    /// </summary>
    private void SetupDockingPane()
    {
      DateTime StartTime = DateTime.Now;
      string MethodName  = "SetupDockingPane";
      if (LogClass.ServerLogRequired)
      {
        StartTime = LogClass.WriteMethodStart(this.ClassName, MethodName);
      }

      try
      {
        DockingPaneManager.SetCommandBars(CommandBars.GetDispatch());
        DockingPaneManager.Options.ThemedFloatingFrames = true;

        ChartPane = DockingPaneManager.CreatePane(CHILDPANE_CHART, 120, 260, DockingDirection.DockTopOf, null);
        GridPane  = DockingPaneManager.CreatePane(CHILDPANE_GRID, 120, 260, DockingDirection.DockBottomOf, null);
        MDXPane   = DockingPaneManager.CreatePane(CHILDPANE_MDX, 120, 260, DockingDirection.DockBottomOf, null);
        // From here on the MDX pane shares the grid pane's area instead of taking its own strip.
        MDXPane.AttachTo(GridPane);

        DockingPaneManager.Options.LunaColors = true;

        DockingPaneManager.VisualTheme = XtremeDockingPane.VisualTheme.ThemeOffice2007;
    
        DockingPaneManager.TabPaintManager.OneNoteColors       = false;
        DockingPaneManager.PanelPaintManager.OneNoteColors     = false;
        DockingPaneManager.TabPaintManager.ClientFrame         = XTPTabClientFrame.xtpTabFrameNone;
        DockingPaneManager.Options.ShowDockingContextStickers = true;
        // The alpha docking context is turned on only when the OS major version is 5 or higher.
        DockingPaneManager.Options.AlphaDockingContext        = Environment.OSVersion.Version.Major >= 5;
        DockingPaneManager.Options.ShowCaptionMaximizeButton  = false;
        DockingPaneManager.Options.HideGroupOnButtonClick     = true;
        DockingPaneManager.Options.ShowContentsWhileDragging = true;
        DockingPaneManager.Options.UseSplitterTracker         = true;
        DockingPaneManager.Options.StickerStyle               = DockingContextStickerStyle.xtpDockingContextStickerStyleNew;
        DockingPaneManager.EnableKeyboardNavigate(DockingPaneKeyboardNavigate.xtpPaneKeyboardUseCtrlTab);
        DockingPaneManager.Options.HideClient = true;
        DockingPaneManager.Dock = DockStyle.Fill;

        // The chart pane is selected last, so it is the active pane after setup.
        GridPane.Select();
        ChartPane.Select();
      }
      catch (Exception ex)
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodException(this.ClassName, MethodName, ex.Message, StartTime);
        }
        throw ex;
      }
      finally
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodEnd(this.ClassName, MethodName, StartTime);
        }
      }
    }

    /// <summary>
    /// Loads saved pane state, then hides all three panels. Each panel becomes visible again only
    /// when AttachPaneEvent hands it to a pane, so none shows at its designer position.
    /// </summary>
    private void SetupScreen()
    {
      DateTime StartTime = DateTime.Now;
      string MethodName  = "SetupScreen";
      if (LogClass.ServerLogRequired)
      {
        StartTime = LogClass.WriteMethodStart(this.ClassName, MethodName);
      }
      try
      {
        LoadControlSettings();

        pnlChart.Visible = false;
        pnlGrid.Visible  = false;
        pnlMDX.Visible   = false;
      }
      catch (Exception ex)
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodException(this.ClassName, MethodName, ex.Message, StartTime);
        }
        throw ex;
      }
      finally
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodEnd(this.ClassName, MethodName, StartTime);
        }
      }
    }

    /// <summary>
    /// Shows the three panes in turn, then selects the chart pane so it is active. The selecting
    /// line assumes the chart pane exists after ShowPane.
    /// </summary>
    private void ShowAllPanes()
    {
      DateTime StartTime = DateTime.Now;
      string MethodName  = "ShowAllPanes";
      if (LogClass.LogRequired)
      {
        StartTime = LogClass.WriteMethodStart(this.ClassName, MethodName);
      }

      try
      {
        ShowChildPane(CHILDPANE_CHART);
        ShowChildPane(CHILDPANE_GRID);
        ShowChildPane(CHILDPANE_MDX);

        DockingPaneManager.FindPane(CHILDPANE_CHART).Select();
      }
      catch (Exception ex)
      {
        if (LogClass.LogRequired)
        {
          LogClass.WriteMethodException(this.ClassName, MethodName, ex.Message, StartTime);
        }
        throw ex;
      }
      finally
      {
        if (LogClass.LogRequired)
        {
          LogClass.WriteMethodEnd(this.ClassName, MethodName, StartTime);
        }
      }
    }

    /// <summary>
    /// Shows the pane by id, then redraws and refreshes so the change appears at once.
    /// </summary>
    private void ShowChildPane(int PaneId)
    {
      DateTime StartTime = DateTime.Now;
      string MethodName = "ShowChildPane";
      if (LogClass.ServerLogRequired)
      {
        StartTime = LogClass.WriteMethodStart(this.ClassName, MethodName, PaneId);
      }

      try
      {
        DockingPaneManager.ShowPane(PaneId);
        DockingPaneManager.RedrawPanes();
        DockingPaneManager.Refresh();
      }
      catch (Exception ex)
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodException(this.ClassName, MethodName, ex.Message, StartTime);
        }
        throw ex;
      }
      finally
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodEnd(this.ClassName, MethodName, StartTime);
        }
      }
    }

    /// <summary>
    /// Sets translated pane titles, so it needs the panes created in SetupDockingPane.
    /// </summary>
    private void TranslateForm()
    { 
      DateTime StartTime = DateTime.Now;
      string MethodName = "TranslateForm";
      if (LogClass.ServerLogRequired)
      {
        StartTime = LogClass.WriteMethodStart(this.ClassName, MethodName);
      }

      try
      {
        ChartPane.Title       = Helper.Translate("Chart Pane");
        GridPane.Title        = Helper.Translate("Grid Pane");
        MDXPane.Title         = Helper.Translate("MDX Pane");
      }
      catch (Exception ex)
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodException(this.ClassName, MethodName, ex.Message, StartTime);
        }
        throw ex;
      }
      finally
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodEnd(this.ClassName, MethodName, StartTime);
        }
      }
    }

    /// <summary>
    /// Connects the pivot table to the cube, runs the query text through it, styles the chart, and
    /// binds the chart to the pivot. AutoSynchronize is switched off for the whole run and restored
    /// in finally, even on failure, so pivot data changes during the run do not rebind the chart
    /// until the single Synchronize at the end.
    /// </summary>
    private void ExecuteMDXCommand()
    {
      bool SaveAutoSync = false;
      DateTime StartTime = DateTime.Now;
      string MethodName = "ExecuteMDXCommand";
      if (LogClass.ServerLogRequired)
      {
        StartTime = LogClass.WriteMethodStart(this.ClassName, MethodName);
      }

      try
      {
        SaveAutoSync = CurrentUser.AutoSynchronize;
        CurrentUser.AutoSynchronize = false;

        //  Set provider for chart space
        string ProviderString = "provider=" + (CurrentSite.OlapVersion == 11 ? "MSOLAP.5" :
                                             CurrentSite.OlapVersion == 10 ? "MSOLAP.4" : "MSOLAP.3")
                                + ";Data Source=" + mOlapServer + ";Initial Catalog="
                                + mOlapDatabase + ";Persist Security Info=True;MDX Compatibility=1;Safety Options=2;MDX Missing Member Mode=Error";

        // The controls are reset only when the connection string differs. For example, with
        // OlapVersion 10, server S1 and database D1 the string starts "provider=MSOLAP.4;Data
        // Source=S1;Initial Catalog=D1"; any version other than 10 or 11 uses MSOLAP.3. Rerunning
        // against the same server and database keeps the current chart settings, and
        // SetChartProperties runs before the chart gets the new connection.
        if (string.Compare(PivotTable.ConnectionString, ProviderString) != 0)
        {
          PivotTable.ConnectionString = ProviderString;
          SetChartProperties();
          ChartSpace.ConnectionString = ProviderString;
        }

        // The cube name becomes the pivot table's data member.
        PivotTable.DataMember = mOlapCube;
        PivotTable.AllowDetails = true;
        PivotTable.ActiveView.TitleBar.Visible = false;

        // The query is read from the text box as it stands now, including any edits the user made
        // in the MDX pane.
        PivotTable.CommandText = txtMDX.Text;
        PivotTable.AutoFit = false;

        //PANEL IS NEEDED BY MS CONTROLS
        PivotTable.PerformLayout();
        
        PivotTable.Refresh();

        // These run after SetChartProperties, so series by rows and category aggregates replace
        // the false and none values it set.
        ChartSpace.AllowPropertyToolbox = true;
        ChartSpace.DropZones(ChartDropZonesEnum.chDropZoneData);
        ChartSpace.PlotAllAggregates = ChartPlotAggregatesEnum.chPlotAggregatesCategories;
        ChartSpace.HasSeriesByRows = true;

        //  Set chart surface line,gridlines, gradient
        ChartSpace.Charts[0].Axes[0].Line.DashStyle = ChartLineDashStyleEnum.chLineDashDotDot;
        ChartSpace.Charts[0].Axes[0].MajorGridlines.Line.DashStyle = ChartLineDashStyleEnum.chLineDashDotDot;
        // Each series in the first chart gets the same dash style as the axis lines.
        for (int i = 0; i < ChartSpace.Charts[0].SeriesCollection.Count; i ++)
        {
          ChartSpace.Charts[0].SeriesCollection[i].Border.DashStyle = ChartLineDashStyleEnum.chLineDashDotDot;
        }
        ChartSpace.Charts[0].Axes[1].MajorGridlines.Line.DashStyle = ChartLineDashStyleEnum.chLineDashDotDot;
        ChartSpace.Charts[0].PlotArea.Border.DashStyle = ChartLineDashStyleEnum.chLineLongDash;
        ChartSpace.Charts[0].Axes[0].Line.DashStyle = ChartLineDashStyleEnum.chLineDashDotDot;

        //  Synchronize chart and pivot
        Synchronize();
        // Redraws the chart after it has been bound to the pivot's data.
        ChartSpace.Refresh();
      }
      catch (Exception ex)
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodException(this.ClassName, MethodName, ex.Message, StartTime);
        }
        throw ex;
      }
      finally
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodEnd(this.ClassName, MethodName, StartTime);
        }

        // Restores the user's setting whether the run succeeded or threw.
        CurrentUser.AutoSynchronize = SaveAutoSync;
      }
    }

    /// <summary>
    /// Clears the chart and resets its runtime options to fixed defaults. Called only when the
    /// connection string changes, just before the chart gets the new connection.
    /// </summary>
    private void SetChartProperties()
    {
      DateTime StartTime = DateTime.Now;
      string MethodName = "SetChartProperties";
      if (LogClass.ServerLogRequired)
      {
        StartTime = LogClass.WriteMethodStart(this.ClassName, MethodName);
      }

      try
      {
        // Captured before Clear and written back below, so the user's toolbar and field list
        // choices carry over the reset.
        bool ShowToolbar = ChartSpace.DisplayToolbar;
        bool ShowFieldList = ChartSpace.DisplayFieldList;
        ChartSpace.Clear();

        //  Set default OWC runtime options 
        ChartSpace.AllowFiltering = true;
        ChartSpace.AllowGrouping = true;
        ChartSpace.AllowLayoutEvents = false;
        ChartSpace.AllowPointRenderEvents = false;
        ChartSpace.AllowPropertyToolbox = true;
        ChartSpace.AllowRenderEvents = false;
        ChartSpace.AllowScreenTipEvents = false;
        ChartSpace.AllowUISelection = true;
        ChartSpace.ChartLayout = ChartChartLayoutEnum.chChartLayoutAutomatic;
        ChartSpace.DisplayFieldButtons = false;
        ChartSpace.DisplayFieldList = ShowFieldList;
        ChartSpace.DisplayPropertyToolbox = false;
        ChartSpace.DisplayScreenTips = true;
        ChartSpace.DisplayToolbar = ShowToolbar;
        ChartSpace.EnableEvents = true;
        ChartSpace.HasChartSpaceLegend = false;
        ChartSpace.HasChartSpaceTitle = false;
        ChartSpace.HasPassiveAlerts = true;
        ChartSpace.HasPlotDetails = false;
        ChartSpace.HasRuntimeSelection = true;
        ChartSpace.HasSelectionMarks = ChartSelectionMarksEnum.chSelectionMarksNone;
        ChartSpace.HasSeriesByRows = false;
        ChartSpace.HasUnifiedScales = false;
        ChartSpace.PlotAllAggregates = ChartPlotAggregatesEnum.chPlotAggregatesNone;
        ChartSpace.PrintQuality3D = 0.25;
      }
      catch (Exception ex)
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodException(this.ClassName, MethodName, ex.Message, StartTime);
        }
        throw ex;
      }
      finally
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodEnd(this.ClassName, MethodName, StartTime);
        }
      }
    }

    /// <summary>
    /// Treats the text box content as a saved XML layout and loads it into the pivot table and into
    /// the chart, then binds the chart to the pivot once. AutoSynchronize is off for the whole run
    /// and restored in finally, as in ExecuteMDXCommand.
    /// </summary>
    private void ExecuteBookXML()
    {
      bool SaveAutoSync = false;
      DateTime StartTime = DateTime.Now;
      string MethodName = "ExecuteBookXML";
      if (LogClass.ServerLogRequired)
      {
        StartTime = LogClass.WriteMethodStart(this.ClassName, MethodName);
      }

      try
      {
        SaveAutoSync = CurrentUser.AutoSynchronize;
        CurrentUser.AutoSynchronize = false;
                 
        PivotTable.AllowDetails = true;
        PivotTable.XMLData = txtMDX.Text;
        PivotTable.ActiveView.TitleBar.Visible = false;
        PivotTable.AutoFit = false;

        //PANEL IS NEEDED BY MS CONTROLS
        PivotTable.PerformLayout();
        
        PivotTable.Refresh();
        // Control.Scale with a factor of 2 in both directions scales the pivot control's size and
        // position; the chart gets the same below.
        PivotTable.Scale(new System.Drawing.SizeF(2, 2));

        // Layout and render events are turned on before the chart's XML is loaded.
        ChartSpace.AllowLayoutEvents = true;
        ChartSpace.AllowRenderEvents = true;

        ChartSpace.XMLData = txtMDX.Text;

        ChartSpace.DropZones(ChartDropZonesEnum.chDropZoneData);
        ChartSpace.Refresh();
        ChartSpace.Scale(new System.Drawing.SizeF(2, 2));

        // The single rebind for this run, while AutoSynchronize is still off.
        Synchronize();
      }
      catch (Exception ex)
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodException(this.ClassName, MethodName, ex.Message, StartTime);
        }
        throw ex;
      }
      finally
      {
        if (LogClass.ServerLogRequired)
        {
          LogClass.WriteMethodEnd(this.ClassName, MethodName, StartTime);
        }

        // Restores the user's setting whether the load succeeded or threw.
        CurrentUser.AutoSynchronize = SaveAutoSync;
      }
    }
    #endregion
  }
}
