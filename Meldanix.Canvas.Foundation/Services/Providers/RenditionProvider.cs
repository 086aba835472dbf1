/*
 * Resolves a rendition from document, revision and rendition IDs within the session given at
 * construction. The lookup goes through RenditionCache rather than loading the rendition directly.
 */
using Meldanix.Common;
using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
using Meldanix.Core;

namespace Meldanix.Canvas.Foundation.Services.Providers
{
    internal sealed class RenditionProvider : IRenditionProvider
    {
        private readonly Session _session;

        public RenditionProvider(Session session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            _session = session;
        }

        public IRendition FromIDs(long documentID, long revisionID, long renditionID)
        {
            return RenditionCache.GetRendition(
                _session, 
                documentID, 
                revisionID, 
                renditionID);
        }
    }
}
