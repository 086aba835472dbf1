/*
 * Seeds a new purge-cache task's configuration with the CacheID, HighWaterMark and LowWaterMark
 * keys, which the report and validation services read back.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.PurgeCache
{
	using Meldanix.Common.Core.Configuration;
	using Meldanix.Common.Core.Workflow.Tasks;
	using Meldanix.Workflow.Tasks;

	//Only deprecated Task Types use this class, thus it should be [Excluded]
	[System.Diagnostics.CodeAnalysis.SuppressMessage("PublicInternal", "PC1000:Reachable API classes (public/interface/protected) cannot have failing tests.", Justification = "Not used by non-deprecated Task Types.")]
	internal class ConfigurationService : ConfigurationServiceBase<Meldanix.Workflow.Tasks.Actions.PurgeCache.TaskConfiguration>
	{
		public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
		{
		}

		/// <summary>
		/// The 0L literals keep the stored values typed as long. This matches the long reads done
		/// with TryGetValue in the report service.
		/// </summary>
		public override void SetDefaultConfiguration(ConfigurationArgs args)
		{
			args.Configuration.Set("CacheID", ItemID.None);
			args.Configuration.Set("HighWaterMark", 0L);
			args.Configuration.Set("LowWaterMark", 0L);
		}
	}
}
