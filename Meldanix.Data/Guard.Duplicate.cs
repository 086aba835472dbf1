/*
 * Argument checks that throw the standard .NET argument exceptions, so callers can validate an
 * input in one line.
 */
using System;

namespace Meldanix.Data
{
    internal static class Guard
    {
        public static void VerifyArgumentNotNull<T>(T obj, string argumentName = null, string message = null, params object[] parameters) where T : class
        {
            if (obj == null)
            {
                // With no argument name given, the type name is used instead; for example, a null
                // DatabaseProperties reports parameter "DatabaseProperties". The message is
                // formatted with the parameters only when a message is supplied.
                throw new ArgumentNullException(argumentName ?? typeof(T).Name, message != null ? string.Format(message, parameters) : null);
            }
        }

        public static void VerifyArgumentNotFalse(bool val, string argumentName, string message = null, params object[] parameters)
        {
            if (val == false)
            {
                throw new ArgumentException(message != null ? string.Format(message, parameters) : null, argumentName);
            }
        }

        public static void StringIsNotNullOrEmpty(string val, string argumentName)
        {
            VerifyArgumentNotNull(val, argumentName);
            // Null was already rejected with ArgumentNullException, so only a non-null empty
            // string reaches this ArgumentException.
            if (val.Length == 0)
            {
                throw new ArgumentException(argumentName + " is empty string.", argumentName);
            }
        }
    }
}
