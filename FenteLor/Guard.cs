/*
 * Argument checks that throw ArgumentNullException or ArgumentException, with optional messages
 * formatted in the invariant culture.
 */
using System;
using System.Globalization;

namespace FenteLor
{
    static class Guard
    {
        public static void StringIsNotNullOrEmpty(string val, string argumentName, string message = null, params object[] parameters)
        {
            VerifyArgumentNotNull(val, argumentName, message, parameters);
            // Null is checked first, so a null string raises ArgumentNullException. The empty case
            // always uses fixed text and ignores message.
            if (val.Length == 0)
            {
                throw new ArgumentException(argumentName + " is an empty string.", argumentName);
            }
        }

        internal static void VerifyArgumentNotNull<T>(T obj, string argumentName = null, string message = null, params object[] parameters) where T : class
        {
            if (obj == null)
            {
                // Without argumentName, the type name is used, such as "String".
                throw new ArgumentNullException(argumentName ?? typeof(T).Name, message != null ? invariant(message, parameters) : null);
            }
        }

        private static string invariant(string format, params object[] args)
        {
            return String.Format(CultureInfo.InvariantCulture, format, args);
        }
    }
}
