namespace MelvinixCore.Classes
{
    public static class LookupLists
    {
        /// <summary>
        /// The branch the logged-in user works at, from the Users table.
        /// </summary>
        public static string GetUserDefaultBranchCode()
        {
            return MelvinixDataLib.UserInfo.GetUserColumn("BranchCode", melvinix.PubClass.PUserName);
        }
    }
}
