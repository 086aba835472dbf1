/*
 * Builds the report rows for an assign-first-approvers task. The first row is the approval
 * process. Then comes either the prompt setting with its users-only flag, or a table of configured
 * approvers. Approver IDs are resolved through the repository to get each display name and whether
 * the item is a user or a role.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.Tasks;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.AssignFirstApprovers
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module,
                                          ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            List<ConfigReportSetting> items = new List<ConfigReportSetting>();

            // process
            ItemID processId;
            // A missing ProcessID still yields a process row, built from the default out value.
            args.Configuration.TryGetValue("ProcessID", out processId);
            items.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_OS_APPROVAL_PROCESS"),
                                                                          args.Repository,
                                                                          processId));

            long approverType;
            // If ApproverType is missing, no approver rows are added at all, and only the process
            // row is returned.
            if (args.Configuration.TryGetValue("ApproverType", out approverType))
            {
                // Prompt mode has no fixed approvers. It reports the prompt text and the
                // PromptUsersOnly flag, which reads false when the key is missing.
                if (approverType == (long)ApproverSourceType.Prompt)
                {
                    items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_APPROVERS"),
                                                                    Strings.GetString("STR_OS_PROMPT_FOR_APPROVERS")));
                    bool promptUsersOnly;
                    args.Configuration.TryGetValue("PromptUsersOnly", out promptUsersOnly);
                    items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_APPROVAL_USERS_ONLY"),
                                                               promptUsersOnly));
                }
                else
                {
                    // Any other approver type gets a two-column table of name and type. The table
                    // is added even when Approvers is missing, in which case it has no rows.
                    ConfigReportSettingTable table = new ConfigReportSettingTable(Strings.GetString("STR_OS_APPROVERS"),
                                                                                   new string[2]
                                                                                   {
                                                                                       Strings.GetString("STR_RC_NAME"),
                                                                                       Strings.GetString("STR_RC_TYPE")
                                                                                   });
                    ItemID[] approvers;
                    if (args.Configuration.TryGetValue("Approvers", out approvers))
                    {
                        foreach (ItemID approver in approvers)
                        {
                            RepositoryItem ri;
                            // IDs the repository cannot resolve are skipped, so the table can be
                            // shorter than the stored array. For example, three IDs with one
                            // unresolvable ID give two rows.
                            if (args.Repository.TryGetRepositoryItem(approver, out ri))
                            {
                                // Any resolved item whose type is not User is labelled as a role.
                                table.AddRow(new string[2]
                                {
                                    await ri.GetDisplayNameAsync(),
                                    ri.RepositoryItemType == RepositoryItemType.User ? Strings.GetString("STR_RC_USER") : Strings.GetString("STR_RC_ROLE")
                                });
                            }
                        }
                    }
                    items.Add(table);
                }
            }
            return (IEnumerable<ConfigReportSetting>)items;
        }
    }
}
