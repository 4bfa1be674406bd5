/*
 * Tests the supplier document prints and mails of SupplierStatement against the rows AddDocuments
 * seeds: credit claim vouchers, purchase orders, supplier invoices, goods received vouchers, label
 * lists, payment analyses and payment reports. Previews are read through Windows.CloseModals and
 * printed output through Windows.Printed and WaitForPrinted. Mail output is checked by reading the
 * PDF in the Temp folder and taking the open frmSendMailC. AddDocuments is internal static so
 * SupplierStatementTests can load the same documents into its own database.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MelvinixCore;
using MelvinixCore.Documents;
using MelvinixCore.Inventories;
using SolriTec.Classes;
using Xunit;

namespace SolriTec.Tests
{
    public class SupplierDocumentTests
    {
        readonly TestDatabase Db = new TestDatabase();
        readonly string TempFolder = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Temp");

        public SupplierDocumentTests()
        {
            Db.Execute("INSERT INTO Supplier (SupplierNumber, SupplierName) VALUES ('S001', 'Parts Co')");
            AddDocuments(Db);
        }

        /// <summary>
        /// Seeds one document of each kind for supplier S001, plus stray lines under numbers with
        /// no header (CCV2, supplier invoice 2) so tests can check they are left out. Line IDs and
        /// alias codes are chosen so that ID order and alias-code order differ.
        /// </summary>
        internal static void AddDocuments(TestDatabase Db)
        {
            Db.Execute("INSERT INTO CCVHeader (CCVNumber, SupplierNumber) VALUES ('CCV1', 'S001')");
            Db.Execute("INSERT INTO CCVLine (CCVLineID, CCVNumber, Description, IsAlias, Size) VALUES (7, 'CCV1', 'Trousers', 0, 'L')");
            Db.Execute("INSERT INTO CCVLine (CCVLineID, CCVNumber, Description, IsAlias, Size, SerialNumber) VALUES (3, 'CCV1', 'Shirt', 1, 'M', 'SN1')");
            Db.Execute("INSERT INTO CCVLine (CCVLineID, CCVNumber, Description) VALUES (9, 'CCV2', 'Hat')");
            Db.Execute("INSERT INTO OrderHeader (OrderNumber, SupplierNumber) VALUES ('PO1', 'S001')");
            Db.Execute("INSERT INTO OrderLine (OLineID, OrderNumber, PartNumber, AliasItemcode, Description, IsAlias, Quantity, Price, Total) VALUES (1, 'PO1', 'P2', 'B2', 'Trousers', 0, 1, 30, 30)");
            Db.Execute("INSERT INTO OrderLine (OLineID, OrderNumber, PartNumber, AliasItemcode, Description, IsAlias, Colour, Size, Quantity, Price, Total) VALUES (2, 'PO1', 'P1', 'A1', 'Shirt', 1, 'Red', 'L', 2, 10, 20)");
            // The category is stored padded and in lower case; the GTB print is expected to show
            // it trimmed and upper-cased as NIKE.
            Db.Execute("INSERT INTO Inventory (PartNumber, Description, InventoryCategory, InventoryGroup, InventoryType) VALUES ('P1', 'Shirt', ' nike ', 'shirts', 'tops')");
            Db.Execute("INSERT INTO Inventory (PartNumber, Description, InventoryCategory, InventoryGroup, InventoryType) VALUES ('P2', 'Trousers', 'Levi', 'pants', 'bottoms')");
            Db.Execute("INSERT INTO SupplierInvoiceHeader (ID, SupplierNumber, InvoiceNumber) VALUES (1, 'S001', 'SI-77')");
            Db.Execute("INSERT INTO SupplierInvoiceLine (InvoiceID, Description) VALUES (1, 'Bolts')");
            Db.Execute("INSERT INTO SupplierInvoiceLine (InvoiceID, Description) VALUES (2, 'Nuts')");
            Db.Execute("INSERT INTO GRVHeader (GRVNumber, SupplierNumber) VALUES ('GRV1', 'S001')");
            Db.Execute("INSERT INTO GRVLine (GRVNumber, Description, IsAlias, Size) VALUES ('GRV1', 'Bolt', 1, 'M8')");
        }

        [Fact]
        public void CCVPreviewShowsAliasLinesWithTheirSizeInLineOrder()
        {
            string Shown = Windows.CloseModals(() => SupplierStatement.PrintCCV("CCV1", true)).Single();

            Assert.Contains("CREDIT CLAIM VOUCHER", Shown);
            Assert.Contains("Parts Co", Shown);
            // Shirt has the lower line ID, 3, so it must come before Trousers (7). Only alias
            // lines get the ' - size' suffix.
            Assert.InRange(Shown.IndexOf("Shirt - M"), 0, Shown.IndexOf("Trousers"));
            Assert.DoesNotContain("Trousers - ", Shown);
            Assert.DoesNotContain("Hat", Shown);
            using (var DB = new MelvinixDataLib.MelvinixDataContext())
            {
                // The CCV2 line was inserted without a serial number and is expected to read back
                // as an empty string.
                Assert.Equal("", DB.CCVLines.Single(l => l.CCVNumber == "CCV2").SerialNumber);
            }
        }

        [Fact]
        public void EMailCCVWritesThePdfAndOpensASupplierMail()
        {
            string Pdf = Path.Combine(TempFolder, "CCVS001 - CCV1.pdf");
            File.Delete(Pdf);

            SupplierStatement.EMailCCV("CCV1");

            frmSendMailC Mail = Windows.TakeOpen<frmSendMailC>();
            Assert.Equal(MelvinixCore.Classes.eNums.MailType.Supplier, Mail.MType);
            Assert.Equal("S001", Mail.MTypeNumber);
            Assert.Equal("SS001/CCV/CCV1", Mail.iSubject);
            Assert.True(Mail.IsNew);
            // Both the attachment and the PDFFile are expected to be the written PDF.
            Assert.Equal(Pdf, Mail.MailAttachment.Replace('\\', '/'));
            Assert.Equal(Pdf, Mail.PDFFile.Replace('\\', '/'));
            Assert.Contains("Shirt - M", Windows.PdfText(Pdf));
        }

        [Fact]
        public void PurchaseOrderPreviewSortsByAliasItemCodeAndExpandsAliases()
        {
            // A third argument of true is expected to show ShowInternational: True. Shirt comes
            // first because alias code A1 sorts before B2, and its alias expansion adds colour and
            // size.
            string Shown = Windows.CloseModals(() => SupplierStatement.PrintPO("PO1", true, true, false)).Single();

            Assert.Contains("PURCHASE ORDER", Shown);
            Assert.Contains("ShowInternational: True", Shown);
            Assert.InRange(Shown.IndexOf("Shirt - Red - L"), 0, Shown.IndexOf("Trousers"));
        }

        [Fact]
        public void PurchaseOrderByGTBMapsEachLineToItsBrandGroupAndType()
        {
            string Shown = Windows.CloseModals(() => SupplierStatement.PrintPO("PO1", true, false, true)).Single();

            Assert.Contains("ShowInternational: False", Shown);
            // Expected columns: part, alias code, description, group, type, brand, quantity, price
            // and total, with the inventory values upper-cased.
            int Shirt = Shown.IndexOf("P1 | A1 | Shirt - Red - L | SHIRTS | TOPS | NIKE | 2 | 10 | 20");
            int Trousers = Shown.IndexOf("P2 | B2 | Trousers | PANTS | BOTTOMS | LEVI | 1 | 30 | 30");
            Assert.InRange(Shirt, 0, Trousers);
        }

        [Fact]
        public void EMailPOKeepsLineOrderAndOpensASupplierMail()
        {
            string Pdf = Path.Combine(TempFolder, "POS001 - PO1.pdf");
            File.Delete(Pdf);

            SupplierStatement.EMailPO("PO1", false);

            frmSendMailC Mail = Windows.TakeOpen<frmSendMailC>();
            Assert.Equal(MelvinixCore.Classes.eNums.MailType.Supplier, Mail.MType);
            Assert.Equal("SS001/PO/PO1", Mail.iSubject);
            Assert.Equal(Pdf, Mail.PDFFile.Replace('\\', '/'));
            string Text = Windows.PdfText(Pdf);
            // The mailed PO keeps line-ID order, so Trousers (ID 1) comes before Shirt (ID 2),
            // unlike the previews.
            Assert.InRange(Text.IndexOf("Trousers"), 0, Text.IndexOf("Shirt - Red - L"));
        }

        [Fact]
        public void SupplierInvoicePreviewShowsItsOwnLines()
        {
            string Shown = Windows.CloseModals(() => SupplierStatement.PrintSuppInvoice(1, true)).Single();

            Assert.Contains("SUPPLIER INVOICE", Shown);
            Assert.Contains("SI-77", Shown);
            Assert.Contains("Bolts", Shown);
            // Nuts belongs to invoice ID 2, which has no header, and must not appear.
            Assert.DoesNotContain("Nuts", Shown);
        }

        [Fact]
        public void GRVPrintsToTheA4PrinterWithTheSecondAddress()
        {
            string[] Before = Windows.Printed();

            // A third argument of true selects the second address, the TradingName2 seeded by
            // TestDatabase.
            Assert.Empty(Windows.CloseModals(() => SupplierStatement.PrintGRV("GRV1", false, true)));

            string Printed = Windows.WaitForPrinted(Before);
            Assert.Contains("GOODS RECEIVED VOUCHER", Printed);
            Assert.Contains("Second Trading", Printed);
            Assert.Contains("Bolt - M8", Printed);
        }

        [Fact]
        public void LabelListPreviewsTheLabels()
        {
            var Labels = new List<GRVLabelPrint> { new GRVLabelPrint { PartNumber = "P1", Description = "Shirt" } };

            string Shown = Windows.CloseModals(() => SupplierStatement.PrintGRVLablesList(Labels)).Single();

            Assert.Contains("P1 | Shirt", Shown);
        }

        [Fact]
        public void PaymentAnalysisPreviewsTheGRVsWithTheSupplier()
        {
            var Items = new List<GRVListItem> { new GRVListItem { GRVNumber = "GRV1", Amount = 80, Paid = 30, Balance = 50 } };

            string Shown = Windows.CloseModals(() => SupplierStatement.PrintGRVSuppPaymentAnalysis("S001", Items)).Single();

            Assert.Contains("Parts Co", Shown);
            Assert.Contains("80 | 30 | 50", Shown);
        }

        [Fact]
        public void PaymentReportPreviewsThePayment()
        {
            var Payment = new MelvinixDataLib.SuppIncrementalPaymentsHeader { PaymentNumber = "PAY1", Amount = 45 };

            string Shown = Windows.CloseModals(() => SupplierStatement.PrintSuppPaymentreport("S001", Payment)).Single();

            Assert.Contains("SUPPLIER PAYMENT", Shown);
            Assert.Contains("PaymentNumber: PAY1", Shown);
            // Main Trading is the TradingName seeded by TestDatabase.
            Assert.Contains("Main Trading", Shown);
        }
    }
}
