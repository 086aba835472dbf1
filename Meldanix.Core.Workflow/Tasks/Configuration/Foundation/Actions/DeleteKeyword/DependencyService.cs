/*
 * Reports which workflow property the delete-keyword action depends on. The stored property name
 * is yielded once when it is present and not blank, whatever the use-property-name flag says;
 * otherwise nothing is yielded.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DeleteKeyword
{
	internal class DependencyService : DependencyServiceBase
	{
		public DependencyService(ConfigurationModule? module)
			: base(module)
		{ }

		public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
		{
			if (configuration.TryGetValue(Meldanix.Workflow.Tasks.Actions.DeleteKeyword.TaskConfiguration.ConfigPropertyName, out string propertyName) && !string.IsNullOrWhiteSpace(propertyName))
			{
				yield return propertyName;
			}
		}
	}
}
