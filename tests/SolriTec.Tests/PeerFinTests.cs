/*
 * Exercises clsPeerFin's loan-quote preview, print and mail paths, both for a stored customer and
 * for a request object, plus the assembly entry point reading a request and a quote from XML
 * files. Quote and Request are shared fixtures; the tests check which of their fields reach the
 * report and which mail-form fields each path sets. Errors and offline printers are read from the
 * text Windows.CloseModals returns.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MelvinixCore;
using MelvinixPeerFinLoans;
using MelvinixPeerFinLoans.PeerFin;
using SolriTec.Classes;
using Xunit;

namespace SolriTec.Tests
{
    public class PeerFinTests
    {
        readonly TestDatabase Db = new TestDatabase();
        /// <summary>
        /// The figures agree with each other: 24 instalments of 473.07 make 11353.68.
        /// </summary>
        readonly clsCalculateLoanRepayment.QuoteResponse Quote = new clsCalculateLoanRepayment.QuoteResponse { LoanAmount = 10000, TermInMonths = 24, InterestRate = 12.5m, Instalment = 473.07m, TotalRepayable = 11353.68m };
        /// <summary>
        /// FullName and LastName combine into "Jane Doe" on the report; Town appears as Address3
        /// and PostalCode as AddressCode.
        /// </summary>
        readonly CalucateLoanRepaymentRequest Request = new CalucateLoanRepaymentRequest
        {
            PhysicalAddress = new Address { Addressline1 = "1 High Road", Addressline2 = "Hillside", Town = "Riverton", PostalCode = "2001" },
            Person = new Person { FullName = "Jane", LastName = "Doe", Title = "Ms", Email = "jane@example.com" }
        };
        readonly string Temp = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Temp");

        public PeerFinTests()
        {
            Db.Execute("INSERT INTO Customer (CustomerNumber, CustomerName) VALUES ('C001', 'Acme')");
            // PFQUOTE is the TermsCond key the quote report reads its terms from, and it also
            // appears in the customer mail subject.
            Db.Execute("INSERT INTO TermsCond (DocName, TermsConditions) VALUES ('PFQUOTE', 'Subject to approval')");
        }

        [Fact]
        public void PreviewForACustomerShowsTheCustomerAndTerms()
        {
            string Shown = Windows.CloseModals(() => clsPeerFin.PrintPeerFinQuote("C001", true, Quote)).Single();

            Assert.Contains("LOAN QUOTATION", Shown);
            Assert.Contains("CustomerName: Acme", Shown);
            Assert.Contains("Subject to approval", Shown);
            Assert.Contains("Instalment: 473.07", Shown);
        }

        [Fact]
        public void TheStartPreviewsARequestReadFromXmlFiles()
        {
            string RequestFile = Path.Combine(Temp, "request.xml");
            string QuoteFile = Path.Combine(Temp, "quote.xml");
            // The writers are disposed before the entry point runs, so both files are complete
            // when it reads them.
            using (StreamWriter Writer = new StreamWriter(RequestFile)) new System.Xml.Serialization.XmlSerializer(typeof(CalucateLoanRepaymentRequest)).Serialize(Writer, Request);
            using (StreamWriter Writer = new StreamWriter(QuoteFile)) new System.Xml.Serialization.XmlSerializer(Quote.GetType()).Serialize(Writer, Quote);

            // Main receives one string array: class name, method name, request file, the preview
            // flag as text, and the quote file.
            string Shown = Windows.CloseModals(() => typeof(clsPeerFin).Assembly.EntryPoint.Invoke(null, new object[] { new[] { "clsPeerFin", "PrintPeerFinQuote", RequestFile, "true", QuoteFile } })).Single();

            Assert.Contains("CustomerName: Jane Doe", Shown);
            Assert.Contains("Address3: Riverton", Shown);
            Assert.Contains("AddressCode: 2001", Shown);
            Assert.Contains("EMail: jane@example.com", Shown);
            Assert.Contains("InterestRate: 12.5", Shown);
        }

        [Fact]
        public void PrintOnAPrinterThatIsNotInstalledShowsOfflineAndPrintsNothing()
        {
            Db.Execute("UPDATE Users SET A4Printer = 'NoSuchPrinter'");
            string[] Before = Windows.Printed();

            Assert.Contains("Printer Offline", Windows.CloseModals(() => clsPeerFin.PrintPeerFinQuote("C001", false, Quote)).Single());
            // The request overload fails the same way, and the equal snapshots show nothing was
            // printed.
            Assert.Contains("Printer Offline", Windows.CloseModals(() => clsPeerFin.PrintPeerFinQuote(Request, false, Quote)).Single());

            Assert.Equal(Before, Windows.Printed());
        }

        [Fact]
        public void ARequestWithoutAnAddressShowsTheError()
        {
            // Only Person is set, so PhysicalAddress is null.
            CalucateLoanRepaymentRequest NoAddress = new CalucateLoanRepaymentRequest { Person = Request.Person };

            Assert.StartsWith("Error\n", Windows.CloseModals(() => clsPeerFin.PrintPeerFinQuote(NoAddress, true, Quote)).Single());
            Assert.StartsWith("Error\n", Windows.CloseModals(() => clsPeerFin.EMailPeerFinQuote(NoAddress, Quote)).Single());
        }

        [Fact]
        public void ForACustomerADatabaseThatCannotBeReachedShowsTheError()
        {
            // Points the static connection setting at a file in a folder that does not exist, so
            // both customer overloads below end in an Error box.
            MelvinixDataLib.ConnectionSettings.Default.NewDataSQLConnectionString = "Data Source=" + Path.Combine(Path.GetTempPath(), "NoSuchFolder", "NewDataSQL.sdf");

            Assert.StartsWith("Error\n", Windows.CloseModals(() => clsPeerFin.PrintPeerFinQuote("C001", true, Quote)).Single());
            Assert.StartsWith("Error\n", Windows.CloseModals(() => clsPeerFin.EMailPeerFinQuote("C001", Quote)).Single());
        }

        [Fact]
        public void EMailForACustomerOpensTheMailFormWithThePdf()
        {
            string Pdf = Path.Combine(Temp, "PeerFin QuotationC001.pdf");
            File.Delete(Pdf);

            clsPeerFin.EMailPeerFinQuote("C001", Quote);

            frmSendMailC Mail = Windows.TakeOpen<frmSendMailC>();
            Assert.Equal(MelvinixCore.Classes.eNums.MailType.Customer, Mail.MType);
            Assert.Equal("C001", Mail.MTypeNumber);
            // The document-number part is empty, which leaves a trailing slash in the subject.
            Assert.Equal("CC001/PFQUOTE/", Mail.iSubject);
            // The PDF name joins the prefix to the customer number without a space.
            Assert.Equal(Pdf, Mail.PDFFile.Replace('\\', '/'));
            Assert.Contains("Acme", Windows.PdfText(Pdf));
            Assert.Contains("TotalRepayable: 11353.68", Windows.PdfText(Pdf));
        }

        [Fact]
        public void EMailForARequestIsAddressedToTheApplicant()
        {
            string Pdf = Path.Combine(Temp, "PeerFin Quotation Quote.pdf");
            File.Delete(Pdf);

            clsPeerFin.EMailPeerFinQuote(Request, Quote);

            frmSendMailC Mail = Windows.TakeOpen<frmSendMailC>();
            // A request mail is Normal type with MTypeNumber "0" and goes to the applicant's own
            // address, since no customer record is involved.
            Assert.Equal(MelvinixCore.Classes.eNums.MailType.Normal, Mail.MType);
            Assert.Equal("0", Mail.MTypeNumber);
            Assert.Equal("jane@example.com", Mail.SendTo);
            Assert.Equal("PeerFin Quotation", Mail.iSubject);
            Assert.Equal(Pdf, Mail.MailAttachment.Replace('\\', '/'));
            Assert.Contains("Jane Doe", Windows.PdfText(Pdf));
        }
    }
}
