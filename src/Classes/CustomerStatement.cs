/*
 * Builds customer statement data from the journal tables and turns it into DevExpress statement
 * reports that are previewed, printed, exported to PDF or e-mailed. GetCalcDate turns a
 * StatementPeriod into a cutoff date tied to the configured statement day. GetBalanceBF and its
 * variants sum journals up to that cutoff, and GetStatement lists the journals after it, with a
 * Balance B/F row in front. GetCustAgeing refreshes and reads the ageing buckets. The print and
 * e-mail methods bind the statement rows, ageing, report parameters and customer details to the
 * report's binding sources. Generated PDFs, images and signature files go to a Temp folder beside
 * the executable, named by the trimmed customer number, so repeated runs for one customer reuse
 * the same file name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Drawing.Imaging;

using MelvinixDataLib;
using EASendMail;

namespace SolriTec.Classes
{
    /// <summary>
    /// Every member is static and opens its own data context for each query, so no database state
    /// carries over between calls. The only thing the methods share is the Temp folder under the
    /// executable's directory.
    /// </summary>
    public static class CustomerStatement
    {
        /// <summary>
        /// The numeric values are not used as day counts. GetCalcDate maps Current to Days120 onto
        /// zero to four statement months back, and All onto five.
        /// </summary>
        public enum StatementPeriod
        {
            Current = 0,
            Days30 = 1,
            Days60 = 2,
            Days90 = 3,
            Days120 = 4,
            /// <summary>
            /// Callers check for All before using a cutoff: it lists every journal and gets no
            /// Balance B/F row.
            /// </summary>
            All = 5,
            /// <summary>
            /// GetCalcDate has no case for ByDate, so it yields the same cutoff as Current.
            /// Date-range behaviour comes from the separate ByDate flag in GetStatement, and the
            /// invoice methods check this member to use DateFrom instead.
            /// </summary>
            ByDate = 6
        }

        /// <summary>
        /// Returns the brought-forward balance as the sum of the customer's journal amounts dated
        /// on or before the period cutoff, with the cutoff boundary inclusive. IsConsStatement
        /// switches the summed column from Amount to IntAmount. GetStatement uses the result for
        /// the Debit and Balance of its Balance B/F row.
        /// </summary>
        public static double GetBalanceBF(string CustNumber, StatementPeriod Period, bool IsConsStatement)
        {
            DateTime CalcDate;

            double CBalance = 0;

            // For All the statement starts from the first journal, so nothing is brought forward
            // and the database is not queried.
            if (Period == StatementPeriod.All)
            {
                CBalance = 0;
            }
            else
            {
                try
                {


                    // GetCalcDate is called inside the try, so a failure while building the
                    // cutoff, such as no statement day being set, also ends with 0.
                    CalcDate = GetCalcDate(Period);




                    using (DataDataContext dc = new DataDataContext())
                    {
                        // IntAmount is summed for consolidated statements. The listing in
                        // GetStatement switches on the same flag, so the opening balance and the
                        // rows always come from the same column.
                        if (IsConsStatement)
                        {
                            CBalance = dc.Journals.Where(J => J.JournalDate <= CalcDate && J.Client == CustNumber).Select(J => (double)J.IntAmount).Sum();
                        }
                        else
                        {
                            CBalance = dc.Journals.Where(J => J.JournalDate <= CalcDate && J.Client == CustNumber).Select(J => (double)J.Amount).Sum();
                        }
                    }



                }
                catch (Exception) { }
            }


            // Any exception from the cutoff or the query is swallowed, and the caller then gets 0
            // as the balance.
            return CBalance;
        }

        /// <summary>
        /// Same sum as GetBalanceBF, but the cutoff is FromDate itself, with journals dated before
        /// it included, as the range listing starts on it. It is used when GetStatement is asked
        /// for an explicit date range.
        /// Failures are swallowed and return 0.
        /// </summary>
        public static double GetBalanceBFByDate(string CustNumber, DateTime FromDate, bool IsConsStatement)
        {
            DateTime CalcDate;

            double CBalance = 0;


            try
            {

                CalcDate = FromDate;



                using (DataDataContext dc = new DataDataContext())
                {
                    if (IsConsStatement)
                    {
                        CBalance = dc.Journals.Where(J => J.JournalDate < CalcDate && J.Client == CustNumber).Select(J => (double)J.IntAmount).Sum();
                    }
                    else
                    {
                        CBalance = dc.Journals.Where(J => J.JournalDate < CalcDate && J.Client == CustNumber).Select(J => (double)J.Amount).Sum();
                    }
                }



            }
            catch (Exception) { }


            return CBalance;
        }

        /// <summary>
        /// Sums every journal Amount for the customer with no date limit, so the result is the full
        /// running balance. It always uses Amount, even for consolidated customers, and returns 0
        /// on any failure.
        /// </summary>
        public static double GetCurrentBalance(string CustNumber)
        {

            double CBalance = 0;


            try
            {

                using (DataDataContext dc = new DataDataContext())
                {
                    CBalance = dc.Journals.Where(J =>  J.Client == CustNumber).Select(J => (double)J.Amount).Sum();
                }



            }
            catch (Exception) { }


            return CBalance;
        }

        /// <summary>
        /// Legal-statement counterpart of GetBalanceBF: it sums Amount from JournalLegals up to the
        /// period cutoff, inclusive, and has no consolidated option. All and any failure both give
        /// 0.
        /// </summary>
        public static double GetLegalBalanceBF(string CustNumber, StatementPeriod Period)
        {
            DateTime CalcDate;

            double CBalance = 0;

            if (Period == StatementPeriod.All)
            {
                CBalance = 0;
            }
            else
            {
                try
                {


                    CalcDate = GetCalcDate(Period);


                    using (DataDataContext dc = new DataDataContext())
                    {
                        CBalance = dc.JournalLegals.Where(J => J.JournalDate <= CalcDate && J.Client == CustNumber).Select(J => (double)J.Amount).Sum();
                    }



                }
                catch (Exception) { }
            }


            return CBalance;
        }

        /// <summary>
        /// Builds the statement rows for the report. The opening balance comes from
        /// GetBalanceBFByDate when ByDate is set, otherwise from GetBalanceBF. Journals are then
        /// listed for the whole history (Period All), the FromDate..DateTo range (ByDate), or
        /// everything from the period cutoff onward. Unlike the balance helpers, the listing
        /// queries have no try/catch, so database errors reach the caller.
        /// </summary>
        public static List<CStatement> GetStatement(string CustNumber, StatementPeriod Period,bool ByDate, DateTime FromDate, DateTime DateTo, bool IsConsStatement)
        {
            List<CStatement> CStatements = new List<CStatement>(); 
            DateTime CalcDate;

            double CBalance = 0;

            // The opening balance is worked out before the branch below, so it runs even on the
            // All path, which does not use it.
            if (ByDate)
            {
                CBalance = GetBalanceBFByDate(CustNumber, FromDate, IsConsStatement);
            }
                else
                {
                    CBalance = GetBalanceBF(CustNumber, Period, IsConsStatement);
                }

                // Period All is tested before ByDate, so All wins even when ByDate is true and
                // returns the full history with no B/F row.
                if (Period == StatementPeriod.All)
                {
                    using (DataDataContext dc = new DataDataContext())
                    {
                        if (IsConsStatement)
                        {
                            // Signed amounts are split into two positive columns: for example,
                            // IntAmount -150 gives Credit 150 and Debit 0, and 200 gives Debit 200
                            // and Credit 0. A zero amount leaves both at 0. Balance is the stored
                            // journal balance, not recalculated here. Rows are sorted by
                            // JournalDate only, so rows on the same date come back in whatever
                            // order the database returns.
                            CStatements = dc.Journals.Where(x => x.Client == CustNumber).Select(JNL => new CStatement
                            {
                                Balance = JNL.Balance,
                                Credit = JNL.IntAmount < 0 ? JNL.IntAmount * -1 : 0,
                                Debit = JNL.IntAmount > 0 ? JNL.IntAmount : 0,
                                JournalDate = JNL.JournalDate,
                                Description = JNL.JournalDesc,
                                Reference = JNL.Reference
                            }).OrderBy(x => x.JournalDate).ToList();
                        }
                        else
                        {
                            CStatements = dc.Journals.Where(x => x.Client == CustNumber).Select(JNL => new CStatement
                            {
                                Balance = JNL.Balance,
                                Credit = JNL.Amount < 0 ? JNL.Amount * -1 : 0,
                                Debit = JNL.Amount > 0 ? JNL.Amount : 0,
                                JournalDate = JNL.JournalDate,
                                Description = JNL.JournalDesc,
                                Reference = JNL.Reference
                            }).OrderBy(x => x.JournalDate).ToList();
                        }
                    }
                }
                    else
                        if (ByDate)
                        {
                            using (DataDataContext dc = new DataDataContext())
                            {
                                if (IsConsStatement)
                                {
                                    // Both ends of the range are inclusive. A DateTo with a
                                    // midnight time part leaves out journals later that same day.
                                    CStatements = dc.Journals.Where(x => x.Client == CustNumber && x.JournalDate >= FromDate && x.JournalDate <= DateTo).Select(JNL => new CStatement
                                   {
                                       Balance = JNL.Balance,
                                       Credit = JNL.IntAmount < 0 ? JNL.IntAmount * -1 : 0,
                                       Debit = JNL.IntAmount > 0 ? JNL.IntAmount : 0,
                                       JournalDate = JNL.JournalDate,
                                       Description = JNL.JournalDesc,
                                       Reference = JNL.Reference
                                   }).OrderBy(x => x.JournalDate).ToList();
                                }
                                else
                                {
                                    CStatements = dc.Journals.Where(x => x.Client == CustNumber && x.JournalDate >= FromDate && x.JournalDate <= DateTo).Select(JNL => new CStatement
                                   {
                                       Balance = JNL.Balance,
                                       Credit = JNL.Amount < 0 ? JNL.Amount * -1 : 0,
                                       Debit = JNL.Amount > 0 ? JNL.Amount : 0,
                                       JournalDate = JNL.JournalDate,
                                       Description = JNL.JournalDesc,
                                       Reference = JNL.Reference
                                   }).OrderBy(x => x.JournalDate).ToList();
                                }

                                // The opening balance is shown as a debit even when it is
                                // negative. For example, a B/F of -80 appears as Debit -80, Credit
                                // 0 and Balance -80.
                                CStatement NewCS = new CStatement();
                                NewCS.Balance = CBalance;
                                NewCS.Credit = 0;
                                NewCS.Debit = CBalance;
                                NewCS.Description = "Balance B/F";
                                NewCS.Reference = "";
                                NewCS.JournalDate = FromDate;

                                // The list has already been sorted by date, so inserting at index
                                // 0 keeps the B/F row first regardless of its date.
                                CStatements.Insert(0, NewCS);
                            }


                        }

                        else
                        {
                                // The period path lists journals dated on or after the cutoff.
                                // GetCalcDate runs outside any try here, so a failure in it
                                // propagates to the caller.
                                CalcDate = GetCalcDate(Period);
                                using (DataDataContext dc = new DataDataContext())
                                {
                                    if (IsConsStatement)
                                    {
                                        CStatements = dc.Journals.Where(x => x.Client == CustNumber && x.JournalDate >= CalcDate).Select(JNL => new CStatement
                               {
                                   Balance = JNL.Balance,
                                   Credit = JNL.IntAmount < 0 ? JNL.IntAmount * -1 : 0,
                                   Debit = JNL.IntAmount > 0 ? JNL.IntAmount : 0,
                                   JournalDate = JNL.JournalDate,
                                   Description = JNL.JournalDesc,
                                   Reference = JNL.Reference
                               }).OrderBy(x => x.JournalDate).ToList();
                                    }
                                    else
                                    {
                                        CStatements = dc.Journals.Where(x => x.Client == CustNumber && x.JournalDate >= CalcDate).Select(JNL => new CStatement
                                        {
                                            Balance = JNL.Balance,
                                            Credit = JNL.Amount < 0 ? JNL.Amount * -1 : 0,
                                            Debit = JNL.Amount > 0 ? JNL.Amount : 0,
                                            JournalDate = JNL.JournalDate,
                                            Description = JNL.JournalDesc,
                                            Reference = JNL.Reference
                                        }).OrderBy(x => x.JournalDate).ToList();
                                    }

                                    // Same B/F row as the ByDate branch, dated at the period
                                    // cutoff instead of FromDate.
                                    CStatement NewCS = new CStatement();
                                    NewCS.Balance = CBalance;
                                    NewCS.Credit = 0;
                                    NewCS.Debit = CBalance;
                                    NewCS.Description = "Balance B/F";
                                    NewCS.Reference = "";
                                    NewCS.JournalDate = CalcDate;

                                    CStatements.Insert(0, NewCS);
                                }
                            }




                    return CStatements;
        }


        /// <summary>
        /// Lists the customer's journals between FromDate and DateTo inclusive, with the same
        /// debit/credit split as GetStatement. It adds no Balance B/F row and has no try/catch.
        /// </summary>
        public static List<CStatement> GetStatementByDate(string CustNumber, DateTime FromDate, DateTime DateTo, bool IsConsStatement)
        {
            List<CStatement> CStatements = new List<CStatement>();


            using (DataDataContext dc = new DataDataContext())
            {
                if (IsConsStatement)
                {
                    CStatements = dc.Journals.Where(x => x.Client == CustNumber && x.JournalDate >= FromDate && x.JournalDate <= DateTo).Select(JNL => new CStatement
                    {
                        Balance = JNL.Balance,
                        Credit = JNL.IntAmount < 0 ? JNL.IntAmount * -1 : 0,
                        Debit = JNL.IntAmount > 0 ? JNL.IntAmount : 0,
                        JournalDate = JNL.JournalDate,
                        Description = JNL.JournalDesc,
                        Reference = JNL.Reference
                    }).OrderBy(x => x.JournalDate).ToList();
                }
                else
                {
                    CStatements = dc.Journals.Where(x => x.Client == CustNumber && x.JournalDate >= FromDate && x.JournalDate <= DateTo).Select(JNL => new CStatement
                    {
                        Balance = JNL.Balance,
                        Credit = JNL.Amount < 0 ? JNL.Amount * -1 : 0,
                        Debit = JNL.Amount > 0 ? JNL.Amount : 0,
                        JournalDate = JNL.JournalDate,
                        Description = JNL.JournalDesc,
                        Reference = JNL.Reference
                    }).OrderBy(x => x.JournalDate).ToList();
                }



            }


            return CStatements;
        }

        /// <summary>
        /// Same range query as GetStatementByDate, but the rows also carry the journal's Reason,
        /// filling CStatementLedger instead of CStatement.
        /// </summary>
        public static List<CStatementLedger> GetStatementByDateLedger(string CustNumber, DateTime FromDate, DateTime DateTo, bool IsConsStatement)
        {
            List<CStatementLedger> CStatements = new List<CStatementLedger>();


            using (DataDataContext dc = new DataDataContext())
            {
                if (IsConsStatement)
                {
                    CStatements = dc.Journals.Where(x => x.Client == CustNumber && x.JournalDate >= FromDate && x.JournalDate <= DateTo).Select(JNL => new CStatementLedger
                    {
                        Balance = JNL.Balance,
                        Credit = JNL.IntAmount < 0 ? JNL.IntAmount * -1 : 0,
                        Debit = JNL.IntAmount > 0 ? JNL.IntAmount : 0,
                        JournalDate = JNL.JournalDate,
                        Description = JNL.JournalDesc,
                        Reference = JNL.Reference,
                        Reason = JNL.Reason
                    }).OrderBy(x => x.JournalDate).ToList();
                }
                else
                {
                    CStatements = dc.Journals.Where(x => x.Client == CustNumber && x.JournalDate >= FromDate && x.JournalDate <= DateTo).Select(JNL => new CStatementLedger
                    {
                        Balance = JNL.Balance,
                        Credit = JNL.Amount < 0 ? JNL.Amount * -1 : 0,
                        Debit = JNL.Amount > 0 ? JNL.Amount : 0,
                        JournalDate = JNL.JournalDate,
                        Description = JNL.JournalDesc,
                        Reference = JNL.Reference,
                        Reason = JNL.Reason
                    }).OrderBy(x => x.JournalDate).ToList();
                }



            }


            return CStatements;
        }



        /// <summary>
        /// Legal version of GetStatement, reading JournalLegals and always using Amount. It has no
        /// date-range option: a ByDate period falls into the cutoff branch, where GetCalcDate
        /// treats it like Current.
        /// </summary>
        public static List<CStatement> GetLegalStatement(string CustNumber, StatementPeriod Period)
        {
            List<CStatement> CStatements = new List<CStatement>(); 
            DateTime CalcDate;

            // The B/F is computed before branching. For All it is 0 and no row is inserted.
            double CBalance = GetLegalBalanceBF(CustNumber, Period);

            if (Period == StatementPeriod.All)
            {
                using (DataDataContext dc = new DataDataContext())
                {
                    CStatements = dc.JournalLegals.Where(x => x.Client == CustNumber).Select(JNL => new CStatement
                        {
                            Balance = JNL.Balance,
                            Credit = JNL.Amount < 0 ? JNL.Amount * -1 : 0,
                            Debit = JNL.Amount > 0 ? JNL.Amount : 0,
                            JournalDate = JNL.JournalDate,
                            Description = JNL.JournalDesc,
                            Reference = JNL.Reference
                        }).OrderBy(x => x.JournalDate).ToList();
                }
            }
            else
            {
                // Lists legal journals dated on or after the cutoff and then puts the B/F row
                // first, as GetStatement does for periods.
                CalcDate = GetCalcDate(Period);
                using (DataDataContext dc = new DataDataContext())
                {
                    CStatements = dc.JournalLegals.Where(x => x.Client == CustNumber && x.JournalDate >= CalcDate).Select(JNL => new CStatement
                        {
                            Balance = JNL.Balance,
                            Credit = JNL.Amount < 0 ? JNL.Amount * -1 : 0,
                            Debit = JNL.Amount > 0 ? JNL.Amount : 0,
                            JournalDate = JNL.JournalDate,
                            Description = JNL.JournalDesc,
                            Reference = JNL.Reference
                        }).OrderBy(x => x.JournalDate).ToList();

                    CStatement NewCS = new CStatement();
                    NewCS.Balance = CBalance;
                    NewCS.Credit = 0;
                    NewCS.Debit = CBalance;
                    NewCS.Description = "Balance B/F";
                    NewCS.Reference = "";
                    NewCS.JournalDate = CalcDate;

                    CStatements.Insert(0, NewCS);
                }
            }


            return CStatements;
        }

        /// <summary>
        /// Row shape bound to the report's bsStatement source; the property names are what the
        /// report layout binds to.
        /// </summary>
        public class CStatement
        {
            public DateTime? JournalDate { get; set; }
            public string Reference { get; set; }
            public string Description { get; set; }
            public double? Debit { get; set; }
            public double? Credit { get; set; }
            /// <summary>
            /// Balance holds the journal's stored running balance, except in the B/F row, where it
            /// is the computed opening balance.
            /// </summary>
            public double? Balance { get; set; }
        }
        /// <summary>
        /// CStatement plus Reason, filled only by GetStatementByDateLedger.
        /// </summary>
        public class CStatementLedger
        {
            public DateTime? JournalDate { get; set; }
            public string Reference { get; set; }
            public string Description { get; set; }
            public double? Debit { get; set; }
            public double? Credit { get; set; }
            public double? Balance { get; set; }
            public string Reason { get; set; }
        }

        /// <summary>
        /// Returns the statement cutoff: this month's statement day at 23:59:59, moved back by
        /// Offset months. It moves back one extra month when that day has not yet passed. With
        /// statement day 25 and today the 10th, the 25th of this month is still ahead, so Current
        /// gives the 25th of last month and Days30 the 25th two months back. On the 28th, Current
        /// gives the 25th of this month.
        /// </summary>
        public static DateTime GetCalcDate(StatementPeriod Period)
        {
            DateTime CalcDate = DateTime.Now;
            int Offset = 0;
            switch (Period)
            {
                // Each step is one statement month. A period with no case, which is only ByDate,
                // keeps Offset 0.
                case StatementPeriod.Current:
                    Offset = 0;
                    break;
                case StatementPeriod.Days30:
                    Offset = 1;
                    break;
                case StatementPeriod.Days60:
                    Offset = 2;
                    break;
                case StatementPeriod.Days90:
                    Offset = 3;
                    break;
                case StatementPeriod.Days120:
                    Offset = 4;
                    break;
                case StatementPeriod.All:
                    Offset = 5;
                    break;

            }

            int Month = DateTime.Now.Month;
            int Year = DateTime.Now.Year;
            // The statement day comes from configuration in MelvinixDataLib and is used as the day
            // of the month.
            int StatementDay = MelvinixDataLib.FinancialDLLinq.GetStatementDay();
            // The date is built from its parts, whatever the culture. A statement day that the
            // current month lacks becomes its last day, and no statement day (0) throws. Later
            // month shifts go through AddMonths, which likewise moves a day past the end of a
            // shorter month to that month's last day.
            DateTime StatementDate = new DateTime(Year, Month, Math.Min(StatementDay, DateTime.DaysInMonth(Year, Month)), 23, 59, 59);

            // The 23:59:59 time part means the statement day itself counts as not yet passed until
            // the day is over.
            if (DateTime.Now > StatementDate)
            {
                CalcDate = StatementDate.AddMonths(-Offset);
            }
            else
            {
                CalcDate = StatementDate.AddMonths(-(Offset + 1));
            }


            return CalcDate;
        }
        /// <summary>
        /// Returns the five ageing buckets for the customer. Most paths call a MelvinixDataLib
        /// refresh routine for its effect and then read the Ageing01..Ageing05 columns from the
        /// customer row. Only the by-date path without credits uses the object returned by
        /// RefreshCustomerAgeingBySTDayByDate. DateTo is the only date parameter the code passes
        /// on.
        /// </summary>
        public static CustAgeing GetCustAgeing(string CustNumber, bool IncludeCredits, bool ByDate, DateTime DateFrom, DateTime DateTo)
        {
            CustAgeing CA = new CustAgeing();
            MelvinixDataLib.Customers.CustomerAgeing ByDateAgeing = new MelvinixDataLib.Customers.CustomerAgeing();

            // Configuration switch that picks, when not by date, between the statement-day refresh
            // and UpdateCustomerAgeingNoJournals.
            bool EnableByStatementDay = MelvinixDataLib.FinancialDLLinq.EnableCustAgeingByStatementDate();

            // IncludeCredits takes priority over both the statement-day switch and ByDate, and
            // always ends with the stored columns being read below.
            if (IncludeCredits)
            {
                MelvinixDataLib.Customers.RefreshCustomerAgeing(CustNumber);

            }
            else
                if (EnableByStatementDay)
                {
                    // With ByDate, the by-date refresh is used whether or not the statement-day
                    // switch is on, because the other branch below makes the same call.
                    if (ByDate)
                    {
                        ByDateAgeing = MelvinixDataLib.Customers.RefreshCustomerAgeingBySTDayByDate(CustNumber, DateTo);
                    }
                    else
                    {
                        MelvinixDataLib.Customers.RefreshCustomerAgeingBySTDay(CustNumber);
                    }

                }
                else
                    if (ByDate)
                    {
                        ByDateAgeing = MelvinixDataLib.Customers.RefreshCustomerAgeingBySTDayByDate(CustNumber, DateTo);
                    }
                    else
                    {
                        MelvinixDataLib.Customers.UpdateCustomerAgeingNoJournals(CustNumber);
                    }


            // Exactly the paths that kept the returned ageing object: by date and without credits.
            // All others read the customer table.
            if (ByDate && !IncludeCredits)
            {
                CA.AgeingBalC = ByDateAgeing.SCurrent;
                CA.AgeingBal30 = ByDateAgeing.S30Days;
                CA.AgeingBal60 = ByDateAgeing.S60Days;
                CA.AgeingBal90 = ByDateAgeing.S90Days;
                CA.AgeingBal120 = ByDateAgeing.S120Days;
            }
            else
            {


                using (MelvinixDataContext dc = new MelvinixDataContext())
                {
                    // Customer numbers are compared after trimming both sides. If no customer
                    // matches, FirstOrDefault yields null and that null is what gets returned and
                    // bound to the report.
                    CA = dc.Customers.Where(C => C.CustomerNumber.Trim() == CustNumber.Trim()).Select(C => new CustAgeing()
                    {
                        AgeingBalC = C.Ageing01,
                        AgeingBal30 = C.Ageing02,
                        AgeingBal60 = C.Ageing03,
                        AgeingBal90 = C.Ageing04,
                        AgeingBal120 = C.Ageing05
                    }).FirstOrDefault();
                }
            }



            return CA;
        }

        /// <summary>
        /// Ageing totals bound to the report's bsAgeing source: current, then 30, 60, 90 and 120
        /// days, in the order of the Ageing01..Ageing05 columns.
        /// </summary>
        public class CustAgeing
        {
            public double AgeingBalC { get; set; }
            public double AgeingBal30 { get; set; }
            public double AgeingBal60 { get; set; }
            public double AgeingBal90 { get; set; }
            public double AgeingBal120 { get; set; }
        }

        /// <summary>
        /// Gathers the statement rows and ageing, loads report parameters and customer details,
        /// binds them to rptCustStatement, and then either previews it or prints to the user's A4
        /// printer. Any exception is shown to the user in full rather than swallowed.
        /// </summary>
        public static void PrintStatement(string CustNumber, StatementPeriod STP, bool Preview, bool ByDate, DateTime DateFrom, DateTime DateTo, bool IsConsStatement, bool IncludeCredits = false)
        {
            try
            {


                List<CStatement> CStatements = new List<CStatement>();
                CustAgeing CA = new CustAgeing();

                // The same period, date and consolidation arguments drive both the rows and the
                // ageing, so the printed figures and the ageing block refer to the same request.
                CStatements = GetStatement(CustNumber, STP, ByDate, DateFrom, DateTo, IsConsStatement);

                CA = GetCustAgeing(CustNumber, IncludeCredits, ByDate, DateFrom, DateTo);



                SolriTec.Classes.GenPrinting.ReportParameters RP = new SolriTec.Classes.GenPrinting.ReportParameters();
                RP = SolriTec.Classes.GenPrinting.GetReportParameters(false);

                SolriTec.Classes.GenPrinting.ReportCustomer CR = new SolriTec.Classes.GenPrinting.ReportCustomer();
                CR = SolriTec.Classes.GenPrinting.GetReportCustomer(CustNumber);


                SolriTec.Reports.rptCustStatement Report = new SolriTec.Reports.rptCustStatement();
                Report.bsAgeing.DataSource = CA;
                Report.bsCustomer.DataSource = CR;
                Report.bsReportParameters.DataSource = RP;
                Report.bsStatement.DataSource = CStatements;
                // The report's first parameter is the statement date shown: DateTo for a
                // date-range statement, otherwise the current moment.
                Report.Parameters[0].Value = ByDate ? DateTo : DateTime.Now;

                if (Preview)
                {
                    // The preview dialog is modal, so the method returns only after the user
                    // closes it.
                    DevExpress.XtraReports.UI.ReportPrintTool printTool = new DevExpress.XtraReports.UI.ReportPrintTool(Report);
                    printTool.PreviewForm.BringToFront();
                    printTool.ShowPreviewDialog();
                }
                else
                {
                    // Printing only goes ahead when the status text for the user's configured A4
                    // printer is exactly "Online"; any other status shows the offline message and
                    // prints nothing.
                    if (melvinix.PrinterStatusHelper.CheckPrinterStatus(MelvinixDataLib.UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName)).ToString() == "Online")
                    {
                        Report.Print(UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName));
                        Report.Dispose();
                    }
                    else
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }


            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.ToString(), "Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        /// <summary>
        /// Legal statement print path. It binds rows from GetLegalStatement, does not set the
        /// statement-date parameter, and shows any exception to the user.
        /// </summary>
        public static void PrintLegalStatement(string CustNumber, StatementPeriod STP, bool Preview)
        {
            try
            {


                List<CStatement> CStatements = new List<CStatement>();
                // A fresh CustAgeing is bound as-is, so the ageing block on a legal statement
                // always shows zeros.
                CustAgeing CA = new CustAgeing();

                CStatements = GetLegalStatement(CustNumber, STP);


                SolriTec.Classes.GenPrinting.ReportParameters RP = new SolriTec.Classes.GenPrinting.ReportParameters();
                RP = SolriTec.Classes.GenPrinting.GetReportParameters(false);

                SolriTec.Classes.GenPrinting.ReportCustomer CR = new SolriTec.Classes.GenPrinting.ReportCustomer();
                CR = SolriTec.Classes.GenPrinting.GetReportCustomer(CustNumber);


                SolriTec.Reports.rptCustStatement Report = new SolriTec.Reports.rptCustStatement();
                Report.bsAgeing.DataSource = CA;
                Report.bsCustomer.DataSource = CR;
                Report.bsReportParameters.DataSource = RP;
                Report.bsStatement.DataSource = CStatements;

                if (Preview)
                {
                    DevExpress.XtraReports.UI.ReportPrintTool printTool = new DevExpress.XtraReports.UI.ReportPrintTool(Report);

                    printTool.ShowPreviewDialog();
                    printTool.Dispose();

                }
                else
                {
                    if (melvinix.PrinterStatusHelper.CheckPrinterStatus(MelvinixDataLib.UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName)).ToString() == "Online")
                    {

                        Report.Print(UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName));
                        Report.Dispose();
                    }
                    else
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }


            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Builds the same report as PrintStatement, exports it to a PDF in the Temp folder and
        /// opens the application's send-mail form with that PDF attached, for the user to finish
        /// and send. Failures are shown, and if the export fails the form is not shown.
        /// </summary>
        public static void EMailStatement(string CustNumber, StatementPeriod STP, bool ByDate, DateTime DateFrom, DateTime DateTo, bool IsConsStatement, bool IncludeCredits = false)
        {
            // The Temp folder sits beside the executable and is expected to exist already; nothing
            // here creates it.
            string path = Path.GetDirectoryName(Application.ExecutablePath);
            path = path + "\\" + "Temp\\";

            try
            {


                List<CStatement> CStatements = new List<CStatement>();
                CustAgeing CA = new CustAgeing();

                CStatements = GetStatement(CustNumber, STP, ByDate, DateFrom, DateTo, IsConsStatement);

                CA = GetCustAgeing(CustNumber, IncludeCredits, ByDate, DateFrom, DateTo);


                SolriTec.Classes.GenPrinting.ReportParameters RP = new SolriTec.Classes.GenPrinting.ReportParameters();
                RP = SolriTec.Classes.GenPrinting.GetReportParameters(false);

                SolriTec.Classes.GenPrinting.ReportCustomer CR = new SolriTec.Classes.GenPrinting.ReportCustomer();
                CR = SolriTec.Classes.GenPrinting.GetReportCustomer(CustNumber);


                SolriTec.Reports.rptCustStatement Report = new SolriTec.Reports.rptCustStatement();
                Report.bsAgeing.DataSource = CA;
                Report.bsCustomer.DataSource = CR;
                Report.bsReportParameters.DataSource = RP;
                Report.bsStatement.DataSource = CStatements;
                Report.Parameters[0].Value = ByDate ? DateTo : DateTime.Now;
                // The report is disposed right after export because only the PDF file is needed
                // from here on.
                Report.ExportToPdf(path + "Statement" + CustNumber.Trim() + ".pdf");
                Report.Dispose();
                MelvinixCore.ISendMailForm Email = MelvinixCore.AppNavigation.CreateSendMail();
                Email.MTypeNumber = CustNumber.Trim();
                Email.IsNew = true;
                Email.MailAttachment = path + "Statement" + CustNumber.Trim() + ".pdf";
                Email.MType = MelvinixCore.Classes.eNums.MailType.Other;
                // For example, customer number " 1001 " gives the subject C1001/STATEMENT/1001.
                Email.iSubject = "C" + CustNumber.Trim() + "/STATEMENT/" + CustNumber.Trim();
                Email.PDFFile = path + "Statement" + CustNumber.Trim() + ".pdf";
                Email.Show();

            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }
        /// <summary>
        /// Sends the statement PDF without user interaction through MelvinixCore's mail helper. The
        /// caller supplies the report parameters instead of them being loaded here. Success is true
        /// only if every step completes and the helper leaves ErrorMessage empty; any exception
        /// leaves it false.
        /// </summary>
        public static void EMailStatementDirect(string CustNumber, string MailFromAddress, string ToAddress, string Body, StatementPeriod STP, bool ByDate, DateTime DateFrom, DateTime DateTo, SolriTec.Classes.GenPrinting.ReportParameters RP, bool IsConsStatement, out bool Success, bool IncludeCredits = false)
        {
            Success = false;

            ArrayList FileList = new ArrayList(); 

            string path = Path.GetDirectoryName(Application.ExecutablePath);
            path = path + "\\" + "Temp\\";

            try
            {

                List<CStatement> CStatements = new List<CStatement>();
                CustAgeing CA = new CustAgeing();

                CStatements = GetStatement(CustNumber, STP, ByDate, DateFrom, DateTo, IsConsStatement);

                CA = GetCustAgeing(CustNumber, IncludeCredits, ByDate, DateFrom, DateTo);


                SolriTec.Classes.GenPrinting.ReportCustomer CR = new SolriTec.Classes.GenPrinting.ReportCustomer();
                CR = SolriTec.Classes.GenPrinting.GetReportCustomer(CustNumber);


                SolriTec.Reports.rptCustStatement Report = new SolriTec.Reports.rptCustStatement();
                Report.bsAgeing.DataSource = CA;
                Report.bsCustomer.DataSource = CR;
                // The caller's ReportParameters object is bound directly, so it must be filled
                // before the call.
                Report.bsReportParameters.DataSource = RP;
                Report.bsStatement.DataSource = CStatements;
                Report.Parameters[0].Value = ByDate ? DateTo : DateTime.Now;
                Report.ExportToPdf(path + "Statement" + CustNumber.Trim() + ".pdf");
                Report.Dispose();
                string Subject = "C" + CustNumber.Trim() + "/STATEMENT/" + CustNumber.Trim();

                FileList.Add(path + "Statement" + CustNumber.Trim() + ".pdf");

                string ErrorMessage = string.Empty;

                SmtpClient sender = new SmtpClient();
                // ErrorMessage is passed by reference, and the result check below relies on the
                // helper writing any failure text into it.
                MelvinixCore.Classes.SendMail.CreateSendEMailThread(ref sender,MailFromAddress, Subject, ToAddress, "", FileList, Body, ref ErrorMessage, null);


                if (ErrorMessage != string.Empty)
                {
                    Success = false;
                }
                else
                {
                    Success = true;
                }

            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Sends one invoice, not a statement, as a PDF attachment, with the invoice's first page
        /// as an image in a rich-text body followed by "Kind Regards" and the current user's stored
        /// signature. Success is set only if every step inside the try completes and no error text
        /// comes back from the mail helper.
        /// </summary>
        public static void EMailWebStatementWithInvoiceDirect(string CustNumber, string MailFromAddress, string ToAddress, string Body, StatementPeriod STP,
            bool ByDate, DateTime DateFrom, DateTime DateTo, out bool Success, 
            string InvoiceNumber, int OrderID, string OrderNumber)
        {
            MelvinixDataLib.MelvinixDataContext dc = new MelvinixDataContext();
            DevExpress.XtraRichEdit.RichEditDocumentServer server = new DevExpress.XtraRichEdit.RichEditDocumentServer();

            // The signature lookup compares user names case-insensitively. It runs before the try,
            // so a database failure here reaches the caller instead of being swallowed.
            MelvinixDataLib.UserSignature Sig = (from US in dc.UserSignatures
                                              where US.UserName.ToUpper() == melvinix.PubClass.PUserName.ToUpper()
                                              select US).FirstOrDefault();

            DevExpress.XtraRichEdit.RichEditControl reControl = new DevExpress.XtraRichEdit.RichEditControl();

            
            // The empty rich-edit document is the buffer into which the body, invoice image and
            // signature are added in order.
            reControl.CreateNewDocument(false);

            Success = false;
            ArrayList FileList = new ArrayList();

            string path = Path.GetDirectoryName(Application.ExecutablePath);
            path = path + "\\" + "Temp\\";
            string HTMLTempPath = path + "temp.html";

            

            try
            {

                CustAgeing CA = new CustAgeing();
                // Ageing for the invoice is the plain refresh: no credits and not by date, so both
                // date arguments are ignored.
                CA = GetCustAgeing(CustNumber, false, false, DateTime.Now, DateTime.Now);


                SolriTec.Classes.GenPrinting.ReportParameters RP = new SolriTec.Classes.GenPrinting.ReportParameters();
                RP = SolriTec.Classes.GenPrinting.GetReportParameters(false);

                
                TermsCond TC = new TermsCond();
                TC = GenPrinting.GetTandC("INVOICE");

                SolriTec.Reports.rptCustInvoice InvoiceReport = new SolriTec.Reports.rptCustInvoice();

                InvoiceReport = SolriTec.Classes.CustomerInvoice.CreateInvoiceReport(CustNumber, InvoiceNumber, CA, RP, TC);
                // The document is generated before RotateImage and the exports, so both work on
                // the finished pages.
                InvoiceReport.CreateDocument();
                SolriTec.Classes.CustomerInvoice.RotateImage(InvoiceReport);


                DevExpress.XtraPrinting.ImageExportOptions Opts = new DevExpress.XtraPrinting.ImageExportOptions(ImageFormat.Png);
                Opts.ExportMode = DevExpress.XtraPrinting.ImageExportMode.SingleFile;
                // Only page 1 goes into the image, rendered at 300 dpi as a single PNG file, while
                // the PDF below carries every page.
                Opts.PageRange = "1";
                Opts.Resolution = 300;
                InvoiceReport.ExportToPdf(path + "Invoice" + CustNumber.Trim() + ".pdf");
                InvoiceReport.ExportToImage(path + "Invoice" + CustNumber.Trim() + ".png", Opts);

                // Insertion order sets the layout: body text, two line breaks, the invoice image,
                // two more breaks, then the closing and signature.
                reControl.Document.InsertText(reControl.Document.CaretPosition, Body);
                reControl.Document.InsertText(reControl.Document.CreatePosition(reControl.Document.Range.End.ToInt()), "\r\n");
                reControl.Document.InsertText(reControl.Document.CreatePosition(reControl.Document.Range.End.ToInt()), "\r\n");
                reControl.Document.CaretPosition = reControl.Document.Range.End;
                // The image is read back from the PNG just exported, so the export above must
                // finish first.
                reControl.Document.Images.Insert(reControl.Document.CaretPosition, DevExpress.XtraRichEdit.API.Native.DocumentImageSource.FromFile(path + "Invoice" + CustNumber.Trim() + ".png"));
                reControl.Document.InsertText(reControl.Document.CreatePosition(reControl.Document.Range.End.ToInt()), "\r\n");
                reControl.Document.InsertText(reControl.Document.CreatePosition(reControl.Document.Range.End.ToInt()), "\r\n");

                reControl.Document.CaretPosition = reControl.Document.Range.End;
                reControl.Document.InsertText(reControl.Document.CaretPosition, "Kind Regards");
                reControl.Document.InsertText(reControl.Document.CreatePosition(reControl.Document.Range.End.ToInt()), "\r\n");
               
                // With no signature row for the user, the message ends at "Kind Regards".
                if (Sig != null)
                {
                    byte[] SigBytes = Sig.Signature.ToArray();

                    // Next(1, 100) picks a file number from 1 to 99, so the signature goes to a
                    // file such as sig42.rtf.
                    Random rn = new Random();
                    int c = rn.Next(1, 100);
                    // File.OpenWrite does not truncate an existing file, so the old file is
                    // deleted first. Otherwise a shorter signature would be followed by leftover
                    // bytes from a previous one.
                    if (File.Exists(path + "sig" + c.ToString() + ".rtf"))
                    {
                        File.Delete(path + "sig" + c.ToString() + ".rtf");
                    }

                    using (System.IO.Stream SigStream = System.IO.File.OpenWrite(path + "sig" + c.ToString() + ".rtf"))
                    {
                        SigStream.Write(SigBytes, 0, SigBytes.Length);
                    }
                    using (FileStream SigUserFile = new FileStream(path + "sig" + c.ToString() + ".rtf", FileMode.Open))
                    {
                        // The stored bytes are loaded as RTF through the document server and their
                        // whole range is appended after "Kind Regards".
                        server.LoadDocument(SigUserFile, DevExpress.XtraRichEdit.DocumentFormat.Rtf);
                        reControl.Document.AppendDocumentContent(server.Document.Range);
                    }
                }
                

                // The assembled body is written to temp.html in the Temp folder, replacing the
                // previous one.
                reControl.SaveDocument(HTMLTempPath, DevExpress.XtraRichEdit.DocumentFormat.Html);
                
                reControl.Dispose();
                InvoiceReport.Dispose();
                // The subject uses the order number, for example C1001/ORDER/SO55 for customer
                // 1001 and order SO55.
                string Subject = "C" + CustNumber.Trim() + "/ORDER/" + OrderNumber.Trim();

                FileList.Add(path + "Invoice" + CustNumber.Trim() + ".pdf");

                string ErrorMessage = string.Empty;

                SmtpClient sender = new SmtpClient();

                // This overload of the mail helper is called without a separate body argument; the
                // only attachment is the invoice PDF.
                MelvinixCore.Classes.SendMail.CreateSendEMailThread(ref sender,MailFromAddress, Subject, ToAddress, "", FileList, ref ErrorMessage, null);

                if (ErrorMessage != string.Empty)
                {
                    Success = false;
                }
                else
                {
                    Success = true;
                }



            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Legal-statement counterpart of EMailStatement: it exports
        /// LegalStatement&lt;customer&gt;.pdf and opens the send-mail form with the subject
        /// C&lt;customer&gt;/LEGALSTATEMENT/&lt;customer&gt;. Failures are shown.
        /// </summary>
        public static void EMailLegalStatement(string CustNumber, StatementPeriod STP)
        {
            string path = Path.GetDirectoryName(Application.ExecutablePath);
            path = path + "\\" + "Temp\\";

            try
            {


                List<CStatement> CStatements = new List<CStatement>();
                CustAgeing CA = new CustAgeing();

                CStatements = GetLegalStatement(CustNumber, STP);


                SolriTec.Classes.GenPrinting.ReportParameters RP = new SolriTec.Classes.GenPrinting.ReportParameters();
                RP = SolriTec.Classes.GenPrinting.GetReportParameters(false);

                SolriTec.Classes.GenPrinting.ReportCustomer CR = new SolriTec.Classes.GenPrinting.ReportCustomer();
                CR = SolriTec.Classes.GenPrinting.GetReportCustomer(CustNumber);


                SolriTec.Reports.rptCustStatement Report = new SolriTec.Reports.rptCustStatement();
                // As in PrintLegalStatement, the ageing bound here is an empty object, so it shows
                // zeros.
                Report.bsAgeing.DataSource = CA;
                Report.bsCustomer.DataSource = CR;
                Report.bsReportParameters.DataSource = RP;
                Report.bsStatement.DataSource = CStatements;
                Report.ExportToPdf(path + "LegalStatement" + CustNumber.Trim() + ".pdf");


                MelvinixCore.ISendMailForm Email = MelvinixCore.AppNavigation.CreateSendMail();
                Email.MTypeNumber = CustNumber.Trim();
                Email.IsNew = true;
                Email.MailAttachment = path + "LegalStatement" + CustNumber.Trim() + ".pdf";
                Email.MType = MelvinixCore.Classes.eNums.MailType.Other;
                Email.iSubject = "C" + CustNumber.Trim() + "/LEGALSTATEMENT/" + CustNumber.Trim();
                Email.PDFFile = path + "LegalStatement" + CustNumber.Trim() + ".pdf";
                Email.Show();

            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }



        /// <summary>
        /// Returns an unrendered statement report bound to the rows from GetStatement and to the
        /// ageing and parameters the caller passes in. Callers must call CreateDocument themselves.
        /// If loading fails, the exception is swallowed and a report with whatever sources were
        /// already bound is returned.
        /// </summary>
        public static SolriTec.Reports.rptCustStatement CreateStatementReport(string CustNumber, StatementPeriod STP, bool ByDate, DateTime DateFrom, DateTime DateTo, CustAgeing ThisAgeing, SolriTec.Classes.GenPrinting.ReportParameters RP, TermsCond TC, bool IsConsStatement)
        {
            SolriTec.Reports.rptCustStatement Report = new SolriTec.Reports.rptCustStatement();

            try
            {
                List<CStatement> CStatements = new List<CStatement>();

                CStatements = GetStatement(CustNumber, STP, ByDate, DateFrom, DateTo, IsConsStatement);



               SolriTec.Classes.GenPrinting.ReportCustomer CR = new SolriTec.Classes.GenPrinting.ReportCustomer();
                CR = SolriTec.Classes.GenPrinting.GetReportCustomer(CustNumber);



                Report.bsAgeing.DataSource = ThisAgeing;
                Report.bsCustomer.DataSource = CR;
                Report.bsReportParameters.DataSource = RP;
                Report.bsStatement.DataSource = CStatements;
                // Same statement-date rule as PrintStatement: DateTo when ByDate, otherwise now.
                Report.Parameters[0].Value = ByDate ? DateTo : DateTime.Now;
            }
            catch (Exception) { }

            return Report;

        }
        /// <summary>
        /// Prints or previews the statement followed by the customer's invoices since a start date,
        /// as one document. The statement and invoice reports share one ageing, one parameter set
        /// and one terms object. Exceptions are shown.
        /// </summary>
        public static void PrintStatementWithInvoices(string CustNumber, StatementPeriod STP, bool ByDate, DateTime DateFrom, DateTime DateTo, bool Preview, bool IsConsStatement, bool IncludeCredits = false)
        {

            try
            {



                CustAgeing CA = new CustAgeing();
                // Ageing here is never by date, even when the statement itself is a date range.
                CA = GetCustAgeing(CustNumber, IncludeCredits, false, DateTime.Now, DateTime.Now);


                SolriTec.Classes.GenPrinting.ReportParameters RP = new SolriTec.Classes.GenPrinting.ReportParameters();
                RP = SolriTec.Classes.GenPrinting.GetReportParameters(false);

                TermsCond TC = new TermsCond();
                TC = GenPrinting.GetTandC("INVOICE");

                SolriTec.Reports.rptCustStatement STReport = CreateStatementReport(CustNumber, STP, ByDate, DateFrom, DateTo, CA, RP, TC, IsConsStatement);
                // The statement pages must exist before the invoice pages can be appended to them,
                // so CreateDocument has to run first.
                STReport.CreateDocument();
                

                // Start date for the invoices: the period cutoff, or ten years before now for All,
                // or DateFrom when the period is ByDate. This checks the StatementPeriod, not the
                // ByDate flag, so ByDate true with another period still uses that period's cutoff.
                DateTime TheDate = GetCalcDate(STP);
                if (STP == StatementPeriod.All)
                {
                    TheDate = DateTime.Now.AddYears(-10);
                }
                if (STP == StatementPeriod.ByDate)
                {
                    TheDate = DateFrom;
                }

                SolriTec.Reports.rptCustInvoice InvoiceReport = SolriTec.Classes.CustomerInvoice.CreateInvoiceReport(CustNumber, TheDate, CA, RP, TC);
                // The invoice pages are moved into the statement document, which then prints or
                // previews both reports in sequence.
                STReport.Pages.AddRange(InvoiceReport.Pages);
                // Page numbers then run on from the statement pages through the invoices instead
                // of restarting.
                STReport.PrintingSystem.ContinuousPageNumbering = true;


                if (Preview)
                {
                    DevExpress.XtraReports.UI.ReportPrintTool printTool = new DevExpress.XtraReports.UI.ReportPrintTool(STReport);
                    printTool.ShowPreviewDialog();
                    printTool.Dispose();

                    STReport.Dispose();
                    InvoiceReport.Dispose();
                    // Both reports are disposed after the modal preview closes, and a collection
                    // is forced to release the rendered pages.
                    GC.Collect();

                }
                else
                {

                    // Same printer check as PrintStatement. When the printer is not online,
                    // nothing is printed and the reports are not disposed here.
                    if (melvinix.PrinterStatusHelper.CheckPrinterStatus(MelvinixDataLib.UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName)).ToString() == "Online")
                    {

                        STReport.Print(UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName));
                        STReport.Dispose();
                        InvoiceReport.Dispose();
                        GC.Collect();

                    }
                    else
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                }


            }

            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same combined statement-and-invoices document as PrintStatementWithInvoices, exported to
        /// Statement&lt;customer&gt;.pdf and opened in the send-mail form for the user to send.
        /// </summary>
        public static void EMailStatementWithInvoices(string CustNumber, StatementPeriod STP, bool ByDate, DateTime DateFrom, DateTime DateTo, bool IsConsStatement, bool IncludeCredits = false)
        {
            string path = Path.GetDirectoryName(Application.ExecutablePath);
            path = path + "\\" + "Temp\\";

            try
            {





                CustAgeing CA = new CustAgeing();
                // As in the print version, ageing is requested without a date range.
                CA = GetCustAgeing(CustNumber, IncludeCredits, false, DateTime.Now, DateTime.Now);


                SolriTec.Classes.GenPrinting.ReportParameters RP = new SolriTec.Classes.GenPrinting.ReportParameters();
                RP = SolriTec.Classes.GenPrinting.GetReportParameters(false);

                TermsCond TC = new TermsCond();
                TC = GenPrinting.GetTandC("INVOICE");

                SolriTec.Reports.rptCustStatement STReport = CreateStatementReport(CustNumber, STP, ByDate, DateFrom, DateTo, CA, RP, TC, IsConsStatement);
                STReport.CreateDocument();
                

                DateTime TheDate = GetCalcDate(STP);
                if (STP == StatementPeriod.All)
                {
                    TheDate = DateTime.Now.AddYears(-10);
                }
                if (STP == StatementPeriod.ByDate)
                {
                    TheDate = DateFrom;
                }

                SolriTec.Reports.rptCustInvoice InvoiceReport = SolriTec.Classes.CustomerInvoice.CreateInvoiceReport(CustNumber, TheDate, CA, RP, TC);
                STReport.Pages.AddRange(InvoiceReport.Pages);
                STReport.PrintingSystem.ContinuousPageNumbering = true;

                // The combined document is exported after the pages are merged, so the PDF holds
                // both statement and invoices.
                STReport.ExportToPdf(path + "Statement" + CustNumber.Trim() + ".pdf");
                STReport.Dispose();
                InvoiceReport.Dispose();
               
                // The mail form is filled with the same attachment, subject and PDF path as the
                // plain statement e-mail.
                MelvinixCore.ISendMailForm Email = MelvinixCore.AppNavigation.CreateSendMail();
                Email.MTypeNumber = CustNumber.Trim();
                Email.IsNew = true;
                Email.MailAttachment = path + "Statement" + CustNumber.Trim() + ".pdf";
                Email.MType = MelvinixCore.Classes.eNums.MailType.Other;
                Email.iSubject = "C" + CustNumber.Trim() + "/STATEMENT/" + CustNumber.Trim();
                Email.PDFFile = path + "Statement" + CustNumber.Trim() + ".pdf";
                Email.Show();

            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }
        /// <summary>
        /// Sends the combined statement-and-invoices PDF without user interaction. STP sets the
        /// statement period, while STPInvoice separately sets how far back invoices go. Success
        /// follows the same rule as EMailStatementDirect.
        /// </summary>
        public static void EMailStatementWithInvoicesStatement(string CustNumber, string MailFromAddress, string ToAddress, string Body, StatementPeriod STP, StatementPeriod STPInvoice, bool ByDate, DateTime DateFrom, DateTime DateTo, SolriTec.Classes.GenPrinting.ReportParameters RP, bool IsConsStatement, out bool Success, bool IncludeCredits = false)
        {
            Success = false;

            ArrayList FileList = new ArrayList();

            string path = Path.GetDirectoryName(Application.ExecutablePath);
            path = path + "\\" + "Temp\\";

            try
            {




                CustAgeing CA = new CustAgeing();
                // Ageing ignores the date range and uses IncludeCredits only.
                CA = GetCustAgeing(CustNumber, IncludeCredits, false, DateTime.Now, DateTime.Now);


                TermsCond TC = new TermsCond();
                TC = GenPrinting.GetTandC("INVOICE");


                // The caller-supplied report parameters are shared by the statement and invoice
                // reports.
                SolriTec.Reports.rptCustStatement STReport = CreateStatementReport(CustNumber, STP, ByDate, DateFrom, DateTo, CA, RP, TC, IsConsStatement);
                STReport.CreateDocument();

                // Invoice start date: STPInvoice's cutoff, ten years back for All, or DateFrom
                // when STPInvoice is ByDate, even if the statement itself uses another period.
                DateTime TheDate = GetCalcDate(STPInvoice);
                if (STPInvoice == StatementPeriod.All)
                {
                    TheDate = DateTime.Now.AddYears(-10);
                }
                if (STPInvoice == StatementPeriod.ByDate)
                {
                    TheDate = DateFrom;
                }


                SolriTec.Reports.rptCustInvoice InvoiceReport = new SolriTec.Reports.rptCustInvoice();

                InvoiceReport = SolriTec.Classes.CustomerInvoice.CreateInvoiceReport(CustNumber, TheDate, CA, RP, TC);
                STReport.Pages.AddRange(InvoiceReport.Pages);
                STReport.PrintingSystem.ContinuousPageNumbering = true;

                // Uses the same file name as the plain statement e-mail, so one customer's
                // statement and combined PDFs overwrite each other.
                STReport.ExportToPdf(path + "Statement" + CustNumber.Trim() + ".pdf");
                STReport.Dispose();
                InvoiceReport.Dispose();



                string Subject = "C" + CustNumber.Trim() + "/STATEMENT/" + CustNumber.Trim();

                FileList.Add(path + "Statement" + CustNumber.Trim() + ".pdf");


                string ErrorMessage = string.Empty;

                SmtpClient sender = new SmtpClient();

                MelvinixCore.Classes.SendMail.CreateSendEMailThread(ref sender, MailFromAddress, Subject, ToAddress, "", FileList, Body, ref ErrorMessage, null);


                // An empty ErrorMessage after the helper returns is the only success signal; any
                // exception earlier skips this and leaves Success false.
                if (ErrorMessage != string.Empty)
                {
                    Success = false;
                }
                else
                {
                    Success = true;
                }
                
            }
            catch (Exception)
            {

            }
        }
    }
}
