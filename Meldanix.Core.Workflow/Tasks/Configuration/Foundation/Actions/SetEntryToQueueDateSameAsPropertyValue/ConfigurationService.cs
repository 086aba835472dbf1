/*
 * Configuration service for this action that keeps the base behaviour and declares support for
 * property bags.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetEntryToQueueDateSameAsPropertyValue;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetEntryToQueueDateSameAsPropertyValue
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
		/// Enables property bag support, which this property-driven action relies on.
		/// </summary>
		public override bool SupportsPropertyBags => true;

		#endregion /Public Properties
	}
}
