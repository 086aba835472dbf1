/*
 * Converts a document's default rendition of its latest revision to PDF or TIFF and stores the
 * result either as a new document or as a rendition of the source. Process rejects missing inputs
 * and empty sources, then the enum overload of createDocument sets colour, DPI and page ranges,
 * fetches converted page data and hands it to the other overload, which stores it. The page data
 * list is disposed in a finally block after storing completes or fails. Rendition reads and stores
 * run inside privilege overrides.
 */
using cd = Meldanix.Common.Core;
using Hyline = Meldanix;
using cdata = Meldanix.Common.Core.Data;
using System.Collections.Generic;
using Meldanix.Common.Core;

namespace Meldanix.Core
{
    /// <summary>
    /// Core pdf tiff rendition generator
    /// </summary>
	public class PdfTiffRenditionGenerator
	{
		#region Member Variables

		/// <summary>
		/// The session that this generator was created for
		/// </summary>
		private Session _session = null;

        /// <summary>
        /// The document being processed
        /// </summary>
        private Document _doc = null;

		/// <summary>
		/// The properties of the generator
		/// </summary>
		private PdfTiffRenditionGeneratorProperties _props = null;

		#endregion Member Variables

		#region Constructor

        /// <summary>
        /// Creates an instance of the rendition generator
        /// </summary>
        /// <param name="session"></param>
        /// <param name="document"></param>
        /// <param name="props"></param>
		public PdfTiffRenditionGenerator(Session session, Document document, 
												PdfTiffRenditionGeneratorProperties props)
		{
			// Nothing is validated here; Process returns null when any of these is null.
			_session = session;
            _doc = document;
			_props = props;
		}

		#endregion Constructor

        #region Public methods

        /// <summary>
        /// Processes the document
        /// </summary>
        /// <returns></returns>
        public Document Process()
		{
			Document rendition = null;

            if (_session == null || _doc == null || _props == null)
			{
				return rendition;
			}

            using (_session.Security.OverrideDocumentTypePrivilegeChecks(
                new List<DocumentPrivilege>
                {
                    DocumentPrivilege.DownloadDocument,
                    DocumentPrivilege.EditDocumentStorage
                }))
            {
				// Returns null when storing as new without a document type, or when the source has
				// no pages; reading the pages needs the privilege override.
				if ((_props.StoredAsNew && _props.DocumentType == null) ||
					(_doc.DefaultRenditionOfLatestRevision.Pages.Count == 0))
				{
					return rendition;
				}
			}
			
			return createDocument(_props.TargetFileType);
		}
		#endregion

        #region Private methods

