/*
 * Per-user settings read from the Users table: the printers a user's documents go to, and the
 * user's e-mail address.
 */
using System.Linq;

namespace MelvinixDataLib
{
    public static class UserInfo
    {
        public static string GetUserA4Printer(string UserName)
        {
            return GetUserColumn("A4Printer", UserName);
        }

        public static string GetUserRecieptPrinter(string UserName)
        {
            return GetUserColumn("ReceiptPrinter", UserName);
        }

        public static string GetUserEmail(string UserName)
        {
            return GetUserColumn("EmailAddress", UserName);
        }

        internal static string GetUserColumn(string Column, string UserName)
        {
            using (MelvinixDataContext ctx = new MelvinixDataContext())
            {
                return ctx.ExecuteQuery<string>("SELECT " + Column + " FROM Users WHERE UserName = {0}", UserName).FirstOrDefault() ?? "";
            }
        }
    }
}
