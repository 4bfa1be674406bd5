using System.Data.Linq.Mapping;

namespace MelvinixDataLib
{
    /// <summary>
    /// One movement of stock held on consignment at a customer: DocType says what it was (e.g.
    /// CONSINVOICE or CONSIBT sends stock, USAGEINVOICE bills what was used, CREDIT or
    /// CONSIBTCANCEL takes it back); TransTotal is its value at cost.
    /// </summary>
    [Table(Name = "dbo.CustConsignment")]
    public class CustConsignment
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int ID { get; set; }
        [Column] public string CustomerNumber { get; set; }
        [Column] public string DocType { get; set; }
        [Column] public string PartNumber { get; set; }
        [Column] public string AliasItemcode { get; set; }
        [Column] public double TransQty { get; set; }
        [Column] public double TransTotal { get; set; }
    }
}
