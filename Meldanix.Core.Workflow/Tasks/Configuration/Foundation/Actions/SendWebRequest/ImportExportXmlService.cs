using System;
using System.Xml;
using System.Collections.Generic;
using Meldanix.Common.Core.ChangeControl.Engine;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Configuration.Repository;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SendWebRequest
{
	/// <summary>
	/// Import/export handling for the web request action, whose configuration is an XML document
	/// naming keywords, a document type and a file type by ID.
	/// </summary>
	internal class ImportExportXmlService : ImportExportXmlServiceBase
	{
		public ImportExportXmlService(ConfigurationModule module)
			: base(module)
		{
		}

		/// <summary>
		/// Collects every repository item the XML refers to, so exports carry them along; an empty
		/// or whitespace string yields no dependencies.
		/// </summary>
		public override IEnumerable<ItemID> GetDependenciesFromXml(string xml, string dataSource, long xmlItemID)
		{
			// A set, because the same keyword may appear in several mappings and in the response
			// section.
			var result = new HashSet<ItemID>();

			if (!string.IsNullOrWhiteSpace(xml))
			{
				// No resolver, so external entities and DTDs in the stored XML are never fetched.
				var doc = new XmlDocument { XmlResolver = null };
				doc.SecureLoadXml(xml);

				foreach (XmlNode keyword in doc.SelectNodes("//Mapping/Keyword"))
				{
					result.Add(Meldanix.Configuration.Repository.Utility.GetPropertyAsItemID(RepositoryItemType.Keyword, keyword.InnerText));
				}

				XmlNode documentTypeIdNode = doc.SelectSingleNode("/Config/Response/DocumentType/@ID");
				if (documentTypeIdNode is not null)
				{
					result.Add(Meldanix.Configuration.Repository.Utility.GetPropertyAsItemID(RepositoryItemType.DocumentType, documentTypeIdNode.InnerText));
				}

				XmlNode documentTypeFileFormatIdNode = doc.SelectSingleNode("/Config/Response/DocumentType/@FileTypeID");
				if (documentTypeFileFormatIdNode is not null)
				{
					result.Add(Meldanix.Configuration.Repository.Utility.GetPropertyAsItemID(RepositoryItemType.FileType, documentTypeFileFormatIdNode.InnerText));
				}

				XmlNode keywordIdNode = doc.SelectSingleNode("/Config/Response/DocumentType/KeywordType/@ID");
				if (keywordIdNode is not null)
				{
					result.Add(Meldanix.Configuration.Repository.Utility.GetPropertyAsItemID(RepositoryItemType.Keyword, keywordIdNode.InnerText));
				}

				//
				// iterate through the request to see if there are strings to be formatted with token replacements
				//

				XmlNode requestTextNode = doc.SelectSingleNode("/Config/Request/Text[@parseTokens='true']");
				if (requestTextNode is not null)
				{
					// Only request text marked parseTokens='true' is scanned for tokens; plain
					// text is sent as is and names nothing.
					result.AddRange(DependencyServiceBase.GetDependenciesFromTokens(requestTextNode.InnerText));
				}
			}

			return result;
		}

		/// <summary>
		/// Rewrites IDs in the XML to the IDs assigned on import; empty or whitespace input comes
		/// back unchanged.
		/// </summary>
		public override string UpdateXmlDependencies(IDictionary<ImportId, long> mappings, string xml, string dataSource, IEnumerable<ImportRow> importRows, ImportRow xmlItem)
		{
			if (string.IsNullOrWhiteSpace(xml))
			{
				return xml;
			}

			var doc = new XmlDocument { XmlResolver = null };
			doc.SecureLoadXml(xml);

			foreach (XmlNode keyword in doc.SelectNodes("//Mapping/Keyword"))
			{
				UpdatedKeywordXmlNode(keyword, mappings);
			}

			//
			// update the Document Type ID node of the response xml with the new mapping (if applicable)  
			//

			XmlNode documentTypeIdNode = doc.SelectSingleNode("/Config/Response/DocumentType/@ID");
			if (documentTypeIdNode is not null)
			{
				UpdateDocumentTypeXmlNode(documentTypeIdNode, mappings);
			}

			//
			// update the Document Type File Format ID node of the response xml with the new mapping (if applicable)  
			//

			XmlNode documentTypeFileFormatIdNode = doc.SelectSingleNode("/Config/Response/DocumentType/@FileTypeID");
			if (documentTypeFileFormatIdNode is not null)
			{
				UpdateFileFormatXmlNode(documentTypeFileFormatIdNode, mappings);
			}

			//
			// update the Keyword Type ID node of the response xml with the new mapping (if applicable)  
			//

			XmlNode keywordIdNode = doc.SelectSingleNode("/Config/Response/DocumentType/KeywordType/@ID");
			if (keywordIdNode is not null)
			{
				UpdatedKeywordXmlNode(keywordIdNode, mappings);
			}

			//
			// update the Keyword ID token within the request with the new mapping (if applicable)  
			//

			XmlNode requestTextNode = doc.SelectSingleNode("/Config/Request/Text[@parseTokens='true']");
			if (requestTextNode is not null)
			{
				string inputXML = requestTextNode.InnerText;

				// Every mapping is applied, whatever its item type, to tokens of the form K plus a
				// five-digit ID.
				foreach (var kvp in mappings)
				{
					// The ID is zero-padded to five digits, so 42 becomes K00042; IDs above 99999
					// print in full.
					string oldKeywordRecordIdText = $"K{kvp.Key.DatabaseId:00000}";
					string newKeywordRecordIdText = $"K{kvp.Value:00000}";

					// Replacements run one after another, so a new ID equal to a later old ID
					// would be replaced again.
					inputXML = inputXML.Replace(oldKeywordRecordIdText, newKeywordRecordIdText);
				}

				requestTextNode.InnerText = inputXML;
			}

			// OuterXml reserializes the whole document, so formatting may differ from the input
			// even with no mappings.
			return doc.OuterXml;
		}
	}
}
