using System;
using System.Collections.Generic;

namespace Meldanix.Canvas.Automation
{
    /// <summary>
    /// What a custom query UPOP action opens: the query, its date range, full-text value and keywords.
    /// </summary>
    [Serializable]
    public class StandardCustomQueryActionProperties
    {
        public StandardCustomQueryActionProperties()
        {
            Keywords = new List<UpopKeyword>();
        }

        public long CustomQueryID { get; set; }

        public string QueryName { get; set; }

        public DateTime? FromDate { get; set; }

        public DateTime? ToDate { get; set; }

        public string FullTextSearchValue { get; set; }

        public bool IsFolderType { get; set; }

        public List<UpopKeyword> Keywords { get; set; }
    }
}
