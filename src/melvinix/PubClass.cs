/*
 * The session's global state, set by the start.
 */
namespace melvinix
{
    public static class PubClass
    {
        /// <summary>
        /// The logged-in user; the user's printers and e-mail are looked up by this name.
        /// </summary>
        public static string PUserName;

        /// <summary>
        /// Whether this installation mails its invoices in the branded form; the start sets it
        /// from App.config.
        /// </summary>
        public static bool MyBonusM;
    }
}
