using System.Collections.Generic;
using System.Xml;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.ChangeControl.Engine;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Configuration.Repository;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CallWCFService
{
	internal class ImportExportXmlService : ImportExportXmlServiceBase
	{
		public ImportExportXmlService(ConfigurationModule module)
			: base(module)
		{
		}

		/// <summary>
		/// Same scan as the dependency service, but a HashSet drops repeated IDs.
		/// </summary>
		public override IEnumerable<ItemID> GetDependenciesFromXml(string xml, string dataSource, long xmlItemID)
		{
			var dependencies = new HashSet<ItemID>();
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				SecureXmlDocument.SecureLoadXml(doc, xml);
				foreach (XmlNode keywordNode in doc.SelectNodes("//Mapping/Keyword"))
				{
					dependencies.Add(Meldanix.Configuration.Repository.Utility.GetPropertyAsItemID(RepositoryItemType.Keyword, keywordNode.InnerText));
				}

				// Parse Value nodes that have the 'parseTokens' attribute, and find dependencies with tokens
				foreach (XmlNode valueNode in doc.SelectNodes("//Mapping/Value[@parseTokens='true']"))
				{
					dependencies.AddRange(DependencyServiceBase.GetDependenciesFromTokens(valueNode.InnerText));
				}
			}
			catch
			{
				// Swallow errors in this method because this method would only be used get dependencies.  If dependencies
				// could not be retrieved then the package might not have all of the needed dependencies.  But, any
				// errors with needed dependencies would be caught during import.
			}
			return dependencies;
		}

		/// <summary>
		/// Rewrites keyword IDs and token IDs to their imported IDs; on any error the input XML is
		/// returned unchanged.
		/// </summary>
		public override string UpdateXmlDependencies(IDictionary<ImportId, long> mappings, string xml, string dataSource, IEnumerable<ImportRow> importRows, ImportRow xmlItem)
		{
			try
			{
				XmlDocument doc = new XmlDocument() { XmlResolver = null };
				SecureXmlDocument.SecureLoadXml(doc, xml);
				foreach (XmlNode keywordNode in doc.SelectNodes("//Mapping/Keyword"))
				{
					UpdatedKeywordXmlNode(keywordNode, mappings);
				}

				// Update all value nodes that have tokens
				foreach (XmlNode valueNode in doc.SelectNodes("//Mapping/Value[@parseTokens='true']"))
				{
					string newValue = valueNode.InnerText;
					foreach (var mapping in mappings)
					{
						// Tokens must have at least 5 digits
						string originalId = string.Format("K{0:00000}", mapping.Key.DatabaseId);
						string importedId = string.Format("K{0:00000}", mapping.Value);
						// Mappings are applied one after another, so an ID produced by one
						// replacement can be replaced again by a later mapping whose original ID
						// matches it.
						newValue = newValue.Replace(originalId, importedId);
					}

					valueNode.InnerText = newValue;
				}

				return doc.DocumentElement.OuterXml;
			}
			catch
			{
				// Swallow
			}
			return xml;
		}
	}
}
