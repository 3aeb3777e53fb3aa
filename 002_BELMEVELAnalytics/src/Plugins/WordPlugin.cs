/*
 * Turns the viewer's grid and chart XML into a Word document. Create gets two-column rows from
 * ViewItems.Read, one list per view, and places them under a bold title and timestamp. AddSection
 * turns each non-empty list into a bordered table with its own heading, and Line builds the bold
 * heading paragraphs. The package is disposed, and so saved, before Create logs the file and
 * returns; any exception comes back as its message rather than being thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace BELMEVEL.Analytics.Plugins
{
    /// <summary>
    /// Exports the viewer's grid and chart to a Word document (.docx) beside the export template.
    /// </summary>
    public class WordPlugin
    {
        public bool CheckInstalled()
        {
            return typeof(WordprocessingDocument).Assembly != null;
        }

        /// <summary>
        /// Writes the document and returns an empty string, or the error text.
        /// </summary>
        public string Create(string ChartXml, string PivotXml, string TemplatePath)
        {
            try
            {
                // The template's folder and base name are kept and only the extension changes, so
                // "C:\Exports\Sales.xml" gives "C:\Exports\Sales.docx".
                string fileName = Path.ChangeExtension(TemplatePath, ".docx");
                // Disposing the package at the end of the using block writes it to disk, so the
                // log line and the empty-string success result come only after the file is
                // complete.
                using (WordprocessingDocument doc = WordprocessingDocument.Create(fileName, DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
                {
                    // Sizes are in half-points, so 32 is 16 pt and 20 is 10 pt; the "g" format
                    // gives the current culture's short date and short time.
                    Body body = new Body(Line("BELMEVEL Analytics Export", 32), Line(DateTime.Now.ToString("g"), 20));
                    // The grid comes before the chart; blank PivotXml gives no rows, and
                    // AddSection then writes no heading or table for it.
                    AddSection(body, "Grid", ViewItems.Read(PivotXml));
                    AddSection(body, "Chart", ViewItems.Read(ChartXml));
                    doc.AddMainDocumentPart().Document = new Document(body);
                }
                if (LogClass.LogRequired) LogClass.WriteMethodMessage("BELMEVEL.Analytics.Plugins.WordPlugin", "Create", fileName);
                return string.Empty;
            }
            catch (Exception ex)
            {
                // A failure anywhere, including an unwritable folder or a file held open
                // elsewhere, reaches the caller only as this text, so callers must treat a
                // non-empty result as an error.
                return ex.Message;
            }
        }

        private static void AddSection(Body body, string title, List<string[]> items)
        {
            if (items.Count == 0) return;
            body.Append(Line(title, 28));
            // Border Size is in eighths of a point, so 4 is a half-point line. Grid widths are in
            // twentieths of a point, so 3000 and 6000 are about 2.1 and 4.2 inches for the name
            // and details columns.
            Table table = new Table(new TableProperties(new TableBorders(
                new TopBorder { Val = BorderValues.Single, Size = 4 }, new LeftBorder { Val = BorderValues.Single, Size = 4 },
                new BottomBorder { Val = BorderValues.Single, Size = 4 }, new RightBorder { Val = BorderValues.Single, Size = 4 },
                new InsideHorizontalBorder { Val = BorderValues.Single, Size = 4 }, new InsideVerticalBorder { Val = BorderValues.Single, Size = 4 })),
                new TableGrid(new GridColumn { Width = "3000" }, new GridColumn { Width = "6000" }));
            foreach (string[] item in items)
            {
                TableRow row = new TableRow();
                // Each ViewItems row holds two strings, the indented element name and its details,
                // so each row has exactly two cells. Preserve keeps the leading spaces that show
                // nesting depth, which Word would otherwise drop.
                foreach (string cell in item)
                    row.Append(new TableCell(new Paragraph(new Run(new Text(cell) { Space = DocumentFormat.OpenXml.SpaceProcessingModeValues.Preserve }))));
                table.Append(row);
            }
            body.Append(table);
        }

        private static Paragraph Line(string text, int halfPoints)
        {
            return new Paragraph(new Run(new RunProperties(new Bold(), new FontSize { Val = halfPoints.ToString() }), new Text(text)));
        }
    }
}
