/*
 * Records that a rendition was viewed.
 */
namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces
{
    public interface ILoggingProvider
    {
        void LogDocumentView(IRendition rendition);
    }
}
