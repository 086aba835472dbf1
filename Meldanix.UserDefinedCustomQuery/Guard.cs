using System;

namespace Meldanix.UserDefinedCustomQuery
{
    /// <summary>
    /// Guard defines methods that help check conditions before proceeding. These method can be used to ensure
    /// that they the stated conditions necessary for an operation are true before processing, allowing
    /// them to trigger relevant exceptions that communicate the problem to anyone using the API.
    /// </summary>
    public static class Guard
    {
        /// <summary>
        /// Verify that the value is a null reference.
        /// </summary>
        /// <typeparam name="T">The reference type of the value being tested.</typeparam>
        /// <param name="obj">The reference value being tested.</param>
        /// <param name="argumentName">The name of the parameter.</param>
        public static void VerifyArgumentIsNull<T>(T obj, string argumentName)
          where T : class
        {
            // This check is the inverse of the usual guard: it passes only when the reference is
            // null, and throws ArgumentException rather than ArgumentNullException because the
            // fault is a value that is present.
            if (obj != null)
                throw new ArgumentException(argumentName + " was not NULL", argumentName);
        }

        /// <summary>
        /// Verify that a value is <c>not null</c>. If the value is a null reference,
        /// an <see cref="ArgumentNullException"/> will be thrown.
        /// </summary>
        /// <typeparam name="T">The type of the value being verified.</typeparam>
        /// <param name="obj">The value being verified.</param>
        /// <param name="argumentName">The name of the parameter provided to the method.</param>
        /// <param name="message">The message to display for the exception.</param>
        /// <param name="parameters">Any relevant parameters that should accompany the exception.</param>
        public static void VerifyArgumentNotNull<T>([ValidatedNotNull] T obj, string? argumentName = null,
            string? message = null, params object?[] parameters)
            where T : class
        {
            // The parameter name falls back to the type name when none is given. For example, a
            // null string with no name reports "String". The message is built only when the check
            // fails, so an ordinary call pays no formatting cost.
            if (obj == null)
                throw new ArgumentNullException(ProcessArgumentName(argumentName, typeof(T)),
                    FormatMessage(message, parameters));
        }

        /// <summary>
        /// Verify that the provided value is not zero, throwing an exception with the given argument name if it is.
        /// </summary>
        /// <param name="val">The value to test.</param>
        /// <param name="argumentName">The name of the argument being tested.</param>
        public static void VerifyArgumentNotZero(long val, string argumentName)
        {
            // Only exact zero is rejected here; negative values pass. Use
            // VerifyArgumentGreaterThanZero when negatives must also fail.
            if (val == 0)
                throw new ArgumentException(argumentName + "is zero", argumentName);
        }

        /// <summary>
        /// Verify that the provided value is greater than zero. If the value is zero, an exception will be thrown.
        /// </summary>
        /// <param name="val">The value to test.</param>
        /// <param name="argumentName">The name of the argument being tested.</param>
        public static void VerifyArgumentGreaterThanZero(long val, string argumentName)
        {
            // Zero fails along with negatives. The offending value goes into ActualValue so
            // callers can read it without parsing the message. For example, -3 for "count" gives
            // "The value -3 for count can not be less than or equal to zero".
            if (val <= 0)
                throw new ArgumentOutOfRangeException(argumentName, val, GetMessageForGreaterThanZeroGuard(val, argumentName));            
        }

        /// <summary>
        /// Verify that the provided value is greater than or equal to zero. If the value is less than zero, an exception will be thrown.
        /// </summary>
        /// <param name="val">The value to test.</param>
        /// <param name="argumentName">The name of the argument being tested.</param>
        public static void VerifyArgumentGreaterThanEqualZero(long val, string argumentName)
        {
            // Zero passes here and only negatives fail. This is the one point where this guard
            // differs from VerifyArgumentGreaterThanZero.
            if (val < 0)
                throw new ArgumentOutOfRangeException(argumentName, val, GetMessageForGreaterThanEqualZeroGuard(val, argumentName));
        }

