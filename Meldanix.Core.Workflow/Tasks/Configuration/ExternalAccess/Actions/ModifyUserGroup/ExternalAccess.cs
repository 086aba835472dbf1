/*
 * Implements the external-access action that sets a user group, configured through a single
 * selectedUserGroup key. ValidationService reports an error when that key is absent.
 * ConfigurationReportService produces one row with the group's name, looked up from the repository
 * by the stored ID. Service returns new instances of these, and of the shared external-access
 * configuration and license services, from its factory overrides.
 */
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Localization;
using Meldanix.Common.Core.Workflow.Enumerations;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ExternalAccess.Actions.ModifyUserGroup
{
    public class Configuration : GenericTaskConfigurationBase
    {
    }

    class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(
            ConfigurationModule module,
            ITaskTypeService taskTypeService
        ) : base(module, taskTypeService)
        {
        }

        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var settingItems = new List<ConfigReportSetting>();

            // Resolves the stored ID to a repository item; if that returns null, the row's value
            // is an empty string rather than a name.
            var selectedUserGroup = await GetRepositoryItemFromConfigItemIDAsync<RepositoryItem>(args, "selectedUserGroup")
                .ConfigureAwait(false);
            settingItems.Add(new ConfigReportSettingNameValuePair(
                Strings.GetString("STR_RC_USERGROUP"),
                selectedUserGroup == null ? string.Empty : await selectedUserGroup.GetNameAsync().ConfigureAwait(false)
            ));

            // The report always has exactly one row, even when no group is configured.
            return settingItems;
        }
    }

    [ExternalAccessCatagory]
    [SupportsWorkItemContentType(WorkItemType.Entity, 23011)]
    [TaskTypeOwner(TaskTypeOwner.OutsideClient)]
    class Service : ServiceBase
    {
        public const string ACTIONTYPEID = "CC81827C-652E-4DE8-9FE2-B18EEA82AFFD";
        /// <summary>
        /// Localized action name, fetched once when the class is first used.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_RC_SET_USER_GROUP");

        public Service(ConfigurationModule module)
            : base(module, ACTIONTYPEID, ActionName, TaskType.Action)
        {
        }

        public override long HelpTopicID
        {
            get { return 10061; }
        }

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // Uses the shared generic external-access configuration service, typed with this
            // file's empty Configuration.
            return new ExternalAccessConfigurationService<Configuration>(Module, this);
        }

        protected override ITaskTypeLicenseService GetLicenseService()
        {
            return new ExternalAccessLicenseService(Module);
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            // Validation requires only selectedUserGroup.
            return new ValidationService(Module);
        }
    }

    class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module) : base(module)
        {
        }

        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            // Create validation object
            var result = Create<IValidationResult>();

            // Validate configuration contains User Group to apply
            if (!args.Configuration.ContainsKey("selectedUserGroup"))
            {
                // Only the presence of the key is checked, so a key whose value is empty or null
                // passes; the last argument ties the issue to that setting.
                result.AddIssue(
                    ValidationCategories.TaskConfigurationIssue,
                    Strings.GetString("STR_USER_GROUP_NOT_CONFIGURED"),
                    ValidationIssueSeverity.Error,
                    "selectedUserGroup");
            }

            // The check is synchronous, so the result is returned as an already completed task.
            return Task.FromResult(result);
        }
    }
}
