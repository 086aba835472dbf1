using System.Globalization;

namespace Meldanix.Common.Utility
{
    /// <summary>
    /// Culture-independent conversions of stored and transmitted values (callers reach it as
    /// MeldanixConvert). A null value converts to 0, false or an empty string.
    /// </summary>
    public static class Convert
    {
        public static long ConvertToInt64InvariantCulture(object value)
        {
            return System.Convert.ToInt64(value, CultureInfo.InvariantCulture);
        }

        public static string ConvertToStringInvariantCulture(object value)
        {
            return System.Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public static bool ConvertToBooleanInvariantCulture(object value)
        {
            return System.Convert.ToBoolean(value, CultureInfo.InvariantCulture);
        }
    }
}
