using System;
using System.Globalization;
using Meldanix.Core;
using Meldanix.Core.License;
using Meldanix.Types;

namespace Meldanix.Services
{
	/// <summary>
	/// The web client's "DocumentImport" requests of its upload controls.
	/// </summary>
	[ServiceClass(typeof(ClientServiceProvider), "DocumentImport")]
	public class ClientDocumentImportService : ServiceClassBase
	{
		/// <summary>
		/// The file types that the session's user may import (ID, Name, Extension, DisplayType).
		/// </summary>
		[ServiceMethod("GetFileTypes")]
		[ServiceParameter("fileTypeElementList", true, ServiceParameterDirection.Output)]
		private void GetFileTypes()
		{
			var fileTypes = new ElementList("FileType");
			foreach (FileType fileType in FileType.GetFileTypesForImport(Session))
			{
				var element = new Element("FileType");
				element["ID"] = fileType.ID;
				element["Name"] = fileType.NameLocalized;
				element["Extension"] = fileType.Extension;
				element["DisplayType"] = Convert.ToInt64(fileType.DisplayType);
				fileTypes.Add(element);
			}
			SoaResponse.AddParameter("fileTypeElementList", fileTypes);
		}

		/// <summary>
		/// Whether the session's data source holds the EDM licence.
		/// </summary>
		[ServiceMethod("IsEDMPresent")]
		[ServiceParameter("IsEDMPresent", true, ServiceParameterDirection.Output)]
		private void IsEDMPresent()
		{
			SoaResponse.AddParameter("IsEDMPresent", LicenseManager.GetLicenseManager(Session.DataSourceName).IsProductLicensed(ServerProductCode.EDM));
		}

		/// <summary>
		/// The source document of the create new document page: its name, type, the given (or
		/// latest) revision and rendition (file type) with their page count, and what the session
		/// may do with it. The core has no option for forcing workflow on import or for deleting
		/// the source pages by default, so both are false.
		/// </summary>
		[ServiceMethod("InitializeCreateNewDocumentDialog")]
		[ServiceParameter("sourceDocumentID", true, ServiceParameterDirection.In)]
		[ServiceParameter("sourceRevisionID", false, ServiceParameterDirection.In)]
		[ServiceParameter("sourceRenditionID", false, ServiceParameterDirection.In)]
		private void InitializeCreateNewDocumentDialog()
		{
			Document document = ClientContextMenuActionsService.FindDocument(Session, GetRequestProperty("sourceDocumentID", 0L));
			DocumentType type = document.DocumentType;
			long revisionId = GetRequestProperty("sourceRevisionID", 0L);
			Revision revision = revisionId > 0 ? document.Revisions[revisionId] : null;
			if (revision == null)
			{
				revision = document.LatestRevision;
			}
			Rendition rendition = revision.Renditions[GetRequestProperty("sourceRenditionID", 0L)] ?? revision.DefaultRendition;
			bool hasComments = type.Options.Revisable && !type.Options.DisableComments;
			SoaResponse.AddParameter("isWorkflowLicensed", LicenseManager.GetLicenseManager(Session.DataSourceName).IsProductLicensePresent(ServerProductCode.Workflow));
			SoaResponse.AddParameter("forceWorkflowOnImport", false);
			SoaResponse.AddParameter("userCanDeleteSourceDocumentPages", type.GetDocumentTypePrivilege(Session, DocumentPrivilege.DeletePages));
			SoaResponse.AddParameter("allowDeleteByDefault", false);
			SoaResponse.AddParameter("userCanCreateRevisions", type.GetDocumentTypePrivilege(Session, DocumentPrivilege.CreateRevision));
			SoaResponse.AddParameter("sourceDocumentTypeHasComments", hasComments);
			SoaResponse.AddParameter("sourceDocumentTypeForceComment", hasComments && type.Options.ForceComment);
			SoaResponse.AddParameter("sourceRevisionID", revision.ID);
			SoaResponse.AddParameter("sourceRenditionID", rendition.FileTypeID);
			SoaResponse.AddParameter("sourceLocalizedName", document.NameLocalized);
			SoaResponse.AddParameter("sourceDocumentTypeName", type.NameLocalized);
			SoaResponse.AddParameter("sourceDocumentTypeID", type.ID);
			SoaResponse.AddParameter("sourceDocumentTypeRevisable", type.Options.Revisable);
			SoaResponse.AddParameter("sourcePages", rendition.GetPageCount(Session));
			SoaResponse.AddParameter("sourceDocumentDate", document.DocumentDate.ToString("d", CultureInfo.CurrentCulture));
			SoaResponse.AddParameter("sourceIsReadOnly", type.Options.ReadOnly);
			SoaResponse.AddParameter("userCanViewDocumentKeywords", type.GetDocumentTypePrivilege(Session, DocumentPrivilege.ViewKeywords));
			SoaResponse.AddParameter("autoExpandMIKG", type.AutoExpandMIKG);
		}

		/// <summary>
		/// The file types of the document's latest revision (fileTypeIDList), whether it is locked
		/// or checked out, whether its type allows appending pages and whether the session may
		/// create revisions of it. The document type and workflow interface key change nothing.
		/// </summary>
		[ServiceMethod("GetDocRevRenInfo")]
		[ServiceParameter("documentID", true, ServiceParameterDirection.In)]
		[ServiceParameter("documentTypeID", false, ServiceParameterDirection.In)]
		[ServiceParameter("wfUserInterfaceKey", false, ServiceParameterDirection.In)]
		[ServiceParameter("fileTypeIDList", true, ServiceParameterDirection.Output)]
		[ServiceParameter("isLocked", true, ServiceParameterDirection.Output)]
		[ServiceParameter("allowAppendingPages", true, ServiceParameterDirection.Output)]
		[ServiceParameter("hasCreateRevisionsPrivilege", true, ServiceParameterDirection.Output)]
		private void GetDocRevRenInfo()
		{
			Document document = ClientContextMenuActionsService.FindDocument(Session, GetRequestProperty("documentID", 0L));
			var fileTypes = new ElementList("fileTypeIDList");
			foreach (Rendition rendition in document.LatestRevision.Renditions)
			{
				var element = new Element("FileType");
				element["ID"] = rendition.FileTypeID;
				fileTypes.Add(element);
			}
			SoaResponse.AddParameter("fileTypeIDList", fileTypes);
			SoaResponse.AddParameter("isLocked", CheckOutItemPersistent.IsDocumentCheckedOut(Session, document.ID)
				|| document.IsLocked(LockTypes.InsertPages | LockTypes.MoveAnnotations | LockTypes.MovePages
					| LockTypes.BurnAnnotations | LockTypes.BurnRedactions | LockTypes.DeletePages));
			SoaResponse.AddParameter("allowAppendingPages", document.DocumentType.Options.AllowAppendingPages);
			SoaResponse.AddParameter("hasCreateRevisionsPrivilege", document.DocumentType.GetDocumentTypePrivilege(Session, DocumentPrivilege.CreateRevision));
		}
	}
}
