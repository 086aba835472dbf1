/*
 * Produces a thumbnail image of a document's first page and records thumbnail views in the audit
 * log. GetFirstPageImage resolves the revision and picks a rendition through
 * GetThumbnailRendition, which rejects unsupported file types via isSupportedFileType. It then
 * fetches page 0 as an image from DocumentDataProvider, fits it within the requested bounds, and
 * returns a model that points at a PNG stream placed in the stream pool.
 */
using Meldanix.Canvas.Foundation.Services.Providers;
using Meldanix.Core;
using Meldanix.Core.Audit;
using Meldanix.Core.Canvas;
using Meldanix.Drawing;
using Meldanix.Logging;
using Meldanix.Services;
using Meldanix.Types;
using System;
using System.IO;
using WebCommon = Meldanix.Common.Core;

namespace Meldanix.Canvas.Foundation.Services.ThumbnailViewer
{
	public class ThumbnailViewerModule : Meldanix.Core.Canvas.Module
	{
		public ThumbnailViewerModule(Core.Session session)
			: base(session)
		{
		}

		/// <summary>
		/// Returns the first page of a renditon in image format.
		/// </summary>
		/// <param name="revisionId">Specific revision, or -1 for the latest</param>
		public WebCommon.Model.Document.ImagePageDataModel GetFirstPageImage(long documentId, long revisionId, long maxWidth, long maxHeight)
		{
			var document = ItemCacher.GetDocument(Session, documentId);
			// -1 is the sentinel for the latest revision; any other value is used directly as a
			// key into the document's revisions.
			if (revisionId == -1)
			{
				revisionId = document.LatestRevisionID;
			}

			var rendition = GetThumbnailRendition(document.Revisions[revisionId]);
			var dataProvider = new DocumentDataProvider(Session);

			var requestProps = new GetPageProperties();
			requestProps.GeneralProperties.ContentType = ContentType.Image;

			// Flattened PDF renditions are requested and returned without resizing, while every
			// other rendition gets the fit-to-extent resize.
			bool isNative = rendition.FileType.FileTypeID != FileTypes.PDFFlattened;
			if (isNative)
			{
				requestProps.ImageProperties.ResizeInformation = new ResizeStyle(ResizeMethod.FitToExtent, maxWidth, maxHeight, true, ResizeConstraint.BothSides);
			}

			using (PageData responsePageData = dataProvider.GetPage(rendition, 0, requestProps))
			{
				// handle native docs larger than the max view size
				var responseImage = Drawing.Image.FromStream(responsePageData.Stream);
				if (isNative)
				{
					// The provider's output is checked again and fitted to maxWidth by maxHeight
					// if either side still exceeds them.
					if (responseImage.CurrentSize.Width > maxWidth || responseImage.CurrentSize.Height > maxHeight)
					{
						responseImage.ResizeOnStyle(new ResizeStyle(ResizeMethod.FitToExtent, maxWidth, maxHeight, true, ResizeConstraint.BothSides));
					}
				}

				// convert the response to a model
				var page = rendition.Pages[0];
				// The thumbnail is always saved as PNG, whatever the source type.
				var imageSaveProps = new ImageSaveProps() { FileType = ImageFileType.PNG, JPEGTIFFSystemSetting = true };
				var streamedImage = new StreamedFile(responseImage.SaveToMemoryStream(imageSaveProps));
				// The stream is added to the pool so the model can refer to it after this method
				// returns, while PageData itself is disposed when the using block ends.
				StreamService.AddStreamedFileToPool(streamedImage);

				var imagePageDataProvider = new ImagePageDataProvider(new GetPageProperties(), page, responsePageData, rendition.TextEncoding.CodePage);
				var model = new WebCommon.Model.Document.ImagePageDataModel()
				{
					ImageDetailsModel = imagePageDataProvider.CreateImageDetailsModel(rendition, streamedImage),
					DisplayInfoModel = imagePageDataProvider.CreateDisplayInfoModel(rendition)
				};
				return model;
			}
		}

		private static Rendition GetThumbnailRendition(Core.Revision revision)
		{
			// Throws for a null revision before any rendition lookup.
			Meldanix.Common.Guard.VerifyArgumentNotNull(revision, nameof(revision));

			// thumbnails of pdf renditions come back significantly faster as images
			// instead of pdf
			var rendition = revision.Renditions[(long)FileTypes.PDFFlattened] 
				?? revision.Renditions[(long)FileTypes.PDF] 
				?? revision.DefaultRendition;

			// The preference order is flattened PDF, then PDF, then the default rendition, and
			// whichever is chosen must pass the type check or an InvalidOperationException is
			// thrown.
			if (!isSupportedFileType(rendition))
			{
				throw new InvalidOperationException("Conversion to image from a rendition of this file type is not supported.");
			}

			return rendition;
		}

		private static bool isSupportedFileType(Core.Rendition rendition)
		{
			bool isSupported = false;
			switch (rendition.FileType.DisplayType)
			{
			// image types
			case DisplayType.BMP:
			case DisplayType.PNG:
			case DisplayType.GIF:
			case DisplayType.JPEG:
			case DisplayType.JPEG2000:
			case DisplayType.JBIG2:
			case DisplayType.WebP:
			case DisplayType.TIFF:
			case DisplayType.PCX:
			case DisplayType.DICOM:
			case DisplayType.Website:
			case DisplayType.WebpageTemplate_v2:
			case DisplayType.WordProcessorTemplate:
			case DisplayType.WordProcessorTemplate_v2:
			case DisplayType.ExcelWorkSheetTemplate:
			case DisplayType.WebpageTemplate:
				isSupported = true;
				break;

			// pdf
			case DisplayType.PDF:
			case DisplayType.PDFForm:
				var fileType = (FileTypes)rendition.FileTypeID;
				// For PDF display types, only these four file types qualify; any other PDF file
				// type returns false.
				if (fileType == FileTypes.PDFImageOnly ||
					fileType == FileTypes.PDFSearchable ||
					fileType == FileTypes.PDFAnnotated ||
					fileType == FileTypes.PDFSigned)
				{
					isSupported = true;
				}
				break;

			// Any display type not listed falls through here and is unsupported.
			default:
				break;
			}

			return isSupported;
		}

		/// <summary>
		/// Log that the thumbnail viewer was used to view this document.
		/// </summary>
		/// <param name="documentID">document id of viewed doc</param>
		public void LogThumbnailViewerDocumentViewed(long documentID)
		{
			try
			{
				var log = AuditEntry.NewEntry<LogTransactionItem.DocModThumbnailViewerDocumentViewed>(Session);
				log.Document = ItemCacher.GetDocument(Session, documentID);
				log.Save();
			}
			catch (Exception e)
			{
				// Audit failures are written to the error viewer and swallowed, so the caller
				// never sees an exception from logging.
				ErrorViewerWriter.Write(e);
			}
		}
	}
}
