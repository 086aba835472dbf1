/*
 * Serves pages of OLE-active documents by converting the stored file to TIFF or PDF with a
 * converter from ConverterFactory, and supplies the PageHandler base that all page handlers share.
 * privateGetPage resolves the page context and the physical page number, opens the source stream
 * and builds ConversionProperties. It then either converts to PDF, or converts to TIFF and wraps
 * the whole result, or decodes one page and runs it through the base-class image pipeline in
 * performImageManipulations. GetDocumentProperties reports a page count and can open the file to
 * count pages, storing the count through updateDocumentPageInformationIfNecessary. PageHandler
 * holds the session and rendition contexts and the supported content types. It also supplies
 * stream access through platter retrieval, image fix-ups, XML encoding rewrites, raw page data and
 * a default identity transform.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using Meldanix.Rendering.Convertors;
using System.Text;
using System.Linq;
using System.Xml;
using Meldanix.Types;
using Meldanix;
using Meldanix.BarCodes;
using Meldanix.Configuration;
using Meldanix.Core.Data;
using Meldanix.Core.PlatterManagement;
using Meldanix.PlatterManagement;
using Meldanix.Drawing;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Unity;
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Common.Core;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core
{
	public sealed partial class DocumentDataProvider
	{
		#region PageHandler

		private static partial class PageHandlerFactory
		{
			/// <summary>
			/// Only a PCLPageHandler gets its HasImageOverlay flag set. Any other handler type is
			/// left unchanged.
			/// </summary>
			internal static void UpdatePCLOverlay(PageHandler pageHandler)
			{
				if (pageHandler is PCLPageHandler)
					((PCLPageHandler)pageHandler).HasImageOverlay = true;
			}

		} // end class PageHandlerFactory

		#region Page Handlers

		private partial class OleActivePagePageHandler : ImagePageHandlerBase
		{
			#region GetPage

			private PageHandlerResults privateGetPage(IGetPageProperties properties)
			{
				// A request must name either a DocumentPage or a PageNumber. The failure option
				// passed here decides whether this throws or only logs and returns; if it returns,
				// the code goes on.
				if (properties.GeneralProperties.DocumentPage == null && properties.GeneralProperties.PageNumber == null)
				{
					CommonCoreGuard.ThrowOptionalArgumentException("No DocumentPage or PageNumber specified", FailureOptions.LogAndReturnError);
				}
				ContentType contentType = properties.GeneralProperties.ContentType;
				IDocumentPageContext docPageContext;
				// Returns the physical page number and gives back the page context through the out
				// parameter. A null context means no page could be found, and the caller then gets
				// empty results rather than an error.
				long physicalPageNumber = _renditionContext.DetermineDocumentPageAndPhysicalPageNumber(properties, _sessionContext, out docPageContext);
				if (docPageContext == null)
				{
					return new PageHandlerResults();
				}

				bool crtAccessible;
				// The using block closes the source stream once conversion has returned. The
				// converted result is a separate stream whose lifetime is handled further down.
				using (Stream stream = docPageContext.GetStreamForDocumentPage(_sessionContext, out crtAccessible))
				{
					// The converter is chosen from the display type and file type ID of the
					// handler's own _docPageContext field, not from the local docPageContext.
					IConverter converter = ConverterFactory.GetConverter(_docPageContext.FileType.DisplayType, _docPageContext.FileType.FileTypeID);
					ConversionProperties conversionProps = getConversionProperties(physicalPageNumber, docPageContext);
					// All five raster image types go through a TIFF conversion. PDF is converted
					// directly, and any other type, such as NativeFormat, throws.
					if (contentType == ContentType.BmpImage
						|| contentType == ContentType.FaxImage
						|| contentType == ContentType.JpegImage
						|| contentType == ContentType.PngImage
						|| contentType == ContentType.TiffImage)
					{
						return convertToImage(converter, stream, conversionProps, docPageContext, properties, physicalPageNumber);
					}
					else if (contentType == ContentType.PDF)
					{
						return convertToPDF(converter, stream, conversionProps, docPageContext, properties);
					}
					else
					{
						throw new Exception("Unsupported Content Type");
					}
				}
			}

			private ConversionProperties getConversionProperties(long physicalPageNumber, IDocumentPageContext docPageContext)
			{
				ConversionProperties conversionProps = new ConversionProperties();
				// Convert.ToInt32 throws OverflowException when the page number is beyond int
				// range. Negative values pass through unchanged, which lets convertToImage treat a
				// negative number as a request for the whole document.
				conversionProps.PageIndex = Convert.ToInt32(physicalPageNumber);
				// The CSV check ignores case, so both ".csv" and ".CSV" set ConvertingCSV.
				if (docPageContext.GetExtensionForDocumentPage().Equals(ExtensionString.csv, StringComparison.OrdinalIgnoreCase))
					conversionProps.ConvertingCSV = true;
				return conversionProps;
			}

			private PageHandlerResults convertToImage(IConverter con, Stream stream, ConversionProperties conversionProps, IDocumentPageContext docPageContext,
				IGetPageProperties properties, long physicalPageNumber)
			{
				// The colour mode and DPI must be set before ConvertTo runs, because the converter
				// reads them from the same properties object.
				setImageConversionOptions(conversionProps, properties);

				// The converter always produces TIFF, whatever image type was requested. The
				// requested format is made later, from the decoded image.
				Stream resultStream = getResultStream(con, stream, TargetFileType.TIFF, conversionProps);
				if (resultStream != null)
				{
					try
					{
						// A negative physical page number returns the entire converted TIFF as one
						// PageData. Any other value decodes a single page.
						if (physicalPageNumber < 0)
							return getWholeDocument(resultStream, docPageContext, properties);
						else
							return getSinglePage(resultStream, docPageContext, properties);
					}
					finally
					{
						// The result stream is disposed only when an Image is returned.
						// getWholeDocument switches the type to PageData before this finally block
						// runs, so a stream wrapped in PageData stays open for its consumer.
						if (properties.ImageProperties.ReturnPageType == GetPageProperties.PageType.Image)
							resultStream.Dispose();
					}
				}
				else
				{
					// The failure is logged with the document ID and null is returned, not an
					// empty PageHandlerResults. Callers must therefore handle null.
					ErrorViewerWriter.Write(0, String.Format("Image conversion failed for Document {0}", _renditionContext.Rendition.Document.ID));
					return null;
				}
			}

			private PageHandlerResults getSinglePage(Stream resultStream, IDocumentPageContext docPageContext, IGetPageProperties properties)
			{
				IImage image = null;
				try
				{
					String contentType = "image/tiff";
					String extension = String.Empty;
					var headerCacheItem = docPageContext.GetHeaderCache(_sessionContext);
					// The page was chosen earlier through PageIndex in the conversion properties.
					// Here the first image in the converted stream is decoded, using the page's
					// header cache.
					image = Meldanix.Drawing.Image.FromStream(resultStream, 0, 0, shouldParseTiffInfoHeader(docPageContext, resultStream), headerCacheItem);

					// The result must be assigned back to image, because the mask and note steps
					// dispose the image they were given and return a new one. The finally block
					// then disposes the image that is current at that point.
					image = performImageManipulations(image, docPageContext, properties);
					PageData pageData = createOutput(properties, image, out contentType, out extension);
					return createResults(docPageContext, properties, image, pageData, contentType);
				}
				finally
				{
					// The image is released before the stream it was decoded from, and each
					// release depends on the requested return type.
					disposeImageIfRequired(image, properties);
					disposeStreamIfRequired(resultStream, properties);
				}
			}

			private void disposeStreamIfRequired(Stream resultStream, IGetPageProperties properties)
			{
				if (properties.ImageProperties.ReturnPageType == GetPageProperties.PageType.Image)
					resultStream.Dispose();
			}

			private PageHandlerResults getWholeDocument(Stream resultStream, IDocumentPageContext docPageContext, IGetPageProperties properties)
			{
				// Forcing PageData means the caller's finally block does not dispose resultStream,
				// which PageData now wraps.
				properties.ImageProperties.ReturnPageType = GetPageProperties.PageType.PageData;
				PageData pageData = PageData.CreatePageDataOnStream(resultStream, ExtensionString.tiff);
				return createResults(docPageContext, properties, null, pageData, "image/tiff");
			}

			private PageHandlerResults convertToPDF(IConverter con, Stream stream, ConversionProperties conversionProps, IDocumentPageContext docPageContext, IGetPageProperties properties)
			{
				Stream resultStream = getResultStream(con, stream, TargetFileType.PDF, conversionProps);
				if (resultStream != null)
				{
					// The PDF stream is wrapped as PageData and left open for the consumer.
					PageData pageData = PageData.CreatePageDataOnStream(resultStream, ExtensionString.pdf);
					return createResults(docPageContext, properties, null, pageData, "application/pdf");
				}
				ErrorViewerWriter.Write(0, String.Format("PDF conversion failed for Document {0}", _renditionContext.Rendition.Document.ID));
				return null;
			}

			private Stream getResultStream(IConverter converter, Stream stream, TargetFileType targetType, ConversionProperties conversionProps)
			{
				try
				{
					// Any exception from the converter is logged and turned into null. Both
					// conversion paths treat null as a failed conversion.
					return converter.ConvertTo(stream, targetType, conversionProps);
				}
				catch (Exception exception)
				{
					ErrorViewerWriter.Write(exception);
					return null;
				}
			}

			private void setImageConversionOptions(ConversionProperties conversionProps, IGetPageProperties gpp)
			{
				// Output is black and white when the strategy forces it or when the content is a
				// fax image. In every other case the converter's colour mode is set to None.
				conversionProps.ColorMode = (gpp.ImageProperties.RenderingStrategy == ImageRenderingStrategy.ForceBlackAndWhite ||
											 gpp.GeneralProperties.ContentType == ContentType.FaxImage) ? Aspose.Words.Saving.ImageColorMode.BlackAndWhite
											 : Aspose.Words.Saving.ImageColorMode.None;

				// The DPI is overridden only for positive values. Zero or a negative value leaves
				// the converter's default.
				if (gpp.ImageProperties.DotsPerInch > 0)
					conversionProps.Dpi = gpp.ImageProperties.DotsPerInch;
			}

			/// <summary>
			/// Checks the same five raster types that privateGetPage sends through the TIFF
			/// conversion.
			/// </summary>
			private bool isImageContentType(ContentType contentType)
			{
				if (contentType == ContentType.TiffImage ||
					 contentType == ContentType.PngImage ||
					 contentType == ContentType.JpegImage ||
					 contentType == ContentType.FaxImage ||
					 contentType == ContentType.BmpImage)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			#endregion
			#region GetDocumentProperties
			public override void GetDocumentProperties(DocumentProperties properties, DocumentProperties.QueryParameters queryParameters)
			{
				// RenderingInfo is written only when the Rendering flag is set. Without it, this
				// method changes nothing.
				if (FlagUtility.IsFlagSet(properties.Flags, DocumentProperties.QueryFlags.Rendering))
				{
					// The count stays 1 when the rendition has no pages, when Aspose cannot render
					// the file type, or when no count has been worked out yet.
					long pageCount = 1;
					if ((_renditionContext.Rendition.Pages != null && _renditionContext.Rendition.Pages.Count > 0) &&
						canRenderWithAspose)
					{
						if (_docPageContext.PageCountCalculated)
							pageCount = _docPageContext.PageCount;

						// The file is opened to count pages only when the query asks for the OLE
						// page count and no count has been stored before.
						if (mustOpenFile(_docPageContext, queryParameters))
						{
							IConverter converter = ConverterFactory.GetConverter(_docPageContext.FileType.DisplayType, _docPageContext.FileType.FileTypeID);
							bool crtAccessible;
							using (FileStream stream = _docPageContext.GetStreamForDocumentPage(_sessionContext, out crtAccessible) as FileStream)
							{
								ConversionProperties conversionProps = null;
								// CSV files get properties with ConvertingCSV set. For all other
								// files the converter receives null properties.
								if (_docPageContext.GetExtensionForDocumentPage().Equals(ExtensionString.csv, StringComparison.OrdinalIgnoreCase))
									conversionProps = new ConversionProperties { ConvertingCSV = true };

								try
								{
									// If GetPageCount throws, the store below is skipped and
									// pageCount keeps its earlier value, either 1 or the stored
									// count.
									pageCount = converter.GetPageCount(stream, conversionProps);
									updateDocumentPageInformationIfNecessary(_sessionContext, _renditionContext, _docPageContext, stream, false, pageCount: pageCount);
								}
								catch (Exception exception)
								{
									// Eat exception here to allow conversion to be performed on page at a later time.
									ErrorViewerWriter.Write(exception);
								}
							}
						}
					}
					// The page count is reported even when counting failed, using whatever value
					// was last set above.
					properties.RenderingInfo.PageCount = pageCount;
				}
			}

			/// <summary>
			/// Returns true only when queryParameters is non-null, GetPageCountForOLE is set and
			/// the page context has not yet calculated its count.
			/// </summary>
			private bool mustOpenFile(IDocumentPageContext docPageContext, DocumentProperties.QueryParameters queryParameters)
			{
				if (queryParameters != null && queryParameters.GetPageCountForOLE && docPageContext.PageCountCalculated == false)
					return true;
				else
					return false;
			}
			#endregion
			#region GetTransform

			/// <summary>
			/// Delegates to a short-lived DefaultPageHandler built from the same contexts and
			/// disposed right after. renderNotesOnImageIfRequested calls this through virtual
			/// dispatch, so notes on OLE pages are placed with the default transform.
			/// </summary>
			public override void GetTransform(TransformProperties properties)
			{
				using (DefaultPageHandler defPageHandler = new DefaultPageHandler(_sessionContext, _renditionContext))
					defPageHandler.GetTransform(properties);
			}

			#endregion
			#region Update Images
			/// <summary>
			/// Runs only for core document pages of a type that Aspose can render. Changed columns
			/// are collected and saved in one call. Example: stored count 1, new count 12 and not
			/// yet calculated saves NUMBERPAGES and IMAGETYPE together, while a second call with 12
			/// saves nothing.
			/// </summary>
			protected override void updateDocumentPageInformationIfNecessary(ISessionContext session, IRenditionContext rendition, IDocumentPageContext docPageContext, Stream optionalDocumentStream, bool isStreamCRTAccessible, long pageCount = 1L, long physicalPage = 0L)
			{
				if (docPageContext.IsCoreDocumentPage && canRenderWithAspose)
				{
					// check to see if PageCount was updated
					List<String> updatedFields = new List<String>();
					if (docPageContext.PageCount != pageCount)
					{
						docPageContext.PageCount = pageCount;
						updatedFields.Add(itemdatapage.Columns.NUMBERPAGES);
					}

					// did they call GetPageCount on a file
					if (!docPageContext.PageCountCalculated)
					{
						docPageContext.PageCountCalculated = true;
						updatedFields.Add(itemdatapage.Columns.IMAGETYPE);
					}

					if (updatedFields.Count > 0)
						docPageContext.SaveDocumentPage(session, updatedFields.ToArray());
				}
			}
			#endregion

			/// <summary>
			/// True only for Word, Excel, RTF, PowerPoint, Project and Visio file types. These six
			/// types gate both page counting and page information updates.
			/// </summary>
			private bool canRenderWithAspose
			{
				get
				{
					FileTypes fileTypeHandler = _docPageContext.FileType.FileTypeID;
					if (fileTypeHandler == FileTypes.MSWordDocument ||
						fileTypeHandler == FileTypes.MSExcelSpreadsheet ||
						fileTypeHandler == FileTypes.RichTextFormat ||
						fileTypeHandler == FileTypes.MSPowerPoint ||
						fileTypeHandler == FileTypes.MSProject ||
						fileTypeHandler == FileTypes.MSVisio)
					{
						return true;
					}
					return false;
				}
			}
		}

		// Summary:
		//     Abstract class to allow Page Handlers to encapsulate data for serving page information
		//     in a number of different ways (eg. TiffPageHandle, XmlPageHandler, etc.)
		private abstract class PageHandler : IDisposable
		{
			protected ISessionContext _sessionContext;
			protected IRenditionContext _renditionContext;
			/// <summary>
			/// The constructor guarantees at least one entry, and the first entry serves as
			/// DefaultRenderFormat.
			/// </summary>
			ContentType[] _contentTypes;

			#region GetPage

			public abstract PageHandlerResults GetPage(IGetPageProperties properties);

			#endregion
			#region GetDocumentProperties

			public abstract void GetDocumentProperties(DocumentProperties properties, DocumentProperties.QueryParameters queryParameters);

			#endregion
			#region TextSearch

			/// <summary>
			/// A handler whose pages hold no searchable text returns null, as the placeholder handler does.
			/// </summary>
			public virtual ITextSearchResults TextSearch(TextSearchProperties properties)
			{
				return null;
			}

			#endregion
			#region Constructor
			/// <summary>
			/// Both contexts must be non-null and at least one content type must be given. The
			/// order of contentTypes matters, because the first entry becomes the default render
			/// format.
			/// </summary>
			protected PageHandler(ISessionContext sessionContext, IRenditionContext renditionContext, params ContentType[] contentTypes)
			{
				Guard.VerifyArgumentNotNull(sessionContext, "sessionContext");
				Guard.VerifyArgumentNotNull(renditionContext, "renditionContext");
				if (contentTypes.Length == 0)
					throw new ArgumentException("No default ContentType specified.");

				_sessionContext = sessionContext;
				_renditionContext = renditionContext;
				_contentTypes = contentTypes;
			}

			#endregion Constructor

			#region PlatterManagement Support

			protected Url resolveUrlForDocumentPage(DocumentPage docPage)
			{
				// Each call asks the session's platter retrieval to resolve the page's URL again;
				// nothing is cached here.
				return PlatterManagement.Factory.GetRetrieval(_sessionContext.Session).ResolveUrl(docPage);
			}

			protected virtual FileStream getStreamForDocumentPage(DocumentPage docPage)
			{
				bool crtAccessible = false;
				return getStreamForDocumentPage(docPage, out crtAccessible);
			}

			protected virtual FileStream getFullFileStream(DocumentPage docPage)
			{
				return resolveUrlForDocumentPage(docPage).GetFullFileStream();
			}

			protected virtual Stream getFullFileStreamNoTemp(DocumentPage docPage)
			{
				return resolveUrlForDocumentPage(docPage).GetFullStreamNoTemp();
			}

			protected FileStream getStreamForDocumentPage(DocumentPage docPage, out bool isCRTAccessible)
			{
				Url docUrl = resolveUrlForDocumentPage(docPage);

				// The accessibility flag is read from the resolved URL before the local file
				// stream is opened, so both come from the same resolution.
				isCRTAccessible = docUrl.IsFileCRTAccessible();
				return docUrl.GetLocalFileStream();
			}

			#endregion PlatterManagement Support
			#region Image Conversion

			/// <summary>
			/// When no section extents are given, the image is not cropped.
			/// </summary>
			protected static void cropImageIfRequested(IImage image, IGetPageProperties properties)
			{
				PageSectionExtent pageSectionExtents = properties.GeneralProperties.PageSectionExtent;
				if (pageSectionExtents == null)
					return;

				long top = pageSectionExtents.Y;
				long width = pageSectionExtents.Width;
				long height = pageSectionExtents.Height;

				long currentSection = pageSectionExtents.CurrentSection;
				long totalSections = pageSectionExtents.TotalSections;

				// For a sectioned request, the image is split into equal horizontal bands across
				// its full width, and X still comes from the extents. Example: height 3000, 3
				// sections and section 1 gives top 1000 and height 1000. Integer division means a
				// height of 3001 also yields bands of 1000.
				if (currentSection >= 0 && totalSections > 0)
				{
					BITMAPINFO info = image.GetInfo();
					int imageHeight = info.Header.Height;
					top = (currentSection * imageHeight) / totalSections;
					width = info.Header.Width;
					height = imageHeight / totalSections;
				}

				image.SetCropRectangle(pageSectionExtents.X, top, width, height);
			}

			/// <summary>
			/// Fixes stored on the page come first: flip, aspect correction and rotation. Masks and
			/// notes come next and may replace the image. The requested resize, crop, rotation,
			/// flip and DPI run last, so cropping measures the resized image. With no page number,
			/// notes are drawn for page 0.
			/// </summary>
			protected virtual IImage performImageManipulations(IImage image, IDocumentPageContext docPageContext, IGetPageProperties properties)
			{
				flipImageIfRequired(image, docPageContext);

				resizeImageIfRequired(_sessionContext, image, docPageContext);
				rotateImageIfRequired(image, docPageContext);

				image = renderImageMasksIfRequired(_sessionContext, image, docPageContext, properties);
				image = renderNotesOnImageIfRequested(image, properties, properties.GeneralProperties.PageNumber.GetValueOrDefault(0));

				resizeImageIfRequested(image, properties);
				cropImageIfRequested(image, properties);
				rotateImageIfRequested(image, properties);
				flipImageIfRequested(image, properties);
				setDPIIfRequested(image, properties);

				return image;
			}

			protected NoteList getNotesToRender(IGetPageProperties properties, long pageNumber)
			{
				var notes = _renditionContext.Notes;
				var notesToRender = new NoteList();
				if (notes != null)
				{
					// Force-printing applies only when printing, when the user's security does not
					// override force-print, and when the note list is marked MustPrint.
					bool forcePrint = properties.GeneralProperties.ForPrinting
						&& !_sessionContext.Session.Security.IsNoteForcePrintOverridden()
						&& notes.MustPrint;
					if (properties.GeneralProperties.RenderNoteText || properties.GeneralProperties.RenderNoteAnnotations || forcePrint)
					{
						foreach (var note in notes)
						{
							// If only force-printing applies, just the notes marked AlwaysPrint
							// are kept. A kept note must also be on this page or be shown on all
							// pages.
							if (properties.GeneralProperties.RenderNoteText || properties.GeneralProperties.RenderNoteAnnotations || note.AlwaysPrint)
							{
								if (note.Page == pageNumber || note.DisplayOnAllPages)
									notesToRender.Add(note);
							}
						}
					}
				}

				// The list is empty, never null, when no notes exist or none qualify.
				return notesToRender;
			}

			protected IImage renderNotesOnImageIfRequested(IImage originalImage, IGetPageProperties properties, long pageNumber)
			{
				var notesToRender = getNotesToRender(properties, pageNumber);
				if (notesToRender.Count > 0)
				{
					// When notes are drawn, the original image is disposed on leaving this block
					// and a new image is returned. Callers must stop using the instance they
					// passed in.
					using (originalImage)
					{
						BITMAPINFO info = originalImage.GetInfo();
						IImage imageWithNotes = null;
						// The transform is sized to the current image and uses font 1 when no
						// FontID is given. The virtual GetTransform then fills in the
						// handler-specific values.
						var transform = new TransformProperties(pageNumber, info.Header.Width, info.Header.Height, properties.OverlayProperties.OverlayType, properties.TextProperties.FontID ?? 1);
						GetTransform(transform);

						imageWithNotes = NoteDrawer.RenderNotes(originalImage, notesToRender, transform, properties.GeneralProperties.RenderNoteAnnotations, properties.GeneralProperties.RenderNoteText);
						return imageWithNotes;
					}
				}
				else
				{
					return originalImage;
				}
			}

			private static void setDPIIfRequested(IImage image, IGetPageProperties properties)
			{
				// The same DPI is applied to both axes.
				if (properties.ImageProperties.DotsPerInch > 0)
					image.SetDPI(properties.ImageProperties.DotsPerInch, properties.ImageProperties.DotsPerInch);
			}

			protected static void resizeImageIfRequested(IImage image, IGetPageProperties properties)
			{
				if (properties.ImageProperties.ResizeInformation != null)
					image.ResizeOnStyle(properties.ImageProperties.ResizeInformation);
			}

			/// <summary>
			/// Corrects the aspect ratio for core documents only, using the X and Y
			/// pixels-per-meter in the bitmap header.
			/// </summary>
			private static void resizeImageIfRequired(ISessionContext sessionContext, IImage image, IDocumentPageContext docPageContext)
			{
				if (!docPageContext.IsCoreDocument)
					return;

				float desiredRatio = 1;
				var bitmapInfo = image.GetBitmapInfoHeader();
				bool isStored = false;
				// Missing stored DPI values, or stored values that differ by more than a factor of
				// 5, mark the header values as the ones to store. Differing stored values still
				// compute the header ratio either way.
				if (docPageContext.HorizontalDPI <= 0 || docPageContext.VerticalDPI <= 0)
				{
					if (bitmapInfo.YPelsPerMeter != 0)
						desiredRatio = (float)bitmapInfo.XPelsPerMeter / (float)bitmapInfo.YPelsPerMeter;
					isStored = true;
				}
				else if (docPageContext.HorizontalDPI != docPageContext.VerticalDPI)
				{
					float max = Math.Max(docPageContext.HorizontalDPI, docPageContext.VerticalDPI);
					float min = Math.Min(docPageContext.HorizontalDPI, docPageContext.VerticalDPI);
					if (max / min > 5.0)
						isStored = true;

					if (bitmapInfo.YPelsPerMeter != 0)
						desiredRatio = (float)bitmapInfo.XPelsPerMeter / (float)bitmapInfo.YPelsPerMeter;
				}

				// The header's pixels-per-meter values are written as they are into the XDPI and
				// YDPI columns. This happens only when both stored values differ from the header
				// values.
				if (isStored &&
					 docPageContext.HorizontalDPI != bitmapInfo.XPelsPerMeter &&
					 docPageContext.VerticalDPI != bitmapInfo.YPelsPerMeter)
				{
					docPageContext.HorizontalDPI = bitmapInfo.XPelsPerMeter;
					docPageContext.VerticalDPI = bitmapInfo.YPelsPerMeter;
					docPageContext.SaveDocumentPage(sessionContext, itemdatapage.Columns.XDPI, itemdatapage.Columns.YDPI);
				}

				// The image is resized only when the ratio falls outside 0.9 to 1.1. Example:
				// XPels 7874 and YPels 3937 give a ratio of 2.0, so a height of 1000 becomes 2000
				// and the width stays the same.
				if (desiredRatio < 0.9 || desiredRatio > 1.1)
				{
					bitmapInfo.Height = (int)(bitmapInfo.Height * desiredRatio);
					image.Resize(bitmapInfo.Width, bitmapInfo.Height);
					bitmapInfo = image.GetBitmapInfoHeader();
					// The header is read again after the resize, and its Y resolution is scaled by
					// the same ratio.
					image.SetYDPI((int)(bitmapInfo.YPelsPerMeter * desiredRatio));
				}
			}

			private static void flipImageIfRequired(IImage image, IDocumentPageContext docPageContext)
			{
				if (FlagUtility.IsFlagSet(docPageContext.Flip, PageFlip.HorizontalFlipRequired))
					image.FlipX();
				if (FlagUtility.IsFlagSet(docPageContext.Flip, PageFlip.VerticalFlipRequired))
					image.FlipY();
				// A TIFF orientation value of 4 means rows are stored bottom to top. That needs a
				// further vertical flip, on top of any flip flags stored on the page.
				if (image.TiffImgOrientation == 4)
					image.FlipY();
			}

			private static void flipImageIfRequested(IImage image, IGetPageProperties properties)
			{
				if (FlagUtility.IsFlagSet(properties.PageFlip, PageFlip.HorizontalFlipRequired))
					image.FlipX();
				if (FlagUtility.IsFlagSet(properties.PageFlip, PageFlip.VerticalFlipRequired))
					image.FlipY();
			}

			private static void rotateImageIfRequired(IImage image, IDocumentPageContext docPageContext)
			{
				// Only a positive converted rotation turns the image. Zero or a negative value
				// leaves it unchanged.
				long newRotationHundreds = DocumentDataProvider.ConvertRotationToHundredthDegrees(docPageContext.Rotation);
				if (newRotationHundreds > 0)
					image.Rotate(newRotationHundreds);
			}

			private static void rotateImageIfRequested(IImage image, IGetPageProperties properties)
			{
				long newRotationHundreds = DocumentDataProvider.ConvertRotationToHundredthDegrees(properties.ImageProperties.PageRotation);
				if (newRotationHundreds > 0)
					image.Rotate(newRotationHundreds);
			}

			private static IImage renderImageMasksIfRequired(ISessionContext sessionContext, IImage originalImage, IDocumentPageContext docPageContext, IGetPageProperties properties)
			{
				// Masks are applied only when the request asks for them and the page context says
				// they apply to this session. The original image is then disposed and the masked
				// copy returned.
				if (properties.ImageProperties.RenderImageMasks && docPageContext.DoIApplyImageMasks(sessionContext))
				{
					using (originalImage)
					{
						return DocumentImageMasking.ApplyMasksToPage(originalImage, docPageContext.Document, docPageContext.Page);
					}
				}
				return originalImage;
			}

			#endregion Image Conversion
			#region Text Manipulation

			protected void updateXmlDocumentTextEncoding(ref Stream stream)
			{
				// The XML is rewritten only when the data source uses Unicode and the rendition's
				// encoding is not Encoding.Default.
				if (DataSourceManager.Get(_sessionContext.Session.DataSourceName).UseUnicode)
				{
					long position = 0;
					// The starting position is saved only for readable, seekable streams, so the
					// stream can be rewound when no rewrite is needed.
					if (stream.CanRead && stream.CanSeek)
						position = stream.Position;

					if (_renditionContext.Rendition.TextEncoding != Encoding.Default)
					{
						XmlDocument doc = new XmlDocument();
						SecureXmlDocument.SecureLoad(doc, stream);
						bool save = true;
						if (doc.FirstChild.NodeType == XmlNodeType.XmlDeclaration)
						{
							XmlDeclaration decleration = (XmlDeclaration)doc.FirstChild;
							// A declaration whose encoding differs from the rendition's encoding
							// is changed to match it. When the declaration's encoding already
							// matches or is empty, nothing is saved.
							if (!String.IsNullOrEmpty(decleration.Encoding) && !String.Equals(decleration.Encoding, _renditionContext.Rendition.TextEncoding.WebName, StringComparison.OrdinalIgnoreCase))
								decleration.Encoding = _renditionContext.Rendition.TextEncoding.WebName;
							else
								save = false;
						}
						else
						{
							// XML with no declaration gets a new one naming the rendition's
							// encoding, inserted before the root element.
							XmlDeclaration declaration = doc.CreateXmlDeclaration("1.0", _renditionContext.Rendition.TextEncoding.WebName, null);
							doc.InsertBefore(declaration, doc.DocumentElement);
						}

						if (save)
						{
							// The new XML is written to an in-memory stream sized to the original,
							// and that stream is rewound. The original stream is disposed, and the
							// caller's variable is replaced through ref.
							XmlTextWriter xmlWriter = new XmlTextWriter((Stream)new PagedMemoryStream((int)stream.Length), null);
							doc.Save(xmlWriter);
							xmlWriter.BaseStream.Position = 0;
							stream.Dispose();
							stream = xmlWriter.BaseStream;
						}
						else
						{
							// Without a rewrite, the stream is rewound to where it started and its
							// byte order mark is removed.
							stream.Position = position;
							StreamUtils.RemoveByteOrderMarkFromStream(ref stream);
						}
					}
				}

				// When the rendition has no encoding set, one is detected from the stream. It is
				// saved to every page's TEXTENCODING column, one save per page.
				if (!_renditionContext.Rendition.TextEncodingSet)
				{
					Encoding encoding = StreamUtils.GetEncodingForSystem(_sessionContext.Session.DataSourceName, stream, _renditionContext.Rendition.DisplayType);
					foreach (DocumentPage page in _renditionContext.Rendition.Pages)
					{
						page.TextEncoding = encoding;
						String[] properties = new String[] { itemdatapage.Columns.TEXTENCODING };
						DocumentDataAccess dataAccess = new DocumentDataAccess(_sessionContext.Session);
						dataAccess.SaveDocumentPage((CoreDocumentPage)page, properties.ToArray());
					}
				}
			}

			#endregion Text Manipulation

			/// <summary>
			/// Static method to determine whether a PageHandler requires any overlay.
			/// This is specifically used when determining whether to skip the previously
			/// drawn overlay on an OLE Active LOB handler
			/// </summary>
			public static bool HandlerProvidesOverlay(IRenditionContext renditionContext)
			{
				// True only for PCL and PostScript display types.
				DisplayType displayType = renditionContext.Rendition.FileType.DisplayType;
				if (displayType == DisplayType.PCLDisplay || displayType == DisplayType.PostScriptDisplay)
					return true;
				else
					return false;
			}

			public virtual ContentType DefaultRenderFormat { get { return _contentTypes[0]; } }


			public virtual bool SupportsIndividualPageAccess { get { return true; } }


			/// <summary>
			/// A linear scan of the content types given to the constructor.
			/// </summary>
			public virtual bool ContentTypeSupported(ContentType contentType)
			{
				foreach (ContentType type in _contentTypes)
				{
					if (contentType == type)
						return true;
				}
				return false;
			}

			#region Raw Page Data

			/// <summary>
			/// Only the whole file can be returned, so a positive page number throws. The first
			/// rendition page supplies the file, while the extension comes from the requested
			/// DocumentPage, which must be non-null.
			/// </summary>
			protected PageHandlerResults GetRawPageData(IGetPageProperties properties)
			{
				if (properties.GeneralProperties.PageNumber.HasValue)
				{
					if (properties.GeneralProperties.PageNumber.Value > 0)
						throw new IndexOutOfRangeException("ContentType " + ContentType.NativeFormat.ToString() + "can only be returned with all pages");
				}

				PageData pageData = null;
				DocumentPage docPage = _renditionContext.Rendition.Pages[0];

				pageData = new PageData(getFullFileStream(docPage), properties.GeneralProperties.DocumentPage.Extension);
				if (properties.GeneralProperties.PageNumber.HasValue)
					pageData.GeneralProperties.PageNumber = properties.GeneralProperties.PageNumber.Value;

				return new PageHandlerResults(pageData);
			}
			#endregion Raw Page Data

			/// <summary>
			/// Resets the transform to identity: scale 1, no offset, zero sizes, IDs and spacing,
			/// and no overlay. Handlers that place content differently override this.
			/// </summary>
			public virtual void GetTransform(TransformProperties properties)
			{
				Guard.VerifyArgumentNotNull(properties, "properties");
				properties.XScale = 1.0;
				properties.YScale = 1.0;
				properties.XOffset = 0.0;
				properties.YOffset = 0.0;
				properties.PageHeightInViewer = 0;
				properties.PageWidthInViewer = 0;
				properties.PageID = 0;
				properties.FontID = 0;
				properties.FirstLineInPage = 0;
				properties.OverlayOption = OverlayType.None;
				properties.FontSettings = null;
				properties.Spacing = 0.0;
			}

			public virtual CrossReferenceResults CrossReference(CrossReferenceProperties properties)
			{
				// A TargetDocumentTypeID of -1 runs the untargeted cross-reference. Any other
				// value restricts it to that document type.
				if (properties.TargetDocumentTypeID == -1)
				{
					return Meldanix.Core.CrossReference.ExecuteCrossReference(_renditionContext.Rendition.Document);
				}
				else
				{
					return Meldanix.Core.CrossReference.ExecuteTargetedDocumentTypeCrossReference(_renditionContext.Rendition.Document, properties.TargetDocumentTypeID);
				}
			}

			#region Dispose

			/// <summary>
			/// The base handler releases nothing. Subclasses that hold resources override this.
			/// </summary>
			protected virtual void Dispose(bool isDisposing)
			{ }

			public void Dispose()
			{
				Dispose(true);
				// No finalizer work is needed once Dispose has run.
				GC.SuppressFinalize(this);
			}
			#endregion
		}
		#endregion
		#endregion
	}
}
