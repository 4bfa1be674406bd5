/*
 * Look-ups of an inventory item's details by its part number; each is null when no item has
 * that part number.
 */
using System;
using System.Linq;
using System.Linq.Expressions;

namespace MelvinixDataLib
{
    public static class InventoryDLLINQ
    {
        public static string GetItemDescription(string PartNumber)
        {
            return ItemColumn(PartNumber, x => x.Description);
        }

        /// <summary>
        /// The item's brand, which is kept as its category.
        /// </summary>
        public static string GetItemCodeBrand(string PartNumber)
        {
            return ItemColumn(PartNumber, x => x.InventoryCategory);
        }

        public static string GetItemCodeGroup(string PartNumber)
        {
            return ItemColumn(PartNumber, x => x.InventoryGroup);
        }

        public static string GetItemCodeType(string PartNumber)
        {
            return ItemColumn(PartNumber, x => x.InventoryType);
        }

        static string ItemColumn(string PartNumber, Expression<Func<Inventory, string>> Column)
        {
            using (MelvinixDataContext ctx = new MelvinixDataContext())
            {
                return ctx.Inventories.Where(x => x.PartNumber == PartNumber).Select(Column).FirstOrDefault();
            }
        }
    }
}
