/*
 * Prints or previews a gift card slip from a gift card header and its lines, read through the
 * separate gift card data context rather than the main one. The getters each open a disposable
 * context. They return the matching header (null if none) or the lines in GCLineID order (empty if
 * none). PrintGCSlip binds both with the shared report parameters into rptGiftCardSale. It has no
 * alias or terms step and sends output to the user's receipt printer instead of the A4 printer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Linq;
using System.Windows.Forms;

using melvinix;
using MelvinixGC;
using DevExpress.XtraReports.UI;
using MelvinixCore;


namespace SolriTec.Classes
{
    public static class clsGiftCard
    {
        public static GCHeader GetGCHeader(string GCNumber)
        {
            GCHeader retVAl = new GCHeader();
            using (GCLINQDataContext db = new GCLINQDataContext())
            {
                retVAl = db.GCHeaders.Where(x => x.GCNumber == GCNumber).FirstOrDefault();
            }
            return retVAl;
        }

        public static List<GCLine> GetGCLines(string GCNumber)
        {
            List<GCLine> retVal = new List<GCLine>();
            using (GCLINQDataContext db = new GCLINQDataContext())
            {
                retVal = db.GCLines.Where(x => x.GCNumber == GCNumber).OrderBy(x => x.GCLineID).ToList();
            }
            return retVal;
        }

        public static void PrintGCSlip(string GCNumber, Boolean UseAddr2, Boolean Preview)
        {
            try
            {
                GCHeader GCHdr = new GCHeader();
                List<GCLine> GCLines = new List<GCLine>();

                GCHdr = GetGCHeader(GCNumber);
                GCLines = GetGCLines(GCNumber);


                GenPrinting.ReportParameters rptParam = new GenPrinting.ReportParameters();
                // UseAddr2 passes straight into the shared report parameters.
                rptParam = GenPrinting.GetReportParameters(UseAddr2);

                SolriTec.Reports.rptGiftCardSale rpt = new SolriTec.Reports.rptGiftCardSale();
                rpt.bsHeader.DataSource = GCHdr;
                rpt.bsLines.DataSource = GCLines;
                rpt.bsReportParameters.DataSource = rptParam;

                // The first else pairs with the "Online" check on the receipt printer and the
                // second with !Preview. Errors anywhere in the try end in the message box below.
                if (!Preview)
                    if (melvinix.PrinterStatusHelper.CheckPrinterStatus(MelvinixDataLib.UserInfo.GetUserRecieptPrinter(melvinix.PubClass.PUserName)).ToString() == "Online")
                    {
                        // The receipt printer name is fetched again for the print call.
                        rpt.Print(MelvinixDataLib.UserInfo.GetUserRecieptPrinter(melvinix.PubClass.PUserName));
                        rpt.Dispose();
                    }
                    else
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline",
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
                    }

                else
                {
                    if (Preview == true)
                    {
                        ReportPrintTool printtool = new ReportPrintTool(rpt);
                        printtool.ShowPreviewDialog();
                        printtool.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
    }
}
