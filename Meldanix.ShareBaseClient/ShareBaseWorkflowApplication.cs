namespace Meldanix.ShareBaseClient
{
    /// <summary>
    /// How workflow names itself to a ShareBase server: the version sent with the application
    /// name is the version of this assembly.
    /// </summary>
    public static class ShareBaseWorkflowApplication
    {
        public static readonly string VERSION = typeof(ShareBaseWorkflowApplication).Assembly.GetName().Version.ToString();
    }
}
