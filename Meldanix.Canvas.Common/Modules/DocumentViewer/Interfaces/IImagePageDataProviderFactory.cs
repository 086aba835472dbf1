/*
 * Creates an image page data provider tied to one rendition and a request model.
 */
using Meldanix.Common.Core.Model.Document;

namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces
{
    public interface IImagePageDataProviderFactory
    {
        IImagePageDataProvider Create(IRendition rendition, GetImagePageDataModel model);
    }
}
