using System;
using System.Data.Linq.Mapping;

namespace MelvinixDataLib
{
    /// <summary>
    /// A customer's back order: the header row.
    /// </summary>
    [Table(Name = "dbo.InventoryBackOrder")]
    public class InventoryBackOrder
    {
        [Column(IsPrimaryKey = true)] public string BONumber { get; set; }
        [Column] public string CustomerNumber { get; set; }
        [Column] public DateTime? BODate { get; set; }
        [Column] public string Reference { get; set; }
    }

    /// <summary>
    /// One line of a back order; an alias line names a variant of the item by colour and size.
    /// </summary>
    [Table(Name = "dbo.InventoryBackOrderLine")]
    public class InventoryBackOrderLine
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int ID { get; set; }
        [Column] public string BONumber { get; set; }
        [Column] public string PartNumber { get; set; }
        [Column] public string Description { get; set; }
        [Column] public bool IsAlias { get; set; }
        [Column] public string Colour { get; set; }
        [Column] public string Size { get; set; }
        [Column] public double Quantity { get; set; }
    }
}
