namespace BELMEVEL.Analytics
{
    using System;
    using System.Windows.Forms;
    using BELMEVEL.Analytics.Classes;

    /// <summary>
    /// Book open and password form dialog.
    /// </summary>
    public partial class FormBookPassword : Form
    {
        /// <summary>
        /// Used for debug and error information.
        /// </summary>
        private string ClassName = "BELMEVEL.Analytics.FormBookPassword";

        /// <summary>
        /// Type of password prompt configuration.
        /// </summary>
        private int PromptType;

        /// <summary>
        /// Defines the configured user password for the Book.
        /// </summary>
        private string ComparePassword;

        /// <summary>
        /// Initializes a new instance of the FormBookPassword class.
        /// </summary>
        public FormBookPassword()
        {
            this.InitializeComponent();
            // With no arguments the dialog prompts to open, and the stored password is empty, so
            // no entry can be accepted.
            this.PromptType = 0;
            this.ComparePassword = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the FormBookPassword class.
        /// </summary>
        /// <param name="Type">Defines the type of prompt form</param>
        /// <param name="CompareString">Defines the password comparison for the current Book</param>
        public FormBookPassword(int Type, string CompareString)
        {
            this.InitializeComponent();
            // A Type of 0 titles the dialog for opening a Book; any other value titles it for
            // saving. The comparison logic is the same for both.
            this.PromptType = Type;
            this.ComparePassword = CompareString;
        }

        /// <summary>
        /// Handles the loading event of the FormBookPassword form.  Setup the configuration for the 
        /// current form.
        /// </summary>
        /// <param name="sender">Object that has triggered the event</param>
        /// <param name="e">Captured system event data</param>
        private void FormBookPassword_Load(object sender, EventArgs e)
        {
            // start defaults to the current time, so exception and end logging still have a start
            // time when method-start logging is off.
            DateTime start = DateTime.Now;
            string ThisMethod = "FormBookPassword_Load";
            if (LogClass.LogRequired)
            {
                // When logging is on, start is replaced by the time WriteMethodStart returns, and
                // end logging uses that value.
                start = LogClass.WriteMethodStart(this.ClassName, ThisMethod);
            }

            try
            {
                // Load the translation before anything else!!!
                this.TranslateForm();
                // SetupForm runs after translation and resets the entry and OK state each time the
                // form loads.
                this.SetupForm();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(this.ClassName, ThisMethod, ex.Message, start);
                }

                // An error during load is shown to the user, but the dialog still opens.
                MsgClass.DisplayCritical(Helper.MainForm, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodEnd(this.ClassName, ThisMethod, start);
                }
            }
        }

        /// <summary>
        /// Handles the 'TextChanged' event of the txtBookPassword control.  Passive password change 
        /// event that enables the OK button when there is some text in the password field.
        /// </summary>
        /// <param name="sender">Object that has triggered the event</param>
        /// <param name="e">Captured system event data</param>
        private void txtBookPassword_TextChanged(object sender, EventArgs e)
        {
            DateTime start = DateTime.Now;
            string ThisMethod = "txtBookPassword_TextChanged";

            try
            {
                // This keeps OK and Return in step. Both stay off until at least one character has
                // been typed.
                this.btnOK.Enabled = !string.IsNullOrEmpty(this.txtBookPassword.Text);
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(this.ClassName, ThisMethod, ex.Message, start);
                }

                MsgClass.DisplayCritical(Helper.MainForm, ex.Message);
            }
        }

        /// <summary>
        /// Handles the 'PreviewKeyDown' event of the txtBookPassword control.  Enables the user to 
        /// use the return key to accept the user entry and close the dialog.
        /// </summary>
        /// <param name="sender">Object that has triggered the event</param>
        /// <param name="e">Captured system event data</param>
        private void txtBookPassword_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            DateTime start = DateTime.Now;
            string ThisMethod = "txtBookPassword_PreviewKeyDown";

