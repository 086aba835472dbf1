/*
 * Argument checks that throw the standard exceptions naming the offending parameter.
 */
using System;

namespace Meldanix.Types
{
    public static class Guard
    {
        /// <summary>
        /// An attribute used for code analysis guards to verify arguments.
        /// </summary>
        sealed class ValidatedNotNullAttribute : Attribute { }

        public static void VerifyArgumentNotNull<T>([ValidatedNotNull] T obj, string argumentName) where T : class
        {
            if (obj == null)
            {
                throw new ArgumentNullException(argumentName);
            }
        }

        /// <summary>
        /// For nullable structs, a missing value counts as null and throws ArgumentNullException.
        /// </summary>
        public static void VerifyArgumentNotNull<T>([ValidatedNotNull] T? obj, string argumentName) where T : struct
        {
            if (!obj.HasValue)
            {
                throw new ArgumentNullException(argumentName);
            }
        }

        public static void StringIsNotNullOrEmpty(string val, string argumentName)
        {
            // Null throws ArgumentNullException before the length check, so only a non-null empty
            // string reaches ArgumentException.
            VerifyArgumentNotNull(val, argumentName);

            if (val.Length == 0)
            {
                throw new ArgumentException(argumentName + " is empty string.");
            }
        }
    }
}
