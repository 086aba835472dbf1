using System;
using System.Drawing.Imaging;
using System.IO;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Diagnostics;
using Meldanix.Drawing;
using Meldanix.Keywords;
using Meldanix.PDF;
using Meldanix.Rendering;
using Meldanix.Rendering.Convertors;
using Meldanix.UserDefinedCustomQuery;

namespace Meldanix.Core
{
    public sealed partial class DocumentDataProvider
	{
		#region ImagePageHandler
		/// <summary>Handler for <see cref="ContentType.Image"/>.
		/// All other image-based content types derive from this.</summary>
		private abstract partial class ImagePageHandlerBase : PageHandler
		{
			/// <summary>
			/// Read from the data source's system settings on every access; true only requests JPEG
			/// compression, and createOutput applies it just when the output type is TIFF.
			/// </summary>
			private bool UseColorTiffJpeg
			{
				get
				{
					return SystemSettings.GetSystemSettings(_sessionContext.Session.DataSourceName).GetSetting(SystemSetting.TextSearchOverlayColorTiffUsesJPEGCompression, false);
				}
			}

			/// <summary>
			/// Builds saved page data only when ImageData is requested; for any other return type
			/// both out strings stay empty and null is returned, which createResults accepts.
			/// </summary>
			protected virtual PageData createOutput(IGetPageProperties properties, IImage image, out string mimeType, out string extension)
			{
				mimeType = string.Empty;
				extension = string.Empty;
				PageData pageData = null;
				if (properties.ImageProperties.ReturnPageType == GetPageProperties.PageType.ImageData)
				{
					// The content type is recomputed before choosing the file type, because
					// overlay settings and the rendition can change what the output format should
					// be.
					properties.GeneralProperties.ContentType = GetPageProperties.DetermineContentType(properties.GeneralProperties.ContentType, properties.OverlayProperties.OverlaySettings, _renditionContext.Rendition, _sessionContext.Session);

					ImageFileType ift = ImageUtilities.DetermineOutputImageFileType(properties, image, out mimeType, out extension);
					bool useJpegCompression = ift == ImageFileType.Tiff && UseColorTiffJpeg;
					pageData = SaveToPageData(image, ift, extension, properties, useJpegCompression);
				}
				return pageData;
			}

			/// <summary>Saves the image to temp file and creates a <see cref="PageData"/> object.</summary>
			/// <param name="image">The image to save.</param>
			/// <param name="fileType">The image type to save this image as.</param>
			/// <param name="extension">Extension that matches the image type.</param>
			/// <param name="properties">The <see cref="IGetPageProperties"/> object.</param>
			/// <param name="useJpegTiffCompression">Value indicating if should use JPEG compression.
			/// Controlled by the system setting <see cref="SystemSetting.TextSearchOverlayColorTiffUsesJPEGCompression"/>.</param>
			private static PageData SaveToPageData(IImage image, ImageFileType fileType, string extension, IGetPageProperties properties, bool useJpegTiffCompression = false)
			{
				// The temp file path is recorded as BackingFile below, so the file outlives this
				// method and whoever owns the PageData is responsible for it.
				string fullTempFileName = Meldanix.Common.TempFileStorage.GetFullTempFileName(extension);
				// Passed on as CallerOwnsDisposal, so whether the returned stream is disposed by
				// the caller follows the request properties.
				var takeOwnership = properties.GeneralProperties.TakeOwnershipOfBackingFileStream;
				ImageSaveProps saveProps = new ImageSaveProps
				{
					FileName = fullTempFileName,
					FileType = fileType,
					CompressionQuality = properties.ImageProperties.CompressionQuality,
					JPEGTIFFSystemSetting = useJpegTiffCompression,
					CallerOwnsDisposal = takeOwnership
				};
				PageData pageData = new PageData(image.SaveToFileStream(saveProps), extension);
				pageData.GeneralProperties.BackingFile = fullTempFileName;
				// Both current and original size and depth are copied, so callers can tell when
				// the saved image was scaled or reduced from the source.
				pageData.ImageProperties.CurrentBitDepth = (int)image.CurrentBitsPerPixel;
				pageData.ImageProperties.ImageHeight = image.CurrentSize.Height;
				pageData.ImageProperties.ImageWidth = image.CurrentSize.Width;
				pageData.ImageProperties.OriginalBitDepth = (int)image.OriginalBitsPerPixel;
				pageData.ImageProperties.OriginalHeight = image.OriginalSize.Height;
				pageData.ImageProperties.OriginalWidth = image.OriginalSize.Width;
				pageData.ImageProperties.IsQualityReduced = image.QualityReduced;

				return pageData;
			}

