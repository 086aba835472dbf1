using System;

namespace Meldanix.Workflow
{
    /// <summary>
    /// Defines a property bag's scope and sub-scope combination.
    /// </summary>
    public struct ScopeAndSubScope
    {
        /// <summary>
        /// The scope value.
        /// </summary>
        public long Scope;

        /// <summary>
        /// The sub-scope value.
        /// </summary>
        public long SubScope;

        /// <summary>
        /// Creates a new ScopeAndSubScope instance.
        /// </summary>
        /// <param name="scope">The scope.</param>
        /// <param name="subScope">The sub scope.</param>
        public ScopeAndSubScope(long scope, long subScope)
        {
            Scope = scope;
            SubScope = subScope;
        }

        /// <overrides>Object</overrides>
        public override int GetHashCode()
        {
            unchecked 
            {
                // Combines the two fields in order so that (1,2) and (2,1) usually hash
                // differently; overflow wraps inside unchecked.
                int hash = 43270662;
                hash = hash * -1521134295;
                hash += Scope.GetHashCode();
                hash = hash * -1521134295;
                hash += SubScope.GetHashCode();
                return hash;
            }
        }

        /// <overrides>Object</overrides>
        public override bool Equals(object obj)
        {
            // Boxed comparison; this also rejects null and other types.
            if (obj is not ScopeAndSubScope other)
            {
                return false;
            }

            return this.Scope == other.Scope && this.SubScope == other.SubScope;
        }
    }
}
