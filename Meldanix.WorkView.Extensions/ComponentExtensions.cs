using System;
using System.Linq;
using Meldanix.Common;

namespace Meldanix.WorkView.Extensions
{
    /// <summary>
    /// Reads a component's properties and the flags they hold.
    /// </summary>
    public static class ComponentExtensions
    {
        /// <summary>
        /// The value of the component's first property of the given type, or null when it has none.
        /// </summary>
        public static string GetPropertyValueAsString(this IPropertiedComponent component, ComponentProperty property)
        {
            return component.Properties?.FirstOrDefault(o => o.ComponentPropertyType == property)?.Value;
        }

        /// <summary>
        /// The value of the component's first property of the given type as a number; 0 when it has
        /// none. A stored value that is not a number makes Convert.ToInt64 throw.
        /// </summary>
        public static long GetPropertyValueAsLong(this IPropertiedComponent component, ComponentProperty property)
        {
            string value = component.GetPropertyValueAsString(property);
            return value == null ? 0 : Convert.ToInt64(value);
        }

        /// <summary>
        /// True when the flag is set in the component's Flags property.
        /// </summary>
        public static bool GetComponentUIFlagIsSet(this IPropertiedComponent component, ComponentUIFlags flag)
        {
            return FlagUtility.IsFlagSet(component.GetPropertyValueAsLong(ComponentProperty.Flags), flag);
        }

        /// <summary>
        /// True when the flag is set in the component's PermissionsFlags property.
        /// </summary>
        public static bool GetComponentPermissionFlagIsSet(this IPropertiedComponent component, ComponentPermissionFlags flag)
        {
            return FlagUtility.IsFlagSet(component.GetPropertyValueAsLong(ComponentProperty.PermissionsFlags), flag);
        }

        /// <summary>
        /// True when the behavior flag is set in the component's Behaviors property.
        /// </summary>
        public static bool GetComponentBehaviorsFlagIsSet<T>(this IPropertiedComponent component, T flag) where T : struct, IConvertible
        {
            return FlagUtility.IsFlagSet(component.GetPropertyValueAsLong(ComponentProperty.Behaviors), flag);
        }
    }
}
