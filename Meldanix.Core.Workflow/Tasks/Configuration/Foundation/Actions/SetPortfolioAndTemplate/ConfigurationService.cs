/*
 * Gives new set-portfolio-and-template actions their starting configuration: no portfolio type, no
 * folder template and screen refresh not suppressed.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetPortfolioAndTemplate;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetPortfolioAndTemplate
{
	internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
	{
		public ConfigurationService(ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService)
			: base(module, taskTypeService)
		{
		}

		public override void SetDefaultConfiguration(Meldanix.Common.Core.Workflow.Tasks.ConfigurationArgs args)
		{
			Repository repository = (Repository)(object)args.Repository;
			// FromKeyword and KeywordTypeID are not set here, so a new action reads as not taking
			// its template from a keyword.
			args.Configuration.Set("PortfolioTypeID", (IItemID)(object)ItemID.None);
			args.Configuration.Set("FolderTemplateID", (IItemID)(object)ItemID.None);
			args.Configuration.Set("SuppressRefresh", false);
		}
	}
}
