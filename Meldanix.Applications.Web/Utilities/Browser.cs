namespace Meldanix.Applications.Web.Utilities
{
    /// <summary>
    /// Enumerations to represent browsers
    /// </summary>
    public enum Browser
    {
        /// <summary>
        /// Safari browser
        /// </summary>
        Safari,
        /// <summary>
        /// Firefox browser
        /// </summary>
        Firefox,
        /// <summary>
        /// Internet Explorer
        /// </summary>
        IE,
        /// <summary>
        /// Google Chrome browser
        /// </summary>
        Chrome,
        /// <summary>
        /// Other browsers
        /// </summary>
        Other,
        InternetExplorer,
    }
}
