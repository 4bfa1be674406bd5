/*
 * Data the callers build for the supplier reports: statement lines, GRV labels and the GRV
 * payment analysis.
 */
using System;

namespace MelvinixCore.Classes.History
{
    /// <summary>
    /// One line of a supplier statement.
    /// </summary>
    public class SuppStatement
    {
        public DateTime JournalDate { get; set; }
        public string Reference { get; set; }
        public string Description { get; set; }
        public double Debit { get; set; }
        public double Credit { get; set; }
        public double Balance { get; set; }
    }
}

namespace MelvinixCore.Inventories
{
    /// <summary>
    /// One label to print for an item received on a GRV.
    /// </summary>
    public class GRVLabelPrint
    {
        public string PartNumber { get; set; }
        public string Description { get; set; }
        public string Barcode { get; set; }
        public double Price { get; set; }
        public double Quantity { get; set; }
    }
}

namespace MelvinixCore.Documents
{
    /// <summary>
    /// A supplier's GRV with what has been paid on it.
    /// </summary>
    public class GRVListItem
    {
        public string GRVNumber { get; set; }
        public DateTime GRVDate { get; set; }
        public string Reference { get; set; }
        public double Amount { get; set; }
        public double Paid { get; set; }
        public double Balance { get; set; }
    }
}
