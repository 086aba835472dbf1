/*
 * Flattens a document's standalone keywords and keyword records into one semicolon-separated
 * string, keywords first, using each item's own ToString.
 */
using System.Text;

namespace Meldanix.GIS.Common.Models
{
    /// <summary>
    /// A document's keywords: standalone keywords in one list, each multi-instance record apart.
    /// </summary>
    public class ServiceDocumentKeywords
    {
        public ServiceKeywordList KeywordList { get; set; }

        public ServiceKeywordRecordList KeywordRecordList { get; set; }

        /// <summary>
        /// Each item, the last included, ends with "; ", and a null list adds nothing. Example:
        /// keyword Color=Red plus record type 5 gives "Color=Red; [5: …]; ".
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            if (KeywordList != null)
            {
                foreach (ServiceKeyword kw in KeywordList)
                {
                    sb.Append(kw).Append("; ");
                }
            }
            if (KeywordRecordList != null)
            {
                foreach (ServiceKeywordRecord rec in KeywordRecordList)
                {
                    sb.Append(rec).Append("; ");
                }
            }
            return sb.ToString();
        }
    }
}
