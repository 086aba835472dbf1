namespace Meldanix.WorkView
{
    /// <summary>
    /// Tests the access rights a security resolver grants.
    /// </summary>
    public static class AccessRightUtility
    {
        /// <summary>
        /// True when every bit of the asked right is among the granted rights.
        /// </summary>
        public static bool HasAccessRight(AccessRight grantedRights, AccessRight right)
        {
            return (grantedRights & right) == right;
        }
    }
}
