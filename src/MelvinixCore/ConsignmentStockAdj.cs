namespace MelvinixCore.Inventories
{
    /// <summary>
    /// One adjustment of a supplier's consignment stock, as the caller passes it to the report.
    /// </summary>
    public class ConsignmentStockAdj
    {
        public string PartNumber { get; set; }
        public string Description { get; set; }
        public double Qty { get; set; }
    }
}
