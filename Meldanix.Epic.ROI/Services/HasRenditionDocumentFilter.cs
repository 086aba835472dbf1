/*
 * Marks a document releasable only when GetRenditionForRelease, run under the privilege override,
 * finds a default rendition for it.
 */
using Meldanix.Common;

namespace Meldanix.Epic.ROI.Services
{
    internal sealed class HasRenditionDocumentFilter : IDocumentFilter
    {
        public bool IsReleasable(Core.Session session, IDocument document)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(document, nameof(document));

            return document.GetRenditionForRelease(session) is not null;
        }
    }
}
