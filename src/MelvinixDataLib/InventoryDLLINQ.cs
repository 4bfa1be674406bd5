/*
 * Look-ups of an inventory item's details by its part number.
 */
using System.Linq;

namespace MelvinixDataLib
{
    public static class InventoryDLLINQ
    {
        /// <summary>
        /// The item's description; null when no item has this part number.
        /// </summary>
        public static string GetItemDescription(string PartNumber)
        {
            using (MelvinixDataContext ctx = new MelvinixDataContext())
            {
                return ctx.Inventories.Where(x => x.PartNumber == PartNumber).Select(x => x.Description).FirstOrDefault();
            }
        }

        /// <summary>
        /// The item's brand, which is kept as its category; null when no item has this part number.
        /// </summary>
        public static string GetItemCodeBrand(string PartNumber)
        {
            using (MelvinixDataContext ctx = new MelvinixDataContext())
            {
                return ctx.Inventories.Where(x => x.PartNumber == PartNumber).Select(x => x.InventoryCategory).FirstOrDefault();
            }
        }

        public static string GetItemCodeGroup(string PartNumber)
        {
            using (MelvinixDataContext ctx = new MelvinixDataContext())
            {
                return ctx.Inventories.Where(x => x.PartNumber == PartNumber).Select(x => x.InventoryGroup).FirstOrDefault();
            }
        }

        public static string GetItemCodeType(string PartNumber)
        {
            using (MelvinixDataContext ctx = new MelvinixDataContext())
            {
                return ctx.Inventories.Where(x => x.PartNumber == PartNumber).Select(x => x.InventoryType).FirstOrDefault();
            }
        }
    }
}
