/*
 * Sends purge requests from the public service interface to the core Document.Purge after null
 * checks.
 */
using Meldanix.Services;

namespace Meldanix.Core.Services
{
    internal class DocumentService : Meldanix.Services.IDocumentService
    {
        public void Purge(ISession session, Meldanix.IDocument document, PurgeFlags flags)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(session, nameof(session));
            Meldanix.Common.Guard.VerifyArgumentNotNull(document, nameof(document));

            // Both casts need the core Session and Document types; other implementations throw
            // InvalidCastException.
            Document.Purge((Session)session, (Document)document, flags);
        }
    }
}
