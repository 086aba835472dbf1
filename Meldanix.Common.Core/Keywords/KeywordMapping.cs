using System.Collections.Generic;

namespace Meldanix.Common.Core.Keywords
{
    /// <summary>
    /// The keywords of one record by keyword type ID and occurrence: the n-th keyword of a type
    /// is occurrence n.
    /// </summary>
    public class KeywordMapping : Dictionary<KeyPair, Keyword>
    {
        public static KeywordMapping CreateMapping(IEnumerable<Keyword> keywords)
        {
            KeywordMapping mapping = new KeywordMapping();
            if (keywords == null)
            {
                return mapping;
            }
            Dictionary<long, long> occurrences = new Dictionary<long, long>();
            foreach (Keyword keyword in keywords)
            {
                long typeID = keyword.KeywordType.ID;
                long occurrence;
                occurrences.TryGetValue(typeID, out occurrence);
                occurrences[typeID] = ++occurrence;
                mapping.Add(new KeyPair(typeID, occurrence), keyword);
            }
            return mapping;
        }

        public bool TryGetItem(KeyPair key, out Keyword keyword)
        {
            return TryGetValue(key, out keyword);
        }
    }
}
