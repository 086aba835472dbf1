using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Logging;

namespace Meldanix.Disconnected.Core.Storage
{
	/// <summary>
	/// Handles storing new documents. 
	/// </summary>
	internal abstract class DocumentStorageHandler
	{
		/// <summary>
		/// Implementation of this method is expected to convert the given IO documents to document pages 
		/// and return a list of DocumentPage objects.  This method is only called for new documents 
		/// so all of the documents will have the same revision id.
		/// </summary>
		/// <param name="pageDataList">The IO documents to convert to document pages.</param>
		/// <param name="docType">The document type of the pages.</param>
		/// <param name="fileType">The rendition type of the pages.</param>
		/// <returns>The list of document pages.</returns>
		protected internal abstract IEnumerable<DocumentPageDataObject> GetPages(Meldanix.Core.PageDataList pageDataList,
			DocumentType docType, FileTypeDataObject fileType, DocumentStorageProperties props);

		/// <summary>
		/// Stores a new document. 
		/// </summary>
		internal Document StoreNewDocument(Meldanix.Core.PageDataList pageDataList, DocumentStorageProperties properties)
		{
			// This must run first. It fixes extensions, sets KeywordRecords and stores the page
			// files that the archiver steps below use.
			IEnumerable<DocumentPageDataObject> docPages = InitializePropertiesAndDocumentPages(pageDataList,
				properties);

			DocumentArchiver docArchiver = new DocumentArchiver();
			Document document = docArchiver.CreateDocument(properties.DocumentType, properties.FileType);

			// Keywords are applied only when the handler produced them, since GetKeywords may
			// return null.
			if (properties.KeywordRecords != null)
			{
				document.ApplyKeywordRecords(properties.KeywordRecords);
			}

			// Only PreventUpdateEventCreation is passed on. RefreshKeywords keeps its default of
			// true.
			DocumentArchiverProperties docArchiverProps = new DocumentArchiverProperties
			{
				PreventUpdateEventCreation = properties.PreventUpdateEventCreation
			};

			docArchiver.StoreNewDocument(document, docPages, docArchiverProps);
			return document;
		}

		/// <summary>
		/// Overwrites an existing document. 
		/// Stores additional objects like pages and keywords.
		/// </summary>
		public Document StoreDocumentOverwrite(Meldanix.Core.PageDataList pageDataList, DocumentStorageProperties properties)
		{
			IEnumerable<DocumentPageDataObject> docPages = InitializePropertiesAndDocumentPages(pageDataList,
				properties);
			DocumentPageDataObject deletedPage = null;
			bool isOfficeDoc = false;
			// Only the listed display types get the delete-then-update treatment.
			switch (properties.FileType.DisplayType)
			{
				case DisplayType.OleServer:
				case DisplayType.OleActivePage:
				case DisplayType.HTML:
				case DisplayType.ElectronicForm:
				case DisplayType.VirtualElectronicForm:
				case DisplayType.XML:
				case DisplayType.HTMLUnicode:
				case DisplayType.SpicerDocument:
				case DisplayType.XDP:
				case DisplayType.EngineeringDrawing:
				case DisplayType.UnityForm_html:
				// These display types need to be deleted and then updated rather than just updated
				// because different storage configurations have to be used between the local file cache
				// and the database cache.
					isOfficeDoc = true;
					// The first page is cloned before its pages are replaced, so its FileID is
					// still known for deletion afterwards. First() throws if the document has no
					// pages.
					deletedPage = properties.Document.Pages.First().Clone() as DocumentPageDataObject;
					break;
			}

			UpdateDocument(properties.Document, docPages, properties.KeywordRecords, isOfficeDoc);
			// Existing pages are replaced by the new ones, not kept.
			DocumentArchiverProperties props = new DocumentArchiverProperties { ShouldDeleteExistingPages = true};
			DocumentArchiver docArchiver = new DocumentArchiver();
			docArchiver.UpdateExistingDocument(properties.Document, docPages, props);

			// Only the first old page's file is deleted, and only for the display types listed
			// above.
			if (deletedPage != null)
			{
				// Remove the extra page from our database so that it does not stay around forever
				StorageProvider.Delete(OnBaseDataContext.Current.CurrentUser, deletedPage.FileID);
			}

			return properties.Document;
		}

