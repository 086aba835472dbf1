using System;
using System.Globalization;

namespace Meldanix.Unity
{
    /// <summary>
    /// Builds the argument exceptions the API throws. These return exceptions rather than throw
    /// them, so call sites write "throw ArgumentExceptions.X()".
    /// </summary>
    internal static class ArgumentExceptions
    {
        public static Exception BelowMinimumRange(string paramName, object value, object minimum)
        {
            return new ArgumentOutOfRangeException(paramName, value,
                string.Format(CultureInfo.CurrentCulture, "The value must not be less than {0}.", minimum));
        }

        public static Exception Custom(string paramName, string message)
        {
            return new ArgumentException(message, paramName);
        }

        public static Exception ObjectNull(string paramName)
        {
            return new ArgumentNullException(paramName);
        }

        /// <summary>
        /// A property of an argument is null: names the argument and the property.
        /// </summary>
        public static Exception ObjectNull(string paramName, string propertyName)
        {
            return new ArgumentNullException(paramName,
                string.Format(CultureInfo.CurrentCulture, "{0}.{1} must not be null.", paramName, propertyName));
        }

        public static Exception OutOfRange(string paramName, object value, object minimum, object maximum)
        {
            return new ArgumentOutOfRangeException(paramName, value,
                string.Format(CultureInfo.CurrentCulture, "The value must be between {0} and {1}.", minimum, maximum));
        }

        /// <summary>
        /// A null string gives an ArgumentNullException, an empty one an ArgumentException.
        /// </summary>
        public static Exception StringNullOrEmpty(string paramName, string value)
        {
            return value == null
                ? new ArgumentNullException(paramName)
                : new ArgumentException("The value must not be empty.", paramName);
        }

        /// <summary>
        /// A string property of an argument is null or empty: names the argument and the property.
        /// </summary>
        public static Exception StringNullOrEmpty(string paramName, string propertyName, string value)
        {
            string message = string.Format(CultureInfo.CurrentCulture, "{0}.{1} must not be null or empty.", paramName, propertyName);
            return value == null
                ? new ArgumentNullException(paramName, message)
                : new ArgumentException(message, paramName);
        }

        public static Exception UndefinedEnum(string paramName, object value)
        {
            return new ArgumentOutOfRangeException(paramName, value,
                string.Format(CultureInfo.CurrentCulture, "The value is not defined in {0}.", value == null ? "the enumeration" : value.GetType().Name));
        }
    }
}
