using System;

namespace Meldanix.Common.ExtensionMethods
{
    /// <summary>
    /// A collection of extension methods useful for dealing with math
    /// </summary>
    public static class MathExtensionMethods
    {
        /// <summary>
        /// Clamps a <see cref="IComparable"/> value to the supplied min and max
        /// </summary>
        /// <typeparam name="T">The type of the value to clamp</typeparam>
        /// <param name="value">The value to clamp</param>
        /// <param name="min">The min to clamp to</param>
        /// <param name="max">The max to clamp to</param>
        public static T Clamp<T>(this T value, T min, T max)
            where T : IComparable<T>
        {
            T retVal = value;

            // max is tested first, so a value above max returns max without comparing it to min.
            // Example: 12.Clamp(0, 10) is 10 and -3.Clamp(0, 10) is 0.
            if (value.CompareTo(max) > 0)
                retVal = max;
            else if (value.CompareTo(min) < 0)
                retVal = min;

            return retVal;
        }
    }
}
