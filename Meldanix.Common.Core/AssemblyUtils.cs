using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Meldanix.Common.Core
{
    /// <summary>
    /// Finds the file of an add-on or configuration assembly the program loads by name.
    /// </summary>
    public static class AssemblyUtils
    {
        /// <summary>
        /// Looks for the file in the application's base directory, its private bin paths (a web
        /// application's bin folder) and the directory this assembly was loaded from. When it is
        /// found, fullPath is its full path; otherwise fullPath is the name given and the result
        /// is false.
        /// </summary>
        public static bool TryGetFullPathToAssembly(string assemblyFileName, out string fullPath)
        {
            foreach (string directory in SearchDirectories())
            {
                string candidate = Path.Combine(directory, assemblyFileName);
                if (File.Exists(candidate))
                {
                    fullPath = Path.GetFullPath(candidate);
                    return true;
                }
            }
            fullPath = assemblyFileName;
            return false;
        }

        /// <summary>
        /// The file the assembly was loaded from (its code base, not a shadow copy).
        /// </summary>
        public static FileInfo FindAssemblyFile(this Assembly assembly)
        {
            return new FileInfo(new Uri(assembly.CodeBase).LocalPath);
        }

        private static IEnumerable<string> SearchDirectories()
        {
            AppDomain domain = AppDomain.CurrentDomain;
            if (!String.IsNullOrEmpty(domain.BaseDirectory))
            {
                yield return domain.BaseDirectory;
            }
            if (!String.IsNullOrEmpty(domain.RelativeSearchPath))
            {
                foreach (string path in domain.RelativeSearchPath.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    yield return Path.IsPathRooted(path) ? path : Path.Combine(domain.BaseDirectory ?? String.Empty, path);
                }
            }
            string location = typeof(AssemblyUtils).Assembly.Location;
            if (!String.IsNullOrEmpty(location))
            {
                yield return Path.GetDirectoryName(location);
            }
        }
    }
}
