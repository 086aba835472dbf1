/*
 * Configuration service for push-document-into-cache that adds nothing to its base. The generic
 * argument fixes the typed TaskConfiguration, and since SetDefaultConfiguration is not overridden,
 * no CacheID default is written here.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.PushDocumentIntoCache
{
	using Meldanix.Common.Core.Workflow.Tasks;
	using Meldanix.Workflow.Tasks;

	//Only deprecated Task Types use this class, thus it should be [Excluded]
	[System.Diagnostics.CodeAnalysis.SuppressMessage("PublicInternal", "PC1000:Reachable API classes (public/interface/protected) cannot have failing tests.", Justification = "Not used by non-deprecated Task Types.")]
	internal class ConfigurationService : ConfigurationServiceBase<Meldanix.Workflow.Tasks.Actions.PushDocumentIntoCache.TaskConfiguration>
	{
		public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
		{
		}
	}
}
