using System.Data.Linq.Mapping;

namespace SolriTec
{
    /// <summary>
    /// A serial number sold on an invoice line.
    /// </summary>
    [Table(Name = "dbo.InvoiceSerial")]
    public class InvoiceSerial
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int ID { get; set; }
        [Column] public string InvoiceNumber { get; set; }
        [Column] public string SerialNumber { get; set; }
    }
}
