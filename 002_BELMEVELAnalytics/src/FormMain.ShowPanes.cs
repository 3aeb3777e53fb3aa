/*
 * Sets up the look of the main form's docking, shortcut and command-bar components, shows child
 * panes, and switches the main work area between the setup and admin controls. Each setup or admin
 * Show method creates its control once and reuses it. It saves the outgoing pane through
 * CheckSaveCurrentPane, sets CurrentPane, creates the pane, reloads the control's data, sets its
 * shown flag and saves the pane settings. When CurrentUser.SeperatePanes is false, all these
 * controls share the tab container pane, which is pointed at one control's window at a time. Every
 * method uses the same pattern of start, exception and end log entries, gated by LogRequired or
 * ServerLogRequired, and rethrows on failure.
 */
#region usings

using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using BELMEVEL.Analytics.Classes;
using BELMEVEL.Analytics.Interfaces;
using AdminTasks = BELMEVEL.Analytics.AdminTasks;

#endregion

namespace BELMEVEL.Analytics
{
    public partial class FormMain
    {
        #region Minor Methods

        #region SetVisualStyles

        /// <summary>
        /// Applies the user's visual preferences to the form's components: the resource images,
        /// splitter size, themes, tab appearance and caption layout.
        /// </summary>
        private void SetVisualOptions()
        {
            // Gives the variable a value so it is definitely assigned; when logging is on it is
            // replaced by the time WriteMethodStart returns, and the exception and end entries
            // receive that value.
            var startTime = DateTime.Now;
            const string methodName = "SetVisualOptions";

            if (LogClass.LogRequired)
                startTime = LogClass.WriteMethodStart(ClassName, methodName);

            try
            {
                // The four components load the same user-chosen resource file and colour ini, so
                // their imagery matches.
                myDockingPane.ResourceImages.LoadFromFile(CurrentUser.OfficeDll, CurrentUser.ColorIni);
                myShortCut.ResourceImages.LoadFromFile(CurrentUser.OfficeDll, CurrentUser.ColorIni);
                myCommandBar.ResourceImages.LoadFromFile(CurrentUser.OfficeDll, CurrentUser.ColorIni);
                myReportControl.ResourceImages.LoadFromFile(CurrentUser.OfficeDll, CurrentUser.ColorIni);

                //*** ALTERNATIVE PANE STYLES ***
                switch (CurrentUser.SplitterSize)
                {
                    // A SplitterSize setting of 1 maps to 8 and 2 maps to 12; any other value
                    // leaves the paint manager's current splitter size unchanged.
                    case 1:
                        DockingPaneManager.PaintManager.SplitterSize = 8;
                        break;
                    case 2:
                        DockingPaneManager.PaintManager.SplitterSize = 12;
                        break;
                }

                //*** SET STYLE ***
                sbMain.VisualTheme = Codejock.ShortcutBarStyle();
                // The shortcut bars take their theme from the Codejock helper, and the command
                // bars and docking manager below do the same, so changing the helper restyles
                // every component together.
                sctMainMenu.VisualTheme = Codejock.ShortcutBarStyle();
                CommandBars.VisualTheme = Codejock.CommandBarStyle();
                ViewerBar.VisualTheme = Codejock.CommandBarStyle();
                repList.PaintManager.ColumnStyle = Codejock.ColumnStyle();
                DockingPaneManager.PaintManager.SplitterStyle = Codejock.SplitterStyle();
                DockingPaneManager.TabPaintManager.Appearance = Codejock.TabStyle();
                DockingPaneManager.VisualTheme = Codejock.PaneStyle();
                // These tab and caption options are fixed values, not user settings: bold selected
                // tab, tabs at the bottom, a caption margin of 7 and captions shown.
                DockingPaneManager.TabPaintManager.BoldSelected = true;
                DockingPaneManager.TabPaintManager.Position = XtremeDockingPane.XTPTabPosition.xtpTabPositionBottom;
                DockingPaneManager.PaintManager.CaptionMargin = 7;
                DockingPaneManager.PaintManager.ShowCaption = true;
                // The layout is recalculated before the redraw so the new splitter size, caption
                // margin and tab position are applied to the panes already docked.
                DockingPaneManager.RecalcLayout();
                DockingPaneManager.RedrawPanes();
            }
            catch (Exception ex)
            {
                // The message is logged and the exception is rethrown with a bare throw, which
                // keeps its stack trace; the finally block still writes the end entry, so a
                // failure produces both entries.
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, methodName, ex.Message, startTime);
                throw;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, methodName, startTime);
            }
        }

        #endregion

        #region ShowAllPanes

        /// <summary>
        /// Makes the menu pane and the summary pane visible, for example after a layout reset.
        /// </summary>
        private void ShowAllPanes()
        {
            // These pane helpers gate their logging on ServerLogRequired rather than LogRequired.
            var startTime = System.DateTime.Now;
            const string methodName = "ShowAllPanes";

            if (LogClass.ServerLogRequired)
                startTime = LogClass.WriteMethodStart(ClassName, methodName);

            try
            {
                // The menu pane is shown before the summary pane; each ShowChildPane call redraws
                // and refreshes, so the manager repaints once per pane.
                ShowChildPane(PANE_MENU);
                ShowChildPane(PANE_SUMMARY);
            }
            catch (Exception ex)
            {
                if (LogClass.ServerLogRequired) LogClass.WriteMethodException(ClassName, methodName, ex.Message, startTime);
                throw;
            }
            finally
            {
                if (LogClass.ServerLogRequired) LogClass.WriteMethodEnd(ClassName, methodName, startTime);
            }
        }

        #endregion

        #region ShowChildPane

        /// <summary>
        /// Shows one docking pane by its id and forces an immediate repaint of the panes.
        /// </summary>
        private void ShowChildPane(int PaneId)
        {
            var startTime = System.DateTime.Now;
            const string methodName = "ShowChildPane";

            if (LogClass.ServerLogRequired)
                startTime = LogClass.WriteMethodStart(ClassName, methodName, PaneId);

            try
            {
                // ShowPane only makes the pane visible; RedrawPanes and Refresh then repaint it at
                // once instead of waiting for the next paint cycle.
                DockingPaneManager.ShowPane(PaneId);
                DockingPaneManager.RedrawPanes();
                DockingPaneManager.Refresh();
            }
            catch (Exception ex)
            {
                if (LogClass.ServerLogRequired) LogClass.WriteMethodException(ClassName, methodName, ex.Message, startTime);
                throw;
            }
            finally
            {
                if (LogClass.ServerLogRequired) LogClass.WriteMethodEnd(ClassName, methodName, startTime);
            }
        }

        #endregion

        #region ShowMasterDBControl

        /// <summary>
        /// Opens the master database settings dialog modally; during initial setup it warns first,
        /// and a cancel closes the main form.
        /// </summary>
        private void ShowMasterDBControl()
        {
            var startTime = System.DateTime.Now;
            const string methodName = "ShowMasterDBControl";

            if (LogClass.LogRequired)
                startTime = LogClass.WriteMethodStart(ClassName, methodName);

            try
            {
                // A wait cursor is shown while the dialog is prepared; the finally block restores
                // the default cursor even if the dialog throws or the form is closed.
                Cursor = Cursors.WaitCursor;

                // Messages appear only during initial setup: warning item 8 when master settings
                // were found, and critical item 7 when none were.
                if (Helper.ShowInitialDBSetup)
                {
                    if (Helper.MasterDBSettingsFound)
                        MsgClass.DisplayWarning(this, MsgClass.Item(8));
                    else
                        MsgClass.DisplayCritical(this, MsgClass.Item(7));
                }

                // The using statement wraps the following if, so the dialog is disposed after its
                // result is checked. Cancel outside initial setup simply returns.
                using (FormMasterDBSettings settings = new FormMasterDBSettings())
                if (settings.ShowDialog(this) == DialogResult.Cancel && Helper.ShowInitialDBSetup)
                {
                    // The cancel flag is set before Close, so it is already true while the form
                    // closes.
                    Helper.MasterDBSetupCanceled = true;
                    Close();
                }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, methodName, ex.Message, startTime);
                throw;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, methodName, startTime);
                // The cursor is reset here rather than at the end of the try, so it is also
                // restored after an exception.
                Cursor = Cursors.Default;
            }
        }

        #endregion

        #region ShowPopupMenu

        /// <summary>
        /// Shows the right-click pane menu at the mouse position and builds it on the first call.
        /// </summary>
        private void ShowPopupMenu()
        {
            var startTime = System.DateTime.Now;
            const string methodName = "ShowPopupMenu";

            // Like the other pane helpers, this logs only when ServerLogRequired is set.
            if (LogClass.ServerLogRequired)
                startTime = LogClass.WriteMethodStart(ClassName, methodName);

            try
            {
                // add the popup menu, if required
                if (PanePopup == null)
                {
                    // The popup is created only while PanePopup is null and is then cached, so
                    // later calls reuse the same command bar without adding duplicate buttons.
                    PanePopup = CommandBars.Add("PanePopup", XtremeCommandBars.XTPBarPosition.xtpBarPopup);

                    var cbc = PanePopup.Controls;
                    // The top item is a popup control labelled View Panes; cbc is then switched to
                    // that item's own controls, so the following buttons become its submenu.
                    var cb = Codejock.AddButton(cbc, XtremeCommandBars.XTPControlType.xtpControlPopup, 0, "View Panes", true);
                    cbc = cb.CommandBar.Controls;
                    Codejock.AddButton(cbc, XtremeCommandBars.XTPControlType.xtpControlButton, POPUP_RESET_PANE_LAYOUT, "&Reset Layout", true);
                    Codejock.AddButton(cbc, XtremeCommandBars.XTPControlType.xtpControlButton, POPUP_SHOW_ALL, "&Show All", true);
                    // The CTRL+TAB hint is added as a button and disabled, so it shows as an entry
                    // that cannot be clicked.
                    var cb2 = Codejock.AddButton(cbc, XtremeCommandBars.XTPControlType.xtpControlButton, POPUP_CTRL_TAB, "Press CTRL+TAB to select a pane", true);
                    cb2.Enabled = false;
                    Codejock.AddButton(cbc, XtremeCommandBars.XTPControlType.xtpControlButton, POPUP_MAIN, "&Main Menu", true);
                    Codejock.AddButton(cbc, XtremeCommandBars.XTPControlType.xtpControlButton, POPUP_SUMMARY, "&Summary Pane", true);
                }
                // Control.MousePosition is in screen coordinates, so the menu opens where the
                // pointer is; TPM_RIGHTBUTTON lets it track the right mouse button.
                PanePopup.ShowPopup(XtremeCommandBars.XTPTrackPopupFlags.TPM_RIGHTBUTTON, Control.MousePosition.X, Control.MousePosition.Y);
            }
            catch (Exception ex)
            {
                if (LogClass.ServerLogRequired) LogClass.WriteMethodException(ClassName, methodName, ex.Message, startTime);
                throw;
            }
            finally
            {
                if (LogClass.ServerLogRequired) LogClass.WriteMethodEnd(ClassName, methodName, startTime);
            }
        }

        #endregion

        #region TestShowSummary

        /// <summary>
        /// Decides whether the summary view applies to the given tree node, and refreshes
        /// trvShortCut as a side effect.
        /// </summary>
        private bool TestShowSummary(TreeNode SelectedNode)
        {
            var startTime = System.DateTime.Now;
            const string methodName = "TestShowSummary";

            if (LogClass.ServerLogRequired)
                startTime = LogClass.WriteMethodStart(ClassName, methodName);

            try
            {
                // trvShortCut is reassigned from GetTreeviewControl on every call, before the test
                // is made.
                trvShortCut = GetTreeviewControl();
                // True only when the viewer menu is not showing and the node is at root level. For
                // example, a root node with Level 0 gives true, and a child with Level 1 gives
                // false. A null node throws, and the exception is logged and rethrown.
                return !ShowingViewerMenu && SelectedNode.Level < 1;
            }
            catch (Exception ex)
            {
                if (LogClass.ServerLogRequired) LogClass.WriteMethodException(ClassName, methodName, ex.Message, startTime);
                throw;
            }
            finally
            {
                if (LogClass.ServerLogRequired) LogClass.WriteMethodEnd(ClassName, methodName, startTime);
            }
        }

        #endregion

        #region TranslateForm

        /// <summary>
        /// Replaces the form's fixed texts with translations and stores translated strings in
        /// fields for later use.
        /// </summary>
        private void TranslateForm()
        {
            var startTime = System.DateTime.Now;
            const string methodName = "TranslateForm";

            if (LogClass.LogRequired)
                startTime = LogClass.WriteMethodStart(ClassName, methodName);

            try
            {
                Text = Helper.Translate("BELMEVEL Analytics");

                // The caption is translated from its current text, so the caption set in the
                // designer serves as the lookup key.
                sctMainMenu.Caption = Helper.Translate(sctMainMenu.Caption);

                // These strings are kept in fields so other methods can use them without
                // translating again.
                TransAnalyticsVersion = Helper.Translate("Database version");
                TransSelectSite = Helper.Translate("{Select a Site}");
                TransNewCategory = Helper.Translate("New Category");
                TransNewView = Helper.Translate("New View");
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, methodName, ex.Message, startTime);
                throw;
            }

            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, methodName, startTime);
            }
        }

        #endregion

        #endregion

        #region Setup Menu Methods

        #region ShowSetupCompanies

        /// <summary>
        /// Shows the companies setup control, either in its own pane or in the shared tab
        /// container.
        /// </summary>
        private void ShowSetupCompanies()
        {
            var startTime = System.DateTime.Now;
            const string methodName = "ShowSetupCompanies";

            if (LogClass.LogRequired)
                startTime = LogClass.WriteMethodStart(ClassName, methodName);

            try
            {
                // The control is built on the first request only; CreateChildControl runs once,
                // right after construction, and later calls reuse the same instance.
                if (CompanyControl == null)
                {
                    if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, methodName, "Creating Company control object");

                    // Dock Fill makes the control fill whichever pane hosts it.
                    CompanyControl = new FormCompanies(ControlType.Companies) { Dock = DockStyle.Fill };
                    CompanyControl.CreateChildControl();
                }
                // CheckSaveCurrentPane runs before CurrentPane is changed, so it still sees the
                // outgoing pane and is told which pane is about to be shown.
                CheckSaveCurrentPane(PANE_COMPANIES);
                CurrentPane = PANE_COMPANIES;
                // With separate panes the control gets its own pane id; otherwise it goes into the
                // shared tab container pane.
                CreatePaneObject("BELMEVEL Companies", CurrentUser.SeperatePanes ? PANE_COMPANIES : Pane_IDs.xtpPaneTabContainer);
                // LoadControl runs on every show, so the data is reloaded even when the control
                // instance is reused.
                CompanyControl.LoadControl();
                CompaniesShown = true;
                // The settings are saved after CurrentPane is updated, so they record the newly
                // shown pane.
                SaveCurrentPaneSettings();

                if (CurrentUser.SeperatePanes)
                    DockingPaneManager.FindPane(PANE_COMPANIES).Select();
                else
                {
                    // The container pane is given this control's window handle, cast from IntPtr
                    // to int, so the one container now hosts the companies control.
                    DockingPaneManager.FindPane(Pane_IDs.xtpPaneTabContainer).Handle = (int)CompanyControl.Handle;
                    DockingPaneManager.FindPane(Pane_IDs.xtpPaneTabContainer).Select();
                    // Only one control can fill the container, so the other setup flags are
                    // cleared; the Diagnostics and Jobs flags are left alone. In separate-pane
                    // mode no flags are cleared, because each control keeps its own pane.
                    ServersShown = SitesShown = OperatorsShown = VariablesShown = AnalysisShown = TemplatesShown = OLAPObjectsShown = false;
                }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, methodName, ex.Message, startTime);
                throw;
            }

            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, methodName, startTime);
            }
        }

        #endregion

        #region ShowSetupOperators

        /// <summary>
        /// Shows the operators setup control, following the same order of steps as
        /// ShowSetupCompanies with the operator pane id and caption.
        /// </summary>
        private void ShowSetupOperators()
        {
            var startTime = System.DateTime.Now;
            const string methodName = "ShowSetupOperators";

            if (LogClass.LogRequired)
                startTime = LogClass.WriteMethodStart(ClassName, methodName);

            try
            {
                // The operators control is created lazily and kept in OperatorControl for reuse.
                if (OperatorControl == null)
                {
                    if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, methodName, "Creating Operator control object");

                    OperatorControl = new FormOperators(ControlType.Operators) { Dock = DockStyle.Fill };
                    OperatorControl.CreateChildControl();
                }
                // The outgoing pane is saved before CurrentPane moves to the operators pane.
                CheckSaveCurrentPane(PANE_OPERATORS);
                CurrentPane = PANE_OPERATORS;
                CreatePaneObject("Operators", CurrentUser.SeperatePanes ? PANE_OPERATORS : Pane_IDs.xtpPaneTabContainer);
                OperatorControl.LoadControl();
                OperatorsShown = true;
                SaveCurrentPaneSettings();

                if (CurrentUser.SeperatePanes)
                    DockingPaneManager.FindPane(PANE_OPERATORS).Select();
                else
                {
                    // The shared container is pointed at the operators control's window, replacing
                    // whichever control it hosted before.
                    DockingPaneManager.FindPane(Pane_IDs.xtpPaneTabContainer).Handle = (int)OperatorControl.Handle;
                    DockingPaneManager.FindPane(Pane_IDs.xtpPaneTabContainer).Select();
                    // Every setup flag except OperatorsShown is cleared, because the container now
                    // shows only operators.
                    ServersShown = SitesShown = CompaniesShown = VariablesShown = AnalysisShown = TemplatesShown = OLAPObjectsShown = false;
                }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, methodName, ex.Message, startTime);
                throw;
            }

            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, methodName, startTime);
            }
        }

        #endregion

        #region ShowSetupServers

        /// <summary>
        /// Shows the servers setup control in its own pane or in the shared container.
        /// </summary>
        private void ShowSetupServers()
        {
            var startTime = System.DateTime.Now;
            const string methodName = "ShowSetupServers";

            if (LogClass.LogRequired)
                startTime = LogClass.WriteMethodStart(ClassName, methodName);

            try
            {
                // ServerControl is created and given its child controls only on the first request.
                if (ServerControl == null)
                {
                    if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, methodName, "Creating Server control object");

                    ServerControl = new FormServers(ControlType.Servers) { Dock = DockStyle.Fill };
                    ServerControl.CreateChildControl();
                }
                // The current pane is checked and saved before the switch to the servers pane.
                CheckSaveCurrentPane(PANE_SERVERS);
                CurrentPane = PANE_SERVERS;
                CreatePaneObject("BELMEVEL Analytics Servers", CurrentUser.SeperatePanes ? PANE_SERVERS : Pane_IDs.xtpPaneTabContainer);
                ServerControl.LoadControl();
                ServersShown = true;
                SaveCurrentPaneSettings();

                if (CurrentUser.SeperatePanes)
                    DockingPaneManager.FindPane(PANE_SERVERS).Select();
                else
                {
                    // The container's handle is set to the servers control so it hosts that
                    // control.
                    DockingPaneManager.FindPane(Pane_IDs.xtpPaneTabContainer).Handle = (int)ServerControl.Handle;
                    DockingPaneManager.FindPane(Pane_IDs.xtpPaneTabContainer).Select();
                    // The other setup flags are cleared; ServersShown stays true as the only one
                    // the container currently holds.
                    SitesShown = CompaniesShown = OperatorsShown = VariablesShown = AnalysisShown = TemplatesShown = OLAPObjectsShown = false;
                }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, methodName, ex.Message, startTime);
                throw;
            }

            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, methodName, startTime);
            }
        }

        #endregion

        #region ShowSetupSites

        /// <summary>
        /// Shows the sites setup control in its own pane or in the shared container.
        /// </summary>
        private void ShowSetupSites()
        {
            var startTime = System.DateTime.Now;
            const string methodName = "ShowSetupSites";

            if (LogClass.LogRequired)
                startTime = LogClass.WriteMethodStart(ClassName, methodName);

            try
            {
                // SiteControl is built once and reused on later calls.
                if (SiteControl == null)
                {
                    if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, methodName, "Creating Site control object");

                    SiteControl = new FormSites(ControlType.Sites) { Dock = DockStyle.Fill };
                    SiteControl.CreateChildControl();
                }
                // The outgoing pane is saved before CurrentPane becomes the sites pane.
                CheckSaveCurrentPane(PANE_SITES);
                CurrentPane = PANE_SITES;
                CreatePaneObject("BELMEVEL Analytics Sites", CurrentUser.SeperatePanes ? PANE_SITES : Pane_IDs.xtpPaneTabContainer);
                SiteControl.LoadControl();
                SitesShown = true;
                SaveCurrentPaneSettings();

                if (CurrentUser.SeperatePanes)
                    DockingPaneManager.FindPane(PANE_SITES).Select();
                else
                {
                    // The container pane is rehosted on the sites control's window.
                    DockingPaneManager.FindPane(Pane_IDs.xtpPaneTabContainer).Handle = (int)SiteControl.Handle;
                    DockingPaneManager.FindPane(Pane_IDs.xtpPaneTabContainer).Select();
                    // Only SitesShown remains true among the setup flags after this switch.
                    ServersShown = CompaniesShown = OperatorsShown = VariablesShown = AnalysisShown = TemplatesShown = OLAPObjectsShown = false;
                }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, methodName, ex.Message, startTime);
                throw;
            }

            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, methodName, startTime);
            }
        }

        #endregion

        #region ShowSetupGlobalVariables

        /// <summary>
        /// Shows the global variables setup control in its own pane or in the shared container.
        /// </summary>
        private void ShowSetupVariables()
        {
            var startTime = System.DateTime.Now;
            const string methodName = "ShowSetupVariables";

            if (LogClass.LogRequired)
                startTime = LogClass.WriteMethodStart(ClassName, methodName);

            try
            {
                // VariablesControl is created lazily with the GlobalVariables control type.
                if (VariablesControl == null)
                {
                    if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, methodName, "Creating Global Variables control object");

                    VariablesControl = new FormGlobalVariables(ControlType.GlobalVariables) { Dock = DockStyle.Fill };
                    VariablesControl.CreateChildControl();
                }
                // The previous pane is checked and saved before CurrentPane moves to the variables
                // pane.
                CheckSaveCurrentPane(PANE_VARIABLES);
                CurrentPane = PANE_VARIABLES;
                CreatePaneObject("Global Variables", CurrentUser.SeperatePanes ? PANE_VARIABLES : Pane_IDs.xtpPaneTabContainer);
                VariablesControl.LoadControl();
                VariablesShown = true;
                SaveCurrentPaneSettings();

                if (CurrentUser.SeperatePanes)
                    DockingPaneManager.FindPane(PANE_VARIABLES).Select();
                else
                {
                    // The shared container now hosts the variables control.
                    DockingPaneManager.FindPane(Pane_IDs.xtpPaneTabContainer).Handle = (int)VariablesControl.Handle;
                    DockingPaneManager.FindPane(Pane_IDs.xtpPaneTabContainer).Select();
                    // All other setup flags are cleared, leaving VariablesShown as the only one
                    // set.
                    ServersShown = SitesShown = CompaniesShown = OperatorsShown = AnalysisShown = TemplatesShown = OLAPObjectsShown = false;
                }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, methodName, ex.Message, startTime);
                throw;
            }

            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, methodName, startTime);
            }
        }

        #endregion

        #region ShowSetupAnalysisObjects

        /// <summary>
        /// Shows the analysis objects setup control; its shown flag is AnalysisShown.
        /// </summary>
        private void ShowSetupAnalysisObjects()
        {
            var startTime = System.DateTime.Now;
            const string methodName = "ShowSetupAnalysisObjects";

            if (LogClass.LogRequired)
                startTime = LogClass.WriteMethodStart(ClassName, methodName);

            try
            {
                // AnalysisObjectsControl is built once and kept for reuse.
                if (AnalysisObjectsControl == null)
                {
                    if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, methodName, "Creating Analysis Objects control object");

                    AnalysisObjectsControl = new FormAnalysisObjects(ControlType.AnalysisObjects) { Dock = DockStyle.Fill };
                    AnalysisObjectsControl.CreateChildControl();
                }
                // The current pane is checked and saved before the switch to the analysis objects
                // pane.
                CheckSaveCurrentPane(PANE_ANALYSIS_OBJECTS);
                CurrentPane = PANE_ANALYSIS_OBJECTS;
                CreatePaneObject("Analysis Objects", CurrentUser.SeperatePanes ? PANE_ANALYSIS_OBJECTS : Pane_IDs.xtpPaneTabContainer);
                AnalysisObjectsControl.LoadControl();
                AnalysisShown = true;
                SaveCurrentPaneSettings();

                if (CurrentUser.SeperatePanes)
                    DockingPaneManager.FindPane(PANE_ANALYSIS_OBJECTS).Select();
                else
                {
                    // The container is pointed at the analysis objects control's window.
                    DockingPaneManager.FindPane(Pane_IDs.xtpPaneTabContainer).Handle = (int)AnalysisObjectsControl.Handle;
                    DockingPaneManager.FindPane(Pane_IDs.xtpPaneTabContainer).Select();
                    // The other setup flags are cleared, while AnalysisShown stays true.
                    ServersShown = SitesShown = CompaniesShown = OperatorsShown = VariablesShown = TemplatesShown = OLAPObjectsShown = false;
                }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, methodName, ex.Message, startTime);
                throw;
            }

            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, methodName, startTime);
            }
        }

        #endregion

        #region ShowSetupTemplates

        /// <summary>
        /// Shows the templates setup control in its own pane or in the shared container.
        /// </summary>
        private void ShowSetupTemplates()
        {
            var startTime = System.DateTime.Now;
            const string methodName = "ShowSetupTemplates";

            if (LogClass.LogRequired)
                startTime = LogClass.WriteMethodStart(ClassName, methodName);

            try
            {
                // TemplatesControl is created and its child controls built only when it does not
                // exist yet.
                if (TemplatesControl == null)
                {
                    if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, methodName, "Creating Templates control object");

                    TemplatesControl = new FormTemplates(ControlType.Templates) { Dock = DockStyle.Fill };
                    TemplatesControl.CreateChildControl();
                }
                // The outgoing pane is saved before CurrentPane becomes the templates pane.
                CheckSaveCurrentPane(PANE_TEMPLATES);
                CurrentPane = PANE_TEMPLATES;
                CreatePaneObject("Templates", CurrentUser.SeperatePanes ? PANE_TEMPLATES : Pane_IDs.xtpPaneTabContainer);
                TemplatesControl.LoadControl();
                TemplatesShown = true;
                SaveCurrentPaneSettings();

                if (CurrentUser.SeperatePanes)
                    DockingPaneManager.FindPane(PANE_TEMPLATES).Select();
                else
                {
                    // The container pane now hosts the templates control.
                    DockingPaneManager.FindPane(Pane_IDs.xtpPaneTabContainer).Handle = (int)TemplatesControl.Handle;
                    DockingPaneManager.FindPane(Pane_IDs.xtpPaneTabContainer).Select();
                    // Every setup flag other than TemplatesShown is cleared.
                    ServersShown = SitesShown = CompaniesShown = OperatorsShown = VariablesShown = AnalysisShown = OLAPObjectsShown = false;
                }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, methodName, ex.Message, startTime);
                throw;
            }

            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, methodName, startTime);
            }
        }

        #endregion

        #region ShowSetupOLAPObjects

        /// <summary>
        /// Shows the OLAP objects control under the caption Analysis Database Objects; its flag is
        /// OLAPObjectsShown.
        /// </summary>
        private void ShowSetupOLAPObjects()
        {
            var startTime = System.DateTime.Now;
            const string methodName = "ShowSetupOLAPObjects";

            if (LogClass.LogRequired)
                startTime = LogClass.WriteMethodStart(ClassName, methodName);

            try
            {
                // OLAPObjectsControl is created once and then reused.
                if (OLAPObjectsControl == null)
                {
                    if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, methodName, "Creating OLAP Objects control object");

                    OLAPObjectsControl = new FormOlapObjects(ControlType.OlapObjects) { Dock = DockStyle.Fill };
                    OLAPObjectsControl.CreateChildControl();
                }
                // The current pane is checked and saved before the switch to the OLAP objects
                // pane.
                CheckSaveCurrentPane(PANE_OLAP_OBJECTS);
                CurrentPane = PANE_OLAP_OBJECTS;
                CreatePaneObject("Analysis Database Objects", CurrentUser.SeperatePanes ? PANE_OLAP_OBJECTS : Pane_IDs.xtpPaneTabContainer);
                OLAPObjectsControl.LoadControl();
                OLAPObjectsShown = true;
                SaveCurrentPaneSettings();

                if (CurrentUser.SeperatePanes)
                    DockingPaneManager.FindPane(PANE_OLAP_OBJECTS).Select();
                else
                {
                    // The shared container is rehosted on the OLAP objects control.
                    DockingPaneManager.FindPane(Pane_IDs.xtpPaneTabContainer).Handle = (int)OLAPObjectsControl.Handle;
                    DockingPaneManager.FindPane(Pane_IDs.xtpPaneTabContainer).Select();
                    // The remaining setup flags are cleared, leaving OLAPObjectsShown set.
                    ServersShown = SitesShown = CompaniesShown = OperatorsShown = AnalysisShown = TemplatesShown = VariablesShown = false;
                }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, methodName, ex.Message, startTime);
                throw;
            }

            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, methodName, startTime);
            }
        }

        #endregion

        #endregion

        #region Admin Menu Methods

        #region ShowAdminDiagnostics

        /// <summary>
        /// Shows the diagnostics admin control in its own pane or in the shared container.
        /// </summary>
        private void ShowAdminDiagnostics()
        {
            var startTime = System.DateTime.Now;
            const string methodName = "ShowAdminDiagnostics";

            if (LogClass.LogRequired)
                startTime = LogClass.WriteMethodStart(ClassName, methodName);

            try
            {
                // DiagnosticsControl is built only on the first request.
                if (DiagnosticsControl == null)
                {
                    if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, methodName, "Creating Diagnostics control object");

                    DiagnosticsControl = new FormDiagnostics(ControlType.Diagnostics) { Dock = DockStyle.Fill };
                    DiagnosticsControl.CreateChildControl();
                }
                // The outgoing pane is saved before CurrentPane moves to the diagnostics pane.
                CheckSaveCurrentPane(PANE_DIAGNOSTICS);
                CurrentPane = PANE_DIAGNOSTICS;
                CreatePaneObject("Run Diagnostics", CurrentUser.SeperatePanes ? PANE_DIAGNOSTICS : Pane_IDs.xtpPaneTabContainer);
                DiagnosticsControl.LoadControl();
                DiagnosticsShown = true;
                SaveCurrentPaneSettings();

                if (CurrentUser.SeperatePanes)
                    DockingPaneManager.FindPane(PANE_DIAGNOSTICS).Select();
                else
                {
                    // The shared container now hosts the diagnostics control.
                    DockingPaneManager.FindPane(Pane_IDs.xtpPaneTabContainer).Handle = (int)DiagnosticsControl.Handle;
                    DockingPaneManager.FindPane(Pane_IDs.xtpPaneTabContainer).Select();
                    // Only JobsShown is cleared here, so the admin flags are managed apart from
                    // the setup flags.
                    JobsShown = false;
                }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, methodName, ex.Message, startTime);
                throw;
            }

            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, methodName, startTime);
            }
        }

        #endregion

        #region ShowAdminJobs

        /// <summary>
        /// Shows the job maintenance control; when the job wizard action is active, the pane is
        /// locked in place.
        /// </summary>
        private void ShowAdminJobs()
        {
            var startTime = System.DateTime.Now;
            const string methodName = "ShowAdminJobs";

            if (LogClass.LogRequired)
                startTime = LogClass.WriteMethodStart(ClassName, methodName);

            try
            {
                // JobsControl is created lazily and reused on later calls.
                if (JobsControl == null)
                {
                    if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, methodName, "Creating Jobs control object");

                    JobsControl = new FormJobs(ControlType.Jobs) { Dock = DockStyle.Fill };
                    JobsControl.CreateChildControl();
                }
                // The previous pane is checked and saved before CurrentPane becomes the jobs pane.
                CheckSaveCurrentPane(PANE_JOBS);
                CurrentPane = PANE_JOBS;
                CreatePaneObject("Job Maintenance", CurrentUser.SeperatePanes ? PANE_JOBS : Pane_IDs.xtpPaneTabContainer);

                //*** UPDATE GUI ACCORDING TO FACILITIES ***
                if (Helper.Action == ActionType.JobWizard)
                    DockingPaneManager.FindPane(CurrentUser.SeperatePanes ? PANE_JOBS : Pane_IDs.xtpPaneTabContainer).Options =
                        XtremeDockingPane.PaneOptions.PaneNoCloseable | XtremeDockingPane.PaneOptions.PaneNoHideable |
                        XtremeDockingPane.PaneOptions.PaneNoFloatable | XtremeDockingPane.PaneOptions.PaneNoDockable;

                // The jobs data is loaded only after the pane options are set.
                JobsControl.LoadControl();
                JobsShown = true;
                SaveCurrentPaneSettings();

                if (CurrentUser.SeperatePanes)
                    DockingPaneManager.FindPane(PANE_JOBS).Select();
                else
                {
                    // The container pane is pointed at the jobs control's window.
                    DockingPaneManager.FindPane(Pane_IDs.xtpPaneTabContainer).Handle = (int)JobsControl.Handle;
                    DockingPaneManager.FindPane(Pane_IDs.xtpPaneTabContainer).Select();
                    // Only DiagnosticsShown is cleared, which mirrors ShowAdminDiagnostics
                    // clearing JobsShown.
                    DiagnosticsShown = false;
                }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, methodName, ex.Message, startTime);
                throw;
            }

            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, methodName, startTime);
            }
        }

        #endregion

        #endregion
    }
}
