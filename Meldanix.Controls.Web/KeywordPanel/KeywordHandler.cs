using Meldanix.Applications.Web;
using Meldanix.Applications.Web.Handlers;
using Meldanix.Logging;
using Meldanix.Public;
using Meldanix.Public.Generic;
using Meldanix.Types;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Web;
using System.Web.SessionState;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.Linq;
using Microsoft.Extensions.Logging;

namespace Meldanix.Controls.Web.KeywordPanel
{
	/// <summary>
	/// Handler used in keyword panel page
	/// </summary>
	public class KeywordHandler : MeldanixBaseHandler, IReadOnlySessionState
	{
		/// <summary>
		/// Generic entry point for the handler.  This dispatches the requested Keyword Panel action.
		/// </summary>
		/// <param name="context">Current request context</param>
		protected override void ProcessHandlerRequest(HttpContext context)
		{
			// Any exception from parsing the form or from a service call is logged here and not
			// rethrown, so the response can end empty or with a partial body and no error status
			// reaches the client.
			try
			{
				// Make sure the browser knows it's XML
				context.Response.ContentType = "text/xml";

				// An action that matches no case writes nothing, so the client gets an empty body
				// with the XML content type.
				switch (context.Request.Form["action"])
				{
					case "ExpandCascadingDataSet": // Expands a cascading dataset keyword
						// Convert.ToInt64 of a missing form field gives 0 rather than throwing,
						// but text that is not a number throws a FormatException, which the catch
						// below logs.
						context.Response.Write(ExpandCascadingDataSet(
							Convert.ToInt64(context.Request.Form["datasetId"]), Convert.ToInt64(context.Request.Form["keywordTypeId"]), context.Request.Form["parentValues"], context.Request.Form["keywordValue"]));
						break;
					case "GetAutofillKeyset":
						context.Response.Write(GetAutofillKeyset(Convert.ToInt64(context.Request.Form["keysetId"]), context.Request.Form["keywordValue"]));
						break;
					case "GetCurrencyFormats":
						context.Response.Write(GetCurrencyFormats());
						break;
					case "GetDocTypeAutofillInfo":
						context.Response.Write(GetDocTypeAutofillInfo(Convert.ToInt64(context.Request.Form["docTypeId"])));
						break;
					case "GetExistingKeywordValues":
						// Convert.ToBoolean of a missing field gives false, so "unmask" defaults
						// to keeping masked keywords masked; any text other than "true" or "false"
						// throws.
						context.Response.Write(GetExistingKeywordValues(Convert.ToInt64(context.Request.Form["contextId"]), context.Request.Form["context"], Convert.ToBoolean(context.Request.Form["unmask"])));
						break;
					case "GetDropDownValues": // Expands a doctype with drop down values
						context.Response.Write(GetDropDownValues(Convert.ToInt64(context.Request.Form["keywordTypeId"]), context.Request.Form["keywordValue"], Convert.ToBoolean(context.Request.Form["useDataSet"])));
						break;
					case "GetIndexingKeywords":
						context.Response.Write(GetIndexingKeywords(Convert.ToBoolean(context.Request.Form["secondary"]), Convert.ToInt64(context.Request.Form["docTypeId"]),
							KeywordPanelConfiguration.DeserializeConfiguration(context.Request.Form["config"])));
						break;
					case "GetKeywordPanelHtml":
						// This action returns a rendered HTML fragment, so the XML content type
						// set above is replaced before writing.
						context.Response.ContentType = "text/html";
						context.Response.Write(GetKeywordPanelHtml(context.Request.Form["keywordsXml"], KeywordPanelConfiguration.DeserializeConfiguration(context.Request.Form["config"])));
						break;
					case "GetReadOnlySecondaries":
						context.Response.Write(GetReadOnlySecondaries(context.Request.Form["keysetIDs"]));
						break;
					case "GetRetrievalKeywords":
						context.Response.Write(GetRetrievalKeywords(context.Request.Form["docTypeXml"], KeywordPanelConfiguration.DeserializeConfiguration(context.Request.Form["config"])));
						break;
					case "GetReverseKeysetLookupDropDown":
						// This action writes bare option tags, so the content type is switched to
						// HTML.
						context.Response.ContentType = "text/html";
						long scanQueueId = 0;
						if (context.Request.Form["scanQueueId"] != null)
						{
							// The scan queue id is optional and may be malformed; TryParse leaves
							// it at 0 on bad input instead of failing the whole request.
							Int64.TryParse(context.Request.Form["scanQueueId"], out scanQueueId);
						}
						context.Response.Write(GetReverseKeysetLookupDropDown(Convert.ToInt64(context.Request.Form["docTypeId"]), context.Request.Form["context"], scanQueueId));
						break;
					case "GetSecurityKeywords":
						context.Response.Write(GetSecurityKeywords());
						break;
					case "PerformAutofillKeysetExpansion":
						context.Response.Write(PerformAutofillKeysetExpansion(Convert.ToInt64(context.Request.Form["doctypeId"]), Convert.ToInt64(context.Request.Form["keysetId"]), context.Request.Form["keysetPrimaryValue"], Convert.ToInt64(context.Request.Form["keywordRecordInstance"]), context.Request.Form["keywordXml"], context.Request.Form["uuid"], context.Request.Form["keysetDataInstanceId"], context.Request.Form["cacheId"], Convert.ToBoolean(context.Request.Form["unmask"])));
						break;
					case "ValidateUniqueKeywords":
						ElementList uniqueKeywords = new ElementList();
						// The unique keywords arrive as serialized ElementList XML and are rebuilt
						// before validation.
						uniqueKeywords.ReadXml(context.Request.Form["uniqueKeywords"]);
						context.Response.Write(ValidateUniqueKeywords(uniqueKeywords));
						break;
					case "SwitchDocumentType":
					{
						var docTypeID = Convert.ToInt64(context.Request.Form["docTypeID"]);
						var keywordPanelConfig = context.Request.Form["keywordPanelConfig"];

						// First, try getting the keywordXML from the request.  If it's not there, 
						// and if the provided `loadLastImportedKeywords` setting is true, try getting 
						// it from the session.
						string keywordXml = string.Empty;
						// Keywords posted in the request win over the session copy, even when the
						// posted value is empty.
						if (context.Request.Form["keywordXml"] != null)
						{
							keywordXml = context.Request.Form["keywordXml"];
						}
						else if (context.Session["LastImportedDocKeywordXml"] != null && Convert.ToBoolean(context.Request.Form["loadLastImportedKeywords"]))
						{
							// The session copy is used only when the form omits keywordXml and the
							// client asks for it. IReadOnlySessionState allows this read but not a
							// write to the session.
							keywordXml = (string)context.Session["LastImportedDocKeywordXml"];
						}
							
						context.Response.Write(SwitchDocumentType(docTypeID, keywordXml, keywordPanelConfig));
						break;
					}
				}
			}
			catch (Exception ex)
			{
				// The second argument and the level decide how the error is reported; the client
				// still gets no structured failure message.
				ErrorViewerWriter.Write(ex, true, null, LogLevel.Error);
			}
		}

