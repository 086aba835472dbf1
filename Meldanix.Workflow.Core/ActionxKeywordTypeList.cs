/*
 * Collects the keyword types referenced by a list of action keyword-type links.
 */
using Meldanix.Common.Core.Keywords;
using Meldanix.Core;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using Meldanix.Workflow.Shared;
using System.Collections.Generic;

namespace Meldanix.Workflow.Core
{
    public class ActionxKeywordTypeList : DataObjectList<ActionxKeywordType>
    {
        /// <summary>
        /// Builds a new list by looking up each entry's KeywordTypeID in the data source's full
        /// keyword type list, in enumeration order. IDs with no match are skipped rather than added
        /// as null, so an empty list or one whose IDs are all unmatched yields an empty result.
        /// </summary>
        public KeywordTypeList GetKeywordTypes(string dataSourceName)
        {
            Guard.DoNotVerify(dataSourceName);
            KeywordTypeList keywordTypeList = new KeywordTypeList();
            KeywordTypeList keywordTypes = KeywordType.GetKeywordTypes(dataSourceName);
            using (IEnumerator<ActionxKeywordType> enumerator = GetEnumerator())
            {
				Meldanix.Common.Core.Keywords.KeywordType keywordType;
                while (enumerator.MoveNext())
                {
                    ActionxKeywordType current = enumerator.Current;
                    keywordType = keywordTypes.Find(current.KeywordTypeID);
                    if (keywordType != null)
                    {
                        keywordTypeList.Add(keywordType);
                    }
                }
            }
            return keywordTypeList;
        }
    }
}
