using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core.UnityForms.Translations;

namespace Meldanix.Core.UnityForms.Translations
{
    /// <summary>
    /// Compares translation references by identity: same reference type, form and revision, then
    /// either the element id or the database object key, so duplicates can be removed when
    /// grouping.
    /// </summary>
    internal class TranslationReferenceIdentityEquality<TReference> : IEqualityComparer<TReference>
        where TReference : TranslationReference
    {
        public bool Equals(TReference x, TReference y)
        {
            bool result = false;

            // Also covers both arguments being null; a single null falls through and yields false.
            if ( ReferenceEquals(x, y) )
            {
                // Same object instance or both null
                result = true;
            }
            else if ( x != null && y != null )
            {
                if ( x.ReferenceType == y.ReferenceType
                     && x.FormId == y.FormId
                     && x.RevisionNum == y.RevisionNum )
                {
                    // The GetDatabaseObjectKey() check is to be able to group all content translations for a given item type.
                    // Element Ids are compared case-insensitively.
                    if ( x.IsElementReference == false )
                    {
                        // Non-element references with the same key compare equal, which groups
                        // every content translation of one item type together.
                        result = x.GetDatabaseObjectKey() == y.GetDatabaseObjectKey();
                    }
                    else
                    {
                        // Element ids differ only by case still count as equal here.
                        result = string.Equals(x.ElementId, y.ElementId, System.StringComparison.InvariantCultureIgnoreCase);
                    }
                }
            }

            return result;
        }

        public int GetHashCode(TReference obj)
        {
            Guard.VerifyArgumentNotNull(obj, nameof(obj));

            int hash;
            // The hash uses the same fields as Equals for each branch, so equal references land in
            // the same bucket.
            if ( obj.IsElementReference )
            {
                // Must group by FormId, RevisionNum, ReferenceType and ElementId (or duplicate Element Ids will not be removed).
                hash = CompareUtils.GetHashCode(obj.FormId, obj.RevisionNum, obj.ReferenceType, obj.ElementId == null ? 0 : System.StringComparer.InvariantCultureIgnoreCase.GetHashCode(obj.ElementId));
            }
            else
            {
                hash = CompareUtils.GetHashCode(obj.FormId, obj.RevisionNum, obj.ReferenceType, obj.GetDatabaseObjectKey());
            }

            return hash;
        }
    }
}
