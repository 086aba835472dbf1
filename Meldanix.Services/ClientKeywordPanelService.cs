using System;
using System.Linq;
using Meldanix.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.Compatibility;
using Meldanix.Keywords;
using Meldanix.Types;

namespace Meldanix.Services
{
	/// <summary>
	/// The web client's "KeywordPanel" requests: the keyword types, values and options that its
	/// keyword panel shows, as the compatibility element XML that the panel reads (the light
	/// form where the panel asks for it).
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
		/// The keyword groups and types of a document type that the session can see, for indexing.
		/// The panel also sends whether it wants hidden keywords (each type carries its hidden
		/// flags), whether the document is a secondary one, and its workflow context.
		/// </summary>
		[ServiceMethod("GetIndexingKeywords")]
		[ServiceParameter("documentTypeId", true, ServiceParameterDirection.In)]
		[ServiceParameter("getHiddenKeywords", false, ServiceParameterDirection.In)]
		[ServiceParameter("secondary", false, ServiceParameterDirection.In)]
		[ServiceParameter("wfUserInterfaceKey", false, ServiceParameterDirection.In)]
		[ServiceParameter("documentId", false, ServiceParameterDirection.In)]
		[ServiceParameter("keywords", true, ServiceParameterDirection.Output)]
		private void GetIndexingKeywords()
		{
			DocumentType type = FindDocumentType(GetRequestProperty("documentTypeId", 0L));
			SoaResponse.AddParameter("keywords", GetElements("keywordGroupInformation", type, "DocumentType", null));
		}

		/// <summary>
		/// The keyword records of a document (context "Document", or "Folder" for a folder) that
		/// the session may retrieve, masked or unmasked as the panel asks.
		/// </summary>
		[ServiceMethod("GetExistingKeywordValues")]
		[ServiceParameter("contextId", true, ServiceParameterDirection.In)]
		[ServiceParameter("context", true, ServiceParameterDirection.In)]
		[ServiceParameter("blockMasked", false, ServiceParameterDirection.In)]
		[ServiceParameter("useXmlStyleLight", false, ServiceParameterDirection.In)]
		[ServiceParameter("wfUserInterfaceKey", false, ServiceParameterDirection.In)]
		[ServiceParameter("keywordRecordValues", true, ServiceParameterDirection.Output)]
		private void GetExistingKeywordValues()
		{
			long id = GetRequestProperty("contextId", 0L);
			string context = GetRequestProperty("context", string.Empty);
			object item = string.Equals(context, "Folder", StringComparison.OrdinalIgnoreCase)
				? (object)Folder.FromID(Session, id)
				: Document.FromID(Session, id);
			if (item == null)
			{
				throw new InvalidOperationException("Not found: " + context + " " + id);
			}
			var properties = new ElementProviderProperties
			{
				BlockMasked = (ForceSecurityMask)Enum.Parse(typeof(ForceSecurityMask), GetRequestProperty("blockMasked", "Default"), true)
			};
			SoaResponse.AddParameter("keywordRecordValues", GetElements("keywordRecordInformation", item, context, properties));
		}

		/// <summary>
		/// The stored values of a keyword type that begin with the part typed, from its data set
		/// where the panel asks for it.
		/// </summary>
		[ServiceMethod("ExpandDropDownValues")]
		[ServiceParameter("keywordTypeID", true, ServiceParameterDirection.In)]
		[ServiceParameter("partialKeywordValue", false, ServiceParameterDirection.In)]
		[ServiceParameter("useDataSet", false, ServiceParameterDirection.In)]
		[ServiceParameter("useXmlStyleLight", false, ServiceParameterDirection.In)]
		[ServiceParameter("localizeKeywordValue", false, ServiceParameterDirection.In)]
		[ServiceParameter("results", true, ServiceParameterDirection.Output)]
		private void ExpandDropDownValues()
		{
			KeywordType keywordType = KeywordType.GetKeywordTypes(Session.DataSourceName).Find(GetRequestProperty("keywordTypeID", 0L));
			if (keywordType == null)
			{
				throw new ArgumentException("Unknown keyword type: " + GetRequestProperty("keywordTypeID", 0L));
			}
			var query = new KeywordQuery(Session);
			query.SetKeywordType(keywordType);
			query.Value = GetRequestProperty("partialKeywordValue", string.Empty);
			query.UseDataSet = GetRequestProperty("useDataSet", false);
			bool localize = GetRequestProperty("localizeKeywordValue", false);
			using (KeywordResults results = query.Execute())
			{
				SoaResponse.AddParameter("results", GetRequestProperty("useXmlStyleLight", false)
					? ElementProvider.Format<LightElement, LightElementList>(Session, results, localize)
					: ElementProvider.Format<VerboseElement, VerboseElementList>(Session, results, localize));
			}
		}

