/*
 * Exercises the customer statement routines of CustomerStatement against a throwaway database:
 * cut-off dates, balances brought forward, statement and ledger rows, legal statements, ageing,
 * previews, printing and mailing. The constructor seeds one customer, four journals placed around
 * the current cut-off and one journal for another client, and every expected figure is derived
 * from those rows. Print and preview calls run inside Windows.CloseModals, and the tests read back
 * the text of the windows they raised. Mail tests delete the target PDF first, then read it back
 * and take the open frmSendMailC. xUnit makes a new instance per test, so each test starts from a
 * fresh TestDatabase.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using MelvinixCore;
using SolriTec.Classes;
using Xunit;
using static SolriTec.Classes.CustomerStatement;

namespace SolriTec.Tests
{
    public class StatementTests
    {
        /// <summary>
        /// A new instance, and so a new database file, is built for each test, so one test's
        /// updates to Parameters or deletes from Journal never reach another.
        /// </summary>
        readonly TestDatabase Db = new TestDatabase();
        /// <summary>
        /// Folder beside the executable where the PDF, PNG and HTML outputs under test are
        /// expected; TestDatabase creates it.
        /// </summary>
        readonly string TempFolder = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Temp");
        // The last statement day passed; the journals lie around it.
        readonly DateTime Cut;

        public StatementTests()
        {
            // Statement day 25 fixes the cut-off that GetCalcDate returns below, so it must be set
            // before Cut is read.
            Db.Execute("UPDATE Parameters SET StatementDay = 25");
            Db.Execute("INSERT INTO Customer (CustomerNumber, CustomerName, Title, EmailAddress) VALUES ('C001', 'Bob', 'Mr', 'bob@example.com')");
            Cut = GetCalcDate(StatementPeriod.Current);
            // Layout as amount/IntAmount/balance: INV0 100/90 forty days before the cut-off, INV5
            // 50/50 at midnight of the cut-off day, PAY1 -80/-80 one hour past the 23:59:59
            // cut-off, and INV1 200/180 two days after. Up to the cut-off the plain total is 150
            // and the IntAmount total is 140.
            Journal(Cut.AddDays(-40), "INV0", 100, 90, 100);
            Journal(Cut.Date, "INV5", 50, 50, 150);
            Journal(Cut.AddHours(1), "PAY1", -80, -80, 70);
            Journal(Cut.AddDays(2), "INV1", 200, 180, 270);
            // Another client's 999 entry must stay out of every C001 figure; for example, the
            // current balance is 270, not 1269.
            Db.Execute("INSERT INTO Journal (Client, JournalDate, Amount) VALUES ('C002', @p0, 999)", Cut.AddDays(1));
        }

        /// <summary>
        /// Writes one C001 journal with the given running Balance. The Reason is 'Why ' plus the
        /// reference, so ledger rows can be matched back to their journal.
        /// </summary>
        void Journal(DateTime Date, string Reference, double Amount, double IntAmount, double Balance)
        {
            Db.Execute("INSERT INTO Journal (Client, JournalDate, JournalDesc, Reference, Amount, IntAmount, Balance, Reason) VALUES ('C001', @p0, 'Entry', @p1, @p2, @p3, @p4, @p5)",
                Date, Reference, Amount, IntAmount, Balance, "Why " + Reference);
        }

        /// <summary>
        /// Renders each row as 'reference debit/credit/balance' and uses the description when the
        /// reference is empty, which is how the 'Balance B/F' row appears in the expected strings.
        /// </summary>
        static string Rows(IEnumerable<CStatement> Statement)
        {
            return string.Join(", ", Statement.Select(r => (r.Reference == "" ? r.Description : r.Reference) + " " + r.Debit + "/" + r.Credit + "/" + r.Balance));
        }

        [Fact]
        public void CutOffIsTheStatementDayOnceItHasPassedAndAMonthBackPerPeriod()
        {
            // Day 1 and today's day cover both sides of the rule. A statement day before today has
            // passed this month, but today's own day has not, so its cut-off falls in the previous
            // month. On the 1st, both passes test the previous-month case.
            foreach (int Day in new[] { 1, DateTime.Now.Day })
            {
                Db.Execute("UPDATE Parameters SET StatementDay = @p0", Day);
                DateTime Close = new DateTime(DateTime.Now.Year, DateTime.Now.Month, Day, 23, 59, 59);
                // Example: on the 15th, day 1 gives Back 0 and a cut-off of the 1st at 23:59:59
                // this month, while day 15 gives Back 1 and the 15th of last month.
                int Back = Day < DateTime.Now.Day ? 0 : 1;

                Assert.Equal(Close.AddMonths(-Back), GetCalcDate(StatementPeriod.Current));
                // Days30 steps one month further back and Days120 four months, while ByDate uses
                // the same cut-off as Current.
                Assert.Equal(Close.AddMonths(-Back - 1), GetCalcDate(StatementPeriod.Days30));
                Assert.Equal(Close.AddMonths(-Back - 4), GetCalcDate(StatementPeriod.Days120));
                Assert.Equal(Close.AddMonths(-Back), GetCalcDate(StatementPeriod.ByDate));
            }
        }

        [Fact]
        public void CutOffHoldsInAMonthFirstCultureAndForADayPastTheMonthsEnd()
        {
            // Under a month-first culture the cut-off must still equal Cut, which was computed
            // under the runner's own culture. The finally block restores the thread culture for
            // later tests.
            System.Globalization.CultureInfo Culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            try
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                Assert.Equal(Cut, GetCalcDate(StatementPeriod.Current));
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = Culture;
            }

            Db.Execute("UPDATE Parameters SET StatementDay = 31");
            // Day 31 is never before today, so the cut-off is last month. The expected value is
            // this month's last day moved back one month, which AddMonths clamps: 31 March becomes
            // 28 or 29 February, and 30 April becomes 30 March.
            Assert.Equal(new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month), 23, 59, 59).AddMonths(-1), GetCalcDate(StatementPeriod.Current));
        }

        [Fact]
        public void BalancesSumTheJournalsUpToTheCutOffOrBeforeTheFromDate()
        {
            // Current: INV0 100 + INV5 50 = 150 up to the cut-off; on IntAmount, 90 + 50 = 140.
            Assert.Equal(150, GetBalanceBF("C001", StatementPeriod.Current, false));
            Assert.Equal(140, GetBalanceBF("C001", StatementPeriod.Current, true));
            // The Days30 cut-off is a month earlier, which leaves only INV0 before it; All brings
            // nothing forward.
            Assert.Equal(100, GetBalanceBF("C001", StatementPeriod.Days30, false));
            Assert.Equal(0, GetBalanceBF("C001", StatementPeriod.All, false));
            // By date, only journals strictly before the from date count, so INV5 at exactly
            // Cut.Date is left out: 100, or 90 on IntAmount.
            Assert.Equal(100, GetBalanceBFByDate("C001", Cut.Date, false));
            Assert.Equal(90, GetBalanceBFByDate("C001", Cut.Date, true));
            // Every C001 journal: 100 + 50 - 80 + 200 = 270.
            Assert.Equal(270, GetCurrentBalance("C001"));

            // Without a statement day, the brought-forward balance is expected to be zero.
            Db.Execute("UPDATE Parameters SET StatementDay = NULL");
            Assert.Equal(0, GetBalanceBF("C001", StatementPeriod.Current, false));
        }

        [Fact]
        public void PeriodStatementIsTheBalanceBroughtForwardThenTheJournalsAfterTheCutOff()
        {
            // With the by-date flag off, the first row is the brought-forward 150, dated at the
            // cut-off, and the journals after the cut-off follow in date order.
            List<CStatement> Statement = GetStatement("C001", StatementPeriod.Current, false, Cut, Cut, false);

            // Negative amounts appear as positive credits, and each row's balance is the journal's
            // stored Balance.
            Assert.Equal("Balance B/F 150/0/150, PAY1 0/80/70, INV1 200/0/270", Rows(Statement));
            Assert.Equal(Cut, Statement[0].JournalDate);
            // On IntAmount, the debits and the brought-forward figure come from IntAmount (140,
            // 180), while the balances stay the stored 70 and 270.
            Assert.Equal("Balance B/F 140/0/140, PAY1 0/80/70, INV1 180/0/270", Rows(GetStatement("C001", StatementPeriod.Current, false, Cut, Cut, true)));
            Assert.Equal("Balance B/F 100/0/100, INV5 50/0/150, PAY1 0/80/70, INV1 200/0/270", Rows(GetStatement("C001", StatementPeriod.Days30, false, Cut, Cut, false)));
            // All gives no brought-forward row and lists every C001 journal from INV0 on, here
            // even with the by-date flag set.
            Assert.Equal("INV0 100/0/100, INV5 50/0/150, PAY1 0/80/70, INV1 200/0/270", Rows(GetStatement("C001", StatementPeriod.All, true, Cut, Cut, false)));
        }

        [Fact]
        public void ByDateStatementsListTheRangeWithBothEndsIn()
        {
            // By date, both ends are inclusive: INV5 at the from date and PAY1 at the to date are
            // listed, but INV1 after the range is not. The brought-forward 100 row is dated at the
            // from date.
            List<CStatement> Statement = GetStatement("C001", StatementPeriod.Current, true, Cut.Date, Cut.AddHours(1), false);

            Assert.Equal("Balance B/F 100/0/100, INV5 50/0/150, PAY1 0/80/70", Rows(Statement));
            Assert.Equal(Cut.Date, Statement[0].JournalDate);
            // GetStatementByDate returns the same range without the brought-forward row.
            Assert.Equal("INV5 50/0/150, PAY1 0/80/70", Rows(GetStatementByDate("C001", Cut.Date, Cut.AddHours(1), false)));
            // The ledger form splits the range's journals into Credit and Debit, here on
            // IntAmount, and carries each journal's Reason.
            List<CStatementLedger> Ledger = GetStatementByDateLedger("C001", Cut.AddHours(1), Cut.AddDays(3), true);
            Assert.Equal(new[] { "Why PAY1 80 0", "Why INV1 0 180" }, Ledger.Select(r => r.Reason + " " + r.Credit + " " + r.Debit));
        }

        [Fact]
        public void LegalStatementReadsTheLegalJournals()
        {
            // Legal journals: a 500 summons ten days before the cut-off and a -200 payment one
            // hour after it. So 500 is brought forward on Current and nothing on All.
            Db.Execute("INSERT INTO JournalLegal (Client, JournalDate, JournalDesc, Reference, Amount, Balance) VALUES ('C001', @p0, 'Summons', 'L1', 500, 500), ('C001', @p1, 'Paid', 'L2', -200, 300)", Cut.AddDays(-10), Cut.AddHours(1));

            Assert.Equal(500, GetLegalBalanceBF("C001", StatementPeriod.Current));
            Assert.Equal(0, GetLegalBalanceBF("C001", StatementPeriod.All));
            Assert.Equal("Balance B/F 500/0/500, L2 0/200/300", Rows(GetLegalStatement("C001", StatementPeriod.Current)));
            Assert.Equal("L1 500/0/500, L2 0/200/300", Rows(GetLegalStatement("C001", StatementPeriod.All)));
        }

        /// <summary>
        /// Joins the five ageing buckets, current first and oldest last, for one-line comparisons.
        /// </summary>
        static string Ageing(CustAgeing A)
        {
            return A.AgeingBalC + " " + A.AgeingBal30 + " " + A.AgeingBal60 + " " + A.AgeingBal90 + " " + A.AgeingBal120;
        }

        [Fact]
        public void AgeingByDaysKeepsCreditsInTheirOwnBucketOnlyWhenAsked()
        {
            // Clears the constructor's journals, so only the four entries below feed the ageing.
            Db.Execute("DELETE FROM Journal");
            Db.Execute("INSERT INTO Journal (Client, JournalDate, Amount) VALUES ('C001', @p0, 100), ('C001', @p1, 200), ('C001', @p2, 300), ('C001', @p3, -250)",
                DateTime.Now.AddDays(-5), DateTime.Now.AddDays(-35), DateTime.Now.AddDays(-130), DateTime.Now.AddDays(-10));

            // With both flags set, the -250 credit stays in the current bucket: 100 - 250 = -150,
            // with 200 at 35 days and 300 at 130 days.
            Assert.Equal("-150 200 0 0 300", Ageing(GetCustAgeing("C001", true, true, Cut, Cut)));
            // With both flags clear, the credit comes off the oldest bucket instead: 300 - 250 =
            // 50, and the current bucket keeps 100.
            Assert.Equal("100 200 0 0 50", Ageing(GetCustAgeing("C001", false, false, Cut, Cut)));
        }

        [Fact]
        public void AgeingByStatementMonthsOrAsAtTheToDate()
        {
            Db.Execute("UPDATE Parameters SET CustAgeingByStatementDate = 1");
            Db.Execute("DELETE FROM Journal");
            DateTime Cut30 = GetCalcDate(StatementPeriod.Days30);
            // Entries: 100 between the cut-off and now, 200 a day after the Days30 cut-off, 300 a
            // day before the Days120 cut-off, and a -250 credit a minute ago.
            Db.Execute("INSERT INTO Journal (Client, JournalDate, Amount) VALUES ('C001', @p0, 100), ('C001', @p1, 200), ('C001', @p2, 300), ('C001', @p3, -250)",
                Cut.AddSeconds((DateTime.Now - Cut).TotalSeconds / 2), Cut30.AddDays(1), GetCalcDate(StatementPeriod.Days120).AddDays(-1), DateTime.Now.AddMinutes(-1));

            // Same outcome as by days: 100 current, 200 one month back, and the credit taken off
            // the oldest, 300 - 250 = 50.
            Assert.Equal("100 200 0 0 50", Ageing(GetCustAgeing("C001", false, false, Cut, Cut)));
            // As at two days past the Days30 cut-off, the 100 and the -250 fall after the to date
            // and drop out. The 200 then counts as current and the 300 stays oldest.
            Assert.Equal("200 0 0 0 300", Ageing(GetCustAgeing("C001", false, true, Cut, Cut30.AddDays(2))));
            Db.Execute("UPDATE Parameters SET CustAgeingByStatementDate = 0");
            // The as-at result is expected to be the same with the parameter off.
            Assert.Equal("200 0 0 0 300", Ageing(GetCustAgeing("C001", false, true, Cut, Cut30.AddDays(2))));
            using (MelvinixDataLib.MelvinixDataContext dc = new MelvinixDataLib.MelvinixDataContext())
            {
                // The customer's stored Ageing05 is expected to keep the 50 from the first call,
                // so the as-at calls must not write their 300 there.
                Assert.Equal(50, dc.Customers.Single().Ageing05);
            }
        }

        [Fact]
        public void PreviewShowsTheRowsTheCustomerAndTheAgeingAsAtTheToDate()
        {
            // ByDate preview from midnight of the cut-off day to an hour past the cut-off; exactly
            // one window, the preview, is expected.
            string Shown = Windows.CloseModals(() => PrintStatement("C001", StatementPeriod.ByDate, true, true, Cut.Date, Cut.AddHours(1), false)).Single();

            Assert.Contains("STATEMENT", Shown);
            // The statement date shown is the to date.
            Assert.Contains("StatementDate: " + Cut.AddHours(1), Shown);
            Assert.Contains("Balance B/F | 100 | 0 | 100", Shown);
            Assert.Contains("PAY1 | Entry | 0 | 80 | 70", Shown);
            Assert.Contains("CustomerName: Bob", Shown);
            // The 20 matches INV0's 100 less PAY1's 80 credit.
            Assert.Contains("AgeingBal60: 20", Shown);
        }

        [Fact]
        public void PrintGoesToTheA4PrinterOrShowsOfflineOrTheError()
        {
            // Snapshot of jobs already printed, so WaitForPrinted returns only the output of the
            // call below.
            string[] Before = Windows.Printed();
            // Printing to the user's A4 queue is expected to raise no window.
            Assert.Empty(Windows.CloseModals(() => PrintStatement("C001", StatementPeriod.Current, false, false, Cut, Cut, false)));
            Assert.Contains("STATEMENT", Windows.WaitForPrinted(Before));

            // With a printer name that is not installed, each of the three print routines is
            // expected to show a single 'Printer Offline' message instead.
            Db.Execute("UPDATE Users SET A4Printer = 'NoSuchPrinter'");
            Assert.Contains("Printer Offline", Windows.CloseModals(() => PrintStatement("C001", StatementPeriod.Current, false, false, Cut, Cut, false)).Single());
            Assert.Contains("Printer Offline", Windows.CloseModals(() => PrintLegalStatement("C001", StatementPeriod.Current, false)).Single());
            Assert.Contains("Printer Offline", Windows.CloseModals(() => PrintStatementWithInvoices("C001", StatementPeriod.Current, false, Cut, Cut, false, false)).Single());

            Db.Execute("UPDATE Parameters SET StatementDay = NULL");
            // Without a statement day, the print is expected to stop at one message whose text
            // starts with 'Info'.
            Assert.StartsWith("Info", Windows.CloseModals(() => PrintStatement("C001", StatementPeriod.Current, true, false, Cut, Cut, false)).Single());
        }

        [Fact]
        public void LegalStatementPreviewsAndMails()
        {
            // This legal journal has no JournalDesc, yet the preview and the PDF must still show
            // its 0 | 200 | 300 row.
            Db.Execute("INSERT INTO JournalLegal (Client, JournalDate, Reference, Amount, Balance) VALUES ('C001', @p0, 'L2', -200, 300)", Cut.AddHours(1));
            string Pdf = Path.Combine(TempFolder, "LegalStatementC001.pdf");
            // Deleting the file first means the file read below can only be the one this call
            // writes.
            File.Delete(Pdf);

            Assert.Contains("| 0 | 200 | 300", Windows.CloseModals(() => PrintLegalStatement("C001", StatementPeriod.Current, true)).Single());
            EMailLegalStatement("C001", StatementPeriod.Current);

            frmSendMailC Mail = Windows.TakeOpen<frmSendMailC>();
            Assert.Equal("CC001/LEGALSTATEMENT/C001", Mail.iSubject);
            // Backslashes are turned into forward slashes before the comparison with the
            // Path.Combine result, so either separator style in the form's path passes.
            Assert.Equal(Pdf, Mail.PDFFile.Replace('\\', '/'));
            Assert.Contains("| 0 | 200 | 300", Windows.PdfText(Pdf));
        }

        [Fact]
        public void EMailWritesThePdfAndOpensTheMailForm()
        {
            string Pdf = Path.Combine(TempFolder, "StatementC001.pdf");
            File.Delete(Pdf);

            EMailStatement("C001", StatementPeriod.Current, false, Cut, Cut, false);

            frmSendMailC Mail = Windows.TakeOpen<frmSendMailC>();
            Assert.Equal("CC001/STATEMENT/C001", Mail.iSubject);
            Assert.Equal("C001", Mail.MTypeNumber);
            Assert.Contains("INV1 | Entry | 200 | 0 | 270", Windows.PdfText(Pdf));
        }

        /// <summary>
        /// INV1 and IBT1 fall after the cut-off, and INV0 and IBT0 the day before it. A Current
        /// statement should attach only the first pair, while a range starting two days earlier
        /// takes both pairs.
        /// </summary>
        void Invoices()
        {
            Db.Execute("INSERT INTO TermsCond (DocName, TermsConditions) VALUES ('INVOICE', 'Goods stay ours')");
            Db.Execute("INSERT INTO InvoiceHeader (InvoiceNumber, CustomerNumber, UseAddr2, ClosedDate) VALUES ('INV1', 'C001', 0, @p0), ('INV0', 'C001', 0, @p1)", Cut.AddHours(2), Cut.AddDays(-1));
            Db.Execute("INSERT INTO InvoiceLine (InvoiceNumber, Description) VALUES ('INV1', 'Shirt')");
            Db.Execute("INSERT INTO TransfersIBTHeader (IBTNumber, CustomerNumber, IBTDate) VALUES ('IBT1', 'C001', @p0), ('IBT0', 'C001', @p1)", Cut.AddHours(3), Cut.AddDays(-1));
        }

        [Fact]
        public void WithInvoicesTheInvoicesAndTransfersSinceTheStartFollowWithPageNumbersRunningOn()
        {
            Invoices();

            string Shown = Windows.CloseModals(() => PrintStatementWithInvoices("C001", StatementPeriod.Current, false, Cut, Cut, true, false)).Single();

            // Order of the combined output: statement, then invoice, then transfer note.
            Assert.True(Shown.IndexOf("Balance B/F") < Shown.IndexOf("InvoiceNumber: INV1") && Shown.IndexOf("InvoiceNumber: INV1") < Shown.IndexOf("TRANSFER NOTE"));
            int Count = Regex.Matches(Shown, @"Page \d+ of").Count;
            Assert.True(Count >= 3);
            // Page numbers run across the whole document: with at least three pages, every n up to
            // the count must appear as 'Page n of count'.
            Assert.All(Enumerable.Range(1, Count), n => Assert.Contains("Page " + n + " of " + Count, Shown));
            Assert.DoesNotContain("INV0", Shown);
            Assert.DoesNotContain("IBT0", Shown);
        }

        [Fact]
        public void WithInvoicesByDateStartsAtTheFromDateAndMails()
        {
            Invoices();
            string Pdf = Path.Combine(TempFolder, "StatementC001.pdf");
            File.Delete(Pdf);

            // By date from two days before the cut-off, so INV0 and IBT0, dated the day before,
            // are now included.
            EMailStatementWithInvoices("C001", StatementPeriod.ByDate, true, Cut.AddDays(-2), Cut.AddDays(3), false);

            Assert.Equal("CC001/STATEMENT/C001", Windows.TakeOpen<frmSendMailC>().iSubject);
            string Text = Windows.PdfText(Pdf);
            Assert.Contains("InvoiceNumber: INV0", Text);
            Assert.Contains("IBT0", Text);
        }

        [Fact]
        public void DirectMailsUseTheCallersParametersAndAreRefusedAtTheLicence()
        {
            Invoices();
            string Pdf = Path.Combine(TempFolder, "StatementC001.pdf");
            // The caller's trading name, not the database's, must appear in the PDF.
            GenPrinting.ReportParameters RP = new GenPrinting.ReportParameters { TradingName = "Caller Trading" };
            bool Success = true;
            File.Delete(Pdf);

            // The send is expected to report Success false, yet the PDF is still written.
            EMailStatementDirect("C001", "a@example.com", "bob@example.com", "Hello", StatementPeriod.Current, false, Cut, Cut, RP, false, out Success);

            Assert.False(Success);
            Assert.Contains("TradingName: Caller Trading", Windows.PdfText(Pdf));
            File.Delete(Pdf);
            Success = true;

            // With All as the second period, the attached invoices include INV0 from before the
            // cut-off.
            EMailStatementWithInvoicesStatement("C001", "a@example.com", "bob@example.com", "Hello", StatementPeriod.Current, StatementPeriod.All, false, Cut, Cut, RP, false, out Success);

            Assert.False(Success);
            Assert.Contains("InvoiceNumber: INV0", Windows.PdfText(Pdf));
        }

        [Fact]
        public void WebInvoiceMailHasTheFirstPageImageKindRegardsAndTheSignature()
        {
            Invoices();
            // Eighty extra Sock lines push the invoice to four pages.
            for (int i = 0; i < 80; i++)
            {
                Db.Execute("INSERT INTO InvoiceLine (InvoiceNumber, Description) VALUES ('INV1', 'Sock')");
            }
            // The RTF signature is stored under the upper-cased user name, and its text is
            // expected after 'Kind Regards' in the HTML body.
            Db.Execute("INSERT INTO UserSignature (UserName, Signature) VALUES (@p0, @p1)", Environment.UserName.ToUpper(), System.Text.Encoding.ASCII.GetBytes(@"{\rtf1 Jane Clerk\par}"));
            bool Success = true;

            EMailWebStatementWithInvoiceDirect("C001", "a@example.com", "bob@example.com", "Your order", StatementPeriod.Current, false, Cut, Cut, out Success, "INV1", 7, " SO55 ");

            Assert.False(Success);
            string Text = Windows.PdfText(Path.Combine(TempFolder, "InvoiceC001.pdf"));
            // Each Sock line must appear exactly once, on its own text line.
            Assert.Equal(80, Text.Split('\n').Count(l => l.Contains("Sock")));
            Assert.Contains("Page 4 of 4", Text);
            // The first-page PNG is read through a byte copy so no file handle stays open, and it
            // is expected to be wider than tall.
            using (Image Png = Image.FromStream(new MemoryStream(File.ReadAllBytes(Path.Combine(TempFolder, "InvoiceC001.png")))))
            {
                Assert.True(Png.Width > Png.Height);
            }
            string Html = File.ReadAllText(Path.Combine(TempFolder, "temp.html"));
            // Body order: the message, the inline base64 PNG, Kind Regards, then the signature's
            // plain text.
            Assert.Matches("Your order<br/><br/><img src=\"data:image/png;base64,[^\"]+\"/><br/><br/>Kind Regards<br/>Jane Clerk", Html);
        }

        [Fact]
        public void CreateStatementReportBindsTheCallersAgeingAndParameters()
        {
            // A caller-made ageing with one marked value, so Assert.Same can prove the report
            // binds this object and not a recomputed one.
            CustAgeing Ageing = new CustAgeing { AgeingBal60 = 42 };

            Reports.rptCustStatement Report = CreateStatementReport("C001", StatementPeriod.Current, true, Cut.Date, Cut.AddDays(5), Ageing, new GenPrinting.ReportParameters { TradingName = "Caller Trading" }, null, false);

            Assert.Same(Ageing, Report.bsAgeing.DataSource);
            Assert.Equal("Caller Trading", ((GenPrinting.ReportParameters)Report.bsReportParameters.DataSource).TradingName);
            // Four rows: the brought-forward 100, then INV5, PAY1 and INV1, from the cut-off day
            // through five days later.
            Assert.Equal(4, ((List<CStatement>)Report.bsStatement.DataSource).Count);
            // The report's first parameter is the to date.
            Assert.Equal(Cut.AddDays(5), Report.Parameters[0].Value);
        }
    }
}