        /// <summary>
        /// Verify that a value is <c>not false</c> if it isn't, throw an <see cref="ArgumentException" /> exception.
        /// </summary>
        /// <param name="val">The value being tested.</param>
        /// <param name="argumentName">The name of the parameter.</param>
        /// <param name="message">The message to display for the exception.</param>
        /// <param name="parameters">Any relevant parameters that should accompany the exception.</param>
        public static void VerifyArgumentNotFalse(bool val, string argumentName, string? message = null,
            params object?[] parameters)
        {
            // With no message, the exception keeps the framework's default text and names only the
            // parameter.
            if (!val)
                throw new ArgumentException(FormatMessage(message, parameters), argumentName);
        }

        /// <summary>
        /// Verify that a value is <c>not true</c> if it isn't, throw an <see cref="ArgumentException" /> exception.
        /// </summary>
        /// <param name="val">The value being tested.</param>
        /// <param name="argumentName">The name of the parameter.</param>
        /// <param name="message">The message to display for the exception.</param>
        /// <param name="parameters">Any relevant parameters that should accompany the exception.</param>
        public static void VerifyArgumentNotTrue(bool val, string argumentName, string? message = null,
            params object?[] parameters)
        {
            // This is the mirror of VerifyArgumentNotFalse and follows the same rule that a null
            // message falls back to the default text.
            if (val)
                throw new ArgumentException(FormatMessage(message, parameters), argumentName);
        }

        /// <summary>
        /// Verify that a value is <c>not null</c>. If the value is a null reference,
        /// an <see cref="ArgumentNullException"/> will be thrown.
        /// </summary>
        /// <typeparam name="T">The type of the value being verified.</typeparam>
        /// <param name="obj">The value being verified.</param>
        /// <param name="argumentName">The name of the parameter provided to the method.</param>
        public static void VerifyArgumentNotNull<T>(T? obj, string argumentName)
            where T : struct
        {
            // This overload handles Nullable<T>. The class-constrained overload cannot take value
            // types, so a nullable struct arrives here and is tested with HasValue rather than
            // compared to null.
            if (!obj.HasValue)
                throw new ArgumentNullException(argumentName);
        }

        /// <summary>
        /// Verify that an <see cref="IntPtr"/> value is <c>not null</c>. If the value is a null pointer,
        /// an <see cref="ArgumentNullException"/> will be thrown.
        /// </summary>
        /// <param name="ptr">The pointer being verified.</param>
        /// <param name="argumentName">The name of the parameter provided to the method.</param>
        public static void VerifyArgumentNotNull(IntPtr ptr, string argumentName)
        {
            // IntPtr.Zero stands for a null handle. Any other value passes, including pointers
            // that are no longer valid.
            if (ptr == IntPtr.Zero)
                throw new ArgumentNullException(argumentName);
        }

        /// <summary>
        /// Verify that a string is not null or empty.  If it violates this condition, throw an <see cref="ArgumentException" />.
        /// </summary>
        /// <param name="val">The string being tested.</param>
        /// <param name="argumentName">The name of the parameter.</param>
        public static void StringIsNotNullOrEmpty(string? val, string argumentName)
        {
            // The null check runs first, so a null string fails as ArgumentNullException and never
            // reaches the length test.
            VerifyArgumentNotNull(val, argumentName);
            // After the guard above, val cannot be null at this point, which is why the
            // null-forgiving operator is used.
            if (val!.Length == 0)
                throw new ArgumentException(argumentName + " is empty string.", argumentName);
        }

        /// <summary>
        /// Verify that a string is not null, empty, or consist only of white-space characters. If it violates this condition, throw an <see cref="ArgumentException" />.
        /// </summary>
        /// <param name="val">The string being tested.</param>
        /// <param name="argumentName">The name of the parameter.</param>
        public static void StringIsNotNullOrWhitespace(string? val, string argumentName)
        {
            // A null value is caught first by the null guard. By the time
            // string.IsNullOrWhiteSpace runs, only empty or all-whitespace strings can trip it.
            VerifyArgumentNotNull(val, argumentName);
            if (string.IsNullOrWhiteSpace(val))
                throw new ArgumentException(argumentName + " is a whitespace string.", argumentName);
        }

