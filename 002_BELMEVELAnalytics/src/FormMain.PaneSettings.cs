/*
 * Pane and settings handling for the main form: it fills the summary report list from tree nodes,
 * refreshes the child controls that are shown, saves their settings, finds tree nodes by text,
 * restores form size and layouts from per-user settings, sets component licenses, and hides the
 * navigation panes for single-app use. Every method here uses the same logging wrapper: it takes a
 * start timestamp, logs any exception and rethrows it, and logs the method end in a finally block,
 * so the end entry is written on success and on failure.
 */
using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using BELMEVEL.Analytics.Interfaces;
using BELMEVEL.Analytics.Classes;
using BELMEVEL.Analytics.AdminTasks;


namespace BELMEVEL.Analytics
{
  public partial class FormMain : System.Windows.Forms.Form
  {
    /// <summary>
    /// Adds one report record to repList for each node in the given collection. The icon of the
    /// record's first item is chosen from the node's ImageIndex. For example, a node with
    /// ImageIndex 5 gets POPUP_SUMMARY, and any index not listed, such as 3, falls to the default
    /// icon 306.
    /// </summary>
    private void LoadSummaryListItems(TreeNodeCollection TreeNodes)
    {
      // Set to Now so the value exists even when logging is off; when logging is on, it is
      // replaced by the time that WriteMethodStart returns.
      DateTime dtStartTime = DateTime.Now;
      string MethodName = "LoadSummaryListItems";
      if (LogClass.LogRequired)
        dtStartTime = LogClass.WriteMethodStart(ClassName, MethodName);
      try
      {
        XtremeReportControl.ReportRecord RecordItem;

        // Only the nodes directly in this collection are walked; their child nodes get no records.
        foreach (TreeNode NodeItem in TreeNodes)
        {
          // The node's Name is passed in both of the last two arguments of AddRecord.
          RecordItem = Codejock.AddRecord(repList, NodeItem.Text, NodeItem.ToolTipText, NodeItem.Name, NodeItem.Name);

          switch (NodeItem.ImageIndex)
          {
            case 0:
              ((XtremeReportControl.IReportRecordItem)((XtremeReportControl.IReportRecord)RecordItem)[0]).Icon = POPUP_RESET_PANE_LAYOUT;
              break;
            case 2:
              ((XtremeReportControl.IReportRecordItem)((XtremeReportControl.IReportRecord)RecordItem)[0]).Icon = FILE_MAINTAIN_BOOK;
              break;
            case 5:
              ((XtremeReportControl.IReportRecordItem)((XtremeReportControl.IReportRecord)RecordItem)[0]).Icon = POPUP_SUMMARY;
              break;
            case 11:
              ((XtremeReportControl.IReportRecordItem)((XtremeReportControl.IReportRecord)RecordItem)[0]).Icon = POPUP_SHOW_ALL;
              break;
            case 17:
              ((XtremeReportControl.IReportRecordItem)((XtremeReportControl.IReportRecord)RecordItem)[0]).Icon = POPUP_CTRL_TAB;
              break;
            case 18:
              ((XtremeReportControl.IReportRecordItem)((XtremeReportControl.IReportRecord)RecordItem)[0]).Icon = 304;
              break;
            case 19:
              ((XtremeReportControl.IReportRecordItem)((XtremeReportControl.IReportRecord)RecordItem)[0]).Icon = POPUP_MAIN;
              break;
            // Any image index without its own case ends up here, so every record gets an icon.
            default:
              ((XtremeReportControl.IReportRecordItem)((XtremeReportControl.IReportRecord)RecordItem)[0]).Icon = 306;
              break;
          }
        }
      }
      catch (Exception ex)
      {
        if (LogClass.LogRequired)
          LogClass.WriteMethodException(ClassName, MethodName, ex.Message, dtStartTime);
        // A bare throw rethrows the exception with its original stack trace; the finally block
        // still writes the end entry.
        throw;
      }
      finally
      {
        if (LogClass.LogRequired)
          LogClass.WriteMethodEnd(ClassName, MethodName, dtStartTime);
      }
    }

