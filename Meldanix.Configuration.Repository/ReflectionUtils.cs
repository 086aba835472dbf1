using System;
using System.Linq.Expressions;
using System.Reflection;

namespace Meldanix.Configuration.Repository
{
    /// <summary>
    /// Builds compiled getters and setters for a property named at run time, such as the ID and
    /// name columns of a data object, so that reading and writing them later costs no reflection.
    /// </summary>
    public static class ReflectionUtils
    {
        /// <summary>
        /// A getter of the instance property propertyName of type; with ignoreCase the name
        /// matches whatever its case (data object columns). Throws when no such property exists.
        /// </summary>
        public static Func<object, T> CreatePropertyGetter<T>(Type type, string propertyName, bool ignoreCase)
        {
            PropertyInfo property = GetProperty(type, propertyName, ignoreCase);
            ParameterExpression instance = Expression.Parameter(typeof(object), "instance");
            Expression body = Expression.Convert(
                Expression.Property(Expression.Convert(instance, type), property), typeof(T));
            return Expression.Lambda<Func<object, T>>(body, instance).Compile();
        }

        /// <summary>
        /// A setter of the instance property propertyName of type; with ignoreCase the name
        /// matches whatever its case (data object columns). Throws when no such property exists.
        /// </summary>
        public static Action<object, T> CreatePropertySetter<T>(Type type, string propertyName, bool ignoreCase)
        {
            PropertyInfo property = GetProperty(type, propertyName, ignoreCase);
            ParameterExpression instance = Expression.Parameter(typeof(object), "instance");
            ParameterExpression value = Expression.Parameter(typeof(T), "value");
            Expression body = Expression.Assign(
                Expression.Property(Expression.Convert(instance, type), property),
                Expression.Convert(value, property.PropertyType));
            return Expression.Lambda<Action<object, T>>(body, instance, value).Compile();
        }

        private static PropertyInfo GetProperty(Type type, string propertyName, bool ignoreCase)
        {
            BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            if (ignoreCase)
            {
                flags |= BindingFlags.IgnoreCase;
            }

            PropertyInfo property = type.GetProperty(propertyName, flags);
            if (property == null)
            {
                throw new ArgumentException(string.Format("{0} has no property {1}.", type.FullName, propertyName), nameof(propertyName));
            }
            return property;
        }
    }
}
