namespace Meldanix.Core.Wopi
{
    /// <summary>
    /// The action names of the WOPI discovery document that the host asks for.
    /// </summary>
    public static class DiscoveryActions
    {
        public const string View = "view";
        public const string Edit = "edit";
        public const string EditNew = "editnew";
    }
}
