/*
 * Defines equality and ordering for attribute mappings under one of two modes, chosen at
 * construction or later through CompareType. Equality counts a pair as matching only when both are
 * flagged for retrieval and their map attribute agrees, along with the keyword type in Keyword
 * mode or the class attribute id in ClassAttributes mode. Ordering sorts by the mode's type string
 * and then by map attribute. Lists sorted with the same instance therefore line up entries so that
 * Equals can check them pair by pair.
 */
using Meldanix.GIS.Common.Models.FeatureBasedAccess;
using System;
using System.Collections.Generic;

namespace Meldanix.Integrations.GIS
{
    /// <summary>
    /// Compares the list attribute in the mapping list used to filter valid property objects
    /// </summary>
    internal class MappAttributeRetrieveComparer : IEqualityComparer<AttributeMapping>, IComparer<AttributeMapping>
    {

        /// <summary>
        /// Keyword mode is the default when no mode is given.
        /// </summary>
        public MappAttributeRetrieveComparer()
        {
            CompareType = CompareMode.Keyword;
        }

        public MappAttributeRetrieveComparer(CompareMode compareMode)
        {
            CompareType = compareMode;
        }

        /// <summary>
        /// Read on every Equals and Compare call, so changing it between a Sort and an Equals pass
        /// makes the two use different keys.
        /// </summary>
        public CompareMode CompareType { get; set; }

        public bool Equals(AttributeMapping x, AttributeMapping y)
        {
            bool isEqual = false;
            // The same reference, including two nulls, is equal even when Retrieve is false.
            if (Object.ReferenceEquals(x, y))
            {
                isEqual = true;
            }
            else if (Object.ReferenceEquals(x, null) || Object.ReferenceEquals(y, null))
            {
                isEqual = false;
            }
            else if (x.Retrieve && y.Retrieve)
            {
                // Only reached when both sides have Retrieve set, so a mapping not flagged for
                // retrieval never equals a different instance. Strings are compared ordinally, so
                // "Parcel" and "parcel" differ.
                if (CompareType == CompareMode.Keyword)
                {
                    if (x.MapAttribute.Equals(y.MapAttribute, StringComparison.Ordinal) &&
                        x.OnBaseKeywordType.Equals(y.OnBaseKeywordType, StringComparison.Ordinal))
                    {
                        isEqual = true;
                    }
                }
                else if (x.MapAttribute.Equals(y.MapAttribute, StringComparison.Ordinal) &&
                         x.ClassAttributeId == y.ClassAttributeId)
                {
                    isEqual = true;
                }
            }

            return isEqual;
        }

        public int GetHashCode(AttributeMapping obj)
        {
            if (Object.ReferenceEquals(obj, null))
            {
                return 0;
            }

            //Get hash code for the Name field if it is not null.
            int hashObjName = obj.MapAttribute == null ? 0 : obj.MapAttribute.GetHashCode();

            int hashObjCode = obj.MapAttribute == null ? 0 : obj.MapAttribute.GetHashCode();

            return hashObjName ^ hashObjCode;
        }


        /// <summary>
        /// Both null compare as 0. Otherwise strings are ordered first by length and only then by
        /// CompareTo, so "Zone" sorts before "Area51" because 4 &lt; 6, while "Zone" and "Area"
        /// fall back to CompareTo.
        /// </summary>
        public int Compare(AttributeMapping x, AttributeMapping y)
        {
            int returnValue = -1;
            if (x == null || y == null)
            {
                if ((y == null) && (x == null))
                {
                    returnValue = 0;
                }
            }
            else
            {
                // In ClassAttributes mode the sort key is the class attribute name, whereas Equals
                // in that mode checks the class attribute id.
                string xType = (CompareType == CompareMode.Keyword) ? x.OnBaseKeywordType : x.ClassAttributeName;
                string yType = (CompareType == CompareMode.Keyword) ? y.OnBaseKeywordType : y.ClassAttributeName;

                int returnNum = xType.Length.CompareTo(yType.Length);
                if (returnNum != 0)
                {
                    returnValue = returnNum;
                }
                else
                {
                    returnValue = xType.CompareTo(yType);
                }

                // Ties on the type string are broken by the map attribute, using the same
                // length-first rule.
                if (returnValue == 0)
                {
                    string xName = x.MapAttribute;
                    string yName = y.MapAttribute;
                    returnNum = xName.Length.CompareTo(yName.Length);
                    if (returnNum != 0)
                    {
                        returnValue = returnNum;
                    }
                    else
                    {
                        returnValue = xName.CompareTo(yName);
                    }
                }

            }
            return returnValue;
        }

        /// <summary>
        /// Compare mode between class id/name or document type keyword name
        /// </summary>
        public enum CompareMode
        {
            Keyword,
            ClassAttributes
        }
    }
}
