/*
 * Throws the argument exceptions the engine gives for null and blank inputs.
 */
using System;

namespace Meldanix.Expressions
{
    /// <summary>
    /// Argument checks of the expression engine.
    /// </summary>
    internal static class Guard
    {
        public static void VerifyArgumentNotNull<T>(T obj, string argumentName) where T : class
        {
            if (obj == null)
                throw new ArgumentNullException(argumentName);
        }

        public static void StringIsNotNullOrWhitespace(string val, string argumentName)
        {
            // The null check runs first, so null gives ArgumentNullException, while "" or "  "
            // passes it and gives ArgumentException.
            VerifyArgumentNotNull(val, argumentName);
            if (string.IsNullOrWhiteSpace(val))
                throw new ArgumentException(argumentName + " is empty or white space.", argumentName);
        }
    }
}
