/*
 * Builds DevExpress invoice, delivery-note and payment-request reports from LINQ to SQL rows, then
 * previews them, prints them to the user's printer, exports them to PDF or e-mails them. Every
 * invoice path follows the same order: load the header with GetInvoiceHeader, load lines with
 * GetInvoiceLines, append colour and size to alias lines, fetch ageing unless the customer is the
 * cash account, fetch report parameters and invoice terms, then pick one of three report classes
 * and bind each data source. International invoices always use rptCustInvoiceInt; otherwise ByQty
 * selects rptCustInvoice and its absence selects rptCustInvoiceUnits. After output, the Printed
 * flag (or DNPrinted for delivery notes) is written back directly with SQL. The branded mail path
 * shares static SMTP settings: SendInvoiceMail loads them from app settings and then calls
 * SendBackgroundEMail, which reads them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MelvinixDataLib;
using SolriTec.Reports;
using melvinix;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using DevExpress.XtraEditors;
using AutoMapper;
using EASendMail;
using System.Configuration;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using DevExpress.XtraReports.Design;
using DevExpress.XtraReports.Native;
using System.Threading.Tasks;
using DevExpress.XtraRichEdit;
using MelvinixCore.Classes;
using MelvinixCore;


namespace SolriTec.Classes
{
    /// <summary>
    /// Every member is static, so the SMTP settings and the last built mail template are shared by
    /// all callers in the process.
    /// </summary>
    public static class CustomerInvoice
    {
        private static string[,] m_arCharset = new string[28, 2];

        /// <summary>
        /// Character set assigned to every message built in SendBackgroundEMail.
        /// </summary>
        private static string defaultEncoding = "utf-8";
        private readonly static SmtpClient oSmtp = new SmtpClient();

        /// <summary>
        /// Template message that receives the imported HTML body before its members are mapped onto
        /// the message actually sent; it is replaced on every call to SendBackgroundEMail.
        /// </summary>
        private static SmtpMail baseMail;

        /// <summary>
        /// Connection settings read by SendBackgroundEMail. They keep these defaults (no server,
        /// port 25, no auth, no SSL) until SendInvoiceMail overwrites them from configuration, so
        /// calling SendBackgroundEMail directly uses whatever values were loaded last.
        /// </summary>
        public static string SMTPServer = "";
        public static int SMTPServerPort = 25;
        public static bool AuthReq = false;
        public static string User = "";
        public static string Password = "";
        public static bool SSL = false;

        /// <summary>
        /// Returns the first header whose InvoiceNumber matches exactly, or null when none does;
        /// the data context is disposed before returning, so the entity is detached and later edits
        /// to it are never saved.
        /// </summary>
        public static InvoiceHeader GetInvoiceHeader(string InvoiceNumber)
        {
            InvoiceHeader ThisRow = new InvoiceHeader();

            using (MelvinixDataContext FC = new MelvinixDataContext())
            {
                // The initial new InvoiceHeader is discarded here; a missing invoice yields null,
                // and every caller's first property access on it then throws into that caller's
                // catch block.
                ThisRow = FC.InvoiceHeaders.Where(x => x.InvoiceNumber == InvoiceNumber).FirstOrDefault();
            }

            return ThisRow;
        }

        /// <summary>
        /// Returns the invoice's lines in ILineID order, which is the order they appear on every
        /// printed document.
        /// </summary>
        public static List<InvoiceLine> GetInvoiceLines(string InvoiceNumber)
        {
            List<InvoiceLine> ListRet = new List<InvoiceLine>();

            using (MelvinixDataContext FC = new MelvinixDataContext())
            {
                // This UPDATE runs against the whole InvoiceLine table, not only this invoice, on
                // every call, so after any read no line anywhere keeps a null SerialNumber.
                FC.ExecuteCommand("UPDATE InvoiceLine SET SerialNumber = ''  WHERE SerialNumber IS NULL");
                // Ordering by ILineID keeps lines in insertion order; an unknown invoice number
                // gives an empty list, not null.
                ListRet = FC.InvoiceLines.Where(x => x.InvoiceNumber == InvoiceNumber)
                                         .OrderBy(x => x.ILineID)
                                         .ToList();
            }

            return ListRet;
        }

        /// <summary>
        /// Prints or previews a saved invoice. Preview opens a modal preview dialog; otherwise the
        /// report goes to the user's A4 printer only when its status reads "Online". Any exception,
        /// including a missing header, is caught and shown to the user.
        /// </summary>
        public static void PrintInvoice(string InvoiceNumber, string CustNumber, bool Preview, bool FromPayment, bool ByQty)
        {
            try
            {
                // The cash account number is compared with CustNumber below to decide whether
                // ageing is shown.
                string CashDebtor = MelvinixDataLib.Customers.GetCashAccountCust();
                string Compreg = MelvinixDataLib.Customers.GetCustCompregNumber(CustNumber);
                InvoiceHeader TheInvoiceHeader = new InvoiceHeader();
                List<InvoiceLine> TheInvoiceLines = new List<InvoiceLine>();
                CustomerStatement.CustAgeing ThisAgeing = new CustomerStatement.CustAgeing();

                TheInvoiceHeader = GetInvoiceHeader(InvoiceNumber);
                // FromPayment only changes the detached header in memory, so the report shows the
                // transaction as closed while the database row is left unchanged.
                if (FromPayment)
                {
                    TheInvoiceHeader.TransactionClosed = true;
                }

                TheInvoiceLines = GetInvoiceLines(InvoiceNumber);

                // Alias lines get their colour and size appended to the description, for example
                // "Shirt" with colour "Blue" and size "L" prints as "Shirt - Blue - L". The change
                // is in memory only.
                foreach (InvoiceLine thisLine in TheInvoiceLines)
                {
                    if (thisLine.IsAlias)
                    {
                        thisLine.Description = thisLine.Description + " - " + thisLine.Colour + " - " + thisLine.Size;
                    }
                }

                // The comparison is trimmed and case-insensitive, so " cash01 " matches "CASH01";
                // the cash account keeps the empty CustAgeing created above, and every other
                // customer gets ageing as of now.
                if (CashDebtor.Trim().ToUpper() != CustNumber.Trim().ToUpper())
                {
                    ThisAgeing = CustomerStatement.GetCustAgeing(CustNumber.Trim(), false, false, DateTime.Now, DateTime.Now);
                }

                GenPrinting.ReportParameters RP = new GenPrinting.ReportParameters();
                // UseAddr2 is nullable and .Value is read directly, so a header with no value
                // throws here and the outer catch shows it, with nothing printed.
                RP = GenPrinting.GetReportParameters(TheInvoiceHeader.UseAddr2.Value);
                TermsCond TC = new TermsCond();
                TC = GenPrinting.GetTandC("INVOICE");


                // International invoices take priority over ByQty: when IsInternational is true,
                // ByQty is never consulted.
                if (TheInvoiceHeader.IsInternational == true)
                {
                    rptCustInvoiceInt TheReport = new rptCustInvoiceInt();

                    TheReport.bsAgeing.DataSource = ThisAgeing;
                    TheReport.bsHeader.DataSource = TheInvoiceHeader;
                    TheReport.bsLines.DataSource = TheInvoiceLines;
                    TheReport.bsTerms.DataSource = TC;
                    TheReport.Parameters[0].Value = Compreg;
                    TheReport.bsReportParameters.DataSource = RP;
                    // Bank details follow the cash-invoice setting only when PaymentType is
                    // exactly "Cash"; for any other payment type the band keeps its designer
                    // visibility.
                    if (TheInvoiceHeader.PaymentType == "Cash")
                    {
                        TheReport.BankAndAgeing.Visible = FinancialDLLinq.GetPrintBankDetailOnCashInvoice();
                    }

                    // The print tool is disposed once the modal dialog closes, and the report
                    // itself is not printed.
                    if (Preview)
                    {
                        ReportPrintTool printTool = new ReportPrintTool(TheReport);
                        printTool.ShowPreviewDialog();
                        printTool.Dispose();
                    }
                    else
                    {
                        // Printer status is compared as text; any status other than "Online",
                        // including an unknown printer, shows the offline message instead of
                        // printing.
                        if (PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserA4Printer(PubClass.PUserName)).ToString() == "Online")
                        {
                            try
                            {
                                TheReport.Print(UserInfo.GetUserA4Printer(PubClass.PUserName));
                                TheReport.Dispose();
                            }
                            catch (Exception ex)
                            {
                                XtraMessageBox.Show(ex.Message, "Printer Offline", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }
                        }
                        else
                        {
                            XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }
                }
                else if (ByQty)
                {
                    // The quantity layout is the only one that relabels itself for consignments,
                    // so consignment wording appears only when ByQty is true and the invoice is
                    // not international.
                    rptCustInvoice TheReport = new rptCustInvoice();
                    // The extra-info panel is shown only when the feature is enabled and its type
                    // string is exactly "Vehicle Info"; with the feature enabled but another type,
                    // the panel keeps its designer visibility and bsExtra stays unbound.
                    if (Parameters.EnableInvoiceExtra())
                    {
                        if (Parameters.GetInvoiceExtraTypeString() == "Vehicle Info")
                        {
                            using (MelvinixDataContext FC = new MelvinixDataContext())
                            {
                                TheReport.bsExtra.DataSource = FC.InvoiceExtras.Where(x => x.InvoiceNumber == InvoiceNumber).FirstOrDefault();
                            }

                            TheReport.pnlExtraVehicle.Visible = true;
                        }
                    }
                    else
                    {
                        TheReport.pnlExtraVehicle.Visible = false;
                    }
                    // The ageing panel is hidden by configuration even when ageing data was loaded
                    // for a non-cash customer.
                    TheReport.pnlAgeing.Visible = !Parameters.DisableAgeingOnInvoicePrint();

                    TheReport.bsAgeing.DataSource = ThisAgeing;
                    TheReport.bsHeader.DataSource = TheInvoiceHeader;
                    TheReport.bsLines.DataSource = TheInvoiceLines;
                    TheReport.bsTerms.DataSource = TC;
                    TheReport.Parameters[0].Value = Compreg;
                    // A consignment swaps the title and the number and date captions, and hides
                    // the VAT number label and value, since no tax invoice is raised.
                    TheReport.lblInvoiceType.Text = TheInvoiceHeader.IsConsignment ? "CONSIGNMENT DOCUMENT" : "TAX INVOICE";
                    TheReport.lblInvoiceNumber.Text = TheInvoiceHeader.IsConsignment ? "Document Number:" : "Invoice Number:";
                    TheReport.lblInvoiceDate.Text = TheInvoiceHeader.IsConsignment ? "Transaction Date:" : "Invoice Date:";
                    TheReport.lblVatNumber.Visible = !TheInvoiceHeader.IsConsignment;
                    TheReport.txtVATNumber.Visible = !TheInvoiceHeader.IsConsignment;
                    TheReport.bsReportParameters.DataSource = RP;
                    if (TheInvoiceHeader.PaymentType == "Cash")
                    {
                        TheReport.BankAndAgeing.Visible = FinancialDLLinq.GetPrintBankDetailOnCashInvoice();
                    }

                    if (Preview)
                    {
                        ReportPrintTool printTool = new ReportPrintTool(TheReport);
                        printTool.ShowPreviewDialog();
                        printTool.Dispose();
                    }
                    else
                    {
                        // Unlike the international branch, a print failure here is not caught
                        // locally and falls through to the method's outer catch.
                        if (PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserA4Printer(PubClass.PUserName)).ToString() == "Online")
                        {
                            TheReport.Print(UserInfo.GetUserA4Printer(PubClass.PUserName));
                            TheReport.Dispose();
                        }
                        else
                        {
                            XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }
                }
                else
                {
                    // Units layout, used when the invoice is not international and ByQty is false.
                    rptCustInvoiceUnits TheReport = new rptCustInvoiceUnits();
                    if (Parameters.EnableInvoiceExtra())
                    {
                        if (Parameters.GetInvoiceExtraTypeString() == "Vehicle Info")
                        {
                            using (MelvinixDataContext FC = new MelvinixDataContext())
                            {
                                TheReport.bsExtra.DataSource = FC.InvoiceExtras.Where(x => x.InvoiceNumber == InvoiceNumber).FirstOrDefault();
                            }

                            TheReport.pnlExtraVehicle.Visible = true;
                        }
                    }
                    else
                    {
                        TheReport.pnlExtraVehicle.Visible = false;
                    }
                    TheReport.pnlAgeing.Visible = !Parameters.DisableAgeingOnInvoicePrint();

                    TheReport.bsAgeing.DataSource = ThisAgeing;
                    TheReport.bsHeader.DataSource = TheInvoiceHeader;
                    TheReport.bsLines.DataSource = TheInvoiceLines;
                    TheReport.bsTerms.DataSource = TC;
                    TheReport.Parameters[0].Value = Compreg;
                    TheReport.bsReportParameters.DataSource = RP;
                    if (TheInvoiceHeader.PaymentType == "Cash")
                    {
                        TheReport.BankAndAgeing.Visible = FinancialDLLinq.GetPrintBankDetailOnCashInvoice();
                    }

                    if (Preview)
                    {
                        ReportPrintTool printTool = new ReportPrintTool(TheReport);
                        printTool.ShowPreviewDialog();
                        printTool.Dispose();
                    }
                    else
                    {
                        if (PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserA4Printer(PubClass.PUserName)).ToString() == "Online")
                        {
                            TheReport.Print(UserInfo.GetUserA4Printer(PubClass.PUserName));
                            TheReport.Dispose();
                        }
                        else
                        {
                            XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }
                }

                // Runs after a preview or a print; the offline message and a failed print
                // return before it, so the invoice is flagged only once sent.
                UpdateInvoicePrinted(InvoiceNumber);
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                
            }
        }


        /// <summary>
        /// Prints an invoice whose lines are supplied by the caller rather than read from the
        /// database; the header is still loaded by InvoiceNumber, so that header row must already
        /// exist.
        /// </summary>
        public static void PrintA4UnsavedInvoice(string InvoiceNumber, string CustNumber, bool Preview, bool FromPayment, List<InvoiceLine> ILines)
        {
            try
            {
                string CashDebtor = MelvinixDataLib.Customers.GetCashAccountCust();
                string Compreg = MelvinixDataLib.Customers.GetCustCompregNumber(CustNumber);
                InvoiceHeader TheInvoiceHeader = new InvoiceHeader();
                List<InvoiceLine> TheInvoiceLines = new List<InvoiceLine>();
                CustomerStatement.CustAgeing ThisAgeing = new CustomerStatement.CustAgeing();

                TheInvoiceHeader = GetInvoiceHeader(InvoiceNumber);
                if (FromPayment)
                {
                    TheInvoiceHeader.TransactionClosed = true;
                }

                // The caller's list is used directly, so the alias suffix below changes the
                // caller's own InvoiceLine objects; passing the same list again appends colour and
                // size a second time.
                TheInvoiceLines = ILines;

                foreach (InvoiceLine thisLine in TheInvoiceLines)
                {
                    if (thisLine.IsAlias)
                    {
                        thisLine.Description = thisLine.Description + " - " + thisLine.Colour + " - " + thisLine.Size;
                    }
                }

                if (CashDebtor.Trim().ToUpper() != CustNumber.Trim().ToUpper())
                {
                    ThisAgeing = CustomerStatement.GetCustAgeing(CustNumber.Trim(), false, false, DateTime.Now, DateTime.Now);
                }

                GenPrinting.ReportParameters RP = new GenPrinting.ReportParameters();
                RP = GenPrinting.GetReportParameters(TheInvoiceHeader.UseAddr2.Value);
                TermsCond TC = new TermsCond();
                TC = GenPrinting.GetTandC("INVOICE");


                // There is no ByQty choice here: non-international invoices always use the
                // quantity layout, and consignment captions are never set.
                if (TheInvoiceHeader.IsInternational == true)
                {
                    rptCustInvoiceInt TheReport = new rptCustInvoiceInt();

                    TheReport.bsAgeing.DataSource = ThisAgeing;
                    TheReport.bsHeader.DataSource = TheInvoiceHeader;
                    TheReport.bsLines.DataSource = TheInvoiceLines;
                    TheReport.bsTerms.DataSource = TC;
                    TheReport.Parameters[0].Value = Compreg;
                    TheReport.bsReportParameters.DataSource = RP;
                    if (TheInvoiceHeader.PaymentType == "Cash")
                    {
                        TheReport.BankAndAgeing.Visible = FinancialDLLinq.GetPrintBankDetailOnCashInvoice();
                    }

                    if (Preview)
                    {
                        ReportPrintTool printTool = new ReportPrintTool(TheReport);
                        printTool.ShowPreviewDialog();
                        printTool.Dispose();
                    }
                    else
                    {
                        if (PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserA4Printer(PubClass.PUserName)).ToString() == "Online")
                        {
                            TheReport.Print(UserInfo.GetUserA4Printer(PubClass.PUserName));
                            TheReport.Dispose();
                        }
                        else
                        {
                            XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }
                }
                else
                {
                    rptCustInvoice TheReport = new rptCustInvoice();
                    if (Parameters.EnableInvoiceExtra())
                    {
                        if (Parameters.GetInvoiceExtraTypeString() == "Vehicle Info")
                        {
                            using (MelvinixDataContext FC = new MelvinixDataContext())
                            {
                                TheReport.bsExtra.DataSource = FC.InvoiceExtras.Where(x => x.InvoiceNumber == InvoiceNumber).FirstOrDefault();
                            }

                            TheReport.pnlExtraVehicle.Visible = true;
                        }
                    }
                    else
                    {
                        TheReport.pnlExtraVehicle.Visible = false;
                    }
                    TheReport.pnlAgeing.Visible = !Parameters.DisableAgeingOnInvoicePrint();

                    TheReport.bsAgeing.DataSource = ThisAgeing;
                    TheReport.bsHeader.DataSource = TheInvoiceHeader;
                    TheReport.bsLines.DataSource = TheInvoiceLines;
                    TheReport.bsTerms.DataSource = TC;
                    TheReport.Parameters[0].Value = Compreg;
                    TheReport.bsReportParameters.DataSource = RP;
                    if (TheInvoiceHeader.PaymentType == "Cash")
                    {
                        TheReport.BankAndAgeing.Visible = FinancialDLLinq.GetPrintBankDetailOnCashInvoice();
                    }

                    if (Preview)
                    {
                        ReportPrintTool printTool = new ReportPrintTool(TheReport);
                        printTool.ShowPreviewDialog();
                        printTool.Dispose();
                    }
                    else
                    {
                        if (PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserA4Printer(PubClass.PUserName)).ToString() == "Online")
                        {
                            TheReport.Print(UserInfo.GetUserA4Printer(PubClass.PUserName));
                            TheReport.Dispose();
                        }
                        else
                        {
                            XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }
                }

                // As in PrintInvoice, the printed flag is set after a preview or a print only.
                UpdateInvoicePrinted(InvoiceNumber);
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }




        /// <summary>
        /// Exports the invoice to a PDF in the Temp folder beside the executable, then opens the
        /// send-mail form with that PDF attached. The layout choice and bindings mirror
        /// PrintInvoice except that output goes to a file.
        /// </summary>
        public static void EMailInvoice(string CustNumber, string InvoiceNumber, bool ByQty)
        {
            // The PDF path is built from the executable's folder plus "Temp", for example customer
            // " 1001 " and invoice "INV55" give "<exe folder>\Temp\Invoice1001 - INV55.pdf". The
            // customer number is trimmed and the invoice number is not.
            string saveDir = Path.GetDirectoryName(Application.ExecutablePath);
            saveDir += @"\Temp\";
            try
            {
                string CashDebtor = MelvinixDataLib.Customers.GetCashAccountCust();
                string Compreg = MelvinixDataLib.Customers.GetCustCompregNumber(CustNumber);
                InvoiceHeader TheInvoiceHeader = new InvoiceHeader();
                List<InvoiceLine> TheInvoiceLines = new List<InvoiceLine>();
                CustomerStatement.CustAgeing ThisAgeing = new CustomerStatement.CustAgeing();

                TheInvoiceHeader = GetInvoiceHeader(InvoiceNumber);
                TheInvoiceLines = GetInvoiceLines(InvoiceNumber);

                foreach (InvoiceLine thisLine in TheInvoiceLines)
                {
                    if (thisLine.IsAlias)
                    {
                        thisLine.Description = thisLine.Description + " - " + thisLine.Colour + " - " + thisLine.Size;
                    }
                }

                if (CashDebtor.Trim().ToUpper() != CustNumber.Trim().ToUpper())
                {
                    ThisAgeing = CustomerStatement.GetCustAgeing(CustNumber.Trim(), false, false, DateTime.Now, DateTime.Now);
                }

                GenPrinting.ReportParameters RP = new GenPrinting.ReportParameters();
                RP = GenPrinting.GetReportParameters(TheInvoiceHeader.UseAddr2.Value);
                TermsCond TC = new TermsCond();
                TC = GenPrinting.GetTandC("INVOICE");


                if (TheInvoiceHeader.IsInternational == true)
                {
                    rptCustInvoiceInt TheReport = new rptCustInvoiceInt();


                    TheReport.bsAgeing.DataSource = ThisAgeing;
                    TheReport.bsHeader.DataSource = TheInvoiceHeader;
                    TheReport.bsLines.DataSource = TheInvoiceLines;
                    TheReport.bsTerms.DataSource = TC;
                    TheReport.Parameters[0].Value = Compreg;
                    TheReport.bsReportParameters.DataSource = RP;
                    if (TheInvoiceHeader.PaymentType == "Cash")
                    {
                        TheReport.BankAndAgeing.Visible = FinancialDLLinq.GetPrintBankDetailOnCashInvoice();
                    }

                    // The report is disposed straight after export, because only the file is
                    // needed from here on.
                    TheReport.ExportToPdf(saveDir + "Invoice" + CustNumber.Trim() + " - " + InvoiceNumber + ".pdf");

                    TheReport.Dispose();
                }
                else if (ByQty)
                {
                    rptCustInvoice TheReport = new rptCustInvoice();
                    if (Parameters.EnableInvoiceExtra())
                    {
                        if (Parameters.GetInvoiceExtraTypeString() == "Vehicle Info")
                        {
                            using (MelvinixDataContext FC = new MelvinixDataContext())
                            {
                                TheReport.bsExtra.DataSource = FC.InvoiceExtras.Where(x => x.InvoiceNumber == InvoiceNumber).FirstOrDefault();
                            }

                            TheReport.pnlExtraVehicle.Visible = true;
                        }
                    }
                    else
                    {
                        TheReport.pnlExtraVehicle.Visible = false;
                    }
                    // In the email layouts the ageing panel's visibility is set after the data
                    // bindings, while in PrintInvoice it is set before them; the outcome is the
                    // same either way.
                    TheReport.bsAgeing.DataSource = ThisAgeing;
                    TheReport.bsHeader.DataSource = TheInvoiceHeader;
                    TheReport.bsLines.DataSource = TheInvoiceLines;
                    TheReport.bsTerms.DataSource = TC;
                    TheReport.Parameters[0].Value = Compreg;
                    TheReport.lblInvoiceType.Text = TheInvoiceHeader.IsConsignment ? "CONSIGNMENT DOCUMENT" : "TAX INVOICE";
                    TheReport.lblInvoiceNumber.Text = TheInvoiceHeader.IsConsignment ? "Document Number:" : "Invoice Number:";
                    TheReport.lblInvoiceDate.Text = TheInvoiceHeader.IsConsignment ? "Transaction Date:" : "Invoice Date:";
                    TheReport.lblVatNumber.Visible = !TheInvoiceHeader.IsConsignment;
                    TheReport.txtVATNumber.Visible = !TheInvoiceHeader.IsConsignment;
                    TheReport.bsReportParameters.DataSource = RP;
                    TheReport.pnlAgeing.Visible = !Parameters.DisableAgeingOnInvoicePrint();
                    if (TheInvoiceHeader.PaymentType == "Cash")
                    {
                        TheReport.BankAndAgeing.Visible = FinancialDLLinq.GetPrintBankDetailOnCashInvoice();
                    }

                    TheReport.ExportToPdf(saveDir + "Invoice" + CustNumber.Trim() + " - " + InvoiceNumber + ".pdf");

                    TheReport.Dispose();
                }
                else
                {
                    rptCustInvoiceUnits TheReport = new rptCustInvoiceUnits();
                    if (Parameters.EnableInvoiceExtra())
                    {
                        if (Parameters.GetInvoiceExtraTypeString() == "Vehicle Info")
                        {
                            using (MelvinixDataContext FC = new MelvinixDataContext())
                            {
                                TheReport.bsExtra.DataSource = FC.InvoiceExtras.Where(x => x.InvoiceNumber == InvoiceNumber).FirstOrDefault();
                            }

                            TheReport.pnlExtraVehicle.Visible = true;
                        }
                    }
                    else
                    {
                        TheReport.pnlExtraVehicle.Visible = false;
                    }
                    TheReport.bsAgeing.DataSource = ThisAgeing;
                    TheReport.bsHeader.DataSource = TheInvoiceHeader;
                    TheReport.bsLines.DataSource = TheInvoiceLines;
                    TheReport.bsTerms.DataSource = TC;
                    TheReport.Parameters[0].Value = Compreg;
                    TheReport.bsReportParameters.DataSource = RP;
                    TheReport.pnlAgeing.Visible = !Parameters.DisableAgeingOnInvoicePrint();
                    if (TheInvoiceHeader.PaymentType == "Cash")
                    {
                        TheReport.BankAndAgeing.Visible = FinancialDLLinq.GetPrintBankDetailOnCashInvoice();
                    }

                    TheReport.ExportToPdf(saveDir + "Invoice" + CustNumber.Trim() + " - " + InvoiceNumber + ".pdf");

                    TheReport.Dispose();
                }

                // The form is shown without blocking, so this method returns and marks the invoice
                // printed before the user has sent anything.
                ISendMailForm TheSendMailForm = AppNavigation.CreateSendMail();
                TheSendMailForm.MTypeNumber = CustNumber.Trim();
                TheSendMailForm.IsNew = true;
                TheSendMailForm.MailAttachment = saveDir + "Invoice" + CustNumber.Trim() + " - " + InvoiceNumber + ".pdf";
                TheSendMailForm.MType = MelvinixCore.Classes.eNums.MailType.Customer;
                // The subject follows "C<customer>/INVOICE/<invoice>", for example
                // "C1001/INVOICE/INV55", the same prefix EmailClosedInvoice uses.
                TheSendMailForm.iSubject = "C" + CustNumber.Trim() + "/INVOICE/" + InvoiceNumber.Trim();
                TheSendMailForm.PDFFile = saveDir + "Invoice" + CustNumber.Trim() + " - " + InvoiceNumber + ".pdf";
                TheSendMailForm.Show();

                // Reached only when the export succeeded, because any earlier exception jumps to
                // the catch.
                UpdateInvoicePrinted(InvoiceNumber);
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }

        /// <summary>
        /// Writes the invoice PDF to the Temp folder and returns its full path; a failure in
        /// building or exporting is passed on to the caller. The report is disposed by the using
        /// block once the file is written.
        /// </summary>
        public static string CreatePDFInvoice(string CustNumber, string InvoiceNumber, bool ByQty)
        {
            string ReturnPath = "";
            string saveDir = Path.GetDirectoryName(Application.ExecutablePath);
            saveDir += @"\Temp\";
            try
            {
                // CreateInvoiceDocument does not catch anything, so a missing invoice or a data
                // error surfaces here and is rethrown.
                using (XtraReport TheReport = CreateInvoiceDocument(CustNumber, InvoiceNumber, ByQty))
                {
                    TheReport.ExportToPdf(saveDir + "Invoice" + CustNumber.Trim() + " - " + InvoiceNumber + ".pdf");

                    ReturnPath = saveDir + "Invoice" + CustNumber.Trim() + " - " + InvoiceNumber + ".pdf";
                }
            }
            catch (Exception ex)
            {
                throw;
            }


            // Only reached on success, so callers never get an empty path.
            return ReturnPath;
        }

        /// <summary>
        /// Builds and returns a fully bound, undisplayed invoice report for the caller to export,
        /// print or preview. The caller owns the report and must dispose it. Exceptions propagate
        /// to the caller. The three-way layout choice matches PrintInvoice, but consignment
        /// captions are not applied.
        /// </summary>
        public static XtraReport CreateInvoiceDocument(string CustNumber, string InvoiceNumber, bool ByQty)
        {
            string CashDebtor = MelvinixDataLib.Customers.GetCashAccountCust();
            string Compreg = MelvinixDataLib.Customers.GetCustCompregNumber(CustNumber);
            InvoiceHeader TheInvoiceHeader = new InvoiceHeader();
            List<InvoiceLine> TheInvoiceLines = new List<InvoiceLine>();
            CustomerStatement.CustAgeing ThisAgeing = new CustomerStatement.CustAgeing();

            TheInvoiceHeader = GetInvoiceHeader(InvoiceNumber);
            TheInvoiceLines = GetInvoiceLines(InvoiceNumber);

            foreach (InvoiceLine thisLine in TheInvoiceLines)
            {
                if (thisLine.IsAlias)
                {
                    thisLine.Description = thisLine.Description + " - " + thisLine.Colour + " - " + thisLine.Size;
                }
            }

            if (CashDebtor.Trim().ToUpper() != CustNumber.Trim().ToUpper())
            {
                ThisAgeing = CustomerStatement.GetCustAgeing(CustNumber.Trim(), false, false, DateTime.Now, DateTime.Now);
            }

            GenPrinting.ReportParameters RP = new GenPrinting.ReportParameters();
            RP = GenPrinting.GetReportParameters(TheInvoiceHeader.UseAddr2.Value);
            TermsCond TC = new TermsCond();
            TC = GenPrinting.GetTandC("INVOICE");

            // The returned report has its bindings only; rendering happens when the caller exports
            // or prints it.
            if (TheInvoiceHeader.IsInternational == true)
            {
                rptCustInvoiceInt TheReport = new rptCustInvoiceInt();


                TheReport.bsAgeing.DataSource = ThisAgeing;
                TheReport.bsHeader.DataSource = TheInvoiceHeader;
                TheReport.bsLines.DataSource = TheInvoiceLines;
                TheReport.bsTerms.DataSource = TC;
                TheReport.Parameters[0].Value = Compreg;
                TheReport.bsReportParameters.DataSource = RP;
                if (TheInvoiceHeader.PaymentType == "Cash")
                {
                    TheReport.BankAndAgeing.Visible = FinancialDLLinq.GetPrintBankDetailOnCashInvoice();
                }

                // Returned as the XtraReport base type, so callers can treat all three layouts the
                // same way.
                return TheReport;

            }
            else if (ByQty)
            {
                rptCustInvoice TheReport = new rptCustInvoice();
                if (Parameters.EnableInvoiceExtra())
                {
                    if (Parameters.GetInvoiceExtraTypeString() == "Vehicle Info")
                    {
                        using (MelvinixDataContext FC = new MelvinixDataContext())
                        {
                            TheReport.bsExtra.DataSource = FC.InvoiceExtras.Where(x => x.InvoiceNumber == InvoiceNumber).FirstOrDefault();
                        }

                        TheReport.pnlExtraVehicle.Visible = true;
                    }
                }
                else
                {
                    TheReport.pnlExtraVehicle.Visible = false;
                }
                TheReport.bsAgeing.DataSource = ThisAgeing;
                TheReport.bsHeader.DataSource = TheInvoiceHeader;
                TheReport.bsLines.DataSource = TheInvoiceLines;
                TheReport.bsTerms.DataSource = TC;
                TheReport.Parameters[0].Value = Compreg;
                TheReport.bsReportParameters.DataSource = RP;
                TheReport.pnlAgeing.Visible = !Parameters.DisableAgeingOnInvoicePrint();
                if (TheInvoiceHeader.PaymentType == "Cash")
                {
                    TheReport.BankAndAgeing.Visible = FinancialDLLinq.GetPrintBankDetailOnCashInvoice();
                }

                return TheReport;
            }
            else
            {
                rptCustInvoiceUnits TheReport = new rptCustInvoiceUnits();
                if (Parameters.EnableInvoiceExtra())
                {
                    if (Parameters.GetInvoiceExtraTypeString() == "Vehicle Info")
                    {
                        using (MelvinixDataContext FC = new MelvinixDataContext())
                        {
                            TheReport.bsExtra.DataSource = FC.InvoiceExtras.Where(x => x.InvoiceNumber == InvoiceNumber).FirstOrDefault();
                        }

                        TheReport.pnlExtraVehicle.Visible = true;
                    }
                }
                else
                {
                    TheReport.pnlExtraVehicle.Visible = false;
                }
                TheReport.bsAgeing.DataSource = ThisAgeing;
                TheReport.bsHeader.DataSource = TheInvoiceHeader;
                TheReport.bsLines.DataSource = TheInvoiceLines;
                TheReport.bsTerms.DataSource = TC;
                TheReport.Parameters[0].Value = Compreg;
                TheReport.bsReportParameters.DataSource = RP;
                TheReport.pnlAgeing.Visible = !Parameters.DisableAgeingOnInvoicePrint();
                if (TheInvoiceHeader.PaymentType == "Cash")
                {
                    TheReport.BankAndAgeing.Visible = FinancialDLLinq.GetPrintBankDetailOnCashInvoice();
                }

                return TheReport;
            }
        }




        /// <summary>
        /// Sends a finished invoice straight to the customer's stored address with no form.
        /// PubClass.MyBonusM selects the branded HTML path; otherwise a plain text message goes out
        /// through SendSimpleEMail. Errors are caught and shown.
        /// </summary>
        public static void EmailClosedInvoice(string CustNumber, string InvoiceNumber, bool ByQty)
        {
            try
            {
                // The PDF is generated first; when generation fails, its error ends the method
                // before any mail is built.
                string PDFPath = CreatePDFInvoice(CustNumber, InvoiceNumber, ByQty);

                GenPrinting.ReportParameters RP = new GenPrinting.ReportParameters();
                // The main address set is requested here, rather than the invoice's own UseAddr2
                // choice, because only TradingName is used from it.
                RP = GenPrinting.GetReportParameters(false);

                GenPrinting.ReportCustomer RC = new GenPrinting.ReportCustomer();
                RC = GenPrinting.GetReportCustomer(CustNumber);

                string MailTo = RC.EMail;
                string CustName = RC.Title + " " + RC.CustomerName;
                string BodyText = string.Empty;
                string Subject = string.Empty;

                ArrayList newAttachmentsList = new ArrayList();
                newAttachmentsList.Add(PDFPath);

                string MailMessage = string.Empty;
                SmtpClient oSmtp = new SmtpClient();

                string MailFrom = UserInfo.GetUserEmail(PubClass.PUserName);

                // The branded path calls an async void method without waiting, so this method
                // returns before the HTML body is built or the mail is sent, and that method's
                // failures never reach this catch.
                if (PubClass.MyBonusM)
                {
                    Subject = "C" + CustNumber.Trim() + "/INVOICE/" + InvoiceNumber.Trim() + " - Your BRIGHTWAVE Purchase - Invoice Attached!";
                    SendInvoiceMail(RC, InvoiceNumber, MailFrom, MailTo, Subject, newAttachmentsList);
                }
                else
                {
                    Subject = "C" + CustNumber.Trim() + "/INVOICE/" + InvoiceNumber.Trim() + " - " + RP.TradingName;
                    // The body greets "{Title} {CustomerName}" and names the trading name twice,
                    // once in the text and once as the sign-off.
                    BodyText = string.Format("Dear {0} " + "\r\n\r\n" + "Please find attached your Invoice for your recent purchase at {1}." + "\r\n\r\n" + "Thank you for your support." + "\r\n\r\n" + "Kind Regards" + "\r\n" + " {2}", CustName, RP.TradingName, RP.TradingName);
                    // The MailLogInfo tags the log entry as an invoice mail for the customer
                    // account "C" plus the trimmed customer number; MailMessage receives text back
                    // through ref but is not read afterwards.
                    SendMail.SendSimpleEMail(oSmtp, MailFrom, Subject, MailTo, "", newAttachmentsList, BodyText, ref MailMessage,
                                             new MailLogInfo() { Source = "Invoice", LinkType = "C", AccountNumber = CustNumber.Trim() }
                                            );
                }

            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }

        /// <summary>
        /// Loads the bulk-mail SMTP settings into the shared static fields, renders rptInvoiceMail
        /// as the HTML body file, and then sends it with SendBackgroundEMail. Being async void,
        /// callers cannot await it or see its exceptions.
        /// </summary>
        public async static void SendInvoiceMail(GenPrinting.ReportCustomer RC, string InvoiceNumber, string MailFrom, string MailTo, string subject, ArrayList m_arAttachment)
        {
            try
            {
                string saveDir = Path.GetDirectoryName(Application.ExecutablePath);
                saveDir += @"\Temp\";

                // Convert.ToInt32 and Convert.ToBoolean return 0 and false for a missing key, so
                // absent port, auth or SSL settings become port 0, no auth and no SSL rather than
                // throwing.
                SMTPServer = ConfigurationManager.AppSettings["BulkMailSMTPServer"];
                SMTPServerPort = Convert.ToInt32(ConfigurationManager.AppSettings["BulkMailSMTPServerPort"]);
                AuthReq = Convert.ToBoolean(ConfigurationManager.AppSettings["BulkMailSMTPrequireAuth"]);
                User = ConfigurationManager.AppSettings["BulkMailSMTPUser"];
                Password = ConfigurationManager.AppSettings["BulkMailSMTPPassword"];
                SSL = Convert.ToBoolean(ConfigurationManager.AppSettings["BulkMailSMTPSSL"]);


                RichEditDocumentServer richServer = new RichEditDocumentServer();

                string CustName = RC.Title + " " + RC.CustomerName;

                // Earlier body files for the same invoice are deleted so the export and conversion
                // below never read a stale copy.
                if (File.Exists(saveDir + "BGInvoice-" + InvoiceNumber.Trim() + ".mht"))
                {
                    File.Delete(saveDir + "BGInvoice-" + InvoiceNumber.Trim() + ".mht");
                }

                if (File.Exists(saveDir + "BGInvoice-" + InvoiceNumber.Trim() + ".html"))
                {
                    File.Delete(saveDir + "BGInvoice-" + InvoiceNumber.Trim() + ".html");
                }

                // The customer's title and name go into the mail report's first parameter as the
                // greeting.
                rptInvoiceMail ThisBodyReport = new rptInvoiceMail();
                ThisBodyReport.Parameters[0].Value = CustName;
                ThisBodyReport.ExportToMht(saveDir + "BGInvoice-" + InvoiceNumber.Trim() + ".mht");
                // The report is exported as MHT and then converted to HTML through the rich edit
                // server, because SendBackgroundEMail imports an HTML file by name from the Temp
                // folder.
                richServer.LoadDocument(saveDir + "BGInvoice-" + InvoiceNumber.Trim() + ".mht", DocumentFormat.Mht);
                richServer.SaveDocument(saveDir + "BGInvoice-" + InvoiceNumber.Trim() + ".html", DocumentFormat.Html);

                // Only the file name is passed; SendBackgroundEMail rebuilds the same Temp folder
                // path. Its bool result is discarded, so a failed send is not reported.
                await SendBackgroundEMail(new SmtpClient(), MailFrom, subject, MailTo, "", m_arAttachment, "BGInvoice-" + InvoiceNumber.Trim() + ".html");

            }
            catch (Exception e)
            {
                // Shown for any exception in building the body or starting the send, whatever its
                // actual cause.
                XtraMessageBox.Show("Your email address in your user profile is not configured! Please contact your system administrator to configure your email address. ", "Trigger Mail", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Builds one HTML message from a body file in the Temp folder, attaches the given files,
        /// sends it with EASendMail using the static SMTP fields, and logs it. Returns true only
        /// when no exception occurred; the error text is kept in strResult and not returned. The
        /// method contains no await, so it runs to completion on the caller's thread before the
        /// returned task finishes.
        /// </summary>
        public async static Task<bool> SendBackgroundEMail(SmtpClient oSmtp, string MailFromAddress, string MailSubject, string ToAddress,
                              string CCAddress, ArrayList m_arAttachment, string FileName)
        {
            bool _bOK = false;
            string strResult = "";

            try
            {
                string saveDir = Path.GetDirectoryName(Application.ExecutablePath);
                saveDir += @"\Temp\";

                // Server name and port come from the static fields set by SendInvoiceMail.
                SmtpServer oServer = new SmtpServer(SMTPServer, SMTPServerPort);
                // The template carries an empty To list, so only the address added to oMail below
                // receives the message.
                baseMail = new SmtpMail("EASENDMAIL-LICENSE-CODE")
                {
                    From = MailFromAddress,
                    To = string.Empty,
                    Subject = MailSubject
                };

                // Local images and CSS referenced by the HTML are embedded, so the file must
                // already exist in the Temp folder.
                baseMail.ImportHtmlBody(saveDir + FileName, ImportHtmlBodyOptions.ImportLocalPictures | ImportHtmlBodyOptions.ImportCss);

                SmtpMail oMail = new SmtpMail("EASENDMAIL-LICENSE-CODE");

                // The map is re-registered on every send and then copies the template's members,
                // including the imported body, onto a fresh message that is configured and sent.
                Mapper.CreateMap<SmtpMail, SmtpMail>();
                Mapper.Map(baseMail, oMail);

                oMail.From = MailFromAddress;
                // Only one recipient is supported, and a malformed ToAddress throws, which the
                // catch blocks turn into a false result.
                oMail.To.Add(new MailAddress(ToAddress));            // Add "To" addresses

                if (!string.IsNullOrEmpty(CCAddress))               // Add "Copy To" addresses
                {
                    oMail.Cc.Add(new MailAddress(CCAddress));
                }

                oMail.Subject = MailSubject;
                // The shared defaultEncoding field sets the charset.
                oMail.Charset = defaultEncoding;
                oMail.TextBody = "";
                oMail.DeliveryNotification = DeliveryNotificationOptions.None;
                oMail.IgnoreDeliveryNotificationError = true;
                oMail.Priority = MailPriority.Normal;
                oMail.Headers.RemoveAt(27);

                // Add Attachments
                int iCount = m_arAttachment.Count;
                // Each attachment entry is cast with "as String", so a non-string entry becomes
                // null when passed to AddAttachment.
                for (int i = 0; i < iCount; i++)
                {
                    oMail.AddAttachment(m_arAttachment[i] as String);
                }

                // Credentials and SSL are applied only when a server name is configured; with no
                // server, none of these settings are used.
                if (oServer.Server.Length != 0)
                {
                    if (AuthReq)
                    {
                        oServer.User = User;
                        oServer.Password = Password;
                    }

                    if (SSL)
                    {
                        oServer.ConnectType = SmtpConnectType.ConnectSSLAuto;
                    }
                }
                else
                {
                    // With no server configured, a Received header is added in front of the
                    // others, stamped with the current local time in en-US format.
                    System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("en-US");
                    string receiveTime = DateTime.Now.ToString("ddd, dd MMM yyyy HH:mm:ss zzz", ci);
                    // Removes the colon from the time zone offset, turning a trailing "+02:00"
                    // into "+0200".
                    receiveTime = receiveTime.Remove(receiveTime.Length - 3, 1);
                    string strReveived = string.Format("from {0} ([127.0.0.1]) by {0} ([127.0.0.1]) with SMTPSVC;\r\n\t {1}", oServer.HeloDomain, receiveTime);

                    oMail.Headers.Insert(0, new HeaderItem("Received", strReveived));
                }

                // MailLog prepares the message before it is sent and records it after the send
                // succeeds.
                MailLog.Prepare(oMail);

                SmtpClientAsyncResult retVal;
                // The send is started asynchronously but polled every 50 ms until complete, so the
                // calling thread waits for the whole send.
                retVal = oSmtp.BeginSendMail(oServer, oMail, null, null);
                while (!retVal.IsCompleted)
                {
                    retVal.AsyncWaitHandle.WaitOne(50, false);
                }

                // EndSendMail rethrows any send failure, which the typed catch blocks below map to
                // a message.
                oSmtp.EndSendMail(retVal);

                // Reached only after a successful send, so failed sends are never recorded as
                // sent.
                MailLog.RecordSent(oMail, m_arAttachment, new MailLogInfo() { Source = "Invoice" });
                oMail.ClearAttachments();
                oSmtp.Close();
            }
            catch (SmtpTerminatedException se)
            {
                strResult = se.Message;
            }
            catch (SmtpServerException ex)
            {
                strResult = string.Format("Exception: Server Respond: {0}", ex.ErrorMessage);
            }
            catch (System.Net.Sockets.SocketException ce)
            {
                strResult = string.Format("Exception: Networking Error: {0} {1}", ce.ErrorCode, ce.Message);
            }
            catch (Win32Exception ee)
            {
                strResult = string.Format("Exception: System Error: {0} {1}", ee.ErrorCode, ee.Message);
            }
            catch (Exception ebase)
            {
                strResult = string.Format("Exception: Common: {0}", ebase.Message);
            }

            // Success is judged only by whether any catch block filled strResult.
            if (strResult == "")
                _bOK = true;

            return _bOK;
        }

        /// <summary>
        /// Combines every invoice closed on or after FromDate, followed by every IBT transfer dated
        /// on or after FromDate, into one multi-page report for the customer. The first invoice's
        /// report becomes the container and later documents append their rendered pages. Errors
        /// stop the merge and are passed on to the caller.
        /// </summary>
        public static rptCustInvoice CreateInvoiceReport(string CustNumber, DateTime FromDate, CustomerStatement.CustAgeing ThisAgeing, GenPrinting.ReportParameters RP, TermsCond TC)
        {
            rptCustInvoice TheReport = new rptCustInvoice();
            try
            {
                using (MelvinixDataContext FC = new MelvinixDataContext())
                {
                    // The database is queried in no explicit order, so invoices appear in the
                    // order the rows come back.
                    List<InvoiceHeader> CustInvs = FC.InvoiceHeaders.Where(I => I.CustomerNumber == CustNumber &&
                                                                                I.ClosedDate >= FromDate)
                                                                                .ToList();
                    int x = 1;

                    foreach (InvoiceHeader _I in CustInvs)
                    {

                        // x counts documents already handled, so the first invoice becomes the
                        // container report and each later one is rendered and has its pages
                        // appended; for two invoices and one IBT the second invoice and the IBT
                        // are appended to the first.
                        if (x == 1)
                        {
                            TheReport = CreateInvoiceReport(CustNumber, _I.InvoiceNumber, ThisAgeing, RP, TC);
                            TheReport.CreateDocument();
                        }
                        else
                        {
                            rptCustInvoice ThisOne = new rptCustInvoice();
                            ThisOne = CreateInvoiceReport(CustNumber, _I.InvoiceNumber, ThisAgeing, RP, TC);
                            ThisOne.CreateDocument();
                            // Pages are rendered before being appended, which is why
                            // CreateDocument is called on each report first.
                            TheReport.Pages.AddRange(ThisOne.Pages);
                        }
                        x++;
                    }
                    List<TransfersIBTHeader> IBTList = FC.TransfersIBTHeaders.Where(  I => I.CustomerNumber == CustNumber &&
                                                                                        I.IBTDate >= FromDate)
                                                                                        .ToList();

                    foreach (TransfersIBTHeader _I in IBTList)
                    {
                        // With no invoices, the first IBT has no container yet, so the empty
                        // rptCustInvoice created at the start is hidden and rendered to serve as
                        // one.
                        if (CustInvs.Count == 0)
                        {
                            if (x == 1)
                            {
                                // Hiding the header and the report keeps the empty invoice from
                                // adding visible content ahead of the IBT pages.
                                TheReport.ReportHeader.Visible = false;
                                TheReport.Visible = false;
                                TheReport.CreateDocument();

                                rptIBT ThisOne = new rptIBT();
                                ThisOne = IBT.CreateIBTReport(CustNumber, _I.IBTNumber);
                                ThisOne.CreateDocument();
                                TheReport.Pages.AddRange(ThisOne.Pages);

                            }
                            else
                            {
                                rptIBT ThisOne = new rptIBT();
                                ThisOne = IBT.CreateIBTReport(CustNumber, _I.IBTNumber);
                                ThisOne.CreateDocument();
                                TheReport.Pages.AddRange(ThisOne.Pages);
                            }
                        }
                        else
                        {
                            rptIBT ThisOne = new rptIBT();
                            ThisOne = IBT.CreateIBTReport(CustNumber, _I.IBTNumber);
                            ThisOne.CreateDocument();
                            TheReport.Pages.AddRange(ThisOne.Pages);

                        }
                        x++;
                    }
                }
            }
            catch(Exception e)
            {
                throw;
            }
            return TheReport;
        }
        /// <summary>
        /// Builds one quantity-layout invoice report from shared ageing, parameters and terms
        /// supplied by the caller, plus the customer's report record bound to bsReportCustomer.
        /// Alias lines keep their plain description here. Any error leaves the partly bound report
        /// to be returned.
        /// </summary>
        public static rptCustInvoice CreateInvoiceReport(string CustNumber, string InvoiceNumber, CustomerStatement.CustAgeing ThisAgeing, GenPrinting.ReportParameters RP, TermsCond TC)
        {
            rptCustInvoice TheReport = new rptCustInvoice();
            try
            {
                string Compreg = MelvinixDataLib.Customers.GetCustCompregNumber(CustNumber);
                InvoiceHeader TheInvoiceHeader = new InvoiceHeader();
                List<InvoiceLine> TheInvoiceLines = new List<InvoiceLine>();

                TheInvoiceHeader = GetInvoiceHeader(InvoiceNumber);
                TheInvoiceLines = GetInvoiceLines(InvoiceNumber);

                GenPrinting.ReportCustomer RC = new GenPrinting.ReportCustomer();
                RC = GenPrinting.GetReportCustomer(CustNumber);

                // Same vehicle extra rule as the print paths: the panel is shown only for the
                // "Vehicle Info" type when extras are enabled.
                if (Parameters.EnableInvoiceExtra())
                {
                    if (Parameters.GetInvoiceExtraTypeString() == "Vehicle Info")
                    {
                        using (MelvinixDataContext FC = new MelvinixDataContext())
                        {
                            TheReport.bsExtra.DataSource = FC.InvoiceExtras.Where(x => x.InvoiceNumber == InvoiceNumber).FirstOrDefault();
                        }

                        TheReport.pnlExtraVehicle.Visible = true;
                    }
                }
                else
                {
                    TheReport.pnlExtraVehicle.Visible = false;
                }
                TheReport.pnlAgeing.Visible = !Parameters.DisableAgeingOnInvoicePrint();

                TheReport.bsAgeing.DataSource = ThisAgeing;
                TheReport.bsHeader.DataSource = TheInvoiceHeader;
                TheReport.bsLines.DataSource = TheInvoiceLines;
                TheReport.bsTerms.DataSource = TC;
                TheReport.Parameters[0].Value = Compreg;
                // This is the only builder that also binds the customer record, so layouts used
                // from here can show customer fields without a header lookup.
                // RC is looked up once for each invoice even when the same customer repeats across
                // a merged report.
                TheReport.bsReportCustomer.DataSource = RC;
                TheReport.bsReportParameters.DataSource = RP;
            }
            catch(Exception e)
            {

            }

            return TheReport;
        }
        /// <summary>
        /// Returns a quantity-layout invoice with an empty header and no lines, but with the
        /// customer's ageing, parameters and terms bound. Exceptions are swallowed and the report
        /// is returned as bound so far.
        /// </summary>
        public static rptCustInvoice CreateBlankInvoiceReport(string CustNumber)
        {
            rptCustInvoice TheReport = new rptCustInvoice();
            try
            {

                string Compreg = MelvinixDataLib.Customers.GetCustCompregNumber(CustNumber);
                InvoiceHeader TheInvoiceHeader = new InvoiceHeader();
                List<InvoiceLine> TheInvoiceLines = new List<InvoiceLine>();
                CustomerStatement.CustAgeing ThisAgeing = new CustomerStatement.CustAgeing();

                ThisAgeing = CustomerStatement.GetCustAgeing(CustNumber, false, false, DateTime.Now, DateTime.Now);

                GenPrinting.ReportParameters RP = new GenPrinting.ReportParameters();
                RP = GenPrinting.GetReportParameters(TheInvoiceHeader.UseAddr2.Value);
                TermsCond TC = new TermsCond();
                TC = GenPrinting.GetTandC("INVOICE");

                // Both the vehicle and ageing panels are hidden regardless of configuration, even
                // though ageing is loaded and bound.
                TheReport.pnlExtraVehicle.Visible = false;
                TheReport.pnlAgeing.Visible = false;
                TheReport.bsAgeing.DataSource = ThisAgeing;
                TheReport.bsHeader.DataSource = TheInvoiceHeader;
                TheReport.bsLines.DataSource = TheInvoiceLines;
                TheReport.bsTerms.DataSource = TC;
                TheReport.Parameters[0].Value = Compreg;
                TheReport.bsReportParameters.DataSource = RP;
            }
            catch (Exception e)
            {
            }
            return TheReport;
        }


        /// <summary>
        /// Sets the Printed flag on the header row with a single UPDATE; the {0} placeholder is
        /// sent as a SQL parameter by LINQ to SQL, and an unknown number updates no rows.
        /// </summary>
        public static void UpdateInvoicePrinted(string InvoiceNumber)
        {
            using (MelvinixDataContext FC = new MelvinixDataContext())
            {
                FC.ExecuteCommand("UPDATE InvoiceHeader SET Printed = 1  WHERE InvoiceNumber = {0}", InvoiceNumber);
            }
        }

        /// <summary>
        /// Prints a payment-request slip bound to the invoice header alone, with no lines or
        /// ageing. There is no preview option, the printed flag is not set, and errors are shown.
        /// </summary>
        public static void PrintInvoicePaymentRequest(string InvoiceNumber)
        {
            try
            {
                InvoiceHeader Header = new InvoiceHeader();

                Header = GetInvoiceHeader(InvoiceNumber);

                rptInvoicePaymentRequest TheReport = new rptInvoicePaymentRequest();

                // A missing invoice leaves this bound to null and the report prints without header
                // data.
                TheReport.bsHeader.DataSource = Header;

                if (PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserRecieptPrinter(PubClass.PUserName)).ToString() == "Online")
                {
                    TheReport.Print(UserInfo.GetUserRecieptPrinter(PubClass.PUserName));
                    TheReport.Dispose();
                }
                else
                {
                    XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

            }
            catch(Exception e)
            {
                XtraMessageBox.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }

        /// <summary>
        /// Previews or prints the delivery note for an invoice. Building it first allocates a
        /// delivery-note number the first time, so even a preview commits that number.
        /// </summary>
        public static void PrintDeliveryNote(string InvoiceNumber, bool Preview)
        {
            try
            {
                rptDeliveryNote TheReport = new rptDeliveryNote();

                // The report created on the line above is replaced by the one
                // CreateDeliveryNoteReport returns.
                TheReport = CreateDeliveryNoteReport(InvoiceNumber);

                if (Preview)
                {
                    ReportPrintTool printTool = new ReportPrintTool(TheReport);
                    printTool.ShowPreviewDialog();
                    printTool.Dispose();
                }
                else
                {
                    if (PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserA4Printer(PubClass.PUserName)).ToString() == "Online")
                    {
                        TheReport.Print(UserInfo.GetUserA4Printer(PubClass.PUserName));
                        TheReport.Dispose();
                    }
                    else
                    {
                        XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch(Exception e)
            {
                XtraMessageBox.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }

        /// <summary>
        /// Binds header, lines and report parameters into a delivery note. On first use for an
        /// invoice, this assigns a new delivery-note number and stores it on the header. Errors
        /// leave the report partly bound and are not reported.
        /// </summary>
        public static rptDeliveryNote CreateDeliveryNoteReport(string InvoiceNumber)
        {
            rptDeliveryNote TheReport = new rptDeliveryNote();
            try
            {
                InvoiceHeader TheInvoiceHeader = new InvoiceHeader();
                List<InvoiceLine> TheInvoiceLines = new List<InvoiceLine>();

                TheInvoiceHeader = GetInvoiceHeader(InvoiceNumber);

                // DNPrinted guards allocation, so reprints reuse the reference already stored
                // instead of drawing a new number.
                if (!TheInvoiceHeader.DNPrinted)
                {
                    int nDocType;
                    String cComp = MelvinixCore.Classes.LookupLists.GetUserDefaultBranchCode();
                    // The number comes from the DeliveryNote sequence for the user's default
                    // branch; nDocType is returned so the same sequence entry can be confirmed as
                    // used.
                    String cNum = MelvinixDataLib.clsNumberSequencing.CreateNewNumber(MelvinixDataLib.clsNumberSequencing.NumberPrefix.DeliveryNote, cComp, out nDocType);
                    // The number is written to the header before the sequence is told it was used,
                    // so a failure between the two leaves a stored reference that was never marked
                    // used.
                    UpdateDNPrinted(InvoiceNumber, cNum);
                    MelvinixDataLib.clsNumberSequencing.NumberUsed(MelvinixDataLib.clsNumberSequencing.NumberPrefix.DeliveryNote, nDocType, cNum, cComp);
                    // The header is reloaded so the report shows the new Reference and
                    // DeliveryDate set in the database.
                    TheInvoiceHeader = GetInvoiceHeader(InvoiceNumber);
                }

                // Lines load after numbering so the SerialNumber clean-up runs on every delivery
                // note, new or reprinted.
                TheInvoiceLines = GetInvoiceLines(InvoiceNumber);

                foreach (InvoiceLine thisLine in TheInvoiceLines)
                {
                    if (thisLine.IsAlias)
                    {
                        thisLine.Description = thisLine.Description + " - " + thisLine.Colour + " - " + thisLine.Size;
                    }
                }

                GenPrinting.ReportParameters RP = new GenPrinting.ReportParameters();

                RP = GenPrinting.GetReportParameters(TheInvoiceHeader.UseAddr2.Value);

                TheReport.bsHeader.DataSource = TheInvoiceHeader;
                TheReport.bsLines.DataSource = TheInvoiceLines;
                TheReport.bsReportParameters.DataSource = RP;

            }
            catch (Exception e)
            {

            }

            return TheReport;
        }

        /// <summary>
        /// Marks the delivery note printed, stores its number in Reference and sets DeliveryDate to
        /// the database server's current time, all in one parameterised UPDATE.
        /// </summary>
        public static void UpdateDNPrinted(string InvoiceNumber, string DNNumber)
        {
            using (MelvinixDataContext FC = new MelvinixDataContext())
            {
                // GETDATE() runs on the server, so the delivery date follows the server's clock
                // rather than the workstation's.
                FC.ExecuteCommand("UPDATE InvoiceHeader SET DNPrinted = 1, Reference = {0} , DeliveryDate = GETDATE() WHERE InvoiceNumber = {1}", DNNumber, InvoiceNumber);
            }
        }

        /// <summary>
        /// Turns the rendered invoice a quarter turn, between portrait and landscape, and makes
        /// its pages again, so the image and PDF exported from it next come out turned.
        /// </summary>
        public static void RotateImage(rptCustInvoice TheReport)
        {
            TheReport.Landscape = !TheReport.Landscape;
            TheReport.CreateDocument();
        }
    }
}
