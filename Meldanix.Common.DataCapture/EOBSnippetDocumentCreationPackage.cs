using System.Collections.Generic;

namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// A request to the data capture server to create (or update) the claim snippet documents of an EOB document.
    /// </summary>
    public class EOBSnippetDocumentCreationPackage
    {
        public List<EOBSnippetDocumentData> SnippetDocumentDataList { get; set; }

        public long BatchID { get; set; }

        public long SourceDocumentID { get; set; }
    }
}