            try
            {
                // Return acts only while OK is enabled, so pressing it with an empty box does
                // nothing and never reaches the comparison.
                if ((e.KeyCode == Keys.Return) && this.btnOK.Enabled)
                {
                    this.CompareAndClose();
                }
            }

            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(this.ClassName, ThisMethod, ex.Message, start);
                }

                MsgClass.DisplayCritical(Helper.MainForm, ex.Message);
            }
        }

        /// <summary>
        /// Handles the 'Click' event of the btnOK control.  Completes the user interaction when the 
        /// OK button has been selected by the user.
        /// </summary>
        /// <param name="sender">Object that has triggered the event</param>
        /// <param name="e">Captured system event data</param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            DateTime start = DateTime.Now;
            string ThisMethod = "btnOK_Click";
            if (LogClass.LogRequired)
            {
                start = LogClass.WriteMethodStart(this.ClassName, ThisMethod);
            }

            try
            {
                this.CompareAndClose();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(this.ClassName, ThisMethod, ex.Message, start);
                }

                MsgClass.DisplayCritical(Helper.MainForm, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodEnd(this.ClassName, ThisMethod, start);
                }
            }
        }

        /// <summary>
        /// Handles the 'Click' event of the btnCancel control.  Exits the user interaction when the cancel 
        /// button has been clicked by the current user.
        /// </summary>
        /// <param name="sender">Object that has triggered the event</param>
        /// <param name="e">Captured system event data</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            DateTime start = DateTime.Now;
            string ThisMethod = "btnCancel_Click";
            if (LogClass.LogRequired)
            {
                start = LogClass.WriteMethodStart(this.ClassName, ThisMethod);
            }

            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(this.ClassName, ThisMethod, ex.Message, start);
                }

                MsgClass.DisplayCritical(Helper.MainForm, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodEnd(this.ClassName, ThisMethod, start);
                }

                this.Close();
            }
        }

        /// <summary>
        /// Translates the form caption, label and button texts according to the 
        /// password dialog configuration.
        /// </summary>
        private void TranslateForm()
        {
            DateTime start = DateTime.Now;
            string ThisMethod = "TranslateForm";
            // The helper methods log under ServerLogRequired, while the event handlers log under
            // LogRequired. Each set logs only when its own flag is on.
            if (LogClass.ServerLogRequired)
            {
                start = LogClass.WriteMethodStart(this.ClassName, ThisMethod);
            }

            try
            {
                // Translate common string text
                this.Text = this.PromptType == 0 ? Helper.Translate("Enter password to open Book") : Helper.Translate("Enter password to save Book");
                this.lblBookPassword.Text = Helper.Translate(this.lblBookPassword.Text);
                this.btnOK.Text = Helper.Translate(this.btnOK.Text, true);
                this.btnCancel.Text = Helper.Translate(this.btnCancel.Text, true);
            }
            catch (Exception ex)
            {
                if (LogClass.ServerLogRequired)
                {
                    LogClass.WriteMethodException(this.ClassName, ThisMethod, ex.Message, start);
                }

                // The helper methods rethrow so that the calling event handler logs the error and
                // shows the message to the user.
                throw ex;
            }
            finally
            {
                if (LogClass.ServerLogRequired)
                {
                    LogClass.WriteMethodEnd(this.ClassName, ThisMethod, start);
                }
            }
        }

        /// <summary>
        /// Setup the form and control defaults ready for use in a mainstream application format.
        /// </summary>
        private void SetupForm()
        {
            DateTime start = DateTime.Now;
            string ThisMethod = "SetupForm";
            if (LogClass.ServerLogRequired)
            {
                start = LogClass.WriteMethodStart(this.ClassName, ThisMethod);
            }

            try
            {
                this.txtBookPassword.Text = string.Empty;
                // Setting an already empty box to empty raises no TextChanged, so OK is disabled
                // here directly instead of through the TextChanged handler.
                this.btnOK.Enabled = false;
                this.txtBookPassword.Focus();
            }
            catch (Exception ex)
            {
                if (LogClass.ServerLogRequired)
                {
                    LogClass.WriteMethodException(this.ClassName, ThisMethod, ex.Message, start);
                }

                throw ex;
            }
            finally
            {
                if (LogClass.ServerLogRequired)
                {
                    LogClass.WriteMethodEnd(this.ClassName, ThisMethod, start);
                }
            }
        }

        /// <summary>
        /// Password comparison logic that checks the user password matches the configured 
        /// Book password, sets the DialogResult accordingly and closes the modal form dialog box.
        /// </summary>
        private void CompareAndClose()
        {
            DateTime start = DateTime.Now;
            string ThisMethod = "CompareAndClose";
            if (LogClass.ServerLogRequired)
            {
                start = LogClass.WriteMethodStart(this.ClassName, ThisMethod);
            }

            try
            {
                // string.Compare with no options is case-sensitive and culture-aware, so "Secret"
                // never matches "secret". A null stored password sorts below any text and never
                // returns 0. An empty one can never be matched either, because both OK and Return
                // need a non-empty entry.
                if (string.Compare(this.txtBookPassword.Text, this.ComparePassword) == 0)
                {
                    // ShowDialog returns this value to the caller, so it must be set before Close.
                    this.DialogResult = DialogResult.OK;
                }
                else
                {
                    // A wrong entry shows message 388 and ends the dialog as Cancel, with no
                    // second try. The caller gets the same result for a wrong password as for the
                    // Cancel button.
                    MsgClass.Display(this, MessageType.Error, MsgClass.Item(388));
                    this.DialogResult = DialogResult.Cancel;
                }

                this.Close();
            }
            catch (Exception ex)
            {
                if (LogClass.ServerLogRequired)
                {
                    LogClass.WriteMethodException(this.ClassName, ThisMethod, ex.Message, start);
                }

                throw ex;
            }
            finally
            {
                if (LogClass.ServerLogRequired)
                {
                    LogClass.WriteMethodEnd(this.ClassName, ThisMethod, start);
                }
            }
        }
    }
}
