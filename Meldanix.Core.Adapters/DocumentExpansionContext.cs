using Meldanix.Common.Core;
using Meldanix.Common.Core.Adapters;

namespace Meldanix.Core.Adapters
{
    /// <summary>
    /// Implementation of IDocumentExpansionContext for .NET
    /// </summary>
    public class DocumentExpansionContext : KeysetExpansionContext, IDocumentExpansionContext
    {
        /// <summary>
        /// Only the wrapped document is kept; a new adapter is built around it on every read of
        /// Document.
        /// </summary>
        private Document InternalDocument { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="session"></param>
        /// <param name="doc"></param>
        public DocumentExpansionContext(Session session, Document doc)
        {
            Session = session;
            InternalDocument = doc;
        }

        /// <summary>
        /// Gets the document expansion context's document
        /// </summary>
        public IDocumentAdapter Document
        {
            get
            {
                // Each access returns a new adapter, so reference equality between reads does not
                // hold.
                return new DocumentAdapter(InternalDocument);
            }
        }
    }
}
