using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Meldanix.Logging;

namespace Meldanix.Unity.Common.Compilation
{
    /// <summary>
    /// The assembly that holds the Meldanix.Unity API, loaded reflection-only so that compiled
    /// script assemblies, also loaded reflection-only, can be checked against its event
    /// interfaces without running anything.
    /// </summary>
    [Serializable]
    public sealed class MeldanixUnityAssembly : CompiledAssembly
    {
        private static readonly Lazy<Assembly> _reflectionOnlyAssembly = new Lazy<Assembly>(loadReflectionOnly);

        private static readonly Lazy<MeldanixUnityAssembly> _instance = new Lazy<MeldanixUnityAssembly>(createInstance);

        private MeldanixUnityAssembly(Assembly assembly)
            : base(assembly.GetName(), assembly.Location, Path.ChangeExtension(assembly.Location, ".pdb"), assembly.ImageRuntimeVersion, true)
        {
        }

        /// <summary>
        /// The Meldanix.Unity assembly of this AppDomain, or null when it cannot be loaded
        /// reflection-only.
        /// </summary>
        public static MeldanixUnityAssembly Instance
        {
            get { return _instance.Value; }
        }

        /// <summary>
        /// The reflection-only IUnityEvent type, which every script handler implements.
        /// </summary>
        public static Type IUnityEvent
        {
            get { return _reflectionOnlyAssembly.Value.GetType(typeof(Meldanix.Unity.IUnityEvent).FullName, true); }
        }

        /// <summary>
        /// The reflection-only event interfaces: every interface of the assembly that extends
        /// IUnityEvent.
        /// </summary>
        public static IEnumerable<Type> IUnityEventInterfaces
        {
            get
            {
                Type unityEvent = IUnityEvent;
                return getTypes(_reflectionOnlyAssembly.Value)
                    .Where(t => t.IsInterface && t != unityEvent && unityEvent.IsAssignableFrom(t))
                    .ToList();
            }
        }

        private static Assembly loadReflectionOnly()
        {
            return Assembly.ReflectionOnlyLoadFrom(typeof(Meldanix.Unity.IUnityEvent).Assembly.Location);
        }

        private static MeldanixUnityAssembly createInstance()
        {
            try
            {
                return new MeldanixUnityAssembly(_reflectionOnlyAssembly.Value);
            }
            catch (Exception e) when (e is FileNotFoundException || e is FileLoadException || e is BadImageFormatException)
            {
                TraceLogWriter.Write("Could not load the Meldanix.Unity assembly reflection-only: {0}", e.Message);
                return null;
            }
        }

        private static IEnumerable<Type> getTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                // Types whose dependencies cannot be resolved reflection-only are skipped.
                return e.Types.Where(t => t != null);
            }
        }
    }
}
