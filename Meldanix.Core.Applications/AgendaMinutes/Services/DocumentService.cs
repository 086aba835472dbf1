using Meldanix.Applications.AgendaMinutes.Common;

namespace Meldanix.Core.Applications.AgendaMinutes.Services
{
    public class DocumentService
    {
        private Session _session;

        public DocumentService(Session session)
        {
            _session = session;
        }

        public DocumentAccessibilityResult TryGetDocument(long documentId, out Document document,
            bool overrideDocumentSecurity = false)
        {
            document = null;

            Document doc;
            // Query checks are suspended only around the load, so whether the document exists is
            // decided apart from the session's rights.
            using (_session.Security.OverrideDocumentQuerySecurityChecks())
            {
                doc = Document.FromID(_session, documentId);
            }

            if (doc == null)
                return DocumentAccessibilityResult.DoesNotExist;

            if (!overrideDocumentSecurity && !Document.VerifySessionHasRights(doc, _session))
                return DocumentAccessibilityResult.NoSecurity;

            document = doc;
            return doc.IsDeleted ? DocumentAccessibilityResult.Deleted : DocumentAccessibilityResult.Success;
        }
    }
}
