/*
 * Dialog for editing one measure of a template: a name and an MDX statement. The constructor
 * stores the template and measure values. Load fills the text boxes from those values, sets how
 * error icons blink and restores the saved window position and size. Each text change runs a light
 * validation that turns OK on or off. OK runs a full validation, which adds a duplicate-name check
 * against the template's other definitions, then copies the text back into the public fields and
 * raises MeasureChanged. Closing saves the window geometry under the "MeasureForm" key. Event
 * handlers log errors and show them to the user, while the private helpers log and rethrow.
 */
#region Imported Namespaces

using System;

using System.Windows.Forms;

using BELMEVEL.Analytics.Classes;

#endregion Imported Namespaces

namespace BELMEVEL.Analytics
{
    public class FormMeasure : Form
    {
        #region Members

        /// <summary>Used for log write calls</summary>
        private string ClassName = "BELMEVEL.Analytics.FormMeasure";

        /// <summary>
        /// _TemplateId selects which definitions the duplicate-name check reads; _TemplateName
        /// appears only in messages.
        /// </summary>
        private int _TemplateId;
        private string _TemplateName;

        /// <summary>
        /// Public so the caller can read them back. _MeasureName and _MeasureExpression are
        /// overwritten with the edited text only after OK passes full validation, and _MeasureId
        /// keeps the measure being edited out of the duplicate check.
        /// </summary>
        public int _MeasureId;
        public string _MeasureName;
        public int _MeasureType;
        public string _MeasureExpression;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label lblStatement;
        private System.Windows.Forms.TextBox txtStatement;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.ErrorProvider ErrorProvider;

        #endregion Members

        #region Events

        /// <summary>
        /// Raised from OK with a null sender and null args once validation passes; subscribers read
        /// the public measure fields for the new values.
        /// </summary>
        public event EventHandler MeasureChanged;

        #endregion Events

        /// <summary>
        /// InitializeComponent must run first so the controls exist; the values are only stored
        /// here and reach the text boxes at Load.
        /// </summary>
        public FormMeasure(int TemplateId, string TemplateName, int MeasureId, string MeasureName, 
            int MeasureTpye, string MeasureExpression)
        {
            InitializeComponent();

            _TemplateId = TemplateId;
            _TemplateName = TemplateName;
            _MeasureId = MeasureId;
            _MeasureName = MeasureName;
            _MeasureType = MeasureTpye;
            _MeasureExpression = MeasureExpression;
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components owns the ErrorProvider, so disposing it releases that provider too.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lblStatement = new System.Windows.Forms.Label();
            this.txtStatement = new System.Windows.Forms.TextBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.ErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.ErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(14, 18);
            this.lblName.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(38, 13);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "&Name:";
            // 
            // txtName
            // 
            this.txtName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtName.Location = new System.Drawing.Point(123, 14);
            this.txtName.Margin = new System.Windows.Forms.Padding(5);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(308, 21);
            this.txtName.TabIndex = 1;
            this.txtName.TextChanged += new System.EventHandler(this.txtName_TextChanged);
            // 
            // lblStatement
            // 
            this.lblStatement.AutoSize = true;
            this.lblStatement.Location = new System.Drawing.Point(14, 48);
            this.lblStatement.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lblStatement.Name = "lblStatement";
            this.lblStatement.Size = new System.Drawing.Size(85, 13);
            this.lblStatement.TabIndex = 2;
            this.lblStatement.Text = "&MDX Statement:";
            // 
            // txtStatement
            // 
            this.txtStatement.AcceptsReturn = true;
            this.txtStatement.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtStatement.Location = new System.Drawing.Point(123, 45);
            this.txtStatement.Margin = new System.Windows.Forms.Padding(5);
            this.txtStatement.Multiline = true;
            this.txtStatement.Name = "txtStatement";
            this.txtStatement.Size = new System.Drawing.Size(308, 276);
            this.txtStatement.TabIndex = 3;
            this.txtStatement.TextChanged += new System.EventHandler(this.txtStatement_TextChanged);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.Location = new System.Drawing.Point(275, 329);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 4;
            this.btnOk.Text = "&OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(356, 329);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 5;
            this.btnClose.Text = "&Cancel";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // ErrorProvider
            // 
            this.ErrorProvider.ContainerControl = this;
            // 
            // FormMeasure
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(464, 364);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblStatement);
            this.Controls.Add(this.txtStatement);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnClose);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormMeasure";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Maintain Measure";
            this.Load += new System.EventHandler(this.FormMeasure_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMeasure_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.ErrorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Windows Form Designer generated code

        #region Event Handlers

        private void FormMeasure_Load(object sender, EventArgs e)
        {
            // StartTime defaults to now and is replaced by the value LogClass returns when logging
            // is on; the exception and end writes reuse it.
            DateTime StartTime = System.DateTime.Now;
            string StrProc = "FormMeasure_Load";
            if (LogClass.LogRequired)
                StartTime = LogClass.WriteMethodStart(ClassName, StrProc);
            try
            {
                // Setting Text raises TextChanged, which runs ValidateForm(false), so the error
                // icons and the OK state match the initial values before the user types.
                txtName.Text = _MeasureName;
                txtStatement.Text = _MeasureExpression;

                // BlinkIfDifferentError makes an icon blink only when its message changes;
                // NeverBlink shows a steady icon.
                if (CurrentUser.FlashValidationIcons == true)
                    ErrorProvider.BlinkStyle = ErrorBlinkStyle.BlinkIfDifferentError;
                else
                    ErrorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;

                // LoadSettings rethrows its errors, and this handler's catch shows them.
                LoadSettings();
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, StrProc, Ex.Message, StartTime);
                MsgClass.DisplayCritical(this, Ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, StrProc, StartTime);
            }
        }

