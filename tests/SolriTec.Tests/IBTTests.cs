/*
 * Exercises the IBT class against rows seeded into a TestDatabase: reading transfer headers and
 * lines, costing serialised lines, previewing and printing transfer notes and requests, and
 * mailing them. Most print and mail calls run inside Windows.CloseModals. The assertions read the
 * texts it returns, and an empty result means no box appeared. Printed output is checked by taking
 * a Windows.Printed snapshot before the job and passing it to WaitForPrinted. xUnit builds a new
 * instance for each test, so the constructor's inserts run before every test.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MelvinixCore;
using MelvinixDataLib;
using SolriTec.Classes;
using Xunit;

namespace SolriTec.Tests
{
    public class IBTTests
    {
        readonly TestDatabase Db = new TestDatabase();
        /// <summary>
        /// The Temp folder beside the running executable, where the mail tests expect the XML and
        /// PDF files to be written.
        /// </summary>
        readonly string TempFolder = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Temp");

        /// <summary>
        /// IBT1's lines are inserted as ID 5 and then ID 2, so ordering assertions can tell ID
        /// order from insert order. TR1's branch codes carry stray spaces so the request tests can
        /// show trimmed matching.
        /// </summary>
        public IBTTests()
        {
            Db.Execute("INSERT INTO Customer (CustomerNumber, CustomerName) VALUES ('C001', 'Bob')");
            // Dated 40 days back so the 120 lands in the AgeingBal30 figure the transfer-note
            // preview and report assert.
            Db.Execute("INSERT INTO Journal (Client, JournalDate, Amount) VALUES ('C001', @p0, 120)", DateTime.Now.AddDays(-40));
            Db.Execute("INSERT INTO TermsCond (DocName, TermsConditions) VALUES ('INVOICE', 'Goods stay ours')");
            Db.Execute("INSERT INTO TransfersIBTHeader (IBTNumber, CustomerNumber) VALUES ('IBT1', 'C001')");
            Db.Execute("INSERT INTO TransfersIBTLine (ID, IBTNumber, PartNumber, Description, IsAlias, AliasItemcode, ConsTransQty, OHTransQty, MarkUpTotal, SerialItem, SerailNumber, Warehouse) VALUES (5, 'IBT1', 'P1', 'Shirt', 1, 'P1-M', 2, 4, 120, 1, 'SN9', 'WH1')");
            Db.Execute("INSERT INTO TransfersIBTLine (ID, IBTNumber, PartNumber, Description, IsAlias, ConsTransQty, OHTransQty, MarkUpTotal, Warehouse) VALUES (2, 'IBT1', 'P1', 'Plain shirt', 0, 1, 0, 50, 'WH2')");
            Db.Execute("INSERT INTO Inventory (PartNumber, Barcode, InventoryGroup, InventoryType, InventoryCategory) VALUES ('P1', 'BC1', 'Clothes', 'Stock', 'Acme')");
            Db.Execute("INSERT INTO InventoryAlias (Alias, PartNumber, AliasBarcode, AltCost) VALUES ('P1-M', 'P1', 'ABC-M', 15)");
            Db.Execute("INSERT INTO TransferRequestHeader (TRNumber, FromBranchCode, SupplierNumber) VALUES ('TR1', 'B01  ', ' S20 ')");
            Db.Execute("INSERT INTO TransferRequestLine (ID, TRNumber, BranchCode, Description) VALUES (4, 'TR1', 'B01', 'Socks'), (3, 'TR1', ' B01', 'Belts'), (1, 'TR1', 'B02', 'Hats')");
        }

        [Fact]
        public void HeaderAndLinesAreReadByNumberInIdOrder()
        {
            Assert.Equal("C001", IBT.GetIBTHeader("IBT1").CustomerNumber);
            Assert.Null(IBT.GetIBTHeader("IBT9"));
            // IDs come back as 2 then 5, even though 5 was inserted first.
            Assert.Equal(new[] { 2, 5 }, IBT.GetIBTLines("IBT1").Select(l => l.ID));
            Assert.Empty(IBT.GetIBTLines("IBT9"));
        }

        [Fact]
        public void SerialisedLinesSpreadTheMarkUpOverBothQuantitiesWithNAForPlainLines()
        {
            // This third line is an alias whose AliasItemcode has no InventoryAlias row and which
            // has no OHTransQty, which gives a third cost and barcode case.
            Db.Execute("INSERT INTO TransfersIBTLine (IBTNumber, PartNumber, IsAlias, AliasItemcode, ConsTransQty, MarkUpTotal) VALUES ('IBT1', 'P1', 1, 'P1-X', 4, 10)");

            // Cost is MarkUpTotal spread over both quantities: 120/(2+4)=20, 50/(1+0)=50 and
            // 10/4=2.5. Ordering by Cost therefore fixes the index order, so Lines[1] is the ID 5
            // line.
            IBT.XIBTLine[] Lines = IBT.GetSerialisesIBTLines("IBT1").OrderBy(l => l.Cost).ToArray();

            Assert.Equal(new[] { 2.5, 20, 50 }, Lines.Select(l => l.Cost));
            Assert.Equal(new double[] { 4, 6, 1 }, Lines.Select(l => l.Qty));
            // The unmatched alias gives null, the matched alias gives its AliasBarcode, and the
            // plain line gives NA.
            Assert.Equal(new[] { null, "ABC-M", "NA" }, Lines.Select(l => l.AliasBarcode));
            Assert.Equal(new double[] { 0, 15, 0 }, Lines.Select(l => l.AliasCost));
            // For the ID 5 line, the brand is the InventoryCategory, the barcode comes from
            // Inventory, the serial number from SerailNumber and the warehouse from the line.
            // ItemCode is the PartNumber, not the alias code.
            Assert.Equal(new[] { "Acme", "BC1", "SN9", "WH1", "P1" }, new[] { Lines[1].InvBrand, Lines[1].Barcode, Lines[1].SerialNumber, Lines[1].InvWH, Lines[1].ItemCode });
        }

        [Fact]
        public void TransferNotePreviewHasCompanyAgeingAndInvoiceTerms()
        {
            string Shown = Windows.CloseModals(() => IBT.PrintIBT("IBT1", "C001", true)).Single();

            Assert.Contains("TRANSFER NOTE", Shown);
            Assert.Contains("Main Trading", Shown);
            Assert.Contains("AgeingBal30: 120", Shown);
            Assert.Contains("Goods stay ours", Shown);
            // IndexOf is case-sensitive here, so "Shirt" does not match the lowercase word in
            // "Plain shirt". The check therefore shows the ID 2 line printed before the ID 5 line.
            Assert.True(Shown.IndexOf("Plain shirt") < Shown.IndexOf("Shirt"));
        }

        [Fact]
        public void TransferNoteOnAPrinterThatIsNotInstalledShowsOffline()
        {
            // Every Users row gets a printer name that no installed printer has.
            Db.Execute("UPDATE Users SET A4Printer = 'NoSuchPrinter'");

            Assert.Contains("Printer Offline", Windows.CloseModals(() => IBT.PrintIBT("IBT1", "C001", false)).Single());
        }

        [Fact]
        public void PickingListPrintsOnTheA4Printer()
        {
            string[] Before = Windows.Printed();

            Assert.Empty(Windows.CloseModals(() => IBT.PrintIBTPickingList("IBT1", "C001", false)));

            string Printed = Windows.WaitForPrinted(Before);
            // The picking list carries the lines but, unlike the transfer note, no ageing panel.
            Assert.Contains("PICKING LIST", Printed);
            Assert.Contains("Plain shirt", Printed);
            Assert.DoesNotContain("AgeingBal", Printed);
        }

        [Fact]
        public void CreatedReportIsTheBoundTransferNote()
        {
            // The using block disposes the report after its bound data sources are inspected.
            using (Reports.rptIBT Report = IBT.CreateIBTReport("C001", "IBT1"))
            {
                Assert.Equal("C001", ((TransfersIBTHeader)Report.bsHeader.DataSource).CustomerNumber);
                Assert.Equal(120, ((CustomerStatement.CustAgeing)Report.bsAgeing.DataSource).AgeingBal30);
                Assert.Equal("Goods stay ours", ((TermsCond)Report.bsTerms.DataSource).TermsConditions);
            }
        }

        [Fact]
        public void EMailWritesTheLinesXmlAndPdfAndOpensTheMailForm()
        {
            string Xml = Path.Combine(TempFolder, "IBT - IBT1.xml");
            string Pdf = Path.Combine(TempFolder, "IBTC001 - IBT1.pdf");
            // Deleting first makes the later file checks reflect this call only; File.Delete does
            // not throw when the file is absent.
            File.Delete(Xml);
            File.Delete(Pdf);

            // The trailing space in the customer number is trimmed away in both the subject and
            // the PDF name.
            IBT.EMailIBT("C001 ", "IBT1");

            frmSendMailC Mail = Windows.TakeOpen<frmSendMailC>();
            Assert.Equal("CC001/IBT/IBT1", Mail.iSubject);
            Assert.Equal(Pdf, Mail.MailAttachment.Replace('\\', '/'));
            Assert.Equal(Xml, ((string)Mail.x_arAttachments[0]).Replace('\\', '/'));
            // The lines XML is the first extra attachment and writes NA for the plain line, as
            // GetSerialisesIBTLines does.
            Assert.Contains("<AliasBarcode>NA</AliasBarcode>", File.ReadAllText(Xml));
            Assert.Contains("TRANSFER NOTE", Windows.PdfText(Pdf));
        }

        [Fact]
        public void RequestHeaderAndLinesAreMatchedByTrimmedBranch()
        {
            // Stored "B01  " matches the query " B01" after trimming, while SupplierNumber comes
            // back with its padding intact.
            Assert.Equal(" S20 ", IBT.GetTransferRequestHeader("TR1", " B01").SupplierNumber);
            Assert.Null(IBT.GetTransferRequestHeader("TR1", "B02"));
            // "B01 " matches both ' B01' (ID 3, Belts) and 'B01' (ID 4, Socks), returned in ID
            // order; Hats under B02 is excluded.
            Assert.Equal(new[] { "Belts", "Socks" }, IBT.GetTransferRequestLines("TR1", "B01 ").Select(l => l.Description));
            Assert.Empty(IBT.GetTransferRequestLines("TR1", "B03"));
        }

        [Fact]
        public void TransferRequestPreviewShowsTheBranchsLines()
        {
            string Shown = Windows.CloseModals(() => IBT.PrintTR("TR1", "S20", "B01", true)).Single();

            Assert.Contains("TRANSFER REQUEST", Shown);
            Assert.Contains("Socks", Shown);
            Assert.DoesNotContain("Hats", Shown);
        }

        [Fact]
        public void EMailRequestWritesThePdfAndIsNotSentWhenTheFormCloses()
        {
            string Pdf = Path.Combine(TempFolder, "TRS20 - TR1.pdf");
            File.Delete(Pdf);
            bool Sent = true;

            // The supplier argument "X" is not used: the subject and the PDF name both take S20
            // from the header, trimmed.
            string Shown = Windows.CloseModals(() => Sent = IBT.EMailTR("TR1", "X", "B01")).Single();

            Assert.False(Sent);
            Assert.Contains("SS20/TR/TR1", Shown);
            Assert.Contains("Socks", Windows.PdfText(Pdf));
            Sent = true;
            // For an unknown request, no form is shown and the call returns false.
            Assert.Empty(Windows.CloseModals(() => Sent = IBT.EMailTR("TR9", "S20", "B01")));
            Assert.False(Sent);
        }

        [Fact]
        public void EMailRequestIsNotSentWhenTheLicenceRefusesTheSend()
        {
            bool Sent = true;
            // Send is pressed on the mail form before the form is read and closed.
            Assert.Contains("licence", Windows.CloseModals(() => Sent = IBT.EMailTR("TR1", "S20", "B01"),
                Modal => (Modal as frmSendMailC)?.Controls.OfType<Button>().Single(b => b.Text == "Send").PerformClick()).Single());
            Assert.False(Sent);
        }
    }
}
