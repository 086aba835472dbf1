/*
 * Reports whether document retention has destroyed a given document.
 */
namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces
{
    public interface IDocumentRetentionProvider
    {
        bool IsDestroyedByDocumentRetention(IDocument document);
    }
}