        private void FormMeasure_FormClosing(object sender, FormClosingEventArgs e)
        {
            DateTime StartTime = System.DateTime.Now;
            string StrProc = "FormMeasure_FormClosing";
            if (LogClass.LogRequired)
                StartTime = LogClass.WriteMethodStart(ClassName, StrProc);
            try
            {
                // Runs on every close, Cancel included, so the geometry is saved whether or not
                // anything was changed.
                SaveSettings();
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, StrProc, Ex.Message, StartTime);
                MsgClass.DisplayCritical(this, Ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, StrProc, StartTime);
            }
        }

        private void txtName_TextChanged(object sender, EventArgs e)
        {
            DateTime StartTime = System.DateTime.Now;
            string StrProc = "txtName_TextChanged";
            if (LogClass.LogRequired)
                StartTime = LogClass.WriteMethodStart(ClassName, StrProc);
            try
            {
                // Light validation only checks for blank fields, with no database call per
                // keystroke.
                ValidateForm(false);
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, StrProc, Ex.Message, StartTime);
                MsgClass.DisplayCritical(this, Ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, StrProc, StartTime);
            }
        }

        private void txtStatement_TextChanged(object sender, EventArgs e)
        {
            DateTime StartTime = System.DateTime.Now;
            string StrProc = "txtStatement_TextChanged";
            if (LogClass.LogRequired)
                StartTime = LogClass.WriteMethodStart(ClassName, StrProc);
            try
            {
                ValidateForm(false);
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, StrProc, Ex.Message, StartTime);
                MsgClass.DisplayCritical(this, Ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, StrProc, StartTime);
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            DateTime StartTime = System.DateTime.Now;
            string StrProc = "btnOk_Click";
            if (LogClass.LogRequired)
                StartTime = LogClass.WriteMethodStart(ClassName, StrProc);
            try
            {
                // Full validation also checks for duplicate names; on failure nothing is copied
                // and no event is raised. The handler does not close the form.
                if (ValidateForm(true) == false)
                    return;

                _MeasureName = txtName.Text;
                _MeasureExpression = txtStatement.Text;

                // The null check lets the dialog work with no subscribers.
                if (MeasureChanged != null)
                    MeasureChanged(null, null);
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, StrProc, Ex.Message, StartTime);
                MsgClass.DisplayCritical(this, Ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, StrProc, StartTime);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            DateTime StartTime = System.DateTime.Now;
            string StrProc = "btnClose_Click";
            if (LogClass.LogRequired)
                StartTime = LogClass.WriteMethodStart(ClassName, StrProc);
            try
            {

                // Close raises FormClosing, which saves the window settings.
                this.Close();
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, StrProc, Ex.Message, StartTime);
                MsgClass.DisplayCritical(this, Ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, StrProc, StartTime);
            }
        }

        #endregion Event Handlers

        #region Private Members

        /// <summary>
        /// Load the users settings
        /// </summary>
        private void LoadSettings()
        {
            DateTime StartTime = System.DateTime.Now;
            string StrProc = "LoadSettings";
            if (LogClass.LogRequired)
                StartTime = LogClass.WriteMethodStart(ClassName, StrProc);
            try
            {
                // Starts from the current geometry. A setting that is missing keeps that value,
                // but an unparsable one becomes 0 through TryParse; for example, a FormWidth of
                // "abc" gives 0, and the zero checks below then leave the width unchanged.
                int NewLeft = this.Location.X;
                int NewTop = this.Location.Y;
                int NewWidth = this.Width;
                int NewHeight = this.Height;

                // Reads the current user's rows under "MeasureForm", the same key SaveSettings
                // writes, so one user's sizes don't affect another's.
                System.Data.DataSet Ds = Helper.MasterDbObj().Settings.Select(CurrentUser.UserCode, "MeasureForm");
                // An empty string from the check means the data set is usable; otherwise the rows
                // are skipped and the current geometry stays.
                if (String.IsNullOrEmpty(Helper.CheckBusinessLayerError(Ds, true, false, this, MsgClass.Item(MsgClass.CommonMsg.NoUserSettings))))
                {
                    System.Data.DataTable Dt = Ds.Tables["SettingsDetails"];
                    for (int i = 0; i < Dt.Rows.Count; i++)
                    {
                        string SettingName = Dt.Rows[i]["Setting_Name"].ToString();
                        string SettingValue = Dt.Rows[i]["Setting_Value"].ToString();

                        // Names compare case-insensitively, unknown names are ignored, and if a
                        // name repeats, the last row wins.
                        if (String.Compare(SettingName, "FormXPos", true) == 0)
                            int.TryParse(SettingValue, out NewLeft);
                        else if (String.Compare(SettingName, "FormYPos", true) == 0)
                            int.TryParse(SettingValue, out NewTop);
                        else if (String.Compare(SettingName, "FormWidth", true) == 0)
                            int.TryParse(SettingValue, out NewWidth);
                        else if (String.Compare(SettingName, "FormHeight", true) == 0)
                            int.TryParse(SettingValue, out NewHeight);
                    }

                }

                // Position is applied only when both coordinates are non-zero, so a saved X or Y
                // of exactly 0 leaves the form where it already is.
                if (NewLeft != 0 && NewTop != 0)
                    this.Location = new System.Drawing.Point(NewLeft, NewTop);

                if (NewWidth != 0)
                    this.Width = NewWidth;

                if (NewHeight != 0)
                    this.Height = NewHeight;
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, StrProc, Ex.Message, StartTime);
                // Rethrown so the calling handler's catch shows the message to the user.
                throw (Ex);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, StrProc, StartTime);
            }
        }

        /// <summary>
        /// Save window settings
        /// </summary>
        private void SaveSettings()
        {
            DateTime StartTime = System.DateTime.Now;
            string StrProc = "SaveSettings";
            if (LogClass.LogRequired)
                StartTime = LogClass.WriteMethodStart(ClassName, StrProc);
            try
            {
                // Each value is saved by its own call; LoadSettings parses the same four names
                // back as integers.
                Helper.SaveSetting("MeasureForm", "FormXPos", this.Location.X);
                Helper.SaveSetting("MeasureForm", "FormYPos", this.Location.Y);
                Helper.SaveSetting("MeasureForm", "FormWidth", this.Width);
                Helper.SaveSetting("MeasureForm", "FormHeight", this.Height);
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, StrProc, Ex.Message, StartTime);
                throw (Ex);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, StrProc, StartTime);
            }
        }

        /// <summary>
        /// Validate form on open to enable / disable ok button
        /// Then validate form on user changes
        /// </summary>
        private bool ValidateForm(bool FullValidate)
        {
            DateTime StartTime = System.DateTime.Now;
            string StrProc = "ValidateForm";
            if (LogClass.LogRequired)
                StartTime = LogClass.WriteMethodStart(ClassName, StrProc);
            try
            {
                bool OverAllStatus = true;
                string NameError = "";
                string StatementError = "";

                // OK is switched on here and set again from the final result, except on the
                // duplicate-name early return below.
                btnOk.Enabled = true;

                //Validate Name
                if (String.IsNullOrEmpty(txtName.Text))
                {
                    NameError = MsgClass.Item(MsgClass.MaintainMeasure.NameCannotBeBlank);
                }
                else
                    if (FullValidate == true)
                    {
                        System.Data.DataSet Ds = Helper.MasterDbObj().Template.Definitions.SelectAll(_TemplateId);
                        // Any retrieval error is reported against the main form rather than this
                        // dialog; on error the duplicate check is skipped and validation goes on.
                        if (String.IsNullOrEmpty(Helper.CheckBusinessLayerError(Ds, true, false, Helper.MainForm, MsgClass.Item(MsgClass.MaintainMeasure.CouldNotRetrieveMeasures, _TemplateName))))
                        {
                            System.Data.DataTable Dt = Ds.Tables["TemplateDefinitionsDetails"];
                            if (Dt != null)
                            {
                                foreach (System.Data.DataRow D in Dt.Rows)
                                {
                                    //Watch it. If the measure if being edited, then the Id will be populated. We should therefore
                                    //ignore the current measure from the check. Otherwise the edit will fail to validate.
                                    if (String.Compare(D["TemplateDefinitions_Id"].ToString(), _MeasureId.ToString()) != 0)
                                        if (String.Compare(D["Template_Measured"].ToString(), txtName.Text, true) == 0)
                                        {
                                            // The early return skips the statement check and
                                            // leaves the error icons and OK state as they were, so
                                            // a duplicate is reported only by this message box.
                                            MessageBox.Show(MsgClass.Item(MsgClass.MaintainMeasure.MeasureExists, txtName.Text, _TemplateName));
                                            return false;
                                        }
                                }
                            }
                        }
                    }
                //Validate Statement
                if (String.IsNullOrEmpty(txtStatement.Text))
                {
                    // Only emptiness is checked; the MDX text is not parsed here.
                    StatementError = MsgClass.Item(MsgClass.MaintainObject.StatementCannotBeBlank);
                }

                // An empty message clears the icon, so fixing a field removes its earlier error.
                ErrorProvider.SetError(txtName, NameError);
                ErrorProvider.SetError(txtStatement, StatementError);
                // Example: name "Sales" with an empty statement gives StatementError set, so the
                // result is false and OK is disabled until a TextChanged revalidation passes.
                OverAllStatus = String.IsNullOrEmpty(NameError) && String.IsNullOrEmpty(StatementError);

                btnOk.Enabled = OverAllStatus;
                return OverAllStatus;
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, StrProc, Ex.Message, StartTime);
                throw (Ex);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, StrProc, StartTime);
            }
        }
        #endregion Private Members
    }
}
