/*
 * Builds and refreshes the viewer's shortcut tree for the site chosen in the site selector, and
 * sends print and execute requests to the viewer control. LoadUserSites fills the selector from
 * the user's sites. LoadSelectedSite then resolves the chosen entry against the master site list,
 * fills CurrentSite and the OLAP tables, and calls LoadViewerMenuItems. That method rebuilds up to
 * three root groups (templates, books, OLAP cubes) under keyed nodes, each through its own loader.
 * The loaders share trvShortCut, CurrentSite, CurrentUser, ValidSiteSelected and the OLAP tables,
 * so the site must be resolved before the groups are loaded. Every method logs start, end and
 * exceptions through LogClass and rethrows any exception it catches.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.ComponentModel;
using System.Windows.Forms;
using BELMEVEL.Analytics;
using BELMEVEL.Analytics.Classes;

namespace BELMEVEL.Analytics
{
    public partial class FormMain :  Form
    {
        #region Viewer Routines
        /// <summary>
        /// Reads the site text from btnViewerSite and, when it names a real site, loads that site's
        /// connection settings into CurrentSite before rebuilding the shortcut tree.
        /// ValidSiteSelected is true only when a matching row is neither stopped nor locked. The
        /// tree is rebuilt in every case, including the placeholder or an unmatched name; the
        /// loaders then produce empty groups.
        /// </summary>
        private void LoadSelectedSite()
        {
            // Fallback start time; when logging is on it is replaced by the value WriteMethodStart
            // returns, and that value is passed to the end and exception log calls.
            System.DateTime dt1 = System.DateTime.Now;
            string strMethodName = "LoadSelectedSite";

            if (LogClass.LogRequired)
                dt1 = LogClass.WriteMethodStart(ClassName, strMethodName);

            try
            {
                Cursor = Cursors.WaitCursor;
                this.CurrentlySelectedSite = btnViewerSite.Text;
                // Cleared first, so that any exit from the matching below other than the
                // valid-site branch leaves the site marked invalid for the menu loaders.
                ValidSiteSelected = false;

                // An empty selection or the translated placeholder entry counts as no site, and
                // the user is recorded as not logged in to any site (site id 0).
                if (string.IsNullOrEmpty(this.CurrentlySelectedSite) || string.Compare(this.CurrentlySelectedSite, this.TransSelectSite) == 0)
                {
                    CurrentUser.UpdateLoggedIn(false, 0);
                }
                else
                {
                    DataSet dsSites = Helper.MasterDbObj().Site.SelectAll();
                    // An empty string back from CheckBusinessLayerError means the data set carries
                    // no error; any other result skips site matching, and the tree is still
                    // reloaded below.
                    string strError = Helper.CheckBusinessLayerError(dsSites, true, false, Helper.MainForm, MsgClass.Item(160));

                    if (string.IsNullOrEmpty(strError))
                    {
                        if (Helper.SaveBuildAndBOInfo)
                            Helper.SaveDebugFile(dsSites, "FormMain_Viewer_ListOfSites.xml");

                        string reason = string.Empty;
                        string lockedReason = string.Empty;
                        bool siteStopped = false;
                        bool siteLocked = false;
                        DataTable siteDetails = dsSites.Tables["SiteDetails"];

                        // Rows are matched on description text with an ordinal compare. Every
                        // branch inside a match ends with break, so only the first matching row is
                        // used. When no row matches, the login state is not updated here.
                        foreach (DataRow drTempRow in siteDetails.Rows)
                        {
                            if (string.Compare(drTempRow["Site_Description"].ToString(), this.CurrentlySelectedSite) == 0)
                            {
                                // The flag columns must hold text that bool.Parse accepts
                                // ("True"/"False" in any case); anything else throws, and the
                                // catch below logs and rethrows.
                                siteStopped = bool.Parse(drTempRow["Server_Stopped"].ToString());
                                reason = drTempRow["Server_StoppedReason"].ToString();
                                siteLocked = bool.Parse(drTempRow["Site_Locked"].ToString());
                                lockedReason = drTempRow["Site_LockedReason"].ToString();

                                if (siteStopped)
                                {
                                    MsgClass.Display(Helper.MainForm, MessageType.Exclamation, BuildMessage(MsgClass.Item(366, this.CurrentlySelectedSite), reason));

                                    // Resets the selector to list index 1. This is the same number
                                    // LoadUserSites gives the placeholder entry when it adds it.
                                    this.btnViewerSite.ListIndex = 1;
                                    break;
                                }
                                else
                                {
                                    if (siteLocked)
                                    {
                                        MsgClass.Display(Helper.MainForm, MessageType.Exclamation, BuildMessage(MsgClass.Item(367, this.CurrentlySelectedSite), lockedReason));

                                        this.btnViewerSite.ListIndex = 1;
                                        break;
                                    }
                                    else
                                    {
                                        // The site is usable: mark it valid and record the login
                                        // against its numeric id before the remaining connection
                                        // settings are read.
                                        this.ValidSiteSelected = true;
                                        CurrentSite.Description = this.CurrentlySelectedSite;
                                        CurrentSite.SiteId = int.Parse(drTempRow["Site_Id"].ToString());
                                        CurrentUser.UpdateLoggedIn(true, CurrentSite.SiteId);

                                        // The server object receives the row's machine name,
                                        // connection method, admin port, port and web-service flag
                                        // as raw strings.
                                        CurrentSite.SiteServer = new AnalyticsServer(drTempRow["Server_MachineName"].ToString(), drTempRow["Server_Connection_Method"].ToString(), drTempRow["Server_AdminPort"].ToString(), drTempRow["Server_Port"].ToString(), drTempRow["Server_UseWebService"].ToString());

                                        CurrentSite.SqlServer = drTempRow["Site_SQLServer"].ToString();
                                        CurrentSite.UseWindowsNtSecurity = bool.Parse(drTempRow["Site_SQLUseNtSecurity"].ToString());

                                        // Both credentials are cleared first. With Windows NT
                                        // security they stay empty, and values from a previously
                                        // selected site cannot carry over.
                                        CurrentSite.SqlLoginId = CurrentSite.SqlPassword = string.Empty;

                                        if (!CurrentSite.UseWindowsNtSecurity)
                                        {
                                            CurrentSite.SqlLoginId = drTempRow["Site_SQLLoginId"].ToString();

                                            string sqlPassword = drTempRow["Site_SQLPassword"].ToString();
                                            // An empty stored password is left empty rather than
                                            // being passed to DecryptString.
                                            if (!string.IsNullOrEmpty(sqlPassword))
                                                CurrentSite.SqlPassword = GlobalHelper.DecryptString(sqlPassword);
                                        }

                                        CurrentSite.SqlDatabase = drTempRow["Site_SQLDatabase"].ToString();
                                        CurrentSite.OlapVersion = int.Parse(drTempRow["Site_OLAPVersion"].ToString());
                                        CurrentSite.OlapServer = drTempRow["Site_OLAPServer"].ToString();
                                        CurrentSite.OlapDatabase = drTempRow["Site_OLAPDatabase"].ToString();

                                        // Fetches the databases and cubes on the site's OLAP
                                        // server through the utilities service path of the server
                                        // object built above; LoadViewerMenuItemsOlap later reads
                                        // the two tables taken from this result.
                                        OlapDatabases = ServerUtilityTasks.GetOlapDatabases(CurrentSite.OlapServer, true, CurrentSite.SiteServer.UtilitiesServicePath);
                                        // On an error the loop ends without replacing
                                        // OlapDatabaseTable and OlapCubesTable, although
                                        // ValidSiteSelected is already true at this point.
                                        if (!string.IsNullOrEmpty(Helper.CheckBusinessLayerError(OlapDatabases, true, true, this, MsgClass.Item(170, CurrentSite.OlapServer))))
                                            break;

                                        OlapDatabaseTable = OlapDatabases.Tables["OlapDatabases"];
                                        OlapCubesTable = OlapDatabases.Tables["OlapCubes"];
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                // Runs for every outcome above and re-reads the viewer options first, so the
                // groups match the current site state.
                LoadViewerMenuItems(true);

                // Refreshes the trvShortCut reference from GetTreeviewControl before the first
                // root node is selected.
                trvShortCut = GetTreeviewControl();

                // Root nodes exist only for groups the user may see and has switched on, so the
                // tree can be empty and is checked first.
                if (trvShortCut.Nodes.Count > 0)
                    trvShortCut.SelectedNode = trvShortCut.Nodes[0];
            }
            catch (System.Exception exc)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, strMethodName, exc.Message, dt1);

                throw exc;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, strMethodName, dt1);

                // Restored in finally, so the wait cursor is cleared even when an exception is
                // rethrown.
                Cursor = Cursors.Default;
            }
        }
        /// <summary>
        /// Rebuilds the site selector: the translated placeholder first, then each site assigned to
        /// the current user. It then selects the current site, or the user's default site when none
        /// is selected yet.
        /// </summary>
        private void LoadUserSites()
        {
            DateTime dt1 = DateTime.Now;
            string strMethodName = "LoadUserSites";

            if (LogClass.LogRequired)
                dt1 = LogClass.WriteMethodStart(ClassName, strMethodName);

            try
            {
                int siteId = 0;

                // The list is cleared before the placeholder is added, so calling this again does
                // not duplicate entries.
                btnViewerSite.Clear();
                btnViewerSite.AddItem(this.TransSelectSite, 1);

                DataSet dsUserSites = Helper.MasterDbObj().Site.User.SelectByUser(CurrentUser.UserId);
                // The returned error text is not checked here; the method goes straight on to read
                // the SiteUserDetails table.
                Helper.CheckBusinessLayerError(dsUserSites, true, true, Helper.MainForm, MsgClass.Item(181, CurrentUser.UserName));

                DataTable siteDetails = dsUserSites.Tables["SiteUserDetails"];
                string siteDescription = string.Empty;
                // The placeholder holds number 1, so sites are numbered from 2. For example, rows
                // "North", "", "South" become North = 2 and South = 3; the empty description is
                // skipped and does not consume a number.
                int i = 1;

                foreach (DataRow drTempRow in siteDetails.Rows)
                {
                    siteDescription = drTempRow["Site_Description"].ToString();
                    // int.Parse throws on a non-numeric Site_Id, and the catch below logs and
                    // rethrows.
                    siteId = int.Parse(drTempRow["Site_Id"].ToString());

                    // The default site is applied only when nothing is selected yet, so an
                    // existing selection survives a reload of the list.
                    if (siteId == CurrentUser.DefaultSite && string.IsNullOrEmpty(this.CurrentlySelectedSite))
                        this.CurrentlySelectedSite = siteDescription;

                    if (!string.IsNullOrEmpty(siteDescription))
                    {
                        i++;
                        btnViewerSite.AddItem(siteDescription, i);
                    }
                }

                // FindItem is used to move the list position to the entry whose text matches the
                // selected site name.
                if (!string.IsNullOrEmpty(this.CurrentlySelectedSite))
                {
                    this.btnViewerSite.Text = this.CurrentlySelectedSite;
                    this.btnViewerSite.ListIndex = this.btnViewerSite.FindItem(this.CurrentlySelectedSite);
                }
                else
                {
                    btnViewerSite.Text = TransSelectSite;
                    btnViewerSite.ListIndex = 1;
                }
            }
            catch (System.Exception exc)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, strMethodName, exc.Message, dt1);

                throw exc;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, strMethodName, dt1);
            }
        }
        
        #region Shortcut routines
        /// <summary>
        /// Reloads the three shortcut groups in a fixed order and then sorts the whole tree.
        /// Passing true re-reads the user's viewer options first, and those options decide which
        /// groups exist and which are filled.
        /// </summary>
        private void LoadViewerMenuItems(bool ReloadOptions)
        {
            System.DateTime dt1 = System.DateTime.Now;
            string strMethodName = "LoadViewerMenuItems";

            if (LogClass.LogRequired)
                dt1 = LogClass.WriteMethodStart(ClassName, strMethodName);

            try
            {
                if (ReloadOptions)
                    CurrentUser.GetViewerOptions();

                // Each loader receives whether to fill its group. A group can still be created or
                // kept, but left empty, when the site is invalid; whether it exists at all is
                // decided inside the loader from the permission and show options.
                LoadViewerMenuItemsTemplates(this.ValidSiteSelected && CurrentUser.ShowTemplates);
                LoadViewerMenuItemsBooks(this.ValidSiteSelected && CurrentUser.ShowBooks);
                LoadViewerMenuItemsOlap(this.ValidSiteSelected && CurrentUser.ShowCubes);

                // TreeView.Sort orders nodes alphabetically by their Text at every level, so the
                // order in which nodes were added is not kept.
                trvShortCut.Sort();

            }
            catch (System.Exception exc)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, strMethodName, exc.Message, dt1);

                throw exc;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, strMethodName, dt1);
            }
        }
        /// <summary>
        /// Keeps the books root node (key "3_Analytic_Books") in step with the user's permission
        /// and option. The node is created or reused and emptied, or removed when books may not be
        /// shown. Children are loaded only when LoadBooks is true.
        /// </summary>
        private void LoadViewerMenuItemsBooks(bool LoadBooks)
        {
            System.DateTime dt1 = System.DateTime.Now;
            string strMethodName = "LoadViewerMenuItemsBooks";
            
            if (LogClass.LogRequired)
                dt1 = LogClass.WriteMethodStart(ClassName, strMethodName, LoadBooks);

            try
            {
                // Checked before any change, so an existing root is reused instead of added twice;
                // Nodes.Add would accept a second node with the same key.
                bool existingNode = trvShortCut.Nodes.ContainsKey("3_Analytic_Books");

                if (CurrentUser.AllowViewBooks && CurrentUser.ShowBooks)
                {
                    TreeNode myRootNode;

                    if (existingNode)
                        myRootNode = trvShortCut.Nodes["3_Analytic_Books"];
                    else
                        myRootNode = trvShortCut.Nodes.Add("3_Analytic_Books", Helper.Translate("Books"), 0, 0);

                    // Children are always cleared, so a reload replaces the book list; with
                    // LoadBooks false the root stays visible but empty.
                    myRootNode.Nodes.Clear();

                    if (LoadBooks)
                        LoadBookItems(myRootNode);

                    myRootNode.Expand();
                }
                else
                {
                    // Both AllowViewBooks and ShowBooks must hold for the group to exist; if
                    // either is false, any existing books root is dropped.
                    if (existingNode)
                        trvShortCut.Nodes["3_Analytic_Books"].Remove();
                }
            }
            catch (System.Exception exc)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, strMethodName, exc.Message, dt1);

                throw exc;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, strMethodName, dt1);
            }
        }
        /// <summary>
        /// Adds one node per enabled book assigned to the current user for the current site under
        /// GroupNode. Each node is tagged with its book details, and its categories and views are
        /// loaded beneath it.
        /// </summary>
        private void LoadBookItems(TreeNode GroupNode)
        {
            System.DateTime dt1 = System.DateTime.Now;
            string strMethodName = "LoadBookItems";
            
            if (LogClass.LogRequired)
                dt1 = LogClass.WriteMethodStart(ClassName, strMethodName);

            try
            {
                int iSite_Id = 0;
                int iBook_Id = 0;
                string sBook_Description = string.Empty;
                string sBook_Author = string.Empty;
                string sBook_AuthorCode = string.Empty;
                bool bBook_Enabled = false;
                bool bPasswordProtected = false;
                string sPassword = string.Empty;
                string sEncryptedPassword = string.Empty;

                DataSet dsUserBooks = Helper.MasterDbObj().User.Book.SelectByUser(CurrentUser.UserId);
                Helper.CheckBusinessLayerError(dsUserBooks, true, true, Helper.MainForm, MsgClass.Item(185, CurrentUser.UserName));

                DataTable userBookDetails = dsUserBooks.Tables["UserBookDetails"];

                foreach (DataRow dr in userBookDetails.Rows)
                {
                    // Reset per row so that values from an earlier row cannot leak when a TryParse
                    // below fails.
                    iSite_Id = 0;
                    iBook_Id = 0;
                    bBook_Enabled = false;

                    // TryParse leaves 0 on a bad value, so such a row matches only when
                    // CurrentSite.SiteId is also 0.
                    int.TryParse(dr["Site_Id"].ToString(), out iSite_Id);

                    if (iSite_Id == CurrentSite.SiteId)
                    {
                        int.TryParse(dr["Book_Id"].ToString(), out iBook_Id);
                        sBook_Description = dr["Book_Description"].ToString();
                        sBook_Author = dr["Book_Author"].ToString();
                        sBook_AuthorCode = dr["Book_AuthorCode"].ToString();
                        
                        bool.TryParse(dr["Enabled"].ToString(), out bBook_Enabled);

                        sEncryptedPassword = dr["Book_Password"].ToString();
                        sPassword = string.Empty;

                        // An empty stored password stays empty; a book counts as password
                        // protected only when decryption yields a non-empty string.
                        if (!string.IsNullOrEmpty(sEncryptedPassword))
                            sPassword = GlobalHelper.DecryptString(sEncryptedPassword);

                        bPasswordProtected = !string.IsNullOrEmpty(sPassword);

                        if (bBook_Enabled)
                        {
                            // The description is used as both key and text. Disabled books get no
                            // node at all, so their categories and views are not fetched either.
                            TreeNode BookNode  = GroupNode.Nodes.Add(sBook_Description, sBook_Description, 0, 0);
                            BookNode.Tag = new cBookDetails(iBook_Id, bPasswordProtected, bPasswordProtected, sPassword, sBook_Author, sBook_AuthorCode);
                            LoadBookCategoryItems(BookNode, iBook_Id);
                        }
                    }
                }
            }
            catch (System.Exception exc)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, strMethodName, exc.Message, dt1);

                throw exc;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, strMethodName, dt1);
            }
        }
        /// <summary>
        /// Loads the categories of one book, adding each under BookNode with image index 19 and a
        /// cCategoryDetails tag, then loads that category's views.
        /// </summary>
        private void LoadBookCategoryItems(TreeNode BookNode, int Book_Id)
        {
            System.DateTime dt1 = System.DateTime.Now;
            string strMethodName = "LoadBookCategoryItems";

            if (LogClass.LogRequired)
                dt1 = LogClass.WriteMethodStart(ClassName, strMethodName, Book_Id);

            try
            {
                int iCategory_Id = 0;
                string sCategory_Description = string.Empty;
                // The node text is read here so the error message passed to
                // CheckBusinessLayerError can name the book.
                string bookName = BookNode.Text;

                DataSet dsBookCategories = Helper.MasterDbObj().Book.Category.SelectAll(Book_Id);
                Helper.CheckBusinessLayerError(dsBookCategories, true, true, Helper.MainForm, MsgClass.Item(383, bookName));

                DataTable bookCategoryDetails = dsBookCategories.Tables["BookCategoryDetails"];

                foreach (DataRow dr in bookCategoryDetails.Rows)
                {
                    // Unlike the book and template loaders, this uses int.Parse, so a non-numeric
                    // Category_Id throws and is logged and rethrown.
                    iCategory_Id = int.Parse(dr["Category_Id"].ToString());
                    sCategory_Description = dr["Category_Description"].ToString();

                    TreeNode CategoryNode = BookNode.Nodes.Add(sCategory_Description, sCategory_Description, 19, 19);
                    CategoryNode.Tag = new cCategoryDetails(iCategory_Id);

                    LoadBookCategoryViewItems(CategoryNode, iCategory_Id);
                }
            }
            catch (System.Exception exc)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, strMethodName, exc.Message, dt1);

                throw exc;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, strMethodName, dt1);
            }
        }
        /// <summary>
        /// Adds one leaf per view of a category, with image index 11. Each leaf is tagged with its
        /// id and its stored source wrapped in an outer xml element.
        /// </summary>
        private void LoadBookCategoryViewItems(TreeNode CategoryNode, int Category_Id)
        {
            System.DateTime dt1 = System.DateTime.Now;
            string strMethodName = "LoadBookCategoryViewItems";
            int iView_Id = 0;
            string sView_Description = string.Empty;
            string sView_Source = string.Empty;

            if (LogClass.LogRequired)
                dt1 = LogClass.WriteMethodStart(ClassName, strMethodName, Category_Id);

            try
            {
                string categoryName = CategoryNode.Text;
                DataSet dsBookCategoryView = Helper.MasterDbObj().Book.Category.View.SelectAll(Category_Id);
                Helper.CheckBusinessLayerError(dsBookCategoryView, true, true, Helper.MainForm, MsgClass.Item(384, categoryName));
                DataTable bookCategoryViewDetails = dsBookCategoryView.Tables["BookCategoryViewDetails"];

                foreach (DataRow dr in bookCategoryViewDetails.Rows)
                {
                    iView_Id = int.Parse(dr["View_Id"].ToString());
                    sView_Description = dr["View_Description"].ToString();
                    sView_Source = dr["View_Source"].ToString();
                    // The stored source is enclosed in an xml element whose x namespace prefix is
                    // declared with cstEXCEL; for a source S the tag text is "<xml xmlns:x=" +
                    // cstEXCEL + ">" + S + "</xml>".
                    sView_Source = "<xml xmlns:x=" + cstEXCEL + ">" + sView_Source + "</xml>";

                    TreeNode CategoryViewNode = CategoryNode.Nodes.Add(sView_Description, sView_Description, 11, 11);
                    CategoryViewNode.Tag = new cViewDetails(iView_Id, sView_Source);
                }
            }
            catch (System.Exception exc)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, strMethodName, exc.Message, dt1);

                throw exc;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, strMethodName, dt1);
            }
        }
        /// <summary>
        /// Keeps the templates root node (key "3_Analytic_Templates") in step with
        /// AllowViewTemplates and ShowTemplates. When LoadTemplates is true, it fills the node with
        /// the user's enabled templates for the current site and one leaf per template definition.
        /// </summary>
        private void LoadViewerMenuItemsTemplates(bool LoadTemplates)
        {
            System.DateTime dt1 = System.DateTime.Now;
            string strMethodName = "LoadViewerMenuItemsTemplates";

            if (LogClass.LogRequired)
                dt1 = LogClass.WriteMethodStart(ClassName, strMethodName, LoadTemplates);

            try
            {
                bool existingNode = trvShortCut.Nodes.ContainsKey("3_Analytic_Templates");

                if (CurrentUser.AllowViewTemplates && CurrentUser.ShowTemplates)
                {
                    TreeNode myRootNode;

                    if (existingNode)
                        myRootNode = trvShortCut.Nodes["3_Analytic_Templates"];
                    else
                        myRootNode = trvShortCut.Nodes.Add("3_Analytic_Templates", Helper.Translate("Analytic Templates"), 0, 0);

                    // Cleared on every call, so a reload rebuilds the template list instead of
                    // appending to it.
                    myRootNode.Nodes.Clear();

                    if (LoadTemplates)
                    {
                        DataSet dsUserTemplates = Helper.MasterDbObj().User.Template.SelectByUser(CurrentUser.UserId);
                        Helper.CheckBusinessLayerError(dsUserTemplates, true, true, Helper.MainForm, MsgClass.Item(182, CurrentUser.UserName));
                        DataTable userTemplateDetails = dsUserTemplates.Tables["UserTemplateDetails"];

                        foreach (DataRow drUserTemplateRow in userTemplateDetails.Rows)
                        {
                            // Declared inside the loop so each row starts from zero/false; a
                            // failed TryParse leaves these defaults.
                            int iSite_Id = 0;
                            int iTemplate_Id = 0;
                            bool bTemplate_Enabled = false;
                            string sTemplate_Name = string.Empty;

                            int.TryParse(drUserTemplateRow["Site_Id"].ToString(), out iSite_Id);

                            if (iSite_Id == CurrentSite.SiteId)
                            {
                                int.TryParse(drUserTemplateRow["Template_Id"].ToString(), out iTemplate_Id);
                                bool.TryParse(drUserTemplateRow["Enabled"].ToString(), out bTemplate_Enabled);
                                sTemplate_Name = drUserTemplateRow["Template_Name"].ToString();

                                if (bTemplate_Enabled)
                                {
                                    TreeNode TemplateNode = myRootNode.Nodes.Add(sTemplate_Name, sTemplate_Name, 0, 0);
                                    TemplateNode.Tag = new cTemplateDetails(iTemplate_Id);
                                    // Definitions are fetched per enabled template after its node
                                    // has been added, so a template whose definitions fail to load
                                    // still appears, without children.
                                    DataSet dsTemplateDefinitions = Helper.MasterDbObj().Template.Definitions.SelectAll(iTemplate_Id);

                                    // Here the error check's result decides whether definitions
                                    // are read; a non-empty error text skips only this template.
                                    if (string.IsNullOrEmpty(Helper.CheckBusinessLayerError(dsTemplateDefinitions, true, false, Helper.MainForm, MsgClass.Item(259, sTemplate_Name))))
                                    {
                                        DataTable templateDevfinitionsDetails = dsTemplateDefinitions.Tables["TemplateDefinitionsDetails"];

                                        foreach (DataRow drTemplateDefinition in templateDevfinitionsDetails.Rows)
                                        {
                                            string measured = drTemplateDefinition["Template_Measured"].ToString();
                                            string evalstr = drTemplateDefinition["Template_OlapStatement"].ToString();

                                            // Each definition becomes a leaf with image index 11,
                                            // keyed and labelled by its Template_Measured value.
                                            TreeNode TemplateDefinitionNode = TemplateNode.Nodes.Add(measured, measured, 11, 11);

                                            // A statement starting with "with " (any case) loses
                                            // its first four characters before MemberClause is
                                            // prefixed. "WITH MEMBER [M] AS 1" becomes
                                            // MemberClause + " MEMBER [M] AS 1", so the keyword is
                                            // dropped and only MemberClause precedes the rest;
                                            // other statements are appended unchanged.
                                            if (evalstr.StartsWith("with ", StringComparison.OrdinalIgnoreCase))
                                                TemplateDefinitionNode.Tag = MemberClause + evalstr.Substring(4);
                                            else
                                                TemplateDefinitionNode.Tag = MemberClause + evalstr;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    myRootNode.Expand();
                }
                else
                {
                    if (existingNode)
                        trvShortCut.Nodes["3_Analytic_Templates"].Remove();
                }
            }
            catch (System.Exception exc)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, strMethodName, exc.Message, dt1);

                throw exc;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, strMethodName, dt1);
            }
        }
        /// <summary>
        /// Keeps the OLAP root node (key "3_OLAP_Cubes") in step with AllowViewCubes and ShowCubes.
        /// When LoadOLAP is true and the site's OLAP tables are loaded, it lists server databases
        /// with the user's enabled cubes beneath them.
        /// </summary>
        private void LoadViewerMenuItemsOlap(bool LoadOLAP)
        {
            System.DateTime dt1 = System.DateTime.Now;
            string strMethodName = "LoadViewerMenuItemsOlap";

            if (LogClass.LogRequired)
                dt1 = LogClass.WriteMethodStart(ClassName, strMethodName, LoadOLAP);

            try
            {
                bool existingNode = trvShortCut.Nodes.ContainsKey("3_OLAP_Cubes");

                if (CurrentUser.AllowViewCubes && CurrentUser.ShowCubes)
                {
                    TreeNode myRootNode;

                    if (existingNode)
                        myRootNode = trvShortCut.Nodes["3_OLAP_Cubes"];
                    else
                        myRootNode = trvShortCut.Nodes.Add("3_OLAP_Cubes", Helper.Translate("OLAP Cubes"), 0, 0);

                    myRootNode.Nodes.Clear();

                    // OlapDatabaseTable is filled by LoadSelectedSite; while it is still null the
                    // group is shown empty.
                    if (LoadOLAP && OlapDatabaseTable != null)
                    {
                        DataSet dsUserCubes = Helper.MasterDbObj().User.Cube.SelectByUser(CurrentUser.UserId);
                        Helper.CheckBusinessLayerError(dsUserCubes, true, true, Helper.MainForm, MsgClass.Item(184, CurrentUser.UserName));
                        DataTable userCubeDetails = dsUserCubes.Tables["UserCubeDetails"];
                        
                        foreach (DataRow drOlapDatabaseRow in OlapDatabaseTable.Rows)
                        {
                            string databaseName = drOlapDatabaseRow["DatabaseName"].ToString();

                            // A database is listed when it is the site's own OLAP database or is
                            // not in AnalyticsOlapDatabases, so the other named databases in that
                            // collection are hidden.
                            if (string.Compare(databaseName, CurrentSite.OlapDatabase) == 0 || !AnalyticsOlapDatabases.Contains(databaseName))
                            {
                                // The database node is added before its cubes are checked, so a
                                // database with no enabled cubes still appears, empty. The
                                // "OLAPDatabase" tag is what SetupExecute tests on a parent node
                                // to detect a cube.
                                TreeNode AnalyticsOlapServerDatabaseNode = myRootNode.Nodes.Add(databaseName, databaseName, 17, 17);
                                AnalyticsOlapServerDatabaseNode.Tag = "OLAPDatabase";

                                // For each listed database every cube row is scanned and, for each
                                // cube of that database, every user cube row. The work grows with
                                // databases × cubes × user rows.
                                foreach (DataRow drOlapCubeRow in OlapCubesTable.Rows)
                                {
                                    string databaseNameWithCube = drOlapCubeRow["DatabaseName"].ToString();

                                    if (string.Compare(databaseName, databaseNameWithCube) == 0)
                                    {
                                        string cubeName = drOlapCubeRow["CubeName"].ToString();

                                        foreach (DataRow drUserCubeRow in userCubeDetails.Rows)
                                        {
                                            int site_Id = 0;
                                            bool cube_Enabled = false;

                                            int.TryParse(drUserCubeRow["Site_Id"].ToString(), out site_Id);

                                            string cube_Name = drUserCubeRow["Cube_Name"].ToString();

                                            // A cube is shown only when a user row for the current
                                            // site names it exactly (ordinal compare) and is
                                            // enabled.
                                            if (site_Id == CurrentSite.SiteId && string.Compare(cubeName, cube_Name) == 0)
                                            {
                                                bool.TryParse(drUserCubeRow["Enabled"].ToString(), out cube_Enabled);

                                                if(cube_Enabled)
                                                {
                                                    TreeNode AnalyticsOlapServerDatabaseCubeNode = AnalyticsOlapServerDatabaseNode.Nodes.Add(cubeName, cubeName, 18, 18);
                                                    // The tag is a ready query: MemberClause followed by
                                                    // a select with empty NON EMPTY sets on rows and
                                                    // columns from the bracketed cube name.
                                                    AnalyticsOlapServerDatabaseCubeNode.Tag = MemberClause + " Select NON EMPTY {} ON ROWS, NON EMPTY {} ON COLUMNS from [" + cubeName + "]";
                                                    // Stops at the first enabled match, so duplicate
                                                    // user rows for the same cube do not add the cube
                                                    // twice.
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    myRootNode.Expand();
                }
                else
                {
                    if (existingNode)
                        trvShortCut.Nodes["3_OLAP_Cubes"].Remove();
                }
            }
            catch (System.Exception exc)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, strMethodName, exc.Message, dt1);

                throw exc;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, strMethodName, dt1);
            }
        }
        #endregion

        /// <summary>
        /// Sends preview (Preview true) or print (false) to the viewer control; with no viewer
        /// control loaded nothing happens.
        /// </summary>
        private void PrintCurrent(bool Preview)
        {
            DateTime dt1 = System.DateTime.Now;
            string strMethodName = "PrintCurrent";

            if (LogClass.LogRequired)
                dt1 = LogClass.WriteMethodStart(ClassName, strMethodName, Preview);

            try
            {
                if (this.ViewerControl != null)
                {
                    if (Preview)
                        this.ViewerControl.Preview();
                    else
                        this.ViewerControl.Print();
                }
            }
            catch (System.Exception exc)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, strMethodName, exc.Message, dt1);

                throw exc;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, strMethodName, dt1);
            }
        }
        /// <summary>
        /// Refreshes only the group that holds the current selection: the root that is selected or,
        /// as ContainsNode reports, contains the selected node. Viewer options are not re-read and
        /// the tree is not re-sorted here, unlike LoadViewerMenuItems.
        /// </summary>
        private void ReloadViewerMenu()
        {
            System.DateTime dt1 = System.DateTime.Now;
            string strMethodName = "ReloadViewerMenu";

            if (LogClass.LogRequired)
                dt1 = LogClass.WriteMethodStart(ClassName, strMethodName);

            try
            {
                // The tree reference is taken again before the root nodes are looked up by key.
                trvShortCut = GetTreeviewControl();

                // The string indexer returns null for a missing key, so groups that are switched
                // off are skipped by the null checks below.
                TreeNode templatesNode = trvShortCut.Nodes["3_Analytic_Templates"];
                TreeNode booksNode = trvShortCut.Nodes["3_Analytic_Books"];
                TreeNode cubesNode = trvShortCut.Nodes["3_OLAP_Cubes"];
                TreeNode selectedNode = trvShortCut.SelectedNode;

                if (templatesNode != null)
                {
                    if (templatesNode == selectedNode || ContainsNode(templatesNode.Nodes, selectedNode))
                        LoadViewerMenuItemsTemplates(this.ValidSiteSelected && CurrentUser.ShowTemplates);
                }

                if (booksNode != null)
                {
                    if (selectedNode == booksNode || ContainsNode(booksNode.Nodes, selectedNode))
                        LoadViewerMenuItemsBooks(this.ValidSiteSelected && CurrentUser.ShowBooks);
                }

                if (cubesNode != null)
                {
                    if (selectedNode == cubesNode || ContainsNode(cubesNode.Nodes, selectedNode))
                        LoadViewerMenuItemsOlap(this.ValidSiteSelected && CurrentUser.ShowCubes);
                }


            }
            catch (System.Exception exc)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, strMethodName, exc.Message, dt1);

                throw exc;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, strMethodName, dt1);
            }
        }
        /// <summary>
        /// Starts an in-place rename of a book view node after CheckOpenBookPassword passes,
        /// returning at once when the check fails. Label editing is switched on for the tree before
        /// BeginEdit, since TreeNode.BeginEdit requires LabelEdit to be true.
        /// </summary>
        private void RenameBook()
        {
            System.DateTime dt1 = System.DateTime.Now;
            string strMethodName = "RenameBook";

            if (LogClass.LogRequired)
                dt1 = LogClass.WriteMethodStart(ClassName, strMethodName);

            try
            {
                TreeNode bookCategoryNode = null;
                TreeNode bookCategoryViewNode = null;

                
                if(!CheckOpenBookPassword(out bookCategoryNode, out bookCategoryViewNode))
                    return;
                
                // The rename starts only when the password check supplied a view node; otherwise
                // nothing further happens.
                if (bookCategoryViewNode != null)
                {
                    // The first out node must carry a cBookDetails tag, or this cast throws; the
                    // details are kept in CurrentBookDetails while the edit is open.
                    this.CurrentBookDetails = (cBookDetails)bookCategoryNode.Tag;
                    
                    // The view node is selected before editing starts.
                    trvShortCut.SelectedNode = bookCategoryViewNode;
                    trvShortCut.LabelEdit = true;
                    bookCategoryNode.Tag = this.CurrentBookDetails;
                    bookCategoryViewNode.BeginEdit();
                }
            }
            catch (System.Exception exc)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, strMethodName, exc.Message, dt1);

                throw exc;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, strMethodName, dt1);
            }
        }
        /// <summary>
        /// Maps the depth of the selected shortcut to an execute mode for the viewer control. With
        /// zero-based TreeNode levels, a level 2 node is a template definition, book category or
        /// cube, and a level 3 node is a book view. Mode 0 (roots, templates, books, databases)
        /// sends nothing.
        /// </summary>
        private void SetupExecute()
        {
            System.DateTime dt1 = System.DateTime.Now;
            string strMethodName = "SetupExecute";

            if (LogClass.LogRequired)
                dt1 = LogClass.WriteMethodStart(ClassName, strMethodName);

            try
            {
                int mySelection = 0;

                if (selectedShortcutNode != null)
                {
                    // Level is read from trvShortCut.SelectedNode, although the guard above tests
                    // selectedShortcutNode.
                    int level = trvShortCut.SelectedNode.Level;
                    if (level == 2)
                        mySelection = 1;

                    if (level == 3)
                        mySelection = 2;

                    // Checked after the level tests so it overrides mode 1. A level 2 node whose
                    // parent tag reads "OLAPDatabase" (ignoring case) is a cube, set in
                    // LoadViewerMenuItemsOlap, and runs as mode 3.
                    if (level == 2 && String.Compare(trvShortCut.SelectedNode.Parent.Tag.ToString(), "olapdatabase", true) == 0)
                        mySelection = 3;

                    // Execute is called only for a recognised mode and only when a viewer control
                    // is loaded.
                    if (mySelection != 0 && this.ViewerControl != null)
                        ViewerControl.Execute(mySelection);
                }
            }
            catch (System.Exception exc)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, strMethodName, exc.Message, dt1);

                throw exc;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, strMethodName, dt1);
            }
        }
        #endregion
    }
}
