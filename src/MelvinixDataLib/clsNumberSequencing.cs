/*
 * Document numbers from the NumberSequence table: for each kind of document and branch, the next
 * number and the code put in front of it.
 */
using System.Linq;

namespace MelvinixDataLib
{
    public static class clsNumberSequencing
    {
        public enum NumberPrefix
        {
            DeliveryNote
        }

        class Sequence
        {
            public int DocType { get; set; }
            public string Code { get; set; }
            public int NextNumber { get; set; }
        }

        /// <summary>
        /// The next number of that kind for the branch, e.g. "DN1001"; DocType names the sequence
        /// for NumberUsed.
        /// </summary>
        public static string CreateNewNumber(NumberPrefix Prefix, string BranchCode, out int DocType)
        {
            using (MelvinixDataContext ctx = new MelvinixDataContext())
            {
                Sequence Next = ctx.ExecuteQuery<Sequence>("SELECT DocType, Code, NextNumber FROM NumberSequence WHERE Prefix = {0} AND BranchCode = {1}", Prefix.ToString(), BranchCode).Single();
                DocType = Next.DocType;
                return Next.Code + Next.NextNumber;
            }
        }

        /// <summary>
        /// Marks the number taken, so the sequence moves on past it.
        /// </summary>
        public static void NumberUsed(NumberPrefix Prefix, int DocType, string Number, string BranchCode)
        {
            using (MelvinixDataContext ctx = new MelvinixDataContext())
            {
                ctx.ExecuteCommand("UPDATE NumberSequence SET NextNumber = NextNumber + 1 WHERE DocType = {0} AND BranchCode = {1}", DocType, BranchCode);
            }
        }
    }
}
