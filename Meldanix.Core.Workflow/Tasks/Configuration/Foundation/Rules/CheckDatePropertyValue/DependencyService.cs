using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.CheckDatePropertyValue;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckDatePropertyValue
{
	/// <summary>
	/// Task Type Dependency Service for <see cref="Workflow.Tasks.Rules.CheckDatePropertyValue"/>.
	/// </summary>
	internal class DependencyService : DependencyServiceBase
	{
		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="module">Parent module.</param>
		public DependencyService(ConfigurationModule module) : base(module) { }

		#endregion Constructors

		#region Public Methods

		/// <summary>
		/// Retrieves any property names that are part of the configuration for this task.
		/// </summary>
		/// <param name="configuration">Task Configuration to inspect.</param>
		/// <returns>List of property names.</returns>
		public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
		{
			// A property name counts only when the queue-date flag is present and false. If the
			// flag is absent, the stored name is ignored.
			if (configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.CompareFromQueueDate, out bool compareFromQueueDate))
			{
				if (!compareFromQueueDate && configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.PropertyName, out string propertyName))
				{
					if (!string.IsNullOrWhiteSpace(propertyName))
					{
						yield return propertyName;
					}
				}
			}

			// The against-property is reported only when CompareToProperty is true. It is reported
			// even if an earlier compare-to flag would win in the report, and blank names are
			// skipped.
			if (configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.CompareToProperty, out bool compareToProperty) && compareToProperty &&
				configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.AgainstPropertyName, out string againstPropertyName))
			{
				if (!string.IsNullOrWhiteSpace(againstPropertyName))
				{
					yield return againstPropertyName;
				}
			}
		}

		#endregion Public Methods
	}
}
