using Meldanix.OnBaseApps.Components;
using System;
using System.Linq;

namespace Meldanix.OnBaseApps.Extensions
{
    /// <summary>
    /// Extensions for component property handling
    /// </summary>
    public static class ComponentExtensions
    {
        /// <summary>
        /// Gets a property's value as a string
        /// </summary>
        /// <typeparam name="TEnum">Component property type</typeparam>
        /// <param name="component">Component to get the property from</param>
        /// <param name="property">Property to get data from</param>
        public static string GetPropertyValueAsString<TEnum>(this IPropertiedComponent component, TEnum property)
            where TEnum : Enum
        {
            if (component.Properties != null)
            {
                // The enum is converted to Int64 to compare with ComponentPropertyType, so enums
                // of any underlying type compare by their numeric value. The first match wins when
                // a property appears more than once.
                var prop = component.Properties.FirstOrDefault(o => o.ComponentPropertyType == Convert.ToInt64(property));
                if (prop != null)
                {
                    return prop.Value;
                }
            }

            // Null means either no properties at all or no matching property.
            return null;
        }

        /// <summary>
        /// Gets a property's value as a long
        /// </summary>
        /// <typeparam name="TEnum">Component property type</typeparam>
        /// <param name="component">Component to get the property from</param>
        /// <param name="property">Property to get data from</param>
        public static long GetPropertyValueAsLong<TEnum>(this IPropertiedComponent component, TEnum property)
            where TEnum : Enum
        {
            if (component.Properties != null)
            {
                var prop = component.Properties.FirstOrDefault(o => o.ComponentPropertyType == Convert.ToInt64(property));
                if (prop != null)
                {
                    // Convert.ToInt64 returns 0 for a null value and throws FormatException or
                    // OverflowException for text that is not a number or is out of range.
                    return Convert.ToInt64(prop.Value);
                }
            }

            // A missing property gives 0, so it cannot be told apart from a stored 0.
            return 0;
        }

        /// <summary>
        /// Gets a property's value as a bool
        /// </summary>
        /// <typeparam name="TEnum">Component property type</typeparam>
        /// <param name="component">Component to get the property from</param>
        /// <param name="property">Property to get data from</param>
        public static bool GetPropertyValueAsBool<TEnum>(this IPropertiedComponent component, TEnum property)
            where TEnum : Enum
        {
            if (component.Properties != null)
            {
                var prop = component.Properties.FirstOrDefault(o => o.ComponentPropertyType == Convert.ToInt64(property));
                if (prop != null)
                {
                    // Accepts "true" and "false" in any letter case.
                    if (bool.TryParse(prop.Value, out var propBool))
                    {
                        return propBool;
                    }
                    else if (long.TryParse(prop.Value, out var propLong))
                    {
                        // Only 0 and 1 count as booleans. Any other number, such as 2, falls
                        // through to false.
                        if(propLong == 0 || propLong == 1)
                        {
                            return Convert.ToBoolean(propLong);
                        }
                    }
                }
            }
            // Missing, unparseable and out-of-range values all give false.
            return false;
        }
    }
}
