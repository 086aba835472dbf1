/*
 * Builds the report rows for a set-property-to-repository-value action. It first converts the
 * stored studio configuration into the action's typed TaskConfiguration, then reports the property
 * name and the repository value. The repository value is turned into an ItemID of type
 * RepositoryValue and resolved through the repository for display.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetPropertyToRepositoryValue
{
    using Meldanix.Common.Core.Configuration;
    using Meldanix.Common.Core.Repository;
    using Meldanix.Common.Core.Repository.ConfigReport;
    using Meldanix.Common.Core.Workflow;
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Configuration.Repository.ConfigReport;
    using Meldanix.Localization;
    using Meldanix.Workflow.Tasks;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public async override Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            List<ConfigReportSetting> items = new List<ConfigReportSetting>();

            Meldanix.Workflow.Tasks.Actions.SetPropertyToRepositoryValue.TaskConfiguration config = new Meldanix.Workflow.Tasks.Actions.SetPropertyToRepositoryValue.TaskConfiguration();
            // The conversion fills the typed PropertyName and RepositoryValueID that the rows
            // below read, so it must run before them.
            config.ConvertFromStudioTaskConfiguration(TaskConfigurationSerializationContext.Instance, args.Configuration);

            items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_PROPERTY"), config.PropertyName));

            // The stored ID is wrapped as a RepositoryValue item, so the report resolves it
            // against that item type.
            ItemID ri = new ItemID(RepositoryItemType.RepositoryValue, config.RepositoryValueID);
            items.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_RC_REPOSITORY_VALUE"), (IRepository)args.Repository, ri));

            return items;
        }
    }
}
