/*
 * Builds customer quotations from a quote header and its lines and renders them with rptQuotation.
 * Output is a preview, a print on the user's A4 printer, or a PDF attached to a new customer mail
 * form. PrintQuote and EMailQuote call GetQuoteHeader and GetQuoteLines, which each use a
 * short-lived data context, then expand alias line descriptions. They bind the header, lines,
 * QUOTE terms and report parameters to the report. The configured quotation string from Parameters
 * feeds the report's first parameter, the PDF name and the mail subject.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraReports.UI;
using MelvinixDataLib;
using SolriTec.Reports;
using static SolriTec.Classes.GenPrinting;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SolriTec.Classes
{
    public static class clsCustomerQuotes
    {
        /// <summary>
        /// Exact match on QuoteNumber; returns null when no quote exists.
        /// </summary>
        public static QuoteHeader GetQuoteHeader(string QuoteNumber)
        {
            QuoteHeader QuoteHeader = new QuoteHeader();

            using (var ctx = new MelvinixDataContext())
            {
                QuoteHeader = ctx.QuoteHeaders.Where(x => x.QuoteNumber == QuoteNumber).FirstOrDefault();
            }

            return QuoteHeader;
        }

        /// <summary>
        /// Ascending ID order; returns an empty list when no lines match.
        /// </summary>
        public static List<QuoteLine> GetQuoteLines(string QuoteNumber)
        {
            List<QuoteLine> QuoteLines = new List<QuoteLine>();

            using (var ctx = new MelvinixDataContext())
            {
                QuoteLines = ctx.QuoteLines.Where(x => x.QuoteNumber == QuoteNumber).OrderBy(x => x.ID).ToList();
            }

            return QuoteLines;
        }
        public static void PrintQuote(string QuoteNumber, bool UseAddr2, bool Preview)
        {
            try
            {
                // Read once, then used upper-cased for the report's first parameter.
                string qType = Parameters.GetQuotationString();

                QuoteHeader QuoteHeader = new QuoteHeader();
                List<QuoteLine> QuoteLines = new List<QuoteLine>();

                QuoteHeader = GetQuoteHeader(QuoteNumber);
                QuoteLines = GetQuoteLines(QuoteNumber);

                // Alias lines show colour and size, e.g. "Cap" in "Red", size "L" becomes "Cap -
                // Red - L"; only the loaded objects change.
                foreach (QuoteLine Line in QuoteLines)
                {
                    if (Line.IsAlias)
                    {
                        Line.Description = Line.Description + " - " + Line.Colour + " - " + Line.Size;
                    }
                }

                ReportParameters rp = new ReportParameters();
                // UseAddr2 is passed straight to GetReportParameters; note that PrintQuote and
                // EMailQuote take it in different argument positions.
                rp = GetReportParameters(UseAddr2);
                
                TermsCond tc = new TermsCond();
                // Terms and conditions are looked up under the key "QUOTE" and bound to bsTerms.
                tc = GetTandC("QUOTE");

                rptQuotation report = new rptQuotation();
                report.bsHeader.DataSource = QuoteHeader;
                report.bsLines.DataSource = QuoteLines;
                report.bsTerms.DataSource = tc;
                report.bsReportParameters.DataSource = rp;
                // Parameters[0] is addressed by position, so the report's first declared parameter
                // must be the one that takes the upper-cased quotation string.
                report.Parameters[0].Value = qType.ToUpper();

                if (Preview)
                {
                    ReportPrintTool printTool = new ReportPrintTool(report);
                    printTool.ShowPreviewDialog();
                    printTool.Dispose();
                }
                else
                {
                    // The status text must equal "Online"; otherwise nothing prints and the user
                    // sees an error box.
                    if (melvinix.PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName)).ToString() == "Online")
                    {
                        report.Print(UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName));
                        report.Dispose();
                    }
                    else
                    {
                        XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        report.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
        public static void EMailQuote(bool UseAddr2, string QuoteNumber)
        {
            string tmpfile;
            // PDFs go to a Temp folder beside the executable; the trailing backslash allows direct
            // concatenation.
            tmpfile = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
            tmpfile = tmpfile + "\\Temp\\";

            try
            {
                string qType = Parameters.GetQuotationString();

                QuoteHeader QuoteHeader = new QuoteHeader();
                List<QuoteLine> QuoteLines = new List<QuoteLine>();

                QuoteHeader = GetQuoteHeader(QuoteNumber);
                QuoteLines = GetQuoteLines(QuoteNumber);

                foreach (QuoteLine Line in QuoteLines)
                {
                    if (Line.IsAlias)
                    {
                        Line.Description = Line.Description + " - " + Line.Colour + " - " + Line.Size;
                    }
                }

                ReportParameters rp = new ReportParameters();
                rp = GetReportParameters(UseAddr2);

                TermsCond tc = new TermsCond();
                tc = GetTandC("QUOTE");

                rptQuotation report = new rptQuotation();
                report.bsHeader.DataSource = QuoteHeader;
                report.bsLines.DataSource = QuoteLines;
                report.bsTerms.DataSource = tc;
                report.bsReportParameters.DataSource = rp;
                report.Parameters[0].Value = qType.ToUpper();

                // The quotation string is used as read, with no separator before the customer
                // number. For example, "Quote", customer "C001" and quote Q55 would give
                // "QuoteC001 - Q55.pdf"; the same path is rebuilt for the attachment and PDFFile.
                report.ExportToPdf(tmpfile + qType + QuoteHeader.CustomerNumber.Trim() + " - " + QuoteNumber + ".pdf");
                report.Dispose();

                MelvinixCore.ISendMailForm frm;
                frm = MelvinixCore.AppNavigation.CreateSendMail();
                frm.MTypeNumber = QuoteHeader.CustomerNumber.Trim();
                frm.IsNew = true;
                frm.MailAttachment = tmpfile + qType + QuoteHeader.CustomerNumber.Trim() + " - " + QuoteNumber + ".pdf";
                frm.MType = MelvinixCore.Classes.eNums.MailType.Customer;
                // Unlike the file name, the subject upper-cases the quotation string and trims the
                // quote number, e.g. "CC001/QUOTE/Q55".
                frm.iSubject = "C" + QuoteHeader.CustomerNumber.Trim() + "/" + qType.ToUpper() + "/" + QuoteNumber.Trim();
                frm.PDFFile = tmpfile + qType + QuoteHeader.CustomerNumber.Trim() + " - " + QuoteNumber + ".pdf";
                frm.Show();
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
    }
}
