/*
 * Builds the configuration report rows for the replace-approval-user action from its stored
 * settings. Two name-value rows come first, for life cycle and approval queue. Two sections
 * follow: one for the approver being replaced and one for the replacement. In each section a type
 * row names the chosen mode, followed by rows for the settings that mode uses. Missing type
 * settings fall back to the same defaults that ConfigurationService writes. Repository-backed IDs
 * are resolved through ConfigReportSettingNameValuePair.CreateAsync.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.WAM.Actions.ReplaceApprovalUser;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.ReplaceApprovalUser
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        /// <summary>
        /// Items are added in a fixed order: life cycle, queue, replaced-approver section, then
        /// replace-with section.
        /// </summary>
        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var items = new List<ConfigReportSetting>();

            // The TryGetValue result is ignored here and for the queue below, so both rows are
            // always added, even when the setting is absent, using whatever the out parameter
            // holds.
            args.Configuration.TryGetValue("LifeCycleID", out Meldanix.Common.Core.Configuration.ItemID lifeCycleID);
            items.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_RC_LIFECYCLE"),
                                                                         args.Repository,
                                                                         lifeCycleID));
            args.Configuration.TryGetValue("QueueID", out Meldanix.Common.Core.Configuration.ItemID queueID);
            items.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_RC_APPROVAL_QUEUE"),
                                                                         args.Repository,
                                                                         queueID));

            // With no stored ReplacedApproverType the report shows CurrentUser, which matches the
            // default set by ConfigurationService.
            if (!args.Configuration.TryGetValue("ReplacedApproverType", out long replacedApproverType))
            {
                replacedApproverType = (long)TaskConfiguration.ReplacedApproverTypeEnum.CurrentUser;
            }

            ConfigReportSettingSection replacedApproverSection = new ConfigReportSettingSection(Strings.GetString("STR_OS_REPLACED_APPROVER"));
            // A stored value that matches none of the four cases adds no rows, but the empty
            // section is still added below.
            switch ((TaskConfiguration.ReplacedApproverTypeEnum)replacedApproverType)
            {
                case TaskConfiguration.ReplacedApproverTypeEnum.CurrentUser:
                    replacedApproverSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_TYPE"),
                                                                                           Strings.GetString("STR_OS_CURRENT_USER")));
                    break;
                case TaskConfiguration.ReplacedApproverTypeEnum.PromptForApprover:
                    replacedApproverSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_TYPE"),
                                                                                           Strings.GetString("STR_OS_PROMPT_FOR_APPROVER")));
                    break;
                case TaskConfiguration.ReplacedApproverTypeEnum.GetApproverFromKey:
                    replacedApproverSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_TYPE"),
                                                                                           Strings.GetString("STR_OS_GET_APPROVER_FROM_KEY")));

                    // A keyword type row is always present in this mode. When KeywordTypeID is
                    // stored it is resolved through the repository; otherwise an empty value is
                    // shown.
                    if (args.Configuration.TryGetValue("KeywordTypeID", out Meldanix.Common.Core.Configuration.ItemID keywordTypeID))
                    {
                        replacedApproverSection.Items.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_RC_KEYWORDTYPE"),
                                                                                                              args.Repository,
                                                                                                              keywordTypeID));
                    }
                    else
                    {
                        replacedApproverSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_KEYWORDTYPE"),
                                                                                               string.Empty));
                    }
                    break;
                case TaskConfiguration.ReplacedApproverTypeEnum.GetApproverFromProperty:
                    replacedApproverSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_TYPE"),
                                                                                           Strings.GetString("STR_OS_GET_APPROVER_FROM_PROPERTY")));
                    // The result is not checked, so a missing property name is shown with whatever
                    // the out parameter holds.
                    args.Configuration.TryGetValue("ReplacedPropertyName", out string replacedPropertyName);
                    replacedApproverSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_PROPERTY"),
                                                                                           replacedPropertyName));
                    break;
            }

            items.Add(replacedApproverSection);

            // With no stored ApproverType the report shows PromptForApprover, which matches the
            // default set by ConfigurationService.
            if (!args.Configuration.TryGetValue("ApproverType", out long approverType))
            {
                approverType = (long)TaskConfiguration.ApproverTypeEnum.PromptForApprover;
            }

            var replaceWithSection = new ConfigReportSettingSection(Strings.GetString("STR_OS_REPLACE_WITH"));
            // As with the replaced approver, an unrecognized value leaves this section with no
            // rows.
            switch ((TaskConfiguration.ApproverTypeEnum)approverType)
            {
                case TaskConfiguration.ApproverTypeEnum.PromptForApprover:
                    replaceWithSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_TYPE"),
                                                                                      Strings.GetString("STR_OS_PROMPT_FOR_APPROVER")));
                    // A missing PromptUserOnly is shown as the out parameter's value.
                    // ConfigurationService stores true by default, so a fresh configuration shows
                    // the box ticked.
                    args.Configuration.TryGetValue("PromptUserOnly", out bool isPromptUserOnly);
                    replaceWithSection.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_APPROVAL_USER_ONLY"),
                                                                                 isPromptUserOnly));
                    break;
                case TaskConfiguration.ApproverTypeEnum.User:
                    replaceWithSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_TYPE"),
                                                                                      Strings.GetString("STR_OS_APPROVAL_USER")));
                    // As with the keyword type, a user row is always added in this mode: resolved
                    // when UserID is stored, empty otherwise.
                    if (args.Configuration.TryGetValue("UserID", out Meldanix.Common.Core.Configuration.ItemID itemID))
                    {
                        replaceWithSection.Items.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_OS_APPROVAL_USER"),
                                                                                                        args.Repository,
                                                                                                        itemID));
                    }
                    else
                    {
                        replaceWithSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_APPROVAL_USER"),
                                                                                          string.Empty));
                    }
                    break;
                case TaskConfiguration.ApproverTypeEnum.Role:
                    replaceWithSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_TYPE"),
                                                                                      Strings.GetString("STR_OS_APPROVAL_ROLE")));
                    // The Role case follows the same pattern as the User case, using RoleID.
                    if (args.Configuration.TryGetValue("RoleID", out Meldanix.Common.Core.Configuration.ItemID roleID))
                    {
                        replaceWithSection.Items.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_OS_APPROVAL_ROLE"),
                                                                                                        args.Repository,
                                                                                                        roleID));
                    }
                    else
                    {
                        replaceWithSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_APPROVAL_ROLE"),
                                                                                          string.Empty));
                    }
                    break;
            }
            items.Add(replaceWithSection);

            // The list always holds exactly four entries, whatever the configuration contains.
            return items;
        }
    }
}
