/*
 * Tells whether a printer can take a job: it must be one of the installed printers and valid.
 */
using System.Drawing.Printing;
using System.Linq;

namespace melvinix
{
    public enum PrinterState
    {
        Online,
        Offline
    }

    public static class PrinterStatusHelper
    {
        public static PrinterState CheckPrinterStatus(string PrinterName)
        {
            // Mono throws on an unknown PrinterName, so the name is looked up first.
            if (!PrinterSettings.InstalledPrinters.Cast<string>().Contains(PrinterName))
            {
                return PrinterState.Offline;
            }
            PrinterSettings Settings = new PrinterSettings { PrinterName = PrinterName };
            return Settings.IsValid ? PrinterState.Online : PrinterState.Offline;
        }
    }
}
