/*
 * Reports the workflow property the document-type-group rule depends on. It yields
 * DocTypeGroupPropertyName when it is stored and not blank, and yields nothing otherwise.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.CheckDocumentTypeGroup;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckDocumentTypeGroup
{
	internal class DependencyService : DependencyServiceBase
	{
		public DependencyService(ConfigurationModule module) : base(module)
		{
		}

		public override IEnumerable<string> GetPropertyNames(Meldanix.Workflow.Tasks.ITaskConfiguration configuration)
		{
			// IsDocTypeGroupFromProp is not consulted, so a saved name is reported even while
			// fixed groups are used.
			if (configuration.TryGetValue("DocTypeGroupPropertyName", out string propertyName) && !string.IsNullOrWhiteSpace(propertyName))
			{
				yield return propertyName;
			}
		}
	}
}
