/*
 * Exercises the Receipts slip printers. Most tests run one job through Print and check fields in
 * the printed text, and for invoice receipts whether the header's Printed flag changes. Balances
 * come from the Journal rows seeded in the constructor. The last test covers a missing receipt
 * printer for the invoice-based receipts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelvinixDataLib;
using SolriTec.Classes;
using Xunit;

namespace SolriTec.Tests
{
    public class ReceiptTests
    {
        readonly TestDatabase Db = new TestDatabase();

        public ReceiptTests()
        {
            Db.Execute("INSERT INTO TermsCond (DocName, TermsConditions) VALUES ('RECEIPT', 'Keep this slip')");
            Db.Execute("INSERT INTO Customer (CustomerNumber, CustomerName) VALUES ('C001', 'Bob')");
            // This 150 and the -50 dated today net to 100, the Balance that the payment and
            // account receipts show.
            Db.Execute("INSERT INTO Journal (Client, JournalDate, Amount) VALUES ('C001', @p0, 150)", DateTime.Now.AddDays(-40));
            Db.Execute("INSERT INTO Journal (Client, JournalDate, Amount) VALUES ('C001', @p0, -50)", DateTime.Now);
            Db.Execute("INSERT INTO InvoiceHeader (InvoiceNumber, CustomerNumber, UseAddr2) VALUES ('INV1', 'C001', 0)");
            Db.Execute("INSERT INTO InvoiceLine (InvoiceNumber, Description, Quantity, Total) VALUES ('INV1', 'Shirt', 2, 20)");
        }

        /// <summary>
        /// Fails if any box appears, then returns the output that appeared after the Before
        /// snapshot.
        /// </summary>
        static string Print(Action Job)
        {
            string[] Before = Windows.Printed();
            Assert.Empty(Windows.CloseModals(Job));
            return Windows.WaitForPrinted(Before);
        }

        [Fact]
        public void ReceiptPrintsTenderedAndChangeAndMarksTheInvoicePrinted()
        {
            // The final true shows as TransactionClosed: True on the slip only; the header's
            // TransactionClosed column stays false.
            string Printed = Print(() => Receipts.PrintReceipt("INV1", 50, 30, true));

            Assert.Contains("AmountTendered: 50", Printed);
            Assert.Contains("Change: 30", Printed);
            Assert.Contains("TransactionClosed: True", Printed);
            Assert.Contains("Keep this slip", Printed);
            Assert.True(CustomerInvoice.GetInvoiceHeader("INV1").Printed);
            Assert.False(CustomerInvoice.GetInvoiceHeader("INV1").TransactionClosed);
        }

        [Fact]
        public void UnsavedReceiptPrintsTheCallersLinesAndMarksNothing()
        {
            List<InvoiceLine> Lines = new List<InvoiceLine> { new InvoiceLine { Description = "Cap" } };

            // The caller's Cap line replaces the stored Shirt line. The false flag prints as
            // TransactionClosed: False, and the header is left untouched.
            string Printed = Print(() => Receipts.PrintReceiptUnSaved("INV1", 10, 1, Lines, false));

            Assert.Contains("Cap", Printed);
            Assert.DoesNotContain("Shirt", Printed);
            Assert.Contains("TransactionClosed: False", Printed);
            Assert.False(CustomerInvoice.GetInvoiceHeader("INV1").Printed);
        }

        [Fact]
        public void PaymentReceiptShowsTheCustomersCurrentBalance()
        {
            string Printed = Print(() => Receipts.PrintPayment("C001", "R77", 40));

            Assert.Contains("AmountPaid: 40", Printed);
            Assert.Contains("ReceiptNumber: R77", Printed);
            // The balance stays 100: the 40 paid here is not subtracted from it.
            Assert.Contains("Balance: 100", Printed);
            Assert.Contains("CustomerName: Bob", Printed);
        }

        [Fact]
        public void AccountReceiptShowsTheBalanceAndMarksTheInvoicePrinted()
        {
            string Printed = Print(() => Receipts.PrintAccountReceipt("INV1", "C001", 20, 5));

            Assert.Contains("AmountTendered: 20", Printed);
            Assert.Contains("Change: 5", Printed);
            Assert.Contains("Balance: 100", Printed);
            Assert.True(CustomerInvoice.GetInvoiceHeader("INV1").Printed);
        }

        [Fact]
        public void PeerFinReprintIsTitledCopyWithItsSixParameters()
        {
            // The final true adds "- Copy" to the title, and the payment date is printed day
            // first.
            string Printed = Print(() => Receipts.PrintPeerFinPaymentReceipt("C001", 42, 100, 5, "Cash", "PF9", new DateTime(2024, 5, 1), true));

            Assert.Contains("PeerFin Payment Receipt - Copy", Printed);
            Assert.Contains("AmountTendered: 100", Printed);
            Assert.Contains("Change: 5", Printed);
            Assert.Contains("ReceiptNumber: PF9", Printed);
            Assert.Contains("LoanApplicationID: 42", Printed);
            Assert.Contains("PaymentMethod: Cash", Printed);
            Assert.Contains("PaymentDate: 01/05/2024", Printed);
        }

        [Fact]
        public void LayByFirstPrintIsNotACopy()
        {
            // A false final argument gives the plain title.
            string Printed = Print(() => Receipts.PrintLayByPaymentReceipt("C001", "AG7", 100, 5, "Card", "LB3", new DateTime(2024, 5, 2), false));

            Assert.Contains("LayBy Payment Receipt", Printed);
            Assert.DoesNotContain("- Copy", Printed);
            Assert.Contains("AgreementNumber: AG7", Printed);
            Assert.Contains("PaymentMethod: Card", Printed);
        }

        [Fact]
        public void LoyaltyReceiptShowsTheCardAndItsBalance()
        {
            // Only PointsBalance is set on the BalanceData.
            string Printed = Print(() => Receipts.PrintLoyaltyPointReceipt(new MelvinixMyBonus.LoadTransactionsService.BalanceData { PointsBalance = 1250 }, "6001"));

            Assert.Contains("CardNumber: 6001", Printed);
            Assert.Contains("PointsBalance: 1250", Printed);
        }

        [Fact]
        public void OfflinePrinterShowsTheBoxPrintsNothingAndMarksNothing()
        {
            // Only the receipt printer is made unavailable; the A4 printer is unchanged.
            Db.Execute("UPDATE Users SET ReceiptPrinter = 'NoSuchPrinter'");
            string[] Before = Windows.Printed();

            string Shown = Windows.CloseModals(() => Receipts.PrintReceipt("INV1", 50, 30, false)).Single();

            Assert.Contains("Printer Offline", Shown);
            Assert.False(CustomerInvoice.GetInvoiceHeader("INV1").Printed);
            Assert.Contains("Printer Offline", Windows.CloseModals(() => Receipts.PrintAccountReceipt("INV1", "C001", 20, 5)).Single());
            Assert.False(CustomerInvoice.GetInvoiceHeader("INV1").Printed);
            // The equal snapshots show that neither call printed anything.
            Assert.Equal(Before, Windows.Printed());
        }
    }
}
