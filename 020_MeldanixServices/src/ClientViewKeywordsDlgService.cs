using System;
using Meldanix.Core;

namespace Meldanix.Services
{
	/// <summary>
	/// The web client's "ViewKeywordsDlg" requests: what its view keywords page shows of a
	/// document beside the keyword panel.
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
			Document document = Document.FromID(Session, GetRequestProperty("docID", 0L));
			if (document == null)
			{
				throw new InvalidOperationException("Document not found: " + GetRequestProperty("docID", 0L));
			}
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
	}
}
