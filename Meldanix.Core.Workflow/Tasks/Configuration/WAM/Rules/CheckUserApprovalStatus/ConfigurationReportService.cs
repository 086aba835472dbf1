/*
 * Builds the rows of the configuration report for the user-approval-status rule. Rows are added in
 * order: approval process, status to check, then at most one row saying where the user comes from.
 * UserFromType chooses that last row: 1 is the current approval process user, 2 is a keyword type
 * in the document, 3 is a named property. The TryGetValue results are ignored throughout, so a
 * missing key is reported with its type's default value instead of failing.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Rules.CheckUserApprovalStatus
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public async override Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var configReportSettingList = new List<ConfigReportSetting>();

            // A missing ProcessID leaves processID at its default, and CreateAsync receives it
            // unchanged.
            args.Configuration.TryGetValue("ProcessID", out Meldanix.Common.Core.Configuration.ItemID processID);
            // CreateAsync is given the repository, apparently so it can look up a display value
            // for the process ID.
            configReportSettingList.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_OS_APPROVAL_PROCESS"), args.Repository, processID));

            args.Configuration.TryGetValue("Status", out long status);
            // A missing Status reads as 0 and is cast to ApprovalStatusType unchanged. The three
            // pairs supply the labels for Pending, Approved and Rejected.
            configReportSettingList.Add(new ConfigReportSettingEnumNameValue<ApprovalStatusType>(Strings.GetString("STR_RC_STATUS"), (ApprovalStatusType)status, new[]
            {
                new KeyValuePair<ApprovalStatusType, string>(ApprovalStatusType.Pending, Strings.GetString("STR_RC_PENDING")),
                new KeyValuePair<ApprovalStatusType, string>(ApprovalStatusType.Approved, Strings.GetString("STR_RC_APPROVED")),
                new KeyValuePair<ApprovalStatusType, string>(ApprovalStatusType.Rejected, Strings.GetString("STR_RC_REJECTED")),
            }));

            // A missing or unknown UserFromType (for example 0 or 4) matches none of the branches
            // below, so the report gets no user row.
            args.Configuration.TryGetValue("UserFromType", out long userFromType);
            // Approval Process User
            if (userFromType == 1)
            {
                configReportSettingList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_USER"), Strings.GetString("STR_OS_CURRENT")));
            }

            // Keyword Type in Current Document
            if (userFromType == 2)
            {
                // If the KeywordTypeID lookup returns null or anything other than a
                // RepositoryItem, the type pattern fails. The row then shows an empty keyword name
                // instead of throwing.
                string keywordType = (await GetRepositoryItemFromConfigItemIDAsync(args, "KeywordTypeID")) is RepositoryItem item
                    ? await item.GetDisplayNameAsync()
                    : string.Empty;
                configReportSettingList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_USER"), Strings.GetString("STR_FROM_KEYWORD_PARAM", keywordType)));
            }
            // Property Name
            else if(userFromType == 3)
            {
                // A missing PropertyName stays null and is formatted into the text as is.
                args.Configuration.TryGetValue("PropertyName", out string propertyName);
                configReportSettingList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_USER"), Strings.GetString("STR_FROM_PROPERTY_PARAM", propertyName)));
            }

            return configReportSettingList;
        }
    }
}
