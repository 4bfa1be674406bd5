using System;
using System.Data.Linq.Mapping;

namespace MelvinixDataLib
{
    /// <summary>
    /// An inter-branch transfer of stock to a customer: the header row.
    /// </summary>
    [Table(Name = "dbo.TransfersIBTHeader")]
    public class TransfersIBTHeader
    {
        [Column(IsPrimaryKey = true)] public string IBTNumber { get; set; }
        [Column] public string CustomerNumber { get; set; }
        [Column] public DateTime? IBTDate { get; set; }
    }

    /// <summary>
    /// One line of a transfer: the consignment and on-hand quantities moved and their marked-up
    /// total.
    /// </summary>
    [Table(Name = "dbo.TransfersIBTLine")]
    public class TransfersIBTLine
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int ID { get; set; }
        [Column] public string IBTNumber { get; set; }
        [Column] public string PartNumber { get; set; }
        [Column] public string Description { get; set; }
        [Column] public bool IsAlias { get; set; }
        [Column] public string AliasItemcode { get; set; }
        [Column] public string Colour { get; set; }
        [Column] public string Size { get; set; }
        [Column] public double ConsTransQty { get; set; }
        [Column] public double OHTransQty { get; set; }
        [Column] public double MarkUpTotal { get; set; }
        [Column] public bool SerialItem { get; set; }
        [Column] public string SerailNumber { get; set; }
        [Column] public string Warehouse { get; set; }
    }

    /// <summary>
    /// A request to a supplier for stock to be transferred from a branch: the header row.
    /// </summary>
    [Table(Name = "dbo.TransferRequestHeader")]
    public class TransferRequestHeader
    {
        [Column(IsPrimaryKey = true)] public string TRNumber { get; set; }
        [Column] public string FromBranchCode { get; set; }
        [Column] public string SupplierNumber { get; set; }
    }

    /// <summary>
    /// One line of a transfer request, for one branch.
    /// </summary>
    [Table(Name = "dbo.TransferRequestLine")]
    public class TransferRequestLine
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int ID { get; set; }
        [Column] public string TRNumber { get; set; }
        [Column] public string BranchCode { get; set; }
        [Column] public string PartNumber { get; set; }
        [Column] public string Description { get; set; }
        [Column] public double Quantity { get; set; }
    }
}
