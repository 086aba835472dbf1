using System.Collections.Generic;

namespace Meldanix.Common.Core.Mobile.Keywords
{
    /// <summary>
    /// The keywords of one keyword record type (one record of a multi-segment type).
    /// </summary>
    public class KeywordGroup
    {
        public KeywordGroup(Meldanix.Common.Core.Keywords.KeywordRecordType keywordRecordType)
        {
            Id = keywordRecordType.ID;
            Name = keywordRecordType.NameLocalized;
            Keywords = new List<Keyword>();
        }

        /// <summary>The ID of the keyword record type.</summary>
        public long Id { get; private set; }

        public string Name { get; private set; }

        public List<Keyword> Keywords { get; private set; }
    }
}
