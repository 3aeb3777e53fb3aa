/*
 * Routes the main form's user-interface events to the commands and child controls they belong to.
 * Popup requests from docking panes are dispatched by pane id to whichever child control field is
 * set. A shortcut-bar selection sets the shared ShowingSetupMenu and ShowingViewerMenu flags,
 * rebuilds the selected panel's tree, and loads either viewer data or admin menu groups from
 * MenuDoc. Each command bar pairs an Execute handler, which runs the clicked command, with an
 * Update handler, which recomputes Enabled, Checked and Visible from shared state such as
 * ValidSiteSelected, BookSelected, TreeLevel, DetailLevelSelected and CurrentUser permissions. The
 * event handlers catch exceptions, log them when LogClass.LogRequired is set, and show them with
 * MsgClass.DisplayCritical, while CheckViewerNode, AddStatusPane and ChangeOptions log and rethrow
 * to their caller.
 */
using BELMEVEL.Analytics.Classes;
using System;
using System.Windows.Forms;
using System.Xml;

namespace BELMEVEL.Analytics
{
    public partial class FormMain : Form
    {
        #region main menu methods
        /// <summary>
        /// Shows the context menu for the pane that raised the event. The pane id picks the target:
        /// the main menu and menu detail panes use the form's own ShowPopupMenu, and every other
        /// known pane forwards to its child control's ShowPopupMenu.
        /// </summary>
        private void DockingPaneManager_PanePopupMenu(object sender, AxXtremeDockingPane._DDockingPaneEvents_PanePopupMenuEvent e)
        {
            // Gives the log calls a start time even when logging is off; when logging is on, it is
            // replaced by the value that WriteMethodStart returns.
            DateTime dateStart = DateTime.Now;
            string MethodName = "DockingPaneManager_PanePopupMenu";

            if (LogClass.LogRequired)
                dateStart = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                // The pane id is cast straight to eDocking, so an id with no matching case falls
                // to default and shows no menu.
                switch ((eDocking)e.pane.Id)
                {
                    case eDocking.pnlMainMenu:
                    case eDocking.pnlMenuDet:
                        ShowPopupMenu();
                        break;
                    case eDocking.pnlServers:
                        // Each child control field is checked for null first, so a popup request
                        // for a pane whose control is not assigned does nothing instead of
                        // throwing.
                        if (ServerControl != null)
                            ServerControl.ShowPopupMenu();
                        break;
                    case eDocking.pnlSites:
                        if (SiteControl != null)
                            SiteControl.ShowPopupMenu();
                        break;
                    case eDocking.pnlCompanies:
                        if (CompanyControl != null)
                            CompanyControl.ShowPopupMenu();
                        break;
                    case eDocking.pnlOperators:
                        if (OperatorControl != null)
                            OperatorControl.ShowPopupMenu();
                        break;
                    case eDocking.pnlGlobalVariables:
                        if (VariablesControl != null)
                            VariablesControl.ShowPopupMenu();
                        break;
                    case eDocking.pnlAnalysisObjects:
                        if (AnalysisObjectsControl != null)
                            AnalysisObjectsControl.ShowPopupMenu();
                        break;
                    case eDocking.pnlTemplates:
                        if (TemplatesControl != null)
                            TemplatesControl.ShowPopupMenu();
                        break;
                    case eDocking.pnlOlapObjects:
                        if (OLAPObjectsControl != null)
                            OLAPObjectsControl.ShowPopupMenu();
                        break;
                    case eDocking.pnlDiagnostics:
                        if (DiagnosticsControl != null)
                            DiagnosticsControl.ShowPopupMenu();
                        break;
                    case eDocking.pnlJobs:
                        if (JobsControl != null)
                            JobsControl.ShowPopupMenu();
                        break;
                    case eDocking.pnlViewer:
                        if (ViewerControl != null)
                            ViewerControl.ShowPopupMenu();
                        break;
                    // The generic pane has no fixed content, so the inner switch uses CurrentPane
                    // to find the hosted control. For example, with CurrentPane equal to pnlJobs,
                    // JobsControl.ShowPopupMenu runs. pnlMainMenu and pnlMenuDet have no case
                    // here, so they show nothing through this path.
                    case eDocking.pnlGeneric:
                        switch ((eDocking)CurrentPane)
                        {
                            case eDocking.pnlServers:
                                if (ServerControl != null)
                                    ServerControl.ShowPopupMenu();
                                break;
                            case eDocking.pnlSites:
                                if (SiteControl != null)
                                    SiteControl.ShowPopupMenu();
                                break;
                            case eDocking.pnlCompanies:
                                if (CompanyControl != null)
                                    CompanyControl.ShowPopupMenu();
                                break;
                            case eDocking.pnlOperators:
                                if (OperatorControl != null)
                                    OperatorControl.ShowPopupMenu();
                                break;
                            case eDocking.pnlGlobalVariables:
                                if (VariablesControl != null)
                                    VariablesControl.ShowPopupMenu();
                                break;
                            case eDocking.pnlAnalysisObjects:
                                if (AnalysisObjectsControl != null)
                                    AnalysisObjectsControl.ShowPopupMenu();
                                break;
                            case eDocking.pnlTemplates:
                                if (TemplatesControl != null)
                                    TemplatesControl.ShowPopupMenu();
                                break;
                            case eDocking.pnlOlapObjects:
                                if (OLAPObjectsControl != null)
                                    OLAPObjectsControl.ShowPopupMenu();
                                break;
                            case eDocking.pnlDiagnostics:
                                if (DiagnosticsControl != null)
                                    DiagnosticsControl.ShowPopupMenu();
                                break;
                            case eDocking.pnlJobs:
                                if (JobsControl != null)
                                    JobsControl.ShowPopupMenu();
                                break;
                            case eDocking.pnlViewer:
                                if (ViewerControl != null)
                                    ViewerControl.ShowPopupMenu();
                                break;
                            default:
                                break;
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception exc)
            {
                // The exception is logged against the start time and then shown to the user, so it
                // does not escape to the docking control; the finally block still writes the
                // method-end entry.
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, exc.Message, dateStart);

                MsgClass.DisplayCritical(this, exc.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, dateStart);
            }
        }

