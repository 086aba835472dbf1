using System;

namespace Meldanix.Common
{
    /// <summary>
    /// Checks the arguments of a method before it proceeds, and throws the argument exception
    /// that names the failing argument.
    /// </summary>
    public static class Guard
    {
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
        public static void VerifyArgumentGreaterThanEqualZero(long val, string argumentName)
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
                throw new ArgumentException(FormatMessage(message, parameters), argumentName);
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
                throw new ArgumentException(FormatMessage(message, parameters), argumentName);
            }
        }

        /// <summary>
        /// Throws an <see cref="ArgumentNullException"/> for a null string and an
        /// <see cref="ArgumentException"/> for an empty one.
        /// </summary>
        public static void StringIsNotNullOrEmpty(string val, string argumentName)
        {
            VerifyArgumentNotNull(val, argumentName);
            if (val.Length == 0)
            {
                throw new ArgumentException(argumentName + " is empty string.", argumentName);
            }
        }

        /// <summary>
        /// Throws an <see cref="ArgumentNullException"/> for a null string and an
        /// <see cref="ArgumentException"/> for an empty or all-whitespace one.
        /// </summary>
        public static void StringIsNotNullOrWhitespace(string val, string argumentName)
        {
            VerifyArgumentNotNull(val, argumentName);
            if (string.IsNullOrWhiteSpace(val))
            {
                throw new ArgumentException(argumentName + " is a whitespace string.", argumentName);
            }
        }

        /// <summary>
        /// Throws an <see cref="ArgumentException"/> when <paramref name="value"/> is longer than
        /// <paramref name="maximum"/>. A null value, or one exactly as long as the maximum, passes.
        /// </summary>
        public static void IsStringLengthUnderMaximum(string value, int maximum)
        {
            if (value != null && value.Length > maximum)
            {
                throw new ArgumentException("Value is too long; the maximum length is " + maximum + ".", nameof(value));
            }
        }

        /// <summary>
        /// Formats the message with its parameters; null when there is no message, so that the
        /// exception keeps its default text.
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
