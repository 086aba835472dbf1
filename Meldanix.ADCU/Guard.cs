using System;
using System.Globalization;

namespace Meldanix.ADCU
{
    public static class Guard
    {
        /// <summary>
        /// Ensures the value is not null or empty and throws appropriate
        /// exceptions otherwise.
        /// </summary>
        /// <param name="val">The value to check.</param>
        /// <param name="argumentName">The name of the parameter the string came from.</param>
        /// <param name="message">Optional string format used when the value is null.</param>
        /// <param name="parameters">Optional format parameters.</param>
        /// <exception cref="ArgumentNullException">Thrown if val is null.</exception>
        /// <exception cref="ArgumentException">Thrown if val is empty string.</exception>
        public static void StringIsNotNullOrEmpty(string val, string argumentName, string message = null, params object[] parameters)
        {
            // Null is checked first so that the length test below never dereferences a null value;
            // null throws ArgumentNullException, only an empty string reaches ArgumentException.
            VerifyArgumentNotNull(val, argumentName, message, parameters);
            if (val.Length == 0)
            {
                throw new ArgumentException($"{argumentName} is an empty string.", argumentName);
            }
        }

        /// <summary>
        /// When argumentName is omitted the exception names the type instead, e.g. "String" for a
        /// string argument. The message is formatted with the invariant culture.
        /// </summary>
        public static void VerifyArgumentNotNull<T>(T obj, string argumentName = null, string message = null, params object[] parameters)
            where T : class
        {
            if (obj == null)
            {
                throw new ArgumentNullException(argumentName ?? typeof(T).Name,
                    message != null ? string.Format(CultureInfo.InvariantCulture, message, parameters) : null);
            }
        }

        /// <summary>
        /// Throws ArgumentException when the condition is false; with no message the exception text
        /// comes from ArgumentException itself.
        /// </summary>
        public static void VerifyArgumentNotFalse(bool val, string argumentName, string message = null, params object[] parameters)
        {
            if (!val)
            {
                throw new ArgumentException(message != null ? string.Format(CultureInfo.InvariantCulture, message, parameters) : null, argumentName);
            }
        }
    }
}
