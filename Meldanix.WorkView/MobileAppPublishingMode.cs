namespace Meldanix.WorkView
{
    /// <summary>
    /// Publishing mode for an app.
    /// </summary>
    public enum MobileAppPublishingMode
    {
        /// <summary>
        /// <para>Publish to a mobile app package (zip).</para>
        /// </summary>
        Archive = 1,

        /// <summary>
        /// <para>Publish to the specified IIS location.</para>
        /// </summary>
        InternetInformationServices = 2,

        /// <summary>
        /// <para>Publish to the Client/MobileApps folder.</para>
        /// </summary>
        MobileAppsPath = 3,

        /// <summary>
        /// <para>Publish to a preview location.</para>
        /// </summary>
        Preview = 4
    }
}
