using System;

namespace Meldanix.Workflow.Shared
{
    /// <summary>
    /// Checks the arguments of the workflow methods before they proceed, and throws the argument
    /// exception that names the failing argument.
    /// </summary>
    public static class Guard
    {
        /// <summary>
        /// Marks an argument that the method deliberately leaves unchecked (for example one that is
        /// handed on as it is, or for which null is allowed). It performs no check and never throws.
        /// </summary>
        public static void DoNotVerify<T>(T paramValue)
        {
        }

        /// <summary>
        /// Throws an <see cref="ArgumentNullException"/> when <paramref name="paramValue"/> is null (a null
        /// reference or an empty nullable). Without a name, the exception names the argument's
        /// type. The message, when given, is formatted with <paramref name="parameters"/>.
        /// </summary>
        public static void VerifyArgumentNotNull<T>(T paramValue, string paramName = null, string message = null,
            params object[] parameters)
        {
            if (paramValue == null)
            {
                string name = paramName ?? typeof(T).Name;
                throw message == null
                    ? new ArgumentNullException(name)
                    : new ArgumentNullException(name, FormatMessage(message, parameters));
            }
        }

        /// <summary>
        /// Throws an <see cref="ArgumentException"/> when <paramref name="val"/> is zero; negative
        /// values pass.
        /// </summary>
        public static void VerifyArgumentNotZero(long val, string argumentName)
        {
            if (val == 0)
            {
                throw new ArgumentException(argumentName + " is zero", argumentName);
            }
        }

        /// <summary>
        /// Throws an <see cref="ArgumentOutOfRangeException"/> when <paramref name="val"/> is zero
        /// or less.
        /// </summary>
        public static void VerifyArgumentGreaterThanZero(long val, string argumentName)
        {
            if (val <= 0)
            {
                throw new ArgumentOutOfRangeException(argumentName, val,
                    "The value " + val + " for " + argumentName + " can not be less than or equal to zero");
            }
        }

        /// <summary>
        /// Throws an <see cref="ArgumentOutOfRangeException"/> when <paramref name="val"/> is less
        /// than zero; zero passes.
        /// </summary>
        public static void VerifyArgumentGreaterThanEqualZero(long val, string argumentName = null)
        {
            if (val < 0)
            {
                throw new ArgumentOutOfRangeException(argumentName, val,
                    "The value " + val + " for " + argumentName + " can not be less than zero");
            }
        }

        /// <summary>
        /// Throws an <see cref="ArgumentException"/> when <paramref name="val"/> is false.
        /// </summary>
        public static void VerifyArgumentNotFalse(bool val, string argumentName, string message = null,
            params object[] parameters)
        {
            if (!val)
            {
                throw new ArgumentException(FormatMessage(message, parameters) ?? argumentName + " is false",
                    argumentName);
            }
        }

        /// <summary>
        /// Throws an <see cref="ArgumentException"/> when <paramref name="val"/> is true.
        /// </summary>
        public static void VerifyArgumentNotTrue(bool val, string argumentName, string message = null,
            params object[] parameters)
        {
            if (val)
            {
                throw new ArgumentException(FormatMessage(message, parameters) ?? argumentName + " is true",
                    argumentName);
            }
        }

        /// <summary>
        /// Throws an <see cref="ArgumentNullException"/> for a null string and an
        /// <see cref="ArgumentException"/> for an empty or all-whitespace one.
        /// </summary>
        public static void StringIsNotNullOrWhitespace(string val, string argumentName = null, string message = null,
            params object[] parameters)
        {
            VerifyArgumentNotNull(val, argumentName, message, parameters);
            if (string.IsNullOrWhiteSpace(val))
            {
                throw new ArgumentException(FormatMessage(message, parameters) ?? argumentName + " is a whitespace string.",
                    argumentName);
            }
        }

        /// <summary>
        /// Formats the message with its parameters; null when there is no message.
        /// </summary>
        private static string FormatMessage(string message, object[] parameters)
        {
            if (message == null)
            {
                return null;
            }

            return parameters == null || parameters.Length == 0 ? message : string.Format(message, parameters);
        }
    }
}
