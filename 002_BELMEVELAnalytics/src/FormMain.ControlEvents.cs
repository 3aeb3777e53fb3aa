/*
 * Event handlers for the main form's window, navigation tree, summary report list, child book
 * form, viewer control and docking panes. Selecting a tree node either fills the summary pane with
 * a list or opens a setup, admin or viewer screen in its own docking pane. Attaching a pane binds
 * a hosted control's window handle to it, and closing a pane tells that control to close and
 * clears its shown flag. The handlers share form state: the current tree from GetTreeviewControl,
 * the selected node fields, IgnoreTreeSelect, ViewerClosedSummary, CurrentPane and the
 * Current*Details objects. Every handler catches its own exceptions, logs them when logging is on
 * and shows them with MsgClass.DisplayCritical, so no error leaves an event.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using XtremeDockingPane;
using XtremeCommandBars;
using BELMEVEL.Analytics.Classes;
using System.Xml.Linq;

namespace BELMEVEL.Analytics
{
    public partial class FormMain : Form
    {
        #region Window and Control Events

        #region FormMain_FormClosing
        /// <summary>
        /// Perform cleanup before closing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // startDate defaults to now so the exception and end log calls always have a value.
            // When logging is on, it is replaced with the value WriteMethodStart returns, and that
            // value is passed to the later calls to pair them with this start.
            DateTime startDate = DateTime.Now;
            string methodName = "FormMain_FormClosing";
            if (LogClass.LogRequired)
                startDate = LogClass.WriteMethodStart(ClassName, methodName);

            try
            {
                // The timer is stopped first so mainTimer_Tick no longer writes to the status bar
                // while the form is being torn down.
                mainTimer.Stop();

                // When master database setup was cancelled, nothing is saved: no pane states,
                // window geometry, layout or viewer options. The finally block still writes the
                // end log entry.
                if (Helper.MasterDBSetupCanceled)
                    return;

                // Close all panes that may be hidden
                CloseOpenPanes();

                // Save the state of the menu and summary panes
                if (Helper.Action != ActionType.All)
                {
                    if (DockingPaneManager.FindPane(Pane_IDs.xtpPaneMenu) != null)
                        DockingPaneManager.FindPane(Pane_IDs.xtpPaneMenu).Closed = StoreMenuState;

                    if (DockingPaneManager.FindPane(Pane_IDs.xtpPaneSummary) != null)
                        DockingPaneManager.FindPane(Pane_IDs.xtpPaneSummary).Closed = StoreSummaryState;
                }
                else if (ViewerClosedSummary)
                {
                    // In All mode, a summary pane closed by the viewer is reopened before the
                    // layout is saved, so the viewer's closing is not written to the settings, and
                    // the flag is cleared to match.
                    DockingPaneManager.FindPane(Pane_IDs.xtpPaneSummary).Closed = false;
                    ViewerClosedSummary = false;
                }

                // Save the form settings
                string section = "MainForm";
                // The settings section depends on the mode: JobWizard writes to
                // "MainFormJobWizard", Viewer to "MainFormViewer", and any other action, All
                // included, to "MainForm". Each mode therefore keeps its own window position, size
                // and layout.
                switch (Helper.Action)
                {
                    case ActionType.JobWizard:
                        section = "MainFormJobWizard";
                        break;
                    case ActionType.Viewer:
                        section = "MainFormViewer";
                        break;
                }

                Helper.SaveSetting(section, "FormXPos", this.Location.X);
                Helper.SaveSetting(section, "FormYPos", this.Location.Y);
                Helper.SaveSetting(section, "FormWidth", this.Width);
                Helper.SaveSetting(section, "FormHeight", this.Height);
                // The report control's column settings and the whole docking layout are stored as
                // strings in the same section as the window geometry.
                Helper.SaveSetting(section, "ReportControl", repList.SaveSettings());
                Helper.SaveSetting(section, "DockingPane", DockingPaneManager.SaveStateToString());

                // The number of shortcut bar lines currently expanded is saved with the other form
                // settings.
                Helper.SaveSetting(section, "ShortCutBarIconCount", sbMain.ExpandedLinesCount);

                // Save the viewer options
                CurrentUser.SaveViewerOptions();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, methodName, ex.Message, startDate);

                // The error is only displayed. e.Cancel is not set, so the form still closes and
                // any settings after the failing line are not written.
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, methodName, startDate);
            }
        }
        #endregion

        #region trvMain_AfterSelect
        /// <summary>
        /// Load the control for the selected menu item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void trvMain_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Tracks the selection so the docking pane and viewer handlers can compare against it,
            // then loads either the summary list or the detail screen for the node.
            DateTime startDate = DateTime.Now;
            string methodName = "trvMain_AfterSelect";
            if (LogClass.LogRequired)
                startDate = LogClass.WriteMethodStart(ClassName, methodName);

            try
            {
                // The wait cursor is put back to Default in the finally block, so an exception
                // cannot leave it showing.
                this.Cursor = Cursors.WaitCursor;
                // This is recorded before any other step because DockingPaneManager_Action
                // compares pane titles with this node's text to decide whether to reselect a tree
                // node.
                this.selectedShortcutNode = e.Node;

                // Loading is skipped when IgnoreTreeSelect is set or when the node is already the
                // selected viewer node. The selection fields below are still updated in both
                // cases.
                if (!this.IgnoreTreeSelect && e.Node != this.SelectedViewerNode)
                {
                    // If the viewer menu has focus and another node is selected, clsoe the popup menu
                    if (this.ShowingViewerMenu)
                        this.GetViewerSelectedItem();

                    // When TestShowSummary returns true, the node is shown as a list in the
                    // summary pane. Otherwise its own screen is opened.
                    if (this.TestShowSummary(e.Node))
                    {
                        if (LogClass.LogRequired)
                            LogClass.WriteMethodMessage(ClassName, methodName, string.Format("Selecting summary screen '{0}'", e.Node.Text));

                        // If a summary is required and the viewer disabled the sumamry, reset the flag
                        if (ViewerClosedSummary)
                        {
                            // A summary pane that the viewer had closed is reopened before the
                            // Closed check below, so a summary node always gets its list. A pane
                            // the user closed with the flag unset stays closed.
                            DockingPaneManager.FindPane(Pane_IDs.xtpPaneSummary).Closed = false;
                            ViewerClosedSummary = false;
                        }

                        // Check if the summary may be shown
                        if (!DockingPaneManager.FindPane(Pane_IDs.xtpPaneSummary).Closed)
                        {
                            // The list is rebuilt only when the summary pane is open. A closed
                            // pane leaves its old records untouched.
                            if (LogClass.LogRequired)
                                LogClass.WriteMethodMessage(ClassName, methodName, string.Format("Showing summary screen '{0}'", e.Node.Text));

                            // Set selected node as the summary in summary window
                            repList.Records.DeleteAll();
                            // The order is needed: DeleteAll clears the previous node's rows so
                            // they do not mix with the new ones, LoadSummaryList adds records for
                            // this node, and Populate makes the report control display them.
                            LoadSummaryList(e.Node);
                            repList.Populate();

                            // The pane title is set to the node text before Select. Because
                            // selectedShortcutNode already holds this node, an activation whose
                            // title equals that text leaves the tree selection alone in
                            // DockingPaneManager_Action.
                            DockingPaneManager.FindPane(Pane_IDs.xtpPaneSummary).Title = e.Node.Text;
                            DockingPaneManager.FindPane(Pane_IDs.xtpPaneSummary).Select();
                        }
                    }
                    else
                    {
                        if (LogClass.LogRequired)
                            LogClass.WriteMethodMessage(ClassName, methodName, string.Format("Selecting detail screen '{0}'", e.Node.Text));

                        // In viewer mode every non-summary node opens the viewer control, and the
                        // setup/admin switch below is not used.
                        if (this.ShowingViewerMenu)
                            this.ShowViewerControl();
                        else
                        {
                            // Set up the pane header
                            DockingPaneManager.FindPane(Pane_IDs.xtpPaneSummary).Title = trvShortCut.Nodes[0].Text;

                            // Get item shortcut based on the key value 
                            switch (e.Node.Name)
                            {
                                #region Setup Menu Items
                                // The node's Name key picks the screen. A name that matches no
                                // case loads nothing, although the summary pane title has already
                                // been reset to the first root node's text.
                                case "Setup_Servers":
                                    this.ShowSetupServers();
                                    break;

                                case "Setup_Sites":
                                    this.ShowSetupSites();
                                    break;

                                case "Setup_BELMEVEL_Companies":
                                    this.ShowSetupCompanies();
                                    break;

                                case "Setup_Operators":
                                    this.ShowSetupOperators();
                                    break;

                                case "Setup_Global_Variables":
                                    this.ShowSetupVariables();
                                    break;

                                case "Setup_Analysis_Objects":
                                    this.ShowSetupAnalysisObjects();
                                    break;

                                case "Setup_Templates":
                                    this.ShowSetupTemplates();
                                    break;

                                // The OLAP objects node uses an Admin_ key but opens through the
                                // setup screen group.
                                case "Admin_OlapObjects":
                                    this.ShowSetupOLAPObjects();
                                    break;
                                #endregion

                                #region Admin Menu Items
                                case "Admin_Diagnostics":
                                    this.ShowAdminDiagnostics();
                                    break;

                                case "Admin_Jobs":
                                    this.ShowAdminJobs();
                                    break;
                                #endregion
                            }
                        }
                    }
                }

                // The tree is fetched again before the selection is written back, so the
                // assignment goes to whatever tree GetTreeviewControl returns after the screen has
                // loaded.
                trvShortCut = GetTreeviewControl();
                trvShortCut.SelectedNode = this.SelectedViewerNode = selectedShortcutNode = e.Node;
                // Clearing the flag here means a caller that sets IgnoreTreeSelect suppresses
                // loading for one selection only. If an exception is thrown before this line, the
                // flag keeps its value.
                this.IgnoreTreeSelect = false;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, methodName, ex.Message, startDate);

                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, methodName, startDate);

                // The cursor is restored in finally so it is reset on both the success path and
                // the exception path.
                this.Cursor = Cursors.Default;
            }
        }
        #endregion

        #region trvMain_MouseUp
        /// <summary>
        /// Show the popup menu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void trvMain_MouseUp(object sender, MouseEventArgs e)
        {
            // This handler writes no start or end log entry. startDate is only used if an
            // exception is logged.
            DateTime startDate = DateTime.Now;
            string methodName = "trvMain_MouseUp";

            try
            {
                // Any button other than left, such as right or middle, first moves the selection
                // to the node under the pointer, so a popup acts on the clicked node rather than
                // the old selection. Setting SelectedNode to a different node raises AfterSelect,
                // which loads that node's screen.
                if (e.Button != MouseButtons.Left)
                {
                    this.trvShortCut = this.GetTreeviewControl();
                    
                    if (this.trvShortCut != null)
                    {
                        // GetNodeAt returns null when the pointer is over empty space, and that
                        // case is only logged.
                        TreeNode seelctedNode = this.trvShortCut.GetNodeAt(new Point(e.X, e.Y));

                        if (seelctedNode != null)
                        {
                            // SelectedNode is assigned only when it differs from the current node.
                            // The log entry records the previous selection before it changes.
                            if (trvShortCut.SelectedNode != seelctedNode)
                            {
                                if (LogClass.LogRequired)
                                    LogClass.WriteMethodMessage(ClassName, methodName, "Node at cursor selected: " + (trvShortCut.SelectedNode == null ? "null" : trvShortCut.SelectedNode.Text));

                                trvShortCut.SelectedNode = seelctedNode;
                            }
                            else
                            {
                                if (LogClass.LogRequired)
                                    LogClass.WriteMethodMessage(ClassName, methodName, "Selected node is current node");
                            }
                        }
                        else
                        {
                            if (LogClass.LogRequired)
                                LogClass.WriteMethodMessage(ClassName, methodName, "An error occurred retriving the tree view node at the cursor position");
                        }
                    }
                    else
                    {
                        if (LogClass.LogRequired)
                            LogClass.WriteMethodMessage(ClassName, methodName, "An error occurred retriving the tree view control");
                    }
                }

                if (LogClass.LogRequired)
                    LogClass.WriteMethodMessage(ClassName, methodName, "Showing viewer: " + ShowingViewerMenu.ToString());

                // The viewer popup needs three conditions: viewer mode, a right-button release and
                // a selected node. A left click never opens it.
                if (this.ShowingViewerMenu && e.Button == MouseButtons.Right)
                {
                    if (LogClass.LogRequired)
                        LogClass.WriteMethodMessage(ClassName, methodName, "Showing popup for node: " + (trvShortCut.SelectedNode == null ? "null" : trvShortCut.SelectedNode.Text));

                    if (trvShortCut.SelectedNode != null)
                    {
                        // Control.MousePosition is in screen coordinates, which places the popup
                        // at the pointer, whatever control received the event.
                        this.ViewerPopup.ShowPopup(XTPTrackPopupFlags.xtpTrackPopupRightButton, Control.MousePosition.X, Control.MousePosition.Y);
                    }
                }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, methodName, ex.Message, startDate);

                MsgClass.DisplayCritical(this, ex.Message);
            }
        }
        #endregion

        #region trvMain_PreviewKeyDown
        /// <summary>
        /// Preview the key pressed to allow for help
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void trvMain_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Only F1 is acted on. It opens help for the form, and every other key passes through
            // unchanged.
            DateTime startDate = DateTime.Now;
            string methodName = "trvMain_PreviewKeyDown";

            try
            {
                // Check if the key is F1 (help)
                if (e.KeyCode == Keys.F1)
                    Helper.ShowHelp(this);
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, methodName, ex.Message, startDate);

                MsgClass.DisplayCritical(this, ex.Message);
            }
        }
        #endregion

        #region trvMenu_BeforeExpand
        /// <summary>
        /// Allow the opening of a book to be stopped until the password is validated
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void trvMenu_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            // Only book nodes may have their expansion cancelled. Every other node expands without
            // a prompt.
            DateTime startDate = DateTime.Now;
            string methodName = "trvMenu_BeforeExpand";

            try
            {
                // The guards let a node expand freely in these cases: outside viewer mode, when
                // books are hidden for the user, when the books root "3_Analytic_Books" is
                // missing, or when the node is not one of that root's children at Level 1.
                if (!this.ShowingViewerMenu)
                    return;

                if (!CurrentUser.ShowBooks)
                    return;

                this.trvShortCut = this.GetTreeviewControl();

                TreeNode parentNode = this.trvShortCut.Nodes["3_Analytic_Books"];

                if (parentNode == null)
                    return;

                // ContainsNode is checked against the books root's child collection. The Level
                // test then limits the prompt to the book level, one below a root node.
                if (!this.ContainsNode(parentNode.Nodes, e.Node))
                    return;

                if (e.Node.Level != 1)
                    return;

                // Check if the selected book is password protected
                this.CurrentBookDetails = (cBookDetails)e.Node.Tag;

                // A book whose details ask for a prompt opens the password dialog with the stored
                // password. Cancel sets e.Cancel, which stops the expansion. Any other dialog
                // result allows it.
                if (this.CurrentBookDetails.PromptToOpen)
                {
                    // The using statement has no braces, so it covers the whole if/else that
                    // follows. The dialog is disposed after its result has been acted on.
                    using (FormBookPassword ofrmPassword = new FormBookPassword(0, this.CurrentBookDetails.Password))

                    if (ofrmPassword.ShowDialog(this) == DialogResult.Cancel)
                        e.Cancel = true;
                    else
                    {
                        // Update the selected tag so that the password is not asked for again
                        this.CurrentBookDetails.PromptToOpen = false;
                        // The details are written back to the node's Tag with PromptToOpen
                        // cleared, so later expansions of this book in the session skip the
                        // dialog.
                        e.Node.Tag = this.CurrentBookDetails;
                    }
                }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, methodName, ex.Message, startDate);

                MsgClass.DisplayCritical(this, ex.Message);
            }
        }

        #endregion

        #region trvMenu_AfterLabelEdit
        /// <summary>
        /// Save the updated description after the edit has finished
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void trvMenu_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // Writes a renamed book, category or view to the database, chosen by the type of the
            // edited node's Tag. Label editing is then switched off.
            DateTime startDate = DateTime.Now;
            string methodName = "trvMenu_AfterLabelEdit";
            if (LogClass.LogRequired)
                startDate = LogClass.WriteMethodStart(ClassName, methodName);

            // An empty or null label, as when the edit is cancelled or left unchanged, falls back
            // to the node's current text. The database update then still runs, but with the
            // existing name. For example, cancelling the edit of a book called "Sales" writes
            // "Sales" again.
            try
            {
                // Get new label value
                string newLabel = string.IsNullOrEmpty(e.Label) ? e.Node.Text : e.Label;

                // Update description in Business Layer
                // Check type of node to be changed
                if (e.Node.Tag.GetType() == typeof(cBookDetails))
                {
                    // Only the name changes for a book. The author name, author code and password
                    // are read from the stored details and passed back as they were.
                    this.CurrentBookDetails = (cBookDetails)e.Node.Tag;

                    // A password is treated as required whenever one is stored. It is encrypted
                    // with GlobalHelper.EncryptString before the update, and newPassword stays an
                    // empty string when there is none.
                    bool passwordRequired = !string.IsNullOrEmpty(this.CurrentBookDetails.Password);
                    string authorName = this.CurrentBookDetails.AuthorName;
                    string authorCode = this.CurrentBookDetails.AuthorCode;
                    string newPassword = string.Empty;

                    if (passwordRequired)
                        newPassword = GlobalHelper.EncryptString(this.CurrentBookDetails.Password);

                    // Update database
                    DataSet returnDataSet = Helper.MasterDbObj().Book.Update(CurrentSite.SiteId, this.CurrentBookDetails.BookId, newLabel, authorName, authorCode, passwordRequired, newPassword);
                    // Message 381 is built with the new label and passed to
                    // CheckBusinessLayerError to report a failed update.
                    Helper.CheckBusinessLayerError(returnDataSet, true, false, this, MsgClass.Item(381, new string[]{ newLabel }));
                }

                // The three type checks are separate ifs. The Tag types differ, so at most one
                // branch runs. A Tag of any other type skips all three, and a null Tag throws and
                // is reported by the catch.
                if (e.Node.Tag.GetType() == typeof(cCategoryDetails))
                {
                    // A category node's parent holds the book details. The parent's text is used
                    // in message 382.
                    this.CurrentBookDetails = (cBookDetails)e.Node.Parent.Tag;
                    this.CurrentCategoryDetails = (cCategoryDetails)e.Node.Tag;
                    string parentName = e.Node.Parent.Text;

                    // Update database
                    DataSet returnDataSet = Helper.MasterDbObj().Book.Category.Update(this.CurrentCategoryDetails.CategoryId, this.CurrentBookDetails.BookId, newLabel);
                    Helper.CheckBusinessLayerError(returnDataSet, true, false, this, MsgClass.Item(382, new string[] { newLabel, parentName }));
                }

                if (e.Node.Tag.GetType() == typeof(cViewDetails))
                {
                    // A view node's parent holds the category details. The view's Source is passed
                    // through unchanged, so only the name is updated.
                    this.CurrentCategoryDetails = (cCategoryDetails)e.Node.Parent.Tag;
                    this.CurrentViewDetails = (cViewDetails)e.Node.Tag;
                    string parentName = e.Node.Parent.Text;

                    // Update database
                    DataSet returnDataSet = Helper.MasterDbObj().Book.Category.View.Update(this.CurrentViewDetails.ViewId, this.CurrentCategoryDetails.CategoryId, newLabel, this.CurrentViewDetails.Source);
                    Helper.CheckBusinessLayerError(returnDataSet, true, false, this, MsgClass.Item(392, new string[] { newLabel, parentName }));
                    
                    // Reset the new view flag and show the view
                    AddingNewView = false;
                    ShowViewerControl();
                }

                // Label editing is switched off after every completed edit, even when no branch
                // matched. It stays on only if an exception is thrown earlier.
                trvShortCut.LabelEdit = false;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, methodName, ex.Message, startDate);

                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, methodName, startDate);
            }

        }
        #endregion

        #region mainTimer_Tick
        /// <summary>
        /// Update the status bar release and date
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mainTimer_Tick(object sender, EventArgs e)
        {
            DateTime startDate = DateTime.Now;
            string methodName = "mainTimer_Tick";

            try
            {
                // Each tick rewrites the version pane with the version label and release. Changes
                // made while the form runs appear on the next tick.
                _StatusBar.SetPaneText(STATUS_VERSION, this.TransAnalyticsVersion + ": " + Helper.AnalyticsRelease);
                // The date pane shows today's date in the short date format, so after midnight it
                // rolls over on the next tick.
                _StatusBar.SetPaneText(STATUS_DATETIME, DateTime.Today.Date.ToShortDateString());
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, methodName, ex.Message, startDate);

                MsgClass.DisplayCritical(this, ex.Message);
            }
        }
        #endregion

        #endregion

        #region Child Form and Control Events

        #region BookForm_BookSaved
        /// <summary>
        /// Update the tree and close the book form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BookForm_BookSaved(object sender, EventArgs e)
        {
            DateTime startDate = DateTime.Now;
            string methodName = "BookForm_BookSaved";
            if (LogClass.LogRequired)
                startDate = LogClass.WriteMethodStart(ClassName, methodName);

            try
            {
                // The menu is reloaded first, so the saved book appears under its new details
                // before the tree is searched.
                this.LoadViewerMenuItems(true);

                // The tree is fetched again after the reload, and the books root is looked up by
                // its Name key.
                this.trvShortCut = this.GetTreeviewControl();
                // Get back to position in treeview
                TreeNode bookNode = this.trvShortCut.Nodes["3_Analytic_Books"];
                // Nodes[string] looks up a child by Name key and returns null when none matches.
                // The book node is therefore found only if its Name equals BookForm.mDescription.
                TreeNode shortCutNode = bookNode.Nodes[BookForm.mDescription];

                if (shortCutNode != null)
                {
                    // Selecting the node raises AfterSelect. Expand raises BeforeExpand, so a
                    // password-protected book may prompt here.
                    trvShortCut.SelectedNode = shortCutNode;
                    // Expand the tree to the selected node
                    shortCutNode.Expand();
                }

                // Close the book form
                BookForm.Close();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, methodName, ex.Message, startDate);

                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, methodName, startDate);
            }
        }
        #endregion

        #region ViewerControl_UpdateView
        /// <summary>
        /// Save the pivot and chart data of the current viewer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ViewerControl_UpdateView(object sender, EventArgs e)
        {
            DateTime startDate = DateTime.Now;
            string methodName = "ViewerControl_UpdateView";
            if (LogClass.LogRequired)
                startDate = LogClass.WriteMethodStart(ClassName, methodName);

            try
            {
                // With no selected viewer node there is nothing to save, and the handler returns
                // without a message.
                if (SelectedViewerNode == null)
                    return;

                // Save the category
                this.CurrentCategoryDetails = (cCategoryDetails)SelectedViewerNode.Parent.Tag;
                // The selected node must be a view whose parent is a category. Any other Tag types
                // make the casts throw, and the error is reported by the catch.
                this.CurrentViewDetails = (cViewDetails)SelectedViewerNode.Tag;

                // Set the source to the returned XML
                this.CurrentViewDetails.Source = this.ViewerControl.PivotData + this.ViewerControl.ChartData;

                // The stored Source is the pivot data followed by the chart data. The node's
                // current text and its parent's text are used as the view name and in the
                // messages.
                string viewName = SelectedViewerNode.Text;
                string parentName = SelectedViewerNode.Parent.Text;

                // Update database
                DataSet returnDataSet = Helper.MasterDbObj().Book.Category.View.Update(this.CurrentViewDetails.ViewId, this.CurrentCategoryDetails.CategoryId, viewName, this.CurrentViewDetails.Source);
                Helper.CheckBusinessLayerError(returnDataSet, true, false, this, MsgClass.Item(392, new string[] { viewName, parentName }));

                // Retain the viewer in memory
                SelectedViewerNode.Tag = this.CurrentViewDetails;

                // Display saved message
                MsgClass.Display(Helper.MainForm, MessageType.Information, MsgClass.Item(393, new string[]{ SelectedViewerNode.Text }));
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, methodName, ex.Message, startDate);

                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, methodName, startDate);
            }
        }
        #endregion

        #endregion

        #region Report Control Events

        #region repList_RowDblClick
        /// <summary>
        /// Allow the user to select a tree view item from double clicking on the summary item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void repList_RowDblClick(object sender, AxXtremeReportControl._DReportControlEvents_RowDblClickEvent e)
        {
            DateTime startDate = DateTime.Now;
            string methodName = "repList_RowDblClick";
            if (LogClass.LogRequired)
                startDate = LogClass.WriteMethodStart(ClassName, methodName);

            try
            {
                // Double-clicking a summary row moves the tree to the matching node. Its
                // AfterSelect then opens that node's screen.
                this.trvShortCut = this.GetTreeviewControl();

                // The first selected row's tag column holds a node Name key. Find with
                // searchAllChildren true searches every level, and the first match is selected.
                // When no node matches, the tree is left unchanged.
                if (this.trvShortCut != null)
                {
                    // Get the selected ID
                    string itemID = repList.SelectedRows[0].Record[COLUMN_SUMMARY_TAG].Value.ToString();

                    // Find tree node with the name/key for the selected row
                    TreeNode[] foundNode = trvShortCut.Nodes.Find(itemID, true);

                    // Select the item in the tree if a result found
                    if (foundNode.Length > 0)
                        trvShortCut.SelectedNode = foundNode[0];
                }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, methodName, ex.Message, startDate);

                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, methodName, startDate);
            }
        }
        #endregion

        #region repList_PreviewKeyDown
        /// <summary>
        /// Preview the key pressed to show help
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void repList_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // As in the tree handler, only F1 is acted on, and it opens help for the form.
            DateTime startDate = DateTime.Now;
            string methodName = "repList_PreviewKeyDown";

            try
            {
                // Check if the key is F1 (help)
                if (e.KeyCode == Keys.F1)
                    Helper.ShowHelp(this);
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, methodName, ex.Message, startDate);

                MsgClass.DisplayCritical(this, ex.Message);
            }
        }
        #endregion

        #endregion

        #region Docking PAne Events

        #region DockingPaneManager_Action
        /// <summary>
        /// Check items and peform actions based on the specific item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DockingPaneManager_Action(object sender, AxXtremeDockingPane._DDockingPaneEvents_ActionEvent e)
        {
            DateTime startDate = DateTime.Now;
            string methodName = "DockingPaneManager_Action";
            if (LogClass.LogRequired)
                startDate = LogClass.WriteMethodStart(ClassName, methodName);

            try
            {
                // Dragging is cancelled for every pane, so panes cannot be dragged to a new
                // position. On activation of any pane not titled "menu" (ignoring case), the pane
                // title is compared with selectedShortcutNode's text, or an empty string when none
                // is selected. When they differ, the node SelectTreeNode returns for that title
                // becomes the tree selection, which raises AfterSelect.
                if (e.action == DockingPaneAction.xtpPaneActionDragging)
                    e.cancel = true;

                // If a pane is activated, set the tree node to the value of the selected item
                if (e.action == DockingPaneAction.xtpPaneActionActivated && string.Compare(e.pane.Title, "menu", true) != 0)
                {
                    // If a tree node was not currently selected, prevent the tree selection from being changed programatically through the library
                    string selectedNodeText = selectedShortcutNode == null ? string.Empty : selectedShortcutNode.Text;

                    // Check if the node selected via the library is the same as the tree view selected node
                    if (e.pane.Title != selectedNodeText)
                        // Find and select it in the treeview
                        trvShortCut.SelectedNode = this.SelectTreeNode(trvShortCut.Nodes, e.pane.Title, string.Empty);
                }

                // Hide the loaded panel (can be shown again) or close depending on the pane requtested
                if (e.action == DockingPaneAction.PaneActionClosing)
                {
                    // Get the shortcut for the current pane and close it, otherwise other panes will be open still
                    switch (e.pane.Id)
                    {
                        // On closing, the pane id selects the hosted control to close. ClosePane
                        // is called when the control exists, and its Shown flag is cleared in any
                        // case, so the flag is false after a close even if the control was never
                        // created.
                        case Pane_IDs.xtpPaneServers:
                            if (this.ServerControl != null)
                                this.ServerControl.ClosePane();

                            this.ServersShown = false;
                            break;

                        case Pane_IDs.xtpPaneSites:
                            if (this.SiteControl != null)
                                this.SiteControl.ClosePane();

                            this.SitesShown = false;
                            break;

                        case Pane_IDs.xtpPaneCompanies:
                            if (this.CompanyControl != null)
                                this.CompanyControl.ClosePane();

                            this.CompaniesShown = false;
                            break;

                        case Pane_IDs.xtpPaneOperators:
                            if (this.OperatorControl != null)
                                this.OperatorControl.ClosePane();

                            this.OperatorsShown = false;
                            break;

                        case Pane_IDs.xtpPaneVariables:
                            if (this.VariablesControl != null)
                                this.VariablesControl.ClosePane();

                            this.VariablesShown = false;
                            break;

                        case Pane_IDs.xtpPaneAnalysisObjects:
                            if (this.AnalysisObjectsControl != null)
                                this.AnalysisObjectsControl.ClosePane();

                            this.AnalysisShown = false;
                            break;

                        case Pane_IDs.xtpPaneTemplates:
                            if (this.TemplatesControl != null)
                                this.TemplatesControl.ClosePane();

                            this.TemplatesShown = false;
                            break;

                        case Pane_IDs.xtpPaneOLAPObjects:
                            if (this.OLAPObjectsControl != null)
                                this.OLAPObjectsControl.ClosePane();

                            this.OLAPObjectsShown = false;
                            break;

                        case Pane_IDs.xtpPaneJobs:
                            if (this.JobsControl != null)
                                this.JobsControl.ClosePane();

                            this.JobsShown = false;
                            break;

                        case Pane_IDs.xtpPaneDiagnostics:
                            if (this.DiagnosticsControl != null)
                                this.DiagnosticsControl.ClosePane();

                            this.DiagnosticsShown = false;
                            break;

                        case Pane_IDs.xtpPaneViewer:
                            if (this.ViewerControl != null)
                                this.ViewerControl.ClosePane();

                            this.ViewerShown = false;
                            break;

                        // The tab container's id does not identify its content, so CurrentPane
                        // chooses which hosted control to close, using the same steps as the
                        // standalone panes.
                        case Pane_IDs.xtpPaneTabContainer:
                            switch (CurrentPane)
                            {
                                case Pane_IDs.xtpPaneServers:
                                    if (this.ServerControl != null)
                                        this.ServerControl.ClosePane();

                                    this.ServersShown = false;
                                    break;

                                case Pane_IDs.xtpPaneSites:
                                    if (this.SiteControl != null)
                                        this.SiteControl.ClosePane();

                                    this.SitesShown = false;
                                    break;

                                case Pane_IDs.xtpPaneCompanies:
                                    if (this.CompanyControl != null)
                                        this.CompanyControl.ClosePane();

                                    this.CompaniesShown = false;
                                    break;

                                case Pane_IDs.xtpPaneOperators:
                                    if (this.OperatorControl != null)
                                        this.OperatorControl.ClosePane();

                                    this.OperatorsShown = false;
                                    break;

                                case Pane_IDs.xtpPaneVariables:
                                    if (this.VariablesControl != null)
                                        this.VariablesControl.ClosePane();

                                    this.VariablesShown = false;
                                    break;

                                case Pane_IDs.xtpPaneAnalysisObjects:
                                    if (this.AnalysisObjectsControl != null)
                                        this.AnalysisObjectsControl.ClosePane();

                                    this.AnalysisShown = false;
                                    break;

                                case Pane_IDs.xtpPaneTemplates:
                                    if (this.TemplatesControl != null)
                                        this.TemplatesControl.ClosePane();

                                    this.TemplatesShown = false;
                                    break;

                                case Pane_IDs.xtpPaneOLAPObjects:
                                    if (this.OLAPObjectsControl != null)
                                        this.OLAPObjectsControl.ClosePane();

                                    this.OLAPObjectsShown = false;
                                    break;

                                case Pane_IDs.xtpPaneJobs:
                                    if (this.JobsControl != null)
                                        this.JobsControl.ClosePane();

                                    this.JobsShown = false;
                                    break;

                                case Pane_IDs.xtpPaneDiagnostics:
                                    if (this.DiagnosticsControl != null)
                                        this.DiagnosticsControl.ClosePane();

                                    this.DiagnosticsShown = false;
                                    break;

                                case Pane_IDs.xtpPaneViewer:
                                    if (this.ViewerControl != null)
                                        this.ViewerControl.ClosePane();

                                    this.ViewerShown = false;
                                    break;
                            }
                            break;
                    }

                    // Hide the control
                    XtremeDockingPane.Pane currentPane = DockingPaneManager.FindPane(e.pane.Id);
                    // Every closing pane is then closed through the manager, including ids the
                    // switch does not list, such as the menu and summary panes. When FindPane
                    // returns null, nothing is closed.
                    if (currentPane != null)
                        currentPane.Close();
                }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, methodName, ex.Message, startDate);

                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, methodName, startDate);
            }
        }
        #endregion

        #region DockingPaneManager_AttachPaneEvent
        /// <summary>
        /// Check the item attached is the menu or summary and add the control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DockingPaneManager_AttachPaneEvent(object sender, AxXtremeDockingPane._DDockingPaneEvents_AttachPaneEvent e)
        {
            DateTime startDate = DateTime.Now;
            string methodName = "DockingPaneManager_AttachPaneEvent";
            if (LogClass.LogRequired)
                startDate = LogClass.WriteMethodStart(ClassName, methodName);

            // Attaching a pane binds a window to it: the menu pane hosts pnlMenu and the summary
            // pane hosts pnlList. Reading Control.Handle creates the control's window handle if it
            // does not exist yet. ToInt32 converts it to the integer the pane's Handle property
            // takes.
            try
            {
                // If loading summary screens
                if (e.item.Id == Pane_IDs.xtpPaneMenu)
                    DockingPaneManager.FindPane(Pane_IDs.xtpPaneMenu).Handle = this.pnlMenu.Handle.ToInt32();

                if (e.item.Id == Pane_IDs.xtpPaneSummary)
                    DockingPaneManager.FindPane(Pane_IDs.xtpPaneSummary).Handle = this.pnlList.Handle.ToInt32();

                // If loading the tab container panes, load user control into correct pane depending on which tool is chosen
                if (e.item.Id == Pane_IDs.xtpPaneTabContainer)
                {
                    // The tab container hosts whichever control CurrentPane names. CurrentPane
                    // must be set, and that control created, before the container attaches.
                    // Otherwise the Handle read throws and the error is reported by the catch.
                    switch (this.CurrentPane)
                    {
                        case Pane_IDs.xtpPaneServers:
                            DockingPaneManager.FindPane(Pane_IDs.xtpPaneTabContainer).Handle = this.ServerControl.Handle.ToInt32();
                            break;

                        case Pane_IDs.xtpPaneSites:
                            DockingPaneManager.FindPane(Pane_IDs.xtpPaneTabContainer).Handle = this.SiteControl.Handle.ToInt32();
                            break;

                        case Pane_IDs.xtpPaneCompanies:
                            DockingPaneManager.FindPane(Pane_IDs.xtpPaneTabContainer).Handle = this.CompanyControl.Handle.ToInt32();
                            break;

                        case Pane_IDs.xtpPaneOperators:
                            DockingPaneManager.FindPane(Pane_IDs.xtpPaneTabContainer).Handle = this.OperatorControl.Handle.ToInt32();
                            break;

                        case Pane_IDs.xtpPaneVariables:
                            DockingPaneManager.FindPane(Pane_IDs.xtpPaneTabContainer).Handle = this.VariablesControl.Handle.ToInt32();
                            break;

                        case Pane_IDs.xtpPaneAnalysisObjects:
                            DockingPaneManager.FindPane(Pane_IDs.xtpPaneTabContainer).Handle = this.AnalysisObjectsControl.Handle.ToInt32();
                            break;

                        case Pane_IDs.xtpPaneTemplates:
                            DockingPaneManager.FindPane(Pane_IDs.xtpPaneTabContainer).Handle = this.TemplatesControl.Handle.ToInt32();
                            break;

                        case Pane_IDs.xtpPaneOLAPObjects:
                            DockingPaneManager.FindPane(Pane_IDs.xtpPaneTabContainer).Handle = this.OLAPObjectsControl.Handle.ToInt32();
                            break;

                        case Pane_IDs.xtpPaneJobs:
                            DockingPaneManager.FindPane(Pane_IDs.xtpPaneTabContainer).Handle = this.JobsControl.Handle.ToInt32();
                            break;

                        case Pane_IDs.xtpPaneDiagnostics:
                            DockingPaneManager.FindPane(Pane_IDs.xtpPaneTabContainer).Handle = this.DiagnosticsControl.Handle.ToInt32();
                            break;

                        case Pane_IDs.xtpPaneViewer:
                            DockingPaneManager.FindPane(Pane_IDs.xtpPaneTabContainer).Handle = this.ViewerControl.Handle.ToInt32();
                            break;
                    }
                }

                // Load control into correct pane
                switch (e.item.Id)
                {
                    // A standalone pane hosts the control with the same id. The tab container id
                    // matches none of these cases, so it keeps the handle set above. Ids not
                    // listed, such as menu and summary, are left as set at the top.
                    case Pane_IDs.xtpPaneServers:
                        DockingPaneManager.FindPane(Pane_IDs.xtpPaneServers).Handle = this.ServerControl.Handle.ToInt32();
                        break;

                    case Pane_IDs.xtpPaneSites:
                        DockingPaneManager.FindPane(Pane_IDs.xtpPaneSites).Handle = this.SiteControl.Handle.ToInt32();
                        break;

                    case Pane_IDs.xtpPaneCompanies:
                        DockingPaneManager.FindPane(Pane_IDs.xtpPaneCompanies).Handle = this.CompanyControl.Handle.ToInt32();
                        break;

                    case Pane_IDs.xtpPaneOperators:
                        DockingPaneManager.FindPane(Pane_IDs.xtpPaneOperators).Handle = this.OperatorControl.Handle.ToInt32();
                        break;

                    case Pane_IDs.xtpPaneVariables:
                        DockingPaneManager.FindPane(Pane_IDs.xtpPaneVariables).Handle = this.VariablesControl.Handle.ToInt32();
                        break;

                    case Pane_IDs.xtpPaneAnalysisObjects:
                        DockingPaneManager.FindPane(Pane_IDs.xtpPaneAnalysisObjects).Handle = this.AnalysisObjectsControl.Handle.ToInt32();
                        break;

                    case Pane_IDs.xtpPaneTemplates:
                        DockingPaneManager.FindPane(Pane_IDs.xtpPaneTemplates).Handle = this.TemplatesControl.Handle.ToInt32();
                        break;

                    case Pane_IDs.xtpPaneOLAPObjects:
                        DockingPaneManager.FindPane(Pane_IDs.xtpPaneOLAPObjects).Handle = this.OLAPObjectsControl.Handle.ToInt32();
                        break;

                    case Pane_IDs.xtpPaneJobs:
                        DockingPaneManager.FindPane(Pane_IDs.xtpPaneJobs).Handle = this.JobsControl.Handle.ToInt32();
                        break;

                    case Pane_IDs.xtpPaneDiagnostics:
                        DockingPaneManager.FindPane(Pane_IDs.xtpPaneDiagnostics).Handle = this.DiagnosticsControl.Handle.ToInt32();
                        break;

                    case Pane_IDs.xtpPaneViewer:
                        DockingPaneManager.FindPane(Pane_IDs.xtpPaneViewer).Handle = this.ViewerControl.Handle.ToInt32();
                        break;
                }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, methodName, ex.Message, startDate);

                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, methodName, startDate);
            }
        }
        #endregion

        #endregion
    }
}
