using System;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core;
using Meldanix.Core.Compatibility;

namespace Meldanix.Services
{
	/// <summary>
	/// The web client's "ViewKeywordsDlg" requests: what its view keywords page shows of a
	/// document beside the keyword panel, and the keywords and date that its reindex page saves.
	/// </summary>
	[ServiceClass(typeof(ClientServiceProvider), "ViewKeywordsDlg")]
	public class ClientViewKeywordsDlgService : ServiceClassBase
	{
		/// <summary>
		/// The document's name, date and type, whether the session may view and modify its
		/// keywords, and whether its multi-instance keyword groups start expanded. A document
		/// whose keywords the session may not view gives only allowView false.
		/// </summary>
		[ServiceMethod("InitializeKeywordPanel")]
		[ServiceParameter("docID", true, ServiceParameterDirection.In)]
		[ServiceParameter("allowView", true, ServiceParameterDirection.Output)]
		[ServiceParameter("allowModify", false, ServiceParameterDirection.Output)]
		[ServiceParameter("documentName", false, ServiceParameterDirection.Output)]
		[ServiceParameter("documentDate", false, ServiceParameterDirection.Output)]
		[ServiceParameter("documentTypeID", false, ServiceParameterDirection.Output)]
		[ServiceParameter("documentTypeName", false, ServiceParameterDirection.Output)]
		[ServiceParameter("autoExpandMIKG", false, ServiceParameterDirection.Output)]
		private void InitializeKeywordPanel()
		{
			Document document = GetDocument("docID");
			DocumentType type = document.DocumentType;
			bool allowView = Session.PrivilegeProvider.HasPrivilegeForDocumentType(type.ID, Meldanix.DocumentPrivilege.ViewKeywords);
			SoaResponse.AddParameter("allowView", allowView);
			if (allowView)
			{
				SoaResponse.AddParameter("allowModify", Session.PrivilegeProvider.HasPrivilegeForDocumentType(type.ID, Meldanix.DocumentPrivilege.ModifyKeywords));
				SoaResponse.AddParameter("documentName", document.NameLocalized);
				SoaResponse.AddParameter("documentDate", document.DocumentDate.ToShortDateString());
				SoaResponse.AddParameter("documentTypeID", type.ID);
				SoaResponse.AddParameter("documentTypeName", type.NameLocalized);
				SoaResponse.AddParameter("autoExpandMIKG", type.AutoExpandMIKG);
			}
		}

		/// <summary>
		/// Replaces the document's keywords with those of the panel's keyword XML and, where the
		/// date given (in the user's format) differs, its document date. The session needs the
		/// right to modify the document type's keywords. The uuid of the database review module's
		/// keyword record is accepted and changes nothing.
		/// </summary>
		[ServiceMethod("SaveKeywords")]
		[ServiceParameter("documentId", true, ServiceParameterDirection.In)]
		[ServiceParameter("documentDate", false, ServiceParameterDirection.In)]
		[ServiceParameter("keywordXml", true, ServiceParameterDirection.In)]
		[ServiceParameter("uuid", false, ServiceParameterDirection.In)]
		private void SaveKeywords()
		{
			Document document = GetDocument("documentId");
			DocumentType type = document.DocumentType;
			if (!Session.PrivilegeProvider.HasPrivilegeForDocumentType(type.ID, Meldanix.DocumentPrivilege.ModifyKeywords))
			{
				throw new UnauthorizedAccessException("The user may not modify the keywords of document " + document.ID);
			}
			KeywordRecordList records = KeywordUtility.GetDocumentKeywordRecordListFromXml(Session, GetRequestProperty("keywordXml", string.Empty), type.ID);
			document.ApplyKeywordRecords(records);
			var properties = new DocumentStorageProperties();
			StorageHandler.StoreKeywordsOnDocument(Session, document, properties);
			string date = GetRequestProperty("documentDate", string.Empty);
			if (date.Length > 0 && DateTime.Parse(date).Date != document.DocumentDate.Date)
			{
				document.DocumentDate = DateTime.Parse(date);
				properties.DocumentProperties.StorageType = StorageType.Modify;
				StorageHandler.StoreDocument(Session, document, properties);
			}
		}

		private Document GetDocument(string parameter)
		{
			Document document = Document.FromID(Session, GetRequestProperty(parameter, 0L));
			if (document == null)
			{
				throw new InvalidOperationException("Document not found: " + GetRequestProperty(parameter, 0L));
			}
			return document;
		}
	}
}
