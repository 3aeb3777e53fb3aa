/*
 * Runs a small tool window that edits the row filter of a report control which the caller must
 * place in Tag before the window is shown. Shown copies the report's current filter into the text
 * box. Each edit pushes the text to the report and repopulates it. Escape or closing clears the
 * text, so the report is left unfiltered. Every handler shows failures, including a missing or
 * wrong Tag, as a critical message box.
 */
using System;
using System.Windows.Forms;
using BELMEVEL.Analytics.Classes;

namespace BELMEVEL.Analytics
{
    public partial class FormFilterRows : Form
    {
        /// <summary>
        /// Passed as the class label to every log entry written by the handlers below.
        /// </summary>
        private string ClassName = "BELMEVEL.Analytics.FormFilterRows";
        public FormFilterRows()
        {
            InitializeComponent();
        }
        private void FormFilterRows_Load(object sender, EventArgs e)
        {
            DateTime currTime = DateTime.Now;
            string proc = "FormFilterRows_Load";

            // When logging is on, the time returned by the start entry replaces the local clock
            // reading and is passed to the exception and end entries.
            if (LogClass.LogRequired) { currTime = LogClass.WriteMethodStart(ClassName, proc); }

            try
            {
                Text = Helper.Translate(Text);
            }
            catch (Exception mErr)
            {
                if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, proc, mErr.Message, currTime); }

                MsgClass.DisplayCritical(this, mErr.Message);
            }
            finally
            {
                if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, proc, currTime); }
            }
        }
        private void FormFilterRows_Shown(object sender, EventArgs e)
        {
            DateTime currTime = DateTime.Now;
            string proc = "FormFilterRows_Shown";

            if (LogClass.LogRequired) { currTime = LogClass.WriteMethodStart(ClassName, proc); }

            try
            {
                // A null Tag makes the next line throw, and a Tag of another type makes this cast
                // throw; either way the catch below reports it.
                AxXtremeReportControl.AxReportControl rep = (AxXtremeReportControl.AxReportControl)Tag;
                // Assigning a different value raises txtFilter_TextChanged, which writes the same
                // filter back and repopulates the report once.
                txtFilter.Text = rep.FilterText;
            }
            catch (Exception mErr)
            {
                if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, proc, mErr.Message, currTime); }

                MsgClass.DisplayCritical(this, mErr.Message);
            }
            finally
            {
                if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, proc, currTime); }
            }
        }
        private void FormFilterRows_FormClosing(object sender, FormClosingEventArgs e)
        {
            DateTime currTime = DateTime.Now;
            string proc = "FormFilterRows_FormClosing";

            if (LogClass.LogRequired) { currTime = LogClass.WriteMethodStart(ClassName, proc); }

            try
            {
                // Clearing raises txtFilter_TextChanged with empty text, and the lines after it
                // apply the empty filter again, so the report closes unfiltered.
                txtFilter.Clear();

                AxXtremeReportControl.AxReportControl rep = (AxXtremeReportControl.AxReportControl)Tag;
                rep.FilterText = txtFilter.Text;
                rep.Populate();
            }
            catch (Exception mErr)
            {
                if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, proc, mErr.Message, currTime); }

                MsgClass.DisplayCritical(this, mErr.Message);
            }
            finally
            {
                if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, proc, currTime); }
            }
        }
        /// <summary>
        /// Writes no start or end log entry; only an exception is logged, stamped with the local
        /// clock reading.
        /// </summary>
        private void txtFilter_KeyDown(object sender, KeyEventArgs e)
        {
            DateTime currTime = DateTime.Now;
            string proc = "txtFilter_KeyDown";

            try
            {
                if (e.KeyCode == Keys.Escape)
                {
                    // Clearing before Close applies the empty filter at once; Close then runs
                    // FormFilterRows_FormClosing.
                    txtFilter.Clear();
                    Close();
                }
            }
            catch (Exception mErr)
            {
                if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, proc, mErr.Message, currTime); }

                MsgClass.DisplayCritical(this, mErr.Message);
            }
        }
        private void txtFilter_TextChanged(object sender, EventArgs e)
        {
            DateTime currTime = DateTime.Now;
            string proc = "txtFilter_TextChanged";

            if (LogClass.LogRequired) { currTime = LogClass.WriteMethodStart(ClassName, proc); }

            try
            {
                AxXtremeReportControl.AxReportControl rep = (AxXtremeReportControl.AxReportControl)Tag;
                // Applied on every keystroke, so typing "abc" repopulates the report three times.
                rep.FilterText = txtFilter.Text;
                rep.Populate();
            }
            catch (Exception mErr)
            {
                if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, proc, mErr.Message, currTime); }

                MsgClass.DisplayCritical(this, mErr.Message);
            }
            finally
            {
                if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, proc, currTime); }
            }
        }
    }
}
