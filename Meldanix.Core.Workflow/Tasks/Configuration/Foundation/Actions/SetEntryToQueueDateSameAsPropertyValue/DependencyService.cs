/*
 * Reports the one property name this action reads, so dependency tracking can see it. Nothing is
 * reported when the name is missing or blank.
 */
using System.Collections.Generic;

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetEntryToQueueDateSameAsPropertyValue;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetEntryToQueueDateSameAsPropertyValue
{
	internal class DependencyService : DependencyServiceBase
	{
		#region Constructors

		public DependencyService(ConfigurationModule module)
			: base(module)
		{ }

		#endregion /Constructors

		#region Public Methods

		public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
		{
			// An iterator that yields zero or one name; blank names are skipped so that "" or
			// whitespace is never reported as a dependency.
			if (configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.PropertyName, out string propertyName)
				&& !string.IsNullOrWhiteSpace(propertyName))
			{
				yield return propertyName;
			}
		}

		#endregion /Public Methods
	}
}
