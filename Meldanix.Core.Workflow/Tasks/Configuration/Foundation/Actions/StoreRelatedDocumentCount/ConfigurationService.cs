/*
 * Supplies defaults for the store-related-document-count action. The only default set is the
 * related configuration built by CreateRelatedTaskConfiguration.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.StoreRelatedDocumentCount;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.StoreRelatedDocumentCount
{
	internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
	{
		public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService) { }

		override public void SetDefaultConfiguration(ConfigurationArgs args)
		{
			args.Configuration.RelatedConfiguration = CreateRelatedTaskConfiguration(args);
		}
	}
}
