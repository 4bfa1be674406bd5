/*
 * Prints the different receipt types on the current user's receipt printer. Each method first
 * gathers its data: invoice header and lines from CustomerInvoice, company details from
 * GenPrinting.GetReportParameters(false) (the main address set), customer details, current balance
 * and the "RECEIPT" terms. It binds these to the report's binding sources and fills the report
 * parameters by position. It then checks the status of the printer set for
 * melvinix.PubClass.PUserName and prints only when that status text is "Online"; otherwise it shows
 * an error box. Every method catches any exception and shows its message, so a failure at any step
 * ends the call with an error box.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MelvinixDataLib;
using DevExpress.XtraReports.UI;
using SolriTec.Reports;
using melvinix;

namespace SolriTec.Classes
{
    public static class Receipts
    {
        /// <summary>
        /// Prints a till receipt for a stored invoice, loading both header and lines by
        /// InvoiceNumber, and then marks the invoice as printed.
        /// </summary>
        public static void PrintReceipt(string InvoiceNumber, double AmoutTendered, double Change,bool FromPayment)
        {
            try
            {
                InvoiceHeader ih = new InvoiceHeader();
                List<InvoiceLine> il = new List<InvoiceLine>();
                ih = CustomerInvoice.GetInvoiceHeader(InvoiceNumber);
                //If this is a payment
                if(FromPayment)
                {
                    // The flag is set on the loaded header before it is bound, so when FromPayment
                    // is true the report reads the transaction as closed.
                    ih.TransactionClosed = true;
                }
                il = CustomerInvoice.GetInvoiceLines(InvoiceNumber);
                GenPrinting.ReportParameters rp = new GenPrinting.ReportParameters();
                rp = GenPrinting.GetReportParameters(false);
                TermsCond TandC = new TermsCond();
                TandC = GenPrinting.GetTandC("RECEIPT");
                SolriTec.Reports.rptReceipt report = new SolriTec.Reports.rptReceipt();

                report.bsHeader.DataSource = ih;
                report.bsLines.DataSource = il;
                report.bsReportParameters.DataSource = rp;
                report.bsTerms.DataSource = TandC;
                // Parameters are set by index, so the order must match the parameters defined in
                // rptReceipt: 0 is the amount tendered and 1 is the change.
                report.Parameters[0].Value = AmoutTendered;
                report.Parameters[1].Value = Change;

                //Check printer status, if not ready, message box, if ready, print.
                if (melvinix.PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserRecieptPrinter(melvinix.PubClass.PUserName)).ToString() == "Online")
                {
                    // Printing happens only in this branch. Any status text other than "Online"
                    // leads to the message box, and nothing is sent to the printer.
                    report.Print(UserInfo.GetUserRecieptPrinter(melvinix.PubClass.PUserName));
                    report.Dispose();
                }
                else
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Runs only after the report was sent to the printer; the offline branch and an
                // exception in an earlier step skip it.
                CustomerInvoice.UpdateInvoicePrinted(InvoiceNumber);
            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Works like PrintReceipt but prints the lines passed in ILines instead of reading them
        /// from the database; the header is still loaded by InvoiceNumber. This method never marks
        /// the invoice as printed.
        /// </summary>
        public static void PrintReceiptUnSaved(string InvoiceNumber, double AmoutTendered, double Change, List<InvoiceLine> ILines, bool FromPayment)
        {
            try
            {
                InvoiceHeader ih = new InvoiceHeader();
                List<InvoiceLine> il = new List<InvoiceLine>();
                ih = CustomerInvoice.GetInvoiceHeader(InvoiceNumber);
                //If this is a payment
                if (FromPayment)
                {
                    ih.TransactionClosed = true;
                }
                // The caller's list is bound as is, so it must already hold exactly the lines the
                // receipt should show.
                il = ILines;
                GenPrinting.ReportParameters rp = new GenPrinting.ReportParameters();
                rp = GenPrinting.GetReportParameters(false);

                TermsCond TandC = new TermsCond();
                TandC = GenPrinting.GetTandC("RECEIPT");

                SolriTec.Reports.rptReceipt report = new SolriTec.Reports.rptReceipt();
                
                report.bsHeader.DataSource = ih;
                report.bsLines.DataSource = il;
                report.bsReportParameters.DataSource = rp;
                report.bsTerms.DataSource = TandC;
                report.Parameters[0].Value = AmoutTendered;
                report.Parameters[1].Value = Change;
                if (melvinix.PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserRecieptPrinter(melvinix.PubClass.PUserName)).ToString() == "Online")
                {
                    report.Print(UserInfo.GetUserRecieptPrinter(melvinix.PubClass.PUserName));
                    report.Dispose();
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
        /// Prints a payment receipt that has no invoice behind it. It binds the customer record,
        /// company details and terms, and passes the amount, the receipt number and the current
        /// balance as parameters 0, 1 and 2.
        /// </summary>
        public static void PrintPayment(string CustomerNumber, string ReceiptNumber, double AmoutTendered)
        {
            try
            {
                GenPrinting.ReportCustomer rc = new GenPrinting.ReportCustomer();
                rc = GenPrinting.GetReportCustomer(CustomerNumber);

                // The balance is read from CustomerStatement when this method runs, so it reflects
                // whatever has been posted by then.
                double dfCurrBalance = CustomerStatement.GetCurrentBalance(CustomerNumber);
                
                GenPrinting.ReportParameters rp = new GenPrinting.ReportParameters();
                rp = GenPrinting.GetReportParameters(false);

                TermsCond TandC = new TermsCond();
                TandC = GenPrinting.GetTandC("RECEIPT");

                SolriTec.Reports.rptReceiptCustPayment report = new SolriTec.Reports.rptReceiptCustPayment();
                report.bsCustomer.DataSource = rc;
                report.bsReportParameters.DataSource = rp;
                report.bsTerms.DataSource = TandC;
                report.Parameters[0].Value = AmoutTendered;
                report.Parameters[1].Value = ReceiptNumber;
                report.Parameters[2].Value = dfCurrBalance;
                if (melvinix.PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserRecieptPrinter(melvinix.PubClass.PUserName)).ToString() == "Online")
                {
                    report.Print(UserInfo.GetUserRecieptPrinter(melvinix.PubClass.PUserName));
                    report.Dispose();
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
        /// Prints an account receipt for an invoice. It adds the customer's current balance as
        /// parameter 2 after the amount tendered and the change, then marks the invoice as printed
        /// in the same way as PrintReceipt.
        /// </summary>
        public static void PrintAccountReceipt(string InvoiceNumber, string CustomerNumber, double AmoutTendered, double Change)
        {
            try
            {
                InvoiceHeader ih = new InvoiceHeader();
                List<InvoiceLine> il = new List<InvoiceLine>();
                ih = CustomerInvoice.GetInvoiceHeader(InvoiceNumber);
                il = CustomerInvoice.GetInvoiceLines(InvoiceNumber);
                //Get the Current Customer Balance
                double dfCurrBalance = CustomerStatement.GetCurrentBalance(CustomerNumber);
                //Report Header
                GenPrinting.ReportParameters rp = new GenPrinting.ReportParameters();
                rp = GenPrinting.GetReportParameters(false);

                TermsCond TandC = new TermsCond();
                TandC = GenPrinting.GetTandC("RECEIPT");

                //Print Account Receipt
                SolriTec.Reports.rptReceiptAccount report = new SolriTec.Reports.rptReceiptAccount();
                report.bsHeader.DataSource = ih;
                report.bsLines.DataSource = il;
                report.bsReportParameters.DataSource = rp;
                report.bsTerms.DataSource = TandC;
                report.Parameters[0].Value = AmoutTendered;
                report.Parameters[1].Value = Change;
                report.Parameters[2].Value = dfCurrBalance;
                if (melvinix.PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserRecieptPrinter(melvinix.PubClass.PUserName)).ToString() == "Online")
                {
                    report.Print(UserInfo.GetUserRecieptPrinter(melvinix.PubClass.PUserName));
                    report.Dispose();
                }
                else
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                CustomerInvoice.UpdateInvoicePrinted(InvoiceNumber);
            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Prints a loan repayment receipt from company and customer details only; no terms are
        /// bound. All payment data comes in through six positional parameters.
        /// </summary>
        public static void PrintPeerFinPaymentReceipt(string CustomerNumber, int LoanApplicationID, double AmoutTendered, double Change, string PaymentMethod, string ReceiptNumber, DateTime PaymentDate,bool IsReprint)
        {
            try
            {

                //Report Header - Company Details
                GenPrinting.ReportParameters rp = new GenPrinting.ReportParameters();
                rp = GenPrinting.GetReportParameters(false);

                //Customer Details
                GenPrinting.ReportCustomer rc = new GenPrinting.ReportCustomer();
                rc = GenPrinting.GetReportCustomer(CustomerNumber);


                SolriTec.Reports.rptReceiptPeerFin report = new SolriTec.Reports.rptReceiptPeerFin();
                report.bsReportParameters.DataSource = rp;
                report.bsCustomer.DataSource = rc;
                // A reprint gets " - Copy" appended to the title label so it can be told apart
                // from the first print.
                report.lblInvoiceType.Text = IsReprint == true ? "PeerFin Payment Receipt - Copy" : "PeerFin Payment Receipt";
                report.Parameters[0].Value = AmoutTendered;
                report.Parameters[1].Value = Change;
                report.Parameters[2].Value = ReceiptNumber;
                // The loan application id is passed as a string at index 3, and PaymentDate goes
                // in as a DateTime at index 5.
                report.Parameters[3].Value = LoanApplicationID.ToString();
                report.Parameters[4].Value = PaymentMethod;
                report.Parameters[5].Value = PaymentDate;

                if (melvinix.PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserRecieptPrinter(melvinix.PubClass.PUserName)).ToString() == "Online")
                {
                    report.Print(UserInfo.GetUserRecieptPrinter(melvinix.PubClass.PUserName));
                    report.Dispose();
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
        /// Lay-by counterpart of PrintPeerFinPaymentReceipt. It uses the same data, parameter order
        /// and reprint caption rule, with the agreement number at index 3 in place of the loan
        /// application id.
        /// </summary>
        public static void PrintLayByPaymentReceipt(string CustomerNumber, string AgreementNumber, double AmoutTendered, double Change, string PaymentMethod, string ReceiptNumber, DateTime PaymentDate, bool IsReprint)
        {
            try
            {
                GenPrinting.ReportParameters rp = new GenPrinting.ReportParameters();
                rp = GenPrinting.GetReportParameters(false);

                //Customer Details
                GenPrinting.ReportCustomer rc = new GenPrinting.ReportCustomer();
                rc = GenPrinting.GetReportCustomer(CustomerNumber);

                SolriTec.Reports.rptReceiptLayBy report = new SolriTec.Reports.rptReceiptLayBy();
                report.bsReportParameters.DataSource = rp;
                report.bsCustomer.DataSource = rc;
                report.lblInvoiceType.Text = IsReprint == true ? "LayBy Payment Receipt - Copy" : "LayBy Payment Receipt";
                report.Parameters[0].Value = AmoutTendered;
                report.Parameters[1].Value = Change;
                report.Parameters[2].Value = ReceiptNumber;
                report.Parameters[3].Value = AgreementNumber;
                report.Parameters[4].Value = PaymentMethod;
                report.Parameters[5].Value = PaymentDate;

                if (melvinix.PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserRecieptPrinter(melvinix.PubClass.PUserName)).ToString() == "Online")
                {
                    report.Print(UserInfo.GetUserRecieptPrinter(melvinix.PubClass.PUserName));
                    report.Dispose();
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
        /// Prints the loyalty balance data exactly as it is passed in. A null BD is bound without
        /// any check.
        /// </summary>
        public static void PrintLoyaltyPointReceipt(MelvinixMyBonus.LoadTransactionsService.BalanceData BD, string CardNumber)
        {
            try
            {
                GenPrinting.ReportParameters oRP = new GenPrinting.ReportParameters();
                oRP = GenPrinting.GetReportParameters(false);

                SolriTec.Reports.rptReceiptMyBonus report = new Reports.rptReceiptMyBonus();

                report.bsReportParameters.DataSource = oRP;
                report.bsBalanceData.DataSource = BD;

                report.Parameters[0].Value = CardNumber;

                if (PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserRecieptPrinter(PubClass.PUserName)).ToString() == "Online")
                {
                    report.Print(UserInfo.GetUserRecieptPrinter(PubClass.PUserName));
                    report.Dispose();
                }
                else
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                }
            }
            catch (Exception ex)
            {

                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