			protected virtual PageHandlerResults createResults(IDocumentPageContext docPageContext, IGetPageProperties properties, IImage image, PageData pageData, string mimeType)
			{
				// Every return type except Image wraps pageData, which may be null; page
				// properties are set only when there is data to hold them.
				if (properties.ImageProperties.ReturnPageType != GetPageProperties.PageType.Image)
				{
					if (pageData != null)
					{
						setPageProperties(pageData.ImageProperties, pageData.GeneralProperties, mimeType, docPageContext, null);
					}
					return new PageHandlerResults(pageData);
				}
				else
				{
					var results = new PageHandlerResults(image);
					setPageProperties(results.ImageProperties, results.GeneralProperties, mimeType, docPageContext, image);
					return results;
				}
			}

			/// <summary>
			/// A null image leaves height, width and the quality flag untouched, so values already
			/// set by SaveToPageData are kept.
			/// </summary>
			private void setPageProperties(PageImageProperties imageProps, PageGeneralProperties genProps, string mimeType, IDocumentPageContext docPageContext, IImage image)
			{
				if (image != null)
				{
					imageProps.ImageHeight = image.CurrentSize.Height;
					imageProps.ImageWidth = image.CurrentSize.Width;
					imageProps.IsQualityReduced = image.QualityReduced;
				}
				genProps.ContentType = mimeType;
				genProps.PageNumber = docPageContext.Page;
				genProps.IsBlank = docPageContext.IsBlank;
				genProps.DocumentNeedsRescan = docPageContext.NeedsRescan;
				genProps.AddPagesAfter = docPageContext.AddPagesAfter;
				genProps.AddPagesBefore = docPageContext.AddPagesBefore;
				imageProps.PageRotation = docPageContext.Rotation;
				imageProps.PageFlip = docPageContext.Flip;
				imageProps.HorizontalDPI = docPageContext.HorizontalDPI;
				imageProps.VerticalDPI = docPageContext.VerticalDPI;
			}

			protected virtual bool RespectImageDPI
			{
				get
				{
					string systemSetting = SystemSettings.GetSystemSettings(_sessionContext.Session.DataSourceName)[SystemSetting.GetPageDataRespectsImageDPI];
					long result;
					// Only a setting that parses as a nonzero integer turns this on; empty,
					// non-numeric or "0" all mean false.
					return !string.IsNullOrEmpty(systemSetting) && long.TryParse(systemSetting, out result) && result != 0L;
				}
			}

			protected virtual void getPageInfoFromFile(IDocumentPageContext docPage, long physicalPage, out long horizontalDPI, out long verticalDPI, out int width, out int height, out ImageFileType ift)
			{
				horizontalDPI = 0L;
				verticalDPI = 0L;
				width = 0;
				height = 0;
				// The stream call decides whether the page offset can be used; when it is false
				// the offset is taken as 0.
				bool isCRTAccessible = false;
				using (var stream = docPage.GetStreamForDocumentPage(_sessionContext, out isCRTAccessible))
				{
					getPageInfoFromStream(stream, physicalPage, docPage.GetOffsetForDocumentPage(isCRTAccessible), out horizontalDPI, out verticalDPI, out width, out height, out ift);
				}
			}

