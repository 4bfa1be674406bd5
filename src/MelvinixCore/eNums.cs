namespace MelvinixCore.Classes
{
    public static class eNums
    {
        /// <summary>
        /// Whom a mail belongs to: MTypeNumber names the customer or supplier.
        /// </summary>
        public enum MailType
        {
            Customer,
            Supplier,
            Normal,
            Other
        }
    }
}
