/*
 * Builds an MDX WITH MEMBER clause from stored variables, loads site OLAP database names,
 * classifies the node selected in the shortcut tree, and creates, edits, deletes and exports the
 * books, categories and views shown in that tree. In the books branch, books sit at tree level 1,
 * categories at level 2 and views at level 3. CheckOpenBookPassword maps any of these back to its
 * book node and asks once for the book's password, clearing PromptToOpen on the node's tag so
 * later edits skip the prompt. Methods share form state: selectedShortcutNode, the Current*Details
 * objects and the selection flags set by GetViewerSelectedItem. Each method logs its start, any
 * exception and its end through LogClass when LogRequired is set, and rethrows exceptions to its
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using BELMEVEL.Analytics.Classes;

namespace BELMEVEL.Analytics
{
    public partial class FormMain : Form
    {
        #region My Functions / Procedures

        /// <summary>
        /// Build the MEMBER clause from the defined variables
        /// </summary>
        void LoadGlobalVariables()
        {
            // MethodStartTime starts as the local clock time and is replaced by the logger's own
            // start stamp only when logging is on, so the end and exception entries measure from
            // the same point.
            DateTime MethodStartTime = DateTime.Now; const string sMethodName = "LoadGlobalVariables";
            if (LogClass.LogRequired) MethodStartTime = LogClass.WriteMethodStart(ClassName, sMethodName);
            try
            {
                // get the current defined variables
                DataSet ds = Helper.MasterDbObj().Variables.SelectAll();
                // Data-layer failures are reported with message 205 before the rows are read; the
                // result string of the check is not used here.
                Helper.CheckBusinessLayerError(ds, true, true, Helper.MainForm, MsgClass.Item(205));

                // The counter only marks the first row: MemberClause is reset to "WITH " there, so
                // rows from an earlier call are not carried over. With no rows MemberClause is
                // left as it was.
                int counter = 0;
                string sVariableName = string.Empty;
                string sValue = string.Empty;

                DataTable dt = ds.Tables["VariableDetails"];

                foreach (DataRow dr in dt.Rows)
                {
                    if (counter++ == 0)
                        MemberClause = "WITH ";

                    sVariableName = dr["Variable_Name"].ToString();
                    sValue = dr["Variable_Value"].ToString();

                    // Each row appends one calculated member with its value placed between single
                    // quotes as stored. Example: rows (A, 1+2) and (B, 3) give "WITH MEMBER
                    // [Measures].[A] as '1+2' MEMBER [Measures].[B] as '3' ", keeping a trailing
                    // space so more text can follow.
                    MemberClause += string.Format("MEMBER [Measures].[{0}] as '{1}' ", sVariableName, sValue);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged with the method's start time and then rethrown, so the
                // caller still sees the failure.
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, MethodStartTime);
                throw ex;
            }
            finally
            {
                // Runs on normal return, early return and exception alike, so every logged start
                // has a matching end entry.
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, sMethodName, MethodStartTime);
            }
        }

        /// <summary>
        /// Load the cube information for the analytics olap database combo
        /// </summary>
        void LoadAnalyticsOlapDatabases()
        {
            DateTime MethodStartTime = DateTime.Now; const string sMethodName = "LoadAnalyticsOlapDatabases";
            if (LogClass.LogRequired) MethodStartTime = LogClass.WriteMethodStart(ClassName, sMethodName);
            try
            {
                // A new list is made on each call, so names from an earlier load are dropped; if
                // the site check below reports an error the list stays empty.
                AnalyticsOlapDatabases = new List<string>();

                DataSet ds = Helper.MasterDbObj().Site.SelectAll();
                // A null or empty result from the check lets the site rows be read; any other
                // result leaves the list empty. The false flag here differs from the true used by
                // the other calls in this file.
                if (string.IsNullOrEmpty(Helper.CheckBusinessLayerError(ds, true, false, Helper.MainForm, MsgClass.Item(160)))) // Unable to gather site details
                {
                    // One entry is added per site row, in row order; duplicate database names are
                    // kept as separate entries.
                    DataTable dt = ds.Tables["SiteDetails"];

                    foreach (DataRow dr in dt.Rows)
                        AnalyticsOlapDatabases.Add(dr["Site_OLAPDatabase"].ToString());
                }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, MethodStartTime);
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, sMethodName, MethodStartTime);
            }
        }

        void GetViewerSelectedItem()
        {
            DateTime MethodStartTime = DateTime.Now; const string sMethodName = "GetViewerSelectedItem";
            if (LogClass.LogRequired) MethodStartTime = LogClass.WriteMethodStart(ClassName, sMethodName);
            try
            {
                // All flags and counters are cleared first, so a node under none of the three
                // roots, or no node at all, leaves every flag false and TreeLevel and BookCount at
                // zero.
                TemplateSelected = BookSelected = CubeSelected = DetailLevelSelected = ValidSiteSelected = false;
                TreeLevel = BookCount = 0;

                // check a valid option is available in the combobox or we could run into issues when selecting a site (because it can't be parsed to its proper type)
                string sSite = btnViewerSite.Text;
                // String.Compare with no options is case-sensitive and culture-aware; the site
                // counts as valid whenever the button text differs from the TransSelectSite prompt
                // text.
                ValidSiteSelected = !(String.Compare(sSite, TransSelectSite) == 0);

                TreeNode currNode = selectedShortcutNode;
                // With no remembered node the method returns early; the finally block still writes
                // the end log entry.
                if (currNode == null)
                {
                    if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, sMethodName, "An error occurred retriving the selected viewer node");
                    return;
                }

                if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, sMethodName, "Selected node: " + currNode.Text);


                // Level counts from the top of the tree, so a root node is 0 and its direct
                // children are 1.
                TreeLevel = currNode.Level;

                // Templates
                TreeNode TplRootNode = null;
                // The Nodes indexer looks up a top-level node by its Name key and gives null when
                // none matches, so a hidden or missing branch just leaves its flag false.
                TplRootNode = trvShortCut.Nodes["3_Analytic_Templates"]; // hard-coded value .. has to be an identifier of the image location supplied to FormSettings
                if (TplRootNode != null)
                    TemplateSelected = (selectedShortcutNode == TplRootNode) || ContainsNode(TplRootNode.Nodes, currNode);

                // Books
                TreeNode BookRootNode = null;
                BookRootNode = trvShortCut.Nodes["3_Analytic_Books"]; // hard-coded value .. has to be an identifier of the image location supplied to FormSettings
                BookCount = 0;
                if (BookRootNode != null)
                {
                    // The flag is true for the root itself or for any node at any depth beneath
                    // it, found by the recursive ContainsNode search.
                    BookSelected = (selectedShortcutNode == BookRootNode) || ContainsNode(BookRootNode.Nodes, currNode);
                    // Only direct children of the books root are counted, which are the books
                    // themselves, not their categories or views.
                    BookCount = BookRootNode.Nodes.Count;
                }

                // OLAP Cubes
                TreeNode CubeRootNode = null;
                CubeRootNode = trvShortCut.Nodes["3_OLAP_Cubes"]; // hard-coded value .. has to be an identifier of the image location supplied to FormSettings
                if (CubeRootNode != null)
                    CubeSelected = (selectedShortcutNode == CubeRootNode) || ContainsNode(CubeRootNode.Nodes, currNode);

                // A detail level is reached only when the node lies in a branch and its depth
                // equals that branch's viewer level. For example, if BookViewerLevel were 3, a
                // view under a book category would set it, while the book node at level 1 would
                // not.
                DetailLevelSelected =
                    ((TemplateSelected == true && TreeLevel == TemplateViewerLevel)
                    || (BookSelected == true && TreeLevel == BookViewerLevel)
                    || (CubeSelected == true && TreeLevel == CubeViewerLevel));
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, MethodStartTime);
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, sMethodName, MethodStartTime);
            }
        }

        /// <summary>
        /// Check that more than one shortcut branch is visible to the current user
        /// </summary>
        bool CheckHideMenu()
        {
            DateTime MethodStartTime = DateTime.Now; const string sMethodName = "CheckHideMenu";
            if (LogClass.LogRequired) MethodStartTime = LogClass.WriteMethodStart(ClassName, sMethodName);
            try
            {
                // Counts how many of the three branches the current user may see.
                int visibleCount = 0;
                if (CurrentUser.ShowTemplates)
                    visibleCount++;
                if (CurrentUser.ShowBooks)
                    visibleCount++;
                if (CurrentUser.ShowCubes)
                    visibleCount++;

                // Exactly one visible branch shows message 361 and returns false; zero branches
                // return false without a message, and two or three return true.
                if (visibleCount == 1)
                    MsgClass.Display(Helper.MainForm, MessageType.OK, MsgClass.Item(361));

                return visibleCount > 1;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, MethodStartTime);
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, sMethodName, MethodStartTime);
            }
        }

        /// <summary>
        /// Returns true only when a book node can be found for the current selection and, if the
        /// book asks for a password, the dialog was not cancelled. Both out nodes are set for the
        /// caller, and CurrentBookDetails is left pointing at the book's details.
        /// </summary>
        bool CheckOpenBookPassword(out TreeNode BookNode, out TreeNode SelectedNode)
        {
            DateTime MethodStartTime = DateTime.Now; const string sMethodName = "CheckOpenBookPassword";
            if (LogClass.LogRequired) MethodStartTime = LogClass.WriteMethodStart(ClassName, sMethodName);
            int level;
            try
            {
                // Out parameters must be assigned before any return, so both start as null and
                // stay null on the early false paths.
                BookNode = SelectedNode = null;  // for the out/ref value if we fail in here somewhere
                if (selectedShortcutNode == null)
                    return false;

                SelectedNode = selectedShortcutNode; // this incase we've right clicked

                level = SelectedNode.Level;
                // Levels 1, 2 and 3 are a book, a category and a view, and are walked up to the
                // book. Level 0, a root node, or any deeper level leaves BookNode null and the
                // method returns false.
                switch (level)
                {
                    case 1:
                        BookNode = SelectedNode;
                        break;
                    case 2:
                        BookNode = SelectedNode.Parent;
                        break;
                    case 3:
                        BookNode = SelectedNode.Parent.Parent;
                        break;
                }

                if (BookNode == null)
                    return false;

                // The book node's Tag must hold a cBookDetails; any other object makes the cast
                // throw, which is logged and rethrown.
                CurrentBookDetails = (cBookDetails)BookNode.Tag; // object/string/integer etc

                if (CurrentBookDetails.PromptToOpen)
                {
                    // Only a Cancel result stops the open; any other dialog result counts as a
                    // correct password.
                    using (FormBookPassword BookPassword = new FormBookPassword(0, CurrentBookDetails.Password))

                    if (BookPassword.ShowDialog(this) == DialogResult.Cancel)
                        return false;

                    // Clearing the flag and storing the details back on the node means later calls
                    // for the same book skip the dialog while that node exists.
                    CurrentBookDetails.PromptToOpen = false;
                    BookNode.Tag = CurrentBookDetails;  // update the open flag
                }

                return true;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, MethodStartTime);
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, sMethodName, MethodStartTime);
            }
        }

        /// <summary>
        /// Searches the collection depth first for the very same node object, not for a node with
        /// equal text, descending into children before moving to the next sibling. An empty
        /// collection returns false.
        /// </summary>
        bool ContainsNode(TreeNodeCollection NodeList, TreeNode NodeToFind)
        {
            DateTime MethodStartTime = DateTime.Now; const string sMethodName = "ContainsNode";
            if (LogClass.LogRequired) MethodStartTime = LogClass.WriteMethodStart(ClassName, sMethodName);
            bool found = false;
            try
            {
                // The loop stops at the first match; each recursive call also writes its own start
                // and end log entries when logging is on.
                foreach (TreeNode node in NodeList)
                {
                    if ((node == NodeToFind)) // object references
                    {
                        found = true;
                        break;
                    }
                    // Children are searched only when present, and a match anywhere below ends the
                    // search with true.
                    if ((node.Nodes.Count > 0) && ContainsNode(node.Nodes, NodeToFind))
                    {
                        found = true;
                        break;
                    }
                }
                return found;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, MethodStartTime);
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, sMethodName, MethodStartTime);
            }
        }

        string BuildMessage(string ErrorMessage, string Reason)
        {
            DateTime MethodStartTime = DateTime.Now; const string sMethodName = "BuildMessage";
            // The message text and reason are passed to the start log entry as well.
            if (LogClass.LogRequired) MethodStartTime = LogClass.WriteMethodStart(ClassName, sMethodName, ErrorMessage, Reason);

            try
            {
                // The result is the error text, one blank line, then message 364 filled with the
                // reason; a null or empty reason is replaced by message 365.
                System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
                strBuilder.Append(ErrorMessage);
                strBuilder.Append(Environment.NewLine);
                strBuilder.Append(Environment.NewLine);
                strBuilder.Append(MsgClass.Item(364, string.IsNullOrEmpty(Reason) ? MsgClass.Item(365) : Reason));

                return strBuilder.ToString();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, MethodStartTime);
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, sMethodName, MethodStartTime);
            }
        }

        /// <summary>
        /// Opens the book edit form for the book behind the current selection, whether a book,
        /// category or view is selected, after the password check.
        /// </summary>
        void EditBook()
        {
            DateTime MethodStartTime = DateTime.Now;
            const string sMethodName = "EditBook";
            if (LogClass.LogRequired) MethodStartTime = LogClass.WriteMethodStart(ClassName, sMethodName);

            try
            {
                TreeNode BookNode = null;
                TreeNode SelectedNode = null;

                if (CheckOpenBookPassword(out BookNode, out SelectedNode) == false)
                    return;

                // CheckOpenBookPassword has already set CurrentBookDetails from the same tag; this
                // reads it again from the returned book node.
                CurrentBookDetails = (cBookDetails)BookNode.Tag;

                // A new form is made on each call and its BookSaved event is wired to
                // BookForm_BookSaved before it is shown modally, so the handler is in place for
                // any save made in the dialog.
                BookForm = new FormBook(CurrentBookDetails.BookId);  // database book.BookId
                BookForm.BookSaved += new EventHandler(BookForm_BookSaved);
                BookForm.ShowDialog(Helper.MainForm);
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, MethodStartTime);
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, sMethodName, MethodStartTime);
            }
        }

        void AddNewBook()
        {
            DateTime MethodStartTime = DateTime.Now;
            const string sMethodName = "AddNewBook";
            if (LogClass.LogRequired) MethodStartTime = LogClass.WriteMethodStart(ClassName, sMethodName);

            try
            {
                // The constructor without a book id is used for a new book; save handling goes
                // through the same BookSaved handler as editing.
                BookForm = new FormBook();
                BookForm.BookSaved += new EventHandler(BookForm_BookSaved);
                BookForm.ShowDialog(Helper.MainForm);
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, MethodStartTime);
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, sMethodName, MethodStartTime);
            }
        }

        // Category
        void AddCategory()
        {
            // Adds a category under the book of the current selection, so choosing a category or a
            // view still adds the new category at book level.
            DateTime MethodStartTime = DateTime.Now; const string sMethodName = "AddCategory";
            if (LogClass.LogRequired) MethodStartTime = LogClass.WriteMethodStart(ClassName, sMethodName);
            try
            {
                TreeNode BookNode = null;
                TreeNode SelectedNode = null;

                if (CheckOpenBookPassword(out BookNode, out SelectedNode) == false)
                    return;

                CurrentBookDetails = (cBookDetails)BookNode.Tag;

                int iDbId = 0;
                // The category id passed is -1 and the name is the TransNewCategory text; the
                // returned data set carries the stored row. Message 382 names the category and
                // book if the save fails.
                DataSet ds = Helper.MasterDbObj().Book.Category.Update(-1, CurrentBookDetails.BookId, TransNewCategory);
                Helper.CheckBusinessLayerError(ds, true, true, this, MsgClass.Item(382, new string[] { TransNewCategory, BookNode.Text }));

                // get our saved branch ID
                DataTable dtNew = ds.Tables["BookCategoryDetails"];
                // The new id is read from the first returned row; with no rows or a non-numeric
                // value iDbId stays 0 and that 0 is stored in the node's tag.
                if (dtNew.Rows.Count > 0)
                    int.TryParse(dtNew.Rows[0]["Category_Id"].ToString(), out iDbId);

                // The tree node is added only after the save succeeded, with image index 19 in the
                // tree's image list and a cCategoryDetails tag holding the database id.
                TreeNode NewNode = BookNode.Nodes.Add(TransNewCategory);
                NewNode.ImageIndex = 19;  // Image List order
                NewNode.SelectedImageIndex = 19;  // Image List order
                NewNode.Tag = new cCategoryDetails(iDbId);

                NewNode.EnsureVisible();
                trvShortCut.SelectedNode = NewNode;

                // Label editing is switched on for the whole tree and started on the new node, so
                // the user can rename the placeholder category at once.
                trvShortCut.LabelEdit = true;
                NewNode.BeginEdit();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, MethodStartTime);
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, sMethodName, MethodStartTime);
            }
        }

        // View
        void AddView()
        {
            DateTime MethodStartTime = DateTime.Now; const string sMethodName = "AddView";
            if (LogClass.LogRequired) MethodStartTime = LogClass.WriteMethodStart(ClassName, sMethodName);
            try
            {
                // The remembered node is used first, which covers a right click that did not move
                // the selection.
                TreeNode SelectedNode = selectedShortcutNode; // this incase we've right clicked
                // When there is no remembered selection, the node under the cursor is tried.
                // Cursor.Position is given in screen coordinates, so it is converted to tree-client coordinates.
                if (SelectedNode == null)
                    SelectedNode = trvShortCut.GetNodeAt(trvShortCut.PointToClient(Cursor.Position));

                if (SelectedNode == null)
                    return;

                // The chosen node must be a category: its Tag is cast to cCategoryDetails and its
                // parent is taken as the book, so any other kind of node makes a cast throw.
                CurrentCategoryDetails = (cCategoryDetails)SelectedNode.Tag;

                // A category's parent is its book, whose password is asked for once before changes.
                TreeNode BookNode = SelectedNode.Parent;
                CurrentBookDetails = (cBookDetails)BookNode.Tag;
                if (CurrentBookDetails.PromptToOpen)
                {
                    using (FormBookPassword BookPassword = new FormBookPassword(0, CurrentBookDetails.Password))
                    if (BookPassword.ShowDialog(this) == DialogResult.Cancel)
                        return;

                    CurrentBookDetails.PromptToOpen = false;
                    BookNode.Tag = CurrentBookDetails;  // update the open flag
                }

                // The flag is left set after the method ends and is not cleared here.
                AddingNewView = true; // be able to show the message
                string reportData = string.Empty;
                if (ViewerControl != null)
                {
                    // one of them will always be empty so just add both together
                    reportData = ViewerControl.PivotData + ViewerControl.ChartData;
                }

                int iDbId = 0;
                // Like AddCategory, -1 is passed as the view id, here with the category id, the
                // TransNewView name and the report data. Message 392 names the view and category
                // if the save fails.
                DataSet ds = Helper.MasterDbObj().Book.Category.View.Update(-1, CurrentCategoryDetails.CategoryId, TransNewView, reportData);
                Helper.CheckBusinessLayerError(ds, true, true, this, MsgClass.Item(392, new string[] { TransNewView, SelectedNode.Text }));

                // get our saved branch ID
                DataTable dtNew = ds.Tables["BookCategoryViewDetails"];
                // The first returned row gives the new view id; without one the id stays 0.
                if (dtNew.Rows.Count > 0)
                    int.TryParse(dtNew.Rows[0]["View_Id"].ToString(), out iDbId);

                // The view node uses image index 11 and keeps both its id and the report data in
                // its tag.
                TreeNode NewNode = SelectedNode.Nodes.Add(TransNewView);
                NewNode.ImageIndex = 11;           // Image List order
                NewNode.SelectedImageIndex = 11;   // Image List order
                NewNode.Tag = new cViewDetails(iDbId, reportData);

                NewNode.EnsureVisible();
                trvShortCut.SelectedNode = NewNode;

                // As with a new category, label editing starts on the new node so it can be
                // renamed straight away.
                trvShortCut.LabelEdit = true;
                NewNode.BeginEdit();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, MethodStartTime);
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, sMethodName, MethodStartTime);
            }
        }

        // form delete procedure
        void DeleteBookItem()
        {
            DateTime MethodStartTime = DateTime.Now; const string sMethodName = "DeleteBookItem";
            if (LogClass.LogRequired) MethodStartTime = LogClass.WriteMethodStart(ClassName, sMethodName);
            try
            {
                TreeNode BookNode = null;
                TreeNode SelectedNode = null;

                // The password check runs before any delete, so a locked book cannot lose items
                // until its password is given.
                if (CheckOpenBookPassword(out BookNode, out SelectedNode) == false)
                    return;

                if (SelectedNode == null)
                {
                    MsgClass.Display(Helper.MainForm, MessageType.Error, MsgClass.Item(369));
                    if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, sMethodName, "Nothing selected");
                    return;
                }

                // The depth of the selection picks what is deleted: 1 is a whole book, 2 a
                // category and 3 a single view; other levels do nothing.
                switch (SelectedNode.Level)
                {
                    case 1:
                        DeleteBookItemBook(BookNode);
                        break;
                    case 2:
                        DeleteBookItemCategroy(BookNode, SelectedNode);
                        break;
                    case 3:
                        DeleteBookItemView(BookNode, SelectedNode);
                        break;
                }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, MethodStartTime);
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, sMethodName, MethodStartTime);
            }
        }

        // form internal delete procedure
        void DeleteBookItemBook(TreeNode BookNode)
        {
            DateTime MethodStartTime = DateTime.Now; const string sMethodName = "DeleteBookItemBook";
            if (LogClass.LogRequired) MethodStartTime = LogClass.WriteMethodStart(ClassName, sMethodName);
            try
            {
                string sBookName = BookNode.Text;
                // Any answer other than Yes ends the method with nothing deleted.
                if (MsgClass.Display(Helper.MainForm, MessageType.YesNo, MsgClass.Item(370, new string[] { sBookName })) != DialogResult.Yes)
                    return;

                if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, sMethodName, string.Format("Deleting Book id '{0}'", CurrentBookDetails.BookId));

                CurrentBookDetails = (cBookDetails)BookNode.Tag;

                // Categories are read from the database rather than from the tree, so categories
                // with no node in the tree are deleted too.
                DataSet ds = Helper.MasterDbObj().Book.Category.SelectAll(CurrentBookDetails.BookId);
                Helper.CheckBusinessLayerError(ds, true, true, Helper.MainForm, MsgClass.Item(383, new string[] { sBookName }));

                DataTable dt = ds.Tables["BookCategoryDetails"];

                // For each category its views are deleted before the category itself, and each
                // step is checked with its own message. A non-numeric Category_Id makes int.Parse
                // throw and stops the loop with earlier deletes already done.
                foreach (DataRow row in dt.Rows)
                {
                    int iCategoryId = int.Parse(row["Category_Id"].ToString());
                    string sCategoryName = row["Category_Description"].ToString();

                    string sDelete = Helper.MasterDbObj().Book.Category.View.DeleteAll(iCategoryId);
                    Helper.CheckBusinessLayerError(sDelete, true, true, Helper.MainForm, MsgClass.Item(389, new string[] { sCategoryName }));

                    sDelete = Helper.MasterDbObj().Book.Category.Delete(iCategoryId);
                    Helper.CheckBusinessLayerError(sDelete, true, true, Helper.MainForm, MsgClass.Item(390, new string[] { sCategoryName, sBookName }));
                }

                // Delete Book table
                string sResult = Helper.MasterDbObj().Book.DeleteByBook(CurrentBookDetails.BookId);
                Helper.CheckBusinessLayerError(sResult, true, true, Helper.MainForm, MsgClass.Item(371, new string[] { sBookName }));

                // send a success message and reload shortcut bars
                MsgClass.Display(Helper.MainForm, MessageType.OK, MsgClass.Item(372, new string[] { sBookName }));

                // The books root is selected before the book node is removed, so the tree's
                // selection never rests on a detached node.
                trvShortCut.SelectedNode = trvShortCut.Nodes["3_Analytic_Books"]; // hard-coded value .. has to be an identifier of the image location supplied to FormSettings
                trvShortCut.Nodes["3_Analytic_Books"].Nodes.Remove(BookNode);
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, MethodStartTime);
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, sMethodName, MethodStartTime);
            }
        }

        // form internal delete procedure
        void DeleteBookItemCategroy(TreeNode BookNode, TreeNode CategoryNode)
        {
            DateTime MethodStartTime = DateTime.Now; const string sMethodName = "DeleteBookItemCategroy";
            if (LogClass.LogRequired) MethodStartTime = LogClass.WriteMethodStart(ClassName, sMethodName);
            try
            {
                // Names are captured before the node is removed so they can still fill the
                // messages.
                string sCategoryName = CategoryNode.Text;
                string sBookName = BookNode.Text;
                CurrentBookDetails = (cBookDetails)BookNode.Tag;
                CurrentCategoryDetails = (cCategoryDetails)CategoryNode.Tag;

                // Any answer other than Yes returns with the tree and database unchanged.
                if (MsgClass.Display(Helper.MainForm, MessageType.YesNo, MsgClass.Item(373, new string[] { sCategoryName, sBookName })) != DialogResult.Yes)
                    return;

                if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, sMethodName, string.Format("Deleting Category '{0}'", sCategoryName));

                // The node is removed from the tree first, then the views and the category row are
                // deleted, in that order.
                BookNode.Nodes.Remove(CategoryNode);

                // All views of the category are deleted before the category row.
                string sDelete = Helper.MasterDbObj().Book.Category.View.DeleteAll(CurrentCategoryDetails.CategoryId);
                Helper.CheckBusinessLayerError(sDelete, true, true, Helper.MainForm, MsgClass.Item(389, new string[] { sCategoryName }));

                sDelete = Helper.MasterDbObj().Book.Category.Delete(CurrentCategoryDetails.CategoryId);
                Helper.CheckBusinessLayerError(sDelete, true, true, Helper.MainForm, MsgClass.Item(390, new string[] { sCategoryName, sBookName }));

                MsgClass.Display(Helper.MainForm, MessageType.OK, MsgClass.Item(374, new string[] { sCategoryName, sBookName }));
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, MethodStartTime);
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, sMethodName, MethodStartTime);
            }
        }

        // form internal delete procedure
        void DeleteBookItemView(TreeNode BookNode, TreeNode ViewNode)
        {
            DateTime MethodStartTime = DateTime.Now; const string sMethodName = "DeleteBookItemView";
            if (LogClass.LogRequired) MethodStartTime = LogClass.WriteMethodStart(ClassName, sMethodName);
            try
            {
                // A view's parent node is its category, whose name is used in the messages.
                TreeNode CategoryNode = ViewNode.Parent;
                string sViewName = ViewNode.Text;
                string sCategoryName = CategoryNode.Text;
                CurrentBookDetails = (cBookDetails)BookNode.Tag;
                CurrentCategoryDetails = (cCategoryDetails)CategoryNode.Tag;
                CurrentViewDetails = (cViewDetails)ViewNode.Tag;

                if (MsgClass.Display(Helper.MainForm, MessageType.YesNo, MsgClass.Item(375, new string[] { sViewName, sCategoryName })) != DialogResult.Yes)
                    return;

                if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, sMethodName, string.Format("Deleting View '{0}'", sViewName));

                // The view node leaves the tree before its database row is deleted by ViewId.
                CategoryNode.Nodes.Remove(ViewNode);

                string sDelete = Helper.MasterDbObj().Book.Category.View.Delete(CurrentViewDetails.ViewId);
                Helper.CheckBusinessLayerError(sDelete, true, true, Helper.MainForm, MsgClass.Item(390, new string[] { sViewName, sCategoryName }));

                MsgClass.Display(Helper.MainForm, MessageType.OK, MsgClass.Item(376, new string[] { sViewName, sCategoryName }));
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, MethodStartTime);
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, sMethodName, MethodStartTime);
            }
        }

        void ExportCurrent(eExportType ExportType)
        {
            DateTime MethodStartTime = System.DateTime.Now;
            const string sMethodName = "ExportCurrent";
            if (LogClass.LogRequired) MethodStartTime = LogClass.WriteMethodStart(ClassName, sMethodName, ExportType.ToString());

            try
            {
                // Without an open viewer control nothing is exported.
                if (ViewerControl != null)
                {
                    // Only Word and PowerPoint are handled; any other export type does nothing.
                    switch (ExportType)
                    {
                        case eExportType.Word:
                            ViewerControl.ExportWord();
                            break;
                        case eExportType.PowerPoint:
                            ViewerControl.ExportPowerPoint();
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, MethodStartTime);
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, sMethodName, MethodStartTime);
            }
        }

        #endregion
    }
}
