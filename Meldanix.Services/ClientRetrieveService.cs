using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.Compatibility;
using Meldanix.Core.ServiceHandlers.Enumerations;
using Meldanix.Core.Unity;
using Meldanix.Types;

namespace Meldanix.Services
{
	/// <summary>
	/// The web client's "Retrieve" requests: the document type groups and document types that
	/// the session's user may see, as its document type selectors list them.
	/// </summary>
	[ServiceClass(typeof(ClientServiceProvider), "Retrieve")]
	public class ClientRetrieveService : ServiceClassBase
	{
		/// <summary>
		/// The session's document type groups (ID, Name, GroupSearch, QueryWarningLevel).
		/// </summary>
		[ServiceMethod("GetDocumentTypeGroups")]
		[ServiceParameter("documentTypeGroups", true, ServiceParameterDirection.Output)]
		private void GetDocumentTypeGroups()
		{
			var groups = new ElementList("DocumentTypeGroup");
			foreach (DocumentTypeGroup group in DocumentTypeGroup.GetDocumentTypeGroups(Session))
			{
				groups.Add(UnitySerializer.CreateElement(Session, group));
			}
			SoaResponse.AddParameter("documentTypeGroups", groups);
		}

		/// <summary>
		/// The session's document types of a group; -1 lists those of every group, and 0 (no
		/// group) lists none.
		/// </summary>
		[ServiceMethod("GetDocumentTypes")]
		[ServiceParameter("documentTypeGroupId", true, ServiceParameterDirection.In)]
		[ServiceParameter("mode", true, ServiceParameterDirection.In)]
		[ServiceParameter("wfUserInterfaceKey", false, ServiceParameterDirection.In)]
		[ServiceParameter("documentTypes", true, ServiceParameterDirection.Output)]
		private void GetDocumentTypes()
		{
			long groupId = GetRequestProperty("documentTypeGroupId", 0L);
			var mode = (DocumentTypeListMode)GetRequestProperty("mode", 0L);
			var documentTypes = new ElementList("DocumentType");
			if (groupId != 0)
			{
				DocumentTypeList types = groupId == -1
					? DocumentType.GetDocumentTypes(Session)
					: DocumentTypeGroup.GetDocumentTypeGroups(Session).Find(groupId).GetDocumentTypes(Session);
				foreach (DocumentType type in types)
				{
					documentTypes.Add(CreateElement(type, mode));
				}
			}
			SoaResponse.AddParameter("documentTypes", documentTypes);
		}

		/// <summary>
		/// The session's document types among the IDs given (elements with an ID); an ID the
		/// session cannot see is left out.
		/// </summary>
		[ServiceMethod("GetPredefinedDocumentTypes")]
		[ServiceParameter("documentTypeIds", true, ServiceParameterDirection.In)]
		[ServiceParameter("mode", true, ServiceParameterDirection.In)]
		[ServiceParameter("documentTypes", true, ServiceParameterDirection.Output)]
		private void GetPredefinedDocumentTypes()
		{
			var mode = (DocumentTypeListMode)GetRequestProperty("mode", 0L);
			DocumentTypeList types = DocumentType.GetDocumentTypes(Session);
			var documentTypes = new ElementList("DocumentType");
			foreach (Element id in GetRequestProperty("documentTypeIds", new ElementList()))
			{
				DocumentType type = types.Find(Convert.ToInt64(id["ID"]));
				if (type != null)
				{
					documentTypes.Add(CreateElement(type, mode));
				}
			}
			SoaResponse.AddParameter("documentTypes", documentTypes);
		}

		/// <summary>
		/// The name of a document type that the session can see.
		/// </summary>
		[ServiceMethod("GetDocumentTypeName")]
		[ServiceParameter("docTypeId", true, ServiceParameterDirection.In)]
		[ServiceParameter("docTypeName", false, ServiceParameterDirection.Output)]
		private void GetDocumentTypeName()
		{
			DocumentType type = DocumentType.FromID(Session, GetRequestProperty("docTypeId", 0L));
			if (type != null)
			{
				SoaResponse.AddParameter("docTypeName", type.NameLocalized);
			}
		}

		/// <summary>
		/// Whether a document type that the session can see is revisable.
		/// </summary>
		[ServiceMethod("GetDocumentTypeRevisionSettings")]
		[ServiceParameter("docTypeId", true, ServiceParameterDirection.In)]
		[ServiceParameter("revisable", false, ServiceParameterDirection.Output)]
		private void GetDocumentTypeRevisionSettings()
		{
			DocumentType type = DocumentType.FromID(Session, GetRequestProperty("docTypeId", 0L));
			if (type != null)
			{
				SoaResponse.AddParameter("revisable", type.IsRevisable);
			}
		}

		/// <summary>
		/// The keyword groups (with their keyword types) that the document types given (elements
		/// with an ID) all hold, to search them by; one document type adds its own keyword options.
		/// The keywords come back as the element XML that the panel reads.
		/// </summary>
		[ServiceMethod("RetrievalKeywords")]
		[ServiceParameter("documentTypes", true, ServiceParameterDirection.In)]
		[ServiceParameter("returnKeywordsAsElementCollection", false, ServiceParameterDirection.In)]
		[ServiceParameter("keywords", true, ServiceParameterDirection.Output)]
		private void RetrievalKeywords()
		{
			var types = new List<DocumentType>();
			foreach (Element id in GetRequestProperty("documentTypes", new ElementList()))
			{
				DocumentType type = DocumentType.FromID(Session, Convert.ToInt64(id["ID"]));
				if (type == null)
				{
					throw new ArgumentException("Unknown document type: " + id["ID"]);
				}
				types.Add(type);
			}
			var groups = new VerboseElementList();
			groups.Initialize(Session, "KeywordGroup");
			if (types.Count > 0)
			{
				foreach (KeywordRecordType group in types[0].KeywordRecordTypes)
				{
					if (types.All(type => type.KeywordRecordTypes.Find(group.ID) != null))
					{
						ElementProviderUtility<VerboseElement, VerboseElementList>.CreateElement(Session, group, groups, types.Count == 1 ? types[0] : null);
					}
				}
			}
			SoaResponse.AddParameter("keywords", ElementProvider.Format<VerboseElement, VerboseElementList>(Session, groups));
		}

		/// <summary>
		/// A document type as the selectors read it: its ID and name, and in search mode its
		/// unrestricted query warning, in document type mode its file type settings and date label.
		/// </summary>
		private static Element CreateElement(DocumentType type, DocumentTypeListMode mode)
		{
			var element = new Element("DocumentType");
			element["ID"] = type.ID;
			element["Name"] = type.NameLocalized;
			if (mode == DocumentTypeListMode.Search)
			{
				element["UnrestrictedQueryWarning"] = type.Options.UnrestrictedQueryWarning;
			}
			else if (mode == DocumentTypeListMode.DocumentType)
			{
				element["FileTypeID"] = type.FileTypeID;
				element["RespectCustomFileTypes"] = type.Options.RespectCustomFileTypes;
				element["DocumentDateLabel"] = type.DocumentDateDisplayName;
			}
			return element;
		}
	}
}
