/*
 * Type converter for the expireTime setting. It turns an empty or unparsable string into null and
 * a numeric string into an int, and traces a warning for zero, negative or invalid input.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.ComponentModel;

namespace Meldanix.Authentication.Configuration.Converters
{
    public class FullOrEmptyStringToIntConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string strValue = value as string;
            // Null, "" and any non-string value end up here, since the as-cast yields null for
            // non-strings.
            if (string.IsNullOrEmpty(strValue))
            {
                return null;
            }
            else if (int.TryParse(strValue, out int result))
            {
                // Values such as "0" or "-3" are still returned, so the warning does not reject
                // them.
                Trace.WriteLineIf(result <= 0, "Warning: The entered value for expireTime is 0 or negative. Please consider changing the value to a positive value instead.");
                return result;
            }
            else
            {
                Trace.WriteLine("Warning: The entered value for expireTime is invalid. Switching to the default value.");
                return null;
            }
        }
    }
}
