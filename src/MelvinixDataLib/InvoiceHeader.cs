using System;
using System.Data.Linq.Mapping;

namespace MelvinixDataLib
{
    /// <summary>
    /// A customer invoice: the header row.
    /// </summary>
    [Table(Name = "dbo.InvoiceHeader")]
    public class InvoiceHeader
    {
        [Column(IsPrimaryKey = true)] public string InvoiceNumber { get; set; }
        [Column] public string CustomerNumber { get; set; }
        [Column] public DateTime? InvoiceDate { get; set; }
        [Column] public string PaymentType { get; set; }
        [Column] public bool? UseAddr2 { get; set; } = false;
        [Column] public bool? IsInternational { get; set; }
        [Column] public bool IsConsignment { get; set; }
        [Column] public bool TransactionClosed { get; set; }
        [Column] public DateTime? ClosedDate { get; set; }
        [Column] public bool Printed { get; set; }
        [Column] public bool DNPrinted { get; set; }
        [Column] public string Reference { get; set; }
        [Column] public DateTime? DeliveryDate { get; set; }
    }

    /// <summary>
    /// One line of an invoice; an alias line names a variant of the item by colour and size.
    /// </summary>
    [Table(Name = "dbo.InvoiceLine")]
    public class InvoiceLine
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int ILineID { get; set; }
        [Column] public string InvoiceNumber { get; set; }
        [Column] public string PartNumber { get; set; }
        [Column] public string Description { get; set; }
        [Column] public bool IsAlias { get; set; }
        [Column] public string Colour { get; set; }
        [Column] public string Size { get; set; }
        [Column] public string SerialNumber { get; set; }
        [Column] public double Quantity { get; set; }
        [Column] public double Price { get; set; }
        [Column] public double Total { get; set; }
    }

    /// <summary>
    /// Extra details printed on an invoice, such as the vehicle's, when invoice extras are on.
    /// </summary>
    [Table(Name = "dbo.InvoiceExtra")]
    public class InvoiceExtra
    {
        [Column(IsPrimaryKey = true)] public string InvoiceNumber { get; set; }
        [Column] public string ExtraInfo { get; set; }
    }
}
