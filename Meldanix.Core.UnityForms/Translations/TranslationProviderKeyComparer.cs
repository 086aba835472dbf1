/*
 * Compares TranslationProviderKey values for use in dictionaries and sets. Two keys match when
 * their LCID and ReferenceType are equal. After that, element references compare ElementId
 * case-insensitively under the invariant culture, and all other keys compare their database object
 * keys. GetHashCode hashes the same fields with the same case rule, so equal keys hash alike.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core.UnityForms.Translations;

namespace Meldanix.Core.UnityForms.Translations
{
    public class TranslationProviderKeyComparer : IEqualityComparer<TranslationProviderKey>
    {
        #region IEqualityComparer<TranslationProviderKey> Members

        public bool Equals(TranslationProviderKey x, TranslationProviderKey y)
        {
            bool returnValue = false;
            // The same instance, including two nulls, is equal. Exactly one null is unequal.
            if (ReferenceEquals(x, y))
                returnValue = true;

            else if (x != null && y != null)
            {
                if (x.LCID == y.LCID &&
                    x.ReferenceType == y.ReferenceType)
                {
                    if (x.IsElementReference)
                    {
                        returnValue = String.Equals(x.ElementId, y.ElementId, StringComparison.InvariantCultureIgnoreCase);
                    }
                    else
                    {
                        returnValue = x.GetDatabaseObjectKey() == y.GetDatabaseObjectKey();
                    }
                }
            }

            return returnValue;
        }
        public int GetHashCode(TranslationProviderKey obj)
        {
            // A null key is rejected here rather than hashed.
            Guard.VerifyArgumentNotNull(obj, "obj");
            int returnValue;
            if (obj.IsElementReference)
            {
                // A null ElementId hashes as 0, which matches Equals treating two null ElementIds
                // as equal.
                returnValue = CompareUtils.GetHashCode(obj.LCID, obj.ReferenceType,
                    obj.ElementId == null ? 0 : StringComparer.InvariantCultureIgnoreCase.GetHashCode(obj.ElementId));
            }
            else
            {
                returnValue = CompareUtils.GetHashCode(obj.LCID, obj.ReferenceType, obj.GetDatabaseObjectKey());
            }
            return returnValue;
        }

        #endregion
    }
}