        /// <summary>
        /// Switches the application mode when a shortcut-bar item is selected. It sets the mode
        /// flags, closes the open panes, reconfigures the interface, and clears the report list. It
        /// then walks every shortcut-bar item, making visible only the panel whose id matches the
        /// new item and rebuilding that panel's tree. Finally it loads the controls for the new id.
        /// </summary>
        private void sbMain_SelectedChanged(object sender, AxXtremeShortcutBar._DShortcutBarEvents_SelectedChangedEvent e)
        {
            DateTime dateStart = DateTime.Now;
            string MethodName = "sbMain_SelectedChanged";

            if (LogClass.LogRequired)
                dateStart = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                // Switches to the wait cursor before the panes and trees are rebuilt.
                Cursor = Cursors.WaitCursor;
                int NewId = e.item.Id;
                // Both flags come from the same id, so at most one of them is true, and any other
                // shortcut id leaves both false. CommandBars_UpdateEvent and
                // ViewerBar_GetClientBordersWidth later read these flags to decide visibility and
                // layout.
                ShowingSetupMenu = NewId == (int)eShortCut.Admin;
                ShowingViewerMenu = NewId == (int)eShortCut.Analytics;

                CloseOpenPanes();
                SetupInterfaceForSelectedApp();

                // Selects the Group children of the Panel whose ShortCutId attribute equals the
                // new id; for example, NewId 3 gives
                // "//AnalyticsMenu/Panel[@ShortCutId='3']/Group". No match gives an empty list.
                // Only the admin branch below uses the result.
                XmlNodeList MenuNodes = MenuDoc.SelectNodes("//AnalyticsMenu/Panel[@ShortCutId='" + NewId + "']/Group");

                // Deletes all report records and repopulates, so the list is shown empty before
                // the new panel's data is loaded.
                repList.Records.DeleteAll();
                repList.Populate();
                int PanelId = 0;
                // Every item is visited, not just the selected one, because each non-matching
                // panel must be hidden.
                for (int i = 0; i < sbMain.ItemCount; i++)
                {
                    // If the id text does not parse, TryParse sets PanelId to 0, so that item only
                    // matches a NewId of 0.
                    int.TryParse(sbMain[i].Id.ToString(), out PanelId);
                    // Wraps the item's window handle as a WinForms control and casts it to Panel.
                    // Control.FromHandle returns null when no managed control owns the handle, and
                    // in that case the Visible assignment below throws and is caught by the
                    // handler.
                    Panel PanelNode = (Panel)Control.FromHandle((IntPtr)sbMain[i].hWnd);
                    if (PanelId == NewId)
                    {
                        if (LogClass.LogRequired)
                            LogClass.WriteMethodMessage(ClassName, MethodName,
                                string.Format("Adding menu for panel '{0}'.", sbMain[i].Caption));

                        // The section caption is built from the item caption plus the translated
                        // word. For example, an item caption of "Reports" with a translation of
                        // "Menu" gives "Reports Menu".
                        sctMainMenu.Caption = sbMain[i].Caption + " " + Helper.Translate("Menu");
                        // The panel's first child control is taken as the tree. The trvShortCut
                        // field then points at the tree of the selected panel, and it is cleared
                        // before being refilled.
                        trvShortCut = (TreeView)PanelNode.Controls[0];
                        trvShortCut.Nodes.Clear();

                        // load main tree with data based on the selected panel
                        if (ShowingViewerMenu)
                        {
                            // In viewer mode the tree is filled from data, in this order: sites,
                            // OLAP databases, global variables, then the selected site. MenuNodes
                            // is not used in this branch.
                            LoadUserSites();
                            LoadAnalyticsOlapDatabases();
                            LoadGlobalVariables();
                            LoadSelectedSite();
                        }
                        else
                            LoadSetupAdminMenuItems(MenuNodes);

                        // Only the panel whose id matches becomes visible. If no item matches
                        // NewId, every panel ends up hidden.
                        PanelNode.Visible = true;
                    }
                    else
                        PanelNode.Visible = false;
                }
                // Runs after the loop, so the selected panel and its tree are already in place
                // when the controls for the new id are loaded.
                LoadVisibleControls(NewId);
            }
            catch (Exception exc)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, exc.Message, dateStart);

