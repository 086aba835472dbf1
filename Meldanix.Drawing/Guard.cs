using System;

namespace Meldanix.Drawing
{
    /// <summary>
    /// Defines methods for verifying arguments meet various requirements.
    /// </summary>
    internal static class Guard
    {
        /// <summary>
        /// Defines failure options for guard clauses
        /// </summary>
        [Flags]
        public enum FailureOptions : long
        {
            /// <summary>
            /// Perform no action when argument validation fails.
            /// </summary>
            None = 0x0L,

            /// <summary>
            /// Throw an exception when argument validation fails.
            /// </summary>
            ThrowException = 0x1L,

            /// <summary>
            /// Log error messages when argument validation fails
            /// </summary>
            LogError = 0x2L,

        }

        /// <summary>
        /// Check that the given value is not null
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="argumentName">The argument name.</param>
        public static void VerifyArgumentNotNull<T>(T obj, string argumentName) where T : class
        {
            // Constrained to reference types. The Nullable and IntPtr overloads below cover the
            // other cases.
            if (obj == null)
                throw new ArgumentNullException(argumentName);
        }

        /// <summary>
        /// Verifies the argument not zero.
        /// </summary>
        /// <param name="val">The value.</param>
        /// <param name="argumentName">Name of the argument.</param>
        public static void VerifyArgumentNotZero(long val, string argumentName)
        {
            // This throws ArgumentNullException even though the value is a number, so callers
            // catching ArgumentOutOfRangeException will not see it.
            if (val == 0)
                throw new ArgumentNullException(argumentName);
        }

        /// <summary>
        /// Verifies the argument greater than zero.
        /// </summary>
        /// <param name="val">The value.</param>
        /// <param name="argumentName">Name of the argument.</param>
        public static void VerifyArgumentGreaterThanZero(long val, string argumentName)
        {
            // Zero and negative values both fail, with ArgumentNullException carrying only the
            // argument name.
            if (!(0 < val))
                throw new ArgumentNullException(argumentName);
        }

        /// <summary>
        /// Verifies the argument greater than zero.
        /// </summary>
        /// <param name="val">The value.</param>
        /// <param name="argumentName">Name of the argument.</param>
        public static void VerifyArgumentGreaterThanEqualZero(long val, string argumentName)
        {
            // The formatted message goes into the paramName slot of ArgumentOutOfRangeException,
            // so ParamName holds the whole sentence.
            if (!(0 <= val))
                throw new ArgumentOutOfRangeException(String.Format("The value {0} for {1} can not be less than zero", val, argumentName));
        }

        /// <summary>
        /// Verifies the argument not zero.
        /// </summary>
        /// <param name="val">The value.</param>
        /// <param name="argumentName">Name of the argument.</param>
        public static void VerifyArgumentNotFalse(bool val, string argumentName)
        {
            // A false value is reported as ArgumentNullException.
            if (!val)
                throw new ArgumentNullException(argumentName);

        }

        /// <summary>
        /// Check that the given value is not null
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="argumentName">The argument name.</param>
        public static void VerifyArgumentNotNull<T>(T? obj, string argumentName) where T : struct
        {
            if (obj.HasValue == false)
                throw new ArgumentNullException(argumentName);
        }
        /// <summary>
        /// Check that the given pointer is not null
        /// </summary>
        /// <param name="ptr">The pointer.</param>
        /// <param name="argumentName">The argument name.</param>
        public static void VerifyArgumentNotNull(IntPtr ptr, string argumentName)
        {
            if (ptr == IntPtr.Zero)
                throw new ArgumentNullException(argumentName);
        }

        /// <summary>
        /// Strings the is not null or empty.
        /// </summary>
        /// <param name="val">The val.</param>
        /// <param name="argumentName">Name of the argument.</param>
        public static void StringIsNotNullOrEmpty(String val, string argumentName)
        {
            // Null is reported as ArgumentNullException. Only a non-null, zero-length string
            // reaches the ArgumentException below.
            VerifyArgumentNotNull(val, argumentName);
            if (val.Length == 0)
                throw new ArgumentException(argumentName + " is empty string.");
        }


        /// <summary>
        /// Checks to see if the provided value will overflow when being converted to an int32.
        /// </summary>
        public static void CheckInt32Overflow(long value, string argumentName)
        {
            // Both bounds are inclusive. int.MaxValue itself passes, while int.MaxValue + 1
            // throws.
            if (value > int.MaxValue || value < int.MinValue)
            {
                String result = "The provided value will cause an overflow when converted to Int32.";
                throw new ArgumentException(result, argumentName);
            }
        }

        /// <summary>
        /// Verifies a string's length is under the provided maximum.
        /// </summary>
        /// <param name="value">The string to check.</param>
        /// <param name="maximum">The maximum lenth.</param>
        public static void IsStringLengthUnderMaximum(string value, int maximum)
        {
            // Null counts as within any maximum. The reported parameter name is always "value",
            // whatever the caller's argument was.
            if (value != null)
            {
                if (value.Length > maximum)
                {
                    throw new System.ArgumentException("Value is too long.", "value");
                }
            }
        }

    }
}
