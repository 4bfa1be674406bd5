/*
 * Tests SupplierStatement's balance, ledger, ageing and statement print against supplier S001,
 * whose ageing buckets are stored on its own row and whose journals have fixed dates. The journals
 * are inserted out of date order and a second supplier holds 500, so results must be filtered by
 * supplier and sorted by date. The last test also loads the SupplierDocumentTests documents and
 * runs every print routine against a printer that is not installed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelvinixCore.Classes.History;
using SolriTec.Classes;
using Xunit;

namespace SolriTec.Tests
{
    public class SupplierStatementTests
    {
        readonly TestDatabase Db = new TestDatabase();

        public SupplierStatementTests()
        {
            // Stored buckets 100, 50, 0, 0 and 25, so the expected total is 175.
            Db.Execute("INSERT INTO Supplier (SupplierNumber, SupplierName, Ageing01, Ageing02, Ageing03, Ageing04, Ageing05) VALUES ('S001', 'Parts Co', 100, 50, 0, 0, 25)");
            // PAY1 is inserted first even though it is dated after INV1.
            Db.Execute("INSERT INTO SupplierJournal (Supplier, InvDate, JournalDesc, Reference, Amount, AccBalance, Reason) VALUES ('S001', '2024-01-20 00:00:00', 'Payment', 'PAY1', -40, 60, 'Paid')");
            Db.Execute("INSERT INTO SupplierJournal (Supplier, InvDate, JournalDesc, Reference, Amount, AccBalance) VALUES ('S001', '2024-01-10 00:00:00', 'Invoice', 'INV1', 100, 100)");
            Db.Execute("INSERT INTO SupplierJournal (Supplier, InvDate, JournalDesc, Amount, AccBalance) VALUES ('S001', '2024-02-05 00:00:00', 'Invoice', 30, 90)");
            Db.Execute("INSERT INTO SupplierJournal (Supplier, InvDate, JournalDesc, Amount, AccBalance) VALUES ('S002', '2024-01-10 00:00:00', 'Invoice', 500, 500)");
        }

        [Fact]
        public void BalanceBroughtForwardSumsTheSuppliersJournalsUpToTheDate()
        {
            // The end date is inclusive: INV1's 100 and PAY1's -40 at midnight on the 20th give
            // 60, while S002's 500 and the February 30 are excluded.
            Assert.Equal(60, SupplierStatement.GetBalanceBFByDate("S001", new DateTime(2024, 1, 20)));
            Assert.Equal(0, SupplierStatement.GetBalanceBFByDate("S001", new DateTime(2023, 12, 31)));
        }

        [Fact]
        public void LedgerSplitsAmountsBySignInDateOrderWithinTheRange()
        {
            var Ledger = SupplierStatement.GetStatementByDateLedger("S001", new DateTime(2024, 1, 10), new DateTime(2024, 1, 20));

            Assert.Equal(new[] { "INV1", "PAY1" }, Ledger.Select(l => l.Reference));
            // Positive amounts go to Debit and negative ones to Credit as positive values; Balance
            // is the stored AccBalance.
            Assert.Equal(new[] { 100.0, 0 }, Ledger.Select(l => l.Debit));
            Assert.Equal(new[] { 0, 40.0 }, Ledger.Select(l => l.Credit));
            Assert.Equal(new[] { 100.0, 60 }, Ledger.Select(l => l.Balance));
            Assert.Equal("Paid", Ledger[1].Reason);
            Assert.Equal("Payment", Ledger[1].Description);
        }

        [Fact]
        public void AgeingTakesTheSuppliersBucketsAndTheirTotal()
        {
            SupplierStatement.SuppAgeing Ageing = SupplierStatement.GetSuppAgeing("S001");

            Assert.Equal(new[] { 100.0, 50, 0, 0, 25, 175 }, new[] { Ageing.AgeingBalC, Ageing.AgeingBal30, Ageing.AgeingBal60, Ageing.AgeingBal90, Ageing.AgeingBal120, Ageing.AgeingTotal });
            // An unknown supplier gives a zero total rather than an error.
            Assert.Equal(0, SupplierStatement.GetSuppAgeing("S999").AgeingTotal);
        }

        [Fact]
        public void StatementPreviewShowsTheCallersLinesWithAgeingAndSupplier()
        {
            var Lines = new List<SuppStatement> { new SuppStatement { Reference = "INV1", Description = "Invoice", Debit = 100, Balance = 100 } };

            string Shown = Windows.CloseModals(() => SupplierStatement.PrintStatement("S001", Lines, true)).Single();

            Assert.Contains("SUPPLIER STATEMENT", Shown);
            Assert.Contains("AgeingTotal: 175", Shown);
            Assert.Contains("Parts Co", Shown);
            Assert.Contains("INV1 | Invoice | 100 | 0 | 100", Shown);
        }

        [Fact]
        public void EveryPrintOnAPrinterThatIsNotInstalledShowsOfflineAndPrintsNothing()
        {
            SupplierDocumentTests.AddDocuments(Db);
            // Points the user's A4 printer at a queue that does not exist.
            Db.Execute("UPDATE Users SET A4Printer = 'NoSuchPrinter'");
            string[] Before = Windows.Printed();

            var Shown = Windows.CloseModals(() =>
            {
                SupplierStatement.PrintStatement("S001", new List<SuppStatement>(), false);
                SupplierStatement.PrintCCV("CCV1", false);
                SupplierStatement.PrintPO("PO1", false, false, false);
                SupplierStatement.PrintPO("PO1", false, false, true);
                SupplierStatement.PrintSuppInvoice(1, false);
                SupplierStatement.PrintGRV("GRV1", false, false);
                SupplierStatement.PrintGRVLablesList(new List<MelvinixCore.Inventories.GRVLabelPrint>());
                SupplierStatement.PrintGRVSuppPaymentAnalysis("S001", new List<MelvinixCore.Documents.GRVListItem>());
            });

            // The eight print calls are expected to raise six messages, each one 'Printer
            // Offline'. The unchanged Printed list shows that no job reached any queue.
            Assert.Equal(6, Shown.Count);
            Assert.All(Shown, s => Assert.Contains("Printer Offline", s));
            Assert.Equal(Before, Windows.Printed());
        }
    }
}
