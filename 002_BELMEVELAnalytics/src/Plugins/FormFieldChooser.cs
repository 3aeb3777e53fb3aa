using System.Drawing;
using System.Windows.Forms;
using BELMEVEL.Analytics.Classes;

namespace BELMEVEL.Analytics.Plugins
{
    /// <summary>
    /// A tool window holding a report field chooser; the list screens link it to their report.
    /// </summary>
    public class FormFieldChooser : Form
    {
        public FormFieldChooser()
        {
            Text = Helper.Translate("Field Chooser");
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            ClientSize = new Size(200, 280);

            FieldChooser = new AxXtremeReportControl.AxReportFieldChooser();
            FieldChooser.Dock = DockStyle.Fill;
            Controls.Add(FieldChooser);
        }

        public AxXtremeReportControl.AxReportFieldChooser FieldChooser { get; private set; }
    }
}