		/// <summary>
		/// Gets info for the expanded cascading dataset
		/// </summary>
		/// <param name="cascadingDataSetId">Cascading Dataset</param>
		/// <param name="keywordTypeId">Keyword Type</param>
		/// <param name="parentValues">Values of parent keywords</param>
		/// <param name="partialKeywordValue">Partial Keyword Value</param>
		/// <returns></returns>
		private static string ExpandCascadingDataSet(long cascadingDataSetId, long keywordTypeId, string parentValues, string partialKeywordValue)
		{
			// Sends the typed prefix along with the parent values so the service returns only
			// matching values for this level of the cascade.
			IRequest rqst = MeldanixWebBase.Soa.CreateRequest("OnBase\\Client", "KeywordPanel\\ExpandCascadingDataSet");
			rqst.AddParameter("keywordTypeID", keywordTypeId);
			rqst.AddParameter("cascadingDataSetID", cascadingDataSetId);
			rqst.AddParameter("parentValues", parentValues);
			rqst.AddParameter("partialKeywordValue", partialKeywordValue);

			IResponse response = MeldanixWebBase.Soa.ExecuteRequest(rqst);

			// The "as" cast yields null if "results" is not an ElementList, and the foreach below
			// would then throw.
			ElementList matchingKeywords = response.Parameters.AccessList("results") as ElementList;

			StringBuilder xml = new StringBuilder("<ElementCollection>");
			foreach (Element matchingKeyword in matchingKeywords)
			{
				xml.Append("<Element NAME=\"Keyword\">");
				// The value goes inside CDATA, so markup characters in it need no escaping. A
				// value that itself contains "]]>" would end the section early.
				xml.AppendFormat("<PROPERTY DATATYPE=\"String\" NAME=\"Value\"><![CDATA[{0}]]></PROPERTY>", matchingKeyword["value"]);
				xml.Append("</Element>");
			}
			xml.Append("</ElementCollection>");

			return xml.ToString();
		}

