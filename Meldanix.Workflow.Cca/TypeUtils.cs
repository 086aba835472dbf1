/*
 * Finds and caches the concrete types in this assembly that are assignable to a requested type, so
 * the assembly is scanned once per requested type.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Workflow.Cca
{
    internal static class TypeUtils
    {
        public static IEnumerable<Type> GetTypesImplementing<T>()
        {
            var myType = typeof(T);
            IEnumerable<Type> types;    
            // Checked again under the lock, so two threads that miss at the same time scan the
            // assembly only once.
            if (!_types.TryGetValue(myType, out types))
            {
                lock (_slock)
                {
                    if (!_types.TryGetValue(myType, out types))
                    {
                        var typeList = new List<Type>();
                        var allTypes = Meldanix.Workflow.Shared.AssemblyExtensions.GetLoadableTypes(typeof(TypeUtils).Assembly);
                        foreach (var type in allTypes)
                        {
                            // Abstract classes and interfaces are skipped, so only instantiable
                            // types are listed; T itself is included when it is concrete.
                            if (!type.IsAbstract && myType.IsAssignableFrom(type))
                            {
                                typeList.Add(type);
                            }
                        }

                        _types.Add(myType, typeList);
                        types = typeList;
                    }
                }
            }

            return types;
        }

        private static object _slock = new object();
        private static Dictionary<Type, IEnumerable<Type>> _types = new Dictionary<Type, IEnumerable<Type>>();
    }
}
