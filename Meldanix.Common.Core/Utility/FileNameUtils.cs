namespace Meldanix.Common.Core.Utility
{
    /// <summary>
    /// File names taken from names that may be paths.
    /// </summary>
    public static class FileNameUtils
    {
        /// <summary>
        /// The last part of a path (after a backslash or a slash) as a safe file name.
        /// </summary>
        public static string SafeFileFromName(string name)
        {
            return PackageUtils.CreateSafeFileName(name.Substring(name.LastIndexOfAny(new[] { '\\', '/' }) + 1));
        }
    }
}
