/*
 * Creates an IDocumentPageEditor for one rendition; the returned editor is IDisposable.
 */
namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces
{
    public interface IDocumentPageEditorProvider
    {
        IDocumentPageEditor GetPageEditor(IRendition rendition);
    }
}
