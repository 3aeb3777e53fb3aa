using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using BELMEVEL.Analytics.Classes;

namespace BELMEVEL.Analytics.Plugins
{
    /// <summary>
    /// Asks which parts of the view to print, then previews or prints them: each chosen control as
    /// it shows on screen, one per page, scaled to the page.
    /// </summary>
    public class FormPrintOptions : Form
    {
        private readonly Control pivot;
        private readonly Control chart;
        private readonly bool preview;
        private readonly CheckBox chkChart = new CheckBox();
        private readonly CheckBox chkGrid = new CheckBox();
        private readonly Queue<Control> pages = new Queue<Control>();

        public FormPrintOptions(AxOWC11.AxPivotTable PivotTable, AxOWC11.AxChartSpace ChartSpace, bool Preview)
        {
            pivot = PivotTable;
            chart = ChartSpace;
            preview = Preview;

            Text = Helper.Translate(preview ? "Print Preview" : "Print");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(260, 110);
            Font = new Font("Tahoma", 8.25F);

            chkChart.Text = Helper.Translate("Chart");
            chkChart.Location = new Point(12, 12);
            chkChart.Checked = true;
            chkGrid.Text = Helper.Translate("Grid");
            chkGrid.Location = new Point(12, 38);
            chkGrid.Checked = true;

            Button ok = new Button();
            ok.Text = Helper.Translate("OK");
            ok.Location = new Point(92, 75);
            ok.Click += ok_Click;
            Button cancel = new Button();
            cancel.Text = Helper.Translate("Cancel");
            cancel.DialogResult = DialogResult.Cancel;
            cancel.Location = new Point(173, 75);

            Controls.AddRange(new Control[] { chkChart, chkGrid, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        private void ok_Click(object sender, EventArgs e)
        {
            try
            {
                using (PrintDocument document = new PrintDocument())
                {
                    document.DocumentName = "BELMEVEL Analytics";
                    document.BeginPrint += (s, a) =>
                    {
                        pages.Clear();
                        if (chkChart.Checked) pages.Enqueue(chart);
                        if (chkGrid.Checked) pages.Enqueue(pivot);
                    };
                    document.PrintPage += document_PrintPage;
                    if (preview)
                    {
                        using (PrintPreviewDialog dialog = new PrintPreviewDialog())
                        {
                            dialog.Document = document;
                            dialog.ShowDialog(this);
                        }
                    }
                    else
                    {
                        using (PrintDialog dialog = new PrintDialog())
                        {
                            dialog.Document = document;
                            if (dialog.ShowDialog(this) == DialogResult.OK) document.Print();
                        }
                    }
                }
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MsgClass.DisplayCritical(this, ex.Message);
            }
        }

        private void document_PrintPage(object sender, PrintPageEventArgs e)
        {
            if (pages.Count > 0)
            {
                Control part = pages.Dequeue();
                using (Bitmap image = new Bitmap(Math.Max(part.Width, 1), Math.Max(part.Height, 1)))
                {
                    part.DrawToBitmap(image, new Rectangle(Point.Empty, image.Size));
                    Rectangle area = e.MarginBounds;
                    float scale = Math.Min(1F, Math.Min((float)area.Width / image.Width, (float)area.Height / image.Height));
                    e.Graphics.DrawImage(image, area.Left, area.Top, image.Width * scale, image.Height * scale);
                }
            }
            e.HasMorePages = pages.Count > 0;
        }
    }
}