		/// <summary>
		/// Expands each row of an autofill keyset
		/// </summary>
		/// <param name="doctypeId">Document type for which the keysets are relevant.  Optional, can be -1</param>
		/// <param name="keysetId">KeySet Id for which the autofill rows will be applied.</param>
		/// <param name="keysetPrimaryValue">Primary ketword value selected</param>
		/// <param name="keywordRecordInstance">Keyword Record Instance for Repeating Instance keywords</param>
		/// <param name="keywordXml">The keyword types collection XML.</param>
		/// <param name="uuid">Keyword Record UUID Identifier.  Only applicable when in the database review module.</param>
		/// <param name="keysetDataInstanceId">The Keyword Set Data Instance Id</param>
		/// <param name="cacheId">The cache identifier previously returned from this method. 
		/// If specified, this control re-uses the existing response.</param>
		/// <param name="unmask">Whether to unmask masked keywords</param>
		private static string PerformAutofillKeysetExpansion(long doctypeId, long keysetId, string keysetPrimaryValue, long keywordRecordInstance, string keywordXml, string uuid, string keysetDataInstanceId, string cacheId, bool unmask)
		{
			IRequest rqst = MeldanixWebBase.Soa.CreateRequest("OnBase\\Client", "KeywordPanel\\PerformAutofillKeysetExpansion");
			rqst.AddParameter("doctypeId", doctypeId);
			rqst.AddParameter("keysetID", keysetId);
			rqst.AddParameter("keysetPrimaryValue", keysetPrimaryValue);
			rqst.AddParameter("keywordRecordInstance", keywordRecordInstance);
			rqst.AddParameter("keywordXml", keywordXml);
			rqst.AddParameter("uuid", uuid);
			rqst.AddParameter("keysetDataInstanceId", keysetDataInstanceId);
			rqst.AddParameter("cacheId", cacheId);
			// The boolean flag is turned into the service's mask mode: true becomes "Unmask",
			// false becomes "ForceMask".
			rqst.AddParameter("blockMasked", unmask ? "Unmask" : "ForceMask");
			// Adds the workflow key or the document id from the current request, which affects how
			// masking is resolved.
			getWorkflowParam(rqst);

			IResponse response = MeldanixWebBase.Soa.ExecuteRequest(rqst);

			StringBuilder sb = new StringBuilder();
			//We've resolved all expanded keywordsets into ElementLists and converted to XML for serialization.
			if (response.Parameters.Values.ContainsKey("keywordRecordValues"))
			{
				string keywordRecordValues = Convert.ToString(response.Parameters.Values["keywordRecordValues"]);
				// Replaces the incoming cacheId with the one the service returns, so the client
				// can send it back next time and reuse the cached response.
				cacheId = Convert.ToString(response.Parameters.Values["cacheId"]);
				sb.Append("<xml>");
				// The record values are wrapped in CDATA so the serialized XML stays opaque text
				// inside this envelope.
				sb.Append("<keywordRecordValues><![CDATA[" + keywordRecordValues + "]]></keywordRecordValues>");
				// The cacheId is inserted without escaping.
				sb.Append("<cacheId>" + cacheId + "</cacheId>");
				sb.Append("</xml>");
			}
			// Something went wrong and we were unable to expand all keysets.  Our first response was returned.
			else
			{
				// If keywordRecordValues is missing, the keysets were not fully expanded. The
				// candidate keysets go back so the client can let the user choose, and the
				// multi-select setting says how many may be picked.
				string autoFillKeySetsXml = Convert.ToString(response.Parameters.Values["foundKeywordSets"]);
				string allowMultiSelect = Convert.ToString(response.Parameters.Values["allowMultiSelect"]);
				sb.Append("<xml>");
				sb.Append("<autofillKeysets>" + autoFillKeySetsXml + "</autofillKeysets>");
				sb.Append("<allowMultiSelect>" + allowMultiSelect + "</allowMultiSelect>");
				sb.Append("</xml>");
			}
			return sb.ToString();
		}

		/// <summary>
		/// Expands out a single autofill keyset
		/// </summary>
		/// <param name="keysetId">KeySet to expand out</param>
		/// <param name="primaryKeywordValue">Primary keyword value for which the keysets will be restricted</param>
		private static string GetAutofillKeyset(long keysetId, string primaryKeywordValue)
		{
			IRequest rqst = MeldanixWebBase.Soa.CreateRequest("OnBase\\Client", "KeywordPanel\\ExpandAutofillKeyset");
			rqst.AddParameter("keywordSetID", keysetId);
			rqst.AddParameter("primaryKeywordValue", primaryKeywordValue);
			// Passing false here makes the service return the keysets as an XML string, which is
			// embedded directly below.
			rqst.AddParameter("returnAsElementList", false);

			IResponse response = MeldanixWebBase.Soa.ExecuteRequest(rqst);

			StringBuilder sb = new StringBuilder();
			sb.Append("<xml>");
			string autoFillKeySetsXml = Convert.ToString(response.Parameters.Values["foundKeywordSets"]);
			string allowMultiSelect = Convert.ToString(response.Parameters.Values["allowMultiSelect"]);
			string expandAllMatches = Convert.ToString(response.Parameters.Values["expandAllMatches"]);
			// The keysets XML is inserted as child markup, not escaped text, so it has to be
			// well-formed XML for the envelope to parse.
			sb.AppendFormat("<autofillKeysets>{0}</autofillKeysets>", autoFillKeySetsXml);
			sb.AppendFormat("<allowMultiSelect>{0}</allowMultiSelect>", allowMultiSelect);
			sb.AppendFormat("<expandAllMatches>{0}</expandAllMatches>", expandAllMatches);
			sb.Append("</xml>");

			return sb.ToString();
		}

