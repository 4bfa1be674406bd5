/*
 * Checks ConsignmentUsageReport against a seeded TestDatabase. It covers summing consignment usage
 * lines, printing and e-mailing supplier usage reports, previewing stock adjustments, and reading,
 * previewing, printing and e-mailing customer consignment invoices. The report methods read
 * headers, names and ageing from the database. The print and e-mail calls also take caller-built
 * lines, which are passed through as given. Results come back through the Windows helper, from
 * files written to the Temp folder beside the executable, and from the mail form a call opened.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MelvinixCore;
using MelvinixDataLib;
using SolriTec.Classes;
using Xunit;

namespace SolriTec.Tests
{
    public class ConsignmentUsageTests
    {
        readonly TestDatabase Db = new TestDatabase();
        readonly string TempFolder = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Temp");
        /// <summary>
        /// Lines supplied by the caller, with PartNumber already in the "part - (barcode)" form
        /// that GetConsignmentUsageLines produces.
        /// </summary>
        readonly List<Consignment.ConsignmentReport> Lines = new List<Consignment.ConsignmentReport> { new Consignment.ConsignmentReport { PartNumber = "P1 - (111)", Qty = 5, Cost = 10 } };

        public ConsignmentUsageTests()
        {
            Db.Execute("INSERT INTO Supplier (SupplierNumber, SupplierName) VALUES ('S001', 'Supplies Ltd')");
            Db.Execute("INSERT INTO Inventory (PartNumber, Description, Barcode) VALUES ('P1', 'Shirt', '111')");
            Db.Execute("INSERT INTO Inventory (PartNumber, Description, Barcode) VALUES ('A2', 'Hat', '222')");
            // The usage-invoice header for CI1. DocumentNumber D100 is read from it, and the print
            // test expects Exclusive 100 and Inclusive 115 from this row.
            Db.Execute("INSERT INTO ConsignmentTable (DocumentNo, ConsInvNo, DocType, TransDate, TransQty, UnitCostPrice, TransTotal) VALUES ('D100', 'CI1', 'USAGEINVOICE', @p0, 100, 15, 115)", new DateTime(2024, 3, 1));
            // Each row isolates one rule. There are two paid INVOICE rows for P1 without alias (3
            // for 30 and 2 for 20), a paid P1 row with alias RED, an A2 invoice cancelled by its
            // CREDIT, an unpaid P1 row, a P1 row on CI2, and part NOINV, which has no Inventory
            // row.
            foreach (object[] Row in new[]
            {
                new object[] { "CI1", "INVOICE", 1, "P1", "", 3, 30 }, new object[] { "CI1", "INVOICE", 1, "P1", "", 2, 20 },
                new object[] { "CI1", "INVOICE", 1, "P1", "RED", 1, 12 }, new object[] { "CI1", "INVOICE", 1, "A2", "", 1, 8 },
                new object[] { "CI1", "CREDIT", 1, "A2", "", -1, -8 }, new object[] { "CI1", "INVOICE", 0, "P1", "", 9, 90 },
                new object[] { "CI2", "INVOICE", 1, "P1", "", 4, 40 }, new object[] { "CI1", "INVOICE", 1, "NOINV", "", 1, 5 }
            })
            {
                // Each array's seven values are bound to @p0 to @p6 in order.
                Db.Execute("INSERT INTO ConsignmentTable (ConsInvNo, DocType, Paid, PartNumber, AliasItemcode, TransQty, InvCost) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)", Row);
            }
            Db.Execute("INSERT INTO Customer (CustomerNumber, CustomerName) VALUES ('C001', 'Bob')");
            // A journal amount dated 40 days ago, which the invoice preview reports as AgeingBal30
            // 120 for C001.
            Db.Execute("INSERT INTO Journal (Client, JournalDate, Amount) VALUES ('C001', @p0, 120)", DateTime.Now.AddDays(-40));
            // Sets CASH as the cash customer account for the ageing test.
            Db.Execute("UPDATE Parameters SET CashAccountCust = 'CASH'");
            Db.Execute("INSERT INTO InvoiceHeaderCon (ConsInvoiceNumber, CustomerNumber) VALUES ('CN1', 'C001')");
            // LineID 7 is inserted before 3 to prove that invoice lines are read in LineID order.
            Db.Execute("INSERT INTO InvoiceLineCon (LineID, ConsInvoiceNumber, Description) VALUES (7, 'CN1', 'Trousers')");
            Db.Execute("INSERT INTO InvoiceLineCon (LineID, ConsInvoiceNumber, Description) VALUES (3, 'CN1', 'Shirt')");
            // A line for CN2, which has no header. It must not appear on CN1.
            Db.Execute("INSERT INTO InvoiceLineCon (LineID, ConsInvoiceNumber, Description) VALUES (9, 'CN2', 'Cap')");
        }

        [Fact]
        public void UsageLinesTotalPaidInvoicesAndCreditsPerItem()
        {
            List<ConsignmentUsageReport.ConsLines> Usage = ConsignmentUsageReport.GetConsignmentUsageLines("CI1");

            // Lines sort by part, and the two P1 lines stay apart because their aliases differ.
            Assert.Equal(new[] { "A2 - (222)", "P1 - (111)", "P1 - (111)" }, Usage.Select(l => l.PartNumber));
            // A2 nets to 1 - 1 = 0. P1 without alias sums to 3 + 2 = 5. P1 with RED stays at 1.
            // The unpaid row, the CI2 row and NOINV add nothing.
            Assert.Equal(new[] { 0, 5, 1 }, Usage.Select(l => l.Qty));
            Assert.Equal(new[] { 0.0, 50, 12 }, Usage.Select(l => l.TotalCost));
            // Cost is TotalCost divided by Qty: 50 / 5 = 10 and 12 / 1 = 12. A2 with quantity 0
            // gets a cost of 0.
            Assert.Equal(new[] { 0.0, 10, 12 }, Usage.Select(l => l.Cost));
            Assert.Equal("RED", Usage[2].AliasItemcode);
            Assert.Equal("Shirt", Usage[1].Description);
            // An unknown usage number gives an empty list.
            Assert.Empty(ConsignmentUsageReport.GetConsignmentUsageLines("CI9"));
        }

        [Fact]
        public void UsageReportPrintsTheUsageInvoiceSupplierAndCallersLines()
        {
            string[] Before = Windows.Printed();

            // Passing false prints instead of previewing, so no window is expected.
            Assert.Empty(Windows.CloseModals(() => ConsignmentUsageReport.PrintConsInvoice("CI1", "S001", false, Lines)));

            string Printed = Windows.WaitForPrinted(Before);
            Assert.Contains("CONSIGNMENT USAGE", Printed);
            Assert.Contains("SupplierName: Supplies Ltd", Printed);
            Assert.Contains("DocumentNumber: D100", Printed);
            Assert.Contains("Exclusive: 100", Printed);
            Assert.Contains("Inclusive: 115", Printed);
            Assert.Contains("P1 - (111)", Printed);
        }

        [Fact]
        public void EMailWritesTheLinesXmlAndPdfAndOpensTheSupplierMailForm()
        {
            // The XML is named from the usage invoice's document number, D100. The PDF is named
            // from the trimmed supplier number, although the call passes " S001 ".
            string Xml = Path.Combine(TempFolder, "ConsUsage - D100.xml");
            string Pdf = Path.Combine(TempFolder, "ConsignmentUsagereportS001.pdf");
            File.Delete(Xml);
            File.Delete(Pdf);

            ConsignmentUsageReport.EMailConsInvoice("CI1", " S001 ", Lines);

            frmSendMailC Mail = Windows.TakeOpen<frmSendMailC>();
            Assert.Equal(MelvinixCore.Classes.eNums.MailType.Supplier, Mail.MType);
            // The subject is "S", the trimmed supplier number, "/CONSIGNMENT/" and the usage
            // invoice number.
            Assert.Equal("SS001/CONSIGNMENT/CI1", Mail.iSubject);
            Assert.Equal(Pdf, Mail.PDFFile.Replace('\\', '/'));
            // The XML of the caller's lines travels as the first extra attachment, while the PDF
            // is given separately as PDFFile.
            Assert.Equal(Xml, ((string)Mail.x_arAttachments[0]).Replace('\\', '/'));
            Assert.Contains("<PartNumber>P1 - (111)</PartNumber>", File.ReadAllText(Xml));
            Assert.Contains("DocumentNumber: D100", Windows.PdfText(Pdf));
        }

        [Fact]
        public void EMailsWithoutTheTempFolderShowTheErrorAndOpenNoMailForm()
        {
            // Removing the Temp folder makes both e-mail calls fail to write their files. Each
            // must show one error window, and neither may leave a mail form open.
            Directory.Delete(TempFolder, true);

            Assert.Contains("Error", Windows.CloseModals(() => ConsignmentUsageReport.EMailConsInvoice("CI1", "S001", Lines)).Single());
            Assert.Contains("Error", Windows.CloseModals(() => ConsignmentUsageReport.EMailInvoice("C001", "CN1", true)).Single());
            Assert.Empty(Application.OpenForms.OfType<frmSendMailC>());
            // Recreates the folder for the other tests that write into it.
            Directory.CreateDirectory(TempFolder);
        }

        [Fact]
        public void StockAdjustmentPreviewShowsTheSupplierAndAdjustments()
        {
            List<MelvinixCore.Inventories.ConsignmentStockAdj> Adjustments = new List<MelvinixCore.Inventories.ConsignmentStockAdj> { new MelvinixCore.Inventories.ConsignmentStockAdj { PartNumber = "A2", Qty = -2 } };

            string Shown = Windows.CloseModals(() => ConsignmentUsageReport.PrintConsStockAdjustment(Adjustments, "S001", true)).Single();

            Assert.Contains("CONSIGNMENT STOCK ADJUSTMENT", Shown);
            Assert.Contains("Supplies Ltd", Shown);
            // The adjustment line shows part A2, an empty field and the quantity -2.
            Assert.Contains("A2 |  | -2", Shown);
        }

        [Fact]
        public void ConsignmentInvoiceIsReadByNumberInLineOrder()
        {
            Assert.Equal("C001", ConsignmentUsageReport.GetInvoiceHeader("CN1").CustomerNumber);
            // An unknown invoice number gives a null header.
            Assert.Null(ConsignmentUsageReport.GetInvoiceHeader("CN9"));
            Assert.Equal(new[] { 3, 7 }, ConsignmentUsageReport.GetInvoiceLines("CN1").Select(l => l.LineID));
        }

        [Fact]
        public void ConsignmentInvoiceAgeingIsLeftOutForTheCashCustomerOrWhenDisabled()
        {
            // Previews CN1 for the given customer and returns the text of its single window.
            Func<string, string> Preview = Customer => Windows.CloseModals(() => ConsignmentUsageReport.PrintInvoiceCons("CN1", Customer, true)).Single();

            string Shown = Preview("C001");
            Assert.Contains("CONSIGNMENT INVOICE", Shown);
            Assert.True(Shown.IndexOf("Shirt") < Shown.IndexOf("Trousers"));
            // The 40-day-old journal amount of 120 lands in the 30-day ageing bucket.
            Assert.Contains("AgeingBal30: 120", Shown);
            Db.Execute("UPDATE Journal SET Client = 'CASH'");
            // After the journal is moved to CASH, previewing for " cash " still counts as the cash
            // customer despite its spaces and case. Ageing comes out as 0.
            Assert.Contains("AgeingBal30: 0", Preview(" cash "));
            Db.Execute("UPDATE Parameters SET DisableAgeingOnInvoicePrint = 1");
            // With DisableAgeingOnInvoicePrint set, the ageing fields are left out entirely rather
            // than printed as zero.
            Assert.DoesNotContain("AgeingBal", Preview("C001"));
        }

        [Fact]
        public void ConsignmentInvoicePrintGoesToTheA4Printer()
        {
            string[] Before = Windows.Printed();

            Assert.Empty(Windows.CloseModals(() => ConsignmentUsageReport.PrintInvoiceCons("CN1", "C001", false)));

            Assert.Contains("CONSIGNMENT INVOICE", Windows.WaitForPrinted(Before));
        }

        [Fact]
        public void EMailInvoiceWritesThePdfAndOpensTheCustomerMailForm()
        {
            // The PDF name is "Invoice", the trimmed customer number, " - " and the invoice
            // number, even though " C001" is passed with a leading space.
            string Pdf = Path.Combine(TempFolder, "InvoiceC001 - CN1.pdf");
            File.Delete(Pdf);

            ConsignmentUsageReport.EMailInvoice(" C001", "CN1", true);

            frmSendMailC Mail = Windows.TakeOpen<frmSendMailC>();
            Assert.Equal(MelvinixCore.Classes.eNums.MailType.Customer, Mail.MType);
            // The subject is "C", the trimmed customer number, "/INVOICE/" and the invoice number.
            Assert.Equal("CC001/INVOICE/CN1", Mail.iSubject);
            Assert.Equal(Pdf, Mail.MailAttachment.Replace('\\', '/'));
            Assert.Contains("Trousers", Windows.PdfText(Pdf));
        }
    }
}
