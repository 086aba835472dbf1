using System;
using System.Linq;
using System.Reflection;

namespace Meldanix.Services.Static
{
    /// <summary>
    /// The reflection helpers with which ServiceItemCache finds static service classes and methods.
    /// </summary>
    public static class MemberInfoExtensions
    {
        /// <summary>
        /// True for a class declared static (abstract and sealed in metadata).
        /// </summary>
        public static bool IsStaticClass(this Type type)
        {
            return type.IsClass && type.IsAbstract && type.IsSealed;
        }

        /// <summary>
        /// The attribute of type <typeparamref name="T"/> declared on the member itself, or null.
        /// </summary>
        public static T FindAttributeOfType<T>(this MemberInfo member) where T : Attribute
        {
            return member.GetCustomAttributes(typeof(T), false).OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Every attribute of type <typeparamref name="T"/> declared on the member itself.
        /// </summary>
        public static T[] FindAttributesOfType<T>(this MemberInfo member) where T : Attribute
        {
            return member.GetCustomAttributes(typeof(T), false).OfType<T>().ToArray();
        }
    }
}
