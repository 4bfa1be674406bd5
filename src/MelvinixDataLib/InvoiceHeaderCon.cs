using System;
using System.Data.Linq.Mapping;

namespace MelvinixDataLib
{
    /// <summary>
    /// A consignment invoice to a customer: the header row.
    /// </summary>
    [Table(Name = "dbo.InvoiceHeaderCon")]
    public class InvoiceHeaderCon
    {
        [Column(IsPrimaryKey = true)] public string ConsInvoiceNumber { get; set; }
        [Column] public string CustomerNumber { get; set; }
        [Column] public DateTime? InvoiceDate { get; set; }
    }

    /// <summary>
    /// One line of a consignment invoice.
    /// </summary>
    [Table(Name = "dbo.InvoiceLineCon")]
    public class InvoiceLineCon
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int LineID { get; set; }
        [Column] public string ConsInvoiceNumber { get; set; }
        [Column] public string PartNumber { get; set; }
        [Column] public string Description { get; set; }
        [Column] public double Quantity { get; set; }
        [Column] public double Total { get; set; }
    }
}
