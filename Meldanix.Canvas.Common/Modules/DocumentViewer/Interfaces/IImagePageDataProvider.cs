/*
 * Builds the models an image view needs from one rendition: display information, page data, and
 * image details. The image-details call also takes a streamed file.
 */
using Meldanix.Common.Core.Model.Document;
using Meldanix.Core;
using Meldanix.Types;

namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces
{
    public interface IImagePageDataProvider
    {
        DisplayInfoModel CreateDisplayInfoModel(IRendition rendition);
        PageData GetImagePageData(IRendition rendition);
        ImageDetailsModel CreateImageDetailsModel(IRendition rendition, StreamedFile streamedFile);
    }
}
