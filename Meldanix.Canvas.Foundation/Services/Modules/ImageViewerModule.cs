/*
 * Serves image page data and saves page rotation and flip edits for a rendition.
 * GetImagePageDataModel asks the injected factory for a page data provider matched to the
 * rendition and request, then reads the page. It registers the page stream in StreamService's pool
 * and has that same provider build the details and display models, with FileId set from the pooled
 * file. SavePageTransformations opens a page editor for the rendition, queues a flip and a
 * rotation for each transformation, and runs the editor once, returning the rendition it produces.
 */
using System;
using System.IO;
using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
using Meldanix.Common;
using Guard = Meldanix.Common.Guard;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Model.Document;
using Meldanix.Services;
using Meldanix.Types;

namespace Meldanix.Canvas.Foundation.Services.Modules
{
    /// <summary>
    /// Provides the logic to support loading images.
    /// </summary>
    public class ImageViewerModule
    {
        /// <summary>
        /// No provider is cached; a new one is created for each GetImagePageDataModel call.
        /// </summary>
        private readonly IImagePageDataProviderFactory _factory;
        private readonly IDocumentPageEditorProvider _pageEditorProvider;

        /// <summary>
        /// Instantiates the ImageViewerModule
        /// </summary>
        /// <param name="factory">Constructs the appropriate provider for getting image data.</param>
        /// <param name="pageEditorProvider">Constructs the appropriate provider for modifying image data.</param>
        public ImageViewerModule(IImagePageDataProviderFactory factory,
            IDocumentPageEditorProvider pageEditorProvider)
        {
            Guard.VerifyArgumentNotNull(factory, nameof(factory));
            Guard.VerifyArgumentNotNull(pageEditorProvider, nameof(pageEditorProvider));

            _factory = factory;
            _pageEditorProvider = pageEditorProvider;
        }

        /// <summary>
        /// Gets an image from IPageData and returns a model
        /// </summary>
        /// <param name="rendition">The rendition that is the source of the image</param>
        /// <param name="model">Information related to the image's request.</param>
        /// <returns>The image data model</returns>
        public ImagePageDataModel GetImagePageDataModel(IRendition rendition, GetImagePageDataModel model)
        {
            Guard.VerifyArgumentNotNull(rendition, nameof(rendition));
            Guard.VerifyArgumentNotNull(model, nameof(model));

            // The same provider instance reads the page and builds both models, so the details and
            // display info describe the same data.
            var imagePageDataProvider = _factory.Create(rendition, model);
            var pageData = imagePageDataProvider.GetImagePageData(rendition);

            // Caller wants metadata even though there's no image. 
            if (pageData == null)
            {
                // An empty details model and IsEmpty display info are returned; no stream is
                // pooled and FileId is left unset.
                return new ImagePageDataModel
                {
                    ImageDetailsModel = new ImageDetailsModel(),
                    DisplayInfoModel = new DisplayInfoModel
                    {
                        IsEmpty = true
                    }
                };
            }

            var pageStream = pageData.Stream;
            // Length stays 0 for non-seekable streams, because reading Stream.Length on them
            // throws NotSupportedException.
            long streamLength = 0;

            if (pageStream.CanSeek)
            {
                streamLength = pageStream.Length;
            }

            var streamFile = new StreamedFile(pageStream, streamLength);
            // The stream is pooled before the details are built, so the id copied into FileId
            // refers to a file a later request can fetch.
            StreamService.AddStreamedFileToPool(streamFile);

            var imageDetailsModel = imagePageDataProvider.CreateImageDetailsModel(rendition, streamFile);
            // Assigned after CreateImageDetailsModel, so it replaces any FileId the provider may
            // have set.
            imageDetailsModel.FileId = streamFile.Id.ToString();

            var imagePageDataModel = new ImagePageDataModel
            {
                ImageDetailsModel = imageDetailsModel,
                DisplayInfoModel = imagePageDataProvider.CreateDisplayInfoModel(rendition)
            };

            return imagePageDataModel;
        }

        /// <summary>
        /// True for print-stream file types, PDF, HTML and SVG, or when the display type is Image
        /// or OfficeDocument.
        /// </summary>
        private static bool NeedsConversion(IFileType fileType)
        {
            var fileTypeId = fileType.FileTypeID;
            var displayType = fileType.DisplayType;
            return fileType.IsPrintStreamFileType() ||
                   fileTypeId == FileTypes.Pdf ||
                   fileTypeId == FileTypes.HTML ||
                   displayType == DisplayType.Image ||
                   displayType == DisplayType.OfficeDocument ||
                   fileTypeId == FileTypes.Svg;
        }

        /// <summary>
        /// Saves rendition transformations.
        /// </summary>
        /// <param name="rendition">The rendition to save.</param>
        /// <param name="transformations">The transformations to save.</param>
        public IRendition SavePageTransformations(IRendition rendition,
            ModelListBase<PageTransformationModel> transformations)
        {
            Guard.VerifyArgumentNotNull(rendition, nameof(rendition));
            Guard.VerifyArgumentNotNull(transformations, nameof(transformations));

            // If an angle is unsupported, GetPageRotation throws partway through the loop and
            // Execute is never reached, so none of the queued edits are run.
            using (var pageEditor = _pageEditorProvider.GetPageEditor(rendition))
            {
                foreach (var transformation in transformations)
                {
                    var pageRotation = GetPageRotation(transformation);
                    var pageFlip = GetPageFlip(transformation);

                    // For each page the flip is queued before the rotation; None values skip the
                    // call, so an entry with rotation 0 and no flips sends nothing to the editor.
                    if (pageFlip != PageFlip.None)
                    {
                        pageEditor.SetPageFlip(transformation.PageID, pageFlip);
                    }

                    if (pageRotation != PageRotation.None)
                    {
                        pageEditor.SetPageRotation(transformation.PageID, pageRotation);
                    }
                }

                // Execute runs once, after every page's edits have been queued.
                return pageEditor.Execute();
            }
        }

        /// <summary>
        /// Negative angles are treated as their clockwise equivalents, so -90 maps to Rotate270 and
        /// -270 to Rotate90. Any other value, such as 45 or 360, throws and stops the whole save.
        /// </summary>
        private static PageRotation GetPageRotation(PageTransformationModel transformation)
        {
            switch (transformation.Rotation)
            {
                case 90:
                case -270:
                    return PageRotation.Rotate90;
                case 180:
                case -180:
                    return PageRotation.Rotate180;
                case 270:
                case -90:
                    return PageRotation.Rotate270;
                case 0:
                    return PageRotation.None;
                default:
                    throw new InvalidOperationException("Rotation angle not supported.");
            }
        }

        /// <summary>
        /// The flags combine, so a transformation with both flips set returns Vertical |
        /// Horizontal.
        /// </summary>
        private static PageFlip GetPageFlip(PageTransformationModel transformation)
        {
            var flip = PageFlip.None;

            if (transformation.FlipVertical)
            {
                flip |= PageFlip.Vertical;
            }

            if (transformation.FlipHorizontal)
            {
                flip |= PageFlip.Horizontal;
            }

            return flip;
        }
    }
}