        /// <summary>
        /// Check that the provided value is not out of bounds for an Int32.
        /// If it is, an exception will be thrown.
        /// </summary>
        /// <param name="value">The value to check.</param>
        /// <param name="argumentName">The name of the argument being tested.</param>
        public static void CheckInt32Overflow(long value, string argumentName)
        {
            // Both bounds are inclusive-valid. For example, 2147483647 passes and 2147483648
            // fails, so a later cast to int cannot wrap.
            if (value > Int32.MaxValue || value < Int32.MinValue)
                throw new ArgumentException("The provided value will cause an overflow when converted to Int32", argumentName);
        }

        /// <summary>
        /// Check that the provided <paramref name="value"/> is not longer than the provided <paramref name="maximum"/> length.
        /// </summary>
        /// <param name="value">The value being tested.</param>
        /// <param name="maximum">The maximum length of the the provided <paramref name="value"/>.</param>
        public static void IsStringLengthUnderMaximum(string? value, int maximum)
        {
            // A null value is accepted. Only the length of a non-null string is compared, and a
            // string whose length equals the maximum passes.
            if (value is not null && value.Length > maximum)
                throw new ArgumentException("Value is too long.", value);
        }

        /// <summary>
        /// Determine the name of the argument to display in exceptions. If no name is provided,
        /// this will default to the type name of the parameter being passed into the method.
        /// </summary>
        /// <param name="argumentName">The name of the argument provided to the method.</param>
        /// <param name="typeOfParameter">The type of the argument provided to the method.</param>
        /// <returns>
        /// Returns <paramref name="argumentName"/> if it is not null. Otherwise, returns the name of <paramref name="typeOfParameter"/>.
        /// </returns>
        private static string ProcessArgumentName(string? argumentName, Type typeOfParameter)
        {
            // An explicit empty string is kept as the name, because only null triggers the
            // fallback.
            return argumentName ?? typeOfParameter.Name;
        }

        /// <summary>
        /// Given a formattable message with parameters, format the message with
        /// the parameters.
        ///
        /// Returns NULL if the format is NULL.
        /// </summary>
        /// <param name="message">The format message.</param>
        /// <param name="parameters">The parameters to use with the format.</param>
        /// <returns>NULL if the format is NULL; otherwise, the formatted result.</returns>
        private static string? FormatMessage(string? message, params object?[] parameters)
        {
            // Returning null lets the exception constructors supply their own default message.
            if (message == null)
                return null;

            // string.Format throws FormatException if the placeholders refer to more arguments
            // than were supplied. For example, "{1}" with a single parameter fails this way, and
            // that exception replaces the intended argument exception.
            return string.Format(message, parameters);
        }

        /// <summary>
        /// Gets the message for greater than zero guard.
        /// </summary>
        /// <param name="val">The value to test.</param>
        /// <param name="argumentName">Name of the argument being tested.</param>
        /// <returns>The exception message.</returns>
        private static string GetMessageForGreaterThanZeroGuard
            (long val, string argumentName)
        {
            // The long is converted with the current culture's formatting when it is concatenated.
            return "The value " + val + " for " + argumentName + " can not be less than or equal to zero";
        }

        /// <summary>
        /// Gets the message for greater than equal to zero guard.
        /// </summary>
        /// <param name="val">The value to test.</param>
        /// <param name="argumentName">Name of the argument being tested.</param>
        private static string GetMessageForGreaterThanEqualZeroGuard
            (long val, string argumentName)
        {
            // This wording leaves zero out on purpose, because zero passes this guard.
            return "The value " + val + " for " + argumentName + " can not be less than zero";
        }

        /// <summary>
        /// Annotates a value as being guarded against null values.
        /// </summary>
        public sealed class ValidatedNotNullAttribute: Attribute
        {
            /// <summary>
            /// Initialize the instance.
            /// </summary>
            public ValidatedNotNullAttribute() {}
        }
    }
}
