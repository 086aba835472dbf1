using System;
using Meldanix.Core;
using Meldanix.Types;

namespace Meldanix.Services
{
	/// <summary>
	/// The web client's "KeywordPanel" requests for the document type options that decide how
	/// the keyword panel shows its multi-instance keyword groups.
	/// </summary>
	[ServiceClass(typeof(ClientServiceProvider), "KeywordPanel")]
	public class ClientKeywordPanelService : ServiceClassBase
	{
		/// <summary>
		/// Whether the document type requires all required keywords of each multi-instance
		/// keyword group. The panel also sends its workflow context, which does not change it.
		/// </summary>
		[ServiceMethod("GetCheckAllRequiredKeywordsInMIKGOption")]
		[ServiceParameter("docTypeId", true, ServiceParameterDirection.In)]
		[ServiceParameter("wfUserInterfaceKey", false, ServiceParameterDirection.In)]
		[ServiceParameter("documentId", false, ServiceParameterDirection.In)]
		[ServiceParameter("checkAllRequiredKeywordsInMIKG", true, ServiceParameterDirection.Output)]
		private void GetCheckAllRequiredKeywordsInMIKGOption()
		{
			DocumentType type = FindDocumentType(GetRequestProperty("docTypeId", 0L));
			SoaResponse.AddParameter("checkAllRequiredKeywordsInMIKG", type.Options.RequireAllMultiInstanceKeywordGroupKeywords);
		}

		/// <summary>
		/// Whether the multi-instance keyword groups start expanded: so when one of the document
		/// types given (elements with an ID) expands them.
		/// </summary>
		[ServiceMethod("GetAutoExpandMIKGOption")]
		[ServiceParameter("docTypes", true, ServiceParameterDirection.In)]
		[ServiceParameter("wfUserInterfaceKey", false, ServiceParameterDirection.In)]
		[ServiceParameter("documentId", false, ServiceParameterDirection.In)]
		[ServiceParameter("autoExpandMIKG", true, ServiceParameterDirection.Output)]
		private void GetAutoExpandMIKGOption()
		{
			bool autoExpand = false;
			foreach (Element docType in GetRequestProperty("docTypes", new ElementList()))
			{
				autoExpand |= FindDocumentType(Convert.ToInt64(docType["ID"])).AutoExpandMIKG;
			}
			SoaResponse.AddParameter("autoExpandMIKG", autoExpand);
		}

		/// <summary>
		/// A document type that the session can see; another ID is refused.
		/// </summary>
		private DocumentType FindDocumentType(long id)
		{
			DocumentType type = DocumentType.FromID(Session, id);
			if (type == null)
			{
				throw new ArgumentException("Unknown document type: " + id);
			}
			return type;
		}
	}
}
