/*
 * Supplies this rule's configuration service on top of the generic WorkView base, passing the
 * module and task type service through and declaring that the rule works with property bags.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Rules.WorkViewObjectExists
{
	internal class ConfigurationService
		: WorkviewConfigurationServiceBase<Configuration>
	{
		#region Construction

		public ConfigurationService(
            ConfigurationModule module,
			ITaskTypeService taskTypeService)
			: base(module, taskTypeService)
		{
		}
		#endregion // Construction

		public override bool SupportsPropertyBags
		{
			get { return true; }
		}

		/// <summary>
		/// New rules start with saving the object ID switched off.
		/// </summary>
		public override void SetDefaultConfiguration(ConfigurationArgs args)
		{
			// This literal key has to match nameof(Configuration.SaveObjectIDToProperty), which
			// the report service reads to decide whether to list the property name setting.
			args.Configuration.Set("SaveObjectIDToProperty", false);
		}
	}
}