		/// <summary>
		/// Gets the names and formatting rules for the currency formats in the system.
		/// </summary>
		/// <returns></returns>
		private static string GetCurrencyFormats()
		{
			IRequest rqst = MeldanixWebBase.Soa.CreateRequest("OnBase\\Client", "KeywordPanel\\GetCurrencyFormats");
			rqst.AddParameter("useXmlStyleLight", false);

			IResponse response = MeldanixWebBase.Soa.ExecuteRequest(rqst);

			return Convert.ToString(response.Parameters.Values["currencyFormats"]);
		}

		/// <summary>
		/// Gets the document type's primary keyword to autofill and to indicate whether it should replace or be filled on top of existing keyword values
		/// </summary>
		/// <param name="docTypeId">Document type id</param>
		/// <returns></returns>
		private static string GetDocTypeAutofillInfo(long docTypeId)
		{
			IRequest rqst = MeldanixWebBase.Soa.CreateRequest("OnBase\\Client", "KeywordPanel\\GetDocTypeAutofillInfo");
			rqst.AddParameter("docTypeId", docTypeId);
			getWorkflowParam(rqst);

			IResponse response = MeldanixWebBase.Soa.ExecuteRequest(rqst);

			string keysetId = Convert.ToString(response.Parameters.Values["keysetId"]);

			// A missing keysetId comes back from Convert.ToString(null) as an empty string; it is
			// normalized to "0", meaning no autofill keyset, so the Convert.ToInt64 below does not
			// throw.
			if (keysetId.Length == 0)
				keysetId = "0";

			StringBuilder sb = new StringBuilder();

			sb.Append("<xml>");
			sb.AppendFormat("<keysetId>{0}</keysetId>", keysetId);
			// The primary keyword and the replace and read-only flags are sent only when a keyset
			// exists; with a keyset id of 0 the client sees just <keysetId>0</keysetId>.
			if (Convert.ToInt64(keysetId) != 0)
			{
				string primaryKeywordTypeId = Convert.ToString(response.Parameters.Values["primaryKeywordTypeId"]);
				sb.AppendFormat("<primaryKeywordTypeId>{0}</primaryKeywordTypeId>", primaryKeywordTypeId);

				bool replaceExisting = Convert.ToBoolean(response.Parameters.Values["replaceExisting"]);
				// A bool formats as "True" or "False" here, with a capital letter.
				sb.AppendFormat("<replaceExisting>{0}</replaceExisting>", replaceExisting);

				bool readOnlySecondaries = Convert.ToBoolean(response.Parameters.Values["readOnlySecondaries"]);
				sb.AppendFormat("<readOnlySecondaries>{0}</readOnlySecondaries>", readOnlySecondaries);

				// Include the KeywordTypeIDs (VNG-17718)
				string keywordTypeIDs = Convert.ToString(response.Parameters.Values["keywordTypeIDs"]);
				// The keyword type ids element is left out entirely when the service gives none,
				// rather than sent empty.
				if (!String.IsNullOrEmpty(keywordTypeIDs))
				{
					sb.AppendFormat("<keywordTypeIDs>{0}</keywordTypeIDs>", keywordTypeIDs);
				}
			}

			sb.Append("</xml>");

			return sb.ToString();
		}

