/*
 * Turns each incoming page into a stored file plus a matching page record. Pages are numbered from
 * zero, or from the existing page count when they are appended to a document.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core;
using Meldanix.Disconnected.Core.DataContexts;

namespace Meldanix.Disconnected.Core.Storage
{
	internal class DefaultStorageHandler : DocumentStorageHandler
	{
		protected internal override IEnumerable<DocumentPageDataObject> GetPages(PageDataList pageDataList, DocumentType docType, FileTypeDataObject fileType, DocumentStorageProperties props)
		{
			var documentPages = new List<DocumentPageDataObject>(pageDataList.Count);
			long pageNum = 0;

			// When appending, numbering continues after the existing pages: a document with three
			// pages gets new pages numbered 3, 4 and so on.
			if (props.CopyPagesFromDocument)
			{
				pageNum = props.Document.Pages.Count();
			}

			foreach (PageData pageData in pageDataList)
			{
				long fileId = StorageProvider.StoreFile(pageData.Stream);

				// Reset the pageData stream to the beginning after 
				// we have read it in its entirity
				pageData.Stream.Position = 0;

				// Extension was already resolved by InitializePropertiesAndDocumentPages, so both
				// extension fields get the same value.
				var documentPage = new DocumentPageDataObject
					{
						CommandLine = fileType.Commandline,
						ContentType = fileType.MimeType,
						Extension = pageData.GeneralProperties.Extension,
						FileExtension = pageData.GeneralProperties.Extension,
						FileID = fileId,
						Page = pageNum,
						RenditionID = fileType.LocalID
					};

				// Add the new DocumentPage to our list
				pageNum++;
				documentPages.Add(documentPage);
			}

			return documentPages;
		}
	}
}
