// Stand-in for the Codejock SuiteControls ActiveX controls (AxTaskDialog and the XtremeSuiteControls types): the task
// dialog is a modal WinForms dialog with the texts, icons, radio buttons and buttons the caller sets.
namespace XtremeSuiteControls
{
    public class SuiteControlsGlobalSettings { public string License { get; set; } }
    public class SuiteControlsGlobalSettingsClass : SuiteControlsGlobalSettings { }
}

namespace AxXtremeSuiteControls
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using XtremeCommandBars;

    public delegate void _DTaskDialogEvents_RadioButtonClickedEventHandler(object sender, _DTaskDialogEvents_RadioButtonClickedEvent e);
    public class _DTaskDialogEvents_RadioButtonClickedEvent { public int id; public _DTaskDialogEvents_RadioButtonClickedEvent(int id) { this.id = id; } }

    // Not shown itself. ShowDialog returns the id of the button chosen (2 when cancelled); the buttons and radio
    // buttons added are cleared afterwards, so each call sets up its own.
    public class AxTaskDialog : XtremeCore.AxStandIn
    {
        readonly List<KeyValuePair<string, int>> buttons = new List<KeyValuePair<string, int>>();
        readonly List<KeyValuePair<string, int>> radios = new List<KeyValuePair<string, int>>();

        public event _DTaskDialogEvents_RadioButtonClickedEventHandler RadioButtonClicked;

        public AxTaskDialog() { Visible = false; }

        public bool AllowCancellation { get; set; }
        public string ContentText { get; set; }
        public int DefaultButton { get; set; }
        public int DefaultRadioButton { get; set; }
        public int DialogWidth { get; set; }
        public TaskDialogIcon FooterIcon { get; set; }
        public string FooterText { get; set; }
        public TaskDialogIcon MainIcon { get; set; }
        public string MainInstructionText { get; set; }
        public string WindowTitle { get; set; }

        public void AddButton(string text, int id) { buttons.Add(new KeyValuePair<string, int>(text, id)); }
        public void AddRadioButton(string text, int id) { radios.Add(new KeyValuePair<string, int>(text, id)); }

        public int ShowDialog()
        {
            // As with the Windows task dialog, closing without pressing a button gives 2, the
            // cancel id; here that can only happen when AllowCancellation lets the close box or
            // Escape through.
            int result = 2;
            bool chosen = false;
            int width = DialogWidth > 0 ? DialogWidth * 7 / 4 : 360;
            using (var form = new Form { Text = WindowTitle ?? string.Empty, FormBorderStyle = FormBorderStyle.FixedDialog, MinimizeBox = false, MaximizeBox = false,
                ShowInTaskbar = false, StartPosition = FormStartPosition.CenterParent, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink,
                ControlBox = AllowCancellation, KeyPreview = true })
            {
                var flow = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoSize = true, Padding = new Padding(10) };
                form.Controls.Add(flow);
                Func<TaskDialogIcon, string, Font, Control> row = (icon, text, font) =>
                {
                    var line = new FlowLayoutPanel { AutoSize = true, WrapContents = false, Margin = new Padding(0, 0, 0, 8) };
                    Icon image = IconOf(icon);
                    if (image != null) line.Controls.Add(new PictureBox { Image = image.ToBitmap(), SizeMode = PictureBoxSizeMode.AutoSize });
                    line.Controls.Add(new Label { Text = text ?? string.Empty, AutoSize = true, MaximumSize = new Size(width - (image == null ? 0 : 40), 0), Font = font });
                    return line;
                };
                flow.Controls.Add(row(MainIcon, MainInstructionText, new Font(form.Font.FontFamily, form.Font.Size + 2, FontStyle.Bold)));
                if (!string.IsNullOrEmpty(ContentText)) flow.Controls.Add(row(0, ContentText, form.Font));
                foreach (KeyValuePair<string, int> r in radios)
                {
                    int id = r.Value;
                    var radio = new RadioButton { Text = r.Key, AutoSize = true, Checked = id == DefaultRadioButton };
                    radio.CheckedChanged += (s, e) => { if (radio.Checked) RadioButtonClicked?.Invoke(this, new _DTaskDialogEvents_RadioButtonClickedEvent(id)); };
                    flow.Controls.Add(radio);
                }
                var buttonRow = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, MinimumSize = new Size(width, 0), WrapContents = false };
                // With no buttons added, a single OK button with id 1 is shown, as the Windows
                // task dialog does when it is given no buttons.
                var list = buttons.Count > 0 ? new List<KeyValuePair<string, int>>(buttons) : new List<KeyValuePair<string, int>> { new KeyValuePair<string, int>("OK", 1) };
                list.Reverse();
                Button first = null, byDefault = null;
                foreach (KeyValuePair<string, int> b in list)
                {
                    int id = b.Value;
                    var button = new Button { Text = b.Key, AutoSize = true, MinimumSize = new Size(75, 0) };
                    button.Click += (s, e) => { result = id; chosen = true; form.Close(); };
                    buttonRow.Controls.Add(button);
                    first = button;
                    if (id == DefaultButton) byDefault = button;
                }
                form.AcceptButton = byDefault ?? first;
                flow.Controls.Add(buttonRow);
                if (!string.IsNullOrEmpty(FooterText)) flow.Controls.Add(row(FooterIcon, FooterText, form.Font));
                form.KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape && AllowCancellation) form.Close(); };
                form.FormClosing += (s, e) => { if (!chosen && !AllowCancellation && e.CloseReason == CloseReason.UserClosing) e.Cancel = true; };
                form.Shown += (s, e) => ((Control)form.AcceptButton).Focus();
                form.ShowDialog(FindForm());
            }
            buttons.Clear();
            radios.Clear();
            return result;
        }

        static Icon IconOf(TaskDialogIcon icon)
        {
            switch (icon)
            {
                case 0: return null;
                case TaskDialogIcon.xtpTaskDialogIconInformation: return SystemIcons.Information;
                case TaskDialogIcon.Invalid: return SystemIcons.Error;
                default: return SystemIcons.Warning;
            }
        }
    }
}
