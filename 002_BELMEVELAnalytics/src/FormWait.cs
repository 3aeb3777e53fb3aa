using System.Drawing;
using System.Windows.Forms;
using BELMEVEL.Analytics.Classes;

namespace BELMEVEL.Analytics
{
    /// <summary>
    /// A small notice shown over a form while it loads server lists. The caller places
    /// it and closes it.
    /// </summary>
    public class FormWait : Form
    {
        public FormWait()
        {
            FormBorderStyle = FormBorderStyle.FixedSingle;
            ControlBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            ClientSize = new Size(220, 60);

            Label text = new Label();
            text.Dock = DockStyle.Fill;
            text.TextAlign = ContentAlignment.MiddleCenter;
            text.Font = new Font("Tahoma", 8.25F);
            text.Text = Helper.Translate("Please wait...");
            Controls.Add(text);
        }
    }
}
