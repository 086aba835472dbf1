using System;

namespace Meldanix.OWIN.Core.Common
{
    /// <summary>
    /// Condition checks of this assembly: a false condition throws.
    /// </summary>
    internal static class Guard
    {
        /// <summary>
        /// Throws an ArgumentException when the caller's argument check fails.
        /// </summary>
        public static void ValidateArgument(bool condition)
        {
            if (!condition)
            {
                throw new ArgumentException("Argument validation failed.");
            }
        }

        /// <summary>
        /// Throws an InvalidOperationException when a state the code relies on does not hold.
        /// </summary>
        public static void Assert(bool condition)
        {
            if (!condition)
            {
                throw new InvalidOperationException("Assertion failed.");
            }
        }
    }
}
