using System;

namespace Meldanix.Common
{
    /// <summary>
    /// Helpers for Equals and GetHashCode overrides: equality through the type's own
    /// IEquatable implementation, and one hash code combined from several values.
    /// </summary>
    public static class CompareUtils
    {
        /// <summary>
        /// True when other is the same instance, or is a T that self's IEquatable&lt;T&gt; calls equal.
        /// </summary>
        public static bool CompareEquals<T>(T self, object other) where T : IEquatable<T>
        {
            if (ReferenceEquals(self, other))
            {
                return true;
            }
            return other is T typed && self.Equals(typed);
        }

        /// <summary>
        /// Combines the hash codes of the values in order; a null value counts as 0.
        /// </summary>
        public static int GetHashCode(params object[] values)
        {
            unchecked
            {
                int hash = 17;
                foreach (object value in values)
                {
                    hash = hash * 31 + (value == null ? 0 : value.GetHashCode());
                }
                return hash;
            }
        }
    }
}