                MsgClass.DisplayCritical(this, exc.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, dateStart);
            }
        }
        #endregion

        #region common command bar methods
        /// <summary>
        /// Runs the command of the clicked main command-bar control, chosen by the control id. Only
        /// exceptions are logged here, not the method start or end. Ids with no case fall to
        /// default and do nothing.
        /// </summary>
        private void CommandBars_Execute(object sender, AxXtremeCommandBars._DCommandBarsEvents_ExecuteEvent e)
        {
            DateTime dateStart = DateTime.Now;
            string MethodName = "CommandBars_Execute";

            try
            {
                switch ((Commandbar.eEvent)e.control.Id)
                {
                    case Commandbar.eEvent.AddNewBook:
                        AddNewBook();
                        break;
                    case Commandbar.eEvent.EditBook:
                        EditBook();
                        break;
                    case Commandbar.eEvent.PrintPreview:
                        PrintCurrent(true);
                        break;
                    case Commandbar.eEvent.PrintCurrent:
                        PrintCurrent(false);
                        break;
                    case Commandbar.eEvent.ExitApp:
                        Close();
                        break;
                    case Commandbar.eEvent.ViewTemplates:
                        // Passes the control's Checked state as it stands when the command runs.
                        // The state is not flipped here, unlike the Tools toggles below; the
                        // Update handler sets it from CurrentUser.ShowTemplates.
                        ToggleViewTemplates(e.control.Checked);
                        break;
                    case Commandbar.eEvent.ViewBooks:
                        ToggleViewBooks(e.control.Checked);
                        break;
                    case Commandbar.eEvent.ViewCubes:
                        ToggleViewCubes(e.control.Checked);
                        break;
                    case Commandbar.eEvent.ShowViewerPane:
                        // ShowViewerPane and WindowShowConfigurationPane both call
                        // ShowChildPane(PANE_SUMMARY). ShowAdminPane and WindowShowMenuPane both
                        // call ShowChildPane(PANE_MENU).
                        ShowChildPane(PANE_SUMMARY);
                        break;
                    case Commandbar.eEvent.ShowAdminPane:
                        ShowChildPane(PANE_MENU);
                        break;
                    case Commandbar.eEvent.ShowMasterDB:
                        ShowMasterDBControl();
                        break;
                    case Commandbar.eEvent.ExportPPoint:
                        ExportCurrent(eExportType.PowerPoint);
                        break;
                    case Commandbar.eEvent.ExportWord:
                        ExportCurrent(eExportType.Word);
                        break;
                    case Commandbar.eEvent.ViewSite:
                        LoadSelectedSite();
                        break;
                    case Commandbar.eEvent.ApplicationHelp:
                        Helper.ShowHelp(this);
                        break;
                    case Commandbar.eEvent.AppAbout:
                        // The About form is shown modally, with the main form as its owner.
                        FormAbout AboutForm = new FormAbout();
                        AboutForm.ShowDialog(this);
                        break;
                    case Commandbar.eEvent.ToolsLogging:
                        // The toggle pattern flips the checkmark first and then stores the new
                        // value. For example, clicking an unchecked item checks it and sets
                        // LogRequired to true, so later method calls start writing log entries.
                        e.control.Checked = !e.control.Checked;
                        LogClass.LogRequired = e.control.Checked;
                        break;
                    case Commandbar.eEvent.ToolsServerLogging:
                        e.control.Checked = !e.control.Checked;
                        Helper.ServerLogRequired = e.control.Checked;
                        // Server logging is both remembered in Helper and pushed to the server
                        // tasks, so the stored flag and the server state change together.
                        ServerUtilityTasks.EnableLogging(Helper.ServerLogRequired);
                        break;
                    case Commandbar.eEvent.ToolsProfiling:
                        e.control.Checked = !e.control.Checked;
                        // Profiling state is stored only in Helper.SaveBuildAndBOInfo; nothing
                        // else is notified here.
                        Helper.SaveBuildAndBOInfo = e.control.Checked;
                        break;
                    case Commandbar.eEvent.ToolsSaveSQLScripts:
                        e.control.Checked = !e.control.Checked;
                        Helper.SaveSqlScripts = e.control.Checked;
                        // The new SQL-script setting is stored in Helper and also passed on to the
                        // server tasks.
                        ServerUtilityTasks.SaveSqlScripts(Helper.SaveSqlScripts);
                        break;
                    case Commandbar.eEvent.ToolsOptions:
                        ChangeOptions();
                        break;
                    case Commandbar.eEvent.ExecuteBook:
                        // Execution needs a viewer control, but the work is done by the form's
                        // SetupExecute, not by a method on ViewerControl.
                        if (ViewerControl != null)
                            SetupExecute();
                        break;
                    case Commandbar.eEvent.ViewAutoExecute:
                        e.control.Checked = !e.control.Checked;
                        // The auto-execute choice is stored on CurrentUser, and
                        // CommandBars_UpdateEvent reads it back to set the checkmark.
                        CurrentUser.AutoExecute = e.control.Checked;
                        break;
                    case Commandbar.eEvent.SynchronizeSettings:
                        if (ViewerControl != null)
                            ViewerControl.Synchronize();
                        break;
                    case Commandbar.eEvent.ViewAutoSynchronize:
                        e.control.Checked = !e.control.Checked;
                        CurrentUser.AutoSynchronize = e.control.Checked;
                        break;
                    case Commandbar.eEvent.WindowResetAllWindows:
                        // Restores the stored default docking layout in one call, replacing any
                        // pane arrangement the user has made.
                        DockingPaneManager.SetLayout(DefaultPaneLayout);
                        break;
                    case Commandbar.eEvent.WindowRefreshWindows:
                        ShowAllPanes();
                        break;
                    case Commandbar.eEvent.WindowShowMenuPane:
                        ShowChildPane(PANE_MENU);
                        break;
                    case Commandbar.eEvent.WindowShowConfigurationPane:
                        ShowChildPane(PANE_SUMMARY);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception exc)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, exc.Message, dateStart);

                MsgClass.DisplayCritical(this, exc.Message);
            }
        }

        /// <summary>
        /// Called by the command bars to refresh each control's state before it is shown. Enabled,
        /// Checked and Visible are derived from the mode flags, the current selection, which Office
        /// applications are installed, and CurrentUser permissions. Most cases also call
        /// SetViewerMenuState after setting the control.
        /// </summary>
        private void CommandBars_UpdateEvent(object sender, AxXtremeCommandBars._DCommandBarsEvents_UpdateEvent e)
        {
            DateTime dateStart = DateTime.Now;
            string MethodName = "CommandBars_UpdateEvent";

            try
            {
                XtremeDockingPane.Pane ConfigurationPane;

                switch ((Commandbar.eEvent)e.control.Id)
                {
                    case Commandbar.eEvent.WindowShowMenuPane:
                        // The pane lookup is assigned inside the condition; if the pane is not
                        // found, the control's state is left untouched. When the pane is found,
                        // the command is enabled only while the pane is closed, and it is checked
                        // when it is disabled. For example, an open menu pane gives Enabled false
                        // and Checked true.
                        if ((ConfigurationPane = DockingPaneManager.FindPane((int)eDocking.pnlMainMenu)) != null)
                        {
                            e.control.Enabled = ConfigurationPane.Closed;
                            e.control.Checked = !e.control.Enabled;
                        }
                        break;
                    case Commandbar.eEvent.WindowShowConfigurationPane:
                        if ((ConfigurationPane = DockingPaneManager.FindPane((int)eDocking.pnlMenuDet)) != null)
                        {
                            e.control.Enabled = ConfigurationPane.Closed;
                            e.control.Checked = !e.control.Enabled;
                        }
                        break;
                    case Commandbar.eEvent.ShowAdminPane:
                        if ((ConfigurationPane = DockingPaneManager.FindPane((int)eDocking.pnlMainMenu)) != null)
                            e.control.Enabled = ConfigurationPane.Closed;
                        break;
                    case Commandbar.eEvent.ShowViewerPane:
                        // In viewer mode this command is always disabled. Otherwise it is enabled
                        // only while the menu detail pane is closed, and it is left unchanged if
                        // that pane cannot be found.
                        if (ShowingViewerMenu)
                            e.control.Enabled = false;
                        else if ((ConfigurationPane = DockingPaneManager.FindPane((int)eDocking.pnlMenuDet)) != null)
                            e.control.Enabled = ConfigurationPane.Closed;
                        break;
                    case Commandbar.eEvent.ShowMasterDB:
                        // The master database command only appears in admin mode.
                        e.control.Visible = ShowingSetupMenu;
                        break;
                    case Commandbar.eEvent.ViewSite:
                        e.control.Visible = ShowingViewerMenu;
                        SetViewerMenuState();
                        break;
                    case Commandbar.eEvent.ViewTemplates:
                        e.control.Enabled = ValidSiteSelected && CurrentUser.AllowViewTemplates;
                        // The checkmark reflects the user's preference only while the command is
                        // enabled. For example, with AllowViewTemplates false, the control is
                        // disabled and unchecked whatever ShowTemplates holds.
                        e.control.Checked = e.control.Enabled ? CurrentUser.ShowTemplates : false;
                        SetViewerMenuState();
                        break;
                    case Commandbar.eEvent.ViewBooks:
                        e.control.Enabled = ValidSiteSelected && CurrentUser.AllowViewBooks;
                        e.control.Checked = e.control.Enabled ? CurrentUser.ShowBooks : false;
                        SetViewerMenuState();
                        break;
                    case Commandbar.eEvent.ViewCubes:
                        e.control.Enabled = ValidSiteSelected && CurrentUser.AllowViewCubes;
                        e.control.Checked = e.control.Enabled ? CurrentUser.ShowCubes : false;
                        SetViewerMenuState();
                        break;
                    case Commandbar.eEvent.PrintPreview:
                        // Printing needs a detail-level selection and Excel to be enabled, and it
                        // is only shown in viewer mode with a valid site. Enabled and Visible are
                        // set independently of each other.
                        e.control.Enabled = DetailLevelSelected && ExcelInstalled;
                        e.control.Visible = ValidSiteSelected && ShowingViewerMenu;
                        SetViewerMenuState();
                        break;
                    case Commandbar.eEvent.PrintCurrent:
                        e.control.Enabled = DetailLevelSelected && ExcelInstalled;
                        e.control.Visible = ValidSiteSelected && ShowingViewerMenu;
                        SetViewerMenuState();
                        break;
                    case Commandbar.eEvent.ViewAutoExecute:
                        e.control.Checked = CurrentUser.AutoExecute;
                        SetViewerMenuState();
                        break;
                    case Commandbar.eEvent.ViewAutoSynchronize:
                        e.control.Checked = CurrentUser.AutoSynchronize;
                        SetViewerMenuState();
                        break;
                    case Commandbar.eEvent.AddNewBook:
                        // Creating a book needs a valid site and the user's create permission. The
                        // command is hidden outside viewer mode, whether or not it is enabled.
                        e.control.Enabled = ValidSiteSelected && CurrentUser.AllowCreateBooks;
                        e.control.Visible = ShowingViewerMenu;
                        SetViewerMenuState();
                        break;
                    case Commandbar.eEvent.EditBook:
                        // Editing also needs a selected book and a tree level above 0, so
                        // selecting a top-level node disables it.
                        e.control.Enabled = (ValidSiteSelected && CurrentUser.AllowMaintainBooks &&
                            BookSelected && TreeLevel > 0);
                        e.control.Visible = ShowingViewerMenu;
                        SetViewerMenuState();
                        break;
                    case Commandbar.eEvent.ExportPPoint:
                        // Each export is enabled only when its target application is installed,
                        // besides a valid site and a detail-level selection.
                        e.control.Enabled = ValidSiteSelected && DetailLevelSelected && PowerPointInstalled;
                        SetViewerMenuState();
                        break;
                    case Commandbar.eEvent.ExportWord:
                        e.control.Enabled = ValidSiteSelected && DetailLevelSelected && WordInstalled;
                        SetViewerMenuState();
                        break;
                    case Commandbar.eEvent.ExecuteBook:
                        // Execute and Synchronize depend only on a detail-level selection; their
                        // Execute cases additionally require ViewerControl to be set.
                        e.control.Enabled = DetailLevelSelected;
                        SetViewerMenuState();
                        break;
                    case Commandbar.eEvent.SynchronizeSettings:
                        e.control.Enabled = DetailLevelSelected;
                        SetViewerMenuState();
                        break;
                    case Commandbar.eEvent.PrintExecutionResult:
                        // The print-result command is shown only when all three conditions hold,
                        // and its Enabled state is not changed here.
                        e.control.Visible = ValidSiteSelected && ShowingViewerMenu && DetailLevelSelected;
                        SetViewerMenuState();
                        break;
                    default:
                        break;
                }
            }
            catch (Exception exc)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, exc.Message, dateStart);

                MsgClass.DisplayCritical(this, exc.Message);
            }
        }
        #endregion

        #region viewer commandbar methods
        /// <summary>
        /// Runs the book-tree commands from the viewer command bar. Several ids are shared with the
        /// main bar and reach the same methods. ViewerEditBook maps to the same EditBook call as
        /// the main bar's EditBook.
        /// </summary>
        private void ViewerBar_Execute(object sender, AxXtremeCommandBars._DCommandBarsEvents_ExecuteEvent e)
        {
            DateTime dateStart = DateTime.Now;
            string MethodName = "ViewerBar_Execute";

            if (LogClass.LogRequired)
                dateStart = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                switch ((Commandbar.eEvent)e.control.Id)
                {
                    case Commandbar.eEvent.AddNewBook:
                        AddNewBook();
                        break;
                    case Commandbar.eEvent.ViewerEditBook:
                        EditBook();
                        break;
                    case Commandbar.eEvent.RemoveBook:
                        DeleteBookItem();
                        break;
                    case Commandbar.eEvent.ViewReloadViewer:
                        // Reloads the viewer menu tree in place.
                        ReloadViewerMenu();
                        break;
                    case Commandbar.eEvent.ViewTemplates:
                        ToggleViewTemplates(e.control.Checked);
                        break;
                    case Commandbar.eEvent.ViewBooks:
                        ToggleViewBooks(e.control.Checked);
                        break;
                    case Commandbar.eEvent.ViewCubes:
                        ToggleViewCubes(e.control.Checked);
                        break;
                    case Commandbar.eEvent.ViewerAddCategory:
                        // Category and view additions act on the current tree selection;
                        // ViewerBar_UpdateEvent only enables them at tree levels 1 and 2
                        // respectively.
                        AddCategory();
                        break;
                    case Commandbar.eEvent.ViewerAddView:
                        AddView();
                        break;
                    case Commandbar.eEvent.ViewerBookRename:
                        RenameBook();
                        break;
                    case Commandbar.eEvent.ExportPPoint:
                        ExportCurrent(eExportType.PowerPoint);
                        break;
                    case Commandbar.eEvent.ExportWord:
                        ExportCurrent(eExportType.Word);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception exc)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, exc.Message, dateStart);

                MsgClass.DisplayCritical(this, exc.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, dateStart);
            }
        }

        /// <summary>
        /// Refreshes the viewer-bar controls using the book tree position held in TreeLevel.
        /// Add-category is enabled only at level 1 and add-view only at level 2. Edit, remove and
        /// rename need a level above 0, and the exports need the level to equal BookViewerLevel.
        /// For example, at TreeLevel 2 add-view is enabled and add-category is disabled.
        /// </summary>
        private void ViewerBar_UpdateEvent(object sender, AxXtremeCommandBars._DCommandBarsEvents_UpdateEvent e)
        {
            DateTime dateStart = DateTime.Now;
            string MethodName = "ViewerBar_UpdateEvent";

            try
            {
                switch ((Commandbar.eEvent)e.control.Id)
                {
                    case Commandbar.eEvent.AddNewBook:
                        e.control.Enabled = ValidSiteSelected && CurrentUser.AllowCreateBooks;
                        break;
                    case Commandbar.eEvent.ViewerEditBook:
                        e.control.Enabled = (ValidSiteSelected && CurrentUser.AllowMaintainBooks &&
                            BookSelected && TreeLevel > 0);
                        break;
                    case Commandbar.eEvent.RemoveBook:
                        // Removing a book also needs the user's delete permission, which is
                        // separate from the maintain permission used for editing.
                        e.control.Enabled = (ValidSiteSelected && BookSelected &&
                            CurrentUser.AllowDeleteBooks && TreeLevel > 0);
                        break;
                    case Commandbar.eEvent.ViewTemplates:
                        e.control.Enabled = ValidSiteSelected && CurrentUser.AllowViewTemplates;
                        e.control.Checked = e.control.Enabled ? CurrentUser.ShowTemplates : false;
                        break;
                    case Commandbar.eEvent.ViewBooks:
                        e.control.Enabled = ValidSiteSelected && CurrentUser.AllowViewBooks;
                        e.control.Checked = e.control.Enabled ? CurrentUser.ShowBooks : false;
                        break;
                    case Commandbar.eEvent.ViewCubes:
                        e.control.Enabled = ValidSiteSelected && CurrentUser.AllowViewCubes;
                        e.control.Checked = e.control.Enabled ? CurrentUser.ShowCubes : false;
                        break;
                    case Commandbar.eEvent.ViewerAddCategory:
                        e.control.Enabled = ValidSiteSelected && BookSelected && TreeLevel == 1;
                        break;
                    case Commandbar.eEvent.ViewerAddView:
                        e.control.Enabled = ValidSiteSelected && BookSelected && TreeLevel == 2;
                        break;
                    case Commandbar.eEvent.ViewerBookRename:
                        e.control.Enabled = ValidSiteSelected && BookSelected && TreeLevel > 0;
                        break;
                    case Commandbar.eEvent.ExportPPoint:
                        // This rule differs from the main bar's export rule: it needs a selected
                        // book at BookViewerLevel rather than a detail-level selection and an
                        // installed application.
                        e.control.Enabled = ValidSiteSelected && BookSelected && TreeLevel == BookViewerLevel;
                        break;
                    case Commandbar.eEvent.ExportWord:
                        e.control.Enabled = ValidSiteSelected && BookSelected && TreeLevel == BookViewerLevel;
                        break;
                    default:
                        break;
                }
                // Runs once after the switch for every control id, including ids that fall to
                // default.
                SetViewerMenuState();
            }
            catch (Exception exc)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, exc.Message, dateStart);

                MsgClass.DisplayCritical(this, exc.Message);
            }
        }

        /// <summary>
        /// Sizes the shortcut bar whenever the viewer bar asks for its client borders. In viewer
        /// mode the shortcut bar fills the viewer bar's client rectangle below the bar itself.
        /// Otherwise the menu detail panel fills pnlMenu below the main menu section, and the
        /// shortcut bar takes the detail panel's full size.
        /// </summary>
        private void ViewerBar_GetClientBordersWidth(object sender, AxXtremeCommandBars._DCommandBarsEvents_GetClientBordersWidthEvent e)
        {
            DateTime dateStart = DateTime.Now;
            string MethodName = "ViewerBar_GetClientBordersWidth";

            try
            {
                // adjust the size of the shortcut bar
                if (ShowingViewerMenu)
                {
                    int Left, Right, Top, Bottom;
                    ViewerBar.GetClientRect(out Left, out Top, out Right, out Bottom);
                    sbMain.Left = Left;
                    sbMain.Top = Top + ViewerBar.Height;
                    // Top is shifted and Height reduced by the bar's height, so the shortcut bar
                    // sits just below the bar. For example, a client rectangle of left 0, top 0,
                    // right 200 and bottom 500 with a bar height of 30 places it at (0, 30) with
                    // size 200 by 470.
                    sbMain.Width = Right - Left;
                    sbMain.Height = Bottom - Top - ViewerBar.Height;
                }
                else
                {
                    pnlMenuDet.Left = 0;
                    pnlMenuDet.Top = sctMainMenu.Bottom;
                    pnlMenuDet.Width = pnlMenu.Width;
                    // The detail panel starts where the main menu section ends. For example, a
                    // pnlMenu height of 600 and a sctMainMenu.Bottom of 40 give a top of 40 and a
                    // height of 560.
                    pnlMenuDet.Height = pnlMenu.Height - sctMainMenu.Bottom;

                    sbMain.Left = 0;
                    // The shortcut bar is placed at 0,0 with the detail panel's width and height,
                    // so it matches that panel's size exactly.
                    sbMain.Top = 0;
                    sbMain.Width = pnlMenuDet.Width;
                    sbMain.Height = pnlMenuDet.Height;
                }
            }
            catch (Exception exc)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, exc.Message, dateStart);

                MsgClass.DisplayCritical(this, exc.Message);
            }
        }
        #endregion

        #region setup application
        /// <summary>
        /// Restores the remembered viewer node when the shortcut tree has lost its selection. It
        /// first fetches the current tree control again, because trvShortCut can point at a
        /// different panel's tree after a shortcut change.
        /// </summary>
        internal void CheckViewerNode()
        {
            DateTime dateStart = DateTime.Now;
            string MethodName = "CheckViewerNode";

            if (LogClass.LogRequired)
                dateStart = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                trvShortCut = GetTreeviewControl();
                // Nothing happens if the tree already has a selection or no viewer node has been
                // remembered.
                if (trvShortCut.SelectedNode == null && SelectedViewerNode != null)
                {
                    // The flag is raised just before SelectedNode is assigned, so it is already
                    // true when the tree reacts to this selection change. This method does not
                    // clear it.
                    IgnoreTreeSelect = true;
                    trvShortCut.SelectedNode = SelectedViewerNode;
                }
            }
            catch (Exception exc)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, exc.Message, dateStart);

                // Rethrown after logging, so the caller decides how the error reaches the user.
                throw exc;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, dateStart);
            }
        }

        /// <summary>
        /// Adds a pane with the given id to the status bar, sets its text, group break and
        /// alignment, and returns it for further setup. Leaving Alignment out passes the default
        /// enum value. When logging is on, the parameters are logged with Alignment as text.
        /// </summary>
        private XtremeCommandBars.StatusBarPane AddStatusPane(int PaneId, string Text, bool BeginGroup = false, XtremeCommandBars.XTPTextAlignment Alignment = default)
        {
            DateTime dateStart = DateTime.Now;
            string MethodName = "AddStatusPane";

            if (LogClass.LogRequired)
                dateStart = LogClass.WriteMethodStart(ClassName, MethodName, new object[] { PaneId, Text, 
                    BeginGroup, Alignment.ToString() });

            try
            {
                XtremeCommandBars.StatusBarPane Pane = _StatusBar.AddPane(PaneId);
                Pane.Text = Text;
                Pane.BeginGroup = BeginGroup;
                Pane.Alignment = Alignment;
                return Pane;
            }
            catch (Exception exc)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, exc.Message, dateStart);

                throw exc;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, dateStart);
            }
        }
        #endregion

        #region menu actions
        /// <summary>
        /// Shows the options dialog modally and then applies the visual options to the form.
        /// Depending on what changed, it either closes the open panes or asks every existing child
        /// control to reapply its own visual options.
        /// </summary>
        private void ChangeOptions()
        {
            DateTime dateStart = DateTime.Now;
            string MethodName = "ChangeOptions";

            if (LogClass.LogRequired)
                dateStart = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                FormOptions FO = new FormOptions();
                FO.ShowDialog(this);

                // Runs whatever result the dialog returns, so the form's visual options are
                // reapplied even when nothing was changed.
                SetVisualOptions();
                // The panes are closed only when the separate-panes setting changed and the action
                // is ActionType.All. In every other case, each non-null child control refreshes
                // its visual options in place instead.
                if (Helper.SeperatePanesChanged && Helper.Action == ActionType.All)
                    CloseOpenPanes();
                else
                {
                    if (ServerControl != null)
                        ServerControl.SetVisualOptions();
                    if (SiteControl != null)
                        SiteControl.SetVisualOptions();
                    if (CompanyControl != null)
                        CompanyControl.SetVisualOptions();
                    if (OperatorControl != null)
                        OperatorControl.SetVisualOptions();
                    if (VariablesControl != null)
                        VariablesControl.SetVisualOptions();
                    if (AnalysisObjectsControl != null)
                        AnalysisObjectsControl.SetVisualOptions();
                    if (TemplatesControl != null)
                        TemplatesControl.SetVisualOptions();
                    if (OLAPObjectsControl != null)
                        OLAPObjectsControl.SetVisualOptions();
                    if (DiagnosticsControl != null)
                        DiagnosticsControl.SetVisualOptions();
                    if (JobsControl != null)
                        JobsControl.SetVisualOptions();
                    if (ViewerControl != null)
                        ViewerControl.SetVisualOptions();
                }
            }
            catch (Exception exc)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, exc.Message, dateStart);

                // Rethrown after logging. When ChangeOptions is reached from CommandBars_Execute,
                // that handler's catch block logs the exception again and displays it.
                throw exc;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, dateStart);
            }
        }
        #endregion
    }
}
