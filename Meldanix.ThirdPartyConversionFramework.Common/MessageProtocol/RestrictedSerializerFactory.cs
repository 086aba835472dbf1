using Meldanix.ConversionFrameworkPluginInterface;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace Meldanix.ThirdPartyConversionFramework.Common.MessageProtocol
{
    /// <summary>
    /// This class is used to support safer remote procedure calls by creating a 
    /// <see cref="DataContractSerializer"/> with a known list of allowed types to serialize and deserialize.
    /// This will prevent a poorly constructed remote procedure call from allowing arbitrary code to be
    /// loaded.
    /// </summary>
    public static class RestrictedSerializerFactory
    {
        // Utility function to get the properties referenced by a given type, handling nested collections, etc.
        internal static HashSet<Type> ProcessPropertyTypes(Type parentType)
        {
            // The set drops duplicates when several properties share a type.
            var processedTypes = new HashSet<Type>();
            // Only public properties are scanned, so private fields add no types here.
            foreach (var property in parentType.GetProperties())
            {
                var type = property.PropertyType;

                if (TypesToFilter.Contains(type))
                {
                    continue;
                }

                // For interface types, we can't serialize the class (which will be instantiated
                // by an external plugin or something so we wouldn't know what it was), so don't send
                // them over the wire.
                if (type.IsInterface && type.IsGenericType == false)
                {
                    continue;
                }

                // For generic types, they have to be something the DataContractSerializer
                // recognizes.
                if (type.IsGenericType)
                {
                    // IReadOnlyList<T> and List<T> are both registered as List<T>. For example,
                    // List<PluginParam> stays List<PluginParam>.
                    if (type.GetGenericTypeDefinition() == typeof(IReadOnlyList<>)
                        || type.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        var attempt = typeof(List<>);
                        var genericArgs = type.GetGenericArguments();

                        // For list of interfaces, the class serializer can't serialize the
                        // interface.
                        if (genericArgs.First().IsInterface)
                        {
                            // For example, IReadOnlyList<ISourceFileInfo> is registered as
                            // List<object>, even though object itself is filtered.
                            processedTypes.Add(typeof(List<object>));
                            continue;
                        }

                        var result = attempt.MakeGenericType(genericArgs);
                        processedTypes.Add(result);
                        continue;
                    }
                }
                // Non-generic classes, enums, primitives and other generic types are added as
                // declared. For example, Dictionary<string, Int64> is added unchanged.
                processedTypes.Add(type);
            }
            // The scan goes one level deep. Property types of property types are not scanned here.
            return processedTypes;
        }

        // Gets a list of all the serializable types we are aware of.
        internal static Type[] GetSerializableTypes()
        {
            // Only types in this assembly count. Generic types and interfaces are left out, so a
            // class without [Serializable] never becomes a base type.
            var baseTypes = Assembly.GetExecutingAssembly()
                .GetTypes()
                .Where(t => t.IsDefined(typeof(SerializableAttribute))
                    && t.IsGenericType == false
                    && t.IsInterface == false)
                .ToHashSet();

            // Properties go into a separate set because adding to baseTypes while enumerating it
            // would throw.
            var childTypes = new HashSet<Type>();

            foreach (var type in baseTypes)
            {
                childTypes.AddRange(ProcessPropertyTypes(type));
            }

            baseTypes.AddRange(childTypes);
            return baseTypes.ToArray();
        }

        /// <summary>
        /// Constructs the serializer that only allows known types to be serialized and deserialized.
        /// </summary>
        public static DataContractSerializer GetRestrictedSerializer<T>()
        {
            // The type list is built on the first call and shared afterwards. Each call still
            // returns a new serializer.
            return new DataContractSerializer(typeof(T), AllowedTypes.Value);
        }

        // Any type listed here will not be sent across the wire to the other proces.
        // Since some plugin pointers are the Interfaces, they cannot be serialized anyway.
        internal static readonly IReadOnlyList<Type> TypesToFilter = new List<Type>()
        {
            typeof(object)
        };

        // These are all the types in this assembly marked with [Serializable], plus the types of their properties.
        internal static Lazy<Type[]> AllowedTypes = new Lazy<Type[]>(GetSerializableTypes);
    }
}
