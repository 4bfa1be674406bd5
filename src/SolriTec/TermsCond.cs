using System.Data.Linq.Mapping;

namespace SolriTec
{
    /// <summary>
    /// The terms and conditions printed on one kind of document, named by DocName (e.g. "QUOTE").
    /// </summary>
    [Table(Name = "dbo.TermsCond")]
    public class TermsCond
    {
        [Column(IsPrimaryKey = true)] public string DocName { get; set; }
        [Column] public string TermsConditions { get; set; }
    }
}