			protected virtual void getPageInfoFromStream(Stream stream, long physicalPage, long offset, out long horizontalDPI, out long verticalDPI, out int width, out int height, out ImageFileType ift)
			{
				// Set to -1 before anything can fail; isImageFileTypeAnImageType treats -1 as not
				// an image, and this method never assigns a real type.
				ift = ImageFileType.Unknown;
				using (var image = RenderEngine.Image.FromStream(stream, offset, physicalPage, false, null))
				{
					BITMAPINFOHEADER bs = image.GetBitmapInfoHeader();
					// These are BITMAPINFOHEADER pixels-per-metre values, not dots per inch,
					// despite the out parameter names.
					horizontalDPI = bs.XPelsPerMeter;
					verticalDPI = bs.YPelsPerMeter;
					width = bs.Width;
					height = bs.Height;
				}
			}

			/// <summary>Indicates that raw image data handling is applicable and possible.</summary>
			/// <param name="pageCount">Only valid when returning true. The number of pages in the provided stream.</param>
			protected bool canReturnAsRawImage(IDocumentPageContext docPageContext, Stream stream, IGetPageProperties properties, long physicalPage, out long pageCount)
			{
				// pageCount is only filled in for RawStreamPage pages that pass every check;
				// otherwise it stays 0.
				pageCount = 0L;

				// Each check below runs only while all earlier ones passed, so the cheaper
				// property checks come before any stream reads.
				bool canReturnRawImage = false;
				if (ContentType.FaxImage != properties.GeneralProperties.ContentType)
				{
					canReturnRawImage = properties.ImageProperties.ReturnRawImageIfPossible;
				}
				if (canReturnRawImage)
				{
					canReturnRawImage = _renditionContext.IsRenditionAnImage();
				}
				if (canReturnRawImage)
				{
					canReturnRawImage = properties.GeneralProperties.PageSectionExtent == null;
				}
				if (canReturnRawImage)
				{
					// Only the first physical page at a zero offset can be handed back as the
					// whole stored file.
					canReturnRawImage = physicalPage == 0L;
				}
				if (canReturnRawImage)
				{
					canReturnRawImage = docPageContext.Offset == 0L;
				}
				if (canReturnRawImage)
				{
					canReturnRawImage = !(docPageContext.Type.HasFlag(PageType.Annotations));
				}
				if (canReturnRawImage)
				{
					canReturnRawImage = docPageContext.Document.IsCoreDocument;
				}
				if (canReturnRawImage)
				{
					// The stream must hold exactly the page's stored bytes; a longer or shorter
					// stream means it is not just this page's file.
					canReturnRawImage = stream.Length == docPageContext.Size;
				}
				// Check that there are no image masks. If there are, we will need to render these manually
				if (canReturnRawImage)
				{
					canReturnRawImage = !(properties.ImageProperties.RenderImageMasks && docPageContext.Document.DocumentType.DoIApplyImageMasks(_sessionContext.Session));
				}


				if (canReturnRawImage)
				{
					var ift = ImageUtilities.GetFileType(stream);
					canReturnRawImage = isImageFileTypeAnImageType(ift);
				}
				//The raw image data can just be returned.
				if (canReturnRawImage)
				{
					// A raw stream page is refused when it holds more than one page; other page
					// types are refused instead when a resize with both dimensions above zero is
					// requested.
					if (docPageContext.Type == PageType.RawStreamPage)
					{
						pageCount = ImageUtilities.GetPageCount(stream);
						//Can only return as the raw image if it only has one page.
						if (pageCount > 1L)
						{
							canReturnRawImage = false;
						}
					}
					else
					{
						if (properties.ImageProperties.ResizeInformation != null)
						{
							if (properties.ImageProperties.ResizeInformation.Height > 0L && properties.ImageProperties.ResizeInformation.Width > 0L)
							{
								canReturnRawImage = false;
							}
						}
					}
				}
				return canReturnRawImage;
			}

