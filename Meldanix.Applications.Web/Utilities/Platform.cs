namespace Meldanix.Applications.Web.Utilities
{
    /// <summary>
    /// Enumeration of the operating system platforms OnBase can run on
    /// </summary>
    public enum Platform
    {
        /// <summary>
        /// OnBase is running on a windows operating system
        /// </summary>
        Windows,

        /// <summary>
        /// OnBase is running on a macintosh operating system
        /// </summary>
        Macintosh,

        /// <summary>
        /// OnBase is running on a linux operating system
        /// </summary>
        Linux,

        /// <summary>
        /// OnBase is running on an operating system other than linux, mac, and windows
        /// </summary>
        Other
    }
}
