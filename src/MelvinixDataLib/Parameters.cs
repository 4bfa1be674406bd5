/*
 * The company's settings: columns of its settings row, the first row of the Parameters table.
 */
using System.Linq;

namespace MelvinixDataLib
{
    public static class Parameters
    {
        public static string GetQuotationString()
        {
            return Setting<string>("QuotationString");
        }

        public static bool EnableInvoiceExtra()
        {
            return Setting<bool?>("EnableInvoiceExtra") == true;
        }

        /// <summary>
        /// The kind of extra details invoices carry, e.g. "Vehicle Info".
        /// </summary>
        public static string GetInvoiceExtraTypeString()
        {
            return Setting<string>("InvoiceExtraType");
        }

        public static bool DisableAgeingOnInvoicePrint()
        {
            return Setting<bool?>("DisableAgeingOnInvoicePrint") == true;
        }

        internal static T Setting<T>(string Column)
        {
            using (MelvinixDataContext ctx = new MelvinixDataContext())
            {
                return ctx.ExecuteQuery<T>("SELECT " + Column + " FROM Parameters").FirstOrDefault();
            }
        }
    }
}
