using System;

namespace Meldanix.Applications.AppEnabler.Connector
{
    /// <summary>
    /// A search keyword value a scrape event carries (KEYWORDEX element).
    /// </summary>
    public class KeywordEx : Keyword
    {
        public KeywordEx(string name, string value, long id, bool indexOnly, OBDATATYPE dataType)
            : base(name, value, id, indexOnly, dataType)
        {
        }
    }
}