		/// <summary>
		/// Get existing keyword values
		/// </summary>
		/// <param name="contextId">v63-DocHandle value, v64-DocumentID</param>
		/// <param name="context">Context in which we are retrieving the keyword record</param>
		/// <param name="unmask">Whether to unmask masked keywords</param>
		/// <returns></returns>
		private static string GetExistingKeywordValues(long contextId, string context, bool unmask)
		{
			IRequest rqst = MeldanixWebBase.Soa.CreateRequest("OnBase\\Client", "KeywordPanel\\GetExistingKeywordValues");
			rqst.AddParameter("contextId", contextId);
			rqst.AddParameter("context", context);
			rqst.AddParameter("blockMasked", unmask ? "Unmask" : "ForceMask");
			rqst.AddParameter("useXmlStyleLight", false);
			// addDocIdParam is false, so only a workflow key is passed here and never a documentId
			// taken from the interface key.
			getWorkflowParam(rqst, false);
				
			IResponse response = MeldanixWebBase.Soa.ExecuteRequest(rqst);

			string keywordRecordValues = Convert.ToString(response.Parameters.Values["keywordRecordValues"]);
			string uuid = Convert.ToString(response.Parameters.Values["uuid"]);

			StringBuilder sb = new StringBuilder(512);

			//Determine if any of the keywords are masked
			bool containsMaskedKeywords = false;

			var doc = new XmlDocument();
			// Parsing the record values assumes they are well-formed XML; an empty or null result
			// throws here, and the catch in the dispatcher handles it.
			SecureXmlDocument.SecureLoadXml(doc, keywordRecordValues);
			XmlNodeList maskedNodes = doc.SelectNodes("/ElementCollection/Element[@NAME='KeywordRecord']/PROPERTY[@NAME='KeywordCollection']/Element[@NAME='Keyword']/PROPERTY[@NAME='Masked']");

			foreach(XmlNode maskedNode in maskedNodes)
			{
				// Stops at the first masked keyword. One masked value is enough to tell the client
				// it can offer unmasking.
				if(Convert.ToBoolean(maskedNode.InnerText))
				{
					containsMaskedKeywords = true;
					break;
				}
			}
			
			sb.Append("<xml>");
			// Unlike the autofill path, the record values are embedded as raw child markup, not
			// CDATA.
			sb.Append("<keywordRecordValues>" + keywordRecordValues + "</keywordRecordValues>");
			sb.Append("<uuid>" + uuid + "</uuid>");
			// The flag reports whether masked keywords are present, not whether this user may
			// unmask them; it formats as "True" or "False".
			sb.Append(String.Format("<canUnmaskKeywords>{0}</canUnmaskKeywords>", containsMaskedKeywords));
			sb.Append("</xml>");

			return sb.ToString();
		}

		/// <summary>
		/// Get drop down values
		/// </summary>
		/// <param name="keywordTypeId">ID of keyword type</param>
		/// <param name="partialKeywordValue">Existing value of keyword</param>
		/// <param name="useDataSet">Whether to use the attached dataset if it exists</param>
		/// <returns></returns>
		private static string GetDropDownValues(long keywordTypeId, string partialKeywordValue, bool useDataSet)
		{
			IRequest rqst = MeldanixWebBase.Soa.CreateRequest("OnBase\\Client", "KeywordPanel\\ExpandDropDownValues");
			rqst.AddParameter("keywordTypeID", keywordTypeId);
			rqst.AddParameter("partialKeywordValue", partialKeywordValue);
			rqst.AddParameter("useDataSet", useDataSet);
			rqst.AddParameter("useXmlStyleLight", false);
			// The value is asked for in localized form, matching the isValueLocalized flag used in
			// validation.
			rqst.AddParameter("localizeKeywordValue", true);

			IResponse response = MeldanixWebBase.Soa.ExecuteRequest(rqst);

			return Convert.ToString(response.Parameters.Values["results"]);
		}

		/// <summary>
		/// Gets the readonly secondaries that were left terminal
		/// </summary>
		/// <param name="keysetIDs"></param>
		/// <returns></returns>
		private static string GetReadOnlySecondaries(string keysetIDs)
		{
			IRequest rqst = MeldanixWebBase.Soa.CreateRequest("OnBase\\Client", "KeywordPanel\\GetReadOnlySecondaries");
			rqst.AddParameter("keysetIDs", keysetIDs);
			
			IResponse response = MeldanixWebBase.Soa.ExecuteRequest(rqst);
			return Convert.ToString(response.Parameters.Values["readOnlySecondaries"]);
		}

		/// <summary>
		/// Get indexing keywords
		/// </summary>
		/// <param name="secondary">Whether to load keywords pertaining to secondary document</param>
		/// <param name="docTypeID">The docment's document type</param>
		/// <param name="config">Keyword Panel Configuration</param>
		/// <returns></returns>
		private static string GetIndexingKeywords(bool secondary, long docTypeID, KeywordPanelConfiguration config)
		{
			IRequest rqst = MeldanixWebBase.Soa.CreateRequest("OnBase\\Client", "KeywordPanel\\GetIndexingKeywords");
			rqst.AddParameter("documentTypeId", docTypeID);

			// The return value reports whether the request came from a workflow interface key. In
			// that case hidden keywords are also fetched so the multi-instance group can be
			// checked for required keywords.
			var checkAllRequired = getWorkflowParam(rqst, true);

			//If expand MIKG, we need to retrieve documents so that we can check if KG has all required keywords
			rqst.AddParameter("getHiddenKeywords", (config.EnableInputs && config.AutofillKeysets) || checkAllRequired);

			rqst.AddParameter("secondary", secondary);

			var response = MeldanixWebBase.Soa.ExecuteRequest(rqst);
			
			var keywordsXml = Convert.ToString(response.Parameters.Values["keywords"]);

			// The panel configuration is changed in place before rendering, so this option has to
			// be set before GetKeywordPanelHtml is called.
			config.CheckAllRequiredKeywordsInMIKG = GetCheckAllRequiredKeywordsInMIKGOption(docTypeID, keywordsXml, config);

			return GetKeywordPanelHtml(keywordsXml, config);
		}


