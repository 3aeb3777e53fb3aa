/*
 * Validates the job wizard's objects and schedules panels, and shows progress rows in the lvFinal
 * list view from any thread. Each validator first refreshes the controls through SetControlState
 * and then checks what is selected. Both validators log their start, any exception and their end
 * when LogClass.LogRequired is set, and they rethrow exceptions. AddListItem records the row it
 * adds as CurrentListItem, and UpdateColumnValue edits that row, so a row must be added before it
 * can be updated.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using BELMEVEL.Analytics.Classes;
using XtremeReportControl;

namespace BELMEVEL.Analytics
{
    public partial class FormJobWizard : Form
    {
        /// <summary>
        /// Groups an object name with a keep-history flag and a count of months; the constructor
        /// only copies the three values.
        /// </summary>
        internal class ObjectsClass
        {
            internal string Name { get; set; }
            internal bool KeepHistory { get; set; }
            internal int Months { get; set; }

            internal ObjectsClass(string name, bool keepHistory, int months)
            {
                Name = name;
                KeepHistory = keepHistory;
                Months = months;
            }
        }

        #region Objects Panel
        /// <summary>
        /// Returns false when no objects are selected or when TotalStepCount is over 255. For
        /// example, a count of 256 shows message 304 and returns false even if objects are
        /// selected.
        /// </summary>
        private bool ValidateObjectsPanel()
        {
            DateTime startTime = DateTime.Now;
            string MethodName = "ValidateObjectsPanel";

            // WriteMethodStart replaces startTime, so the exception and end log entries use the
            // time that the logger returned.
            if (LogClass.LogRequired)
                startTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                string Msg = string.Empty;
                bool ObjectsSelected = false;

                SetControlState();

                ObjectsSelected = CheckObjectsSelected();

                (repObjects.Columns.Column[0] as IReportColumn).FooterText = Helper.Translate("Steps: ") + " " + TotalStepCount;
                repObjects.Redraw();

                // A count of exactly 255 is still accepted.
                if (TotalStepCount > 255)
                {
                    Msg = MsgClass.Item(304);
                    MsgClass.DisplayCritical(this, Msg);
                }

                // Msg is set only by the step limit check, so a non-empty Msg means the panel is
                // rejected.
                return !string.IsNullOrEmpty(Msg) ? false : ObjectsSelected;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, startTime);

                // The finally block still runs after this rethrow, so a failed call is logged with
                // both an exception entry and an end entry.
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, startTime);
            }
        }

        #endregion
        #region Schedules Panel

        /// <summary>
        /// Returns true whenever SetControlState and CheckScheduleSelected finish without throwing.
        /// </summary>
        private bool ValidateSchedulesPanel()
        {
            DateTime startTime = DateTime.Now;
            string MethodName = "ValidateSchedulesPanel";

            if (LogClass.LogRequired)
                startTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                // Set controls
                SetControlState();

                // Check to see if Schedule is selected
                CheckScheduleSelected();

                return true;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, startTime);

                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, startTime);
            }
        }

        #endregion
        #region Object Updates

        private delegate void SaveJobDetails();
        /// <summary>
        /// These signatures match UpdateColumnValue and AddListItem, so each method can pass itself
        /// to Invoke.
        /// </summary>
        private delegate void UpdateMessageText(int ColumnNo, string Message);
        private delegate void SetProgressText(string Description,
                                              string Status,
                                              string Message);


        /// <summary>
        /// When called off lvFinal's thread, the method runs itself again through a blocking
        /// Invoke. On the owning thread it adds a row with a translated description and
        /// untranslated status and message.
        /// </summary>
        private void AddListItem(string Description, string Status, string Message)
        {
            SetProgressText D;

            // If calling thread is not the owner of the item (thread)
            if (lvFinal.InvokeRequired)
            {
                D = new SetProgressText(AddListItem);
                lvFinal.Invoke(D, new object[] { Description, Status, Message });
            }
            else
            {
                ListViewItem lvi = lvFinal.Items.Add(Helper.Translate(Description));
                lvi.SubItems.Add(Status);
                lvi.SubItems.Add(Message);

                CurrentListItem = lvi;
                ListItemAdded = true;
            }
        }

        /// <summary>
        /// Overwrites the status or message cell of CurrentListItem. Any other column number leaves
        /// the row unchanged but still refreshes the list.
        /// </summary>
        private void UpdateColumnValue(int ColumnNo, string Status)
        {
            UpdateMessageText D;

            // If calling thread is not the owner of the item (thread)
            if (lvFinal.InvokeRequired)
            {
                D = new UpdateMessageText(UpdateColumnValue);
                lvFinal.Invoke(D, new object[] { ColumnNo, Status });
            }
            else
            {
                switch (ColumnNo)
                {
                    case COLUMN_STATUS:
                        CurrentListItem.SubItems[COLUMN_STATUS].Text = Status;
                        break;

                    case COLUMN_MESSAGE:
                        CurrentListItem.SubItems[COLUMN_MESSAGE].Text = Status;
                        break;
                }
                // Refresh repaints the list view at once so the new text shows during a long
                // operation.
                lvFinal.Refresh();
            }
        }
        #endregion
    }
}
