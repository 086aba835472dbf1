/*
 * Reads a numeric value from an Element by key; a null or empty string gives 0, and anything else
 * goes through Convert.ToInt64, which throws on text that is not a number.
 */
using Meldanix.Types;

namespace Meldanix.Applications.Web.Entity
{
    public class Utility
    {
        public static long GetNumericProperty(Element source, string prop)
        {
            object value = source[prop];

            if (value == null || (value is string && ((string)value).Length == 0))
            {
                return 0;
            }

            return System.Convert.ToInt64(value);
        }
		
    }
}
