using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Meldanix.Integrations.Rightfax
{
    /// <summary>
    /// The RightFax fax properties that fax rules can test: the readable properties of the COM
    /// API's Fax whose values are text, numbers, dates or enumerations.
    /// </summary>
    internal static class FaxProperties
    {
        private static readonly PropertyInfo[] _properties = typeof(RFCOMAPILib.Fax).GetProperties()
            .Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && isSimple(p.PropertyType))
            .OrderBy(p => p.Name, StringComparer.Ordinal)
            .ToArray();

        public static List<string> FaxPropertiesList
        {
            get { return _properties.Select(p => p.Name).ToList(); }
        }

        /// <summary>
        /// The value of the named property (without regard to case) of the fax as text; an empty
        /// string when the property has no value.
        /// </summary>
        public static string GetPropertyValueFromFax(string propertyName, RFCOMAPILib.Fax fax)
        {
            PropertyInfo property = _properties.FirstOrDefault(p => string.Equals(p.Name, propertyName, StringComparison.OrdinalIgnoreCase));
            if (property == null)
            {
                throw new ArgumentException(string.Format("'{0}' is not a RightFax fax property.", propertyName), nameof(propertyName));
            }
            return Convert.ToString(property.GetValue(fax)) ?? string.Empty;
        }

        private static bool isSimple(Type type)
        {
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(DateTime) || type == typeof(decimal);
        }
    }
}
