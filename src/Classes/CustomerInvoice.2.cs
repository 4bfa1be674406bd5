/*
 * Builds DevExpress invoice, delivery-note and payment-request reports from invoice rows in the
 * database, then prints them, previews them, exports them to PDF in a Temp folder beside the
 * executable, or emails them. The print and PDF methods share the same sequence: read the header
 * and lines, add the colour and size to alias lines, look up ageing, report parameters and terms,
 * then pick a report class by the international flag and ByQty. Emailing either opens a mail form
 * or sends directly. The direct path uses the static SMTP fields, which SendInvoiceMail fills from
 * app settings before it calls SendBackgroundEMail. Successful prints and emails set the Printed
 * flag through UpdateInvoicePrinted.
 */
using EASendMail;
using MelvinixCore;
using MelvinixCore.Classes;
using MelvinixDataLib;
using SolriTec.Reports;
using SolriTec.Settings;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Windows.Forms;
using static MelvinixCore.Classes.eNums;

namespace SolriTec.Classes
{
    /// <summary>
    /// Static, so every member here shares the SMTP settings, the reusable message object and the
    /// charset table across all callers in the process.
    /// </summary>
    public static class CustomerInvoice
    {
        /// <summary>
        /// Rebuilt on each SendBackgroundEMail call and then copied into the message that is sent.
        /// Because it is static, two sends running at once would overwrite each other's copy.
        /// </summary>
        private static SmtpMail baseMail;

        /// <summary>
        /// Returns the header whose number matches exactly, or null when none does. The initial new
        /// InvoiceHeader is always replaced by the query result. Callers therefore fail on their
        /// first member access of a missing header, and each of them turns that failure into its
        /// own message box or empty catch.
        /// </summary>
        public static InvoiceHeader GetInvoiceHeader(string InvoiceNumber)
        {
            InvoiceHeader TR = new InvoiceHeader();
            using (MelvinixDataContext Db = new MelvinixDataContext())
            {
                // FirstOrDefault means a duplicate invoice number returns only the first row the
                // database yields, with no ordering applied.
                TR = Db.InvoiceHeaders.Where(x => x.InvoiceNumber == InvoiceNumber).FirstOrDefault();
            }
            return TR;
        }

        /// <summary>
        /// Returns the invoice's lines in ILineID order, which is the order the reports list them
        /// in. An unknown number gives an empty list rather than null.
        /// </summary>
        public static List<InvoiceLine> GetInvoiceLines(string InvoiceNumber)
        {
            List<InvoiceLine> IL = new List<InvoiceLine>();
            using (MelvinixDataContext Db = new MelvinixDataContext())
            {
                // This update runs over the whole InvoiceLine table, not only this invoice, before
                // the read. Every line loaded afterwards, for any invoice, therefore carries an
                // empty string instead of null in SerialNumber.
                Db.ExecuteCommand("UPDATE InvoiceLine SET SerialNumber = ''  WHERE SerialNumber IS NULL");
                // ToList runs the query before the context is disposed at the end of the using
                // block. The returned objects are then used without a live context.
                IL = Db.InvoiceLines.Where(x => x.InvoiceNumber == InvoiceNumber)
                .OrderBy(x => x.ILineID)
                .ToList();
            }
            return IL;
        }

