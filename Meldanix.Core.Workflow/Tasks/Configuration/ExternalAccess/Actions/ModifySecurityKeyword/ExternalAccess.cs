/*
 * Implements the external-access action that sets a security keyword. Its settings are three keys:
 * fieldname, condition and keywordid. ValidationService reports an error for each of fieldname and
 * keywordid that is absent. ConfigurationReportService lists all three and resolves the keyword ID
 * to its name from the repository. Service wires these together with the shared external-access
 * configuration and license services, creating a new object on every factory call.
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

namespace Meldanix.Core.Workflow.Tasks.Configuration.ExternalAccess.Actions.ModifySecurityKeyword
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

            // A missing key leaves fieldName null, and that null is passed through as the row's
            // value.
            args.Configuration.TryGetValue("fieldname", out string fieldName);
            settingItems.Add(new ConfigReportSettingNameValuePair(
                Strings.GetString("STR_RC_USE_THIS_USER_REQUEST_FIELD"),
                fieldName));

            args.Configuration.TryGetValue("condition", out string condition);
            settingItems.Add(new ConfigReportSettingNameValuePair(
                Strings.GetString("STR_RC_CONDITION"),
                condition));

            // Looks up the repository item for the ID saved under keywordid; a null result becomes
            // an empty string below instead of a name.
            var selectedKeyword = await GetRepositoryItemFromConfigItemIDAsync<RepositoryItem>(args, "keywordid")
                .ConfigureAwait(false);
            // Rows come out in a fixed order: request field, then condition, then keyword.
            settingItems.Add(new ConfigReportSettingNameValuePair(
                Strings.GetString("STR_RC_SET_SECURITY_KEYWORD"),
                selectedKeyword == null ? string.Empty : await selectedKeyword.GetNameAsync().ConfigureAwait(false)
            ));

            return settingItems;
        }
    }

    [ExternalAccessCatagory]
    [SupportsWorkItemContentType(WorkItemType.Entity, 23011)]
    [TaskTypeOwner(TaskTypeOwner.OutsideClient)]
    class Service : ServiceBase
    {
        public const string ACTIONTYPEID = "9EC4212C-0227-4531-AF34-54FB10689F60";
        /// <summary>
        /// Uses the same localized string as the report's keyword row label, read once when the
        /// class is first used.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_RC_SET_SECURITY_KEYWORD");

        public Service(ConfigurationModule module)
            : base(module, ACTIONTYPEID, ActionName, TaskType.Action)
        {
        }

        public override long HelpTopicID
        {
            get { return 10062; }
        }

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // Configuration editing goes through the shared ExternalAccessConfigurationService
            // rather than through a class in this file.
            return new ExternalAccessConfigurationService<Configuration>(Module, this);
        }

        protected override ITaskTypeLicenseService GetLicenseService()
        {
            return new ExternalAccessLicenseService(Module);
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            // Validation requires fieldname and keywordid, but not condition.
            return new ValidationService(Module);
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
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

            // Validate configuration contains a user request field name
            if (!args.Configuration.ContainsKey("fieldname"))
            {
                // Only the presence of the key is checked, so a key that holds an empty or null
                // value passes; the last argument names the setting at fault.
                result.AddIssue(
                    ValidationCategories.TaskConfigurationIssue,
                    Strings.GetString("STR_FIELD_NOT_CONFIGURED"),
                    ValidationIssueSeverity.Error,
                    "fieldname");
            }

            // Validate a security keyword was selected
            if (!args.Configuration.ContainsKey("keywordid"))
            {
                // The two checks run independently, so a configuration missing both keys gets two
                // errors.
                result.AddIssue(
                    ValidationCategories.TaskConfigurationIssue,
                    Strings.GetString("STR_KEYWORD_TYPE_WAS_NOT_CONFIGURED"),
                    ValidationIssueSeverity.Error,
                    "keywordid");
            }

            // Nothing here is awaited, so the finished result is wrapped in a completed task.
            return Task.FromResult(result);
        }
    }
}
