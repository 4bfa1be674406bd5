using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace MelvinixDataLib
{
    /// <summary>
    /// A stock item, with its aliases (the variants it is sold as).
    /// </summary>
    [Table(Name = "dbo.Inventory")]
    public class Inventory
    {
        readonly EntitySet<InventoryAlia> _InventoryAlias = new EntitySet<InventoryAlia>();

        [Column(IsPrimaryKey = true)] public string PartNumber { get; set; }
        [Column] public string Description { get; set; }
        [Column] public string Barcode { get; set; }
        [Column] public string InventoryGroup { get; set; }
        [Column] public string InventoryType { get; set; }
        [Column] public string InventoryCategory { get; set; }

        [Association(Storage = "_InventoryAlias", ThisKey = "PartNumber", OtherKey = "PartNumber")]
        public EntitySet<InventoryAlia> InventoryAlias
        {
            get { return _InventoryAlias; }
        }
    }

    /// <summary>
    /// An alias of a stock item: its own code, barcode and cost.
    /// </summary>
    [Table(Name = "dbo.InventoryAlias")]
    public class InventoryAlia
    {
        [Column(IsPrimaryKey = true)] public string Alias { get; set; }
        [Column] public string PartNumber { get; set; }
        [Column] public string AliasBarcode { get; set; }
        [Column] public double AltCost { get; set; }
    }
}
