using System;
using System.Windows.Forms;

using BELMEVEL.Analytics.Classes;

namespace BELMEVEL.Analytics
{
    /// <summary>
    /// Form that is used to display, receive and process the reasons why the administrators shutdown the 
    /// BELMEVEL Analytics Server.
    /// </summary>
    // ========================================================================
    public partial class FormStopReason : Form
    // ========================================================================
    {
        /// <summary>
        /// Class name written into every log entry from this form.
        /// </summary>
        string ClassName = "BELMEVEL.Analytics.FormStopReason";

        #region Variables

        /// <summary>
        /// Only OK sets this; it tells FormClosing that the close came from OK, so the reason and
        /// the OK result must be kept.
        /// </summary>
        bool OKPressed;

        #endregion

        #region FormStopReason

        //================================================
        public FormStopReason()
        // ----------------------------------------------------
        {
            InitializeComponent();
        }
        #endregion

        #region FormStopReason_Load

        //================================================
        private void FormStopReason_Load(object sender, EventArgs e)
        // ----------------------------------------------------
        {
            // USED FOR EXCEPTION LOGGING ONLY
            DateTime tStartTime = DateTime.Now;
            string tMethodName = "FormStopReason_Load";

            // MAKE SURE THAT THIS HASN'T BEEN TURNED OFF - WE DON'T WANT LOTS AND LOTS OF HAPI RESULTS!
            if (LogClass.LogRequired) { tStartTime = LogClass.WriteMethodStart(this.ClassName, tMethodName); }

            try
            {
                SetupForm();

                // TRANSLATE THE FORM CONTROLS
                this.TranslateForm();
            }
            catch (Exception ex)
            {   // LOG THE EXCEPTION
                if (LogClass.LogRequired) { LogClass.WriteMethodException(this.ClassName, tMethodName, ex.Message, tStartTime); }

                // SetupForm and TranslateForm log and rethrow their own failures, so the message
                // is shown here and the form still opens.
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired) { LogClass.WriteMethodEnd(this.ClassName, tMethodName, tStartTime); }
            }
        }
        #endregion

        #region FormStopReason_KeyDown

        //================================================
        private void FormStopReason_KeyDown(object sender, KeyEventArgs e)
        // ----------------------------------------------------
        {
            // USED FOR EXCEPTION LOGGING ONLY
            DateTime tStartTime = DateTime.Now;
            string tMethodName = "FormStopReason_KeyDown";

            // Only exceptions are logged here; this handler runs for every key pressed on the
            // form.
            try
            {
                // KeyPreview is on, so Escape reaches the form even while the text box has focus.
                if (e.KeyCode == Keys.Escape)
                {
                    // FormClosing repeats this reset on the way out, because OKPressed stays false
                    // on this path.
                    Helper.FormReturnValue = string.Empty;
                    this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    this.Close();
                }
            }
            catch (Exception ex)
            {   // LOG THE EXCEPTION
                if (LogClass.LogRequired) { LogClass.WriteMethodException(this.ClassName, tMethodName, ex.Message, tStartTime); }

                MsgClass.DisplayCritical(this, ex.Message);
            }
        }
        #endregion

        #region FormStopReason_FormClosing

