namespace Meldanix.Data.Oracle
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using Meldanix.Data.Oracle.Utils;

    /// <summary>
    /// Shared argument checks. Each throws at the first failure and returns normally otherwise.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal static class Guard
    {
        public static void StringIsNotNullOrEmpty(string val, string argumentName, string message = null, params object[] parameters)
        {
            // The null check runs first, so a null string raises ArgumentNullException rather than
            // the empty-string ArgumentException.
            VerifyArgumentNotNull(val, argumentName, message, parameters);
            if (val.Length == 0)
            {
                throw new ArgumentException(argumentName + " is an empty string.", argumentName);
            }
        }

        /// <summary>
        /// Verifies that the given value is positive.
        /// </summary>
        /// <param name="val">Value to check</param>
        /// <param name="argumentName">Name of the argument</param>
        /// <param name="message">Optional message. If not set, standard message is used.</param>
        /// <param name="parameters">Parameters to go with the message.</param>
        internal static void VerifyArgumentIsPositive(long val, string argumentName, string message = null, params object[] parameters)
        {
            if (val <= 0)
            {
                // A custom message is formatted with invariant culture; without one, the default
                // text names the argument.
                throw new ArgumentException(message != null ? StringFormatter.Invariant(message, parameters) : argumentName + " is less than or equal to 0.", argumentName);
            }
        }

        /// <summary>
        /// Verifies that the provided string is alphanumeric.
        /// </summary>
        /// <param name="val">String to check</param>
        /// <param name="argumentName">Name of the argument</param>
        /// <param name="message">Optional message. If not set, standard message is used.</param>
        /// <param name="parameters">Parameters to go with the message.</param>
        internal static void StringIsAlphanumeric(string val, string argumentName, string message = null, params object[] parameters)
        {
            VerifyArgumentNotNull(val, argumentName, message, parameters);
            // char.IsLetterOrDigit accepts Unicode letters and digits, not only ASCII. An empty
            // string passes, since All over no characters is true.
            if (!(val.All(char.IsLetterOrDigit)))
            {
                // Unlike the other checks, this exception is given no parameter name.
                throw new ArgumentException(message != null ? StringFormatter.Invariant(message, parameters) : StringFormatter.Invariant("Argument '{0}' may only contain alphanumeric characters.", argumentName));
            }
        }

        /// <summary>
        /// Verifies that the given object is not null.
        /// </summary>
        /// <typeparam name="T">The type of object to verify</typeparam>
        /// <param name="obj">Object to verify</param>
        /// <param name="argumentName">Argument name</param>
        /// <param name="message">Message to throw if null</param>
        /// <param name="parameters">Parameters to the message</param>
        internal static void VerifyArgumentNotNull<T>(T obj, string argumentName = null, string message = null, params object[] parameters)
             where T : class
        {
            if (obj == null)
            {
                // When no argument name is given, the type name stands in as the parameter name.
                throw new ArgumentNullException(argumentName ?? typeof(T).Name, message != null ? StringFormatter.Invariant(message, parameters) : null);
            }
        }

        /// <summary>
        /// Throw an exception if the provided object is null.
        /// </summary>
        /// <typeparam name="T">The type of object to verify</typeparam>
        /// <param name="obj">Object to verify</param>
        /// <param name="message">Message to throw if null</param>
        internal static void VerifyNotNullInvalidOperation<T>(T obj, string message)
            where T : class
        {
            if (obj == null)
            {
                throw new InvalidOperationException(message);
            }
        }

        /// <summary>
        /// Verifies that the given bool argument is not false.
        /// </summary>
        /// <param name="val">Value to check against.</param>
        /// <param name="argumentName">Name of the argument being checked.</param>
        /// <param name="message">Optional message to override the default.</param>
        /// <param name="parameters">Parameters to the message.</param>
        internal static void VerifyArgumentNotFalse(bool val, string argumentName, string message = null, params object[] parameters)
        {
            if (!val)
            {
                throw new ArgumentException(message != null ? StringFormatter.Invariant(message, parameters) : null, argumentName);
            }
        }

        /// <summary>
        /// Verifies that the given bool argument is false.
        /// </summary>
        /// <param name="val">Value to check against.</param>
        /// <param name="message">Optional message to override the default.</param>
        internal static void VerifyBoolInvalidOperation(bool val, string message)
        {
            // Throws when the value is true; callers pass the condition that must not hold.
            if (val)
            {
                throw new InvalidOperationException(message);
            }
        }

        /// <summary>
        /// Verifies that the given bool argument is false.
        /// </summary>
        /// <param name="val">Value to check against.</param>
        /// <param name="argumentName">Name of the argument being checked.</param>
        /// <param name="message">Message of the exception to be thrown for this check.</param>
        /// <param name="parameters">Parameters to the message.</param>
        internal static void VerifyBoolArgument(bool val, string argumentName, string message, params object[] parameters)
        {
            // Throws when val is true, the reverse of VerifyArgumentNotFalse.
            if (val)
            {
                throw new ArgumentException(message != null ? StringFormatter.Invariant(message, parameters) : null, argumentName);
            }
        }

        /// <summary>
        /// Verifies that the given object is of the type specified.
        /// </summary>
        /// <typeparam name="T">The type to cast to.</typeparam>
        /// <param name="obj">The object being cast.</param>
        /// <param name="argumentName">The name of the argument being cast from.</param>
        /// <param name="returnValue">The object returned as the specified type.</param>
        internal static void VerifyType<T>(object obj, string argumentName, out T returnValue)
        {
            // A null obj never matches the pattern, so null is rejected along with wrong types.
            if (obj is T cast)
            {
                returnValue = cast;

                return;
            }

            throw new ArgumentException("Must be of type " + typeof(T).Name, argumentName);
        }
    }
}
