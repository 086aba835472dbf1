using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Meldanix.Unity.Configuration
{
    /// <summary>
    /// Lists the assemblies of the global assembly cache of this machine.
    /// </summary>
    internal static class GacHelper
    {
        /// <summary>
        /// Gets every assembly in the GAC, keyed and sorted by its full name.
        /// </summary>
        public static SortedDictionary<string, AssemblyInfo> GetGacAssemblies()
        {
            var result = new SortedDictionary<string, AssemblyInfo>(StringComparer.OrdinalIgnoreCase);
            foreach (string root in getGacRoots())
            {
                if (!Directory.Exists(root))
                {
                    continue;
                }

                foreach (string file in Directory.EnumerateFiles(root, "*.dll", SearchOption.AllDirectories))
                {
                    AssemblyName name;
                    try
                    {
                        name = AssemblyName.GetAssemblyName(file);
                    }
                    catch (Exception)
                    {
                        // Not a managed assembly (native images, resources): not part of the list.
                        continue;
                    }

                    if (!result.ContainsKey(name.FullName))
                    {
                        result.Add(name.FullName, new AssemblyInfo(name.FullName) { Path = file });
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the GAC assembly of the given full name.
        /// </summary>
        /// <exception cref="FileNotFoundException">No assembly of that name is in the GAC.</exception>
        public static AssemblyInfo GetGacAssembly(string assemblyFullName)
        {
            AssemblyInfo result;
            if (!GetGacAssemblies().TryGetValue(assemblyFullName, out result))
            {
                throw new FileNotFoundException("The assembly is not in the global assembly cache.", assemblyFullName);
            }

            return result;
        }

        private static IEnumerable<string> getGacRoots()
        {
            // .NET 4 GAC, the .NET 2 GAC, and Mono's GAC beside its framework folder.
            string windows = Environment.GetFolderPath(Environment.SpecialFolder.Windows);
            if (!string.IsNullOrEmpty(windows))
            {
                yield return Path.Combine(windows, "Microsoft.NET", "assembly");
                yield return Path.Combine(windows, "assembly");
            }

            string frameworkDir = Path.GetDirectoryName(typeof(object).Assembly.Location);
            if (!string.IsNullOrEmpty(frameworkDir))
            {
                yield return Path.Combine(Path.GetDirectoryName(frameworkDir) ?? frameworkDir, "gac");
            }
        }
    }
}
