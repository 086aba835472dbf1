using System;
using System.Reflection;

namespace Meldanix.OWIN.Core.Common
{
    internal static class ReflectionExtensions
    {
        /// <summary>
        /// True when a value of the type can be used as a T (the type is T, derives from it or
        /// implements it).
        /// </summary>
        public static bool Is<T>(this Type type)
        {
            return type != null && typeof(T).IsAssignableFrom(type);
        }

        /// <summary>
        /// True when the property's declared type can be used as a T.
        /// </summary>
        public static bool Is<T>(this PropertyInfo property)
        {
            return property.PropertyType.Is<T>();
        }

        /// <summary>
        /// The property's value on the given object, as a T.
        /// </summary>
        public static T Get<T>(this PropertyInfo property, object instance)
        {
            return (T)property.GetValue(instance, null);
        }
    }
}
