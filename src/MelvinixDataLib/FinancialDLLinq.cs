/*
 * The company's financial settings, from its settings row (see Parameters).
 */
namespace MelvinixDataLib
{
    public static class FinancialDLLinq
    {
        /// <summary>
        /// The day of the month on which customer statements close.
        /// </summary>
        public static int GetStatementDay()
        {
            return Parameters.Setting<int?>("StatementDay") ?? 0;
        }

        /// <summary>
        /// Whether customer ageing steps by statement months rather than by 30 days.
        /// </summary>
        public static bool EnableCustAgeingByStatementDate()
        {
            return Parameters.Setting<bool?>("CustAgeingByStatementDate") == true;
        }

        public static bool GetPrintBankDetailOnCashInvoice()
        {
            return Parameters.Setting<bool?>("PrintBankDetailOnCashInvoice") == true;
        }
    }
}
