/*
 * Reports the workflow property the document-type rule depends on. It yields the DocPropertyName
 * value when it is stored and not blank, and yields nothing otherwise.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.CheckDocumentType;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckDocumentType
{
	internal class DependencyService : DependencyServiceBase
	{
		public DependencyService(ConfigurationModule module) : base(module)
		{
		}

		public override IEnumerable<string> GetPropertyNames(Meldanix.Workflow.Tasks.ITaskConfiguration configuration)
		{
			// Only the stored name is checked here, not IsDocFromProp, so a saved name is reported
			// even while the rule uses fixed document types.
			if (configuration.TryGetValue("DocPropertyName", out string propertyName) && !string.IsNullOrWhiteSpace(propertyName))
			{
				yield return propertyName;
			}
		}
	}
}
