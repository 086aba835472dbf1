/*
 * Reports the property names this action depends on. That is the configured keyword-type property
 * name when it is present and not blank, and otherwise nothing.
 */
using System.Collections.Generic;

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetEntryToQueueDateSameAsKeyword;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetEntryToQueueDateSameAsKeyword
{
	internal class DependencyService : DependencyServiceBase
	{
		#region Constructors

		public DependencyService(ConfigurationModule module)
			: base(module)
		{ }

		#endregion /Constructors

		#region Public Methods

		/// <summary>
		/// An iterator, so the configuration is read only when the caller enumerates the result,
		/// and it yields zero or one name.
		/// </summary>
		public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
		{
			// Does not consult IsKwtFromProp, so a stored property name is still reported while
			// the task uses a keyword type ID instead.
			if (configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.KeywordTypePropertyName, out string kwtPropertyName)
				&& !string.IsNullOrWhiteSpace(kwtPropertyName))
			{
				yield return kwtPropertyName;
			}
		}

		#endregion /Public Methods
	}
}
