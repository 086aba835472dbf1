using System.Collections.Generic;
using Meldanix.Keywords;

namespace Meldanix.Common.Core.Keywords
{
    /// <summary>
    /// The system keyword types of a data source, keyed by their <see cref="SystemKeywordTypes"/>
    /// number.
    /// </summary>
    public class SystemKeywordTypeDictionary : Dictionary<long, KeywordType>, ISystemKeywordTypeDictionary
    {
        public bool TryGetValue(SystemKeywordTypes type, out KeywordType keywordType)
        {
            return TryGetValue((long)type, out keywordType);
        }

        /// <summary>
        /// The system type under which the keyword type is held, if it is one.
        /// </summary>
        public bool TryGetValue(KeywordType keywordType, ref SystemKeywordTypes type)
        {
            foreach (KeyValuePair<long, KeywordType> entry in this)
            {
                if (entry.Value != null && keywordType != null && entry.Value.ID == keywordType.ID)
                {
                    type = (SystemKeywordTypes)entry.Key;
                    return true;
                }
            }
            return false;
        }
    }
}
