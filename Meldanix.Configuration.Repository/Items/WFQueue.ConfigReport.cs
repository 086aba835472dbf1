/*
 * Builds the configuration report entries for a work queue as an ordered list of report settings:
 * name/value pairs, check boxes, labelled enum values, lists and nested sections. The entries go
 * into the list in the order they are appended. The queue's life cycle is read first to find the
 * workflow content type provider. That provider is used twice: for the custom sort choices and,
 * near the end, for the monitoring settings. The report options decide whether documentation and
 * user group entries appear. The queue's own flags decide which other entries appear: generic or
 * not, approval queue, MRM licensing and load balancing.
 */
using Meldanix.Common;
using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Localization;
using FenteLor;
using Meldanix.Workflow.Cca;
using Meldanix.Unity;
using MRMQueueType = Meldanix.Configuration.Repository.MRMQueueType;
using Meldanix.Common.Core.Repository.Items;
using Microsoft.Extensions.Logging.Abstractions;
using Meldanix.Common.Core.Configuration;
using System.Threading.Tasks;
using System.Threading;
using System.Collections.Generic;
using Meldanix.Logging;
using System.Linq;
using Meldanix.Configuration.Repository.Interfaces;
using System.Diagnostics.CodeAnalysis;
using Meldanix.Common.Core.Repository.ConfigReport;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Represents a Work Queue object
    /// </summary>
    public partial class WFQueue : RepositoryItem<lcstate>, ILifeCycleScope, IConfigReportItem
    {
        /// <summary>
        /// Each helper call appends its entries to the list immediately. Moving a block therefore
        /// changes where its entries appear in the returned list. The path parameter is not read in
        /// this method.
        /// </summary>
        async Task<IEnumerable<ConfigReportSetting>> IConfigReportItem.GetSettingItemsAsync(RepositoryPath path, ConfigReportOptions options)
        {
            // The value 20 is only the starting capacity. The list grows as needed, and this
            // method can add well over 20 entries.
            List<ConfigReportSetting> settingsList = new List<ConfigReportSetting>(20);

            // The lifecycle is fetched with a default token, so this lookup cannot be cancelled.
            // The later check on the content type reads the LifeCycle property instead of this
            // local.
            WFLifeCycle lifeCycle = await GetLifeCycleAsync(default(CancellationToken));
            Meldanix.Common.Core.Workflow.Tasks.IWFContentTypeProvider workflowContentTypeProvider = null;
            // This uses the Try pattern. If no provider is registered for the content type, the
            // variable stays null, the custom sort choices are skipped, and the monitoring helper
            // still receives the null.
            Repository.WorkflowGlobals.TaskManagerService.TryGetContentTypeProvider(lifeCycle.ContentType, out workflowContentTypeProvider);

            // Documentation is fetched only when the options ask for it. Text that is null, empty
            // or only whitespace adds no entry, so the report never shows a blank overview.
            if (options.IncludeOverviewItemDocumentation)
            {
                var doc = await GetDocumentationAsync(DocumentationType.Overview);
                if (!string.IsNullOrWhiteSpace(doc))
                {
                    settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_OVERVIEW"), doc));
                }
            }

            // This follows the same rule as the overview block, using the Details documentation
            // type and its own label.
            if (options.IncludeDetailsItemDocumentation)
            {
                var doc = await GetDocumentationAsync(DocumentationType.Details);
                if (!string.IsNullOrWhiteSpace(doc))
                {
                    settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_DETAILS"), doc));
                }
            }

            // Description and help text are plain properties. Each is listed only when it holds
            // non-blank text.
            if (!string.IsNullOrWhiteSpace(Description))
            {
                settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_DESCRIPTION"), Description));
            }

            if (!string.IsNullOrWhiteSpace(HelpText))
            {
                settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_HELP_TEXT"), HelpText));
            }

            // Only approval queues add these five entries. Each referenced ID is turned into a
            // name/value pair through the repository by CreateAsync.
            WFApprovalQueue approvalQueue = this as WFApprovalQueue;
            if (approvalQueue != null)
            {
                settingsList.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_RC_APPROVAL_PROCESS"), Repository, approvalQueue.ApprovalProcessID));
                settingsList.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_RC_APPROVED_QUEUE"), Repository, approvalQueue.ApprovedQueueID));
                settingsList.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_RC_REJECTED_QUEUE"), Repository, approvalQueue.RejectedQueueID));
                settingsList.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_RC_DEFAULT_QUEUE"), Repository, approvalQueue.DefaultDestinationQueueID));
                settingsList.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_RC_AUTO_APPROVED_QUEUE"), Repository, approvalQueue.AutoApprovedQueueID));
            }

            // The option check boxes go into one named section. That section joins the list only
            // after all of its items are in place.
            var optionsSection = new ConfigReportSettingSection(Strings.GetString("STR_RC_OPTIONS"));
            optionsSection.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_DBLCLK_BEGINS_USER_WORK"), IsDoubleClickExecution));
            optionsSection.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_OS_HIDE_COUNT"), HideCount));
            optionsSection.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_OS_EXCLUSIVE_VIEWING"), IsExclusiveView));
            optionsSection.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_DISABLE_LOGGING"), DisableLogging));
            optionsSection.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_OS_AUTOFEED"), IsAutoFeed));

            // Auto ownership is listed only for a generic queue where that feature is enabled. For
            // other queues, the setting does not appear at all, checked or unchecked.
            if (IsGeneric && IsAutoOwnershipEnabled)
            {
                optionsSection.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_OS_AUTO_OWNERSHIP"), IsAutoOwnership));
            }

            // Take/release ownership follows the same rule as auto ownership: generic queue and
            // feature enabled.
            if (IsGeneric && IsTakeReleaseOwnershipAllowedEnabled)
            {
                optionsSection.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_OS_WF_ALLOW_TAKE_RELEASE_OWNERSHIP"), IsTakeReleaseOwnershipAllowed));
            }

            optionsSection.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_HIDDEN"), Hidden));
            optionsSection.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_OS_AUTOSELECT_NEXT_ITEM"), IsAutoSelectNextDocument));
            optionsSection.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_OS_AVAIL_IN_COMBINED_VIEW"), AvailableInCombinedView));
            optionsSection.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_OS_EXEC_FILTERRULE_AGAINST_RELITEM"), ExecFilterRuleAgainstRelatedItemSelection));
            optionsSection.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_RESPECT_SECURITY_KEYWORDS"), RespectSecurityKeywords));

            // The document types for security keywords are listed only when the queue respects
            // security keywords. Their display names are collected in the order the lookup returns
            // them.
            if (RespectSecurityKeywords)
            {
                var docTypes = new List<string>();
                IEnumerable<DocumentType> docTypesResult = await GetRespectSecurityKeywordsDocumentTypesAsync(CancellationToken.None);
                foreach (DocumentType dt in docTypesResult)
                {
                    docTypes.Add(dt.DisplayName);
                }

                // If the lookup returns no types, the report shows a single "none" value under the
                // same label instead of an empty list.
                if (docTypes.Count > 0)
                {
                    optionsSection.Items.Add(new ConfigReportSettingList(Strings.GetString("STR_SECURITY_KEYWORD_DOCUMENT_TYPES"), docTypes));
                }
                else
                {
                    optionsSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_SECURITY_KEYWORD_DOCUMENT_TYPES"), Strings.GetString("STR_RC_NONE")));
                }
            }

            // The institutional flag is shown only at the enterprise or institution level. At any
            // other level, it is left out of the section.
            if (Repository.InstitutionLevel == InstitutionLevel.Enterprise || Repository.InstitutionLevel == InstitutionLevel.Institution)
            {
                optionsSection.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_OS_INSTITUTIONAL"), IsInstitutional));
            }
            settingsList.Add(optionsSection);

            // Overriding document modification privilege applies only to non-generic queues. Those
            // queues get a two-checkbox section for primary and work folder documents.
            if (!IsGeneric)
            {
                var overrideSection = new ConfigReportSettingSection(Strings.GetString("STR_RC_OVERRIDE_DOCUMENT_MODIFICATION_PRIVILEGE"));
                overrideSection.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_FOR_PRIMARY_DOCUMENT"), OverridePrimaryModificationRights));
                overrideSection.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_FOR_WORK_FOLDER_DOCUMENTS"), OverrideRelatedModificationRights));
                settingsList.Add(overrideSection);
            }

            // A single entry describes what happens for users without rights. It shows the "show
            // disabled icon" text when ShowDisabled is true and the "hide queue" text when it is
            // false.
            settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_IF_USER_DOESNOT_HAVE_RIGHTS"),
                                                       ShowDisabled ? Strings.GetString("STR_RC_SHOW_DISABLED_ICON") : Strings.GetString("STR_RC_HIDE_QUEUE")));

            // MRM settings appear only when MRM is licensed and the queue is not an approval
            // queue. A generic queue also needs the Complete work item type, while a non-generic
            // queue qualifies regardless of content type.
            if (Repository.IsMRMLicensed && !IsApprovalQueue)
            {
                if (!IsGeneric || LifeCycle.ContentType == Meldanix.Workflow.WorkItemType.Complete)
                {
                    settingsList.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_MRM_QUEUE"), IsMRMQueue));

                    if (IsMRMQueue)
                    {
                        // The MRM queue type is shown as one of three labelled enum values. The
                        // type is listed only when the queue is marked as an MRM queue.
                        settingsList.Add(new ConfigReportSettingEnumNameValue<MRMQueueType>(Strings.GetString("STR_MRM_QUEUE_TYPE"), this.MRMQueueType, new KeyValuePair<MRMQueueType, string>(MRMQueueType.None, Strings.GetString("STR_RC_WVC_NONE_ANGLE")),
                                                                                                    new KeyValuePair<MRMQueueType, string>(MRMQueueType.Analysis, Strings.GetString("STR_RC_ANALYSIS")),
                                                                                                    new KeyValuePair<MRMQueueType, string>(MRMQueueType.Coding, Strings.GetString("STR_RC_CODING"))));

                        // The coding completion flag is meaningful only for coding queues, so it
                        // is listed only when the MRM type is Coding.
                        if (this.MRMQueueType == MRMQueueType.Coding)
                        {
                            settingsList.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_CODING_COMPLETION_QUEUE"), MRMCodingCompletionQueue));
                        }
                    }
                }
            }

            // Both branches report the same WorkFolderID. Only the label differs: a generic queue
            // calls it the portfolio type, and any other queue calls it the work folder.
            if (IsGeneric)
            {
                settingsList.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_OS_PORTFOLIO_TYPE"), Repository, WorkFolderID));
            }
            else
            {
                settingsList.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_RC_WORKFOLDER"), Repository, WorkFolderID));
            }

            settingsList.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_RC_DEFAULT_TEMPLATE"), Repository, DefaultTemplateID));

            // The refresh rate is written with its default ToString formatting, so the value is
            // formatted according to the current culture.
            settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_INBOX_REFRESH_RATE_SECONDS"), InboxRefreshRate.ToString()));

            // The four built-in sort choices are always offered. They are the label list used to
            // display the current SortBy value.
            var sortByList = new List<KeyValuePair<QueueSortBy, string>>();
            sortByList.Add(new KeyValuePair<QueueSortBy, string>(QueueSortBy.None, Strings.GetString("STR_RC_WVC_NONE_ANGLE")));
            sortByList.Add(new KeyValuePair<QueueSortBy, string>(QueueSortBy.Name, Strings.GetString("STR_RC_NAME")));
            sortByList.Add(new KeyValuePair<QueueSortBy, string>(QueueSortBy.EntryDate, Strings.GetString("STR_RC_ENTRYDATE")));
            sortByList.Add(new KeyValuePair<QueueSortBy, string>(QueueSortBy.Priority, Strings.GetString("STR_RC_PRIORITY")));
            // Custom sort choices come from the content type provider. Each is added only when the
            // provider supplies a non-blank name, so a provider might add neither, one or both.
            if (workflowContentTypeProvider != null)
            {
                if (!string.IsNullOrWhiteSpace(workflowContentTypeProvider.QueueSortName1))
                {
                    sortByList.Add(new KeyValuePair<QueueSortBy, string>(QueueSortBy.CustomSort1, workflowContentTypeProvider.QueueSortName1));
                }
                if (!string.IsNullOrWhiteSpace(workflowContentTypeProvider.QueueSortName2))
                {
                    sortByList.Add(new KeyValuePair<QueueSortBy, string>(QueueSortBy.CustomSort2, workflowContentTypeProvider.QueueSortName2));
                }
            }
            settingsList.Add(new ConfigReportSettingEnumNameValue<QueueSortBy>(Strings.GetString("STR_RC_SORT_DOCUMENTS_BY"), SortBy, sortByList.ToArray()));
            settingsList.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_SORT_DESCENDING"), SortDescending));

            // User privilege entries are appended as a flat run of settings, directly after the
            // sort order.
            settingsList.AddRange(await GetConfigReportSettingsForUserPrivsAsync(CancellationToken.None));

            // Everything up to the end of this block is reported only for load balanced queues.
            // That covers the type, member type, assignment flags, load balance sections, roles,
            // assignee keyword and logging.
            if (IsLoadBalanced)
            {
                settingsList.Add(new ConfigReportSettingEnumNameValue<LoadBalanceType>(Strings.GetString("STR_RC_LOAD_BALANCE_TYPE"), this.LoadBalanceType,new KeyValuePair<Meldanix.Configuration.Repository.LoadBalanceType, string>(Meldanix.Configuration.Repository.LoadBalanceType.None, Strings.GetString("STR_RC_UNBALANCED")),
                                                                                                new KeyValuePair<Meldanix.Configuration.Repository.LoadBalanceType, string>(Meldanix.Configuration.Repository.LoadBalanceType.InOrder, Strings.GetString("STR_RC_IN_ORDER")),
                                                                                                new KeyValuePair<Meldanix.Configuration.Repository.LoadBalanceType, string>(Meldanix.Configuration.Repository.LoadBalanceType.Priority, Strings.GetString("STR_RC_BY_PRIORITY")),
                                                                                                new KeyValuePair<Meldanix.Configuration.Repository.LoadBalanceType, string>(Meldanix.Configuration.Repository.LoadBalanceType.RulesBased, Strings.GetString("STR_RC_RULES_BASED")),
                                                                                                new KeyValuePair<Meldanix.Configuration.Repository.LoadBalanceType, string>(Meldanix.Configuration.Repository.LoadBalanceType.ShortestQueue, Strings.GetString("STR_RC_SHORTEST_QUEUE")),
                                                                                                new KeyValuePair<Meldanix.Configuration.Repository.LoadBalanceType, string>(Meldanix.Configuration.Repository.LoadBalanceType.AllocatedPercentage, Strings.GetString("STR_RC_ALLOCATED_PERCENTAGE")),
                                                                                                new KeyValuePair<Meldanix.Configuration.Repository.LoadBalanceType, string>(Meldanix.Configuration.Repository.LoadBalanceType.KeywordBased, Strings.GetString("STR_RC_KEYWORD_BASED")),
                                                                                                new KeyValuePair<Meldanix.Configuration.Repository.LoadBalanceType, string>(Meldanix.Configuration.Repository.LoadBalanceType.MatchKeywordToUserName, Strings.GetString("STR_RC_MATCH_KW_TO_USERNAME"))));

                // The member type decides below which further entries apply. Only the User member
                // type adds the logged-in-users flag and the role list.
                settingsList.Add(new ConfigReportSettingEnumNameValue<Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType>(Strings.GetString("STR_LOAD_BAL_MEMBER_TYPE"), LoadBalanceMemberType, new KeyValuePair<Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType, string>(Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.None, Strings.GetString("STR_RC_NONE")),
                                                                                                new KeyValuePair<Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType, string>(Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.User, Strings.GetString("STR_RC_USERS")),
                                                                                                new KeyValuePair<Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType, string>(Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.UserGroup, Strings.GetString("STR_RC_USERGROUPS")),
                                                                                                new KeyValuePair<Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType, string>(Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.Role, Strings.GetString("STR_RC_ROLES"))));

                if (LoadBalanceMemberType == Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.User)
                {
                    // Each case casts LoadBalancing to the class that matches the load balance
                    // type, because only those three classes expose AssignToLoggedInUsers. Any
                    // other type adds no entry here.
                    switch (LoadBalanceType)
                    {
                        case LoadBalanceType.InOrder:
                            settingsList.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_ASSIGN_TO_LOGGED_IN_USERS"), ((LoadBalanceInOrder)LoadBalancing).AssignToLoggedInUsers));
                            break;

                        case LoadBalanceType.ShortestQueue:
                            settingsList.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_ASSIGN_TO_LOGGED_IN_USERS"), ((LoadBalanceShortestQueue)LoadBalancing).AssignToLoggedInUsers));
                            break;

                        case LoadBalanceType.RulesBased:
                            settingsList.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_ASSIGN_TO_LOGGED_IN_USERS"), ((LoadBalanceRulesBased)LoadBalancing).AssignToLoggedInUsers));
                            break;
                    }
                }

                // A section with a blank name is flattened, so its items join the top level of the
                // list. A named section is kept as a nested section.
                foreach (ConfigReportSettingSection section in await GetConfigReportSettingsForLoadBalanceConfigAsync(CancellationToken.None))
                {
                    if (string.IsNullOrWhiteSpace(section.Name))
                    {
                        settingsList.AddRange(section.Items);
                    }
                    else
                    {
                        settingsList.Add(section);
                    }
                }

                if (LoadBalanceMemberType == Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.User)
                {
                    // Roles are listed by display name, in the order GetRolesAsync returns them.
                    settingsList.Add(new ConfigReportSettingList(Strings.GetString("STR_RC_ROLES"), (await LoadBalancing.GetRolesAsync(CancellationToken.None)).Select(o => o.DisplayName)));
                }

                // The assignee keyword type is reported for every load balance type and member
                // type. CreateAsync resolves the ID through the repository.
                ItemID assigneeKeywordTypeID = LoadBalancing.AssigneeKeywordTypeID;
                settingsList.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_RC_KEYWORD_TO_HOLD_ASSIGNEE"), Repository, assigneeKeywordTypeID));

                // The load balance logging check box is left out for MatchKeywordToUserName. Every
                // other load balance type shows it.
                if (LoadBalanceType != LoadBalanceType.MatchKeywordToUserName)
                    settingsList.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_AE_DIAG_ENABLELOGGING"), EnableLBLogging));
            }

            // Coverage, filter and monitoring entries follow load balancing for every queue.
            // Monitoring receives the content type provider looked up at the start, which may be
            // null.
            settingsList.AddRange(await GetConfigReportSettingsForCoverageAsync());
            settingsList.AddRange(await GetConfigReportSettingsForFilterSettingsAsync(CancellationToken.None));
            settingsList.AddRange(await GetConfigReportSettingsForMonitoringAsync(workflowContentTypeProvider));

            // User group access is reported only when the options ask for it. A queue with no
            // groups adds no entry at all, rather than an empty list.
            if (options.IncludeUserGroupAssignments)
            {
                IEnumerable<UserGroup> groups = await GetUserGroupsWithAccessAsync(CancellationToken.None);
                if (groups.Any())
                {
                    settingsList.Add(new ConfigReportSettingList(Strings.GetString("STR_RC_USERGROUPS"), groups.Select(o => o.DisplayName)));
                }
            }

            // ConfigureAwait(false) means the remaining lines may run without the captured
            // context. The transitions helper can return null, and in that case nothing is added.
            ConfigReportSetting transitionSetting = await GetConfigReportSettingForTransitionsAsync(CancellationToken.None).ConfigureAwait(false);
            if (transitionSetting != null)
            {
                settingsList.Add(transitionSetting);
            }

            // The concrete list is returned as the enumerable result. It holds every entry in the
            // order it was appended above.
            return settingsList;
        }
    }
}
