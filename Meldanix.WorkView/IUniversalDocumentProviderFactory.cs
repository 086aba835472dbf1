namespace Meldanix.WorkView
{
    using System.Collections.Generic;
    using Meldanix.WorkView.UniversalDocument;

    /// <summary>
    /// Hands out document sources and queries by source type.
    /// </summary>
    public interface IUniversalDocumentProviderFactory
    {
        /// <summary>Returns an implementation of IDocumentSource that can provide documents from a specific source</summary>
        IDocumentSource GetDocumentProvider(DocumentSourceType source, bool throwOnError = true);

        /// <summary>
        /// Maps each document source type to an access string for the session.
        /// </summary>
        Dictionary<DocumentSourceType, string> GetUniversalDocumentAccessDictionary(ISession session);

        /// <summary>
        /// Creates a query over one document source for a session.
        /// </summary>
        IUniversalDocumentQuery CreateDocumentQuery(ISession session, DocumentSourceType source);
    }
}