		/// <summary>
		/// Appends a new page to the end of an existing document. 
		/// </summary>
		internal Document StoreDocumentAppend(Meldanix.Core.PageDataList pageDataList, DocumentStorageProperties properties)
		{
			// This is set before the pages are built, so GetPages numbers the new pages after the
			// existing ones. It changes the caller's properties object.
			properties.CopyPagesFromDocument = true;

			IEnumerable<DocumentPageDataObject> docPages = InitializePropertiesAndDocumentPages(pageDataList,
				properties);
			DocumentArchiver docArchiver = new DocumentArchiver();
			// Existing pages are kept, and the new pages are added after them.
			DocumentArchiverProperties props = new DocumentArchiverProperties { ShouldDeleteExistingPages = false };

			docArchiver.UpdateExistingDocument(properties.Document, docPages, props);

			return properties.Document;
		}

		/// <summary>
		/// Does the initial setup that is done any time we modify a document. 
		/// Files are stored and new document pages are created.
		/// </summary>
		private IEnumerable<DocumentPageDataObject> InitializePropertiesAndDocumentPages(Meldanix.Core.PageDataList pageDataList, DocumentStorageProperties properties)
		{

			// Set the file extensions one final time for all page data, 
			// some formats have a default format (for example TIF/UNKNOWN) but have a known 
			// extension)
			foreach (Meldanix.Core.PageData page in pageDataList)
			{
				// Each page's extension is overwritten in place, so the page data carries the
				// final extension from here on.
				page.GeneralProperties.Extension = DocumentStorageHandler.GetExtensionFromPageData(page, properties.FileType);
			}

			// Create keyword records for the list of pageData based on the new document type being assigned. 
			properties.KeywordRecords = this.GetKeywords(
				properties.DocumentType, 
				pageDataList,
				properties.FileType,
				properties);

			// We should always get one record for each page. Specialty handlers can deviate from this 
			return GetPages(pageDataList, properties.DocumentType, properties.FileType, properties);
		}

		/// <summary>
		/// Gets some keywords for the page data list upon creation of the document.  
		/// Specialty handlers can add some in here if they want to.
		/// </summary>
		protected internal virtual KeywordRecordList GetKeywords(DocumentType documentType, Meldanix.Core.PageDataList pageDataList, FileTypeDataObject fileType, DocumentStorageProperties properties)
		{
			return properties.KeywordRecords;
		}

		/// <summary>
		/// Gets the extension based on the pageData and the fileType.
		/// </summary>
		private static string GetExtensionFromPageData(Meldanix.Core.PageData pageData, FileTypeDataObject fileType)
		{
			// Order of precedence: the page data extension first, then a concrete file type
			// extension, then the backing file's extension, otherwise empty. For example, with no
			// page extension, a file type extension of "*", and a backing file "scan.tif", the
			// backing file's extension is used.
			string backingFile = pageData.GeneralProperties.BackingFile;
			string pageDataExtension = pageData.GeneralProperties.Extension;
			string fileTypeExtension = fileType.Extension;
			string backingFileExtension = Meldanix.Common.Core.ExtensionString.underscores;
			if (!String.IsNullOrEmpty(backingFile))
			{
				backingFileExtension = Meldanix.Common.FilePathUtils.GetExtension(backingFile);
			}
			if (!String.IsNullOrEmpty(pageDataExtension))
			{
				return pageDataExtension;
			}
			// Wildcard patterns and the underscores placeholder are not treated as real
			// extensions.
			if (!String.IsNullOrEmpty(fileTypeExtension) && !fileTypeExtension.Contains("?") && !fileTypeExtension.Contains("*") && (string.Compare(fileTypeExtension, Meldanix.Common.Core.ExtensionString.underscores) != 0))
			{
				return fileTypeExtension;
			}
			if (!String.IsNullOrEmpty(backingFileExtension))
			{
				return backingFileExtension;
			}
			return String.Empty;
		}

		/// <summary>
		/// The base version does nothing and returns false. StoreDocumentOverwrite ignores the
		/// return value.
		/// </summary>
		protected internal virtual bool UpdateDocument(Document document, IEnumerable<DocumentPageDataObject> pages, KeywordRecordList records,
			bool updateExistingPage)
		{
			return false;
		}
	}

}
