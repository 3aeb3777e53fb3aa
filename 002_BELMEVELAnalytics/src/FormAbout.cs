using System.Drawing;
using System.Windows.Forms;
using BELMEVEL.Analytics.Classes;

namespace BELMEVEL.Analytics
{
    /// <summary>
    /// Help › About: the product name, the program version and the master database version.
    /// </summary>
    public class FormAbout : Form
    {
        public FormAbout()
        {
            Text = Helper.Translate("About BELMEVEL Analytics");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, 130);
            Font = new Font("Tahoma", 8.25F);

            Label info = new Label();
            info.Location = new Point(12, 12);
            info.Size = new Size(296, 70);
            info.Text = "BELMEVEL Analytics" + "\n\n" + Helper.Translate("Version") + " " + Application.ProductVersion
                + "\n" + Helper.Translate("Database version") + " " + Helper.AnalyticsRelease;

            Button ok = new Button();
            ok.Text = Helper.Translate("OK");
            ok.DialogResult = DialogResult.OK;
            ok.Location = new Point(233, 95);

            Controls.Add(info);
            Controls.Add(ok);
            AcceptButton = CancelButton = ok;
        }
    }
}
