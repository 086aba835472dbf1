using System;
using System.IO;
using System.Reflection;

namespace Meldanix.WebBrowser.HtmlObjects
{
    /// <summary>
    /// This class will hook up to the current AppDomain's resolve events so it can resolve
    /// missing assemblies last minute. The CefSharp subprocess and runtime assemblies are resolved
    /// from the Chromium path; all other assemblies are resolved from the base directory.
    /// </summary>
    internal class AssemblyResolveWorker : MarshalByRefObject
    {
        public string ChromiumDLLPath { get; set; }
        public string MeldanixBaseDirectory { get; set; }
        /// <summary>
        /// Call once per domain. A second call adds the handlers again, and each subscription needs
        /// a matching UnhookEventHandler call.
        /// </summary>
        public void HookUpEventHandler()
        {
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
            AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve += CurrentDomain_ReflectionOnlyAssemblyResolve;
        }

        public void UnhookEventHandler()
        {
            AppDomain.CurrentDomain.AssemblyResolve -= CurrentDomain_AssemblyResolve;
            AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve -= CurrentDomain_ReflectionOnlyAssemblyResolve;
        }

        /// <summary>
        /// Load missing assemblies when running. This is where we grab the Chromium native libraries
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        private Assembly CurrentDomain_AssemblyResolve(Object sender, ResolveEventArgs args)
        {
            // LoadFile loads from the exact path without probing, so the path built in
            // LoadAssembly decides the result.
            return LoadAssembly(Assembly.LoadFile, args);
        }

        private Assembly CurrentDomain_ReflectionOnlyAssemblyResolve(Object sender, ResolveEventArgs args)
        {
            return LoadAssembly(Assembly.ReflectionOnlyLoadFrom, args);
        }

        /// <summary>
        /// Returns null when the name has no comma, is a satellite resources assembly, or the file
        /// is missing, so other resolvers or the default failure can take over.
        /// </summary>
        private Assembly LoadAssembly(Func<string, Assembly> loadAssembly, ResolveEventArgs args)
        {
            Int32 indexOfComma;

            try
            {
                // The simple name is the text before the first comma. For "CefSharp.Core.Runtime,
                // Version=..., Culture=neutral" this gives "CefSharp.Core.Runtime".
                indexOfComma = args.Name.IndexOf(',');
                if (indexOfComma > -1)
                {
                    String assemblyDisplayName = args.Name.Substring(0, indexOfComma);

                    if (!assemblyDisplayName.EndsWith(".resources"))
                    {
                        String dllName = assemblyDisplayName + ".dll";
                        String fullAssemblyPath;

                        // StartsWith here is ordinal and case-sensitive, while the names below are
                        // compared without regard to case.
                        if (dllName.StartsWith("CefSharp"))
                        {
                            if (
                                dllName.Equals("CefSharp.BrowserSubprocess.Core.dll", StringComparison.InvariantCultureIgnoreCase) ||
                                dllName.Equals("CefSharp.BrowserSubprocess", StringComparison.InvariantCultureIgnoreCase) ||
                                dllName.Equals("CefSharp.Core.Runtime.dll", StringComparison.InvariantCultureIgnoreCase)
                                )
                            {
                                fullAssemblyPath = Path.Combine(ChromiumDLLPath, dllName);
                            }
                            else
                            {
                                // Other CefSharp assemblies come from the base directory, not the
                                // Chromium path.
                                fullAssemblyPath = Path.Combine(MeldanixBaseDirectory, dllName);
                            }
                        }
                        else
                        {
                            fullAssemblyPath = Path.Combine(MeldanixBaseDirectory, dllName);
                        }

                        // Load the assembly from the specified path. 
                        return loadAssembly(fullAssemblyPath);
                    }
                }
            }
            catch (FileNotFoundException)
            {
                // we aren't loading an HTML object Chromium assembly
                return null;
            }

            // Unable to find the assembly
            return null;
        }
    }
}