    /// <summary>
    /// Filter picks a group of controls: 1 is the setup controls, 2 is diagnostics, jobs and OLAP
    /// objects, and 3 is the viewer. Inside a group, each control is refreshed only when its Shown
    /// flag is set. Any other Filter value does nothing.
    /// </summary>
    private void LoadVisibleControls(int Filter)
    {
      DateTime dtStartTime = DateTime.Now;
      string MethodName = "LoadVisibleControls";
      if (LogClass.LogRequired)
        dtStartTime = LogClass.WriteMethodStart(ClassName, MethodName, Filter);

      try
      {
        switch (Filter)
        {
          case 1:
            if (ServersShown)
              ShowSetupServers();
            if (SitesShown)
              ShowSetupSites();
            if (CompaniesShown)
              ShowSetupCompanies();
            if (OperatorsShown)
              ShowSetupOperators();
            if (VariablesShown)
              ShowSetupVariables();
            if (AnalysisShown)
              ShowSetupAnalysisObjects();
            if (TemplatesShown)
              ShowSetupTemplates();
            break;
          case 2:
            if (DiagnosticsShown)
              ShowAdminDiagnostics();
            if (JobsShown)
              ShowAdminJobs();
            if (OLAPObjectsShown)
              ShowSetupOLAPObjects();
            break;
          case 3:
            if (ViewerShown)
              ShowViewerControl();
            break;
        }
      }
      catch (Exception ex)
      {
        if (LogClass.LogRequired)
          LogClass.WriteMethodException(ClassName, MethodName, ex.Message, dtStartTime);
        throw;
      }
      finally
      {
        if (LogClass.LogRequired)
          LogClass.WriteMethodEnd(ClassName, MethodName, dtStartTime);
      }
    }

    /// <summary>
    /// Saves settings for every control whose Shown flag is set, except the one that belongs to
    /// CurrentPane. For example, with CurrentPane equal to PANE_SITES and both servers and sites
    /// shown, only ServerControl saves here.
    /// </summary>
    private void SaveCurrentPaneSettings()
    {
      DateTime dtStartTime = DateTime.Now;
      string MethodName = "SaveCurrentPaneSettings";
      if (LogClass.LogRequired)
        dtStartTime = LogClass.WriteMethodStart(ClassName, MethodName);

      try
      {
        if (CurrentPane != PANE_SERVERS && ServersShown)
          ServerControl.SaveControlSettings();
        if (CurrentPane != PANE_SITES && SitesShown)
          SiteControl.SaveControlSettings();
        if (CurrentPane != PANE_COMPANIES && CompaniesShown)
          CompanyControl.SaveControlSettings();
        if (CurrentPane != PANE_OPERATORS && OperatorsShown)
          OperatorControl.SaveControlSettings();
        if (CurrentPane != PANE_VARIABLES && VariablesShown)
          VariablesControl.SaveControlSettings();
        if (CurrentPane != PANE_ANALYSIS_OBJECTS && AnalysisShown)
          AnalysisObjectsControl.SaveControlSettings();
        if (CurrentPane != PANE_TEMPLATES && TemplatesShown)
          TemplatesControl.SaveControlSettings();
        if (CurrentPane != PANE_OLAP_OBJECTS && OLAPObjectsShown)
          OLAPObjectsControl.SaveControlSettings();
        if (CurrentPane != PANE_DIAGNOSTICS && DiagnosticsShown)
          DiagnosticsControl.SaveControlSettings();
        if (CurrentPane != PANE_JOBS && JobsShown)
          JobsControl.SaveControlSettings();
        if (CurrentPane != PANE_VIEWER && ViewerShown)
          ViewerControl.SaveControlSettings();
      }
      catch (Exception ex)
      {
        if (LogClass.LogRequired)
          LogClass.WriteMethodException(ClassName, MethodName, ex.Message, dtStartTime);
        throw;
      }
      finally
      {
        if (LogClass.LogRequired)
          LogClass.WriteMethodEnd(ClassName, MethodName, dtStartTime);
      }
    }

