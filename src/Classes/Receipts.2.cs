/*
 * Prints the receipt types used at the point of sale: retail and account sales slips, customer
 * payments, lay-by and loan payments, and loyalty point balances. Each method gathers its data,
 * mostly through GenPrinting and the invoice and statement helpers, and binds it to a report's
 * binding sources. It then fills the report's positional parameters and sends it to the current
 * user's receipt printer. A printer whose status is not "Online" gets a message box and is not
 * printed to. Any exception inside a method is caught and shown in an error box, so callers never
 * see an exception and get no success or failure result.
 */
using DevExpress.XtraReports.UI;
using melvinix;
using MelvinixCore;
using MelvinixDataLib;
using System;
using System.Collections.Generic;

namespace SolriTec.Classes
{
    /// <summary>
    /// Every method here looks up the receipt printer from PubClass.PUserName, so a user must be
    /// set before printing.
    /// </summary>
    public static class Receipts
    {
        /// <summary>
        /// Prints a saved invoice as a retail slip. Every failure is shown in an error box.
        /// </summary>
        public static void PrintReceipt(string InvoiceNumber,double AmoutTendered, double Change, bool FromPayment)
        {
            #region Retail Receipt

            try
            {
                InvoiceHeader oInvoice = new InvoiceHeader();
                List<InvoiceLine> oLines = new List<InvoiceLine>();

                // The header is read again by invoice number, so the invoice must already be
                // saved.
                oInvoice = CustomerInvoice.GetInvoiceHeader(InvoiceNumber);
                // This only changes the in-memory header bound to the report; this method does not
                // save the change.
                if (FromPayment)
                {
                    //Close Invoice TransactionClosed
                    oInvoice.TransactionClosed = true;
                }
                // Lines are read from storage too, unlike PrintReceiptUnSaved, which takes them
                // from the caller.
                oLines = CustomerInvoice.GetInvoiceLines(InvoiceNumber);

                GenPrinting.ReportParameters oRP = new GenPrinting.ReportParameters();
                // false selects the base set of company details, not the second set.
                oRP = GenPrinting.GetReportParameters(false);

                TermsCond oTnC = new TermsCond();
                // Terms are looked up under the document name "RECEIPT"; if no row matches, the
                // terms source is bound to null.
                oTnC = GenPrinting.GetTandC("RECEIPT");

                Reports.rptReceipt rptReceipt = new Reports.rptReceipt();

                // Each binding source is a named source on rptReceipt, and the layout reads its
                // fields from these.
                rptReceipt.bsHeader.DataSource = oInvoice;
                rptReceipt.bsLines.DataSource = oLines;
                rptReceipt.bsReportParameters.DataSource = oRP;
                rptReceipt.bsTerms.DataSource = oTnC;


                // Parameters are addressed by position, so index 0 must be the tendered amount and
                // index 1 the change in the report's parameter list.
                rptReceipt.Parameters[0].Value = AmoutTendered;
                rptReceipt.Parameters[1].Value = Change;

                

                // The printer name is looked up once for the status check and again for printing.
                // Only the exact status text "Online" allows printing.
                if (PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserRecieptPrinter(PubClass.PUserName)).ToString() == "Online")
                {
                    rptReceipt.Print(UserInfo.GetUserRecieptPrinter(PubClass.PUserName));
                    rptReceipt.Dispose();
                }
                else
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    // Returning here skips the UpdateInvoicePrinted call below, so an invoice is
                    // marked printed only after Print has been called.
                    return;
                }

                //Mark Invoice As printed
                CustomerInvoice.UpdateInvoicePrinted(InvoiceNumber);
            }
            catch (Exception ex)
            {

                // The same box handles lookup, binding and printing failures. If an exception
                // happens before UpdateInvoicePrinted, the invoice is not marked printed.
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
           

            #endregion
        }

