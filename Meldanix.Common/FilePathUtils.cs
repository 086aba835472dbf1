using System;
using System.IO;
using System.Reflection;

namespace Meldanix.Common
{
    /// <summary>
    /// File and folder paths the product uses: its own installation folder and the machine-wide
    /// storage folder of the disconnected core.
    /// </summary>
    public static class FilePathUtils
    {
        /// <summary>
        /// The folder this assembly was loaded from (not its shadow copy), ending with a directory
        /// separator, so that a file name can be appended to it.
        /// </summary>
        public static string CurrentExecutingDirectory
        {
            get
            {
                string location = new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath;
                string directory = Path.GetDirectoryName(location);
                if (!directory.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
                {
                    directory += Path.DirectorySeparatorChar;
                }
                return directory;
            }
        }

        /// <summary>
        /// The machine-wide folder for the core's local storage (no trailing separator).
        /// </summary>
        public static string PathToCommonCoreStorage
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Meldanix", "Core");
            }
        }

        /// <summary>
        /// The local storage folder for one data source, beneath <see cref="PathToCommonCoreStorage"/>.
        /// </summary>
        public static string GetCommonCoreStorageForDataSource(string dataSource)
        {
            return Path.Combine(PathToCommonCoreStorage, dataSource);
        }

        /// <summary>
        /// The extension of <paramref name="path"/> without its leading dot ("pdf" for "a.pdf"), or
        /// an empty string when it has none.
        /// </summary>
        public static string GetExtension(string path)
        {
            string extension = Path.GetExtension(path);
            if (string.IsNullOrEmpty(extension))
            {
                return string.Empty;
            }
            return extension.TrimStart('.');
        }

        /// <summary>
        /// Creates the folder <paramref name="path"/> when it does not exist yet.
        /// </summary>
        public static void EnforcePathExists(string path)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }
    }
}