		/// <summary>
		/// Gets the option 'Check All Required Keywords in MIKG' to determine whether
		/// kewords group needs to show as expanded initially or not
		/// </summary>
		/// <param name="config">KeywordPanelConfiguration object</param>
		/// <param name="keywordsXml">All keywords</param>
		/// <param name="docTypeID">Document Type ID</param>
		public static bool GetCheckAllRequiredKeywordsInMIKGOption(long docTypeID, string keywordsXml, KeywordPanelConfiguration config, string wfUserInterfaceKey = "", long documentId = -1)
		{
			bool checkAllRequiredKeywordsInMIKG = false;
			XmlDocument doc = new XmlDocument();
			SecureXmlDocument.SecureLoadXml(doc, keywordsXml);

			// A KeywordGroup whose Type property is 2 is treated as a multi-instance group. Only
			// when one exists, and inputs are enabled, is the extra service call made.
			XmlNode mikg = doc.SelectSingleNode("/ElementCollection/Element[@NAME='KeywordGroup']/PROPERTY[@NAME='Type' and text()='2']");

			if (null != mikg && config.EnableInputs)
			{
				IRequest rqst = MeldanixWebBase.Soa.CreateRequest("OnBase\\Client", "KeywordPanel\\GetCheckAllRequiredKeywordsInMIKGOption");
				rqst.AddParameter("docTypeId", docTypeID);
				getWorkflowParam(rqst, true, wfUserInterfaceKey, documentId);
				IResponse response = MeldanixWebBase.Soa.ExecuteRequest(rqst);
				checkAllRequiredKeywordsInMIKG = Convert.ToBoolean(response.Parameters.Values["checkAllRequiredKeywordsInMIKG"]);
			}
			return checkAllRequiredKeywordsInMIKG;
		}
		
		/// <summary>
		/// Populates some parameters for a service object request that are needed when opening the keyword panel
		/// within the Document Retrieval plugin.
		/// </summary>
		private static bool getWorkflowParam(IRequest request, bool addDocIdParam = true,
			string wfUserInterfaceKey = "", long documentId = -1)
		{
			string key = string.Empty;
			long docId = documentId;
			bool inWfContext = false;
			
			// inWfContext is used to modify MIK to be AE
			HttpContext context = HttpContext.Current;
			if (StringUtils.IsNotNullOrEmpty(context.Request.Form["userInterfaceKey"]))
			{
				string uik = context.Request.Form["userInterfaceKey"];
				if (uik.StartsWith("WF_"))
				{
					// A key like "WF_123_x" gives docId 123 from the second part. A key with "WF_"
					// but no number after it throws here.
					string[] uikParts = uik.Split('_');
					docId = Convert.ToInt64(uikParts[1]);
					inWfContext = true;
				}
				else
				{
					// Any key that is not a workflow key must be a GUID; otherwise Guid.Parse
					// throws. Parsing and printing it again makes the form standard.
					key = Guid.Parse(uik).ToString();
					inWfContext = true;
				}
			}
			else if (!string.IsNullOrEmpty(wfUserInterfaceKey))
			{
				// A key passed in by the caller is used only when the form has none, and it does
				// not mark the request as a workflow context.
				key = wfUserInterfaceKey;
			}

			//If we have a parent DocId, we'll determine maskability in the internal request
			if (StringUtils.IsNotNullOrEmpty(key))
			{
				// A GUID key takes priority over a document id; the request gets one of the two,
				// never both.
				request.AddParameter("wfUserInterfaceKey", key);
			}
			else if (addDocIdParam && docId > 0)
			{
				// A documentId of -1, which is the default, or 0 adds nothing.
				request.AddParameter("documentId", docId);
			}

			return inWfContext;
		}

		/// <summary>
		/// Gets the keyword panel HTML
		/// </summary>
		/// <param name="keywordsXml">Keyword types collection xml</param>
		/// <param name="config">Keyword Panel Configuration</param>
		/// <param name="noKeywordsMessage">Message when no keywords are available</param>
		/// <returns></returns>
		private static string GetKeywordPanelHtml(string keywordsXml, KeywordPanelConfiguration config, string noKeywordsMessage = "")
		{
			KeywordPanel kp = new KeywordPanel();
			kp.Configuration = config;
			kp.KeywordTypeColl = keywordsXml;
			return kp.GetKeywordPanelHtml(noKeywordsMessage);
		}

