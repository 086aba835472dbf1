using System;
using System.Collections.Generic;
using System.IO;
using Meldanix.Canvas.Foundation.Services.ThumbnailViewer;
using Meldanix.Core;
using Meldanix.Core.Audit;
using Meldanix.Logging;
using Meldanix.Types;

namespace Meldanix.Services
{
	/// <summary>
	/// The web client's "DocumentSelect" requests: the names, latest revisions and first-page
	/// images of the documents of a hit list, as its thumbnail views show them.
	/// </summary>
	[ServiceClass(typeof(ClientServiceProvider), "DocumentSelect")]
	public class ClientDocumentSelectService : ServiceClassBase
	{
		/// <summary>
		/// The id, name and latest revision of each document of the comma separated documentIDs
		/// that the session may retrieve; the others are left out.
		/// </summary>
		[ServiceMethod("GetDocumentsInfo")]
		[ServiceParameter("documentIDs", true, ServiceParameterDirection.In)]
		[ServiceParameter("documentInfo", true, ServiceParameterDirection.Output)]
		private void GetDocumentsInfo()
		{
			var infos = new ElementList("documentInfo");
			foreach (Document document in GetDocuments())
			{
				var info = new Element("document");
				info["id"] = document.ID;
				info["name"] = document.NameLocalized;
				info["revision"] = document.LatestRevisionID;
				infos.Add(info);
			}
			SoaResponse.AddParameter("documentInfo", infos);
		}

		/// <summary>
		/// Writes to the transaction log that the thumbnails of the documents were printed.
		/// </summary>
		[ServiceMethod("LogThumbnailPrint")]
		[ServiceParameter("documentIDs", true, ServiceParameterDirection.In)]
		private void LogThumbnailPrint()
		{
			foreach (Document document in GetDocuments())
			{
				var log = AuditEntry.NewEntry<LogTransactionItem.DocModThumbnailPrinted>(Session);
				log.Document = document;
				log.Save();
			}
		}

		/// <summary>
		/// Whether the session may print every document given (printPrivilege), and for each, its
		/// id and latest revision with, when renderImages is set, its first page as base64 PNG
		/// images within the thumbnail (and preview) bounds. A document whose first page cannot
		/// become an image is left out of images.
		/// </summary>
		[ServiceMethod("GetDocumentImages")]
		[ServiceParameter("documentIDs", true, ServiceParameterDirection.In)]
		[ServiceParameter("renderImages", true, ServiceParameterDirection.In)]
		[ServiceParameter("thumbnailMaxWidth", false, ServiceParameterDirection.In)]
		[ServiceParameter("thumbnailMaxHeight", false, ServiceParameterDirection.In)]
		[ServiceParameter("previewMaxWidth", false, ServiceParameterDirection.In)]
		[ServiceParameter("previewMaxHeight", false, ServiceParameterDirection.In)]
		[ServiceParameter("printPrivilege", true, ServiceParameterDirection.Output)]
		[ServiceParameter("images", true, ServiceParameterDirection.Output)]
		private void GetDocumentImages()
		{
			bool render = GetRequestProperty("renderImages", false);
			bool preview = GetRequestProperty("previewMaxWidth", (long?)null).HasValue;
			bool printPrivilege = true;
			var images = new ElementList("images");
			foreach (Document document in GetDocuments())
			{
				printPrivilege &= document.DocumentType.GetDocumentTypePrivilege(Session, DocumentPrivilege.Print);
				var image = new Element("image");
				image["id"] = document.ID;
				image["revision"] = document.LatestRevisionID;
				try
				{
					if (render)
					{
						image["thumbnail"] = Convert.ToBase64String(GetFirstPage(document.ID,
							GetRequestProperty("thumbnailMaxWidth", 0L), GetRequestProperty("thumbnailMaxHeight", 0L)));
						if (preview)
						{
							image["preview"] = Convert.ToBase64String(GetFirstPage(document.ID,
								GetRequestProperty("previewMaxWidth", 0L), GetRequestProperty("previewMaxHeight", 0L)));
						}
					}
					images.Add(image);
				}
				catch (Exception ex)
				{
					ErrorViewerWriter.Write(ex);
				}
			}
			SoaResponse.AddParameter("printPrivilege", printPrivilege);
			SoaResponse.AddParameter("images", images);
		}

		/// <summary>
		/// A document's first page as a PNG within the bounds (imageStream, with its revisionID),
		/// or, when it cannot become an image, hasRenderableImage false and the file type of its
		/// default rendition as renditionID.
		/// </summary>
		[ServiceMethod("GetDocumentImage")]
		[ServiceParameter("documentID", true, ServiceParameterDirection.In)]
		[ServiceParameter("maxWidth", true, ServiceParameterDirection.In)]
		[ServiceParameter("maxHeight", true, ServiceParameterDirection.In)]
		[ServiceParameter("useFileStream", false, ServiceParameterDirection.In)]
		[ServiceParameter("thumbnailSize", false, ServiceParameterDirection.In)]
		[ServiceParameter("hasRenderableImage", true, ServiceParameterDirection.Output)]
		[ServiceParameter("imageStream", false, ServiceParameterDirection.Output)]
		[ServiceParameter("revisionID", false, ServiceParameterDirection.Output)]
		[ServiceParameter("renditionID", false, ServiceParameterDirection.Output)]
		private void GetDocumentImage()
		{
			Document document = DocumentUtils.GetDocument(Session, GetRequestProperty("documentID", 0L));
			if (document == null)
			{
				throw new InvalidOperationException("Document not found: " + GetRequestProperty("documentID", 0L));
			}
			byte[] bytes = null;
			try
			{
				bytes = GetFirstPage(document.ID, GetRequestProperty("maxWidth", 0L), GetRequestProperty("maxHeight", 0L));
			}
			catch (Exception ex)
			{
				ErrorViewerWriter.Write(ex);
			}
			SoaResponse.AddParameter("hasRenderableImage", bytes != null);
			SoaResponse.AddParameter("revisionID", document.LatestRevisionID);
			if (bytes != null)
			{
				var file = new StreamedFile(new MemoryStream(bytes), bytes.Length);
				StreamService.AddStreamedFileToPool(file);
				SoaResponse.AddParameter("imageStream", file);
			}
			else
			{
				SoaResponse.AddParameter("renditionID", document.LatestRevision.DefaultRendition.FileTypeID);
			}
		}

		/// <summary>
		/// The documents of the comma separated documentIDs that the session may retrieve.
		/// </summary>
		private List<Document> GetDocuments()
		{
			var documents = new List<Document>();
			foreach (string id in GetRequestProperty("documentIDs", string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				Document document = Document.FromID(Session, Convert.ToInt64(id));
				if (document != null)
				{
					documents.Add(document);
				}
			}
			return documents;
		}

		/// <summary>
		/// The latest revision's first page as PNG bytes, rendered by the thumbnail viewer.
		/// </summary>
		private byte[] GetFirstPage(long documentId, long maxWidth, long maxHeight)
		{
			string fileId = new ThumbnailViewerModule(Session).GetFirstPageImage(documentId, -1, maxWidth, maxHeight).ImageDetailsModel.FileId;
			using (Stream stream = StreamService.GetStreamFromPool(fileId, StreamService.StreamingMode.Read))
			using (var copy = new MemoryStream())
			{
				stream.CopyTo(copy);
				StreamService.RemoveStreamedFileFromPool(fileId);
				return copy.ToArray();
			}
		}
	}
}
