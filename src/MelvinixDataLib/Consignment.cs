/*
 * Stock held on consignment from suppliers: every movement of it (ConsignmentTable), and the usage
 * invoice that bills a supplier for what was sold (the USAGEINVOICE row of a consignment invoice
 * number, whose TransQty, UnitCostPrice and TransTotal hold its exclusive, VAT and inclusive
 * totals).
 */
using System;
using System.Data.Linq.Mapping;
using System.Linq;

namespace MelvinixDataLib
{
    public static class Consignment
    {
        /// <summary>
        /// One line of the usage report, as the caller passes it in (and as it is saved to XML).
        /// </summary>
        public class ConsignmentReport
        {
            public string PartNumber { get; set; }
            public string Description { get; set; }
            public int Qty { get; set; }
            public double Cost { get; set; }
            public double TotalCost { get; set; }
        }

        /// <summary>
        /// The usage invoice row of a consignment invoice number, or null when there is none.
        /// </summary>
        public static ConsignmentTable GetConsignmentUsageInfoHeader(string ConsInvNumber)
        {
            using (MelvinixDataContext ctx = new MelvinixDataContext())
            {
                return ctx.ConsignmentTables.Where(x => x.ConsInvNo == ConsInvNumber && x.DocType == "USAGEINVOICE").FirstOrDefault();
            }
        }
    }

    /// <summary>
    /// One movement of consignment stock: DocType INVOICE or CREDIT for a sale or its credit (Paid
    /// once settled), USAGEINVOICE for the usage invoice; ConsInvNo names the usage invoice that
    /// covers it; InvCost is its value at cost.
    /// </summary>
    [Table(Name = "dbo.ConsignmentTable")]
    public class ConsignmentTable
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int ID { get; set; }
        [Column] public string DocumentNo { get; set; }
        [Column] public string ConsInvNo { get; set; }
        [Column] public string DocType { get; set; }
        [Column] public bool Paid { get; set; }
        [Column] public string PartNumber { get; set; }
        [Column] public string AliasItemcode { get; set; }
        [Column] public DateTime? TransDate { get; set; }
        [Column] public double TransQty { get; set; }
        [Column] public double UnitCostPrice { get; set; }
        [Column] public double TransTotal { get; set; }
        [Column] public double InvCost { get; set; }
    }
}
