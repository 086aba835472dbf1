using System;

namespace Meldanix.PlatterManagement.Core
{
    /// <summary>
    /// Platter path helpers: joining a platter's drive path with a file's relative path, and
    /// recognising the "NOT CREATED" placeholder a copy without a path stores.
    /// </summary>
    internal static class Paths
    {
        internal const string NotCreated = "NOT CREATED";

        /// <summary>
        /// Joins the two with exactly one backslash between them; a relative path stored with a
        /// leading backslash does not replace the drive path as Path.Combine would.
        /// </summary>
        internal static string Combine(string platterPath, string relativePath)
        {
            return platterPath.TrimEnd('\\', '/') + "\\" + relativePath.TrimStart('\\', '/');
        }

        internal static bool IsEqualToNotCreated(string path)
        {
            return string.Equals(path, NotCreated, StringComparison.OrdinalIgnoreCase);
        }
    }
}
