/*
 * Writes the default configuration for a new purge-document task: PurgeAllDocuments is set to
 * false and BreakProcessing to true. These are the two keys the report service reads.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.PurgeDocument
{
	using Meldanix.Common.Core.Workflow.Tasks;
	using Meldanix.Workflow.Tasks;

	//Only deprecated Task Types use this class, thus it should be [Excluded]
	[System.Diagnostics.CodeAnalysis.SuppressMessage("PublicInternal", "PC1000:Reachable API classes (public/interface/protected) cannot have failing tests.", Justification = "Not used by non-deprecated Task Types.")]
	internal class ConfigurationService : ConfigurationServiceBase<Meldanix.Workflow.Tasks.Actions.PurgeDocument.TaskConfiguration>
	{
		public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
		{
		}

		/// <summary>
		/// With these defaults, the report shows the eForm-only purge type label and a checked box
		/// under STR_OS_ABORT_PROCESSING_AFTER_PURGE.
		/// </summary>
		public override void SetDefaultConfiguration(ConfigurationArgs args)
		{
			args.Configuration.Set("PurgeAllDocuments", false);
			args.Configuration.Set("BreakProcessing", true);
		}
	}
}
