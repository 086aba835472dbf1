using System;

namespace Meldanix.PlatterManagement.Core.Utility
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

        internal static string Combine(string platterPath, string folder, string relativePath)
        {
            return Combine(Combine(platterPath, folder), relativePath);
        }

        internal static bool IsEqualToNotCreated(string path)
        {
            return string.Equals(path, NotCreated, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The server of a UNC path (\\server\share\...); empty for a drive or local path.
        /// </summary>
        internal static string GetFileServerNameFromPath(string path)
        {
            if (string.IsNullOrEmpty(path) || !(path.StartsWith(@"\\") || path.StartsWith("//")))
                return string.Empty;
            string rest = path.Substring(2);
            int end = rest.IndexOfAny(new[] { '\\', '/' });
            return end < 0 ? rest : rest.Substring(0, end);
        }

        /// <summary>
        /// The extension stored files of the file type get: its own extension, else the one its
        /// MIME type gives on the data source.
        /// </summary>
        internal static string GetExtension(string dataSourceName, Meldanix.IFileType fileType)
        {
            if (fileType == null)
                return string.Empty;
            if (!string.IsNullOrEmpty(fileType.Extension))
                return fileType.Extension;
            return fileType.GetMimeTypeExtension(dataSourceName) ?? string.Empty;
        }
    }
}
