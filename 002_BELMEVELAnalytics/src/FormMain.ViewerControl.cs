/*
 * Drives the viewer side of the main form. It switches viewer commands and export buttons on or
 * off from the form's selection flags and installed-application flags. It creates and shows the
 * viewer control for the selected shortcut tree node, and it flips the user's books, cubes and
 * templates display settings. ShowViewerControl builds the FormViewer on first use, puts it in a
 * docking pane and closes the summary pane. It then derives a display type and the OLAP server,
 * database, cube and MDX text from the node's place in the tree before calling LoadControl. Small
 * nested classes hold details that tree nodes carry in their Tag.
 */
using System;
using System.Windows.Forms;
using System.Security.Principal;

using BELMEVEL.Analytics.Classes;
using BELMEVEL.Analytics.Interfaces;

namespace BELMEVEL.Analytics
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Recomputes the viewer's enable flags from the form's current state: printing needs a
        /// valid site, the viewer menu showing and Excel installed, and every other command needs
        /// at least a detail level selected.
        /// </summary>
        void SetViewerMenuState()
        {
            // Only exception logging uses this start time here, since no WriteMethodStart call is
            // made in this method.
            DateTime StartTime = System.DateTime.Now;
            string methodName = "SetViewerMenuState";

            try
            {
                // Before ShowViewerControl has created the viewer there is nothing to update, so
                // the flags are silently skipped.
                if (ViewerControl == null) { return; }

                ViewerControl.EnablePrint = ValidSiteSelected && ShowingViewerMenu && ExcelInstalled;
                ViewerControl.EnableUpdateView = BookSelected && DetailLevelSelected;
                ViewerControl.EnableExecute = DetailLevelSelected;
                ViewerControl.EnableSynchronize = DetailLevelSelected;

                // Chained assignment gives the popup button and the viewer's export flag the same
                // computed value, so the two never disagree after this call.
                btnPopupExportPowerPoint.Enabled = ViewerControl.EnableExportPPoint = DetailLevelSelected && PowerPointInstalled;
                btnPopupExportWord.Enabled = ViewerControl.EnableExportWord = DetailLevelSelected && WordInstalled;
            }
            catch (Exception ex)
            {
                // Logs the failure with the start time and passes the exception on to the caller.
                if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, methodName, ex.Message, StartTime); }
                throw ex;
            }
        }

        #region ViewerMethods

        // This method call when we want to display the FormViewer control and load the requested options.
        // Going forward assumption is if this call is made we want to display the Viewer control.
        void ShowViewerControl()
        {
            DateTime StartTime = DateTime.Now;
            string methodName = "ShowViewerControl";
            if (LogClass.LogRequired) { StartTime = LogClass.WriteMethodStart(ClassName, methodName); }

            try
            {
                // While a new view is being added the call does nothing at all, so no pane is
                // created and no summary pane is closed.
                if (AddingNewView) { return; }
                // Check to see if the control has been loaded.
                // If not then create it and add a handler to it for catching events from the control.
                if (ViewerControl == null)
                {
                    if (LogClass.LogRequired) { LogClass.WriteMethodMessage(ClassName, methodName, "Creating Viewer control object"); }
                    ViewerControl = new FormViewer();
                    ViewerControl.Dock = DockStyle.Fill;
                    // The UpdateView handler is attached only inside this creation branch, so
                    // later calls reuse the control without adding duplicate handlers.
                    ViewerControl.UpdateView += new EventHandler(ViewerControl_UpdateView);
                    ViewerControl.CreateChildControl();
                }
                // Marks the viewer as the current pane before the pane object is created.
                CurrentPane = PANE_VIEWER;
                // Create a docking pane Viewer to hold the Viewer control.
                // If we are using the default of a single (not separate) viewer pane then if we have closed the pane we just re-use the existing one.
                CreatePaneObject("Viewer", BELMEVEL.Analytics.Classes.CurrentUser.SeperatePanes ? PANE_VIEWER : (int)enumPane.Viewer);

                // With the introduction of the Smart panes/Unified viewer we always want to remove the visibility of the initial
                // summary pane if the viewer pane is visible.
                if (!DockingPaneManager.FindPane((int)enumPane.Summary).Closed)
                {
                    // ViewerClosedSummary records that the viewer, not the user, hid the summary
                    // pane.
                    DockingPaneManager.FindPane((int)enumPane.Summary).Closed = true;
                    ViewerClosedSummary = true;
                }

                // Get the OLAP details from the Analytic Manager cube, Book or Template (if applicable).
                string OlapCube = string.Empty;
                string OlapDatabase = string.Empty;
                // The server defaults to the current site's server, so a node that matches no
                // branch still loads with this server, empty database, cube and MDX, and display
                // type 0.
                string OlapServer = BELMEVEL.Analytics.Classes.CurrentSite.OlapServer;
                string MdxStatement = string.Empty;

                // Get the currently selected treeview node.
                TreeNode CurrentNode = selectedShortcutNode;
                if (CurrentNode == null)
                {
                    if (LogClass.LogRequired) { LogClass.WriteMethodMessage(ClassName, methodName, "Selected node not found"); }
                    // Leaves after the pane has been created and the summary closed, but before
                    // anything is loaded into the viewer.
                    return;
                }
                int NodeLevel = CurrentNode.Level;

                // Set the Viewer initial display type.
                // 0 = no display, 1 = MDX passed, 2 = User View passed, 3 = OLAP Report passed
                int DisplayType = 0;

                // Have to check to see if the selected node has been passed as a book, template or viewer.
                TreeNode templateNode = trvShortCut.Nodes["3_Analytic_Templates"];
                if (templateNode == null && LogClass.LogRequired) { LogClass.WriteMethodMessage(ClassName, methodName, "Template node not found"); }

                TreeNode booksNode = trvShortCut.Nodes["3_Analytic_Books"];
                if (booksNode == null && LogClass.LogRequired) { LogClass.WriteMethodMessage(ClassName, methodName, "Book node not found"); }

                TreeNode olapDatasourceNode = trvShortCut.Nodes["3_OLAP_Cubes"];
                if (olapDatasourceNode == null && LogClass.LogRequired) { LogClass.WriteMethodMessage(ClassName, methodName, "Cube node not found"); }

                // See if we have a book/template publication.
                // There may be more than one so re-check until we either get a match or exhaust the sub levels.
                bool bFoundSource = true;
                // bFoundSource starts true. It is cleared when the node has no Tag, or when
                // ContainsNode places it under templates but it is not level 2, under books but
                // not level 3, or under cubes but not level 2.
                if (CurrentNode.Tag == null)
                {
                    bFoundSource = false;
                }
                else
                {
                    if (templateNode != null && ContainsNode(templateNode.Nodes, CurrentNode) && NodeLevel != 2)
                    {
                        bFoundSource = false;
                    }
                    if (bFoundSource && booksNode != null && ContainsNode(booksNode.Nodes, CurrentNode) && NodeLevel != 3)
                    {
                        bFoundSource = false;
                    }
                    if (bFoundSource && olapDatasourceNode != null && ContainsNode(olapDatasourceNode.Nodes, CurrentNode) && NodeLevel != 2)
                    {
                        bFoundSource = false;
                    }
                }

                string NodeText = CurrentNode.Text;
                if (LogClass.LogRequired) { LogClass.WriteMethodMessage(ClassName, methodName, "Selected node name: " + NodeText); }
                string NodeParentText = CurrentNode.Parent == null ? string.Empty : CurrentNode.Parent.Text;
                if (LogClass.LogRequired) { LogClass.WriteMethodMessage(ClassName, methodName, "Selected node's parent name: " + NodeParentText); }

                if (bFoundSource)
                {
                    // If the node is a template from the templates branch then extract the OLAP details and store them.
                    if (NodeLevel == 2 && CurrentNode.Parent.Tag.GetType() == typeof(cTemplateDetails))
                    {
                        DisplayType = (int)eCommandType.Template;
                        OlapServer = BELMEVEL.Analytics.Classes.CurrentSite.OlapServer;
                        OlapDatabase = BELMEVEL.Analytics.Classes.CurrentSite.OlapDatabase;
                        MdxStatement = CurrentNode.Tag.ToString();
                        string FromString = MdxStatement;
                        // Example: for "SELECT x ON 0 FROM [Sales] WHERE y" the text after "FROM"
                        // is " [Sales] WHERE y", cutting at "WHERE" leaves " [Sales] ", and
                        // trimming gives "[Sales]". A match at index 0 or no match leaves the text
                        // uncut.
                        int Location = FromString.IndexOf("from", StringComparison.OrdinalIgnoreCase);
                        if (Location > 0) { FromString = FromString.Substring(Location + 4); }
                        Location = FromString.IndexOf("where", StringComparison.OrdinalIgnoreCase);
                        if (Location > 0) { FromString = FromString.Substring(0, Location); }
                        OlapCube = FromString.Trim();
                    }

                    // If the node is a user view from the user view branch then extract the required query and store it.
                    if (NodeLevel == 3)
                    {
                        DisplayType = (int)eCommandType.View;
                        CurrentViewDetails = (cViewDetails)CurrentNode.Tag;
                        MdxStatement = CurrentViewDetails.Source;
                    }

                    // The parent Tag's text is compared case-insensitively with "olapdatabase".
                    // This test runs after the template test, so at level 2 it overrides that
                    // display type if both match.
                    if (NodeLevel == 2 && String.Compare(CurrentNode.Parent.Tag.ToString(), "olapdatabase", true) == 0)
                    {
                        DisplayType = (int)eCommandType.OlapReport;

                        // Cube and database names come from the tree's SelectedNode and its
                        // parent, not from CurrentNode.
                        OlapCube = trvShortCut.SelectedNode.Text;
                        OlapDatabase = trvShortCut.SelectedNode.Parent.Text;
                        MdxStatement = CurrentNode.Tag.ToString();
                    }
                }
                if (LogClass.LogRequired) { LogClass.WriteMethodMessage(ClassName, methodName, "OLAP Server: " + OlapServer); }
                if (LogClass.LogRequired) { LogClass.WriteMethodMessage(ClassName, methodName, "OLAP Database: " + OlapDatabase); }
                if (LogClass.LogRequired) { LogClass.WriteMethodMessage(ClassName, methodName, "OLAP Cube: " + OlapCube); }
                if (LogClass.LogRequired) { LogClass.WriteMethodMessage(ClassName, methodName, "Type of Command: " + DisplayType); }
                // The MDX text is written to the log only for templates.
                if (LogClass.LogRequired && DisplayType == (int)eCommandType.Template) { LogClass.WriteMethodMessage(ClassName, methodName, "MDX Statement: " + MdxStatement); }

                // The viewer receives display type 0 with empty database, cube and MDX when no
                // source was matched.
                ViewerControl.LoadControl(MdxStatement, DisplayType, OlapServer, OlapDatabase, OlapCube);
                ViewerShown = true;

                // Pane settings are saved once the viewer has been loaded.
                SaveCurrentPaneSettings();
                if (BELMEVEL.Analytics.Classes.CurrentUser.SeperatePanes)
                {
                    // With separate panes the viewer's own pane is selected, and ViewerShown stays
                    // true.
                    DockingPaneManager.FindPane(PANE_VIEWER).Select();
                }
                else
                {
                    // In the shared pane the viewer control is attached by its window handle as an
                    // Int32, and ViewerShown is then reset to false.
                    DockingPaneManager.FindPane((int)enumPane.Viewer).Handle = ViewerControl.Handle.ToInt32();
                    DockingPaneManager.FindPane((int)enumPane.Viewer).Select();
                    ViewerShown = false;
                }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, methodName, ex.Message, StartTime); }
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, methodName, StartTime); }
            }
        }

        /// <summary>
        /// CheckState true asks to hide books. Hiding goes ahead only when CheckHideMenu returns
        /// true; showing (CheckState false) skips that check. Either way, ShowBooks is set to the
        /// opposite of CheckState and the viewer menu is rebuilt.
        /// </summary>
        void ToggleViewBooks(bool CheckState)
        {
            DateTime StartTime = System.DateTime.Now;
            string methodName = "ToggleViewBooks";
            if (LogClass.LogRequired)  
            { 
                StartTime = LogClass.WriteMethodStart(ClassName, methodName, CheckState); 
            }

            try
            {
                // Example: CheckState true with CheckHideMenu false returns here, so ShowBooks and
                // the menu are left unchanged.
                if (CheckState && !CheckHideMenu()) { return; }
                BELMEVEL.Analytics.Classes.CurrentUser.ShowBooks = !CheckState;
                // The menu is reloaded with false after each accepted change, so the new setting
                // shows at once.
                LoadViewerMenuItems(false);
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, methodName, ex.Message, StartTime); }
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, methodName, StartTime); }
            }
        }

        /// <summary>
        /// Same rule as ToggleViewBooks, applied to ShowCubes: hiding needs CheckHideMenu to return
        /// true, and showing always proceeds.
        /// </summary>
        void ToggleViewCubes(bool CheckState)
        {
            DateTime StartTime = System.DateTime.Now;
            string methodName = "ToggleViewCubes";

            if (LogClass.LogRequired) 
            { 
                StartTime = LogClass.WriteMethodStart(ClassName, methodName, CheckState);
            }

            try
            {
                if (CheckState && !CheckHideMenu()) { return; }
                BELMEVEL.Analytics.Classes.CurrentUser.ShowCubes = !CheckState;
                LoadViewerMenuItems(false);
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, methodName, ex.Message, StartTime); }
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, methodName, StartTime); }
            }
        }

        /// <summary>
        /// Same rule as ToggleViewBooks, applied to ShowTemplates, followed by a menu reload.
        /// </summary>
        void ToggleViewTemplates(bool CheckState)
        {
            DateTime StartTime = System.DateTime.Now;
            string methodName = "ToggleViewTemplates";
            if (LogClass.LogRequired) 
            { 
                StartTime = LogClass.WriteMethodStart(ClassName, methodName, CheckState); 
            }

            try
            {
                if (CheckState && !CheckHideMenu()) { return; }
                BELMEVEL.Analytics.Classes.CurrentUser.ShowTemplates = !CheckState;
                LoadViewerMenuItems(false);
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, methodName, ex.Message, StartTime); }
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, methodName, StartTime); }
            }
        }

        /// <summary>
        /// Holds a template id. ShowViewerControl uses the exact type of a parent node's Tag to
        /// recognise template nodes.
        /// </summary>
        internal class cTemplateDetails
        {
            internal int TemplateId;

            internal cTemplateDetails(int id)
            {
                TemplateId = id;
            }
        }

        // Track the details of a book tag.
        internal class cBookDetails
        {
            /// <summary>
            /// Book fields are set once in the constructor and have no validation; the password is
            /// stored as passed.
            /// </summary>
            internal int BookId;
            internal bool PromptToOpen;
            internal bool PromptToSave;
            internal string Password;
            internal string AuthorName;
            internal string AuthorCode;

            internal cBookDetails(int id, bool promptToOpen, bool promptToSave, string password, string authorName, string authorCode)
            {
                BookId = id;
                PromptToOpen = promptToOpen;
                PromptToSave = promptToSave;
                Password = password;
                AuthorName = authorName;
                AuthorCode = authorCode;
            }
        }

        // Track the details of a category tag.
        internal class cCategoryDetails
        {
            /// <summary>
            /// Holds only the category id given to the constructor.
            /// </summary>
            internal int CategoryId;

            internal cCategoryDetails(int id)
            {
                CategoryId = id;
            }
        }

        // Track the details of a view tag.
        internal class cViewDetails
        {
            internal int ViewId;
            /// <summary>
            /// Query text that ShowViewerControl passes to the viewer as the MDX statement for a
            /// user view.
            /// </summary>
            internal string Source;

            internal cViewDetails(int id, string source)
            {
                ViewId = id;
                Source = source;
            }
        }

        /// <summary>
        /// Export targets with fixed values 0 and 1, so code that converts to int gets stable
        /// numbers.
        /// </summary>
        enum eExportType
        {
            Word = 0,
            PowerPoint = 1
        }

        #endregion
    }
}
