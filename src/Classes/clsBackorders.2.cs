/*
 * Loads a back order and its lines by BO number, binds them to an rptBackOrder report, and prints,
 * previews, or exports it to PDF for a new customer mail form. The two getters each open and
 * dispose their own data context. PrintBO and EMailBO do not call the getters; they run the same
 * queries themselves. Before binding, lines flagged IsAlias get colour and size appended to their
 * description. Any exception in the print or mail path is shown in a message box instead of being
 * rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Linq;
using System.Windows.Forms;
using melvinix;
using MelvinixDataLib;
using DevExpress.XtraReports.UI;
using MelvinixCore;
using MelvinixCore.Classes;

namespace SolriTec.Classes
{
    public static class clsBackorders
    {
        /// <summary>
        /// Returns null when no back order has exactly this number, since FirstOrDefault yields
        /// null for a missing row.
        /// </summary>
        public static InventoryBackOrder GetBackorderHeader(string BONumber)
        {
            InventoryBackOrder retVal = new InventoryBackOrder();
            using (var db = new MelvinixDataLib.MelvinixDataContext())
            {
                retVal = db.InventoryBackOrders.Where(x => x.BONumber == BONumber).FirstOrDefault();
            }
            return retVal;
        }

        /// <summary>
        /// Returns the lines in ascending ID order, or an empty list when none match. The context
        /// is disposed before the list is returned.
        /// </summary>
        public static List<InventoryBackOrderLine> GetBOLines(string BONumber)
        {
            List<InventoryBackOrderLine> retVal = new List<InventoryBackOrderLine>();
            using (MelvinixDataLib.MelvinixDataContext db = new MelvinixDataLib.MelvinixDataContext())
            {
                retVal = db.InventoryBackOrderLines.Where(x => x.BONumber == BONumber).OrderBy(x => x.ID).ToList();
            }
            return retVal;
        }

        public static void PrintBO(string BONumber, bool Preview)
        {
            try
            {
                InventoryBackOrder InvBackOrder = new InventoryBackOrder();
                List<InventoryBackOrderLine> InvBackOrderLines = new List<InventoryBackOrderLine>();

                MelvinixDataLib.MelvinixDataContext db = new MelvinixDataContext();

                InvBackOrder = db.InventoryBackOrders.Where(x => x.BONumber == BONumber).FirstOrDefault();
                InvBackOrderLines = db.InventoryBackOrderLines.Where(x => x.BONumber == BONumber).OrderBy(x => x.ID).ToList();

                // Alias lines show their variant in the description: Description "Shirt", Colour
                // "Red" and Size "M" become "Shirt - Red - M". Only the loaded objects bound to
                // the report change; nothing in this method submits them.
                foreach (InventoryBackOrderLine line in InvBackOrderLines)
                {
                    if (line.IsAlias)
                    {
                        line.Description = line.Description + " - " + line.Colour + " - " + line.Size;
                    }
                }

                GenPrinting.ReportParameters rptParam = new GenPrinting.ReportParameters();
                // false is passed where the quote and gift card methods pass their UseAddr2 flag,
                // so both back order outputs use that setting.
                rptParam = GenPrinting.GetReportParameters(false);

                rptBackOrder rpt = new rptBackOrder();
                // The report reads its header, lines and company parameters from these three
                // binding sources. A null header from an unknown BO number is bound as it is.
                rpt.bsHeader.DataSource = InvBackOrder;
                rpt.bsLines.DataSource = InvBackOrderLines;
                rpt.bsReportParameters.DataSource = rptParam;


                // The first else below pairs with the printer check and the second with !Preview.
                // When Preview is false, the report prints only if the user's A4 printer reports
                // exactly "Online"; when Preview is true, a modal preview opens.
                if (!Preview)
                    if (melvinix.PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName)).ToString() == "Online")
                    {
                        // The A4 printer is looked up again by user name for the print call
                        // itself.
                        rpt.Print(UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName));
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

        /// <summary>
        /// Exports the back order to a PDF in the Temp folder beside the executable, then opens the
        /// mail form with that file attached. If the header is not found, the CustomerNumber access
        /// throws, and the catch shows the error instead.
        /// </summary>
        public static void EMailBO(string BONumber)
        {
            // The path is built outside the try block, so an exception here reaches the caller
            // instead of the message box.
            string retPath = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
            retPath += @"\Temp\";
            try
            {
                InventoryBackOrder InvBackOrder = new InventoryBackOrder();
                List<InventoryBackOrderLine> InvBackOrderLines = new List<InventoryBackOrderLine>();

                MelvinixDataLib.MelvinixDataContext db = new MelvinixDataContext();

                InvBackOrder = db.InventoryBackOrders.Where(x => x.BONumber == BONumber).FirstOrDefault();
                InvBackOrderLines = db.InventoryBackOrderLines.Where(x => x.BONumber == BONumber).OrderBy(x => x.ID).ToList();

                foreach (InventoryBackOrderLine line in InvBackOrderLines)
                {
                    if (line.IsAlias)
                    {
                        line.Description = line.Description + " - " + line.Colour + " - " + line.Size;
                    }
                }

                GenPrinting.ReportParameters rptParam = new GenPrinting.ReportParameters();
                rptParam = GenPrinting.GetReportParameters(false);

                rptBackOrder rpt = new rptBackOrder();
                rpt.bsHeader.DataSource = InvBackOrder;
                rpt.bsLines.DataSource = InvBackOrderLines;
                rpt.bsReportParameters.DataSource = rptParam;

                // The name is the trimmed customer number, " - ", then the untrimmed BO number:
                // customer "1001 " and BO "BO7" give "1001 - BO7.pdf". The same string is rebuilt
                // below for the attachment and PDFFile.
                rpt.ExportToPdf(retPath + InvBackOrder.CustomerNumber.Trim() + " - " + BONumber + ".pdf");
                rpt.Dispose();

                MelvinixCore.frmSendMailC frmE = new frmSendMailC();
                frmE.MTypeNumber = InvBackOrder.CustomerNumber.Trim();
                frmE.IsNew = true;
                frmE.MailAttachment = retPath + InvBackOrder.CustomerNumber.Trim() + " - " + BONumber + ".pdf";
                frmE.MType = eNums.MailType.Customer;
                // The subject trims both parts, so the example above gives "C1001/BO7".
                frmE.iSubject = "C" + InvBackOrder.CustomerNumber.Trim() + "/" + BONumber.Trim();
                frmE.PDFFile = retPath + InvBackOrder.CustomerNumber.Trim() + " - " + BONumber + ".pdf";
                // The mail form opens modelessly, so EMailBO returns while the form is still open.
                frmE.Show();
            }
            catch (Exception ex)
            {

                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
    }
}
