/*
 * Looks up a rendition from its document, revision and rendition IDs.
 */
namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces
{
    public interface IRenditionProvider
    {
        IRendition FromIDs(long documentID, long revisionID, long renditionID);
    }
}
