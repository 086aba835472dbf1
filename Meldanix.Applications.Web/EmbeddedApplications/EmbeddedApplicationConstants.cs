namespace Meldanix.Applications.Web.EmbeddedApplications
{
    /// <summary>
    /// Contains common constant values for the Embedded Applications functionality
    /// </summary>
    public static class EmbeddedApplicationConstants
    {
        /// <summary>
        /// The name used on the server to map path to the physical path defined in the HostedApplicationFolder
        /// </summary>
        public const string OnBaseAppsHostPath = "~OnBaseAppsHost";

        /// <summary>
        /// The path to the parent folder for any OnBase applications to be embedded in the OnBase UI.
        /// </summary>
        public const string AppsPathName = "/Apps/";
    }
}
