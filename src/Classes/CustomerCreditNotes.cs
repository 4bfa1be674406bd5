/*
 * Produces customer credit notes and credit exchanges as reports. Credit notes follow the same
 * path as the other sales documents: header and lines are read through short-lived contexts, alias
 * descriptions are expanded, and rptCustCreditNote is bound to the header, lines, CREDIT terms and
 * report parameters. A credit note is then previewed, printed on the user's A4 printer, or
 * exported to PDF for a new customer mail. Credit exchanges differ: GetCreditExchangeHeader loads
 * one header and reaches its credit and invoice lines through its associations. That whole object
 * graph is bound to a single binding source of rptCreditExchange, which can be previewed or
 * printed but has no e-mail path.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraReports.UI;
using MelvinixDataLib;
using SolriTec.Reports;
using static SolriTec.Classes.GenPrinting;
using System;
using System.Collections.Generic;
using System.Data.Linq.SqlClient;
using System.Linq;

namespace SolriTec.Classes
{
    public static class CustomerCreditNotes
    {

        /// <summary>
        /// Exact match on CreditNoteNumber; returns null when no credit note exists.
        /// </summary>
        public static CreditNoteHeader GetCreditNoteHeader(string CreditNoteNumber)
        {
            CreditNoteHeader CreditNote = new CreditNoteHeader();

            using (var ctx = new MelvinixDataContext())
            {
                CreditNote = ctx.CreditNoteHeaders.Where(x => x.CreditNoteNumber == CreditNoteNumber).FirstOrDefault();
            }

            return CreditNote;
        }

        /// <summary>
        /// Ordered by CNLineID rather than ID, so lines appear in ascending line-id order; returns
        /// an empty list when none match.
        /// </summary>
        public static List<CreditNoteLine> GetCreditNoteLines(string CreditNoteNumber)
        {
            List<CreditNoteLine> CreditNoteLines = new List<CreditNoteLine>();

            using (var ctx = new MelvinixDataContext())
            {
                CreditNoteLines = ctx.CreditNoteLines.Where(x => x.CreditNoteNumber == CreditNoteNumber).OrderBy(x => x.CNLineID).ToList();
            }

            return CreditNoteLines;
        }

        public static void PrintCreditNote(string CreditNoteNumber, string CustNumber, bool Preview)
        {
            try
            {
                CreditNoteHeader CreditNoteHeader = new CreditNoteHeader();
                List<CreditNoteLine> CreditNoteLines = new List<CreditNoteLine>();

                CreditNoteHeader = GetCreditNoteHeader(CreditNoteNumber);
                CreditNoteLines = GetCreditNoteLines(CreditNoteNumber);

                // Credit note alias lines get only the size appended, not the colour, e.g. "Shirt"
                // with size "M" becomes "Shirt - M".
                foreach (CreditNoteLine Line in CreditNoteLines)
                {
                    if (Line.IsAlias)
                    {
                        Line.Description = Line.Description + " - " + Line.Size;
                    }
                }

                ReportParameters rp = new ReportParameters();
                // The setting comes from the stored header's UseAddr2 rather than from the caller.
                // Because it is nullable, the header must exist and hold a value for .Value to
                // succeed.
                rp = GetReportParameters(CreditNoteHeader.UseAddr2.Value);

                TermsCond tc = new TermsCond();
                // Terms are looked up under "CREDIT" and bound to bsTerms.
                tc = GetTandC("CREDIT");

                rptCustCreditNote report = new rptCustCreditNote();
                report.bsHeader.DataSource = CreditNoteHeader;
                report.bsLines.DataSource = CreditNoteLines;
                report.bsTerms.DataSource = tc;
                report.bsReportParameters.DataSource = rp;

                if (Preview)
                {
                    ReportPrintTool printTool = new ReportPrintTool(report);
                    printTool.ShowPreviewDialog();
                    printTool.Dispose();
                }
                else
                {
                    // The printer status text must equal "Online"; any other value prints nothing
                    // and shows an error box.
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
        public static void EMailCreditNote(string CustNumber, string CreditNoteNumber)
        {
            string tmpfile;
            tmpfile = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
            // PDFs are written to the Temp folder beside the executable.
            tmpfile = tmpfile + "\\Temp\\";

            try
            {
                CreditNoteHeader CreditNoteHeader = new CreditNoteHeader();
                List<CreditNoteLine> CreditNoteLines = new List<CreditNoteLine>();

                CreditNoteHeader = GetCreditNoteHeader(CreditNoteNumber);
                CreditNoteLines = GetCreditNoteLines(CreditNoteNumber);

                // Same size-only alias expansion as PrintCreditNote, so the PDF matches the
                // printout.
                foreach (CreditNoteLine Line in CreditNoteLines)
                {
                    if (Line.IsAlias)
                    {
                        Line.Description = Line.Description + " - " + Line.Size;
                    }
                }

                ReportParameters rp = new ReportParameters();
                rp = GetReportParameters(CreditNoteHeader.UseAddr2.Value);

                TermsCond tc = new TermsCond();
                tc = GetTandC("CREDIT");

                rptCustCreditNote report = new rptCustCreditNote();
                report.bsHeader.DataSource = CreditNoteHeader;
                report.bsLines.DataSource = CreditNoteLines;
                report.bsTerms.DataSource = tc;
                report.bsReportParameters.DataSource = rp;

                // The customer number comes from the caller, not the header, and is used trimmed
                // for the file name, mail owner and subject. For example, "C001" and CN9 give
                // "CreditNoteC001 - CN9.pdf" and the subject "CC001/CREDITNOTE/CN9".
                report.ExportToPdf(tmpfile + "CreditNote" + CustNumber.Trim() + " - " + CreditNoteNumber + ".pdf");
                report.Dispose();

                MelvinixCore.ISendMailForm frm;
                frm = MelvinixCore.AppNavigation.CreateSendMail();
                frm.MTypeNumber = CustNumber.Trim();
                frm.IsNew = true;
                frm.MailAttachment = tmpfile + "CreditNote" + CustNumber.Trim() + " - " + CreditNoteNumber + ".pdf";
                frm.MType = MelvinixCore.Classes.eNums.MailType.Customer;
                frm.iSubject = "C" + CustNumber.Trim() + "/CREDITNOTE/" + CreditNoteNumber.Trim();
                frm.PDFFile = tmpfile + "CreditNote" + CustNumber.Trim() + " - " + CreditNoteNumber + ".pdf";
                frm.Show();
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The context stays open after the query, so the two line collections below can be loaded
        /// through the header's associations. An unknown number leaves CreditExchange null, and the
        /// first loop then throws.
        /// </summary>
        public static CreditExchangeHeader GetCreditExchangeHeader(string CreditExchangeNumber)
        {
            CreditExchangeHeader CreditExchange = new CreditExchangeHeader();
            MelvinixDataContext ctx = new MelvinixDataContext();

            CreditExchange = ctx.CreditExchangeHeaders.Where(x => x.CreditExchangeNumber == CreditExchangeNumber).FirstOrDefault();

            // Both credit and invoice lines get colour and size appended when they are aliases.
            // This is done here once, so every caller receives expanded descriptions, e.g. "Shirt
            // - Blue - M".
            foreach (CreditExchangeCreditLine Line in CreditExchange.CreditExchangeCreditLines)
            {
                if (Line.IsAlias)
                {
                    Line.Description = Line.Description + " - " + Line.Colour + " - " + Line.Size;
                }
            }

            foreach (CreditExchangeInvoiceLine Line in CreditExchange.CreditExchangeInvoiceLines)
            {
                if (Line.IsAlias)
                {
                    Line.Description = Line.Description + " - " + Line.Colour + " - " + Line.Size;
                }
            }
            return CreditExchange;
        }

        public static void PrintCreditExchange(string CreditExchangeNumber, bool Preview)
        {
            try
            {
                CreditExchangeHeader CreditExchangeHeader = new CreditExchangeHeader();

                CreditExchangeHeader = GetCreditExchangeHeader(CreditExchangeNumber);

                rptCreditExchange report = new rptCreditExchange();
                // The whole header, including its line collections, is the report's only data
                // source; unlike the credit note, no terms or report parameters are bound.
                report.bsCreditExchange.DataSource = CreditExchangeHeader;

                if (Preview)
                {
                    ReportPrintTool printTool = new ReportPrintTool(report);
                    printTool.ShowPreviewDialog();
                    printTool.Dispose();
                }
                else
                {
                    // Same rule as the other documents: only the status text "Online" lets the
                    // report print; otherwise an error box is shown.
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
    }
}
