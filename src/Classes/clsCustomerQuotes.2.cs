/*
 * Builds the quotation report from a quote header and its lines, then prints it, previews it, or
 * exports it to PDF and opens a customer mail form with the file attached. Both output methods
 * load their data through GetQuoteHeader and GetQuoteLines, so each call opens two short-lived
 * data contexts. The quotation title comes from system parameters. It is upper-cased for the
 * report parameter and mail subject but used as stored in the file name. Alias lines get colour
 * and size appended, and terms are loaded under the key "QUOTE".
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
    public static class clsCustomerQuotes
    {
        /// <summary>
        /// Returns null when no header matches the quote number exactly.
        /// </summary>
        public static QuoteHeader GetQuoteHeader(string QuoteNumber)
        {
            QuoteHeader retVal = new QuoteHeader();
            using (MelvinixDataLib.MelvinixDataContext db = new MelvinixDataLib.MelvinixDataContext())
            {
                retVal = db.QuoteHeaders.Where(x => x.QuoteNumber == QuoteNumber).FirstOrDefault();
            }
            return retVal;
        }

        /// <summary>
        /// Returns the lines sorted by ID, or an empty list. The context is already disposed when
        /// callers edit the returned objects.
        /// </summary>
        public static List<QuoteLine> GetQuoteLines(string QuoteNumber)
        {
            List<QuoteLine> retVal = new List<QuoteLine>();
            using (MelvinixDataLib.MelvinixDataContext db = new MelvinixDataLib.MelvinixDataContext())
            {
                retVal = db.QuoteLines.Where(x => x.QuoteNumber == QuoteNumber).OrderBy(x => x.ID).ToList();
            }
            return retVal;
        }

        public static void PrintQuote(string QuoteNumber, Boolean UseAddr2, Boolean Preview)
        {
            try
            {
                string title = MelvinixDataLib.Parameters.GetQuotationString();


                QuoteHeader QH = new QuoteHeader();
                List<QuoteLine> QL = new List<QuoteLine>();
                QH = GetQuoteHeader(QuoteNumber);
                QL = GetQuoteLines(QuoteNumber);

                // These description edits change only the returned objects. Nothing here writes
                // them back, so they affect only this printout.
                foreach (QuoteLine Line in QL)
                {
                    if (Line.IsAlias)
                    {
                        Line.Description = Line.Description +" - " + Line.Colour + " - " + Line.Size;
                    }
                }

                GenPrinting.ReportParameters rptParam = new GenPrinting.ReportParameters();
                rptParam = GenPrinting.GetReportParameters(UseAddr2);

                TermsCond rptTerms = new TermsCond();
                rptTerms = GenPrinting.GetTandC("QUOTE");

                SolriTec.Reports.rptQuotation rpt = new SolriTec.Reports.rptQuotation();
                rpt.bsHeader.DataSource = QH;
                rpt.bsLines.DataSource = QL;
                rpt.bsTerms.DataSource = rptTerms;
                rpt.bsReportParameters.DataSource = rptParam;
                // The report's first parameter carries the title: a quotation string of
                // "Quotation" prints as "QUOTATION".
                rpt.Parameters[0].Value = title.ToUpper();


                // As in the back order code, the first else belongs to the "Online" check and the
                // second to !Preview. Printing goes to the user's A4 printer, and Preview true
                // opens the preview dialog.
                if (!Preview)
                    if (melvinix.PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName)).ToString() == "Online")
                    {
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
        /// Exports the quote to Temp, then opens the customer mail form. If the header is null or
        /// an error occurs, the user sees the error instead.
        /// </summary>
        public static void EMailQuote(Boolean UseAddr2, string QuoteNumber)
        {
            // Callers pass UseAddr2 before the quote number here, the reverse of PrintQuote's
            // order. This path is built outside the try, so a failure here is not caught below.
            string retPath = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
            retPath += @"\Temp\";
            try
            {
                string title = MelvinixDataLib.Parameters.GetQuotationString();

                QuoteHeader QH = new QuoteHeader();
                List<QuoteLine> QL = new List<QuoteLine>();

                QH = GetQuoteHeader(QuoteNumber);
                QL = GetQuoteLines(QuoteNumber);

                foreach (QuoteLine Line in QL)
                {
                    if (Line.IsAlias)
                    {
                        Line.Description = Line.Description + " - " + Line.Colour + " - " + Line.Size;
                    }
                }

                GenPrinting.ReportParameters rptParam = new GenPrinting.ReportParameters();
                rptParam = GenPrinting.GetReportParameters(UseAddr2);

                TermsCond rptTerms = new TermsCond();
                rptTerms = GenPrinting.GetTandC("QUOTE");

                SolriTec.Reports.rptQuotation rpt = new SolriTec.Reports.rptQuotation();
                rpt.bsHeader.DataSource = QH;
                rpt.bsLines.DataSource = QL;
                rpt.bsTerms.DataSource = rptTerms;
                rpt.bsReportParameters.DataSource = rptParam;
                rpt.Parameters[0].Value = title.ToUpper();

                // The file name is the raw title, the trimmed customer number, " - " and the quote
                // number, with no separator after the title. For example, "Quotation", "1001 " and
                // "Q55" give "Quotation1001 - Q55.pdf".
                rpt.ExportToPdf(retPath + title + QH.CustomerNumber.Trim() + " - " + QuoteNumber + ".pdf");
                rpt.Dispose();

                MelvinixCore.frmSendMailC frmE = new frmSendMailC();
                frmE.MTypeNumber = QH.CustomerNumber.Trim();
                frmE.IsNew = true;
                frmE.MailAttachment = retPath + title + QH.CustomerNumber.Trim() + " - " + QuoteNumber + ".pdf";
                frmE.MType = eNums.MailType.Customer;
                // With the same values, the subject is "C1001/QUOTATION/Q55".
                frmE.iSubject = "C" + QH.CustomerNumber.Trim() + "/" + title.ToUpper() + "/" + QuoteNumber.Trim();
                frmE.PDFFile = retPath + title + QH.CustomerNumber.Trim() + " - " + QuoteNumber + ".pdf" ;
                // The form is shown modelessly, so the method returns while the mail form stays
                // open.
                frmE.Show();
            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
    }
}