        //================================================
        private void FormStopReason_FormClosing(object sender, FormClosingEventArgs e)
        // ----------------------------------------------------
        {
            // USED FOR EXCEPTION LOGGING ONLY
            DateTime tStartTime = DateTime.Now;
            string tMethodName = "FormStopReason_FormClosing";

            // MAKE SURE THAT THIS HASN'T BEEN TURNED OFF - WE DON'T WANT LOTS AND LOTS OF HAPI RESULTS!
            if (LogClass.LogRequired) { tStartTime = LogClass.WriteMethodStart(this.ClassName, tMethodName); }

            try
            {
                // Every other way of closing, such as the title-bar button, Alt+F4 or Escape, ends
                // here and hands back an empty string with Cancel.
                if (!OKPressed)
                {
                    Helper.FormReturnValue = string.Empty;
                    this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                }
            }
            catch (Exception ex)
            {   // LOG THE EXCEPTION
                if (LogClass.LogRequired) { LogClass.WriteMethodException(this.ClassName, tMethodName, ex.Message, tStartTime); }

                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired) { LogClass.WriteMethodEnd(this.ClassName, tMethodName, tStartTime); }
            }
        }
        #endregion

        #region btnOK_Click

        //================================================
        private void btnOK_Click(object sender, EventArgs e)
        // ----------------------------------------------------
        {
            // USED FOR EXCEPTION LOGGING ONLY
            DateTime tStartTime = DateTime.Now;
            string tMethodName = "btnOK_Click";

            // MAKE SURE THAT THIS HASN'T BEEN TURNED OFF - WE DON'T WANT LOTS AND LOTS OF HAPI RESULTS!
            if (LogClass.LogRequired) { tStartTime = LogClass.WriteMethodStart(this.ClassName, tMethodName); }

            try
            {
                // The text goes back as entered, so an empty box hands back an empty string with
                // an OK result.
                Helper.FormReturnValue = this.txtReason.Text;
                // This must be set before Close, because Close raises FormClosing at once; set
                // later, FormClosing would clear the reason and turn the result into Cancel.
                this.OKPressed = true;
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {   // LOG THE EXCEPTION
                if (LogClass.LogRequired) { LogClass.WriteMethodException(this.ClassName, tMethodName, ex.Message, tStartTime); }

                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired) { LogClass.WriteMethodEnd(this.ClassName, tMethodName, tStartTime); }
            }
        }
        #endregion

        #region SetupForm <METHOD>
        //===================================
        private void SetupForm()
        //-----------------------------------
        {
            // USED FOR EXCEPTION LOGGING ONLY
            DateTime tStartTime = DateTime.Now;
            string tMethodName = "SetupForm";

            // MAKE SURE THAT THIS HASN'T BEEN TURNED OFF - WE DON'T WANT LOTS AND LOTS OF HAPI RESULTS!
            if (LogClass.LogRequired) { tStartTime = LogClass.WriteMethodStart(this.ClassName, tMethodName); }

            try
            {
                this.txtReason.Focus();
                // Select the whole default reason so that typing replaces it instead of adding to
                // it.
                this.txtReason.Select(0, this.txtReason.TextLength);

                // Cleared on every load so the form starts out as not confirmed.
                this.OKPressed = false;
            }
            catch (Exception ex)
            {   // LOG THE EXCEPTION
                if (LogClass.LogRequired) { LogClass.WriteMethodException(this.ClassName, tMethodName, ex.Message, tStartTime); }
                
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) { LogClass.WriteMethodEnd(this.ClassName, tMethodName, tStartTime); }
            }
        }
        #endregion

        #region TranslateForm <METHOD>
        //===================================
        private void TranslateForm()
        //-----------------------------------
        {
            // USED FOR EXCEPTION LOGGING ONLY
            DateTime tStartTime = DateTime.Now;
            string tMethodName = "TranslateForm";

            // MAKE SURE THAT THIS HASN'T BEEN TURNED OFF - WE DON'T WANT LOTS AND LOTS OF HAPI RESULTS!
            if (LogClass.LogRequired) { tStartTime = LogClass.WriteMethodStart(this.ClassName, tMethodName); }

            try
            {
                this.Text = Helper.Translate(this.Text);
                this.lblReason.Text = Helper.Translate(this.lblReason.Text);
                // The default reason is translated too, so a caller that gets the reason unchanged
                // receives the translated default.
                this.txtReason.Text = Helper.Translate(this.txtReason.Text);
                this.btnOK.Text = Helper.Translate(this.btnOK.Text, true);
            }
            catch (Exception ex)
            {   // LOG THE EXCEPTION
                if (LogClass.LogRequired) { LogClass.WriteMethodException(this.ClassName, tMethodName, ex.Message, tStartTime); }

                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) { LogClass.WriteMethodEnd(this.ClassName, tMethodName, tStartTime); }
            }
        }
        #endregion
    }
}