        /// <summary>
        /// Prints a receipt with lines given by the caller instead of lines read from storage. The
        /// header is still read by invoice number. This method never calls UpdateInvoicePrinted.
        /// </summary>
        public static void PrintReceiptUnSaved(string InvoiceNumber, double AmoutTendered, double Change, List<InvoiceLine> ILines,bool FromPayment)
        {
            #region Retail Receipt

            try
            {
                InvoiceHeader oInvoice = new InvoiceHeader();
                List<InvoiceLine> oLines = new List<InvoiceLine>();

                oInvoice = CustomerInvoice.GetInvoiceHeader(InvoiceNumber);
                if (FromPayment)
                {
                    //Close Invoice TransactionClosed
                    oInvoice.TransactionClosed = true;
                }
                // The caller's list is bound directly as the report's line source.
                oLines = ILines;

                GenPrinting.ReportParameters oRP = new GenPrinting.ReportParameters();
                oRP = GenPrinting.GetReportParameters(false);

                TermsCond oTnC = new TermsCond();
                oTnC = GenPrinting.GetTandC("RECEIPT");

                Reports.rptReceipt rptReceipt = new Reports.rptReceipt();

                rptReceipt.bsHeader.DataSource = oInvoice;
                rptReceipt.bsLines.DataSource = oLines;
                rptReceipt.bsReportParameters.DataSource = oRP;
                rptReceipt.bsTerms.DataSource = oTnC;


                rptReceipt.Parameters[0].Value = AmoutTendered;
                rptReceipt.Parameters[1].Value = Change;


                if (PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserRecieptPrinter(PubClass.PUserName)).ToString() == "Online")
                {
                    rptReceipt.Print(UserInfo.GetUserRecieptPrinter(PubClass.PUserName));
                    rptReceipt.Dispose();
                }
                else
                {
                    // No return is needed here, as nothing follows the printer check in this
                    // method.
                    DevExpress.XtraEditors.XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                }
            }
            catch (Exception ex)
            {

                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }

