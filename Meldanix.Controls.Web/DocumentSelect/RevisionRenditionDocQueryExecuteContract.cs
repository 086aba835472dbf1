using Meldanix.Common.Core;

namespace Meldanix.Controls.Web.DocumentSelect
{
    /// <summary>
    /// The query of the revisions and renditions page: the document, whether only its versions are
    /// listed, and the full-text hit details the page was opened with.
    /// </summary>
    public class RevisionRenditionDocQueryExecuteContract : BaseDocQueryExecuteContract
    {
        public long DocumentID { get; set; }

        public bool VersionOnly { get; set; }

        public string FullTextHitDetails { get; set; }
    }
}