		/// <summary>
		/// Gets the keyword types applicable to the selected doctypes based on the report definition
		/// </summary>
		/// <param name="docTypeXml">An XML representing the selected doctypes from the ReportDefinitionSelectedDocumentTypes.ascx control</param>
		/// <param name="config">The search configuration for the keyword panel</param>
		/// <returns>A rendered keyword panel properly configured</returns>
		private static string GetRetrievalKeywords(string docTypeXml, KeywordPanelConfiguration config)
		{
			var doc = new XmlDocument();
			SecureXmlDocument.SecureLoadXml(doc, docTypeXml);
			XmlNodeList docTypeNodes = doc.SelectNodes("//ElementCollection/Element");
			ElementList docTypes = new ElementList("DocumentType");
			foreach (XmlNode docTypeNode in docTypeNodes)
			{
				Element docType = new Element();
				// Every element must carry an ID attribute; if one is missing, Attributes["ID"] is
				// null and this throws.
				docType.SetProperty("ID", docTypeNode.Attributes["ID"].Value);
				docTypes.Add(docType);
			}

			string message = string.Empty;
			// The empty-panel message depends on how many types were chosen. With more than one
			// type, no keywords means none are shared.
			if (docTypeNodes.Count > 1)
				message = MeldanixWebBase.Localize("STR_RC_NO_COMMON_KEYWORDS");
			else
				message = MeldanixWebBase.Localize("STR_RC_NO_KEYWORDS_AVAILABLE_FOR_DOCTYPE");

			IRequest rqst = MeldanixWebBase.Soa.CreateRequest("OnBase\\Client", "Retrieve\\RetrievalKeywords");
			rqst.AddParameter("documentTypes", docTypes);
			rqst.AddParameter("returnKeywordsAsElementCollection", true);
			
			IResponse response = MeldanixWebBase.Soa.ExecuteRequest(rqst);
			
			string kws = Convert.ToString(response.Parameters.Values["keywords"]);

			//Configure MIKG autofill
			SecureXmlDocument.SecureLoadXml(doc, kws);
			
			XmlNode mikg = doc.SelectSingleNode("/ElementCollection/Element[@NAME='KeywordGroup']/PROPERTY[@NAME='Type' and text()='2']");
			if (null != mikg)
			{
				rqst = MeldanixWebBase.Soa.CreateRequest("OnBase\\Client", "KeywordPanel\\GetAutoExpandMIKGOption");
				rqst.AddParameter("docTypes", docTypes);
				getWorkflowParam(rqst);
				
				response = MeldanixWebBase.Soa.ExecuteRequest(rqst);
				// Auto-expand is set only when a multi-instance group is present; otherwise the
				// incoming config value is kept.
				config.AutoShowMIKGs = Convert.ToBoolean(response.Parameters.Values["autoExpandMIKG"]);
			}
			
			return GetKeywordPanelHtml(kws, config, message);
		}

		/// <summary>
		/// Returns the options tags for a provided document type and dependency context
		/// </summary>
		/// <param name="docTypeId">Document Type Id</param>
		/// <param name="context">Dependency context</param>
		/// <param name="scanQueueId">Scan Queue Id (optional, 0 when not given)</param>
		/// <returns></returns>
		private static string GetReverseKeysetLookupDropDown(long docTypeId, string context, long scanQueueId = 0)
		{
			IRequest rqst = MeldanixWebBase.Soa.CreateRequest("OnBase\\Client", "KeywordPanel\\GetReverseKeysetLookups");
			rqst.AddParameter("documentType", docTypeId);
			rqst.AddParameter("context", context);
			getWorkflowParam(rqst);
			// scanQueueId is added after the workflow parameters; 0 means no scan queue.
			rqst.AddParameter("scanQueueId", scanQueueId);
			
			IResponse response = MeldanixWebBase.Soa.ExecuteRequest(rqst);

			var reverselist = response.Parameters.AccessList("reverseKeysetLookups") as ElementList;

			StringBuilder options = new StringBuilder();
			foreach (Element keysetInfo in reverselist)
			{
				// SequenceNumber becomes the option value without encoding, unlike the other
				// attributes below.
				options.AppendFormat("<option value=\"{0}\"", keysetInfo["SequenceNumber"]);

				//Dynamically add all other propertes as HTML attributes
				foreach (string key in keysetInfo.Properties.Keys)
				{
					//Ignore these values because they are specifically handled
					if (key == "SequenceNumber" || key == "ItemLabel")
						continue;

					//Encode the attribute values
					options.AppendFormat(" {0}=\"{1}\"", key, HttpUtility.HtmlAttributeEncode(keysetInfo[key].ToString()));
				}

				// ItemLabel is attribute-encoded for the title and HTML-encoded for the visible
				// text, since the two contexts escape differently.
				options.AppendFormat(" title=\"{0}\">{1}</option>", HttpUtility.HtmlAttributeEncode(keysetInfo["ItemLabel"].ToString()), HttpUtility.HtmlEncode(keysetInfo["ItemLabel"].ToString()));
			}

			return options.ToString();
		}