        /// <summary>
        /// Builds the A4 invoice for a saved invoice, then either sends it to the user's A4 printer
        /// or shows a modal preview. It marks the invoice printed afterwards. FromPayment only
        /// changes the in-memory header the report shows. ByQty chooses between the quantity and
        /// units layouts for domestic invoices. Every exception is caught at the bottom and shown
        /// in an error box, so nothing reaches the caller.
        /// </summary>
        public static void PrintInvoice(string InvoiceNumber, string CustNumber, bool Preview, bool FromPayment, bool ByQty)
        {
            try
            {
                // The cash customer number decides later whether ageing is looked up at all.
                string CashAccount = Customers.GetCashAccountCust();
                string Compreg = Customers.GetCustCompregNumber(CustNumber);
                InvoiceHeader IH = new InvoiceHeader();
                List<InvoiceLine> InvoiceLines = new List<InvoiceLine>();
                CustomerStatement.CustAgeing RCA = new CustomerStatement.CustAgeing();
              
                // A null header from an unknown number is not tested here. The first member read
                // on it throws, and the outer catch shows the error.
                IH = CustomerInvoice.GetInvoiceHeader(InvoiceNumber);
                // Only the object bound to the report is changed. Nothing here writes
                // TransactionClosed back to the database.
                if (FromPayment)
                {
                    IH.TransactionClosed = true;
                }
                InvoiceLines = CustomerInvoice.GetInvoiceLines(InvoiceNumber);

                // For alias lines the description becomes "Description - Colour - Size". For
                // example, "Shirt", "Blue" and "M" print as "Shirt - Blue - M". No submit follows
                // and the context is already disposed, so the change affects only this printout.
                foreach (InvoiceLine IL in InvoiceLines)
                {
                    if (IL.IsAlias)
                    {
                        IL.Description = IL.Description + " - " + IL.Colour + " - " + IL.Size;
                    }
                }

                // The comparison is trimmed and case-insensitive, so " cash01 " matches "CASH01".
                // For the cash customer, RCA stays the empty CustAgeing created above, and the
                // report binds that instead of real ageing figures.
                if (CashAccount.Trim().ToUpper() != CustNumber.Trim().ToUpper())
                    RCA = CustomerStatement.GetCustAgeing(CustNumber.Trim(), false, false, DateTime.Now, DateTime.Now);

                GenPrinting.ReportParameters RP = new GenPrinting.ReportParameters();
                // The explicit cast requires UseAddr2 to hold a value. If it throws, the outer
                // catch reports it and nothing is printed or marked.
                RP = GenPrinting.GetReportParameters((bool)IH.UseAddr2);
                TermsCond TC = new TermsCond();
                TC = GenPrinting.GetTandC("INVOICE");

                // International invoices use their own layout. That layout ignores ByQty, the
                // invoice-extra panel, the ageing-panel setting and the consignment labels that
                // the domestic branches apply.
                if (IH.IsInternational == true)
                {
                    rptCustInvoiceInt R = new rptCustInvoiceInt();
                    R.bsAgeing.DataSource = RCA;
                    R.bsHeader.DataSource = IH;
                    R.bsLines.DataSource = InvoiceLines;
                    R.bsTerms.DataSource = TC;
                    R.Parameters[0].Value = Compreg;
                    R.bsReportParameters.DataSource = RP;
                    // If the invoice payment type is cash then display or hide the bank information
                    if (IH.PaymentType == "Cash")
                    {
                        // Only cash invoices consult this setting. For other payment types,
                        // BankAndAgeing keeps whatever visibility the report layout defines. The
                        // test is an exact, case-sensitive match on "Cash".
                        R.BankAndAgeing.Visible = FinancialDLLinq.GetPrintBankDetailOnCashInvoice();
                    }
                    if (Preview == false)
                    {
                        // The status object is compared by its text, so any state other than
                        // exactly "Online" counts as offline. The printer name is looked up again
                        // for the Print call below.
                        if (melvinix.PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName)).ToString() == "Online")
                        {
                            // Only this international branch catches print failures locally, under
                            // a "Printer Offline" title. The domestic branches let the same
                            // failures reach the outer catch and its "Error" title.
                            try
                            {
                            R.Print(UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName));
                            R.Dispose();
                            }
                            catch (Exception ex)
                            {
                                // Returning here skips UpdateInvoicePrinted, so a failed print
                                // leaves the invoice unmarked.
                                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "Printer Offline", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }
                        }
                        else 
                        {
                            DevExpress.XtraEditors.XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }
                    else if (Preview == true)
                    {
                        // ShowPreviewDialog is modal, so the method waits here until the user
                        // closes the preview. The invoice is still marked printed after a preview.
                        DevExpress.XtraReports.UI.ReportPrintTool tool = new DevExpress.XtraReports.UI.ReportPrintTool(R);
                        tool.ShowPreviewDialog();
                        tool.Dispose();
                    }
                }
                else
                {
                    // ByQty true selects rptCustInvoice, the only layout here that gets the
                    // consignment relabelling. False selects rptCustInvoiceUnits.
                    if (ByQty)
                    {
                        rptCustInvoice R = new rptCustInvoice();
                        // The extra panel is shown only when the feature is enabled and its type
                        // is exactly "Vehicle Info". An enabled feature with any other type leaves
                        // the panel at the layout's default visibility and binds no extra data.
                        if (Parameters.EnableInvoiceExtra())
                        {
                            // The extras row is matched by invoice number. FirstOrDefault binds
                            // null when no row exists, and the panel is still made visible.
                            switch (Parameters.GetInvoiceExtraTypeString())
                            {
                                case "Vehicle Info":
                                    using (MelvinixDataContext Db = new MelvinixDataContext())
                                    {
                                        R.bsExtra.DataSource = Db.InvoiceExtras
                                            .Where(x => x.InvoiceNumber == InvoiceNumber).FirstOrDefault();
                                    }
                                    R.pnlExtraVehicle.Visible = true;
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            R.pnlExtraVehicle.Visible = false;
                        }

                        // The setting is inverted, because it disables the panel when true.
                        R.pnlAgeing.Visible = !MelvinixDataLib.Parameters.DisableAgeingOnInvoicePrint();
                        R.bsAgeing.DataSource = RCA;
                        R.bsHeader.DataSource = IH;
                        R.bsLines.DataSource = InvoiceLines;
                        R.bsTerms.DataSource = TC;

                        R.Parameters[0].Value = Compreg;
                        // Consignment documents get different title, number and date captions. The
                        // VAT label and value are hidden for them, and ordinary invoices keep the
                        // tax-invoice wording.
                        R.lblInvoiceType.Text = IH.IsConsignment ? "CONSIGNMENT DOCUMENT" : "TAX INVOICE";
                        R.lblInvoiceNumber.Text = IH.IsConsignment ? "Document Number:" : "Invoice Number:";
                        R.lblInvoiceDate.Text = IH.IsConsignment ? "Transaction Date:" : "Invoice Date:";
                        R.lblVatNumber.Visible = IH.IsConsignment ? false : true;
                        R.txtVATNumber.Visible = IH.IsConsignment ? false : true;
                        R.bsReportParameters.DataSource = RP;
                        // If the invoice payment type is cash then display or hide the bank information
                        if (IH.PaymentType == "Cash")
                        {
                            R.BankAndAgeing.Visible = FinancialDLLinq.GetPrintBankDetailOnCashInvoice();
                        }

                        if (Preview == false)
                        {
                            // Unlike the international branch, an exception from Print here falls
                            // through to the outer catch. That catch shows it and also skips
                            // marking the invoice printed.
                            if (melvinix.PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName)).ToString() == "Online")
                            {
                                R.Print(UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName));
                                R.Dispose();
                            }
                            else
                            {
                                DevExpress.XtraEditors.XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }
                        }
                        else if (Preview == true)
                        {
                            DevExpress.XtraReports.UI.ReportPrintTool tool = new DevExpress.XtraReports.UI.ReportPrintTool(R);
                            tool.ShowPreviewDialog();
                            tool.Dispose();
                        }
                    }
                    else
                    {
                        // The units layout receives the same data sources as the quantity layout
                        // but no consignment captions.
                        rptCustInvoiceUnits R = new rptCustInvoiceUnits();
                        if (Parameters.EnableInvoiceExtra())
                        {
                            switch (Parameters.GetInvoiceExtraTypeString())
                            {
                                case "Vehicle Info":
                                    using (MelvinixDataContext Db = new MelvinixDataContext())
                                    {
                                        R.bsExtra.DataSource = Db.InvoiceExtras
                                            .Where(x => x.InvoiceNumber == InvoiceNumber).FirstOrDefault();
                                    }
                                    R.pnlExtraVehicle.Visible = true;
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            R.pnlExtraVehicle.Visible = false;
                        }

                        R.pnlAgeing.Visible = !MelvinixDataLib.Parameters.DisableAgeingOnInvoicePrint();
                        R.bsAgeing.DataSource = RCA;
                        R.bsHeader.DataSource = IH;
                        R.bsLines.DataSource = InvoiceLines;
                        R.bsTerms.DataSource = TC;

                        R.Parameters[0].Value = Compreg;
                        R.bsReportParameters.DataSource = RP;
                        // If the invoice payment type is cash then display or hide the bank information
                        if (IH.PaymentType == "Cash")
                        {
                            R.BankAndAgeing.Visible = FinancialDLLinq.GetPrintBankDetailOnCashInvoice();
                        }

                        if (Preview == false)
                        {
                            if (melvinix.PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName)).ToString() == "Online")
                            {
                                R.Print(UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName));
                                R.Dispose();
                            }
                            else
                            {
                                DevExpress.XtraEditors.XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }
                        }
                        else if (Preview == true)
                        {
                            DevExpress.XtraReports.UI.ReportPrintTool tool = new DevExpress.XtraReports.UI.ReportPrintTool(R);
                            tool.ShowPreviewDialog();
                            tool.Dispose();
                        }
                    }
                }
                // This runs whenever the branches above complete without an exception, after a
                // preview or a print; the offline message and a failed print return first.
                UpdateInvoicePrinted(InvoiceNumber);
            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }

        /// <summary>
        /// Prints or previews an invoice whose lines come from the caller rather than the database.
        /// The header is still read from the database, so a header row must already exist for
        /// InvoiceNumber. There is no ByQty choice: domestic invoices always use rptCustInvoice,
        /// without the consignment relabelling.
        /// </summary>
        public static void PrintA4UnsavedInvoice(string InvoiceNumber, string CustNumber, bool Preview, bool FromPayment, List<InvoiceLine> ILines)
        {
            try
            {
                string CashAccount = Customers.GetCashAccountCust();
                string Compreg = Customers.GetCustCompregNumber(CustNumber);
                InvoiceHeader IH = new InvoiceHeader();
                List<InvoiceLine> InvoiceLines = new List<InvoiceLine>();
                CustomerStatement.CustAgeing RCA = new CustomerStatement.CustAgeing();

                // A missing header row makes the next member access throw, and the outer catch
                // shows the error before any report is built.
                IH = CustomerInvoice.GetInvoiceHeader(InvoiceNumber);
                if (FromPayment)
                {
                    IH.TransactionClosed = true;
                }
                // The caller's list is bound directly, not copied. The alias loop below therefore
                // rewrites descriptions in the caller's own objects, and passing the same list
                // again appends " - Colour - Size" a second time.
                InvoiceLines = ILines;

                foreach (InvoiceLine IL in InvoiceLines)
                {
                    if (IL.IsAlias)
                    {
                        IL.Description = IL.Description + " - " + IL.Colour + " - " + IL.Size;
                    }
                }

                // The same cash-customer test as PrintInvoice: the cash account keeps an empty
                // ageing object.
                if (CashAccount.Trim().ToUpper() != CustNumber.Trim().ToUpper())
                    RCA = CustomerStatement.GetCustAgeing(CustNumber.Trim(), false, false, DateTime.Now, DateTime.Now);

                GenPrinting.ReportParameters RP = new GenPrinting.ReportParameters();
                RP = GenPrinting.GetReportParameters((bool)IH.UseAddr2);
                TermsCond TC = new TermsCond();
                TC = GenPrinting.GetTandC("INVOICE");

                // The international layout here also skips the extra panel and the ageing-panel
                // setting.
                if (IH.IsInternational == true)
                {
                    rptCustInvoiceInt R = new rptCustInvoiceInt();
                    R.bsAgeing.DataSource = RCA;
                    R.bsHeader.DataSource = IH;
                    R.bsLines.DataSource = InvoiceLines;
                    R.bsTerms.DataSource = TC;
                    R.Parameters[0].Value = Compreg;
                    R.bsReportParameters.DataSource = RP;
                    // If the invoice payment type is cash then display or hide the bank information
                    if (IH.PaymentType == "Cash")
                    {
                        R.BankAndAgeing.Visible = FinancialDLLinq.GetPrintBankDetailOnCashInvoice();
                    }
                    if (Preview == false)
                    {
                        if (melvinix.PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName)).ToString() == "Online")
                        {
                            R.Print(UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName));
                            R.Dispose();

                        }
                        else
                        {
                            DevExpress.XtraEditors.XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }
                    else if (Preview == true)
                    {
                        DevExpress.XtraReports.UI.ReportPrintTool tool = new DevExpress.XtraReports.UI.ReportPrintTool(R);
                        tool.ShowPreviewDialog();
                        tool.Dispose();
                    }
                }
                else
                {
                    // The domestic branch always uses the quantity layout and never sets the
                    // consignment captions, so consignment headers print with the layout's default
                    // wording.
                    rptCustInvoice R = new rptCustInvoice();
                    if (Parameters.EnableInvoiceExtra())
                    {
                        switch (Parameters.GetInvoiceExtraTypeString())
                        {
                            case "Vehicle Info":
                                using (MelvinixDataContext Db = new MelvinixDataContext())
                                {
                                    R.bsExtra.DataSource = Db.InvoiceExtras
                                        .Where(x => x.InvoiceNumber == InvoiceNumber).FirstOrDefault();
                                }
                                R.pnlExtraVehicle.Visible = true;
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        R.pnlExtraVehicle.Visible = false;
                    }

                    R.pnlAgeing.Visible = !MelvinixDataLib.Parameters.DisableAgeingOnInvoicePrint();
                    R.bsAgeing.DataSource = RCA;
                    R.bsHeader.DataSource = IH;
                    R.bsLines.DataSource = InvoiceLines;
                    R.bsTerms.DataSource = TC;
                    R.Parameters[0].Value = Compreg;
                    R.bsReportParameters.DataSource = RP;
                    // If the invoice payment type is cash then display or hide the bank information
                    if (IH.PaymentType == "Cash")
                    {
                        R.BankAndAgeing.Visible = FinancialDLLinq.GetPrintBankDetailOnCashInvoice();
                    }
                    if (Preview == false)
                    {
                        if (melvinix.PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName)).ToString() == "Online")
                        {
                            R.Print(UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName));
                            R.Dispose();
                        }
                        else
                        {
                            DevExpress.XtraEditors.XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }
                    else if (Preview == true)
                    {
                        DevExpress.XtraReports.UI.ReportPrintTool tool = new DevExpress.XtraReports.UI.ReportPrintTool(R);
                        tool.ShowPreviewDialog();
                        tool.Dispose();
                    }
                }
                // The Printed flag is set in the database even though the printed lines were never
                // read from it. Offline returns skip this call.
                UpdateInvoicePrinted(InvoiceNumber);
            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }

        /// <summary>
        /// Exports the invoice to a PDF in the Temp folder, opens the mail form with that file
        /// attached and marks the invoice printed. Any failure shows an error box, and the form is
        /// then not opened.
        /// </summary>
        public static void EMailInvoice(string CustNumber, string InvoiceNumber, bool ByQty)
        {
            // The folder is the executable's directory plus "\Temp\". For example, cust " C001 "
            // and invoice "INV100" export to "<exe dir>\Temp\InvoiceC001 - INV100.pdf". The
            // customer number is trimmed in the file name, but the invoice number is not.
            string fileDir = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
            fileDir += "\\Temp\\";

            try
            {
                string CashAccount = Customers.GetCashAccountCust();
                string Compreg = Customers.GetCustCompregNumber(CustNumber);
                InvoiceHeader IH = new InvoiceHeader();
                List<InvoiceLine> InvoiceLines = new List<InvoiceLine>();
                CustomerStatement.CustAgeing RCA = new CustomerStatement.CustAgeing();

                // This repeats PrintInvoice's data gathering, except that FromPayment does not
                // exist here, so TransactionClosed shows the stored value.
                IH = CustomerInvoice.GetInvoiceHeader(InvoiceNumber);
                InvoiceLines = CustomerInvoice.GetInvoiceLines(InvoiceNumber);

                foreach (InvoiceLine IL in InvoiceLines)
                {
                    if (IL.IsAlias)
                    {
                        IL.Description = IL.Description + " - " + IL.Colour + " - " + IL.Size;
                    }
                }

                if (CashAccount.Trim().ToUpper() != CustNumber.Trim().ToUpper())
                    RCA = CustomerStatement.GetCustAgeing(CustNumber.Trim(), false, false, DateTime.Now, DateTime.Now);

                GenPrinting.ReportParameters RP = new GenPrinting.ReportParameters();
                RP = GenPrinting.GetReportParameters((bool)IH.UseAddr2);
                TermsCond TC = new TermsCond();
                TC = GenPrinting.GetTandC("INVOICE");

                if (IH.IsInternational == true)
                {
                    rptCustInvoiceInt R = new rptCustInvoiceInt();
                    R.bsAgeing.DataSource = RCA;
                    R.bsHeader.DataSource = IH;
                    R.bsLines.DataSource = InvoiceLines;
                    R.bsTerms.DataSource = TC;
                    R.Parameters[0].Value = Compreg;
                    R.bsReportParameters.DataSource = RP;
                    // If the invoice payment type is cash then display or hide the bank information
                    if (IH.PaymentType == "Cash")
                    {
                        R.BankAndAgeing.Visible = FinancialDLLinq.GetPrintBankDetailOnCashInvoice();
                    }
                    // The same path string is rebuilt below for the form's attachment and PDFFile
                    // properties. Any change to the name must be made in all of these places
                    // together.
                    R.ExportToPdf(fileDir + "Invoice" + CustNumber.Trim() + " - " + InvoiceNumber + ".pdf");
                    R.Dispose();
                }
                else
                {
                    // As in PrintInvoice, only the quantity layout gets the consignment captions
                    // and VAT hiding.
                    if (ByQty)
                    {
                        rptCustInvoice R = new rptCustInvoice();
                        if (Parameters.EnableInvoiceExtra())
                        {
                            switch (Parameters.GetInvoiceExtraTypeString())
                            {
                                case "Vehicle Info":
                                    using (MelvinixDataContext Db = new MelvinixDataContext())
                                    {
                                        R.bsExtra.DataSource = Db.InvoiceExtras
                                            .Where(x => x.InvoiceNumber == InvoiceNumber).FirstOrDefault();
                                    }
                                    R.pnlExtraVehicle.Visible = true;
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            R.pnlExtraVehicle.Visible = false;
                        }

                        R.bsAgeing.DataSource = RCA;
                        R.bsHeader.DataSource = IH;
                        R.bsLines.DataSource = InvoiceLines;
                        R.bsTerms.DataSource = TC;

                        R.Parameters[0].Value = Compreg;
                        R.lblInvoiceType.Text = IH.IsConsignment ? "CONSIGNMENT DOCUMENT" : "TAX INVOICE";
                        R.lblInvoiceNumber.Text = IH.IsConsignment ? "Document Number:" : "Invoice Number:";
                        R.lblInvoiceDate.Text = IH.IsConsignment ? "Transaction Date:" : "Invoice Date:";
                        R.lblVatNumber.Visible = IH.IsConsignment ? false : true;
                        R.txtVATNumber.Visible = IH.IsConsignment ? false : true;
                        R.bsReportParameters.DataSource = RP;
                        R.pnlAgeing.Visible = !MelvinixDataLib.Parameters.DisableAgeingOnInvoicePrint();
                        // If the invoice payment type is cash then display or hide the bank information
                        if (IH.PaymentType == "Cash")
                        {
                            R.BankAndAgeing.Visible = FinancialDLLinq.GetPrintBankDetailOnCashInvoice();
                        }
                        // The ageing-panel visibility is set here after the data sources. Its
                        // order relative to the bindings does not affect the output.
                        R.ExportToPdf(fileDir + "Invoice" + CustNumber.Trim() + " - " + InvoiceNumber + ".pdf");
                        R.Dispose();
                    }
                    else
                    {
                        rptCustInvoiceUnits R = new rptCustInvoiceUnits();
                        if (Parameters.EnableInvoiceExtra())
                        {
                            switch (Parameters.GetInvoiceExtraTypeString())
                            {
                                case "Vehicle Info":
                                    using (MelvinixDataContext Db = new MelvinixDataContext())
                                    {
                                        R.bsExtra.DataSource = Db.InvoiceExtras
                                            .Where(x => x.InvoiceNumber == InvoiceNumber).FirstOrDefault();
                                    }
                                    R.pnlExtraVehicle.Visible = true;
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            R.pnlExtraVehicle.Visible = false;
                        }

                        R.bsAgeing.DataSource = RCA;
                        R.bsHeader.DataSource = IH;
                        R.bsLines.DataSource = InvoiceLines;
                        R.bsTerms.DataSource = TC;
                        R.Parameters[0].Value = Compreg;
                        R.bsReportParameters.DataSource = RP;
                        R.pnlAgeing.Visible = !MelvinixDataLib.Parameters.DisableAgeingOnInvoicePrint();
                        // If the invoice payment type is cash then display or hide the bank information
                        if (IH.PaymentType == "Cash")
                        {
                            R.BankAndAgeing.Visible = FinancialDLLinq.GetPrintBankDetailOnCashInvoice();
                        }
                        R.ExportToPdf(fileDir + "Invoice" + CustNumber.Trim() + " - " + InvoiceNumber + ".pdf");
                        R.Dispose();
                    }
                }

                // MTypeNumber, MType and iSubject tie the mail to the customer record. The subject
                // is "C" + trimmed customer + "/INVOICE/" + trimmed invoice, e.g.
                // "CC001/INVOICE/INV100".
                frmSendMailC frm = new frmSendMailC();
                frm.MTypeNumber = CustNumber.Trim();
                frm.IsNew = true;
                frm.MailAttachment = fileDir + "Invoice" + CustNumber.Trim() + " - " + InvoiceNumber + ".pdf";
                frm.MType = MailType.Customer;
                frm.iSubject = "C" + CustNumber.Trim() + "/INVOICE/" + InvoiceNumber.Trim();
                frm.PDFFile = fileDir + "Invoice" + CustNumber.Trim() + " - " + InvoiceNumber + ".pdf";
                // Show is non-modal and returns at once, so the next line marks the invoice
                // printed before the user has sent, or even edited, the mail.
                frm.Show();

                UpdateInvoicePrinted(InvoiceNumber);
            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }


        /// <summary>
        /// This returns the full path of the exported PDF; anything that fails before or during
        /// the export is passed on to the caller.
        /// </summary>
        public static string CreatePDFInvoice(string CustNumber, string InvoiceNumber, bool ByQty)
        {
            // Every branch that completes assigns Filename, so the empty initial value is never
            // what a successful call returns.
            string Filename = "";
            string fileDir = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
            fileDir += "\\Temp\\";
            try
            {
                string CashAccount = Customers.GetCashAccountCust();
                string Compreg = Customers.GetCustCompregNumber(CustNumber);
                InvoiceHeader IH = new InvoiceHeader();
                List<InvoiceLine> InvoiceLines = new List<InvoiceLine>();
                CustomerStatement.CustAgeing RCA = new CustomerStatement.CustAgeing();

                IH = CustomerInvoice.GetInvoiceHeader(InvoiceNumber);
                InvoiceLines = CustomerInvoice.GetInvoiceLines(InvoiceNumber);

                foreach (InvoiceLine IL in InvoiceLines)
                {
                    if (IL.IsAlias)
                    {
                        IL.Description = IL.Description + " - " + IL.Colour + " - " + IL.Size;
                    }
                }

                if (CashAccount.Trim().ToUpper() != CustNumber.Trim().ToUpper())
                    RCA = CustomerStatement.GetCustAgeing(CustNumber.Trim(), false, false, DateTime.Now, DateTime.Now);

                GenPrinting.ReportParameters RP = new GenPrinting.ReportParameters();
                RP = GenPrinting.GetReportParameters((bool)IH.UseAddr2);
                TermsCond TC = new TermsCond();
                TC = GenPrinting.GetTandC("INVOICE");

                if (IH.IsInternational == true)
                {
                    rptCustInvoiceInt R = new rptCustInvoiceInt();
                    R.bsAgeing.DataSource = RCA;
                    R.bsHeader.DataSource = IH;
                    R.bsLines.DataSource = InvoiceLines;
                    R.bsTerms.DataSource = TC;
                    R.Parameters[0].Value = Compreg;
                    R.bsReportParameters.DataSource = RP;
                    // If the invoice payment type is cash then display or hide the bank information
                    if (IH.PaymentType == "Cash")
                    {
                        R.BankAndAgeing.Visible = FinancialDLLinq.GetPrintBankDetailOnCashInvoice();
                    }
                    // This exports to the same "Invoice<cust> - <invoice>.pdf" name as
                    // EMailInvoice. A later export for the same invoice writes to the same path.
                    R.ExportToPdf(fileDir + "Invoice" + CustNumber.Trim() + " - " + InvoiceNumber + ".pdf");
                    Filename = fileDir + "Invoice" + CustNumber.Trim() + " - " + InvoiceNumber + ".pdf";
                    R.Dispose();
                }
                else
                {
                    // Unlike EMailInvoice and PrintInvoice, neither domestic layout here sets the
                    // consignment captions.
                    if (ByQty)
                    {
                        rptCustInvoice R = new rptCustInvoice();
                        if (Parameters.EnableInvoiceExtra())
                        {
                            switch (Parameters.GetInvoiceExtraTypeString())
                            {
                                case "Vehicle Info":
                                    using (MelvinixDataContext Db = new MelvinixDataContext())
                                    {
                                        R.bsExtra.DataSource = Db.InvoiceExtras
                                            .Where(x => x.InvoiceNumber == InvoiceNumber).FirstOrDefault();
                                    }
                                    R.pnlExtraVehicle.Visible = true;
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            R.pnlExtraVehicle.Visible = false;
                        }

                        R.bsAgeing.DataSource = RCA;
                        R.bsHeader.DataSource = IH;
                        R.bsLines.DataSource = InvoiceLines;
                        R.bsTerms.DataSource = TC;

                        R.Parameters[0].Value = Compreg;
                        R.bsReportParameters.DataSource = RP;
                        R.pnlAgeing.Visible = !MelvinixDataLib.Parameters.DisableAgeingOnInvoicePrint();
                        // If the invoice payment type is cash then display or hide the bank information
                        if (IH.PaymentType == "Cash")
                        {
                            R.BankAndAgeing.Visible = FinancialDLLinq.GetPrintBankDetailOnCashInvoice();
                        }
                        R.ExportToPdf(fileDir + "Invoice" + CustNumber.Trim() + " - " + InvoiceNumber + ".pdf");
                        Filename = fileDir + "Invoice" + CustNumber.Trim() + " - " + InvoiceNumber + ".pdf";
                        R.Dispose();
                    }
                    else
                    {
                        rptCustInvoiceUnits R = new rptCustInvoiceUnits();
                        if (Parameters.EnableInvoiceExtra())
                        {
                            switch (Parameters.GetInvoiceExtraTypeString())
                            {
                                case "Vehicle Info":
                                    using (MelvinixDataContext Db = new MelvinixDataContext())
                                    {
                                        R.bsExtra.DataSource = Db.InvoiceExtras
                                            .Where(x => x.InvoiceNumber == InvoiceNumber).FirstOrDefault();
                                    }
                                    R.pnlExtraVehicle.Visible = true;
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            R.pnlExtraVehicle.Visible = false;
                        }

                        R.bsAgeing.DataSource = RCA;
                        R.bsHeader.DataSource = IH;
                        R.bsLines.DataSource = InvoiceLines;
                        R.bsTerms.DataSource = TC;
                        R.Parameters[0].Value = Compreg;
                        R.bsReportParameters.DataSource = RP;
                        R.pnlAgeing.Visible = !MelvinixDataLib.Parameters.DisableAgeingOnInvoicePrint();
                        // If the invoice payment type is cash then display or hide the bank information
                        if (IH.PaymentType == "Cash")
                        {
                            R.BankAndAgeing.Visible = FinancialDLLinq.GetPrintBankDetailOnCashInvoice();
                        }
                        R.ExportToPdf(fileDir + "Invoice" + CustNumber.Trim() + " - " + InvoiceNumber + ".pdf");
                        Filename = fileDir + "Invoice" + CustNumber.Trim() + " - " + InvoiceNumber + ".pdf";
                        R.Dispose();
                    }
                }
                
            }
            catch (Exception)
            {
                // A bare throw keeps the original stack trace. This catch adds nothing beyond
                // letting the exception reach the caller.
                throw;

            }
            return Filename;
        }

        /// <summary>
        /// Builds the invoice PDF, then sends it to the customer's stored email address without
        /// showing a form. It either sends it directly through the HTML background path or uses the
        /// plain-text helper, depending on a global flag. Errors from building the PDF or preparing
        /// the mail end in an error box. This method does not mark the invoice printed.
        /// </summary>
        public static void EmailClosedInvoice(string CustNumber, string InvoiceNumber, bool ByQty)
        {
            try
            {
                // Get PDF File of Invoice
                string PDFFile = CreatePDFInvoice(CustNumber, InvoiceNumber, ByQty);
                // GetReportParameters(false) is used regardless of the invoice's UseAddr2. Its
                // TradingName feeds the subject and body below.
                GenPrinting.ReportParameters RP = new GenPrinting.ReportParameters();
                RP = GenPrinting.GetReportParameters(false);

                // Get customer information
                GenPrinting.ReportCustomer RC = new GenPrinting.ReportCustomer();
                // The recipient is the customer's stored EMail, and the greeting is "Title
                // CustomerName". For example, "Mr" and "Smith" give "Mr Smith".
                RC = GenPrinting.GetReportCustomer(CustNumber);
                string Email = RC.EMail;
                string CustomerName = RC.Title + " " + RC.CustomerName;

                // Email fields
                string MailBody = string.Empty;
                string MailSubject = string.Empty;
                string MailFrom = string.Empty;

                // Attach Invoice to email
                ArrayList m_arAttachment = new ArrayList();
                // The list holds file paths. SendBackgroundEMail reads each entry back as a string
                // and attaches it.
                m_arAttachment.Add(PDFFile);

                // Setup Email
                string sErrorMessage = "";
                // This client is used only by the plain-text branch. The background branch creates
                // its own.
                SmtpClient oSmtp = new SmtpClient();
                MailFrom = UserInfo.GetUserEmail(melvinix.PubClass.PUserName);

                // When this global flag is set, the mail uses a fixed subject and the HTML body
                // built by SendInvoiceMail. Otherwise a plain-text body is composed here.
                if (melvinix.PubClass.MyBonusM)
                {
                    MailSubject = "Your HARBORLINE Purchase - Invoice Attached!";
                    // SendInvoiceMail is async void. This call returns when that method first
                    // yields, and that method handles its own exceptions, so they never reach this
                    // try block.
                    SendInvoiceMail(RC, InvoiceNumber, MailFrom, Email, MailSubject, m_arAttachment);
                }
                else
                {
                    // For example, TradingName "Shop" and invoice "INV100" give the subject "Shop
                    // - Invoice INV100". The body greets the customer and names the trading name
                    // twice, in the text and as the signature.
                    MailSubject = RP.TradingName + " - Invoice " + InvoiceNumber;
                    MailBody = string.Format("Dear {0} \r\n\r\n" +
                        "Please find attached your Invoice for your recent purchase at {1}.\r\n\r\n" +
                        "Thank you for your support.\r\n\r\n" +
                        "Kind Regards\r\n" +
                        " {2}", CustomerName, RP.TradingName, RP.TradingName);
                    // The helper reports problems through sErrorMessage rather than by throwing.
                    // Nothing after this call reads that value.
                    MelvinixCore.Classes.SendMail.SendSimpleEMail(oSmtp, MailFrom, MailSubject, Email, "", m_arAttachment, MailBody, ref sErrorMessage);
                }
            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }



        private static string[,] m_arCharset = new string[28, 2];
        /// <summary>
        /// This value is applied as the charset of each message that SendBackgroundEMail sends.
        /// </summary>
        static string defaultEncoding = "utf-8";
        /// <summary>
        /// Inside SendBackgroundEMail, the parameter of the same name hides this field, so the
        /// client used there is always the one passed in.
        /// </summary>
        private static readonly SmtpClient oSmtp = new SmtpClient();
        // SMTP server
        public static string SMTPServer = "";
        // SMTP port
        public static int SMTPServerPort = 25;
        // Is SMTP server required to be authenticated
        public static bool AuthReq = false;
        // SMTP user
        public static string User = "";
        // SMTP password
        public static string Password = "";
        // Is SSL/TLS connection required
        public static bool SSL = false;

        /// <summary>
        /// Loads the SMTP settings from the BulkMail app settings into the static fields, renders
        /// an HTML body for the customer and passes everything to SendBackgroundEMail. The settings
        /// must be loaded first because SendBackgroundEMail reads only the static fields. Any
        /// exception, including a malformed setting, shows the same message about the user's email
        /// address. The boolean result of the send is discarded.
        /// </summary>
        public static async void SendInvoiceMail(GenPrinting.ReportCustomer RC, string InvoiceNumber, string MailFrom, string MailTo, string subject, ArrayList m_arAttachment)
        {
            try
            {
                string appPath = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
                appPath += "\\Temp\\";

                // A missing server key leaves SMTPServer null or empty, which SendBackgroundEMail
                // treats as the local delivery case.
                SMTPServer = ConfigurationManager.AppSettings["BulkMailSMTPServer"];
                // Convert returns 0 for a missing port key and false for a missing boolean key.
                // Text that does not parse throws a FormatException, which goes to the catch
                // below.
                SMTPServerPort = Convert.ToInt32(ConfigurationManager.AppSettings["BulkMailSMTPServerPort"]);
                AuthReq = Convert.ToBoolean(ConfigurationManager.AppSettings["BulkMailSMTPrequireAuth"]);
                User = ConfigurationManager.AppSettings["BulkMailSMTPUser"];
                Password = ConfigurationManager.AppSettings["BulkMailSMTPPassword"];
                SSL = Convert.ToBoolean(ConfigurationManager.AppSettings["BulkMailSMTPSSL"]);

                DevExpress.XtraRichEdit.RichEditDocumentServer MhtData = new DevExpress.XtraRichEdit.RichEditDocumentServer();
                
                string CustomerName = RC.Title + " " + RC.CustomerName;

                // Any earlier .mht and .html files for this invoice number are removed first, so
                // the body always comes from this run's export.
                if (File.Exists(appPath + "BGInvoice-" + InvoiceNumber.Trim() + ".mht"))
                {
                    File.Delete(appPath + "BGInvoice-" + InvoiceNumber.Trim() + ".mht");
                }
                if (File.Exists(appPath + "BGInvoice-" + InvoiceNumber.Trim() + ".html"))
                {
                    File.Delete(appPath + "BGInvoice-" + InvoiceNumber.Trim() + ".html");
                }

                // The mail body is its own report, parameterised only by the customer name. It is
                // exported to MHT and then converted to HTML with the rich-edit server, because
                // the sender imports an HTML file.
                rptInvoiceMail Report = new rptInvoiceMail();
                Report.Parameters[0].Value = CustomerName;
                Report.ExportToMht(appPath + "BGInvoice-" + InvoiceNumber.Trim() + ".mht");
                // The path read back must match the export path exactly. Both use the trimmed
                // invoice number, e.g. "BGInvoice-INV100.mht" in the Temp folder.
                MhtData.LoadDocument(appPath + "BGInvoice-" + InvoiceNumber.Trim() + ".mht", DevExpress.XtraRichEdit.DocumentFormat.Mht);
                MhtData.SaveDocument(appPath + "BGInvoice-" + InvoiceNumber.Trim() + ".html", DevExpress.XtraRichEdit.DocumentFormat.Html);


                // Only the bare file name is passed, because SendBackgroundEMail prefixes the Temp
                // folder itself. A fresh client is created for each send.
                await SendBackgroundEMail(new SmtpClient(), MailFrom, subject, MailTo, "", m_arAttachment, "BGInvoice-" + InvoiceNumber.Trim() + ".html");
            }
            catch (Exception)
            {
                // The message mentions only the user's email address, but it is shown for any
                // exception in this method, such as a bad port setting or a failed export.
                DevExpress.XtraEditors.XtraMessageBox.Show("Your email address in your user profile is not configured! Please contact your system administrator to configure your email address. ", "Trigger Mail", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Sends an HTML mail whose body comes from the file FileName in the Temp folder, with the
        /// given attachments, using the static server, port, authentication and SSL fields. It
        /// returns true only when no exception occurred. Each failure is turned into an error
        /// string that only decides the result. The method contains no await, so it runs to
        /// completion on the caller's thread and returns an already-finished task.
        /// </summary>
        public static async Task<bool> SendBackgroundEMail(SmtpClient oSmtp, string MailFromAddress, string MailSubject,
            string ToAddress, string CCAddress, ArrayList m_arAttachment, string FileName)
        {
            bool Success = false;
            string err = "";
            try
            {
                string appPath = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
                appPath += "\\Temp\\";

                // The server name and port are taken from the static fields, so they hold whatever
                // the last SendInvoiceMail call loaded. With an empty name, the local-delivery
                // branch below applies.
                SmtpServer oServer = new SmtpServer(SMTPServer, SMTPServerPort);
                baseMail = new SmtpMail("YOUR-EASENDMAIL-LICENSE-KEY");
                // Set sender email address
                baseMail.From = MailFromAddress;

                // Set receiver email address
                baseMail.To = string.Empty;

                // Set email subject
                baseMail.Subject = MailSubject;

                // Local pictures and CSS referenced by the HTML file are imported as well, so the
                // file and its resources must exist in the Temp folder at this point.
                baseMail.ImportHtmlBody(appPath + FileName, ImportHtmlBodyOptions.ImportLocalPictures | ImportHtmlBodyOptions.ImportCss);


                SmtpMail oMail = new SmtpMail("YOUR-EASENDMAIL-LICENSE-KEY");
                // The self-map copies the prepared body and settings from the shared baseMail into
                // a new message. The recipient and other settings are then set on the copy only.
                AutoMapper.Mapper.CreateMap<SmtpMail, SmtpMail>();
                AutoMapper.Mapper.Map(baseMail, oMail);

                oMail.From = MailFromAddress;
                // Set receiver email address
                oMail.To.Add(new MailAddress(ToAddress));
                // The CC address is added only when non-empty, so passing "" sends to the single
                // To address.
                if (!string.IsNullOrEmpty(CCAddress))
                {
                    oMail.Cc.Add(new MailAddress(CCAddress));
                }
                // Set email subject
                oMail.Subject = MailSubject;
                // Set email body
                oMail.Charset = defaultEncoding;
                // The text body is empty, so the message carries only the imported HTML body.
                oMail.TextBody = "";
                oMail.DeliveryNotification = DeliveryNotificationOptions.None;
                oMail.IgnoreDeliveryNotificationError = true;
                oMail.Priority = MailPriority.Normal;
                oMail.Headers.RemoveAt(27);

                int iCount, i;
                // Each attachment entry is cast with as, so an entry that is not a string is
                // passed on as null.
                for (iCount = m_arAttachment.Count, i = 0; i < iCount; i++)
                {
                    oMail.AddAttachment(m_arAttachment[i] as string);
                }

                // A non-empty server name means a remote server: credentials are applied only when
                // AuthReq is true, and SSL only when SSL is true. SSL uses the automatic connect
                // type.
                if (oServer.Server.Length != 0)
                {
                    // User authentication
                    if (AuthReq)
                    {
                        oServer.User = User;
                        oServer.Password = Password;
                    }

                    if (SSL)
                        oServer.ConnectType = SmtpConnectType.ConnectSSLAuto;
                }
                else
                {
                    // Access local SMTPSVC directly without authentication
                    CultureInfo cur = new CultureInfo("en-US");
                    // The date is formatted with an invariant English culture so that the day and
                    // month names do not depend on the machine's locale.
                    string gmtdate = System.DateTime.Now.ToString("ddd, dd MMM yyyy HH:mm:ss zzz", cur);
                    // This removes the colon from the time-zone offset. For example, "+02:00" has
                    // length 6, index 3 is ':', and the result is "+0200".
                    gmtdate = gmtdate.Remove(gmtdate.Length - 3, 1);
                    // The header imitates a local SMTPSVC hop from the HELO domain. It is inserted
                    // first, so it becomes the topmost Received line.
                    string recvheader = string.Format("from {0} ([127.0.0.1]) by {0} ([127.0.0.1]) with SMTPSVC;\r\n\t {1}", oServer.HeloDomain, gmtdate);
                    oMail.Headers.Insert(0, new HeaderItem("Received", recvheader));
                }

                // The send is started asynchronously and then waited on in 50 ms slices. This
                // blocks the calling thread, usually the UI thread, until the send finishes.
                SmtpClientAsyncResult oResult = oSmtp.BeginSendMail(oServer, oMail, null, null);
                while ((!oResult.IsCompleted))
                {
                    oResult.AsyncWaitHandle.WaitOne(50, false);
                }
                // Under the Begin/End pattern, a send failure surfaces here as an exception. The
                // code after this line then does not run, and one of the catches below applies.
                oSmtp.EndSendMail(oResult);
                oMail.ClearAttachments();
                oSmtp.Close();
            }
            catch (SmtpTerminatedException exp)
            {
                // Each catch only records text in err. The message is not shown or returned, and
                // the caller sees just false.
                err = exp.Message;
            }
            catch (SmtpServerException exp)
            {
                err = string.Format("Exception: Server Respond: {0}", exp.ErrorMessage);
            }
            catch (SocketException exp)
            {
                err = string.Format("Exception: Networking Error: {0} {1}", exp.ErrorCode, exp.Message);
            }
            catch (Win32Exception exp)
            {
                err = string.Format("Exception: System Error: {0} {1}", exp.ErrorCode, exp.Message);
            }
            catch (Exception exp)
            {
                err = string.Format("Exception: Common: {0}", exp.Message);
            }
            finally
            {
            }
            // Success depends only on whether any catch ran, because every catch sets err to a
            // non-empty string.
            if (err == "")
            {
                Success = true;
            }

            return Success;
        }

        /// <summary>
        /// Combines every invoice closed on or after FromDate, followed by every IBT dated on or
        /// after FromDate, into one report for the customer. The first invoice's report becomes the
        /// container, and the pages of each later document are appended to it. With no invoices and
        /// no IBTs, the blank new rptCustInvoice is returned without a document having been
        /// created. Exceptions reach the caller.
        /// </summary>
        public static rptCustInvoice CreateInvoiceReport(string CustNumber, DateTime FromDate, CustomerStatement.CustAgeing ThisAgeing,
            GenPrinting.ReportParameters RP, TermsCond TC)
        {
            rptCustInvoice Report = new rptCustInvoice();
            try
            {
                // Create Invoices
                List<InvoiceHeader> IHeaders;
                using (MelvinixDataContext Db = new MelvinixDataContext())
                {
                    // The list is materialised inside the using block so that it can be enumerated
                    // after the context is disposed.
                    IHeaders = Db.InvoiceHeaders.Where(I => I.CustomerNumber == CustNumber && I.ClosedDate >= FromDate).ToList();
                }
                // Count runs on across both loops without resetting. After any invoice it is above
                // 1, so the IBT loop's first-item branch applies only when there were no invoices.
                int Count = 1;
                foreach (InvoiceHeader IH in IHeaders)
                {
                    // The first invoice replaces Report outright. Each later invoice is built
                    // separately and only its rendered pages are added, so with three invoices the
                    // result is one report holding all three invoices' pages in query order.
                    if (Count == 1)
                    {
                        Report = CustomerInvoice.CreateInvoiceReport(CustNumber, IH.InvoiceNumber, ThisAgeing, RP, TC);
                        Report.CreateDocument();
                    }
                    else
                    {
                        rptCustInvoice Rep = new rptCustInvoice();
                        Rep = CustomerInvoice.CreateInvoiceReport(CustNumber, IH.InvoiceNumber, ThisAgeing, RP, TC);
                        Rep.CreateDocument();
                        // CreateDocument must run before Pages is read, otherwise there are no
                        // rendered pages to append.
                        Report.Pages.AddRange(Rep.Pages);
                    }
                    Count++;
                }

                // Create IBTs
                List<TransfersIBTHeader> TIHeaders;
                using (MelvinixDataContext Db = new MelvinixDataContext())
                {
                    TIHeaders = Db.TransfersIBTHeaders.Where(I => I.CustomerNumber == CustNumber && I.IBTDate >= FromDate).ToList();
                }
                foreach (TransfersIBTHeader TIH in TIHeaders)
                {
                    // With no invoices, the first IBT hides the empty invoice report and its
                    // header, renders it, and then appends the IBT pages. Later IBTs are appended
                    // in the same way. With at least one invoice, every IBT simply appends its
                    // pages after the invoices.
                    if (IHeaders.Count == 0)
                    {
                        if (Count == 1)
                        {
                            Report.ReportHeader.Visible = false;
                            Report.Visible = false;
                            Report.CreateDocument();
                            rptIBT R = new rptIBT();
                            R = IBT.CreateIBTReport(CustNumber, TIH.IBTNumber);
                            R.CreateDocument();
                            Report.Pages.AddRange(R.Pages);
                        }
                        else
                        {
                            rptIBT Rep = new rptIBT();
                            Rep = IBT.CreateIBTReport(CustNumber, TIH.IBTNumber);
                            Rep.CreateDocument();
                            Report.Pages.AddRange(Rep.Pages);
                        }
                    }
                    else
                    {
                        rptIBT Rep = new rptIBT();
                        Rep = IBT.CreateIBTReport(CustNumber, TIH.IBTNumber);
                        Rep.CreateDocument();
                        Report.Pages.AddRange(Rep.Pages);
                    }
                    Count++;
                }
            }
            catch (Exception)
            {
                // A bare throw keeps the original stack trace for the caller.
                throw;
            }
            return Report;
        }


        /// <summary>
        /// Builds, but does not render, one invoice report. The ageing, report parameters and terms
        /// come from the caller so that a batch can share them. It also binds the customer's report
        /// details and the vehicle extra when that feature is enabled. Unlike the print methods, it
        /// does not add colour and size to alias lines and does not apply the cash-invoice bank
        /// rule.
        /// </summary>
        public static rptCustInvoice CreateInvoiceReport(string CustNumber, string InvoiceNumber, CustomerStatement.CustAgeing ThisAgeing,
            GenPrinting.ReportParameters RP, TermsCond TC)
        {
            rptCustInvoice Report = new rptCustInvoice();
            try
            {
                string Compreg = Customers.GetCustCompregNumber(CustNumber);
                InvoiceHeader IH = new InvoiceHeader();
                List<InvoiceLine> InvoiceLines = new List<InvoiceLine>();
                // Load the invoice
                // Get the data
                IH = CustomerInvoice.GetInvoiceHeader(InvoiceNumber);
                // Get the invoice lines
                InvoiceLines = CustomerInvoice.GetInvoiceLines(InvoiceNumber);
                GenPrinting.ReportCustomer RC = new GenPrinting.ReportCustomer();
                // The customer details are bound through bsReportCustomer here. The print paths
                // above never bind that source.
                RC = GenPrinting.GetReportCustomer(CustNumber);

                if (MelvinixDataLib.Parameters.EnableInvoiceExtra())
                {
                    switch (MelvinixDataLib.Parameters.GetInvoiceExtraTypeString())
                    {
                        case "Vehicle Info":
                            using (MelvinixDataLib.MelvinixDataContext Db = new MelvinixDataLib.MelvinixDataContext())
                            {
                                Report.bsExtra.DataSource = Db.InvoiceExtras
                                    .Where(x => x.InvoiceNumber == InvoiceNumber).FirstOrDefault();
                            }
                            Report.pnlExtraVehicle.Visible = true;
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    Report.pnlExtraVehicle.Visible = false;
                }

                Report.pnlAgeing.Visible = !MelvinixDataLib.Parameters.DisableAgeingOnInvoicePrint();
                // Whatever ageing object the caller passes is shown, including one for a cash
                // customer.
                Report.bsAgeing.DataSource = ThisAgeing;
                Report.bsHeader.DataSource = IH;
                Report.bsLines.DataSource = InvoiceLines;
                Report.bsTerms.DataSource = TC;

                Report.Parameters[0].Value = Compreg;
                Report.bsReportCustomer.DataSource = RC;
                Report.bsReportParameters.DataSource = RP;
            }
            catch (Exception)
            {
            }
            // The empty catch means a failure returns the report with only the sources bound
            // before the failing step. The caller gets no indication of this.
            return Report;
        }

        /// <summary>
        /// Returns an invoice layout bound to an empty header and empty lines, with the ageing,
        /// parameters and terms filled in for the given customer. Any exception is swallowed, and
        /// the report is returned as far as it was filled.
        /// </summary>
        public static rptCustInvoice CreateBlankInvoiceReport(string CustNumber)
        {
            rptCustInvoice Report = new rptCustInvoice();
            try
            {
                string Compreg = Customers.GetCustCompregNumber(CustNumber);
                InvoiceHeader IH = new InvoiceHeader();
                List<InvoiceLine> InvoiceLines = new List<InvoiceLine>();
                CustomerStatement.CustAgeing ThisAgeing = new CustomerStatement.CustAgeing();
                // Ageing is looked up for any customer number, including the cash account,
                // although the ageing panel is hidden below.
                ThisAgeing = CustomerStatement.GetCustAgeing(CustNumber, false, false, DateTime.Now, DateTime.Now);
                GenPrinting.ReportParameters RP = new GenPrinting.ReportParameters();
                // The header is a new, unsaved object, so the address choice rests on the default
                // UseAddr2 of a freshly constructed header.
                RP = GenPrinting.GetReportParameters((bool)IH.UseAddr2);
                TermsCond TC = new TermsCond();
                TC = GenPrinting.GetTandC("INVOICE");


                Report.pnlExtraVehicle.Visible = false;
                // Both the extra panel and the ageing panel are hidden regardless of settings.
                Report.pnlAgeing.Visible = false;
                Report.bsAgeing.DataSource = ThisAgeing;
                Report.bsHeader.DataSource = IH;
                Report.bsLines.DataSource = InvoiceLines;
                Report.bsTerms.DataSource = TC;

                Report.Parameters[0].Value = Compreg;
                Report.bsReportParameters.DataSource = RP;

            }
            catch (Exception)
            {
            }
            return Report;
        }

        /// <summary>
        /// Sets Printed = 1 on the matching header. The {0} placeholder is passed as a query
        /// parameter. An unknown number updates no rows and raises no error, and a repeated call
        /// leaves the flag set.
        /// </summary>
        public static void UpdateInvoicePrinted(string InvoiceNumber)
        {
            using (MelvinixDataContext Db = new MelvinixDataContext())
            {
                Db.ExecuteCommand("UPDATE InvoiceHeader SET Printed = 1" +
                " WHERE InvoiceNumber = {0}", InvoiceNumber);
            }
        }

        /// <summary>
        /// Prints the payment request straight to the user's receipt printer, not the A4 printer,
        /// with no preview option. Only the invoice header is bound. An offline printer or any
        /// exception shows a message, and nothing is recorded in the database.
        /// </summary>
        public static void PrintInvoicePaymentRequest(string InvoiceNumber)
        {
            try
            {
                InvoiceHeader IH = new InvoiceHeader();
                IH = CustomerInvoice.GetInvoiceHeader(InvoiceNumber);
                rptInvoicePaymentRequest rptInvoicePaymentRequest = new rptInvoicePaymentRequest();
                rptInvoicePaymentRequest.bsHeader.DataSource = IH;
                // As elsewhere, only a status whose text is exactly "Online" counts as available.
                if (melvinix.PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserRecieptPrinter(melvinix.PubClass.PUserName)).ToString() == "Online")
                {
                    rptInvoicePaymentRequest.Print(UserInfo.GetUserRecieptPrinter(melvinix.PubClass.PUserName));
                    rptInvoicePaymentRequest.Dispose();
                }
                else
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Builds the delivery note and then prints it on the A4 printer or previews it. Building
        /// it can already assign and save a delivery-note number, so even a preview or an offline
        /// printer leaves that number recorded on the invoice.
        /// </summary>
        public static void PrintDeliveryNote(string InvoiceNumber, bool Preview)
        {
            try
            {
                rptDeliveryNote R = new rptDeliveryNote();
                // The report created on the previous line is replaced by the one
                // CreateDeliveryNoteReport returns.
                R = CreateDeliveryNoteReport(InvoiceNumber);

                if (Preview == false)
                {
                    if (melvinix.PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName)).ToString() == "Online")
                    {
                        R.Print(UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName));
                        R.Dispose();
                    }
                    else
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else if (Preview == true)
                {
                    DevExpress.XtraReports.UI.ReportPrintTool tool = new DevExpress.XtraReports.UI.ReportPrintTool(R);
                    tool.ShowPreviewDialog();
                    tool.Dispose();
                }
            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns a delivery-note report for the invoice. The first time an invoice's note is
        /// produced, it allocates a new DN number for the user's default branch, stores it on the
        /// header and re-reads the header so that the new reference shows. Any exception is
        /// swallowed, and the report is returned with whatever was bound.
        /// </summary>
        public static rptDeliveryNote CreateDeliveryNoteReport(string InvoiceNumber)
        {
            rptDeliveryNote R = new rptDeliveryNote();
            try
            {
                InvoiceHeader IH = new InvoiceHeader();
                List<InvoiceLine> InvoiceLines = new List<InvoiceLine>();
                // Load the invoice
                // Get the data
                IH = CustomerInvoice.GetInvoiceHeader(InvoiceNumber);
                // Only a header whose DNPrinted is false gets a new number. Later calls reuse the
                // Reference saved the first time.
                if (IH.DNPrinted == false)
                {
                    string BranchCode = MelvinixCore.Classes.LookupLists.GetUserDefaultBranchCode();
                    int myNumber = -2;
                    // The initial myNumber is overwritten through ref by the sequencing call. That
                    // value is handed back to NumberUsed below.
                    string NewRefNo = clsNumberSequencing.CreateNewNumber(clsNumberSequencing.NumberPrefix.DN, BranchCode, ref myNumber);
                    // The number is saved on the invoice before it is recorded as used. A failure
                    // between the two steps lands in the empty catch and leaves the sequence
                    // without that record.
                    UpdateDNPrinted(InvoiceNumber, NewRefNo);
                    clsNumberSequencing.NumberUsed(clsNumberSequencing.NumberPrefix.DN, myNumber, NewRefNo, BranchCode);
                    // The header is read again because UpdateDNPrinted changed the row through
                    // SQL. The header already in memory still holds the old Reference and
                    // DNPrinted.
                    IH = CustomerInvoice.GetInvoiceHeader(InvoiceNumber);
                }
                // Get the invoice lines
                InvoiceLines = CustomerInvoice.GetInvoiceLines(InvoiceNumber);

                foreach (InvoiceLine IL in InvoiceLines)
                {
                    if (IL.IsAlias)
                    {
                        IL.Description = IL.Description + " - " + IL.Colour + " - " + IL.Size;
                    }
                }

                GenPrinting.ReportParameters RP = new GenPrinting.ReportParameters();
                RP = GenPrinting.GetReportParameters((bool)IH.UseAddr2);
                R.bsHeader.DataSource = IH;
                R.bsLines.DataSource = InvoiceLines;
                R.bsReportParameters.DataSource = RP;
            }
            catch (Exception)
            {
            }
            return R;
        }

        /// <summary>
        /// Writes the delivery-note number into Reference, sets DNPrinted = 1 and stamps
        /// DeliveryDate with the database server's clock.
        /// </summary>
        public static void UpdateDNPrinted(string InvoiceNumber, string DNNumber)
        {
            using (MelvinixDataContext Db = new MelvinixDataContext())
            {
                // The two placeholders are passed as parameters in the order DNNumber,
                // InvoiceNumber. An unknown invoice number updates no rows.
                Db.ExecuteCommand("UPDATE InvoiceHeader SET DNPrinted = 1, Reference = {0} , DeliveryDate = GETDATE()" +
                " WHERE InvoiceNumber = {1}", DNNumber, InvoiceNumber);
            }
        }
    }
}
