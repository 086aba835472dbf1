using System;
using System.Linq;
using System.Reflection;

namespace Meldanix.Workflow.Shared
{
    /// <summary>
    /// The types the workflow scans an assembly for (task types, task type modules, injected
    /// services).
    /// </summary>
    public static class AssemblyExtensions
    {
        /// <summary>
        /// The assembly's types that load. Where some cannot be loaded (a type whose base, field
        /// or interface lies in a library the runtime lacks), GetTypes throws
        /// <see cref="ReflectionTypeLoadException"/> and the types that did load are taken. Under
        /// Mono some of those still throw <see cref="TypeLoadException"/> when first checked (a
        /// field of a missing type); they are left out too.
        /// </summary>
        public static Type[] GetLoadableTypes(this Assembly assembly)
        {
            Guard.VerifyArgumentNotNull(assembly, "assembly");
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = e.Types.Where(t => t != null).ToArray();
            }
            return types.Where(IsLoadable).ToArray();
        }

        private static bool IsLoadable(Type type)
        {
            try
            {
                return typeof(object).IsAssignableFrom(type);
            }
            catch (TypeLoadException)
            {
                return false;
            }
        }
    }
}