		/// <summary>
		/// Gets the <type>SecurityKeywordGroup</type> for the session
		/// </summary>
		/// <returns></returns>
		private static string GetSecurityKeywords()
		{
			IRequest rqst = MeldanixWebBase.Soa.CreateRequest("OnBase\\Client", "KeywordPanel\\GetSecurityKeywords");
			rqst.AddParameter("useXmlStyleLight", false);
			// Only a workflow key, never a document id, is sent with this request.
			getWorkflowParam(rqst, false);

			IResponse response = MeldanixWebBase.Soa.ExecuteRequest(rqst);
			
			return Convert.ToString(response.Parameters.Values["securityKeywords"]);
		}

		/// <summary>
		/// Validates whether user provided unique keywords
		/// </summary>
		/// <param name="uniqueKeywords">The keywords that need to be validated</param>
		/// <returns></returns>
		private static string ValidateUniqueKeywords(ElementList uniqueKeywords)
		{
			IRequest rqst = MeldanixWebBase.Soa.CreateRequest("OnBase\\Client", "KeywordPanel\\ValidateKeywordValues");
			rqst.AddParameter("requestValidation", uniqueKeywords);
			// The values are sent in the user's localized format, matching the localized drop-down
			// values.
			rqst.AddParameter("isValueLocalized", true);

			IResponse response = MeldanixWebBase.Soa.ExecuteRequest(rqst);

			return Convert.ToString(response.Parameters.Values["validationResponse"]);
		}

		/// <summary>
		/// Switches indexing keywords to correspond with a newly selected document type
		/// </summary>
		/// <param name="docTypeID">The document type ID to correspond with</param>
		/// <param name="keywordXml">The existing document keywords</param>
		/// <param name="keywordPanelConfig">The configuration of the keyword panel</param>
		/// <returns>Serialized string containing a security token for reindexing and an HTML render of the new keyword panel</returns>
		private static string SwitchDocumentType(long docTypeID, string keywordXml, string keywordPanelConfig)
		{
			var configuration = KeywordPanelConfiguration.DeserializeConfiguration(keywordPanelConfig);
			
			// First step, call reindexing server method to obtain new keywords
			IRequest rqst = MeldanixWebBase.Soa.CreateRequest("OnBase\\Reindexing", "Reindexing\\SwitchDocumentType");
			// Strips the <Keywords> wrapper that the client or the session copy may add, since the
			// service expects the inner keyword XML. A null keywordXml is never passed here; the
			// dispatcher uses an empty string.
			rqst.AddParameter("keywordXml", keywordXml.Replace("<Keywords>", string.Empty).Replace("</Keywords>", string.Empty));
			rqst.AddParameter("documentTypeId", docTypeID);
			// The incoming configuration's token authorizes the switch. A new token comes back in
			// the response.
			rqst.AddParameter("securityToken", configuration.SecurityToken);

			IResponse response = MeldanixWebBase.Soa.ExecuteRequest(rqst);
			
			// Should only return the new keyword types collection and the security token
			string newKeywordXml = Convert.ToString(response.Parameters.Values["newKeywordXml"]);
			
			string returnToken = string.Empty;
			// A missing or null returnToken becomes an empty string, so the panel and the JSON
			// always carry a string.
			if (response.Parameters.Values.ContainsKey("returnToken"))
			{
				returnToken = Convert.ToString(response.Parameters.Values["returnToken"]);
				if (returnToken == null)
					returnToken = string.Empty;
			}
			

			using (KeywordPanel kp = new KeywordPanel())
			{
				// The configuration is parsed again so the panel gets its own copy; the first copy
				// was used only for the incoming token.
				kp.Configuration = KeywordPanelConfiguration.DeserializeConfiguration(keywordPanelConfig);
				// The multi-instance group check uses the new document type's keywords and the
				// workflow key from the configuration.
				kp.Configuration.CheckAllRequiredKeywordsInMIKG = GetCheckAllRequiredKeywordsInMIKGOption(docTypeID, newKeywordXml, kp.Configuration, kp.Configuration.WFUserInterfaceKey);
				// The new token replaces the old one in the rendered panel, so later requests
				// carry the token the service issued for this switch.
				kp.Configuration.SecurityToken = returnToken;
				kp.KeywordTypeColl = newKeywordXml;
				// The result goes back as JSON with keywordHtml and token, not as XML, even though
				// the content type set at the start says XML.
				var retToken = new {keywordHtml = kp.GetKeywordPanelHtml(""), token = returnToken};
				return MeldanixWebBase.Json.SerializeObject(retToken);
			}
		}
	}
}
