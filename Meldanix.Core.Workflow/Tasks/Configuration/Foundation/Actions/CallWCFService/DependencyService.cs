using System.Collections.Generic;
using System.Threading;
using System.Xml;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CallWCFService
{
	internal class DependencyService : DependencyServiceBase
	{
		public DependencyService(ConfigurationModule module)
			: base(module)
		{
		}

		/// <summary>
		/// Collects keyword IDs and token references from the mapping XML so packages include what
		/// the action uses.
		/// </summary>
		public override System.Threading.Tasks.Task<IEnumerable<ItemID>> GetDependenciesAsync(IRepository repository, ITaskConfiguration configuration, CancellationToken cancellation)
		{
			// Get all the dependencies from keywords and tokens.
			var dependencies = new List<ItemID>();
			try
			{
				XmlDocument doc = new XmlDocument();
				// Turning off the resolver keeps loading from fetching external entities or DTDs.
				doc.XmlResolver = null;
				SecureXmlDocument.SecureLoadXml(doc, configuration.Xml);
				foreach (XmlNode keywordNode in doc.SelectNodes("//Mapping/Keyword"))
				{
					dependencies.Add(Meldanix.Configuration.Repository.Utility.GetPropertyAsItemID(RepositoryItemType.Keyword, keywordNode.InnerText));
				}

				// Parse Value nodes that have the 'parseTokens' attribute, and find dependencies with tokens
				foreach (XmlNode valueNode in doc.SelectNodes("//Mapping/Value[@parseTokens='true']"))
				{
					dependencies.AddRange(GetDependenciesFromTokens(valueNode.InnerText));
				}
			}
			catch
			{
				// Swallow errors in this method because this method would only be used get dependencies.  If dependencies
				// could not be retrieved then the package might not have all of the needed dependencies.  But, any
				// errors with needed dependencies would be caught during import.
			}
			return System.Threading.Tasks.Task.FromResult<IEnumerable<ItemID>>(dependencies);
		}

		/// <summary>
		/// Returns each distinct property name used in the mappings; a parse failure yields an
		/// empty set.
		/// </summary>
		public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
		{
			var elements = new HashSet<string>();
			try
			{
				XmlDocument doc = new XmlDocument() { XmlResolver = null };
				SecureXmlDocument.SecureLoadXml(doc, configuration.Xml);

				foreach (XmlNode valueNode in doc.SelectNodes("//Mapping/Property"))
				{
					elements.Add(valueNode.InnerText);
				}
			}
			catch
			{
				// Swallow errors
			}

			return elements;
		}
	}
}
