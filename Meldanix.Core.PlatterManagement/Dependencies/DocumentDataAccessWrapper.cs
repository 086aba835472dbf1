/*
 * Answers platter management's document queries for one session: a page file uniqueness check
 * through a DocumentDataAccess, and a document lookup returned as an IDocumentPM wrapper.
 */
using Meldanix.Core.Data;
using Meldanix.PlatterManagement.Dependencies;

namespace Meldanix.Core.PlatterManagement.Dependencies
{
    /// <summary>
    /// Document queries platter management needs, over the session's DocumentDataAccess.
    /// </summary>
    internal class DocumentDataAccessWrapper : IDocumentDataAccess
    {
        private readonly Session _session;

        internal DocumentDataAccessWrapper(Session session)
        {
            _session = session;
        }

        public bool IsDocumentPageFileUnique(long DiskgroupID, long LogicalPlatterID, string RelativePath)
        {
            return new DocumentDataAccess(_session).IsPageFileUnique(DiskgroupID, LogicalPlatterID, RelativePath);
        }

        public IDocumentPM GetDocumentByID(long itemNum)
        {
            Document document = Document.FromID(_session, itemNum);
            // A missing document stays null instead of becoming a wrapper around null, so callers
            // can test the result directly.
            return document == null ? null : new DocumentWrapper(document);
        }
    }
}
