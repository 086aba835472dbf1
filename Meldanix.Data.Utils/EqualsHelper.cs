/*
 * Null-aware equality helpers: two nulls are equal, a single null is unequal, and otherwise the
 * comparison is delegated to the value's own equality.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Data.Utils
{
    internal class EqualsHelper
    {
        /// <summary>
        /// For a value type T the null tests are always false and the call goes straight to
        /// IEquatable&lt;T&gt;.Equals.
        /// </summary>
        internal static bool EqualTo<T>(T instanceOne, T otherInstance) where T : IEquatable<T>
        {
            if (instanceOne == null && otherInstance == null)
            {
                return true;
            }
            else if (instanceOne == null && otherInstance != null)
            {
                return false;
            }
            else if (instanceOne != null && otherInstance == null)
            {
                return false;
            }

            return instanceOne.Equals(otherInstance);
        }

        internal static bool SequenceEqualTo<T>(IEnumerable<T> instanceOne, IEnumerable<T> otherInstance) where T : IEquatable<T>
        {
            if (instanceOne == null && otherInstance == null)
            {
                return true;
            }
            else if (instanceOne == null && otherInstance != null)
            {
                return false;
            }
            else if (instanceOne != null && otherInstance == null)
            {
                return false;
            }

            // True only when both sequences have the same length and equal elements in the same
            // order, so [1,2] and [2,1] differ.
            return instanceOne.SequenceEqual(otherInstance);
        }

        internal static bool StringEqualTo(string instance, string other)
        {
            if (instance == null && other == null)
            {
                return true;
            }
            else if (instance == null && other != null)
            {
                return false;
            }
            else if (instance != null && other == null)
            {
                return false;
            }

            // Ordinal comparison is case-sensitive and ignores culture: "a" and "A" are unequal.
            return instance.Equals(other, StringComparison.Ordinal);
        }
    }
}
