/*
 * Decides whether two related document type entries carry the same retrieved attribute mappings
 * and the same range keyword flag. Equals sorts both mapping lists with a Keyword-mode
 * MappAttributeRetrieveComparer, then walks them index by index, so a match depends on that
 * comparer's ordering and equality agreeing. The document type name plays no part in Equals.
 */
using Meldanix.GIS.Common.Models.FeatureBasedAccess;
using System;
using System.Collections.Generic;

namespace Meldanix.Integrations.GIS
{
    /// <summary>
    /// RelateDocumentTypes comparer
    /// </summary>
    internal class RelatedDocumentTypesComparer : IEqualityComparer<RelatedDocumentTypes>
    {
        public bool Equals(RelatedDocumentTypes x, RelatedDocumentTypes y)
        {
            bool isEqual = false;
            if (Object.ReferenceEquals(x, y))
            {
                isEqual = true;
            }
            else if (Object.ReferenceEquals(x, null) || Object.ReferenceEquals(y, null))
            {
                isEqual = false;
            }
            else
            {
                // Different counts are never equal. Two empty lists pass, because the loop below
                // never runs and propMatchess stays true.
                if (x.AttributeMappings.Count == y.AttributeMappings.Count)
                {
                    MappAttributeRetrieveComparer mapAttComparer = new MappAttributeRetrieveComparer();
                    bool propMatchess = true;
                    // Sorting reorders the callers' AttributeMappings lists in place, so a call to
                    // Equals changes the order of both inputs.
                    x.AttributeMappings.Sort(mapAttComparer);
                    y.AttributeMappings.Sort(mapAttComparer);
                    for (int i = 0; i < x.AttributeMappings.Count; i++)
                    {
                        // Any pair with Retrieve false on either side fails here, unless both
                        // slots hold the same instance.
                        propMatchess = mapAttComparer.Equals(x.AttributeMappings[i], y.AttributeMappings[i]);
                        if (!propMatchess)
                        {
                            break;
                        }
                    }
                    if (propMatchess)
                    {
                        isEqual = true;
                    }
                }
                else
                {
                    isEqual = false;
                }

                if (isEqual)
                {
                    // Even with matching mappings, the pair is unequal when only one side has
                    // range keyword types.
                    if ((x.HasRangeKeywordTypes && !y.HasRangeKeywordTypes) || (y.HasRangeKeywordTypes && !x.HasRangeKeywordTypes))
                    {
                        isEqual = false;
                    }
                }
            }

            return isEqual;
        }

        public int GetHashCode(RelatedDocumentTypes obj)
        {
            if (Object.ReferenceEquals(obj, null))
            {
                return 0;
            }

            //Get hash code for the Name field if it is not null.
            int hashObjName = obj.DocumentTypeName == null ? 0 : obj.DocumentTypeName.GetHashCode();

            int hashObjCode = obj.DocumentTypeName == null ? 0 : obj.DocumentTypeName.GetHashCode();

            return hashObjName ^ hashObjCode;
        }
    }
}