		/// <summary>
		/// The data source's currency formats, which the panel's currency keywords follow.
		/// </summary>
		[ServiceMethod("GetCurrencyFormats")]
		[ServiceParameter("useXmlStyleLight", false, ServiceParameterDirection.In)]
		[ServiceParameter("currencyFormats", true, ServiceParameterDirection.Output)]
		private void GetCurrencyFormats()
		{
			SoaResponse.AddParameter("currencyFormats", GetElements("currencyFormat", null, "none", null));
		}

		/// <summary>
		/// The session user's security keywords. The workflow context does not change them.
		/// </summary>
		[ServiceMethod("GetSecurityKeywords")]
		[ServiceParameter("useXmlStyleLight", false, ServiceParameterDirection.In)]
		[ServiceParameter("wfUserInterfaceKey", false, ServiceParameterDirection.In)]
		[ServiceParameter("securityKeywords", true, ServiceParameterDirection.Output)]
		private void GetSecurityKeywords()
		{
			SoaResponse.AddParameter("securityKeywords", GetElements("securityKeywords", null, "none", null));
		}

		/// <summary>
		/// The document type's autofill keyset (0: none) and, where it has one, the keyset's
		/// primary keyword type, its keyword types (comma separated IDs) and whether it replaces
		/// existing values and leaves its secondaries read-only.
		/// </summary>
		[ServiceMethod("GetDocTypeAutofillInfo")]
		[ServiceParameter("docTypeId", true, ServiceParameterDirection.In)]
		[ServiceParameter("wfUserInterfaceKey", false, ServiceParameterDirection.In)]
		[ServiceParameter("documentId", false, ServiceParameterDirection.In)]
		[ServiceParameter("keysetId", true, ServiceParameterDirection.Output)]
		[ServiceParameter("primaryKeywordTypeId", false, ServiceParameterDirection.Output)]
		[ServiceParameter("replaceExisting", false, ServiceParameterDirection.Output)]
		[ServiceParameter("readOnlySecondaries", false, ServiceParameterDirection.Output)]
		[ServiceParameter("keywordTypeIDs", false, ServiceParameterDirection.Output)]
		private void GetDocTypeAutofillInfo()
		{
			long keysetId = FindDocumentType(GetRequestProperty("docTypeId", 0L)).AutofillKeysetID;
			SoaResponse.AddParameter("keysetId", keysetId);
			if (keysetId != 0)
			{
				Keyset keyset = FindKeyset(keysetId);
				SoaResponse.AddParameter("primaryKeywordTypeId", keyset.PrimaryKeywordTypeID);
				SoaResponse.AddParameter("replaceExisting", keyset.ReplaceExistingKeywords);
				SoaResponse.AddParameter("readOnlySecondaries", keyset.ReadOnlySecondaries);
				SoaResponse.AddParameter("keywordTypeIDs", string.Join(",", keyset.KeywordTypes.Cast<KeywordType>().Select(type => type.ID)));
			}
		}

		/// <summary>
		/// The rows of an autofill keyset whose primary value is the one given, as element XML,
		/// with whether the user may pick several and whether all matches are taken.
		/// </summary>
		[ServiceMethod("ExpandAutofillKeyset")]
		[ServiceParameter("keywordSetID", true, ServiceParameterDirection.In)]
		[ServiceParameter("primaryKeywordValue", true, ServiceParameterDirection.In)]
		[ServiceParameter("returnAsElementList", false, ServiceParameterDirection.In)]
		[ServiceParameter("foundKeywordSets", true, ServiceParameterDirection.Output)]
		[ServiceParameter("allowMultiSelect", true, ServiceParameterDirection.Output)]
		[ServiceParameter("expandAllMatches", true, ServiceParameterDirection.Output)]
		private void ExpandAutofillKeyset()
		{
			Keyset keyset = FindKeyset(GetRequestProperty("keywordSetID", 0L));
			using (KeysetDataResults rows = keyset.FindData(Session, GetRequestProperty("primaryKeywordValue", string.Empty)))
			{
				SoaResponse.AddParameter("foundKeywordSets", ElementProvider.Format<VerboseElement, VerboseElementList>(Session, rows));
			}
			SoaResponse.AddParameter("allowMultiSelect", keyset.AllowMultipleSelect);
			SoaResponse.AddParameter("expandAllMatches", keyset.ExpandAllMatches);
		}

		private Keyset FindKeyset(long id)
		{
			Keyset keyset = Keyset.GetKeysets(Session.DataSourceName).Find(id);
			if (keyset == null)
			{
				throw new ArgumentException("Unknown keyset: " + id);
			}
			return keyset;
		}

		/// <summary>
		/// The element XML of a collection for a context, light where the request asks for it.
		/// </summary>
		private string GetElements(string collection, object context, string contextType, ElementProviderProperties properties)
		{
			return GetRequestProperty("useXmlStyleLight", false)
				? ElementProvider.GetElements<LightElement, LightElementList>(Session, collection, context, contextType, properties)
				: ElementProvider.GetElements<VerboseElement, VerboseElementList>(Session, collection, context, contextType, properties);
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
