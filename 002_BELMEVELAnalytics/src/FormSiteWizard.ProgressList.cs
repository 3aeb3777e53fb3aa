/*
 * Shows wizard progress as rows in the lvFinal list view and can be called from worker threads:
 * each method checks InvokeRequired and, if it is true, calls itself again on the control's thread
 * through a matching delegate. AddListItem creates a row and remembers it as CurrentListItem, and
 * UpdateColumnValue then edits that row's status or message cell. A row must therefore be added
 * before any update.
 */
using System.ComponentModel;
using System.Windows.Forms;
using BELMEVEL.Analytics.Classes;
using System.Xml.Serialization;

namespace BELMEVEL.Analytics
{
    /// <summary>
    /// This is the wizard to walk the administrator/user through the stages of creating a new site in
    /// analyitcs (or copying a site).
    /// </summary>
    public partial class FormSiteWizard : Form
    {
        #region  GridRoutines

        private delegate void SetProgressText(string Description, string Status, string Message);

        private void AddListItem(string Description, string Status, string Message)
        {
            if (lvFinal.InvokeRequired)
            {
                var d = new SetProgressText(AddListItem);
                lvFinal.Invoke(d, new object[] {Description, Status, Message});
            }
            else
            {
                // Only the description goes through Helper.Translate; status and message are shown
                // as given.
                var li = lvFinal.Items.Add(Helper.Translate(Description));
                li.SubItems.Add(Status);
                li.SubItems.Add(Message);
                // Later UpdateColumnValue calls write to this row until another row is added.
                CurrentListItem = li;
                ListItemAdded = true;
            }
        }

        private delegate void UpdateMessageText(int ColumnNo, string Message);

        private void UpdateColumnValue(int ColumnNo, string Status)
        {
            if (lvFinal.InvokeRequired)
            {
                var d = new UpdateMessageText(UpdateColumnValue);
                lvFinal.Invoke(d, new object[] {ColumnNo, Status});
            }
            else
            {
                // A column number other than COLUMN_STATUS or COLUMN_MESSAGE changes no cell, but
                // the list is still refreshed.
                switch (ColumnNo)
                {
                    case COLUMN_STATUS:
                        CurrentListItem.SubItems[COLUMN_STATUS].Text = Status;
                        break;
                    case COLUMN_MESSAGE:
                        CurrentListItem.SubItems[COLUMN_MESSAGE].Text = Status;
                        break;
                }
                lvFinal.Refresh();
            }
        }

        #endregion

        private delegate void SaveSiteDetails();

        private delegate void InitialTableLoadRoutine();

        private delegate void InitialSQLLoadRoutine();
    }
}
