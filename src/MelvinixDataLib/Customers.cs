/*
 * Customer look-ups and the customer's ageing: the balance split into current, 30, 60, 90 and
 * 120-day buckets, computed from the customer's journals, either by age in days (30 days a
 * bucket) or by statement months (a bucket for each statement day passed). Ageing01..Ageing05 of
 * the customer row hold the buckets last refreshed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MelvinixDataLib
{
    public static class Customers
    {
        public class CustomerAgeing
        {
            public double SCurrent { get; set; }
            public double S30Days { get; set; }
            public double S60Days { get; set; }
            public double S90Days { get; set; }
            public double S120Days { get; set; }
        }

        /// <summary>
        /// The customer account that cash sales are made to.
        /// </summary>
        public static string GetCashAccountCust()
        {
            return Parameters.Setting<string>("CashAccountCust") ?? "";
        }

        public static string GetCustCompregNumber(string CustNumber)
        {
            using (MelvinixDataContext ctx = new MelvinixDataContext())
            {
                return ctx.Customers.Where(c => c.CustomerNumber == CustNumber).Select(c => c.CompanyRegNumber).FirstOrDefault() ?? "";
            }
        }

        /// <summary>
        /// Ages by days, each credit in the bucket of its own date.
        /// </summary>
        public static void RefreshCustomerAgeing(string CustNumber)
        {
            Store(CustNumber, Ageing(CustNumber, DateTime.Now, false, false));
        }

        /// <summary>
        /// Ages by days, the credits taken off the oldest debts first.
        /// </summary>
        public static void UpdateCustomerAgeingNoJournals(string CustNumber)
        {
            Store(CustNumber, Ageing(CustNumber, DateTime.Now, false, true));
        }

        /// <summary>
        /// Ages by statement months, the credits taken off the oldest debts first.
        /// </summary>
        public static void RefreshCustomerAgeingBySTDay(string CustNumber)
        {
            Store(CustNumber, Ageing(CustNumber, DateTime.Now, true, true));
        }

        /// <summary>
        /// The ageing by statement months as it stood at AsAt, from the journals up to then; the
        /// customer row keeps its own.
        /// </summary>
        public static CustomerAgeing RefreshCustomerAgeingBySTDayByDate(string CustNumber, DateTime AsAt)
        {
            return Ageing(CustNumber, AsAt, true, true);
        }

        static CustomerAgeing Ageing(string CustNumber, DateTime AsAt, bool ByStatementDay, bool CreditsOffOldest)
        {
            List<SolriTec.Journal> Journals;
            using (SolriTec.DataDataContext dc = new SolriTec.DataDataContext())
            {
                Journals = dc.Journals.Where(j => j.Client.Trim() == CustNumber.Trim() && j.JournalDate <= AsAt).ToList();
            }

            int Day = Math.Max(1, FinancialDLLinq.GetStatementDay());
            DateTime Month = new DateTime(AsAt.Year, AsAt.Month, 1);
            Func<int, DateTime> Close = Back =>
            {
                DateTime M = Month.AddMonths(-Back);
                return new DateTime(M.Year, M.Month, Math.Min(Day, DateTime.DaysInMonth(M.Year, M.Month)), 23, 59, 59);
            };
            int Shift = Close(0) > AsAt ? 1 : 0;

            double[] Buckets = new double[5];
            double Credits = 0;
            foreach (SolriTec.Journal Journal in Journals)
            {
                double Amount = Journal.Amount ?? 0;
                if (CreditsOffOldest && Amount < 0)
                {
                    Credits -= Amount;
                    continue;
                }
                int Bucket = 0;
                if (ByStatementDay)
                {
                    while (Bucket < 4 && Journal.JournalDate.Value <= Close(Bucket + Shift))
                    {
                        Bucket++;
                    }
                }
                else
                {
                    Bucket = Math.Min(4, (int)(AsAt.Date - Journal.JournalDate.Value.Date).TotalDays / 30);
                }
                Buckets[Bucket] += Amount;
            }
            for (int Bucket = 4; Bucket >= 0; Bucket--)
            {
                double Taken = Math.Min(Credits, Math.Max(0, Buckets[Bucket]));
                Buckets[Bucket] -= Taken;
                Credits -= Taken;
            }
            Buckets[0] -= Credits;

            return new CustomerAgeing { SCurrent = Buckets[0], S30Days = Buckets[1], S60Days = Buckets[2], S90Days = Buckets[3], S120Days = Buckets[4] };
        }

        static void Store(string CustNumber, CustomerAgeing Ageing)
        {
            using (MelvinixDataContext ctx = new MelvinixDataContext())
            {
                foreach (Customer Customer in ctx.Customers.Where(c => c.CustomerNumber.Trim() == CustNumber.Trim()))
                {
                    Customer.Ageing01 = Ageing.SCurrent;
                    Customer.Ageing02 = Ageing.S30Days;
                    Customer.Ageing03 = Ageing.S60Days;
                    Customer.Ageing04 = Ageing.S90Days;
                    Customer.Ageing05 = Ageing.S120Days;
                }
                ctx.SubmitChanges();
            }
        }
    }
}
