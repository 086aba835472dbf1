/*
 * Returns a rendition's map state as an XML string.
 */
namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces
{
    public interface IGeolocationMapStateProvider
    {
        string GetMapStateXML(IRendition rendition);
    }
}