            #endregion
        }

        /// <summary>
        /// Prints a customer payment slip, showing the customer, the amount paid, the receipt
        /// number and the statement balance at print time. No invoice is involved.
        /// </summary>
        public static void PrintPayment(string CustomerNumber, string ReceiptNumber, double AmoutTendered)
        {
            #region Print Payment

            try
            {
                GenPrinting.ReportCustomer rptCust = new GenPrinting.ReportCustomer();
                rptCust = GenPrinting.GetReportCustomer(CustomerNumber);

                // The balance is read when the slip is printed, so it reflects whatever payment
                // posting has already happened.
                double CurrentBalance = CustomerStatement.GetCurrentBalance(CustomerNumber);


                GenPrinting.ReportParameters oRP = new GenPrinting.ReportParameters();
                oRP = GenPrinting.GetReportParameters(false);

                TermsCond oTnC = new TermsCond();
                oTnC = GenPrinting.GetTandC("RECEIPT");

                Reports.rptReceiptCustPayment rptCustPayment = new Reports.rptReceiptCustPayment();

                rptCustPayment.bsCustomer.DataSource = rptCust;
                rptCustPayment.bsReportParameters.DataSource = oRP;
                rptCustPayment.bsTerms.DataSource = oTnC;

                // Index 0 is the amount, index 1 the receipt number and index 2 the current
                // balance, matching the order of rptReceiptCustPayment's parameters.
                rptCustPayment.Parameters[0].Value = AmoutTendered;
                rptCustPayment.Parameters[1].Value = ReceiptNumber;
                rptCustPayment.Parameters[2].Value = CurrentBalance;


                // Printing follows the same status check as the other receipts here: only "Online"
                // prints.
                if (PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserRecieptPrinter(PubClass.PUserName)).ToString() == "Online")
                {
                    rptCustPayment.Print(UserInfo.GetUserRecieptPrinter(PubClass.PUserName));
                    rptCustPayment.Dispose();
                }
                else
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                }
            }
            catch (Exception ex)
            {

                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            #endregion
        }

        /// <summary>
        /// Account-sale receipt, like PrintReceipt but with the customer's current balance and
        /// without the FromPayment close. It uses the rptReceiptAccount layout and marks the
        /// invoice printed after printing.
        /// </summary>
        public static void PrintAccountReceipt(string InvoiceNumber, string CustomerNumber, double AmoutTendered, double Change)
        {

            #region Retail Receipt

            try
            {
                InvoiceHeader oInvoice = new InvoiceHeader();
                List<InvoiceLine> oLines = new List<InvoiceLine>();

                // The invoice header and lines must already be saved, as both are read by invoice
                // number.
                oInvoice = CustomerInvoice.GetInvoiceHeader(InvoiceNumber);

                oLines = CustomerInvoice.GetInvoiceLines(InvoiceNumber);

                //Lets get statement balance
                double CurrentBalance = CustomerStatement.GetCurrentBalance(CustomerNumber);

                GenPrinting.ReportParameters oRP = new GenPrinting.ReportParameters();
                oRP = GenPrinting.GetReportParameters(false);

                TermsCond oTnC = new TermsCond();
                oTnC = GenPrinting.GetTandC("RECEIPT");

                Reports.rptReceiptAccount rptReceipt = new Reports.rptReceiptAccount();

                rptReceipt.bsHeader.DataSource = oInvoice;
                rptReceipt.bsLines.DataSource = oLines;
                rptReceipt.bsReportParameters.DataSource = oRP;
                rptReceipt.bsTerms.DataSource = oTnC;


                // Index 2 carries the statement balance, in addition to the tendered amount and
                // change that PrintReceipt also passes.
                rptReceipt.Parameters[0].Value = AmoutTendered;
                rptReceipt.Parameters[1].Value = Change;
                rptReceipt.Parameters[2].Value = CurrentBalance;
                

                if (PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserRecieptPrinter(PubClass.PUserName)).ToString() == "Online")
                {
                    rptReceipt.Print(UserInfo.GetUserRecieptPrinter(PubClass.PUserName));
                    rptReceipt.Dispose();
                }
                else
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    // Returning skips UpdateInvoicePrinted, so an offline printer leaves the
                    // invoice unmarked.
                    return;
                }

                //Mark Invoice As printed
                CustomerInvoice.UpdateInvoicePrinted(InvoiceNumber);
            }
            catch (Exception ex)
            {

                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }

            #endregion
        }


        /// <summary>
        /// Prints a loan payment receipt from values the caller supplies; only the company and
        /// customer details come from the database. IsReprint changes only the title text.
        /// </summary>
        public static void PrintPeerFinPaymentReceipt(string CustomerNumber, int LoanApplicationID,
            double AmoutTendered, double Change, string PaymentMethod, string ReceiptNumber, DateTime PaymentDate,bool IsReprint)
        {
            try { 
                GenPrinting.ReportParameters oRP = new GenPrinting.ReportParameters();
                oRP = GenPrinting.GetReportParameters(false);

                GenPrinting.ReportCustomer rptCust = new GenPrinting.ReportCustomer();
                rptCust = GenPrinting.GetReportCustomer(CustomerNumber);

                SolriTec.Reports.rptReceiptPeerFin rptPeerFin = new Reports.rptReceiptPeerFin();

                rptPeerFin.bsReportParameters.DataSource = oRP;
                rptPeerFin.bsCustomer.DataSource = rptCust;

                // Reprints get "- Copy" added to the title, so the two can be told apart on paper.
                rptPeerFin.lblInvoiceType.Text = IsReprint ? "PeerFin Payment Receipt - Copy" : "PeerFin Payment Receipt";


                //Parameters
                rptPeerFin.Parameters[0].Value = AmoutTendered;
                // Indexes 0 to 5 are tendered amount, change, receipt number, loan application ID,
                // payment method and payment date, in the order of rptReceiptPeerFin's parameters.
                rptPeerFin.Parameters[1].Value = Change;  
                rptPeerFin.Parameters[2].Value = ReceiptNumber;
                // The loan ID is passed as text, so the parameter at index 3 holds a string, not
                // an int.
                rptPeerFin.Parameters[3].Value = LoanApplicationID.ToString();
                rptPeerFin.Parameters[4].Value = PaymentMethod;
                rptPeerFin.Parameters[5].Value = PaymentDate;
              

                if (PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserRecieptPrinter(PubClass.PUserName)).ToString() == "Online")
                {
                    rptPeerFin.Print(UserInfo.GetUserRecieptPrinter(PubClass.PUserName));
                    rptPeerFin.Dispose();
                }
                else
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                }
            }
            catch (Exception ex)
            {

                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Lay-by payment receipt, with the same structure as the loan receipt above, but it takes
        /// an agreement number instead of a loan ID and uses the rptReceiptLayBy layout.
        /// </summary>
        public static void PrintLayByPaymentReceipt(string CustomerNumber, string AgreementNumber,
            double AmoutTendered, double Change, string PaymentMethod, string ReceiptNumber, DateTime PaymentDate,bool IsReprint)
        {
            try
            {
                GenPrinting.ReportParameters oRP = new GenPrinting.ReportParameters();
                oRP = GenPrinting.GetReportParameters(false);

                GenPrinting.ReportCustomer rptCust = new GenPrinting.ReportCustomer();
                rptCust = GenPrinting.GetReportCustomer(CustomerNumber);

                SolriTec.Reports.rptReceiptLayBy rptLayBy = new Reports.rptReceiptLayBy();

                rptLayBy.bsReportParameters.DataSource = oRP;
                rptLayBy.bsCustomer.DataSource = rptCust;

                // As with the loan receipt, IsReprint only adds "- Copy" to the title label.
                rptLayBy.lblInvoiceType.Text = IsReprint ? "LayBy Payment Receipt - Copy" : "LayBy Payment Receipt";

                //Parameters
                rptLayBy.Parameters[0].Value = AmoutTendered;
                rptLayBy.Parameters[1].Value = Change;
                rptLayBy.Parameters[2].Value = ReceiptNumber;
                // The agreement number goes at index 3, in the slot where the loan receipt puts
                // its application ID.
                rptLayBy.Parameters[3].Value = AgreementNumber;
                rptLayBy.Parameters[4].Value = PaymentMethod;
                rptLayBy.Parameters[5].Value = PaymentDate;


                if (PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserRecieptPrinter(PubClass.PUserName)).ToString() == "Online")
                {
                    rptLayBy.Print(UserInfo.GetUserRecieptPrinter(PubClass.PUserName));
                    rptLayBy.Dispose();
                }
                else
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                }
            }
            catch (Exception ex)
            {

                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Prints a loyalty balance slip from BalanceData the caller already has. No customer or
        /// terms lookup takes place; only company details are read from the database.
        /// </summary>
        public static void PrintLoyaltyPointReceipt(MelvinixMyBonus.LoadTransactionsService.BalanceData BD, string CardNumber)
        {
            try
            {
                GenPrinting.ReportParameters oRP = new GenPrinting.ReportParameters();
                oRP = GenPrinting.GetReportParameters(false);

                SolriTec.Reports.rptReceiptMyBonus rptMyBonus = new Reports.rptReceiptMyBonus();

                rptMyBonus.bsReportParameters.DataSource = oRP;
                // The caller's BalanceData object is bound as it is; the layout reads its fields
                // directly.
                rptMyBonus.bsBalanceData.DataSource = BD;

                // The card number is the only parameter, at index 0.
                rptMyBonus.Parameters[0].Value = CardNumber;

                // The same "Online" check applies, so an offline printer shows the message and
                // nothing is printed.
                if (PrinterStatusHelper.CheckPrinterStatus(UserInfo.GetUserRecieptPrinter(PubClass.PUserName)).ToString() == "Online")
                {
                    rptMyBonus.Print(UserInfo.GetUserRecieptPrinter(PubClass.PUserName));
                    rptMyBonus.Dispose();
                }
                else
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                }
            }
            catch (Exception ex)
            {

                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
    }
}