        /// <summary>
        /// Creates the Document object of the rendition provider
        /// </summary>
        /// <returns></returns>
        private Document createDocument(PdfTiffRenditionGeneratorProperties.TargetFileTypeEnum fileType)
		{
			GetDocumentProperties props = new GetDocumentProperties();

            // With KeepColor false every image is forced to black and white.
            if (_props.KeepColor)
            {
                props.RenderingStrategy = ImageRenderingStrategy.None;
            }
            else
            {
                // Handle all our documents being blackwhite
                props.RenderingStrategy = ImageRenderingStrategy.ForceBlackAndWhite;
            }

            // DPI is applied only when positive; the properties default it to 300.
            if (_props.DPI > 0)
            {
                props.DotsPerInch = _props.DPI;
            }

			Rendition defaultRendition;
            using (_session.Security.OverrideDocumentTypePrivilegeChecks(
                new List<DocumentPrivilege>
                {
                    DocumentPrivilege.DownloadDocument,
                    DocumentPrivilege.EditDocumentStorage
                }))
            {
				defaultRendition = _doc.DefaultRenditionOfLatestRevision;
			}

            // These display types convert all pages; any other type uses a zero-based range from
            // its rendering page count, so 5 pages gives 0 to 4.
            if (defaultRendition.DisplayType == Meldanix.DisplayType.ExcelWorksheet ||
                defaultRendition.DisplayType == Meldanix.DisplayType.Image ||
                defaultRendition.DisplayType == Meldanix.DisplayType.Redlineable ||
                defaultRendition.DisplayType == Meldanix.DisplayType.SpreadsheetTable ||
                defaultRendition.DisplayType == Meldanix.DisplayType.SpreadsheetTableWithSchema)
            {
                props.PageRanges = PageRangeSet.AllPages();
            }
            else
            {
                DocumentProperties docProps = DocumentProperties.GetDocumentProperties(_session, defaultRendition,
                    DocumentProperties.QueryFlags.Rendering,
                    new DocumentProperties.QueryParameters()
                    {
                        GetPageCountForText = true,
                        GetPageCountForOLE = true
                    });
                props.PageRanges = PageRangeSet.FromPageRange(0, docProps.RenderingInfo.PageCount - 1);
            }

			PageDataList pageDataList = null;
			try
			{
				DocumentDataProvider ddp = new DocumentDataProvider(_session);
                // Enum value 0 (RG_PDF) selects PDF content and the PDF file type; any other value
                // selects TIFF.
                ContentType ct = (int)fileType == 0 ? ContentType.PDF : ContentType.TIFF;
                // Get FileType Via Static Data Structure
                FileType targetFileType =
					FileType.GetFileTypesForSystem(_session.DataSourceName).Find(((int)fileType == 0) ? (long)FileTypes.PDF : (long)FileTypes.TIFF);
				// PDF always converts the whole document at once and uses the HTML CSS media
				// option.
				if (ct == ContentType.PDF)
				{
                    props.HtmlCssMediaOption = _props.HTMLCSSMediaOptions;
					pageDataList = new PageDataList(ddp.GetDocument(defaultRendition, ct, props));
				}
				// Else the rendition is a TIFF
				else if (!ddp.IndividualPageConversionSupported(defaultRendition, ct))
				{
					// TIFFs don't support the by page conversion,
					// only return the document, not the pages, since the generator
					// expects a document and not a page.
					pageDataList = new PageDataList(ddp.GetDocument(defaultRendition, ct, props));
				}
				else
				{
					GetPageProperties pageProps = new GetPageProperties();
					// Pages are forced onto backing file streams that the list does not take
					// ownership of.
					pageProps.GeneralProperties.TakeOwnershipOfBackingFileStream = false;
					pageProps.GeneralProperties.ForceToBackingFileStream = true;
					pageProps.GeneralProperties.ContentType = ct;
					pageProps.ImageProperties.DotsPerInch = _props.DPI;					
					pageProps.ImageProperties.RenderingStrategy = props.RenderingStrategy;

					pageDataList = ddp.GetPages(defaultRendition, props.PageRanges, pageProps);
				}
				// Storing happens inside the try, so the page data is disposed only after the
				// store has finished.
				return createDocument(pageDataList, targetFileType);
			}
			finally
			{
				if (pageDataList != null)
				{
					pageDataList.Dispose();
					pageDataList = null;
				}
			}
		}

        /// <summary>
        /// Creates the Document object of the rendition provider
        /// </summary>
        /// <param name="pageDataList"></param>
        /// <param name="fileType"></param>
        /// <returns></returns>
        private Document createDocument(PageDataList pageDataList, FileType fileType)
		{
			Meldanix.Common.Guard.VerifyArgumentNotNull(pageDataList, "pageDataList");
			Meldanix.Common.Guard.VerifyArgumentNotNull(fileType, "fileType");

			StorageProvider provider = new StorageProvider(_session);

            DocumentStorageProperties props = new DocumentStorageProperties();
            props.DocumentProperties.CommitDocument = true;
            props.SystemProperties.FileType = fileType;

			// New documents take the configured type and storage options; keywords and notes are
			// copied only when their inherit flags are set.
			if (_props.StoredAsNew)
			{
                props.DocumentProperties.DocumentType = _props.DocumentType;

				if (_props.InheritKeys)
				{
					props.KeywordProperties.KeywordRecords = _props.KeywordRecords;
				}

				if (_props.InheritNotes)
				{
					props.DocumentProperties.CopyNotes = true;
				}

                props.StorageOptions = _props.StorageOptions;

                using (_session.Security.OverrideDocumentTypePrivilegeChecks(
                    new List<DocumentPrivilege>
                    {
                        DocumentPrivilege.DownloadDocument,
                        DocumentPrivilege.EditDocumentStorage,
                        DocumentPrivilege.ViewDocument
                    }))
                {
                    // The source rendition is read and the new document stored under overrides
                    // that include ViewDocument.
                    props.DocumentProperties.Rendition = _doc.DefaultRenditionOfLatestRevision;
                    return provider.StoreNewDocument(pageDataList, props);
                }
			}
			else
			{
                // Otherwise the converted pages are stored as a rendition of the source document.
                props.DocumentProperties.Document = _doc;

                using (_session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ViewDocument))
                {
                    provider.StoreRendition(pageDataList, props);
                }

                using (_session.Security.OverrideDocumentQuerySecurityChecks())
				{
                    // Returns a freshly loaded instance of the source document, fetched by ID
                    // under a query security override, rather than _doc itself.
                    return Document.FromID(_session, _doc.ID);
                }
			}
		}
		#endregion Private methods
	}
}
