/*
 * Decides whether two related workview class entries match on class id, filter id and attribute
 * mappings. Equals checks the count and id fields first. It then sorts both mapping lists with a
 * ClassAttributes-mode MappAttributeRetrieveComparer and compares them position by position.
 */
using Meldanix.GIS.Common.Models.FeatureBasedAccess;
using System;
using System.Collections.Generic;

namespace Meldanix.Integrations.GIS
{
    /// <summary>
    /// RelatedWorkviewClass comparer
    /// </summary>
    internal class RelatedWorkviewClassComparer : IEqualityComparer<RelatedWorkviewClass>
    {
        public bool Equals(RelatedWorkviewClass x, RelatedWorkviewClass y)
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
            else if (x.AttributeMappings.Count == y.AttributeMappings.Count && 
                    x.ClassId == y.ClassId && x.FilterId == y.FilterId)
            {
                // ClassAttributes mode matches mappings on map attribute and class attribute id,
                // and sorts them by class attribute name and then by map attribute.
                MappAttributeRetrieveComparer mapAttComparer = new MappAttributeRetrieveComparer(MappAttributeRetrieveComparer.CompareMode.ClassAttributes);
                bool propMatchess = true;
                // These sorts reorder the callers' lists in place.
                x.AttributeMappings.Sort(mapAttComparer);
                y.AttributeMappings.Sort(mapAttComparer);
                // Stops at the first mismatching pair. Two empty lists leave propMatchess true, so
                // they count as equal.
                for (int i = 0; i < x.AttributeMappings.Count; i++)
                {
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
            return isEqual;
        }

        public int GetHashCode(RelatedWorkviewClass obj)
        {
            if (Object.ReferenceEquals(obj, null))
            {
                return 0;
            }

            int hashObjName= 0;
            if (obj.ClassId >= 1)
            {
                hashObjName = obj.ClassId.GetHashCode();
            }

            int hashObjCode = obj.ClassId.GetHashCode();

            return hashObjName ^ hashObjCode;
        }
    }
}
