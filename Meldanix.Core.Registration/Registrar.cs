/*
 * Base for every registrar. It maps the class strings a subclass lists in Types to loaded types
 * during the assembly scan, so Register can look them up by string. ScanAssembly records which
 * class strings may live in a matching assembly. ScanType then matches that assembly's types by
 * full name and stores them. GetType reads the result. ScanType finds a type only when its
 * assembly was recorded by ScanAssembly first, so GetType returns null for anything scanned out of
 * that order or not found.
 */
using Meldanix.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Meldanix.Core.Registration
{
    abstract class Registrar : ITypeIdentifier
    {
        public abstract void Register(string dataSourceName);

        /// <summary>
        /// Matches by assembly file name without the extension, ignoring case. For example,
        /// ".../Meldanix.Core.ERS.dll" matches the assembly part "Meldanix.Core.ERS".
        /// </summary>
        public virtual bool ScanAssembly(Assembly assembly)
        {
            bool found = false;
            foreach (var type in Types)
            {
                // Class strings whose assembly part comes back null or empty are never recorded.
                var motherAsmName = ObjectToAssemblyString(type);
                // Every library part is built into this one assembly, so a class string that names
                // a part's own assembly is looked for here as well.
                if (!string.IsNullOrEmpty(motherAsmName) &&
                    (string.Compare(Path.GetFileNameWithoutExtension(assembly.Location), motherAsmName, StringComparison.OrdinalIgnoreCase) == 0 ||
                     assembly == typeof(Registrar).Assembly))
                {
                    List<string> list;
                    // Each assembly gets one list per registrar; because of the second match
                    // condition, this assembly's list receives every class string.
                    if (!_asmToTypes.TryGetValue(assembly, out list))
                    {
                        TraceLogWriter.Write("_asmToTypes new assembly {0}", assembly.FullName);
                        list = new List<string>();
                        _asmToTypes.Add(assembly, list);
                    }
                    list.Add(type);
                    found = true;
                }
            }
            return found;
        }

        public virtual bool ScanType(Type type)
        {
            List<string> asmList;
            // Types from assemblies that ScanAssembly did not record are rejected at once.
            if (!_asmToTypes.TryGetValue(type.Assembly, out asmList))
            {
                TraceLogWriter.Write("ScanType [{0}]'{1}' not found", type.FullName, type.Assembly);
                return false;
            }

            foreach (var elem in asmList)
            {
                var interfaceChecking = ObjectToTypeString(elem);
                if (string.Compare(type.FullName, interfaceChecking, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Dictionary.Add throws if this class string is already mapped, for instance
                    // when a second type with the same full name is scanned.
                    _listenerToType.Add(elem, type);
                    TraceLogWriter.Write("_listenerToType Key '{0}' value '{1}' count {2}", elem, type.FullName, _listenerToType.Count);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns null and writes a trace line when the class string was never mapped.
        /// </summary>
        protected Type GetType(string typeString)
        {
            Type value;
            if (_listenerToType.TryGetValue(typeString, out value))
            {
                return value;
            }
            TraceLogWriter.Write("GetType did not find '{0}'", typeString);
            return null;
        }

        /// <summary>
        /// Both maps belong to each registrar instance, so registrars never see each other's
        /// mappings.
        /// </summary>
        Dictionary<Assembly, List<string>> _asmToTypes = new Dictionary<Assembly, List<string>>();
        Dictionary<string, Type> _listenerToType = new Dictionary<string, Type>();

        private string ObjectToTypeString(string typeString)
        {
            string type, assembly;
            if (AssemblyRegistration.ParseClassString(typeString, FailureOptions.ThrowIfParseFalse, out type, out assembly))
            {
                return type;
            }
            return null;
        }

        private string ObjectToAssemblyString(string typeString)
        {
            string type, assembly;
            if (AssemblyRegistration.ParseClassString(typeString, FailureOptions.ThrowIfParseFalse, out type, out assembly))
            {
                return assembly;
            }
            return null;
        }

        internal abstract string Name { get; }

        protected abstract IEnumerable<string> Types { get; }
    }
}
