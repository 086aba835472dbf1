/*
 * Lists the readable, writable properties of a type that carry exactly one ColumnAttribute not
 * marked IsDbGenerated, and keeps each list in a static cache keyed by type.
 */
using Meldanix;
using System;
using System.Collections.Generic;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Reflection;

namespace Meldanix.Common.Core.Disconnected
{
    internal static class ReflectionHelper
    {
        /// <summary>
        /// Filled the first time a type is requested; after that the stored list is returned, so
        /// reflection runs only once per type.
        /// </summary>
        private static readonly IDictionary<Type, IEnumerable<PropertyInfo>> _DatabaseMappedPropertiesCache = new Dictionary<Type, IEnumerable<PropertyInfo>>();

        public static IEnumerable<PropertyInfo> GetDatabaseMappedPropertiesForType<T>()
        {
            Type key = typeof(T);

            if (!ReflectionHelper._DatabaseMappedPropertiesCache.TryGetValue(key, out IEnumerable<PropertyInfo> result))
            {
                // Static and non-public properties count too. A property with no ColumnAttribute,
                // with more than one, or marked IsDbGenerated is left out.
                result = key.GetProperties(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(property => property.CanRead)
                    .Where(property => property.CanWrite)
                    .Select(property => new
                    {
                        property = property,
                        columnAttributes = property.GetCustomAttributes(typeof(ColumnAttribute), false) as ColumnAttribute[]
                    })
                    .Where(c => c.columnAttributes != null)
                    .Where(c => c.columnAttributes.Length == 1)
                    .Where(c => !c.columnAttributes[0].IsDbGenerated)
                    .Select(c => c.property)
                    .ToReadOnlyCollection<PropertyInfo>();
                ReflectionHelper._DatabaseMappedPropertiesCache[key] = result;
            }
            return result;
        }
    }
}
