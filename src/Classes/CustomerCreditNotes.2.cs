/*
 * Loads credit notes and credit exchanges from the database and turns them into reports that are
 * printed, previewed or exported to PDF for mailing. The header and line lookups each return
 * results from a short-lived data context. The print and email paths then append size details to
 * the descriptions of alias lines. After that, header, lines, terms and report parameters are
 * bound to the report's binding sources. Paper printing goes to the current user's A4 printer only
 * when its status reads "Online".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraReports.UI;
using MelvinixCore;
using MelvinixCore.Classes;
using MelvinixDataLib;
using melvinix;
using melvinix.Classes;
using SolriTec;
using SolriTec.Reports;
using GenPrinting = SolriTec.Classes.GenPrinting;

namespace SolriTec.Classes
{
    /// <summary>
    /// Stateless helpers; every method opens its own data context, so calls can be made in any
    /// order.
    /// </summary>
    public static class CustomerCreditNotes
    {
        public static CreditNoteHeader GetCreditNoteHeader(string CreditNoteNumber)
        {
            var retobj = new CreditNoteHeader();
            using (MelvinixDataContext dbContext = new MelvinixDataContext())
            {
                // FirstOrDefault returns null when no header has this number, replacing the empty
                // instance created above, so callers can receive null.
                retobj = dbContext.CreditNoteHeaders
                    .Where(x => x.CreditNoteNumber == CreditNoteNumber)
                    .FirstOrDefault();
            };
            return retobj;
        }

        public static List<CreditNoteLine> GetCreditNoteLines(string CreditNoteNumber)
        {
            var retobj = new List<CreditNoteLine>();
            using (MelvinixDataContext dbContext = new MelvinixDataContext())
            {
                // Lines come back in CNLineID order, which fixes their order on the report; an
                // unknown number yields an empty list rather than null.
                retobj = dbContext.CreditNoteLines
                    .Where(x => x.CreditNoteNumber == CreditNoteNumber)
                    .OrderBy(x => x.CNLineID)
                    .ToList();
            };
            return retobj;

        }

        /// <summary>
        /// Prints to the user's A4 printer, or shows a preview when Preview is true. Any exception
        /// is shown to the user in an error box.
        /// </summary>
        public static void PrintCreditNote(string CreditNoteNumber, string CustNumber, bool Preview)
        {
            try
            {
                var CNHeader = new CreditNoteHeader();
                var CNLines = new List<CreditNoteLine>();

                CNHeader = GetCreditNoteHeader(CreditNoteNumber);
                CNLines = GetCreditNoteLines(CreditNoteNumber);

                // The context that loaded these lines was disposed inside GetCreditNoteLines, so
                // this description change only affects the objects handed to the report. For
                // example, Description "Shirt" with Size "M" becomes "Shirt - M".
                foreach (var item in CNLines)
                {
                    if (item.IsAlias == true)
                    {
                        item.Description = item.Description + " - " + item.Size;
                    }

                }

                GenPrinting.ReportParameters rp = new GenPrinting.ReportParameters();
                // UseAddr2 is nullable; Value throws when it is null or the header was not found,
                // and the catch then shows the error.
                rp = GenPrinting.GetReportParameters(CNHeader.UseAddr2.Value);

                TermsCond tc = new TermsCond();
                // Terms text is looked up by the fixed key "CREDIT", shared with the email path.
                tc = GenPrinting.GetTandC("CREDIT");


                var rptCred = new rptCustCreditNote();

                rptCred.bsHeader.DataSource = CNHeader;
                rptCred.bsLines.DataSource = CNLines;
                rptCred.bsTerms.DataSource = tc;
                rptCred.bsReportParameters.DataSource = rp;


                if (Preview == false)
                {
                    // The printer name is looked up once for the status check and again for the
                    // print call, and the status is compared as the string "Online".
                    if (PrinterStatusHelper.CheckPrinterStatus(MelvinixDataLib.UserInfo.GetUserA4Printer(PubClass.PUserName)).ToString() == "Online")
                    {
                        rptCred.Print(MelvinixDataLib.UserInfo.GetUserA4Printer(PubClass.PUserName));
                        rptCred.Dispose();
                    }
                    else
                    {
                        XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    }
                }
                else if (Preview == true)
                {
                    // ShowPreviewDialog is modal, so the tool is disposed only after the user
                    // closes the preview.
                    ReportPrintTool pt = new ReportPrintTool(rptCred);
                    pt.ShowPreviewDialog();
                    pt.Dispose();
                }


            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }


        }


        /// <summary>
        /// Exports the credit note to PDF and opens a mail form with it attached. Any exception is
        /// shown, so a failed export or missing note opens no form and shows the error.
        /// </summary>
        public static void EMailCreditNote(string CustNumber, string CreditNoteNumber)
        {
            // The PDF is written to a Temp folder beside the executable; the path is built by
            // string concatenation, so it ends with a backslash.
            string filepath = System.IO.Path.GetDirectoryName(Application.ExecutablePath);

            filepath = filepath + "\\Temp\\";

            try
            {
                var CreditHeader = new CreditNoteHeader();
                var CreditLines = new List<CreditNoteLine>();

                CreditHeader = GetCreditNoteHeader(CreditNoteNumber);
                CreditLines = GetCreditNoteLines(CreditNoteNumber);

                foreach (var item in CreditLines)
                {
                    if (item.IsAlias == true)
                    {
                        item.Description = item.Description + " - " + item.Size;
                    }
                }

                GenPrinting.ReportParameters rp = new GenPrinting.ReportParameters();
                rp = GenPrinting.GetReportParameters(CreditHeader.UseAddr2.Value);

                TermsCond tc = new TermsCond();
                tc = GenPrinting.GetTandC("CREDIT");

                var rptCredNote = new rptCustCreditNote();

                rptCredNote.bsHeader.DataSource = CreditHeader;
                rptCredNote.bsLines.DataSource = CreditLines;
                rptCredNote.bsTerms.DataSource = tc;
                rptCredNote.bsReportParameters.DataSource = rp;

                // The file name trims the customer number but not the note number. For example,
                // customer " C001 " and note "CN5" give "CreditNoteC001 - CN5.pdf".
                rptCredNote.ExportToPdf(filepath + "CreditNote" + CustNumber.Trim() + " - " + CreditNoteNumber + ".pdf");

                // The report is disposed once exported; the PDF file stays on disk for the mail
                // form.
                rptCredNote.Dispose();


                // The mail form is shown modelessly, so this method returns while the user is
                // still composing.
                var frmMail = new MelvinixCore.frmSendMailC();

                frmMail.MTypeNumber = CustNumber.Trim();
                frmMail.IsNew = true;
                
                // The same path string is given to both MailAttachment and PDFFile, so it must
                // match the exported file name exactly.
                frmMail.MailAttachment = filepath + "CreditNote" + CustNumber.Trim() + " - " + CreditNoteNumber + ".pdf";
                frmMail.MType = eNums.MailType.Customer;
                // Subject format is "C", then the trimmed customer number, then "/CREDITNOTE/" and
                // the trimmed note number, e.g. "CC001/CREDITNOTE/CN5".
                frmMail.iSubject = "C" + CustNumber.Trim() + "/CREDITNOTE/" + CreditNoteNumber.Trim();
                frmMail.PDFFile = filepath + "CreditNote" + CustNumber.Trim() + " - " + CreditNoteNumber + ".pdf";

                frmMail.Show();

            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }


        }

        public static CreditExchangeHeader GetCreditExchangeHeader(string CreditExchangeNumber)
        {

            CreditExchangeHeader HeaderRet = new CreditExchangeHeader();

            var dbContext = new MelvinixDataContext();

            // FirstOrDefault yields null for an unknown number. The loop below then throws a
            // NullReferenceException, which PrintCreditExchange catches and shows.
            HeaderRet = dbContext.CreditExchangeHeaders
                .Where(x => x.CreditExchangeNumber == CreditExchangeNumber)
                .FirstOrDefault();


           
            // The line collections are reached through the header's navigation properties after
            // the query, while the context created above is still in scope.
            foreach (var item in HeaderRet.CreditExchangeCreditLines)
            {
                if (item.IsAlias == true)
                {
                    // Credit lines flagged as alias get colour and size appended. For example,
                    // "Boot", "Black", "9" becomes "Boot - Black - 9".
                    item.Description  = item.Description + " - " + item.Colour + " - " + item.Size;
                }


            }

            // Invoice lines on the exchange get the same colour-and-size suffix as the credit
            // lines.
            foreach (var item in HeaderRet.CreditExchangeInvoiceLines)
            {
                if (item.IsAlias == true)
                {
                    item.Description = item.Description + " - " + item.Colour + " - " + item.Size;
                } 
            }


            return HeaderRet;
        }

        public static void PrintCreditExchange(string CreditExchangeNumber, bool Preview)
        {
            try 
	        {
                var CreditExchange = new CreditExchangeHeader();

                CreditExchange = GetCreditExchangeHeader(CreditExchangeNumber);

                var rptCCE = new rptCreditExchange();

                // A single binding source receives the whole header object, including the two line
                // collections adjusted in GetCreditExchangeHeader.
                rptCCE.bsCreditExchange.DataSource = CreditExchange;

                if (Preview == false)
                {
                    // Same online check as PrintCreditNote; when the printer is not online, only
                    // the message is shown and nothing is printed.
                    if (PrinterStatusHelper.CheckPrinterStatus(MelvinixDataLib.UserInfo.GetUserA4Printer(PubClass.PUserName)).ToString() == "Online")
                    {
                        rptCCE.Print(MelvinixDataLib.UserInfo.GetUserA4Printer(PubClass.PUserName));
                        rptCCE.Dispose();
                    }
                    else
                    {
                        XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    }
                }
                else if (Preview == true)
                {
                    ReportPrintTool pt = new ReportPrintTool(rptCCE);
			        pt.ShowPreviewDialog();
                    pt.Dispose();
                }

	        }
	        catch (Exception ex)
	        {
                XtraMessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
	        }
        }



    }
}
