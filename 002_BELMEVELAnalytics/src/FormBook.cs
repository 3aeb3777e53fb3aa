/*
 * Edits one book record for the current site: it creates a new book when built without an id, or
 * loads an existing one, and lets the user set its description, an optional password and which
 * site users may use it. On load, TranslateForm runs first, then SetupForm fills the user list,
 * fills either new-book defaults or the stored book, and validates. ValidateForm runs again on
 * each field leave and each user check change, and sets whether Save is enabled. Enter in any
 * input, or the Save button, calls SaveBook, and BookSaved is raised only when it returns true.
 * mBookId chooses between the create and update paths throughout, and UserDoc caches the operator
 * list between LoadUsers calls.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Xml;

namespace BELMEVEL.Analytics
{
    public partial class FormBook : Form
    {
        /// <summary>
        /// Read only to fill the error messages in LoadBook; the form never copies txtDescription
        /// into it, so those messages show whatever value the caller assigned.
        /// </summary>
        public string mDescription { get; set; }
        /// <summary>
        /// A negative value means a new book: SetupForm fills defaults, LoadUsers pre-checks the
        /// current user, and SaveBook looks up the id the database assigned.
        /// </summary>
        private int mBookId;
        private string mAuthor;
        private string mPassword;
        private string mContent;
        /// <summary>
        /// Filled by TranslateForm and null before it runs; SetupForm and SaveBook both read these,
        /// so TranslateForm must run first.
        /// </summary>
        private string TransNewBook;
        private string TransDefaultCategory;
        /// <summary>
        /// Cached operator list; LoadUsers fetches it only while this is null, and FormBook_Load
        /// clears it so each load fetches a fresh copy.
        /// </summary>
        private XmlDocument UserDoc;
        /// <summary>
        /// Passed as the class name in every LogClass call in this form.
        /// </summary>
        private string ClassName = "BELMEVEL.Analytics.FormBook";

        //'Events.
        public event EventHandler BookSaved;

        #region Constructor
        /// <summary>
        /// New-book form: mBookId -1 sends SetupForm down the defaults path.
        /// </summary>
        public FormBook()
        {
            InitializeComponent();
            mBookId = -1;
            mDescription = string.Empty;
            mAuthor = string.Empty; 
            mPassword = string.Empty; 
            mContent = string.Empty;
        }

        /// <summary>
        /// Existing-book form; any negative BookId is handled exactly like the parameterless
        /// constructor.
        /// </summary>
        public FormBook(int BookId)
        {
            InitializeComponent();
            mBookId = BookId;
            mDescription = string.Empty;
            mAuthor = string.Empty; 
            mPassword = string.Empty; 
            mContent = string.Empty;
        }
        #endregion Constructor

        #region Controls
        /// <summary>
        /// Grid key down event to process enter key
        /// </summary>
        /// <param name="sender">Event source object</param>
        /// <param name="e">Parameter for keys handled in FormYellow_KeyDown</param>
        private void FormBook_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // The start time is passed to the exception log; handlers that call WriteMethodStart
            // replace it with that call's return value.
            DateTime dtMethod = DateTime.Now;
            string method = "FormBook_PreviewKeyDown";

            try
            {
                // Escape closes the form without saving or validating.
                if (e.KeyCode == Keys.Escape)
                    this.Close();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, method, ex.Message, dtMethod);
                BELMEVEL.Analytics.Classes.MsgClass.DisplayCritical(this, ex.Message);
            }
        }

        private void txtDescription_Leave(object sender, EventArgs e)
        {
            DateTime dtMethod = DateTime.Now;
            string method = "txtDescription_Leave";
            if (LogClass.ServerLogRequired) dtMethod = LogClass.WriteMethodStart(ClassName, method);

            try
            {
                // Re-validates on every leave; ValidateForm queries the site's book list each time
                // to check for duplicates.
                ValidateForm();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, method, ex.Message, dtMethod);
                BELMEVEL.Analytics.Classes.MsgClass.DisplayCritical(this, ex.Message);
            }
            finally { if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, method, dtMethod); }
        }

        private void txtDescription_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            DateTime dtMethod = DateTime.Now;
            string method = "txtDescription_PreviewKeyDown";

            try
            {
                // Enter saves directly; the null sender and args are forwarded by btnSave_Click to
                // BookSaved subscribers.
                if (e.KeyCode == Keys.Return)
                    btnSave_Click(null, null);
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, method, ex.Message, dtMethod);
                BELMEVEL.Analytics.Classes.MsgClass.DisplayCritical(this, ex.Message);
            }
        }

        private void txtPassword_Leave(object sender, EventArgs e)
        {
            DateTime dtMethod = DateTime.Now;
            string method = "txtPassword_Leave";
            if (LogClass.ServerLogRequired) dtMethod = LogClass.WriteMethodStart(ClassName, method);

            try
            {
                ValidateForm();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, method, ex.Message, dtMethod);
                BELMEVEL.Analytics.Classes.MsgClass.DisplayCritical(this, ex.Message);
            }
            finally { if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, method, dtMethod); }
        }

        private void txtPassword_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            DateTime dtMethod = DateTime.Now;
            string method = "txtPassword_PreviewKeyDown";

            try
            {
                // Same Enter-to-save path as the description box; SaveBook re-validates, so a
                // mismatched repeat blocks the save.
                if (e.KeyCode == Keys.Return)
                    btnSave_Click(null, null);
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, method, ex.Message, dtMethod);
                BELMEVEL.Analytics.Classes.MsgClass.DisplayCritical(this, ex.Message);
            }
        }

        private void txtRepeatPassword_Leave(object sender, EventArgs e)
        {
            DateTime dtMethod = DateTime.Now;
            string method = "txtRepeatPassword_Leave";
            if (LogClass.ServerLogRequired) dtMethod = LogClass.WriteMethodStart(ClassName, method);

            try
            {
                ValidateForm();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, method, ex.Message, dtMethod);
                BELMEVEL.Analytics.Classes.MsgClass.DisplayCritical(this, ex.Message);
            }
            finally { if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, method, dtMethod); }
        }

        private void txtRepeatPassword_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            DateTime dtMethod = DateTime.Now;
            string method = "txtRepeatPassword_PreviewKeyDown";

            try
            {
                // Enter here saves the same way as in the other inputs.
                if (e.KeyCode == Keys.Return)
                    btnSave_Click(null, null);
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, method, ex.Message, dtMethod);
                BELMEVEL.Analytics.Classes.MsgClass.DisplayCritical(this, ex.Message);
            }
        }

        private void lvUsers_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            DateTime dtMethod = DateTime.Now;
            string method = "lvUsers_ItemChecked";
            if (LogClass.ServerLogRequired) dtMethod = LogClass.WriteMethodStart(ClassName, method);

            try
            {
                // This event can also be raised by code that sets Checked, such as LoadBook, so
                // validation may run while the form is still loading.
                ValidateForm();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, method, ex.Message, dtMethod);
                BELMEVEL.Analytics.Classes.MsgClass.DisplayCritical(this, ex.Message);
            }
            finally { if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, method, dtMethod); }
        }

        private void lvUsers_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            DateTime dtMethod = DateTime.Now;
            string method = "lvUsers_PreviewKeyDown";

            try
            {
                // Enter in the user list saves, using the same null-argument call as the text
                // boxes.
                if (e.KeyCode == Keys.Return)
                    btnSave_Click(null, null);
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, method, ex.Message, dtMethod);
                BELMEVEL.Analytics.Classes.MsgClass.DisplayCritical(this, ex.Message);
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            DateTime dtMethod = DateTime.Now;
            string method = "btnSave_Click";
            if (LogClass.ServerLogRequired) dtMethod = LogClass.WriteMethodStart(ClassName, method);

            try
            {
                // BookSaved is raised only after a successful SaveBook; the form stays open, so
                // closing it is left to subscribers.
                if (SaveBook())
                    if (BookSaved != null) BookSaved(sender, e);
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, method, ex.Message, dtMethod);
                BELMEVEL.Analytics.Classes.MsgClass.DisplayCritical(this, ex.Message);
            }
            finally { if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, method, dtMethod); }
        }

        private void FormBook_Load(object sender, EventArgs e)
        {
            DateTime dtMethod = DateTime.Now;
            string method = "FormBook_Load";
            if (LogClass.ServerLogRequired) dtMethod = LogClass.WriteMethodStart(ClassName, method);

            try
            {
                // Translation must come first because SetupForm writes TransNewBook into the
                // description box.
                TranslateForm();
                // Clearing the cache makes LoadUsers fetch the operator list again for this load.
                UserDoc = null;
                SetupForm();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, method, ex.Message, dtMethod);
                BELMEVEL.Analytics.Classes.MsgClass.DisplayCritical(this, ex.Message);
            }
            finally { if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, method, dtMethod); }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DateTime dtMethod = DateTime.Now;
            string method = "btnCancel_Click";
            if (LogClass.ServerLogRequired) dtMethod = LogClass.WriteMethodStart(ClassName, method);

            try
            {
                Close();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, method, ex.Message, dtMethod);
                BELMEVEL.Analytics.Classes.MsgClass.DisplayCritical(this, ex.Message);
            }
            finally { if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, method, dtMethod); }
        }
        #endregion Controls
    
        #region Help Functions
        /// <summary>
        /// Initialize form
        /// </summary>
        private void SetupForm()
        {
            DateTime dtMethod = DateTime.Now;
            string method = "SetupForm";
            if (LogClass.ServerLogRequired) dtMethod = LogClass.WriteMethodStart(ClassName, method);

            try
            {
                // Both providers get the same blink style from the helper.
                ErrorProvider.BlinkStyle = BELMEVEL.Analytics.Classes.Helper.SelectedBlinkStyle();
                WarningProvider.BlinkStyle = BELMEVEL.Analytics.Classes.Helper.SelectedBlinkStyle();

                // The user list must be filled before LoadBook, which checks items by matching
                // codes already in the list, and before ValidateForm counts checked items.
                LoadUsers();

                // New book: the translated "New Book" text becomes the default description and the
                // current user's name becomes the author.
                if (mBookId < 0)
                {
                    txtDescription.Text = TransNewBook;
                    txtAuthor.Text = BELMEVEL.Analytics.Classes.CurrentUser.UserName;
                    txtPassword.Text = string.Empty;
                    txtRepeatPassword.Text = string.Empty;
                }
                else
                {
                    LoadBook();
                }

                // Runs after both paths so the error icons and the Save button's Enabled state
                // match the loaded values.
                ValidateForm();

                // Selecting the text lets typing replace the default description at once.
                txtDescription.SelectAll();
                txtDescription.Focus();
            }
            catch (Exception ex)
            {
                if (LogClass.ServerLogRequired) LogClass.WriteMethodException(ClassName, method, ex.Message, dtMethod);
                // Rethrown to FormBook_Load, whose handler logs the error and shows it to the
                // user.
                throw ex;
            }
            finally { if (LogClass.ServerLogRequired) LogClass.WriteMethodEnd(ClassName, method, dtMethod); }
        }

        /// <summary>
        /// Translate the text on the form and tooltips etc.
        /// </summary>
        private void TranslateForm()
        {
            DateTime dtMethod = DateTime.Now;
            string method = "TranslateForm";
            if (LogClass.ServerLogRequired) dtMethod = LogClass.WriteMethodStart(ClassName, method);

            try
            {
                // Each control's designer text serves as the key for Helper.Translate, and the
                // result replaces it.
                this.Text = Classes.Helper.Translate(this.Text);

                gbBookProperties.Text = Classes.Helper.Translate(gbBookProperties.Text);
                lblDescription.Text = Classes.Helper.Translate(lblDescription.Text);
                lblPassword.Text = Classes.Helper.Translate(lblPassword.Text);
                lblRepeatPassword.Text = Classes.Helper.Translate(lblRepeatPassword.Text);
                lblUsers.Text = Classes.Helper.Translate(lblUsers.Text);
                colCode.Text = Classes.Helper.Translate(colCode.Text);
                colName.Text = Classes.Helper.Translate(colName.Text);
                // These two strings have no control of their own, so they are translated here and
                // kept for SetupForm and SaveBook.
                TransNewBook = Classes.Helper.Translate("New Book");
                TransDefaultCategory = Classes.Helper.Translate("Default Category");

                btnSave.Text = Classes.Helper.Translate(btnSave.Text, true);
                btnCancel.Text = Classes.Helper.Translate(btnCancel.Text, true);
            }
            catch (Exception ex)
            {
                if (LogClass.ServerLogRequired) LogClass.WriteMethodException(ClassName, method, ex.Message, dtMethod);
                throw ex;
            }
            finally { if (LogClass.ServerLogRequired) LogClass.WriteMethodEnd(ClassName, method, dtMethod); }
        }

        /// <summary>
        /// Load book
        /// </summary>
        private void LoadBook()
        {
            DateTime dtMethod = DateTime.Now;
            string method = "LoadBook";
            if (LogClass.ServerLogRequired) dtMethod = LogClass.WriteMethodStart(ClassName, method);

            try
            {
                // Fetches this book by site and id; the result must hold a BookDetails table.
                DataSet BookDs = BELMEVEL.Analytics.Classes.Helper.MasterDbObj().Book.Select(BELMEVEL.Analytics.Classes.CurrentSite.SiteId, mBookId);
                Classes.Helper.CheckBusinessLayerError(BookDs, true, true, Classes.Helper.MainForm,
                    Classes.MsgClass.Item(362, new string[] { this.mDescription }));

                DataTable UserBookTbl = BookDs.Tables["BookDetails"];

                // No matching row: the user gets a warning and the fields stay empty, with no
                // users checked. SetupForm still validates afterwards, so the empty description
                // disables Save.
                if (UserBookTbl.Rows.Count == 0)
                {
                    if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, method,
                        string.Format("Error retreiving book '{0}'",mBookId));
                    Classes.MsgClass.Display(this, MessageType.Warning, Classes.MsgClass.Item(362, new string[] { this.mDescription }));
                    return;
                }

                txtDescription.Text = UserBookTbl.Rows[0]["Book_Description"].ToString();
                txtAuthor.Text = UserBookTbl.Rows[0]["Book_Author"].ToString();
                // The flag is parsed from its text form, so a value other than True or False
                // throws a FormatException that reaches FormBook_Load.
                if (bool.Parse(UserBookTbl.Rows[0]["Book_HasPassword"].ToString()))
                {
                    // Both boxes get the same decrypted password, so the repeat check passes at
                    // once. Without the flag, both boxes keep their empty designer text.
                    txtPassword.Text = GlobalHelper.DecryptString(UserBookTbl.Rows[0]["Book_Password"].ToString());
                    txtRepeatPassword.Text = GlobalHelper.DecryptString(UserBookTbl.Rows[0]["Book_Password"].ToString());
                }

                // Fetches the user-book rows for the whole site; the loop keeps only the rows for
                // mBookId.
                DataSet dsBookUser = BELMEVEL.Analytics.Classes.Helper.MasterDbObj().User.Book.SelectBySite(
                    BELMEVEL.Analytics.Classes.CurrentSite.SiteId);
                Classes.Helper.CheckBusinessLayerError(dsBookUser, true, true, Classes.Helper.MainForm,
                    Classes.MsgClass.Item(363, new string[] { BELMEVEL.Analytics.Classes.CurrentSite.Description }));

                DataTable UserBookTbl2 = dsBookUser.Tables["UserBookDetails"];
                int BookId;
                bool EnabledFlag;
                string UserCode;
                foreach (DataRow row in UserBookTbl2.Rows)
                {
                    UserCode = row["User_Code"].ToString();
                    EnabledFlag = bool.Parse(row["Enabled"].ToString());
                    BookId = int.Parse(row["Book_Id"].ToString());
                    if (BookId == mBookId)
                    {
                        foreach (ListViewItem item in lvUsers.Items)
                        {
                            // Matches the Code column, which LoadUsers puts in SubItems[1], using
                            // a case-sensitive comparison. Users missing from the list are
                            // ignored, and listed users with no row stay unchecked.
                            if (string.Compare(item.SubItems[1].Text, UserCode) == 0)
                            {
                                item.Checked = EnabledFlag;
                                break;
                            }
                        }
                    }
                }

                // Re-validates now that checked users and passwords are in place.
                ValidateForm();
            }
            catch (Exception ex)
            {
                if (LogClass.ServerLogRequired) LogClass.WriteMethodException(ClassName, method, ex.Message, dtMethod);
                throw ex;
            }
            finally { if (LogClass.ServerLogRequired) LogClass.WriteMethodEnd(ClassName, method, dtMethod); }
        }

        /// <summary>
        /// Load users
        /// </summary>
        private void LoadUsers()
        {
            string sCode = string.Empty;
            string sName = string.Empty;
            bool JobViewer = false;
            bool Admin = false;
            ListViewItem lvItem = null;

            DateTime dtMethod = DateTime.Now;
            string method = "LoadUsers";
            if (LogClass.ServerLogRequired) dtMethod = LogClass.WriteMethodStart(ClassName, method);

            try
            {
                // Clearing first keeps repeat calls from adding duplicate rows.
                lvUsers.Items.Clear();

                if(UserDoc == null)
                {
                    UserDoc = new XmlDocument();
                    UserDoc.LoadXml(Classes.Helper.GetAppServerFile("LO", string.Empty));
                    if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, method,
                              "Retreived list of operators from BELMEVEL");

                    //Debugging only.
                    if (Classes.Helper.SaveBuildAndBOInfo)
                        Classes.Helper.SaveDebugFile(UserDoc, "MaintainBook_ListOfOperators.xml", "");
                }

                // Selects every Row element under an AdmOperator element anywhere in the document;
                // each is expected to carry Operator, Name, AnalyticsViewer and
                // AnalyticsAdministrator children.
                XmlNodeList BelmevelUserNodes = UserDoc.SelectNodes("//AdmOperator/Row");

                DataSet dsUsers = BELMEVEL.Analytics.Classes.Helper.MasterDbObj().Site.User.SelectBySite(
                    BELMEVEL.Analytics.Classes.CurrentSite.SiteId);
                Classes.Helper.CheckBusinessLayerError(dsUsers, true, true, Classes.Helper.MainForm,
                    Classes.MsgClass.Item(158, new string[] { BELMEVEL.Analytics.Classes.CurrentSite.Description }));

                DataTable UserTbl = dsUsers.Tables["SiteUserDetails"];
                // A site user is listed only if an operator row with the same code exists, so list
                // order follows the site table, not the XML.
                foreach (DataRow Row in UserTbl.Rows)
                {
                    sCode = Row["User_Code"].ToString();
                    foreach (XmlNode Node in BelmevelUserNodes)
                    {
                        // A row with no Operator child makes SelectSingleNode return null, and
                        // reading InnerText then throws, aborting the load.
                        if (string.Compare(Node.SelectSingleNode("Operator").InnerText, sCode) == 0)
                        {
                            sCode = Node.SelectSingleNode("Operator").InnerText;
                            sName = Node.SelectSingleNode("Name").InnerText;
                            JobViewer = bool.Parse(Node.SelectSingleNode("AnalyticsViewer").InnerText);
                            Admin = bool.Parse(Node.SelectSingleNode("AnalyticsAdministrator").InnerText);
                            // Skips the "__SA" operator and any operator with neither flag set:
                            // break leaves the inner loop before the item is added. For example,
                            // an operator with AnalyticsViewer false and AnalyticsAdministrator
                            // true is still listed.
                            if (string.Compare(sCode, "__SA") == 0 ||
                                (!JobViewer && !Admin))
                                break;
                            // The empty first column holds only the checkbox; code and name go
                            // into SubItems[1] and [2], which LoadBook and SaveBook read by index.
                            lvItem = new ListViewItem(string.Empty);
                            lvItem.SubItems.Add(sCode);
                            lvItem.SubItems.Add(sName);
                            // Only a new book pre-checks the current user; for an existing book
                            // all items start unchecked and LoadBook sets them.
                            if (mBookId < 0)
                                lvItem.Checked = (string.Compare(BELMEVEL.Analytics.Classes.CurrentUser.UserCode, sCode) == 0);
                            lvUsers.Items.Add(lvItem);
                            // Stops at the first matching operator, so a code that appears twice
                            // in the XML is listed once.
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (LogClass.ServerLogRequired) LogClass.WriteMethodException(ClassName, method, ex.Message, dtMethod);
                throw ex;
            }
            finally { if (LogClass.ServerLogRequired) LogClass.WriteMethodEnd(ClassName, method, dtMethod); }
        }

        /// <summary>
        /// Save the book
        /// </summary>
        private bool SaveBook()
        {
            DateTime dtMethod = DateTime.Now;
            string method = "SaveBook";
            if (LogClass.ServerLogRequired) dtMethod = LogClass.WriteMethodStart(ClassName, method);

            try
            {
                bool Ok = false;

                // Validation runs again here because the Enter handlers call btnSave_Click even
                // while the Save button is disabled.
                if (!ValidateForm())
                {
                    Classes.MsgClass.DisplayCritical(Classes.Helper.MainForm, Classes.MsgClass.Item(9));
                    if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, method, "Control invalid");
                    return false;
                }

                DataSet ds;
                DataRow dr;
                string sCode;
                int UserId;
                string Result;

                string Password = string.Empty;
                string Description = txtDescription.Text;
                bool HasPassword = false;

                // An empty password saves HasPassword false with an empty string; any other value
                // is stored only in encrypted form.
                if (!string.IsNullOrEmpty(txtPassword.Text))
                {
                    Password = GlobalHelper.EncryptString(txtPassword.Text);
                    HasPassword = true;
                }

                // The author written is the current user's name and code, not txtAuthor; a
                // negative mBookId marks the call as an insert.
                ds = BELMEVEL.Analytics.Classes.Helper.MasterDbObj().Book.Update(BELMEVEL.Analytics.Classes.CurrentSite.SiteId,
                    mBookId, Description,
                    Classes.CurrentUser.UserName, Classes.CurrentUser.UserCode, HasPassword, Password);
                // Ok is true only when CheckBusinessLayerError returns an empty string for the
                // book update.
                Ok = string.IsNullOrEmpty(Classes.Helper.CheckBusinessLayerError(ds, true, false, this,
                    Classes.MsgClass.Item(381, new string[] { Description })));

                if (Ok)
                {
                    int itemId = 0;
                    if (mBookId < 0)
                    {
                        //New book.
                        DataTable BookTbl = ds.Tables["BookDetails"];
                        // The new id is found by matching the description in the returned table;
                        // this relies on the uniqueness that ValidateForm's duplicate check
                        // enforces.
                        foreach (DataRow row in BookTbl.Rows)
                        {
                            if (string.Compare(row["Book_Description"].ToString(), txtDescription.Text) == 0)
                            {
                                // If the id text doesn't parse, itemId stays 0: the category step
                                // is skipped and the user rows below carry Item_Id 0.
                                int.TryParse(row["Book_Id"].ToString(), out itemId);
                                break;
                            }
                        }

                        // The new book is added to the translated default category, using -1 as
                        // the id argument.
                        if(itemId != 0)
                        {
                            //Add this new book to the default new category.
                            DataSet dsCategory = Classes.Helper.MasterDbObj().Book.Category.Update(-1, itemId,
                                TransDefaultCategory);
                            Classes.Helper.CheckBusinessLayerError(dsCategory, true, false, this,
                                Classes.MsgClass.Item(382, new string[] { TransDefaultCategory, Description}));
                        }
                    }
                    else
                    {
                        itemId = mBookId;
                    }

                    //Save Book-User tables;
                    DataTable tbl = new DataTable("UserBooks");
                    // Columns added by name only are string-typed, so the ids and the Enabled flag
                    // are stored as text.
                    tbl.Columns.Add("User_Id");
                    tbl.Columns.Add("Site_Id");
                    tbl.Columns.Add("Item_Id");
                    tbl.Columns.Add("Enabled");

                    DataSet dsUser = null;

                    // Every listed user gets a row, checked or not, so an unchecked user is saved
                    // with Enabled false, not left out.
                    foreach (ListViewItem item in lvUsers.Items)
                    { 
                        sCode = item.SubItems[1].Text;
                        UserId = 0;

                        // One database lookup per listed user to turn the code into a User_Id.
                        dsUser = BELMEVEL.Analytics.Classes.Helper.MasterDbObj().User.Select(sCode);
                        Classes.Helper.CheckBusinessLayerError(dsUser, true, true, Classes.Helper.MainForm,
                                Classes.MsgClass.Item(157, new string[] { sCode }));

                        DataTable UserTbl = dsUser.Tables["OperatorDetails"];
                        foreach (DataRow row in UserTbl.Rows)
                        {
                            if (string.Compare(row["User_Code"].ToString(), sCode) == 0)
                            {
                                UserId = int.Parse(row["User_Id"].ToString());
                                break;
                            }
                        }

                        // Users whose code isn't found keep UserId 0 and get no row.
                        if (UserId != 0)
                        {
                            //Record for User.
                            dr = tbl.NewRow();
                            dr["User_Id"] = UserId;
                            dr["Site_Id"] = BELMEVEL.Analytics.Classes.CurrentSite.SiteId;
                            dr["Item_Id"] = itemId;
                            dr["Enabled"] = item.Checked;
                            tbl.Rows.Add(dr);
                        }
                    }

                    //Save.
                    Result = BELMEVEL.Analytics.Classes.Helper.MasterDbObj().User.Book.Update(tbl);
                    Classes.Helper.CheckBusinessLayerError(Result, true, true, Classes.Helper.MainForm,
                        Classes.MsgClass.Item(190, new string[] { Classes.CurrentUser.UserName }));                    
                }

                // The result reflects only the book update; the category and user-book steps
                // report their own errors through CheckBusinessLayerError.
                return Ok;
            }
            catch (Exception ex)
            {
                if (LogClass.ServerLogRequired) LogClass.WriteMethodException(ClassName, method, ex.Message, dtMethod);
                throw ex;
            }
            finally { if (LogClass.ServerLogRequired) LogClass.WriteMethodEnd(ClassName, method, dtMethod); }
        }

        /// <summary>
        /// Validate the form
        /// </summary>
        /// <returns>True if form valid, else false </returns>
        private bool ValidateForm()
        {
            DateTime dtMethod = DateTime.Now;
            string method = "ValidateForm";
            if (LogClass.ServerLogRequired) dtMethod = LogClass.WriteMethodStart(ClassName, method);

            try
            {
                string sErrDesc = string.Empty;
                string sErrPassword = string.Empty;
                string sErrUsers = string.Empty;

                // An empty description skips the duplicate lookup entirely.
                if (string.IsNullOrEmpty(txtDescription.Text))
                    sErrDesc = Classes.MsgClass.Item(377);
                else
                {
                    // Every call reads all of the site's books, and this happens on each field
                    // leave and each check change.
                    DataSet ds = Classes.Helper.MasterDbObj().Book.SelectAll(BELMEVEL.Analytics.Classes.CurrentSite.SiteId);
                    Classes.Helper.CheckBusinessLayerError(ds, true, true, Classes.Helper.MainForm,
                        Classes.MsgClass.Item(385, new string[] { BELMEVEL.Analytics.Classes.CurrentSite.Description }));

                    //Check for duplicate description.
                    DataTable tbl = ds.Tables["BookDetails"];
                    foreach (DataRow row in tbl.Rows)
                    {
                        // Book ids are compared as text, so the book being edited is excluded. A
                        // new book (-1) matches no row, so any book with the same description is
                        // flagged. Example: editing book 7 "Sales" skips row 7, but row 9 "Sales"
                        // raises message 386. The comparison is case-sensitive, so "sales" does
                        // not clash with "Sales".
                        if (string.Compare(row["Book_Id"].ToString(), this.mBookId.ToString()) != 0 &&
                            (string.Compare(row["Book_Description"].ToString(), txtDescription.Text) == 0))
                        {
                            sErrDesc = Classes.MsgClass.Item(386, new string[] { txtDescription.Text,
                                BELMEVEL.Analytics.Classes.CurrentSite.Description});
                            break;
                        }
                    }
                }

                // The repeat is checked only when a password is entered; a filled repeat with an
                // empty password passes. Both values are trimmed, so "abc " and "abc" count as
                // equal.
                if (!string.IsNullOrEmpty(txtPassword.Text))
                {
                    if (string.IsNullOrEmpty(txtRepeatPassword.Text))
                        sErrPassword = Classes.MsgClass.Item(378);
                    else if (string.Compare(txtPassword.Text.Trim(), txtRepeatPassword.Text.Trim()) != 0)
                        sErrPassword = Classes.MsgClass.Item(379);
                }

                // Having no checked users is only a warning; it doesn't affect the result below.
                if (lvUsers.CheckedItems.Count == 0)
                    sErrUsers = Classes.MsgClass.Item(380);

                // An empty message clears that control's icon, so every call also removes errors
                // that have been fixed.
                ErrorProvider.SetError(txtDescription, sErrDesc);
                ErrorProvider.SetError(txtRepeatPassword, sErrPassword);
                WarningProvider.SetError(lvUsers, sErrUsers);

                // Only the description and password errors decide validity, so a book can be saved
                // with no users checked.
                bool bResult = (string.IsNullOrEmpty(sErrDesc) && string.IsNullOrEmpty(sErrPassword));
                btnSave.Enabled = (bResult);
                return (bResult);
            }
            catch (Exception ex)
            {
                if (LogClass.ServerLogRequired) LogClass.WriteMethodException(ClassName, method, ex.Message, dtMethod);
                throw ex;
            }
            finally { if (LogClass.ServerLogRequired) LogClass.WriteMethodEnd(ClassName, method, dtMethod); }
        }
        #endregion Help Functions
    }
}
