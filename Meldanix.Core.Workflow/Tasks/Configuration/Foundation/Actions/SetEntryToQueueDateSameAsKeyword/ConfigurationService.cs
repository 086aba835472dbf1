/*
 * Configuration service for this action that uses the base behaviour and only declares that the
 * task supports property bags.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetEntryToQueueDateSameAsKeyword;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetEntryToQueueDateSameAsKeyword
{
    internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
	{
		#region Constructors

		public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
			: base(module, taskTypeService)
		{ }

		#endregion /Constructors

		#region Public Properties

		/// <summary>
		/// Enables property bag support, which the keyword-type-from-property option of this action
		/// draws on.
		/// </summary>
		public override bool SupportsPropertyBags => true;

		#endregion /Public Properties
	}
}