			/// <summary>Indicates a need to use the TIFF header info to determine the image dimensions. This pattern is
			/// used to determine when a text locator for an image in a COLD needs to have it's width/height bounds checked.</summary>
			protected virtual bool shouldParseTiffInfoHeader(IDocumentPageContext docPageContext, Stream stream)
			{
				// Returns true for any nonzero offset without reading the stream; at offset zero
				// the answer depends on the detected file type.
				if (_renditionContext.IsRenditionAnImage())
				{
					if (docPageContext.Offset != 0L)
					{
						return true;
					}
					ImageFileType ift = ImageUtilities.GetFileType(stream);
					return isImageFileTypeAnImageType(ift);
				}
				return false;
			}

			protected virtual void updateDocumentPageInformationIfNecessary(ISessionContext session,
				IRenditionContext rendition, IDocumentPageContext docPage, Stream optionalDocumentStream,
				bool isStreamCRTAccessible, long pageCount, long physicalPage)
			{
			}

			protected static long getOffsetForDocumentPage(DocumentPage docPage, bool isCRTAccessible)
			{
				// The stored offset applies only when the stream is CRT accessible; otherwise
				// reading starts at 0.
				return isCRTAccessible ? docPage.Offset : 0L;
			}

			/// <summary>Examines the stream and determines what mime type and extension to use.</summary>
			/// <param name="stream">The stream containing the image.</param>
			/// <param name="mimeType">Out parameter will contain the mime type.</param>
			/// <param name="imageExtension">Out parameter will contain the file extension.</param>
			private static void getImageType(Stream stream, out string mimeType, out string imageExtension)
			{
				ImageFileType imageFileType = ImageFileType.Unknown;
				imageFileType = ImageUtilities.GetFileType(stream);
				mimeType = ImageUtility.GetMimeType(imageFileType);
				imageExtension = ImageUtility.GetFileExtension(imageFileType);
			}

			/// <summary>The enumerated numbers that indicate which page in the document via a magic value.</summary>
			private enum MagicPagenums
			{
				/// <summary>The first page.</summary>
				MeansFirstPage = -2,
				/// <summary>The last page.</summary>
				MeansLastPage = -3
			}

			/// <summary>
			/// Returns true for every type not listed, including Unknown, so the list names the
			/// types that cannot go through as raw images.
			/// </summary>
			private static bool isImageFileTypeAnImageType(ImageFileType ift)
			{
				switch (ift)
				{
					// SaveToPageData can't do anything about original PNGs
					case ImageFileType.Png:
					case ImageFileType.Png_Alpha:
					case ImageFileType.Png_Indexed:
					// SaveToPageData can't do anything with the following as they are banned image formats
					case ImageFileType.Bmp:
					case ImageFileType.Pcx:
					case ImageFileType.Wmf:
					case ImageFileType.Gif:
					case ImageFileType.Jpeg2000:
					case ImageFileType.JBig:
					case ImageFileType.TiffOpenJpeg:
					case ImageFileType.WebP:
					case ImageFileType.WebP_COMPRESSED:
					case ImageFileType.WebP_LOSSLESS:
					case ImageFileType.WebP_LOSSLESS_WITH_ALPHA:
					case ImageFileType.Xbm:
					case ImageFileType.Xpm:
					case ImageFileType.Jpeg2000Partial:
					case ImageFileType.TiffJpegComp:
					case ImageFileType.Unknown:
						return false;

				}
				return true;
			}

			internal static long ConvertRotationToHundredthDegrees(PageRotation rotation)
			{
				// Rotations other than 90, 180 and 270 give 0, e.g. Rotation180 gives 18000
				// hundredths of a degree.
				switch (rotation)
				{
					case PageRotation.Rotation90:
						{
							return 9000L;
						}
					case PageRotation.Rotation180:
						{
							return 18000L;
						}
					case PageRotation.Rotation270:
						{
							return 27000L;
						}
				}
				return 0L;
			}

			protected override void Dispose(bool isDisposing)
			{
				if (!_isDisposed)
				{
					_isDisposed = true;
				}
				base.Dispose(isDisposing);
			}
		}
		#endregion
	}
}
