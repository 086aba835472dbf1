/*
 * Serves a stored form document as pages: the constructor accepts a rendition only when its first
 * page holds form binary data or is flagged as needing a form upgrade. GetPage answers page 0
 * alone and renders by the resolved content type. HTML and TIFF output are built from a form
 * instance that GetFormInstance assembles from the repository. XML and native requests return the
 * raw document. GetDocumentProperties reports HTML as the native type and can count image pages by
 * rendering the whole document as TIFF. The file also declares font data-access interfaces and a
 * sequentially marshalled bitmap font struct.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.InteropServices;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Forms;
using Meldanix.Core.Forms;
using Meldanix.Core.UnityForms;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using Meldanix.Logging;

#pragma warning disable NotThreadSafe

namespace Meldanix.Core
{
    /// <summary>
    /// Data provider for documents.
    /// </summary>
    public sealed partial class DocumentDataProvider
	{
#region UnityFormHtmlPageHandler class

		private partial class UnityFormHtmlPageHandler : PageHandler
		{
			#region Ctor

			/// <summary>
			/// The array passed to the base constructor is the set of content types this handler is
			/// built with. The constructor checks the rendition's pages before reading the first
			/// one.
			/// </summary>
			public UnityFormHtmlPageHandler(ISessionContext sessionContext, IRenditionContext renditionContext)
				: base(sessionContext, renditionContext, new[]
					{
						ContentType.TextHtml,
						ContentType.TextXml,
						ContentType.TiffImage,
						ContentType.FaxImage,
						ContentType.BmpImage,
						ContentType.JpegImage,
						ContentType.PngImage,
					})
			{
				// A null page list and an empty one fail separately, so callers can tell a failed
				// load from a rendition with no pages; both checks must precede the index at
				// Pages[0].
				if (_renditionContext.Rendition.Pages == null)
				{
					throw new ArgumentException("Failed to get pages from rendition.");
				}
				if (_renditionContext.Rendition.Pages.Count == 0)
				{
					throw new ArgumentException("Rendition has no pages.");
				}
				DocumentPage page = _renditionContext.Rendition.Pages[0];
				// Only the first page is inspected, and either condition is enough to pass: form
				// binary data of any display type, or a form-upgrade display of any file type.
				if (page.FileTypeID != (long)FileType.UnityFormBinaryData &&
					page.DisplayTypeID != DisplayType.FormUpgradeRequired)
				{
					throw new ArgumentException("Unsupported rendition file/display type.");
				}
				_defaultPage = page;
			}

			#endregion

			#region Private Methods

		    /// <summary>
		    /// Builds a fresh repository on the session for each call. It resolves the instance
		    /// from the document ID, then loads the template at the instance's own revision number,
		    /// then binds a data adapter to the document's latest revision. Both lookups fail
		    /// loudly instead of returning null, and the caller must dispose the returned instance.
		    /// </summary>
		    private FormInstance GetFormInstance()
		    {
                IUnityFormRepository unityFormRepository = new FormTemplateRepository(_sessionContext.Session);

		        var instanceData = FormInstanceData.GetDocumentInstanceData(_renditionContext.Rendition.Document.ID);
		        UnityFormInstance instance = unityFormRepository.GetFormInstance(instanceData);
		        if (instance == null)
		        {
		            throw new InvalidOperationException(string.Format(
                        "Could not create Unity Form Instance from document with ID {0}.",
                        _renditionContext.Rendition.Document.ID));
		        }
		        UnityForm template = unityFormRepository.GetFormTemplateByID(
		            instance.Template.ID, instance.Template.RevisionNum, true, true);
		        if (template == null)
		        {
                    throw new UnityFormDataException(string.Format("Unable to load form template {0}, {1}.",
                        instance.Template.ID, instance.Template.RevisionNum));
		        }

		        UnityFormDataAdapter dataAdapter = unityFormRepository.GetFormDataAdapterForDocument(template,
		            _renditionContext.Rendition.Document, _renditionContext.Rendition.Document.LatestRevisionID, false);

		        return FormInstance.LoadInstance(template, dataAdapter);
		    }

			#endregion

			#region PageHandler Overriden Methods

			public override PageHandlerResults GetPage(IGetPageProperties properties)
			{
				Guard.VerifyArgumentNotNull(properties, "properties");

				// Stored before any early return because the HTML branch passes _pageProperties,
				// not the parameter, into the renderer.
				_pageProperties = properties;

				// A form has a single page; nothing is returned for any page number above 0
				if (properties.GeneralProperties.PageNumber > 0)
				{
					return new PageHandlerResults();
				}

			    // The requested content type is overwritten with the resolved one, so the switch
			    // below and the caller both see the resolved value. Overlay settings, the
			    // rendition and the session all feed that decision.
			    properties.GeneralProperties.ContentType = GetPageProperties.DetermineContentType(properties.GeneralProperties.ContentType, properties.OverlayProperties.OverlaySettings, _renditionContext.Rendition, _sessionContext.Session);

			    PageHandlerResults pageHandlerResults;

                switch (properties.GeneralProperties.ContentType)
                {
                    case ContentType.TextHtml:

                        // Stays null unless static HTML rendering is requested, in which case the
                        // static form writer mode is passed.
                        FormWriterFactory.WriterMode? writerMode = null;
                        if (properties.HtmlProperties.UnityFormStaticHtmlRendering)
                        {
                            writerMode = FormWriterFactory.WriterMode.StaticFormHtml;
                        }

                        // The rendered bytes are wrapped in a MemoryStream that outlives this
                        // block, so disposing the form instance here does not affect the returned
                        // page data.
                        using (var instance = this.GetFormInstance())
                        {
                            pageHandlerResults = new PageHandlerResults(new PageData(
                                new MemoryStream(FormPrintService.RenderFormEncoded(writerMode, _sessionContext.Session, instance, null, null, _pageProperties)),
                                ExtensionString.html)
                            {
                                GeneralProperties = { ContentType = "text/html" }
                            });
                        }

                        break;

                    case ContentType.TiffImage:

                        string contentType = "image/tiff";
                        string fileExtension = ExtensionString.tif;
                        // Starts as null so the out argument is definitely assigned and so a
                        // render that produced no stream can be detected below.
                        MemoryStream formAsTiff = null;

                        using (var tempFileStorage = new TempFileStorage())
                        {
                            // The Form Proceccing and Xml Generation have some long tasks like Session.Load and Parsing layouts in a form designer (hence the long timeouts)
                            // The moving of an Unmanaged Datalogics MemoryStream into a MemoryStream MUST be done in the main thread (no background thread), 
                            // otherwise, the overall render will result in a blank image. 
                            bool timedOut;
                            try
                            {
                                using (var instance = this.GetFormInstance())
                                {
                                    // The call reports success, so its result is negated. A false
                                    // return is treated as a timeout.
                                    timedOut = !FormPrintService.RunConvertFormHtmlToTiffMemoryStreamAsyncInSeperateTask(
                                        FormWriterFactory.WriterMode.ImageWriter, _sessionContext.Session, instance, tempFileStorage, null, out formAsTiff);
                                }
                            }
                            catch (Exception e)
                            {
                                DiagnosticsLogger.WriteErrorMessage(String.Format("Form with Document ID {0} was not able to save to file.", _renditionContext.Rendition.DocumentID));
                                DiagnosticsLogger.WriteError(e);
                                throw new UnityFormDataException(Strings.GetString("STR_UFORM_COULD_NOT_SAVE_TO_FILE"));
                            }

                            // Exception, timeout and null stream are three separate failures; each
                            // is logged with the document ID and surfaces as the same localized
                            // UnityFormDataException. Only the exception path also logs the
                            // underlying error.
                            if (timedOut)
                            {
                                DiagnosticsLogger.WriteErrorMessage(String.Format("Form with Document ID {0} failed to save to file before timeout. ", _renditionContext.Rendition.DocumentID) + "This could be any combination of the form taking to long to initialize, the custom actions taking too long to run and / or the form being too long to capture in the time given. The timeout can be configured using \"FormSaveToTiffTimeout\" in the Web.Config file.");
                                throw new UnityFormDataException(Strings.GetString("STR_UFORM_COULD_NOT_SAVE_TO_FILE"));
                            }

                            if (formAsTiff == null)
                            {
                                DiagnosticsLogger.WriteErrorMessage(String.Format("Form with Document ID {0} was not able to save to file.", _renditionContext.Rendition.DocumentID));
                                throw new UnityFormDataException(Strings.GetString("STR_UFORM_COULD_NOT_SAVE_TO_FILE"));
                            }
                        }

                        // Built after the temp storage block has been disposed; the TIFF data
                        // itself is held in the MemoryStream.
                        pageHandlerResults = new PageHandlerResults(new PageData(formAsTiff, fileExtension)
                        {
                            GeneralProperties = { ContentType = contentType }
                        });

                        break;

                    // Native and XML requests both return the document's native content through a
                    // new provider on the same session, so an XML request gets the native bytes
                    // unchanged.
                    case ContentType.NativeFormat:
                    case ContentType.TextXml:

                        DocumentDataProvider documentProvider = new DocumentDataProvider(_sessionContext.Session);
                        pageHandlerResults = new PageHandlerResults(
                            documentProvider.GetDocument(_renditionContext.Rendition, ContentType.NativeFormat));

                        break;
                    default:
                        // Any other resolved type, including image types other than TIFF, is
                        // rejected here.
                        throw new NotSupportedException(String.Format("The document cannot be displayed as {0}.", properties.GeneralProperties.ContentType));
                }
                return pageHandlerResults;
			}

			public override void GetDocumentProperties(
				DocumentProperties properties,
				DocumentProperties.QueryParameters queryParameters)
			{
				Guard.VerifyArgumentNotNull(properties, "properties");

				// For forms we will return the native content type for every request for document
				// properties. If the request is for something specific, the content type server
				// will still request the native or default content type and perform conversions
				// where necessary.
				if (properties.Flags.IsFlagSet(DocumentProperties.QueryFlags.Document))
				{
					// Only the Document flag sets the native type; requests without that flag
					// leave it untouched.
					properties.GeneralInfo.NativeContentType = "text/html";
				}

                // An explicit page-count request takes precedence over the Rendering flag. It
                // reloads the document by the properties' ID and renders the default rendition of
                // its latest revision as TIFF, covering all pages, rather than using this
                // handler's rendition.
                if (queryParameters != null && queryParameters.GetPageCountForUnityFormImage)
                {
                    Document doc = Core.Document.FromID(_sessionContext.Session, properties.GeneralInfo.ID);
                    Rendition rendition = doc.DefaultRenditionOfLatestRevision;

                    using (DocumentProcessor processor = new DocumentProcessor(_sessionContext))
                    {
                        var getDocRequest = new GetDocumentProperties {PageRanges = PageRangeSet.AllPages()};
                        // The page data is disposed as soon as its stream has been counted, and
                        // the processor is disposed after that.
                        using (PageData pageData = processor.GetDocument(new RenditionContext(rendition), ContentType.TiffImage, getDocRequest))
                        {
                            properties.RenderingInfo.PageCount = ImageUtilities.GetPageCount(pageData.Stream);
                        }
                    }
                }
                else if (properties.Flags.IsFlagSet(DocumentProperties.QueryFlags.Rendering))
                {
                    // Without a page-count request, a rendering query reports one page, matching
                    // GetPage, which serves only page 0.
                    properties.RenderingInfo.PageCount = 1;
                }
			}

			public override ITextSearchResults TextSearch(TextSearchProperties properties)
			{
				// Always throws, whatever the properties are.
				throw new NotSupportedException("Text search is not supported for forms.");
			}

			#endregion Public Methods

			#region Private Methods

			private static bool isImageContentTypeRequested(GetPageProperties props)
			{
				if (props.GeneralProperties.ContentType == ContentType.BmpImage
					|| props.GeneralProperties.ContentType == ContentType.FaxImage
					|| props.GeneralProperties.ContentType == ContentType.JpegImage
					|| props.GeneralProperties.ContentType == ContentType.PngImage
					|| props.GeneralProperties.ContentType == ContentType.TiffImage)
				{
					return true;
				}
				return false;
			}

			#endregion
		}

        #endregion

        /// <summary>
		/// Allows the Options DJDE Font reading and writing to put data access handling in the framework
		/// without incurring a dependency on the framework or the data access.
		/// </summary>
		public interface IDJDEFontDataAccess
		{
			/// <summary>
			/// Get all the bitmapfont objects with the name specified.
			/// </summary>
			/// <param name="name">Font name.</param>
			/// <returns>All fonts with the name specified.</returns>
			[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int", Justification = "Want a more generic interface and func.")]
			DataObjectList<FenteLor.bitmapfont> GetFontList(string name);
		}

		/// <summary>
		/// A factory that produces DJDE Font data access objects.
		/// </summary>
		public interface IDJDEFontDataAccessFactory
		{
			/// <summary>
			/// Gets the service.
			/// </summary>
			/// <param name="dataSourceName">Name of the data source.</param>
			/// <returns>The Data Access Object created from the dataSourceName arg.</returns>
			IDJDEFontDataAccess Create(string dataSourceName);
		}

#pragma warning disable SA1307 // Accessible fields must begin with upper-case letter

		/// <summary>
		/// Sequential layout keeps the fields in declared order for unmanaged code. Each string is
		/// marshalled as a pointer to a UTF-16 string, and each Int32 as a fixed 4-byte value.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct bitmap_font_struct
		{
			[MarshalAs(UnmanagedType.LPWStr)]
			public string fontsetname;
			public Int32 seqnum;
			public Int32 rotationflag;

			[MarshalAs(UnmanagedType.LPWStr)]
			public string bitmaprasterdata;
			public Int32 flags;
		};

#pragma warning restore SA1307 // Accessible fields must begin with upper-case letter
    }
}
