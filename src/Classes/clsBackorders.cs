/*
 * Loads a back order's header and lines from the database and renders them with rptBackOrder. The
 * report is either shown in a preview dialog, sent to the current user's A4 printer, or exported
 * to PDF and attached to a new customer mail form. GetBackorderHeader and GetBOLines each query
 * through their own disposed data context, while PrintBO and EMailBO run the same two queries on
 * one context of their own. Both output methods expand alias line descriptions in memory, then
 * bind the header, lines and report parameters to the report's three binding sources before
 * printing or exporting.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraReports.UI;
using SolriTec.Reports;
using MelvinixDataLib;
using static SolriTec.Classes.GenPrinting;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SolriTec.Classes
{
    public static class clsBackorders
    {
        #region Public Functions  

        /// <summary>
        /// Returns the first back order whose BONumber matches exactly, or null when there is none;
        /// the query result replaces the empty object created first.
        /// </summary>
        public static InventoryBackOrder GetBackorderHeader(string BONumber)
        {
            InventoryBackOrder BOHeader = new InventoryBackOrder();

            using (var ctx = new MelvinixDataContext())
            {
                BOHeader = ctx.InventoryBackOrders.Where(x => x.BONumber == BONumber).FirstOrDefault();
            }

            return BOHeader;          
        }

        /// <summary>
        /// Lines come back in ascending ID order, which is the order the report lists them; an
        /// unknown number yields an empty list, not null.
        /// </summary>
        public static List<InventoryBackOrderLine> GetBOLines(string BONumber)
        {
            List<InventoryBackOrderLine> BOLines = new List<InventoryBackOrderLine>();

            using (var ctx = new MelvinixDataContext())
            {
                BOLines = ctx.InventoryBackOrderLines.Where(x => x.BONumber == BONumber).OrderBy(x => x.ID).ToList();
            }

            return BOLines;
        }

        public static void PrintBO(string BONumber, bool Preview)
        {
            try
            {
                InventoryBackOrder BOHeader = new InventoryBackOrder();
                List<InventoryBackOrderLine> BOLines = new List<InventoryBackOrderLine>();

                MelvinixDataContext ctx = new MelvinixDataContext();
                BOHeader = ctx.InventoryBackOrders.Where(x => x.BONumber == BONumber).FirstOrDefault();
                BOLines = ctx.InventoryBackOrderLines.Where(x => x.BONumber == BONumber).OrderBy(x => x.ID).ToList();

                // Alias lines get their colour and size appended, e.g. Description "Shirt", Colour
                // "Blue", Size "M" becomes "Shirt - Blue - M". The context is never submitted
                // here, so the change lives only in the loaded objects and is not written back.
                foreach (InventoryBackOrderLine Line in BOLines)
                {
                    if (Line.IsAlias)
                    {
                        Line.Description = Line.Description + " - " + Line.Colour + " - " + Line.Size;
                    }
                }

                ReportParameters rp = new ReportParameters();
                // Passes false where the quote functions pass their UseAddr2 flag, so every back
                // order uses the same setting.
                rp = GetReportParameters(false);

                rptBackOrder report = new rptBackOrder();
                report.bsHeader.DataSource = BOHeader;
                report.bsLines.DataSource = BOLines;
                report.bsReportParameters.DataSource = rp;

                // Preview opens a dialog and disposes the print tool after it closes; otherwise
                // the report goes straight to the printer.
                if (Preview)
                {
                    ReportPrintTool printTool = new ReportPrintTool(report);
                    printTool.ShowPreviewDialog();
                    printTool.Dispose();
                }
                else
                {
                    // The user's A4 printer is looked up by the current user name, and its status
                    // text must equal "Online" exactly; any other status prints nothing and shows
                    // an error box instead.
                    if (melvinix.PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName)).ToString() == "Online")
                    {
                        report.Print(UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName));               
                        report.Dispose();
                    }
                    else
                    {
                        XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    }
                }
            }
            catch (Exception ex)
            {

                XtraMessageBox.Show(ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
        public static void EMailBO(string BONumber)
        {
            string tmpfile;
            // PDFs are written to a Temp folder under the executable's directory; the trailing
            // backslash lets the file name be appended directly.
            tmpfile = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
            tmpfile = tmpfile + "\\Temp\\";

            try
            {
                InventoryBackOrder BOHeader = new InventoryBackOrder();
                List<InventoryBackOrderLine> BOLines = new List<InventoryBackOrderLine>();

                MelvinixDataContext ctx = new MelvinixDataContext();
                BOHeader = ctx.InventoryBackOrders.Where(x => x.BONumber == BONumber).FirstOrDefault();
                BOLines = ctx.InventoryBackOrderLines.Where(x => x.BONumber == BONumber).OrderBy(x => x.ID).ToList();

                // Same alias expansion as PrintBO, so the PDF matches the printed document.
                foreach (InventoryBackOrderLine Line in BOLines)
                {
                    if (Line.IsAlias)
                    {
                        Line.Description = Line.Description + " - " + Line.Colour + " - " + Line.Size;
                    }
                }

                ReportParameters rp = new ReportParameters();
                rp = GetReportParameters(false);

                rptBackOrder report = new rptBackOrder();
                report.bsHeader.DataSource = BOHeader;
                report.bsLines.DataSource = BOLines;
                report.bsReportParameters.DataSource = rp;

                // The file name is the trimmed customer number, a hyphen, and the untrimmed back
                // order number, e.g. customer " C001 " and BO123 give "C001 - BO123.pdf". The same
                // string is rebuilt below for MailAttachment and PDFFile, so all three must stay
                // in step.
                report.ExportToPdf(tmpfile + BOHeader.CustomerNumber.Trim() + " - " + BONumber + ".pdf");
                report.Dispose();

                MelvinixCore.ISendMailForm frm;
                frm = MelvinixCore.AppNavigation.CreateSendMail();
                // MTypeNumber together with MType Customer names the customer the new mail belongs
                // to.
                frm.MTypeNumber = BOHeader.CustomerNumber.Trim();
                frm.IsNew = true;
                frm.MailAttachment = tmpfile + BOHeader.CustomerNumber.Trim() + " - " + BONumber + ".pdf";
                frm.MType = MelvinixCore.Classes.eNums.MailType.Customer;
                // The subject is "C", the customer number and the trimmed back order number, e.g.
                // "CC001/BO123".
                frm.iSubject = "C" + BOHeader.CustomerNumber.Trim() + "/" + BONumber.Trim();
                frm.PDFFile = tmpfile + BOHeader.CustomerNumber.Trim() + " - " + BONumber + ".pdf";
                               
                frm.Show();
            }
            catch (Exception ex)
            {

                XtraMessageBox.Show(ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
        #endregion
    }
}
