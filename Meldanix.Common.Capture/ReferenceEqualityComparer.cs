/*
 * Compares objects by identity, ignoring any overridden Equals and GetHashCode; null hashes to
 * zero and equals only null.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Meldanix.Common.Capture
{
    public class ReferenceEqualityComparer : EqualityComparer<object>
    {
        public override bool Equals(object x, object y)
        {
            return ReferenceEquals(x, y);
        }
        public override int GetHashCode(object obj)
        {
            if (obj == null)
                return 0;
            return RuntimeHelpers.GetHashCode(obj);
        }
    }
}
