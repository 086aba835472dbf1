using Meldanix.Core;
using Meldanix.Types;

namespace Meldanix.Services
{
	/// <summary>
	/// The web client's "Redactions" requests of its image viewer.
	/// </summary>
	[ServiceClass(typeof(ClientServiceProvider), "Redactions")]
	public class ClientRedactionsService : ServiceClassBase
	{
		/// <summary>
		/// Stores the viewer's redactions (page index, flavor, pixel bounds) as the core stores a
		/// redaction of the document's rendition, and answers the redacted document, its latest
		/// revision and file type, and whether its type removes the original. isOverlaid changes
		/// nothing.
		/// </summary>
		[ServiceMethod("SaveRedactions")]
		[ServiceParameter("documentID", true, ServiceParameterDirection.In)]
		[ServiceParameter("revisionID", true, ServiceParameterDirection.In)]
		[ServiceParameter("fileTypeID", true, ServiceParameterDirection.In)]
		[ServiceParameter("isOverlaid", false, ServiceParameterDirection.In)]
		[ServiceParameter("comment", false, ServiceParameterDirection.In)]
		[ServiceParameter("redactions", true, ServiceParameterDirection.In)]
		[ServiceParameter("newDocumentID", true, ServiceParameterDirection.Output)]
		[ServiceParameter("newRevisionID", true, ServiceParameterDirection.Output)]
		[ServiceParameter("newRenditionID", true, ServiceParameterDirection.Output)]
		[ServiceParameter("redactRemovesOriginal", true, ServiceParameterDirection.Output)]
		private void SaveRedactions()
		{
			DocumentStorageProperties properties = ClientMarkupsService.GetStorageProperties(Session, GetRequestProperty("documentID", 0L),
				GetRequestProperty("revisionID", 0L), GetRequestProperty("fileTypeID", 0L), GetRequestProperty("comment", string.Empty),
				(ElementList)SoaRequest.Parameters.AccessList("redactions"));
			Document redacted = new StorageProvider(Session).StoreRedaction(properties);
			SoaResponse.AddParameter("newDocumentID", redacted.ID);
			SoaResponse.AddParameter("newRevisionID", redacted.LatestRevisionID);
			SoaResponse.AddParameter("newRenditionID", redacted.LatestRevision.DefaultRendition.FileTypeID);
			SoaResponse.AddParameter("redactRemovesOriginal", properties.DocumentProperties.Document.DocumentType.Options.RedactRemovesOriginal);
		}
	}
}
