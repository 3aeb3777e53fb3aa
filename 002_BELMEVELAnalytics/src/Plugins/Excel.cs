using System.Drawing.Printing;

namespace BELMEVEL.Analytics.Plugins
{
    /// <summary>
    /// Printing of the viewer (FormPrintOptions) needs a printer.
    /// </summary>
    public class Excel
    {
        public bool CheckInstalled()
        {
            return PrinterSettings.InstalledPrinters.Count > 0;
        }
    }
}