    /// <summary>
    /// Depth-first search for the first node whose Text equals NodeText and whose parent's Text
    /// equals ParentText. It returns the node and changes no selection. It returns null when
    /// nothing matches or the list is empty.
    /// </summary>
    private TreeNode SelectTreeNode(TreeNodeCollection NodeList, string NodeText, string ParentText)
    {
      DateTime dtStartTime = DateTime.Now;
      string MethodName = "SelectTreeNode";
      if (LogClass.LogRequired)
        dtStartTime = LogClass.WriteMethodStart(ClassName, MethodName, NodeText, ParentText);

      try
      {
        TreeNode MatchingNode;
        string LocalNodeText, LocalParentText;

        MatchingNode = null;

        foreach (TreeNode NodeItem in NodeList)
        {
          LocalNodeText = NodeItem.Text;
          // With a null or empty ParentText, both sides of the parent test become empty, so only
          // the node text decides. With a non-empty ParentText, root nodes compare as empty and
          // can never match.
          LocalParentText = string.IsNullOrEmpty(ParentText) ? string.Empty : (NodeItem.Parent == null ? string.Empty : NodeItem.Parent.Text); 

          // string.Compare with no options is case-sensitive, so "Sales" does not match "sales".
          if (string.Compare(LocalNodeText, NodeText) == 0 && string.Compare(LocalParentText, ParentText ?? string.Empty) == 0)
          {
            MatchingNode = NodeItem;
            break;
          }

          // A node is checked before its children (pre-order). Each recursive call writes its own
          // log entries.
          if (NodeItem.Nodes.Count > 0)
          {
            MatchingNode = SelectTreeNode(NodeItem.Nodes, NodeText, ParentText);
            // A match found deeper in the tree stops the loop at this level too, so the first
            // match in pre-order comes back up unchanged.
            if (MatchingNode != null)
              break;
          }
        }

        return MatchingNode;
      }
      catch (Exception ex)
      {
        if (LogClass.LogRequired)
          LogClass.WriteMethodException(ClassName, MethodName, ex.Message, dtStartTime);
        throw;
      }
      finally
      {
        if (LogClass.LogRequired)
          LogClass.WriteMethodEnd(ClassName, MethodName, dtStartTime);
      }
    }

    /// <summary>
    /// Restores the window position, size, shortcut bar line count, report layout and docking
    /// layout from the saved settings of the current user.
    /// </summary>
    protected void SetFormOptions()
    {
      DateTime dtStartTime = DateTime.Now;
      string MethodName = "SetFormOptions";
      if (LogClass.LogRequired)
        dtStartTime = LogClass.WriteMethodStart(ClassName, MethodName);

      try
      {
        int x, y, w, h, ExpandedLinesCount;

        string ControlName, ControlSetting, Layout;
        int j;
        DataSet DS;
        DataTable dtTable;

        // The current values act as fallbacks when no saved row overrides them.
        x = Location.X;
        y = Location.Y;
        w = Width;
        h = Height;
        ExpandedLinesCount = sbMain.ExpandedLinesCount;
        ControlName = string.Empty;
        ControlSetting = string.Empty;
        // The default pane and report layouts are captured before any saved state is loaded, so
        // they hold the layout as it was when this method was called.
        DefaultPaneLayout = DockingPaneManager.CreateLayout();
        DockingPaneManager.GetLayout(DefaultPaneLayout);
        DefaultReportLayout = repList.SaveSettings();

        // When the initial database setup is to be shown, no settings are read, and only the
        // current values collected above are applied.
        if (!Helper.ShowInitialDBSetup)
        {
          Layout = "MainForm"; // This should be the default
          // Each action type reads its own settings set; any other action uses "MainForm".
          switch (Helper.Action)
          {
            case ActionType.JobWizard: //Job Wizard
              Layout = "MainFormJobWizard";
              break;
            case ActionType.Viewer: //Viewer Only
              Layout = "MainFormViewer";
              break;
          }

          DS = Helper.MasterDbObj().Settings.Select(CurrentUser.UserCode, Layout);
          // Rows are read only when the error check returns an empty string or null.
          if (string.IsNullOrEmpty(Helper.CheckBusinessLayerError(DS, true, false, this, MsgClass.Item(131))))
          {
            dtTable = DS.Tables["SettingsDetails"];
            for (j = 0; j < dtTable.Rows.Count; j++)
            {
              ControlName = dtTable.Rows[j]["Setting_Name"].ToString();
              ControlSetting = dtTable.Rows[j]["Setting_Value"].ToString();

              // Setting names are compared without regard to case, and names not listed are
              // ignored. If int.TryParse fails, it sets its out value to 0, so an unreadable
              // "FormWidth" value cancels the width change below.
              if (string.Compare(ControlName, "FormXPos", true) == 0)
                int.TryParse(ControlSetting, out x);
              else if (string.Compare(ControlName, "FormYPos", true) == 0)
                int.TryParse(ControlSetting, out y);
              else if (string.Compare(ControlName, "FormWidth", true) == 0)
                int.TryParse(ControlSetting, out w);
              else if (string.Compare(ControlName, "FormHeight", true) == 0)
                int.TryParse(ControlSetting, out h);
              else if (string.Compare(ControlName, "ReportControl", true) == 0)
              {
                // Empty values are skipped, which leaves the report layout as it is.
                if (!String.IsNullOrEmpty(ControlSetting))
                  repList.LoadSettings(ControlSetting);
              }
              else if (string.Compare(ControlName, "DockingPane", true) == 0)
              {
                // An empty value leaves the docking layout as it is.
                if (!string.IsNullOrEmpty(ControlSetting))
                  DockingPaneManager.LoadStateFromString(ControlSetting);
              }
              else if (string.Compare(ControlName, "ShortCutBarIconCount", true) == 0)
                int.TryParse(ControlSetting, out ExpandedLinesCount);
            }
          }
        }

        // Zero is treated as "no value". Location is applied only when both coordinates are
        // non-zero: a saved FormXPos of "0" with FormYPos "120" leaves the window where it is.
        if (ExpandedLinesCount != 0)
          sbMain.ExpandedLinesCount = ExpandedLinesCount;
        if (x != 0 && y != 0)
          Location = new System.Drawing.Point(x, y);
        if (w != 0)
          Width = w;
        if (h != 0)
          Height = h;
      }
      catch (Exception ex)
      {
        if (LogClass.LogRequired)
          LogClass.WriteMethodException(ClassName, MethodName, ex.Message, dtStartTime);
        throw;
      }
      finally
      {
        if (LogClass.LogRequired)
          LogClass.WriteMethodEnd(ClassName, MethodName, dtStartTime);
      }
    }

