/*
 * Adapts the collaboration module to the viewer's collaboration interface. One module, created
 * from the session, serves every call.
 */
using System.Collections.Generic;
using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
using Meldanix.Common;
using Meldanix.Core;
using Meldanix.Core.Collaboration;
using Module = Meldanix.Core.Collaboration.Module;

namespace Meldanix.Canvas.Foundation.Services.Providers
{
    internal sealed class CollaborationProvider : ICollaborationProvider
    {
        private readonly Session _session;
        private readonly Module _module;

        public CollaborationProvider(Session session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            this._session = session;
            this._module = new Module(this._session);
        }

        public IEnumerable<ICollaborationItem> GetAllPostsByDiscussionId(long discussionID)
        {
            // Passes 0 as the first argument and the discussion id as the second.
            return this._module.GetAllPostsByDiscussionId(0L, discussionID);
        }

        public IEnumerable<ICollaborationItem> GetDiscussionThreads(IDocument document)
        {
            Guard.VerifyArgumentNotNull(document, nameof(document));
            // Threads are requested for the document object type, keyed by the document's id.
            return this._module.GetDiscussionThreads(PostObjectType.Document, document.ID);
        }
    }
}
