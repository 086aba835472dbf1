/*
 * Argument and state checks used across the provider; each throws on failure and returns nothing
 * on success. An optional message is a composite format string, filled from the params array with
 * the invariant culture through StringFormatter. Without a message, most checks fall back to a
 * fixed text or to the exception's default text.
 */
namespace Meldanix.Data.SqlServer
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using Utils;

    [ExcludeFromCodeCoverage]
    internal static class Guard
    {
        public static void StringIsNotNullOrEmpty(string val, string argumentName, string message = null,
            params object[] parameters)
        {
            VerifyArgumentNotNull(val, argumentName, message, parameters);
            // The empty case ignores any custom message and always reports the fixed text; only
            // the null case uses the message.
            if (val.Length == 0)
            {
                throw new ArgumentException(argumentName + " is an empty string.", argumentName);
            }
        }

        internal static void VerifyArgumentIsPositive(long val, string argumentName, string message = null,
            params object[] parameters)
        {
            if (val <= 0)
            {
                throw new ArgumentException(
                    message == null
                        ? argumentName + " is less than or equal to 0."
                        : StringFormatter.Invariant(message, parameters), argumentName);
            }
        }

        internal static void StringIsAlphanumeric(string val, string argumentName, string message = null,
            params object[] parameters)
        {
            VerifyArgumentNotNull(val, argumentName, message, parameters);
            // char.IsLetterOrDigit accepts any Unicode letter or digit, not just ASCII. An empty
            // string passes because All is true when there are no elements. The exception raised
            // here carries no parameter name.
            if (!val.All(char.IsLetterOrDigit))
            {
                throw new ArgumentException(
                    message == null
                        ? StringFormatter.Invariant("Argument '{0}' may only contain alphanumeric characters.",
                            argumentName)
                        : StringFormatter.Invariant(message, parameters));
            }
        }

        internal static void VerifyArgumentNotNull<T>(T obj, string argumentName = null, string message = null,
            params object[] parameters) where T : class
        {
            if (obj == null)
            {
                // With no argument name the type name stands in, so VerifyArgumentNotNull(value)
                // on an object parameter reports "Object".
                throw new ArgumentNullException(argumentName ?? typeof (T).Name,
                    message == null ? null : StringFormatter.Invariant(message, parameters));
            }
        }


        internal static void VerifyNotNullInvalidOperation<T>(T obj, string message) where T : class
        {
            if (obj == null)
            {
                throw new InvalidOperationException(message);
            }
        }

        internal static void VerifyArgumentNotFalse(bool val, string argumentName, string message = null,
            params object[] parameters)
        {
            if (!val)
            {
                throw new ArgumentException(
                    message == null ? null : StringFormatter.Invariant(message, parameters), argumentName);
            }
        }

        /// <summary>
        /// Throws when the condition is true, the opposite sense of VerifyArgumentNotFalse, so
        /// callers pass the failing condition, not the expected one.
        /// </summary>
        internal static void VerifyBoolInvalidOperation(bool val, string message)
        {
            if (val)
            {
                throw new InvalidOperationException(message);
            }
        }

        /// <summary>
        /// Also throws on true; a null message leaves the exception's default text.
        /// </summary>
        internal static void VerifyBoolArgument(bool val, string argumentName, string message, params object[] parameters)
        {
            if (val)
            {
                throw new ArgumentException(message == null ? null : StringFormatter.Invariant(message, parameters), argumentName);
            }
        }

        internal static void VerifyType<T>(object obj, string argumentName, out T returnValue)
        {
            // A null obj fails the pattern test, so it throws this same type error rather than an
            // ArgumentNullException.
            if (obj is T variable)
            {
                returnValue = variable;
            }
            else
            {
                throw new ArgumentException("Must be of type " + typeof(T).Name, argumentName);
            }
        }
    }
}