    /// <summary>
    /// Creates the global settings objects for the docking pane, shortcut bar, command bar and
    /// report control components. It stores them in form fields and assigns each one the license
    /// string from Codejock.Licenses.
    /// </summary>
    private void SetLicense()
    {
      DateTime dtStartTime = DateTime.Now;
      string MethodName = "SetLicense";
      if (LogClass.LogRequired)
        dtStartTime = LogClass.WriteMethodStart(ClassName, MethodName);

      try
      {
        myDockingPane = new XtremeDockingPane.DockingPaneGlobalSettings();
        ((XtremeDockingPane.IDockingPaneGlobalSettings)myDockingPane).License = Codejock.Licenses.DockingPaneControl();

        myShortCut = new XtremeShortcutBar.ShortcutBarGlobalSettings();
        ((XtremeShortcutBar.IShortcutBarGlobalSettings)myShortCut).License = Codejock.Licenses.ShortCutBar();

        myCommandBar = new XtremeCommandBars.CommandBarsGlobalSettings();
        ((XtremeCommandBars.ICommandBarsGlobalSettings)myCommandBar).License = Codejock.Licenses.CommandBar();

        myReportControl = new XtremeReportControl.ReportControlGlobalSettings();
        ((XtremeReportControl.IReportControlGlobalSettings)myReportControl).License = Codejock.Licenses.ReportControl();
      }
      catch (Exception ex)
      {
        if (LogClass.LogRequired)
          LogClass.WriteMethodException(ClassName, MethodName, ex.Message, dtStartTime);
        throw;
      }
      finally
      {
        if (LogClass.LogRequired)
          LogClass.WriteMethodEnd(ClassName, MethodName, dtStartTime);
      }
    }

    /// <summary>
    /// Closes the menu and summary panes when they exist and hides the main toolbar.
    /// </summary>
    private void SetInterfaceForSingleApp()
    {
      DateTime dtStartTime = DateTime.Now;
      string MethodName = "SetInterfaceForSingleApp";
      if (LogClass.LogRequired)
        dtStartTime = LogClass.WriteMethodStart(ClassName, MethodName);

      try
      {
        // FindPane is checked for null before the cast and the Close call, so a layout without
        // this pane is skipped.
        if (DockingPaneManager.FindPane(PANE_MENU) != null)
        {
          // The pane's Closed state is read before Close() is called. Reading it afterwards would
          // record the closed state instead of the state the pane had before.
          StoreMenuState = ((XtremeDockingPane.Pane)(DockingPaneManager.FindPane(PANE_MENU))).Closed;
          ((XtremeDockingPane.Pane)(DockingPaneManager.FindPane(PANE_MENU))).Close();
        }

        if (DockingPaneManager.FindPane(PANE_SUMMARY) != null)
        {
          StoreSummaryState = ((XtremeDockingPane.Pane)(DockingPaneManager.FindPane(PANE_SUMMARY))).Closed;
          ((XtremeDockingPane.Pane)(DockingPaneManager.FindPane(PANE_SUMMARY))).Close();
        }

        ((XtremeCommandBars.CommandBar)mainToolBar).Visible = false;
      }
      catch (Exception ex)
      {
        if (LogClass.LogRequired)
          LogClass.WriteMethodException(ClassName, MethodName, ex.Message, dtStartTime);
        throw;
      }
      finally
      {
        if (LogClass.LogRequired)
          LogClass.WriteMethodEnd(ClassName, MethodName, dtStartTime);
      }
    }

  }
}
