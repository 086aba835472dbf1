/*
 * Supplies collaboration items for the document viewer: the threads attached to a document, and
 * the posts inside one discussion selected by its numeric ID.
 */
using System.Collections.Generic;

using Meldanix.Core;

using Meldanix.Types;

namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces
{
    public interface ICollaborationProvider
    {
        IEnumerable<ICollaborationItem> GetDiscussionThreads(IDocument document);
        IEnumerable<ICollaborationItem> GetAllPostsByDiscussionId(long discussionID);
    }
}
