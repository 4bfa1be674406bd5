using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace MelvinixDataLib
{
    /// <summary>
    /// A user's mail signature, stored as an RTF document.
    /// </summary>
    [Table(Name = "dbo.UserSignature")]
    public class UserSignature
    {
        [Column(IsPrimaryKey = true)] public string UserName { get; set; }
        [Column] public Binary Signature { get; set; }
    }
}
