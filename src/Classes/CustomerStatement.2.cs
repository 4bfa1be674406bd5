/*
 * Builds customer account statements from journal rows, turns them into statement reports, and
 * prints, previews or e-mails them, optionally with invoice pages appended after the statement
 * pages. Period statements share one anchor date from GetCalcDate, built from the configured
 * statement day: the brought-forward balance is summed up to that date, the lines are read from it
 * onward, and a synthetic Balance B/F row is put first. Ageing buckets come from GetCustAgeing,
 * which runs one of several refresh calls and then reads either the object it returned or the
 * customer row. Most output methods follow one order: fetch lines, ageing, report parameters and
 * customer, bind each to the report's data sources, then print, export a PDF into a Temp folder
 * beside the executable, or send mail. Where a consolidated flag is taken, it switches journal
 * reads from Amount to IntAmount, while legal statements read a separate JournalLegals table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace SolriTec.Classes
{
    /// <summary>
    /// Holds no fields of its own. Each query opens a new data context inside the method that needs
    /// it, so calls share nothing but the files written to the Temp folder beside the executable
    /// and the settings read through the data library.
    /// </summary>
    public static class CustomerStatement
    {
        /// <summary>
        /// Picks where a statement starts. In GetCalcDate, Current to Days120 become 0 to 4 months
        /// back from the last statement day and All becomes 5, though the balance and statement
        /// methods test for All themselves before asking for a date. ByDate has no case there, so
        /// it is treated like Current, and the with-invoice methods replace its date with the
        /// caller's DateFrom.
        /// </summary>
        public enum StatementPeriod
        {
            Current,
            Days30,
            Days60,
            Days90,
            Days120,
            All,
            ByDate
        }


        /// <summary>
        /// One printed statement row. It is built either from a journal record or as the synthetic
        /// Balance B/F row that opens period and date-range statements.
        /// </summary>
        public class CStatement
        {
            public DateTime JournalDate { get; set; }
            public string Reference { get; set; }
            public string Description { get; set; }
            /// <summary>
            /// For journal rows, Debit and Credit are each zero or positive and at most one is
            /// non-zero: a signed amount of 120 gives Debit 120 and Credit 0, and -75 gives Debit 0
            /// and Credit 75. The opening Balance B/F row differs, because it carries the whole
            /// brought-forward sum in Debit even when that sum is negative.
            /// </summary>
            public double Debit { get; set; }
            public double Credit { get; set; }
            /// <summary>
            /// Copied from the journal's stored Balance column, not summed from the rows of this
            /// list.
            /// </summary>
            public double Balance { get; set; }
        }

        /// <summary>
        /// Same row shape as CStatement with the journal's Reason added. In this class only
        /// GetStatementByDateLedger fills it.
        /// </summary>
        public class CStatementLedger
        {
            public DateTime JournalDate { get; set; }
            public string Reference { get; set; }
            public string Description { get; set; }
            public double Debit { get; set; }
            public double Credit { get; set; }
            public double Balance { get; set; }
            public string Reason { get; set; }
        }

        /// <summary>
        /// Five ageing buckets bound to the statement report, running from current through 120
        /// days. GetCustAgeing fills them either from the object a by-date refresh returns or from
        /// the Ageing01 to Ageing05 columns of the customer row, in that order.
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
        /// Sums one customer's journal amounts dated on or before the period anchor from
        /// GetCalcDate, which gives the opening balance of a period statement. Example: journals of
        /// 500, -200 and 50 dated before the anchor give 350. The consolidated flag sums IntAmount
        /// instead of Amount, the same column GetStatement then splits into debits and credits.
        /// </summary>
        public static double GetBalanceBF(string CustNumber, StatementPeriod Period, bool IsConsStatement)
        {
            double ThisBalBF = 0.00D;
            // An All statement lists every journal from the first one, so nothing is brought
            // forward and no query runs.
            if (Period == StatementPeriod.All)
            {
                ThisBalBF = 0.00D;
            }
            else
            {
                // Any exception from the anchor-date lookup or the query is swallowed and the
                // method returns 0. A customer with no journals up to the date also gives 0, so
                // the two cases yield the same value.
                try
                {
                    DateTime CalcDate = GetCalcDate(Period);
                    using (DataDataContext LINQData = new DataDataContext())
                    {
                        // Both branches filter the same rows, by client and JournalDate <=
                        // CalcDate. They differ only in the column summed.
                        if (IsConsStatement)
                        {
                            ThisBalBF = LINQData.Journals.Where(J => J.JournalDate <= CalcDate && J.Client == CustNumber).Select(J => (double)J.IntAmount).Sum();
                        }
                        else
                        {
                            ThisBalBF = LINQData.Journals.Where(J => J.JournalDate <= CalcDate && J.Client == CustNumber).Select(J => (double)J.Amount).Sum();
                        }
                    }
                }
                catch (Exception)
                {
                }

            }

            return ThisBalBF;

        }

        
        /// <summary>
        /// Same sum as the period version but cut at a caller-given date. The cut is exclusive, as
        /// the ByDate statement lines start at FromDate inclusive, so a journal dated exactly
        /// FromDate is counted once, as a line.
        /// </summary>
        public static double GetBalanceBFByDate(string CustNumber, DateTime FromDate, bool IsConsStatement)
        {
            double ThisBalBF = 0.00D;
            // As in the period version, an exception or an empty match leaves the result at 0.
            try
            {
                DateTime CalcDate = FromDate;
                using (DataDataContext LINQData = new DataDataContext())
                {
                    if (IsConsStatement)
                    {
                        ThisBalBF = LINQData.Journals.Where(J => J.JournalDate < CalcDate && J.Client == CustNumber).Select(J => (double)J.IntAmount).Sum();
                    }
                    else
                    {
                        ThisBalBF = LINQData.Journals.Where(J => J.JournalDate < CalcDate && J.Client == CustNumber).Select(J => (double)J.Amount).Sum();
                    }
                }
            }
            catch (Exception)
            {
            }

            return ThisBalBF;

        }

        /// <summary>
        /// Sums Amount over every journal of the customer with no date limit, which is the full
        /// ledger balance as of now. It never reads IntAmount, and it returns 0 when nothing
        /// matches or the query throws.
        /// </summary>
        public static double GetCurrentBalance(string CustNumber)
        {
            double ThisBalance = 0.00D;

            try
            {
                using (DataDataContext LINQData = new DataDataContext())
                {
                    ThisBalance = LINQData.Journals.Where(J => J.Client == CustNumber).Select(J => (double)J.Amount).Sum();
                }
            }
            catch (Exception)
            {
            }

            return ThisBalance;
        }


        /// <summary>
        /// Legal counterpart of GetBalanceBF. It uses the same anchor date and the same inclusive
        /// cut, but sums the JournalLegals table and always reads Amount. All gives 0 without a
        /// query, and any exception also gives 0.
        /// </summary>
        public static double GetLegalBalanceBF(string CustNumber, StatementPeriod Period)
        {
            double ThisBalBF = 0.00D;
            if (Period == StatementPeriod.All)
            {
                ThisBalBF = 0.00D;
            }
            else
            {
                try
                {
                    DateTime CalcDate = GetCalcDate(Period);
                    using (DataDataContext LINQData = new DataDataContext())
                    {
                        ThisBalBF = LINQData.JournalLegals.Where(J => J.JournalDate <= CalcDate && J.Client == CustNumber).Select(J => (double)J.Amount).Sum();
                    }
                }
                catch (Exception)
                {
                }

            }
            return ThisBalBF;
        }


        /// <summary>
        /// Builds the statement rows for one customer. Period is tested first: All lists every
        /// journal with no opening row, whatever ByDate says. Otherwise, ByDate lists journals from
        /// FromDate to DateTo, and anything else lists journals from the GetCalcDate anchor onward;
        /// both cases start with a Balance B/F row. Rows come back sorted by JournalDate. Nothing
        /// here catches exceptions from the statement queries, so those reach the caller, while the
        /// brought-forward helpers turn their own failures into 0.
        /// </summary>
        public static List<CStatement> GetStatement(string CustNumber, StatementPeriod Period, bool ByDate, DateTime FromDate, DateTime DateTo, bool IsConsStatement)
        {
            List<CStatement> ThisStatement = new List<CStatement>();
            
            double ThisBalBF = 0.00D;
            // ByDate cuts the brought-forward sum just before FromDate. Otherwise it is cut at the
            // period anchor, and All yields 0 without a query.
            if (ByDate)
            {
                ThisBalBF = GetBalanceBFByDate(CustNumber, FromDate, IsConsStatement);
            }
            else
            {
                ThisBalBF = GetBalanceBF(CustNumber, Period, IsConsStatement);
            }

            // Period All wins over ByDate here: FromDate and DateTo are ignored and no Balance B/F
            // row is added.
            if (Period == StatementPeriod.All)
            {

                using (DataDataContext LINQData = new DataDataContext())
                {
                    if (IsConsStatement)
                    {
                        // The projection splits the signed amount. A negative amount goes to
                        // Credit with its sign flipped, a positive one to Debit, and a null amount
                        // counts as 0 so the row shows neither. JournalDate, description,
                        // reference and Balance are taken as stored. Sorting happens in the query
                        // on JournalDate alone, with no second key.
                        ThisStatement = LINQData.Journals.Where(x => x.Client == CustNumber).Select(JNL => new CStatement
                        {
                            Balance = (Double)JNL.Balance,
                            Credit = (JNL.IntAmount ?? 0.00D) < 0.00D ? (Double)JNL.IntAmount * -1.00D : 0.00D,
                            Debit = (JNL.IntAmount ?? 0.00D) > 0.00D ? (Double)JNL.IntAmount : 0.00D,
                            JournalDate = (DateTime)JNL.JournalDate,
                            Description = JNL.JournalDesc,
                            Reference = JNL.Reference
                        }).OrderBy(x => x.JournalDate).ToList<CStatement>();
                    }
                    else
                    {
                        // Same projection as the consolidated branch, but from Amount, the column
                        // GetBalanceBF sums when the statement is not consolidated.
                        ThisStatement = LINQData.Journals.Where(x => x.Client == CustNumber).Select(JNL => new CStatement
                        {
                            Balance = (Double)JNL.Balance,
                            Credit = (JNL.Amount ?? 0.00D) < 0.00D ? (Double)JNL.Amount * -1.00D : 0.00D,
                            Debit = (JNL.Amount ?? 0.00D) > 0.00D ? (Double)JNL.Amount : 0.00D,
                            JournalDate = (DateTime)JNL.JournalDate,
                            Description = JNL.JournalDesc,
                            Reference = JNL.Reference
                        }).OrderBy(x => x.JournalDate).ToList<CStatement>();
                    }
                }

            }
            else
            {
                if (ByDate)
                {
                    using (DataDataContext LINQData = new DataDataContext())
                    {

                        if (IsConsStatement)
                        {
                            // Both ends of the range are inclusive and compared as full DateTime
                            // values, so a DateTo at midnight leaves out journals timed later that
                            // day. Journals after DateTo are neither listed nor brought forward.
                            ThisStatement = LINQData.Journals.Where(x => x.Client == CustNumber && x.JournalDate >= FromDate && x.JournalDate <= DateTo).Select(JNL => new CStatement
                            {
                                Balance = (Double)JNL.Balance,
                                Credit = (JNL.IntAmount ?? 0.00D) < 0.00D ? (Double)JNL.IntAmount * -1.00D : 0.00D,
                                Debit = (JNL.IntAmount ?? 0.00D) > 0.00D ? (Double)JNL.IntAmount : 0.00D,
                                JournalDate = (DateTime)JNL.JournalDate,
                                Description = JNL.JournalDesc,
                                Reference = JNL.Reference
                            }).OrderBy(x => x.JournalDate).ToList<CStatement>();
                        }
                        else
                        {
                            ThisStatement = LINQData.Journals.Where(x => x.Client == CustNumber && x.JournalDate >= FromDate && x.JournalDate <= DateTo).Select(JNL => new CStatement
                            {
                                Balance = (Double)JNL.Balance,
                                Credit = (JNL.Amount ?? 0.00D) < 0.00D ? (Double)JNL.Amount * -1.00D : 0.00D,
                                Debit = (JNL.Amount ?? 0.00D) > 0.00D ? (Double)JNL.Amount : 0.00D,
                                JournalDate = (DateTime)JNL.JournalDate,
                                Description = JNL.JournalDesc,
                                Reference = JNL.Reference
                            }).OrderBy(x => x.JournalDate).ToList<CStatement>();
                        }


                        // The opening row is built after the query and inserted at index 0. It
                        // therefore stays first even though it is dated FromDate and journals on
                        // that same date follow it.
                        CStatement ThisOpening = new CStatement();

                        ThisOpening.Balance = ThisBalBF;
                        ThisOpening.Credit = 0.00D;
                        // Debit carries the whole brought-forward sum and Credit stays 0, so a B/F
                        // of -200 shows as Debit -200 rather than Credit 200. Balance holds the
                        // same figure.
                        ThisOpening.Debit = ThisBalBF;
                        ThisOpening.Description = "Balance B/F";
                        ThisOpening.Reference = "";
                        ThisOpening.JournalDate = FromDate;

                        ThisStatement.Insert(0, ThisOpening);
                    }
                }
                else
                {
                    // Period statement: the lines run from the anchor date with no upper bound, so
                    // every later journal on file is listed.
                    DateTime CalcDate = GetCalcDate(Period);
                    using (DataDataContext LINQData = new DataDataContext())
                    {
                        if (IsConsStatement)
                        {
                            ThisStatement = LINQData.Journals.Where(x => x.Client == CustNumber && x.JournalDate >= CalcDate).Select(JNL => new CStatement
                            {
                                Balance = (Double)JNL.Balance,
                                Credit = (JNL.IntAmount ?? 0.00D) < 0.00D ? (Double)JNL.IntAmount * -1.00D : 0.00D,
                                Debit = (JNL.IntAmount ?? 0.00D) > 0.00D ? (Double)JNL.IntAmount : 0.00D,
                                JournalDate = (DateTime)JNL.JournalDate,
                                Description = JNL.JournalDesc,
                                Reference = JNL.Reference
                            }).OrderBy(x => x.JournalDate).ToList<CStatement>();
                        }
                        else
                        {
                            ThisStatement = LINQData.Journals.Where(x => x.Client == CustNumber && x.JournalDate >= CalcDate).Select(JNL => new CStatement
                            {
                                Balance = (Double)JNL.Balance,
                                Credit = (JNL.Amount ?? 0.00D) < 0.00D ? (Double)JNL.Amount * -1.00D : 0.00D,
                                Debit = (JNL.Amount ?? 0.00D) > 0.00D ? (Double)JNL.Amount : 0.00D,
                                JournalDate = (DateTime)JNL.JournalDate,
                                Description = JNL.JournalDesc,
                                Reference = JNL.Reference
                            }).OrderBy(x => x.JournalDate).ToList<CStatement>();
                        }

                        CStatement ThisOpening = new CStatement();

                        ThisOpening.Balance = ThisBalBF;
                        ThisOpening.Credit = 0.00D;
                        ThisOpening.Debit = ThisBalBF;
                        ThisOpening.Description = "Balance B/F";
                        ThisOpening.Reference = "";
                        // Dated at the anchor itself, and the query keeps only journals on or
                        // after it, so the opening row's date never follows a listed row's date.
                        ThisOpening.JournalDate = CalcDate;

                        ThisStatement.Insert(0, ThisOpening);
                    }
                }

            }
                

            return ThisStatement;
        }

        /// <summary>
        /// Bare date-range listing with the same filter, sign split and sort as the ByDate branch
        /// of GetStatement. It adds no Balance B/F row and runs no brought-forward query, and
        /// exceptions are not caught.
        /// </summary>
        public static List<CStatement> GetStatementByDate(string CustNumber, DateTime FromDate, DateTime DateTo, bool IsConsStatement)
        {
            List<CStatement> ThisStatement = new List<CStatement>();

            using (DataDataContext LINQData = new DataDataContext())
            {
                if (IsConsStatement)
                {
                    ThisStatement = LINQData.Journals.Where(x => x.Client == CustNumber && x.JournalDate >= FromDate && x.JournalDate <= DateTo).Select(JNL => new CStatement
                    {
                        Balance = (Double)JNL.Balance,
                        Credit = (JNL.IntAmount ?? 0.00D) < 0.00D ? (Double)JNL.IntAmount * -1.00D : 0.00D,
                        Debit = (JNL.IntAmount ?? 0.00D) > 0.00D ? (Double)JNL.IntAmount : 0.00D,
                        JournalDate = (DateTime)JNL.JournalDate,
                        Description = JNL.JournalDesc,
                        Reference = JNL.Reference
                    }).OrderBy(x => x.JournalDate).ToList<CStatement>();
                }
                else
                {
                    ThisStatement = LINQData.Journals.Where(x => x.Client == CustNumber && x.JournalDate >= FromDate && x.JournalDate <= DateTo).Select(JNL => new CStatement
                    {
                        Balance = (Double)JNL.Balance,
                        Credit = (JNL.Amount ?? 0.00D) < 0.00D ? (Double)JNL.Amount * -1.00D : 0.00D,
                        Debit = (JNL.Amount ?? 0.00D) > 0.00D ? (Double)JNL.Amount : 0.00D,
                        JournalDate = (DateTime)JNL.JournalDate,
                        Description = JNL.JournalDesc,
                        Reference = JNL.Reference
                    }).OrderBy(x => x.JournalDate).ToList<CStatement>();
                }
            }

            return ThisStatement;
        }


        /// <summary>
        /// Ledger variant of GetStatementByDate that also copies each journal's Reason into
        /// CStatementLedger. The range is inclusive at both ends and there is no opening row.
        /// </summary>
        public static List<CStatementLedger> GetStatementByDateLedger(string CustNumber, DateTime FromDate, DateTime DateTo, bool IsConsStatement)
        {
            List<CStatementLedger> ThisStatement = new List<CStatementLedger>();

            using (DataDataContext LINQData = new DataDataContext())
            {
                if (IsConsStatement)
                {
                    ThisStatement = LINQData.Journals.Where(x => x.Client == CustNumber && x.JournalDate >= FromDate && x.JournalDate <= DateTo).Select(JNL => new CStatementLedger
                    {
                        Balance = (Double)JNL.Balance,
                        Credit = (JNL.IntAmount ?? 0.00D) < 0.00D ? (Double)JNL.IntAmount * -1.00D : 0.00D,
                        Debit = (JNL.IntAmount ?? 0.00D) > 0.00D ? (Double)JNL.IntAmount : 0.00D,
                        JournalDate = (DateTime)JNL.JournalDate,
                        Description = JNL.JournalDesc,
                        Reference = JNL.Reference,
                        Reason = JNL.Reason
                    }).OrderBy(x => x.JournalDate).ToList<CStatementLedger>();
                }
                else
                {
                    ThisStatement = LINQData.Journals.Where(x => x.Client == CustNumber && x.JournalDate >= FromDate && x.JournalDate <= DateTo).Select(JNL => new CStatementLedger
                    {
                        Balance = (Double)JNL.Balance,
                        Credit = (JNL.Amount ?? 0.00D) < 0.00D ? (Double)JNL.Amount * -1.00D : 0.00D,
                        Debit = (JNL.Amount ?? 0.00D) > 0.00D ? (Double)JNL.Amount : 0.00D,
                        JournalDate = (DateTime)JNL.JournalDate,
                        Description = JNL.JournalDesc,
                        Reference = JNL.Reference,
                        Reason = JNL.Reason
                    }).OrderBy(x => x.JournalDate).ToList<CStatementLedger>();
                }
            }

            return ThisStatement;
        }

        /// <summary>
        /// Statement from the JournalLegals table. All lists every legal journal with no opening
        /// row. Any other period lists legal journals from the GetCalcDate anchor onward, after a
        /// Balance B/F row taken from GetLegalBalanceBF. There is no by-date or consolidated form.
        /// Query exceptions are not caught here, although the B/F helper returns 0 on failure.
        /// </summary>
        public static List<CStatement> GetLegalStatement(string CustNumber, StatementPeriod Period)
        {
            List<CStatement> ThisStatement = new List<CStatement>();

            //GetBalance Brought Forward

            double ThisBalBF = GetLegalBalanceBF(CustNumber, Period);

            //Get All Journal since the specific request.

            if (Period == StatementPeriod.All)
            {
                using (DataDataContext LINQData = new DataDataContext())
                {
                    ThisStatement = LINQData.JournalLegals.Where(x => x.Client == CustNumber).Select(JNL => new CStatement
                    {
                        Balance = (Double)JNL.Balance,
                        Credit = (Double)JNL.Amount < 0.00D ? (Double)JNL.Amount * -1.00D : 0.00D,
                        Debit = (Double)JNL.Amount > 0.00D ? (Double)JNL.Amount : 0.00D,
                        JournalDate = (DateTime)JNL.JournalDate,
                        Description = JNL.JournalDesc,
                        Reference = JNL.Reference
                    }).OrderBy(x => x.JournalDate).ToList<CStatement>();
                }

            }
            else
            {
                DateTime CalcDate = GetCalcDate(Period);
                using (DataDataContext LINQData = new DataDataContext())
                {
                    // Amount is cast straight to double for the sign split, so -75 becomes Credit
                    // 75 and 120 becomes Debit 120, as in the journal statements.
                    ThisStatement = LINQData.JournalLegals.Where(x => x.Client == CustNumber && x.JournalDate >= CalcDate).Select(JNL => new CStatement
                    {
                        Balance = (Double)JNL.Balance,
                        Credit = (Double)JNL.Amount < 0.00D ? (Double)JNL.Amount * -1.00D : 0.00D,
                        Debit = (Double)JNL.Amount > 0.00D ? (Double)JNL.Amount : 0.00D,
                        JournalDate = (DateTime)JNL.JournalDate,
                        Description = JNL.JournalDesc,
                        Reference = JNL.Reference
                    }).OrderBy(x => x.JournalDate).ToList<CStatement>();

                    // Opening row built as in GetStatement: the B/F sum goes to Debit even when
                    // negative, and the row sits at index 0, dated at the anchor.
                    CStatement ThisOpening = new CStatement();

                    ThisOpening.Balance = ThisBalBF;
                    ThisOpening.Credit = 0.00D;
                    ThisOpening.Debit = ThisBalBF;
                    ThisOpening.Description = "Balance B/F";
                    ThisOpening.Reference = "";
                    ThisOpening.JournalDate = CalcDate;

                    ThisStatement.Insert(0, ThisOpening);
                }

            }

            return ThisStatement;
        }

        /// <summary>
        /// Returns the anchor date that period statements start from. It takes this month's
        /// statement day at 23:59:59 and steps back a number of months set by the period, going one
        /// month further when that day has not yet passed. Example with statement day 25 and
        /// Days30: on 28 March the day has passed, giving 25 February 23:59:59; on 10 March it has
        /// not, giving 25 January 23:59:59.
        /// </summary>
        public static DateTime GetCalcDate(StatementPeriod Period)
        {
            DateTime CalcDate = DateTime.Now;

            int Correction = 0;

            // Months to step back for each period. ByDate has no case, so Correction stays 0 and
            // ByDate behaves like Current.
            switch (Period)
            {
                case StatementPeriod.Current:
                    {
                        Correction = 0;
                        break;
                    }
                case StatementPeriod.Days30:
                    {
                        Correction = 1;
                        break;
                    }
                case StatementPeriod.Days60:
                    {
                        Correction = 2;
                        break;
                    }
                case StatementPeriod.Days90:
                    {
                        Correction = 3;
                        break;
                    }
                case StatementPeriod.Days120:
                    {
                        Correction = 4;
                        break;
                    }
                case StatementPeriod.All:
                    {
                        Correction = 5;
                        break;
                    }
            }

            int ThisMonth = DateTime.Now.Month;
            int ThisYear = DateTime.Now.Year;
            // Nothing here catches exceptions, so a failure of the settings call, or a statement
            // day below 1 that the DateTime constructor rejects, reaches the caller.
            int StmDay = MelvinixDataLib.FinancialDLLinq.GetStatementDay();
            // The statement date is built from its parts with 23:59:59, whatever the culture. A
            // statement day above the current month's length (for example 31 in a 30-day month)
            // is clamped to the month's last day.
            DateTime StmDate = new DateTime(ThisYear, ThisMonth, Math.Min(StmDay, DateTime.DaysInMonth(ThisYear, ThisMonth)), 23, 59, 59);

            // The comparison is strict and the time is 23:59:59, so for almost the whole statement
            // day itself the month counts as not yet closed and one extra month is stepped back.
            if (DateTime.Now > StmDate)
            {
                // AddMonths keeps the day where it can and otherwise clamps it to the target
                // month's length. A statement date of 31 March stepped back one month therefore
                // lands on the last day of February.
                CalcDate = StmDate.AddMonths(-Correction);
            }
            else
            {
                CalcDate = StmDate.AddMonths(-(Correction + 1));
            }
            return CalcDate;
        }

        /// <summary>
        /// Returns the five ageing buckets for a customer after first asking the data library to
        /// refresh them. IncludeCredits selects RefreshCustomerAgeing. Otherwise, ByDate selects
        /// RefreshCustomerAgeingBySTDayByDate with DateTo, and without ByDate the settings flag
        /// chooses between RefreshCustomerAgeingBySTDay and UpdateCustomerAgeingNoJournals.
        /// </summary>
        public static CustAgeing GetCustAgeing(string CustNumber, bool IncludeCredits, bool ByDate, DateTime DateFrom, DateTime DateTo)
        {
            CustAgeing CustAgeing = new CustAgeing();

            MelvinixDataLib.Customers.CustomerAgeing CA = new MelvinixDataLib.Customers.CustomerAgeing();



            // Read once per call, and it matters only when IncludeCredits is false.
            bool UseARDate = MelvinixDataLib.FinancialDLLinq.EnableCustAgeingByStatementDate();

            if (IncludeCredits)
            {
                MelvinixDataLib.Customers.RefreshCustomerAgeing(CustNumber);
            }
            else
            {
                if (UseARDate)
                {
                    // Both settings branches make the same call when ByDate is true, so with
                    // ByDate the flag makes no difference. This is the only path that stores a
                    // result in CA.
                    if (ByDate)
                    {
                        CA = MelvinixDataLib.Customers.RefreshCustomerAgeingBySTDayByDate(CustNumber, DateTo);
                    }
                    else
                    {
                        MelvinixDataLib.Customers.RefreshCustomerAgeingBySTDay(CustNumber);
                    }
                }
                else
                {
                    if (ByDate)
                    {
                        CA = MelvinixDataLib.Customers.RefreshCustomerAgeingBySTDayByDate(CustNumber, DateTo);
                    }
                    else
                    {
                        MelvinixDataLib.Customers.UpdateCustomerAgeingNoJournals(CustNumber);
                    }
                }
            }

            // With ByDate the buckets come from CA. If IncludeCredits was also true, CA is still
            // the object built at the top of the method, so the copied values are whatever a new
            // CustomerAgeing holds.
            if (ByDate)
            {
                CustAgeing.AgeingBalC = CA.SCurrent;
                CustAgeing.AgeingBal30 = CA.S30Days;
                CustAgeing.AgeingBal60 = CA.S60Days;
                CustAgeing.AgeingBal90 = CA.S90Days;
                CustAgeing.AgeingBal120 = CA.S120Days;
            }
            else
            {
                // Without ByDate the buckets are read from the customer row after whichever
                // refresh or update ran above.
                using (MelvinixDataLib.MelvinixDataContext LINQData = new MelvinixDataLib.MelvinixDataContext())
                {
                    // Both sides are trimmed, so padded customer numbers still match.
                    // FirstOrDefault replaces the object created at the top, so the method returns
                    // null when no customer row matches, and callers then bind that null to the
                    // report.
                    CustAgeing = LINQData.Customers.Where(C => C.CustomerNumber.Trim() == CustNumber.Trim()).Select(C => new CustAgeing
                    {
                        AgeingBalC = C.Ageing01,
                        AgeingBal30 = C.Ageing02,
                        AgeingBal60 = C.Ageing03,
                        AgeingBal90 = C.Ageing04,
                        AgeingBal120 = C.Ageing05,
                    }).FirstOrDefault<CustAgeing>();
                }
            }

            return CustAgeing;
        }

        /// <summary>
        /// Prints or previews one customer's statement. It gathers the lines from GetStatement, the
        /// ageing from GetCustAgeing with IncludeCredits false, the report settings and the
        /// customer details, and binds each to its own data source on rptCustStatement. Any
        /// exception, including one from GetStatement, is shown in a message box instead of being
        /// thrown.
        /// </summary>
        public static void PrintStatement(string CustNumber, StatementPeriod STP, bool Preview, bool ByDate, DateTime DateFrom, DateTime DateTo, bool IsConsStatement)
        {

            bool _PRP = true;

            try
            {
                List<CStatement> ThisStatement = new List<CStatement>();
                ThisStatement = GetStatement(CustNumber, STP, ByDate, DateFrom, DateTo, IsConsStatement);

                CustAgeing ThisAgeing = new CustAgeing();
                ThisAgeing = GetCustAgeing(CustNumber, false, ByDate, DateFrom, DateTo);

                GenPrinting.ReportParameters RP = new GenPrinting.ReportParameters();
                RP = GenPrinting.GetReportParameters(false);

                GenPrinting.ReportCustomer ThisCustomer = new GenPrinting.ReportCustomer();
                ThisCustomer = GenPrinting.GetReportCustomer(CustNumber);

                Reports.rptCustStatement ThisReport = new Reports.rptCustStatement();

                ThisReport.bsAgeing.DataSource = ThisAgeing;
                ThisReport.bsCustomer.DataSource = ThisCustomer;
                ThisReport.bsReportParameters.DataSource = RP;
                ThisReport.bsStatement.DataSource = ThisStatement;

                // The first report parameter is the statement date: DateTo for a date range,
                // otherwise the current moment.
                ThisReport.Parameters[0].Value = ByDate ? DateTo : DateTime.Now;

                bool _PrintPreview = Preview;

                if (!_PrintPreview)
                {
                    // Printing goes to the user's A4 printer only when its status text is exactly
                    // Online. Any other status shows a message, and nothing is printed.
                    if (melvinix.PrinterStatusHelper.CheckPrinterStatus(MelvinixDataLib.UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName)).ToString() == "Online")
                    {
                        ThisReport.Print(MelvinixDataLib.UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName));
                        ThisReport.Dispose();
                    }
                    else
                    {
                        XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    if (_PrintPreview == _PRP)
                    {
                        // The preview form is brought to the front, then the modal preview dialog
                        // blocks until the user closes it.
                        DevExpress.XtraReports.UI.ReportPrintTool PrintTool = new DevExpress.XtraReports.UI.ReportPrintTool(ThisReport);

                        PrintTool.PreviewForm.BringToFront();
                        PrintTool.ShowPreviewDialog();
                    }
                }

            }
            catch (Exception Ex)
            {
                // Ex.ToString() includes the exception type and stack trace, while the other
                // output methods that report errors show only ex.Message.
                XtraMessageBox.Show(Ex.ToString(), "Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Legal statement print or preview. Its ageing object is left empty, and the report date
        /// parameter is not set here. Errors are shown.
        /// </summary>
        public static void PrintLegalStatement(string CustNumber, StatementPeriod STP, bool Preview)
        {
            bool _PRP = true;

            try
            {
                List<CStatement> ThisStatement = new List<CStatement>();
                ThisStatement = GetLegalStatement(CustNumber, STP);

                CustAgeing ThisAgeing = new CustAgeing();


                GenPrinting.ReportParameters RP = new GenPrinting.ReportParameters();
                RP = GenPrinting.GetReportParameters(false);

                GenPrinting.ReportCustomer ThisCustomer = new GenPrinting.ReportCustomer();
                ThisCustomer = GenPrinting.GetReportCustomer(CustNumber);

                Reports.rptCustStatement ThisReport = new Reports.rptCustStatement();

                ThisReport.bsAgeing.DataSource = ThisAgeing;
                ThisReport.bsCustomer.DataSource = ThisCustomer;
                ThisReport.bsReportParameters.DataSource = RP;
                ThisReport.bsStatement.DataSource = ThisStatement;



                bool _PrintPreview = Preview;

                if (!_PrintPreview)
                {
                    if (melvinix.PrinterStatusHelper.CheckPrinterStatus(MelvinixDataLib.UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName)).ToString() == "Online")
                    {
                        ThisReport.Print(MelvinixDataLib.UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName));
                        ThisReport.Dispose();
                    }
                    else
                    {
                        XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    if (_PrintPreview == _PRP)
                    {
                        DevExpress.XtraReports.UI.ReportPrintTool PrintTool = new DevExpress.XtraReports.UI.ReportPrintTool(ThisReport);
                        // The print tool is disposed once the modal preview dialog returns.
                        PrintTool.ShowPreviewDialog();
                        PrintTool.Dispose();
                    }
                }

            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }


        /// <summary>
        /// Exports the statement to a PDF in the Temp folder and opens the mail form with that file
        /// attached, for the user to finish and send. Data gathering and binding match
        /// PrintStatement, and errors show their message.
        /// </summary>
        public static void EMailStatement(string CustNumber, StatementPeriod STP, bool ByDate, DateTime DateFrom, DateTime DateTo, bool IsConsStatement)
        {
            // The Temp folder sits beside the executable. Nothing in this class creates it before
            // the export writes into it.
            string _TempFolder = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
            _TempFolder += "\\Temp\\";

            try
            {
                List<CStatement> ThisStatement = new List<CStatement>();
                ThisStatement = GetStatement(CustNumber, STP, ByDate, DateFrom, DateTo, IsConsStatement);

                CustAgeing ThisAgeing = new CustAgeing();
                ThisAgeing = GetCustAgeing(CustNumber, false, ByDate, DateFrom, DateTo);


                GenPrinting.ReportParameters RP = new GenPrinting.ReportParameters();
                RP = GenPrinting.GetReportParameters(false);

                GenPrinting.ReportCustomer ThisCustomer = new GenPrinting.ReportCustomer();
                ThisCustomer = GenPrinting.GetReportCustomer(CustNumber);

                Reports.rptCustStatement ThisReport = new Reports.rptCustStatement();

                ThisReport.bsAgeing.DataSource = ThisAgeing;
                ThisReport.bsCustomer.DataSource = ThisCustomer;
                ThisReport.bsReportParameters.DataSource = RP;
                ThisReport.bsStatement.DataSource = ThisStatement;

                ThisReport.Parameters[0].Value = ByDate ? DateTo : DateTime.Now;

                // The file is named after the trimmed customer number, for example
                // Statement1001.pdf for customer " 1001 ", so each call for that customer writes
                // to the same path. The report is disposed once the PDF is written.
                ThisReport.ExportToPdf(_TempFolder + "Statement" + CustNumber.Trim() + ".pdf");
                ThisReport.Dispose();


                MelvinixCore.frmSendMailC ThisMail = new MelvinixCore.frmSendMailC();
                ThisMail.MTypeNumber = CustNumber.Trim();
                ThisMail.IsNew = true;
                ThisMail.MailAttachment = _TempFolder + "Statement" + CustNumber.Trim() + ".pdf";
                ThisMail.MType = MelvinixCore.Classes.eNums.MailType.Customer;
                // For customer 1001 the subject is C1001/STATEMENT/1001.
                ThisMail.iSubject = "C" + CustNumber.Trim() + "/STATEMENT/" + CustNumber.Trim();
                ThisMail.PDFFile = _TempFolder + "Statement" + CustNumber.Trim() + ".pdf";
                // Show is non-modal, so the method returns while the mail form is still open.
                ThisMail.Show();

            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }

        }


        /// <summary>
        /// Builds the same statement PDF as EMailStatement and sends it at once through
        /// SendSimpleEMail with the given sender, recipient and body, without showing a form. The
        /// caller supplies the report parameters. Success is true only when the send call leaves
        /// its error text empty. Any exception, including from the data calls or the export, is
        /// swallowed and leaves Success false.
        /// </summary>
        public static void EMailStatementDirect(string CustNumber, string MailFromAddress, string ToAddress, string Body, StatementPeriod STP, bool ByDate, DateTime DateFrom, DateTime DateTo, GenPrinting.ReportParameters RP, bool IsConsStatement, out bool Success)
        {

            // Set first, so that a swallowed exception anywhere below still reports failure.
            Success = false;

            System.Collections.ArrayList AttachList = new System.Collections.ArrayList();

            string _TempFolder = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
            _TempFolder += "\\Temp\\";

            try
            {
                List<CStatement> ThisStatement = new List<CStatement>();
                ThisStatement = GetStatement(CustNumber, STP, ByDate, DateFrom, DateTo, IsConsStatement);

                CustAgeing ThisAgeing = new CustAgeing();
                ThisAgeing = GetCustAgeing(CustNumber, false, ByDate, DateFrom, DateTo);


                GenPrinting.ReportCustomer ThisCustomer = new GenPrinting.ReportCustomer();
                ThisCustomer = GenPrinting.GetReportCustomer(CustNumber);

                Reports.rptCustStatement ThisReport = new Reports.rptCustStatement();

                ThisReport.bsAgeing.DataSource = ThisAgeing;
                ThisReport.bsCustomer.DataSource = ThisCustomer;
                ThisReport.bsReportParameters.DataSource = RP;
                ThisReport.bsStatement.DataSource = ThisStatement;

                ThisReport.Parameters[0].Value = ByDate ? DateTo : DateTime.Now;

                ThisReport.ExportToPdf(_TempFolder + "Statement" + CustNumber.Trim() + ".pdf");
                ThisReport.Dispose();


                string MailSubject = "C" + CustNumber.Trim() + "/STATEMENT/" + CustNumber.Trim();

                AttachList.Add(_TempFolder + "Statement" + CustNumber.Trim() + ".pdf");

                string lErrDesc = string.Empty;
                EASendMail.SmtpClient oSmtp = new EASendMail.SmtpClient();

                MelvinixCore.Classes.SendMail.SendSimpleEMail(oSmtp, MailFromAddress, MailSubject, ToAddress, string.Empty, AttachList, Body, ref lErrDesc);
                // Any non-empty error text from the send call counts as failure.
                if (lErrDesc != string.Empty)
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
        /// Sends one invoice, chosen by InvoiceNumber, as a PDF attachment. The mail body is built
        /// from Body, a PNG of the invoice's first page, a closing line and the current user's
        /// stored signature. OrderNumber sets the subject, and Success follows the same empty-error
        /// rule as EMailStatementDirect.
        /// </summary>
        public static void EMailWebStatementWithInvoiceDirect(string CustNumber, string MailFromAddress, string ToAddress, string Body, StatementPeriod STP, bool ByDate, DateTime DateFrom, DateTime DateTo, out bool Success, string InvoiceNumber, int OrderID, string OrderNumber)
        {
            // These setup steps run before the try block, so an exception from the context, the
            // signature lookup or the editor creation reaches the caller instead of leaving
            // Success false.
            MelvinixCore.LINQDataContext LINQData = new MelvinixCore.LINQDataContext();

            DevExpress.XtraRichEdit.RichEditDocumentServer RTF = new DevExpress.XtraRichEdit.RichEditDocumentServer();

            // The signature is matched to the current user name case-insensitively, by
            // upper-casing both sides. No match leaves tblSignature null, and the signature block
            // below is skipped.
            MelvinixCore.UserSignature tblSignature = LINQData.UserSignatures.Where(US => US.UserName.ToUpper() == melvinix.PubClass.PUserName.ToUpper()).FirstOrDefault();

            DevExpress.XtraRichEdit.RichEditControl RMail = new DevExpress.XtraRichEdit.RichEditControl();
            RMail.CreateNewDocument();

            Success = false;

            System.Collections.ArrayList AttachList = new System.Collections.ArrayList();

            string _TempFolder = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
            _TempFolder += "\\Temp\\";

            try
            {
                CustomerStatement.CustAgeing ThisAgeing = new CustomerStatement.CustAgeing();
                ThisAgeing = CustomerStatement.GetCustAgeing(CustNumber, false, false, DateTime.Now, DateTime.Now);

                GenPrinting.ReportParameters RP = new GenPrinting.ReportParameters();
                RP = GenPrinting.GetReportParameters(false);

                TermsCond tblTandC = new TermsCond();
                tblTandC = GenPrinting.GetTandC("INVOICE");

                Reports.rptCustInvoice ThisReport = CustomerInvoice.CreateInvoiceReport(CustNumber, InvoiceNumber, ThisAgeing, RP, tblTandC);
                // CreateDocument generates the pages that both exports below write out.
                ThisReport.CreateDocument();

                // PNG at 300 dpi with page range 1 only, so the mail body shows just the invoice's
                // first page however many pages it has.
                DevExpress.XtraPrinting.ImageExportOptions Options = new DevExpress.XtraPrinting.ImageExportOptions(System.Drawing.Imaging.ImageFormat.Png);
                Options.ExportMode = DevExpress.XtraPrinting.ImageExportMode.SingleFilePageByPage;
                Options.PageRange = "1";
                Options.Resolution = 300;

                ThisReport.ExportToPdf(_TempFolder + "Invoice" + CustNumber.Trim() + ".pdf");
                ThisReport.ExportToImage(_TempFolder + "Invoice" + CustNumber.Trim() + ".png", Options);

                // The body text, two line breaks, the invoice image, two more line breaks and the
                // closing line are each appended at the current end of the document, so their
                // order here is their order in the mail.
                RMail.Document.InsertText(RMail.Document.CaretPosition, Body);
                RMail.Document.InsertText(RMail.Document.CreatePosition(RMail.Document.Range.End.ToInt()), "\r\n");
                RMail.Document.InsertText(RMail.Document.CreatePosition(RMail.Document.Range.End.ToInt()), "\r\n");

                RMail.Document.CaretPosition = RMail.Document.Range.End;
                RMail.Document.Images.Insert(RMail.Document.CaretPosition, DevExpress.XtraRichEdit.API.Native.DocumentImageSource.FromFile(_TempFolder + "Invoice" + CustNumber.Trim() + ".png"));

                RMail.Document.InsertText(RMail.Document.CreatePosition(RMail.Document.Range.End.ToInt()), "\r\n");
                RMail.Document.InsertText(RMail.Document.CreatePosition(RMail.Document.Range.End.ToInt()), "\r\n");

                RMail.Document.CaretPosition = RMail.Document.Range.End;
                RMail.Document.InsertText(RMail.Document.CaretPosition, "Kind Regards");
                RMail.Document.InsertText(RMail.Document.CreatePosition(RMail.Document.Range.End.ToInt()), "\r\n");

                if (tblSignature != null)
                {
                    byte[] blobData = tblSignature.Signature.ToArray();

                    // The temporary signature file gets a random number from 1 to 99, because the
                    // upper bound passed to Next is exclusive.
                    Random r = new Random();

                    int Num = r.Next(1, 100);

                    // An existing file with that name is deleted first because File.OpenWrite does
                    // not truncate. Without the delete, a shorter signature would keep the
                    // trailing bytes of the old file.
                    if (System.IO.File.Exists(_TempFolder + "sig" + Num + ".rtf"))
                    {
                        System.IO.File.Delete(_TempFolder + "sig" + Num + ".rtf");
                    }

                    using (System.IO.Stream stream = System.IO.File.OpenWrite(_TempFolder + "sig" + Num + ".rtf"))
                    {
                        stream.Write(blobData, 0, blobData.Length);
                    }

                    // The file is reopened for reading after the write stream is closed, loaded as
                    // RTF, and its whole range appended after the closing line.
                    using (System.IO.FileStream WritingStream = new System.IO.FileStream(_TempFolder + "sig" + Num + ".rtf", System.IO.FileMode.Open))
                    {


                        RTF.LoadDocument(WritingStream, DevExpress.XtraRichEdit.DocumentFormat.Rtf);
                        RMail.Document.AppendDocumentContent(RTF.Document.Range);
                    }
                }

                // The composed body is saved as temp.html in the Temp folder, under the same name
                // on every call.
                RMail.SaveDocument(_TempFolder + "temp.html", DevExpress.XtraRichEdit.DocumentFormat.Html);
                RMail.Dispose();

                ThisReport.Dispose();

                // For customer 1001 and order SO55 the subject is C1001/ORDER/SO55.
                string MailSubject = "C" + CustNumber.Trim() + "/ORDER/" + OrderNumber.Trim();

                AttachList.Add(_TempFolder + "Invoice" + CustNumber.Trim() + ".pdf");

                string lErrDesc = string.Empty;
                EASendMail.SmtpClient oSmtp = new EASendMail.SmtpClient();

                // This call gets the subject, addresses and attachment list. A non-empty lErrDesc
                // means failure.
                MelvinixCore.Classes.SendMail.SendEMail(oSmtp, MailFromAddress, MailSubject, ToAddress, string.Empty, AttachList, ref lErrDesc);
                if (lErrDesc != string.Empty)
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
        /// Legal counterpart of EMailStatement. It exports the rows from GetLegalStatement to
        /// LegalStatement plus the trimmed customer number as a PDF and opens the mail form with
        /// subject C, customer, /LEGALSTATEMENT/, customer. The ageing object is bound empty and
        /// the report date parameter is not set. Errors show their message.
        /// </summary>
        public static void EMailLegalStatement(string CustNumber, StatementPeriod STP)
        {
            string _TempFolder = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
            _TempFolder += "\\Temp\\";

            try
            {
                List<CStatement> ThisStatement = new List<CStatement>();
                ThisStatement = GetLegalStatement(CustNumber, STP);

                CustAgeing ThisAgeing = new CustAgeing();


                GenPrinting.ReportParameters RP = new GenPrinting.ReportParameters();
                RP = GenPrinting.GetReportParameters(false);

                GenPrinting.ReportCustomer ThisCustomer = new GenPrinting.ReportCustomer();
                ThisCustomer = GenPrinting.GetReportCustomer(CustNumber);

                Reports.rptCustStatement ThisReport = new Reports.rptCustStatement();

                ThisReport.bsAgeing.DataSource = ThisAgeing;
                ThisReport.bsCustomer.DataSource = ThisCustomer;
                ThisReport.bsReportParameters.DataSource = RP;
                ThisReport.bsStatement.DataSource = ThisStatement;

                ThisReport.ExportToPdf(_TempFolder + "LegalStatement" + CustNumber.Trim() + ".pdf");

                MelvinixCore.frmSendMailC ThisMail = new MelvinixCore.frmSendMailC();
                ThisMail.MTypeNumber = CustNumber.Trim();
                ThisMail.IsNew = true;
                ThisMail.MailAttachment = _TempFolder + "LegalStatement" + CustNumber.Trim() + ".pdf";
                ThisMail.MType = MelvinixCore.Classes.eNums.MailType.Customer;
                ThisMail.iSubject = "C" + CustNumber.Trim() + "/LEGALSTATEMENT/" + CustNumber.Trim();
                ThisMail.PDFFile = _TempFolder + "LegalStatement" + CustNumber.Trim() + ".pdf";
                ThisMail.Show();

            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }


        }


        /// <summary>
        /// Builds and binds a statement report without generating, printing or exporting it, so
        /// callers run CreateDocument themselves. The caller's ageing and parameters are bound as
        /// given. Any exception is swallowed, so the caller gets the report with whatever data
        /// sources were bound before the failure, possibly none.
        /// </summary>
        public static Reports.rptCustStatement CreateStatementReport(string CustNumber, StatementPeriod STP, bool ByDate, 
             DateTime DateFrom, DateTime DateTo, CustomerStatement.CustAgeing ThisAgeing, GenPrinting.ReportParameters RP, TermsCond TC, bool IsConsStatement)
        {
            Reports.rptCustStatement ThisReport = new Reports.rptCustStatement();

            try
            {
                List<CStatement> ThisStatement = new List<CStatement>();
                ThisStatement = GetStatement(CustNumber, STP, ByDate, DateFrom, DateTo, IsConsStatement);

                GenPrinting.ReportCustomer ThisCustomer = new GenPrinting.ReportCustomer();
                ThisCustomer = GenPrinting.GetReportCustomer(CustNumber);

                ThisReport.bsAgeing.DataSource = ThisAgeing;
                ThisReport.bsCustomer.DataSource = ThisCustomer;
                ThisReport.bsReportParameters.DataSource = RP;
                ThisReport.bsStatement.DataSource = ThisStatement;
                ThisReport.Parameters[0].Value = ByDate ? DateTo : DateTime.Now;

            }
            catch (Exception)
            {
            }

            return ThisReport;
        }

        /// <summary>
        /// Prints or previews a statement followed by the customer's invoices in one document.
        /// Ageing is always taken without ByDate, as of now, whatever ByDate says, and the same
        /// ageing and parameters feed both reports. Invoices start at the period anchor, at ten
        /// years back for All, or at DateFrom when STP is ByDate.
        /// </summary>
        public static void PrintStatementWithInvoices(string CustNumber, StatementPeriod STP, bool ByDate, DateTime DateFrom, DateTime DateTo, bool Preview, bool IsConsStatement)
        {
            bool _PRP = true;

            try
            {

                CustomerStatement.CustAgeing ThisAgeing = new CustomerStatement.CustAgeing();
                // The ByDate flag is not passed here, so the ageing comes from the customer row
                // after a non-dated refresh.
                ThisAgeing = CustomerStatement.GetCustAgeing(CustNumber, false, false, DateTime.Now, DateTime.Now);

                GenPrinting.ReportParameters RP = new GenPrinting.ReportParameters();
                RP = GenPrinting.GetReportParameters(false);

                TermsCond tblTandC = new TermsCond();
                tblTandC = GenPrinting.GetTandC("INVOICE");

                //Statement

                Reports.rptCustStatement ThisReport = CreateStatementReport(CustNumber, STP, ByDate, DateFrom, DateTo, 
                    ThisAgeing, RP, tblTandC, IsConsStatement);
                // Pages exist only after CreateDocument, and the invoice pages are appended to
                // them below, so this step has to run first.
                ThisReport.CreateDocument();

                // The invoice start follows STP, not the ByDate flag. With ByDate true and STP
                // Days30, the statement covers DateFrom to DateTo while the invoices start at the
                // Days30 anchor.
                DateTime InvDate = GetCalcDate(STP);
                if (STP == StatementPeriod.All)
                {
                    // All is replaced by a fixed window reaching ten years back from now.
                    InvDate = DateTime.Now.AddYears(-10);
                }

                if (STP == StatementPeriod.ByDate)
                {
                    InvDate = DateFrom;
                }
                //Invoice

                Reports.rptCustInvoice ThisInvoice = CustomerInvoice.CreateInvoiceReport(CustNumber, InvDate, ThisAgeing, RP, tblTandC);

                // The invoice pages go after the statement pages in the statement report's page
                // collection, which is the one printed or previewed.
                ThisReport.Pages.AddRange(ThisInvoice.Pages);

                // Page numbers then run on across the appended invoice pages instead of
                // restarting.
                ThisReport.PrintingSystem.ContinuousPageNumbering = true;

                bool _PrintPreview = Preview;

                if (!_PrintPreview)
                {
                    if (melvinix.PrinterStatusHelper.CheckPrinterStatus(MelvinixDataLib.UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName)).ToString() == "Online")
                    {
                        ThisReport.Print(MelvinixDataLib.UserInfo.GetUserA4Printer(melvinix.PubClass.PUserName));
                        ThisReport.Dispose();
                        ThisInvoice.Dispose();
                        // After printing, both reports are disposed and a garbage collection is
                        // forced.
                        GC.Collect();
                    }
                    else
                    {
                        XtraMessageBox.Show("Default Printer is not online. Please check the printer to continue.", "Printer Offline", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                }
                else
                {
                    if (_PrintPreview == _PRP)
                    {
                        DevExpress.XtraReports.UI.ReportPrintTool PrintTool = new DevExpress.XtraReports.UI.ReportPrintTool(ThisReport);

                        PrintTool.ShowPreviewDialog();
                        PrintTool.Dispose();
                        ThisReport.Dispose();
                        ThisInvoice.Dispose();
                        GC.Collect();
                    }
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// E-mail form variant of PrintStatementWithInvoices. The merged statement and invoice
        /// pages go to one PDF at the same path EMailStatement uses for that customer, and the mail
        /// form opens with the statement subject. Ageing is again taken without ByDate, and errors
        /// show their message.
        /// </summary>
        public static void EMailStatementWithInvoices(string CustNumber, StatementPeriod STP,  bool ByDate, DateTime DateFrom, DateTime DateTo, bool IsConsStatement)
        {
            string _TempFolder = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
            _TempFolder += "\\Temp\\";

            try
            {
                CustomerStatement.CustAgeing ThisAgeing = new CustomerStatement.CustAgeing();
                ThisAgeing = CustomerStatement.GetCustAgeing(CustNumber, false, false, DateTime.Now, DateTime.Now);

                GenPrinting.ReportParameters RP = new GenPrinting.ReportParameters();
                RP = GenPrinting.GetReportParameters(false);

                TermsCond tblTandC = new TermsCond();
                tblTandC = GenPrinting.GetTandC("INVOICE");

                //Statement

                Reports.rptCustStatement ThisReport = CreateStatementReport(CustNumber, STP, ByDate, DateFrom, DateTo, ThisAgeing, RP, tblTandC, IsConsStatement);
                ThisReport.CreateDocument();

                DateTime InvDate = GetCalcDate(STP);
                if (STP == StatementPeriod.All)
                {
                    InvDate = DateTime.Now.AddYears(-10);
                }

                if (STP == StatementPeriod.ByDate)
                {
                    InvDate = DateFrom;
                }
                //Invoice

                Reports.rptCustInvoice ThisInvoice = CustomerInvoice.CreateInvoiceReport(CustNumber, InvDate, ThisAgeing, RP, tblTandC);

                ThisReport.Pages.AddRange(ThisInvoice.Pages);

                ThisReport.PrintingSystem.ContinuousPageNumbering = true;


                // The export runs after the pages are merged, so the PDF holds both the statement
                // and its invoices.
                ThisReport.ExportToPdf(_TempFolder + "Statement" + CustNumber.Trim() + ".pdf");
                ThisReport.Dispose();
                ThisInvoice.Dispose();

                MelvinixCore.frmSendMailC ThisMail = new MelvinixCore.frmSendMailC();
                ThisMail.MTypeNumber = CustNumber.Trim();
                ThisMail.IsNew = true;
                ThisMail.MailAttachment = _TempFolder + "Statement" + CustNumber.Trim() + ".pdf";
                ThisMail.MType = MelvinixCore.Classes.eNums.MailType.Customer;
                ThisMail.iSubject = "C" + CustNumber.Trim() + "/STATEMENT/" + CustNumber.Trim();
                ThisMail.PDFFile = _TempFolder + "Statement" + CustNumber.Trim() + ".pdf";
                ThisMail.Show();
                

            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }

        }

        /// <summary>
        /// Direct-send variant of EMailStatementWithInvoices. The statement follows STP and the
        /// date range, while the invoices follow their own period, STPInvoice, where All again
        /// means ten years back and ByDate means DateFrom. The caller supplies the report
        /// parameters, Success follows the empty-error rule, and any exception leaves Success
        /// false.
        /// </summary>
        public static void EMailStatementWithInvoicesStatement(string CustNumber, string MailFromAddress, string ToAddress, string Body, StatementPeriod STP, StatementPeriod STPInvoice, bool ByDate, DateTime DateFrom, DateTime DateTo, GenPrinting.ReportParameters RP, bool IsConsStatement, out bool Success)
        {

            Success = false;

            System.Collections.ArrayList AttachList = new System.Collections.ArrayList();

            string _TempFolder = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
            _TempFolder += "\\Temp\\";

            try
            {
                CustomerStatement.CustAgeing ThisAgeing = new CustomerStatement.CustAgeing();
                ThisAgeing = CustomerStatement.GetCustAgeing(CustNumber, false, false, DateTime.Now, DateTime.Now);

                TermsCond tblTandC = new TermsCond();
                tblTandC = GenPrinting.GetTandC("INVOICE");

                //Statement

                Reports.rptCustStatement ThisReport = CreateStatementReport(CustNumber, STP, ByDate, DateFrom, DateTo, ThisAgeing, RP, tblTandC, IsConsStatement);
                ThisReport.CreateDocument();

                // Only STPInvoice decides the invoice start, so the statement and invoices can
                // cover different periods.
                DateTime InvDate = GetCalcDate(STPInvoice);
                if (STPInvoice == StatementPeriod.All)
                {
                    InvDate = DateTime.Now.AddYears(-10);
                }

                if (STPInvoice == StatementPeriod.ByDate)
                {
                    InvDate = DateFrom;
                }
                //Invoice

                Reports.rptCustInvoice ThisInvoice = CustomerInvoice.CreateInvoiceReport(CustNumber, InvDate, ThisAgeing, RP, tblTandC);

                ThisReport.Pages.AddRange(ThisInvoice.Pages);

                ThisReport.PrintingSystem.ContinuousPageNumbering = true;


                ThisReport.ExportToPdf(_TempFolder + "Statement" + CustNumber.Trim() + ".pdf");
                ThisReport.Dispose();
                ThisInvoice.Dispose();

                string MailSubject = "C" + CustNumber.Trim() + "/STATEMENT/" + CustNumber.Trim();

                AttachList.Add(_TempFolder + "Statement" + CustNumber.Trim() + ".pdf");

                string lErrDesc = string.Empty;
                EASendMail.SmtpClient oSmtp = new EASendMail.SmtpClient();

                // Sent with the caller's body through the same call as EMailStatementDirect. A
                // non-empty lErrDesc means failure.
                MelvinixCore.Classes.SendMail.SendSimpleEMail(oSmtp, MailFromAddress, MailSubject, ToAddress, string.Empty, AttachList, Body, ref lErrDesc);
                if (lErrDesc != string.Empty)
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
