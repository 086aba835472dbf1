using System;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Extensions.Logging;

namespace Meldanix.ShareBaseSdk
{
    /// <summary>
    /// Some verification tests
    /// </summary>
    internal static class Guard
    {
        /// <summary>
        /// Verify that an argument is null.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public static void VerifyArgumentIsNull<T>(T obj, string argumentName) where T : class
        {
            if (obj != null)
            {
                throw new ArgumentException(argumentName + " was not NULL", argumentName);
            }
        }

        /// <summary>
        /// Verify that an argument isn't null.
        /// </summary>
        public static void VerifyArgumentNotNull<T>([ValidatedNotNull] T obj, string argumentName) where T : class
        {
            if (obj == null)
            {
                throw new ArgumentNullException(argumentName);
            }
        }

        /// <summary>
        /// Verify that an argument, given as a <see cref="long"/> is zero
        /// </summary>
        /// <param name="val">The long to test</param>
        /// <param name="argumentName">The argument name to be used in the Exception</param>
        public static void VerifyArgumentNotZero(long val, string argumentName)
        {
            // Only zero is rejected here; negative values pass, unlike
            // VerifyArgumentGreaterThanZero.
            if (val == 0)
            {
                throw new ArgumentException(argumentName + " is zero", argumentName);
            }
        }

        /// <summary>
        /// Verify that an argument is greater than zero
        /// </summary>
        /// <param name="val">The long to test</param>
        /// <param name="argumentName">The argument name to be used in the Exception</param>
        public static void VerifyArgumentGreaterThanZero(long val, string argumentName)
        {
            // Zero and all negatives throw ArgumentOutOfRangeException, and the offending value is
            // kept in the exception's ActualValue.
            if (0 >= val)
            {
                throw new ArgumentOutOfRangeException(argumentName, val, GetMessageForGreaterThanZeroGuard(val, argumentName));
            }
        }

        /// <summary>
        /// Verify that an argument is greater than or equal to zero
        /// </summary>
        /// <param name="val">The long to test</param>
        /// <param name="argumentName">The argument name to be used in the Exception</param>
        public static void VerifyArgumentGreaterThanEqualZero(long val, string argumentName)
        {
            // Zero is allowed, and only negatives throw, so an empty size such as 0 bytes passes.
            if (0 > val)
            {
                throw new ArgumentOutOfRangeException(argumentName, val, GetMessageForGreaterThanEqualZeroGuard(val, argumentName));
            }
        }

        /// <summary>
        /// Return an Exception if the provided boolean is false
        /// </summary>
        /// <param name="val">The boolean being tested for false.</param>
        /// <param name="argumentName">The name of the argument that was tested.</param>
        /// <param name="message"></param>
        /// <param name="parameters"></param>
        [ExcludeFromCodeCoverage]
        public static void VerifyArgumentNotFalse(bool val, string argumentName, string message = null, params object[] parameters)
        {
            if (!val)
            {
                // With no message, FormatMessage returns null, so ArgumentException falls back to
                // its default text.
                throw new ArgumentException(FormatMessage(message, parameters), argumentName);
            }
        }

        /// <summary>
        /// Return an Exception if the provided boolean is true
        /// </summary>
        /// <param name="val">The boolean being tested for true.</param>
        /// <param name="argumentName">The name of the argument that was tested.</param>
        /// <param name="message"></param>
        /// <param name="parameters"></param>
        [ExcludeFromCodeCoverage]
        public static void VerifyArgumentNotTrue(bool val, string argumentName, string message = null, params object[] parameters)
        {
            if (val)
            {
                throw new ArgumentException(FormatMessage(message, parameters), argumentName);
            }
        }

        /// <summary>
        /// Verify that a nullable argument isn't null.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public static void VerifyArgumentNotNull<T>(Nullable<T> obj, string argumentName) where T : struct
        {
            if (!obj.HasValue)
            {
                throw new ArgumentNullException(argumentName);
            }
        }

        /// <summary>
        /// Verify that a pointer argument isn't null.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public static void VerifyArgumentNotNull(IntPtr ptr, string argumentName)
        {
            if (ptr == IntPtr.Zero)
            {
                throw new ArgumentNullException(argumentName);
            }
        }

        /// <summary>
        /// Verify that a <see cref="string"/> argument isn't null or an
        /// empty string.
        /// </summary>
        public static void VerifyStringIsNotNullOrEmpty(string val, string argumentName)
        {
            // The null check comes first, so a null gives ArgumentNullException and only ""
            // reaches the empty-string check below.
            Guard.VerifyArgumentNotNull(val, argumentName);
            if (val.Length == 0)
            {
                throw new ArgumentException(argumentName + " is empty string.", argumentName);
            }
        }

        /// <summary>
        /// Verify that a <see cref="string"/> argument isn't null or whitespace.
        /// </summary>
        public static void VerifyStringIsNotNullOrWhitespace(string val, string argumentName)
        {
            Guard.VerifyArgumentNotNull(val, argumentName);
            // Null was already rejected above, so this branch catches "" and strings made only of
            // whitespace, such as "  ".
            if (string.IsNullOrWhiteSpace(val))
            {
                throw new ArgumentException(argumentName + " is a whitespace string.", argumentName);
            }
        }

        /// <summary>
        /// Verifies a value will not cause an overflow by being returned as an Int32
        /// </summary>
        /// <param name="value">The value to check</param>
        /// <param name="argumentName">Function/Variable name, used for exception message.</param>
        [ExcludeFromCodeCoverage]
        public static void CheckInt32Overflow(long value, string argumentName)
        {
            // Both ends are checked: 2147483648 and -2147483649 each throw, while Int32.MaxValue
            // itself passes.
            if(value > Int32.MaxValue || value < Int32.MinValue)
            {
                throw new ArgumentException("The provided value will cause an overflow when converted to Int32", argumentName);
            }
        }

        /// <summary>
        /// Verifies a string value is less than or equal to a certain character amount
        /// </summary>
        /// <param name="value">The string to test to see if it's under the maximum</param>
        /// <param name="maximum">The maximum that's allowed in the string</param>
        [ExcludeFromCodeCoverage]
        public static void VerifyStringLengthUnderMaximum(string value, int maximum)
        {
            // A null value passes because only non-null strings longer than maximum throw. With
            // maximum 5, "abcdef" throws.
            if (value != null && value.Length > maximum)
            {
                // The string itself is passed as the parameter name, so the exception reports the
                // too-long value rather than an argument name.
                throw new ArgumentException("Value is too long.", value);
            }
        }

        /// <summary>
        /// If provided a valid message, will format the message
        /// </summary>
        /// <param name="message">The message to format</param>
        /// <param name="parameters">The parameters to embedd in the message</param>
        /// <returns>A formatted message</returns>
        [ExcludeFromCodeCoverage]
        private static string FormatMessage(string message, params object[] parameters)
        {
            if (message == null)
            {
                return null;
            }
            // The message is a composite format string, so literal braces must be doubled or
            // String.Format throws FormatException.
            return String.Format(message, parameters);
        }


        private static string GetMessageForGreaterThanZeroGuard(long val, string argumentName)
        {
            return "The value " + val + " for " + argumentName + " can not be less than or equal to zero";
        }

        private static string GetMessageForGreaterThanEqualZeroGuard(long val, string argumentName)
        {
            return "The value " + val + " for " + argumentName + " can not be less than zero";
        }

        public sealed class ValidatedNotNullAttribute : Attribute { }
    }
}
