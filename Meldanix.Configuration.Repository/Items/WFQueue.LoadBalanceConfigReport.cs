/*
 * Builds configuration-report entries that describe a workflow queue's load-balancing setup and
 * the transitions into and out of it. The main builder keeps one section per institution, plus a
 * default section keyed by ItemID.None. For each section it asks the helper that matches
 * LoadBalanceType for a settings table, then appends the filtered member list and the default
 * recipient. Each helper returns null when LoadBalancing is not the concrete balancer type it
 * expects, and a null result adds nothing. A separate builder lists the neighbouring queues, and a
 * static delegate maps repository item types to load-balance member types.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Interfaces;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Localization;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.LoadBalancer;

namespace Meldanix.Configuration.Repository.Items
{
    using IQueue = Meldanix.Common.Core.Repository.Items.IQueue;
    public partial class WFQueue : RepositoryItem<lcstate>, ILifeCycleScope, IScope, IRepositoryItem, IComparable<IRepositoryItem>, IWFScope, ILifeCycleOrQueue, IUserGroupAccess, IQueue, ISmallImage, ILargeImage, IItemDocumentation, IConfigReportItem, IItemConfigVersion, IScopedUnder
    {
        /// <summary>
        /// These accessors tie the generic item's ID and name to the statenum and statename fields
        /// of the underlying lcstate record.
        /// </summary>
        private static readonly Func<lcstate, long> fnGetID = o => o.statenum;
        private static readonly Action<lcstate, long> fnSetID = (o, v) => o.statenum = v;
        private static readonly Func<lcstate, string> fnGetName = o => o.statename;
        private static readonly Action<lcstate, string> fnSetName = (o, v) => o.statename = v;

        /// <summary>
        /// Maps a repository item type to the matching load balance member type.
        /// </summary>
        public static Func<RepositoryItemType, LoadBalanceMemberType> GetLbMemberType = repoType =>
        {
            switch (repoType)
            {
                case RepositoryItemType.User:
                    return LoadBalanceMemberType.User;
                case RepositoryItemType.UserGroup:
                    return LoadBalanceMemberType.UserGroup;
            }
            if (repoType == RepositoryItemType.Role)
            {
                return LoadBalanceMemberType.Role;
            }
            // User and UserGroup are handled by the switch and Role by the check above, so any
            // other repository type ends here with an ArgumentException naming the localized type.
            throw new ArgumentException("Unknown load balance member type for: " + repoType.ToLocalizedString());
        };

        private async Task<IEnumerable<ConfigReportSettingSection>> GetConfigReportSettingsForLoadBalanceConfigAsync(CancellationToken cancellation)
        {
            // The sorted dictionary keeps sections ordered by ItemID. The ItemID.None entry is
            // always present and has an empty title; institution sections are added only when
            // institutional settings are possible.
            var instId2SettingList = new SortedDictionary<ItemID, ConfigReportSettingSection>();
            instId2SettingList.Add(ItemID.None, new ConfigReportSettingSection(string.Empty));
            if (CanHaveInstitutionalSettings)
            {
                foreach (var inst in await Repository.GetAllItemsAsync<RepositoryItem>(RepositoryItemType.Institution, cancellation))
                {
                    instId2SettingList.Add(inst.ID, new ConfigReportSettingSection(inst.DisplayName));
                }
            }

            // In institutional mode the ItemID.None section gets no type-specific table, and only
            // institution sections do. Otherwise ItemID.None is the only key, so it receives the
            // table.
            foreach (var institutionID in instId2SettingList.Keys)
            {
                if (CanHaveInstitutionalSettings && institutionID == ItemID.None)
                {
                    continue;
                }

                ConfigReportSetting setting = null;
                // Load-balance types not listed here, such as MatchKeywordToUserName, leave
                // setting null, so the section gets no table in this loop.
                switch (LoadBalanceType)
                {
                    case LoadBalanceType.Priority:
                        setting = await GetConfigReportSettingLoadBalanceConfig_PriorityAsync(institutionID, cancellation);
                        break;
                    case LoadBalanceType.AllocatedPercentage:
                        setting = await GetConfigReportSettingLoadBalanceConfig_AllocPercentageAsync(institutionID, cancellation);
                        break;
                    case LoadBalanceType.KeywordBased:
                        setting = await GetConfigReportSettingLoadBalanceConfig_KWBasedAsync(institutionID, cancellation);
                        break;
                }
                if (setting != null)
                {
                    instId2SettingList[institutionID].Items.Add(setting);
                }
            }

            // The keyword-to-user-name setting does not depend on the institution, so it always
            // goes into the ItemID.None section, even in institutional mode.
            if (LoadBalanceType == LoadBalanceType.MatchKeywordToUserName)
            {
                var setting = await GetConfigReportSettingLoadBalanceConfig_MKW2UNAsync();
                if (setting != null)
                {
                    instId2SettingList[ItemID.None].Items.Add(setting);
                }
            }

            // Add member list
            foreach (var institutionID in instId2SettingList.Keys)
            {
                List<IRepositoryItem> memberList = new List<IRepositoryItem>();

                // The member list is fetched again for every section key. In institutional mode,
                // users are kept only if they are institutional super users or belong to this
                // institution. User groups are kept only if one of their institutions matches and
                // InstitutionLevel is not Strict. Other member kinds are kept for every section.
                foreach (var member in await LoadBalancing.LoadBalanceMembers.GetMembersAsRepositoryItemsAsync(cancellation))
                {
                    // Supports institutional check
                    if (CanHaveInstitutionalSettings)
                    {
                        var user = member as User;
                        if (user != null)
                        {
                            if (user.IsInstitutionalSuperUser || user.InstitutionID == institutionID)
                            {
                                memberList.Add(member);
                            }
                            // This continue stops a rejected user from falling through to the
                            // unconditional add below; the same applies to user groups further
                            // down.
                            continue;
                        }

                        var ug = member as UserGroup;
                        if (ug != null)
                        {
                            if ((await ug.GetInstitutionsAsync(cancellation)).Any(o => o.ID == institutionID) && Repository.InstitutionLevel != InstitutionLevel.Strict)
                            {
                                memberList.Add(member);
                            }
                            continue;
                        }
                    }

                    memberList.Add(member);
                }


                // A section whose filter leaves no members gets no members entry at all.
                if (memberList.Any())
                {
                    instId2SettingList[institutionID].Items.Add(new ConfigReportSettingList(Strings.GetString("STR_RC_MEMBERS"), memberList.Select(o => o.DisplayName)));
                }
            }

            // Add default recipient
            foreach (var institutionID in instId2SettingList.Keys)
            {
                // When institution sections exist, the ItemID.None section is skipped and each
                // institution gets its own default recipient. For example, two institutions give a
                // Count of 3, so recipients are added for those two only; with no institutions,
                // ItemID.None gets one.
                if (institutionID == ItemID.None && instId2SettingList.Count > 1)
                {
                    continue;
                }
                var defaultRecipientID = LoadBalancing.GetDefaultRecipientID(institutionID);
                instId2SettingList[institutionID].Items.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_RC_DEFAULT_RECIPIENT"), Repository, defaultRecipientID));
            }


            // Sections come back in key order, and a section is returned even if it holds no
            // items.
            return instId2SettingList.Values;
        }

        /// <summary>
        /// Each row shows operator, priority and member. Entries whose member ID no longer resolves
        /// are skipped, so the table can have zero rows and is still returned and added.
        /// </summary>
        private async Task<ConfigReportSetting> GetConfigReportSettingLoadBalanceConfig_PriorityAsync(ItemID institutionID, CancellationToken cancellation)
        {
            if (LoadBalancing is LoadBalancePriority lbPriority)
            {
                var table = new ConfigReportSettingTable((Strings.GetString("STR_LOADBAL_CONFIG")), new string[] { Strings.GetString("STR_RC_OPERATOR"), Strings.GetString("STR_RC_PRIORITY"), Strings.GetString("STR_RC_MEMBER") });
                foreach (var item in lbPriority.GetLoadBalanceInfo(institutionID))
                {
                    var member = await Repository.TryGetRepositoryItemAsync<RepositoryItem>(item.MemberID, cancellation);
                    if (member != null)
                    {
                        table.AddRow(new string[] { Utility.GetOperatorTypeDisplayString(item.Operator), item.Priority.ToString(), member.DisplayName });
                    }
                }

                return table;
            }

            return null;
        }

        /// <summary>
        /// Each row shows the member and its allocated percentage; as in the priority table,
        /// entries with an unresolvable member are dropped and the table is returned even when
        /// empty.
        /// </summary>
        private async Task<ConfigReportSetting> GetConfigReportSettingLoadBalanceConfig_AllocPercentageAsync(ItemID institutionID, CancellationToken cancellation)
        {
            if (LoadBalancing is LoadBalanceAllocatedPercentage lbAllocatedPercentage)
            {
                var table = new ConfigReportSettingTable((Strings.GetString("STR_LOADBAL_CONFIG")), new string[] { Strings.GetString("STR_RC_MEMBER"), Strings.GetString("STR_RC_ALLOCATED_PERCENTAGE") });
                foreach (var item in lbAllocatedPercentage.GetLoadBalanceInfo(institutionID))
                {
                    var assignee = await Repository.TryGetRepositoryItemAsync<RepositoryItem>(item.MemberID, cancellation);
                    if (assignee != null)
                    {
                        table.AddRow(new string[] { assignee.DisplayName, item.Percentage.ToString() });
                    }
                }
                return table;
            }
            return null;
        }


        /// <summary>
        /// A row is added only when both the keyword type and the member resolve. The value is
        /// shown in its normalized form rather than as entered.
        /// </summary>
        private async Task<ConfigReportSetting> GetConfigReportSettingLoadBalanceConfig_KWBasedAsync(ItemID institutionID, CancellationToken cancellation)
        {
            if (LoadBalancing is LoadBalanceKeywordBased lbKewordBased)
            {
                var table = new ConfigReportSettingTable((Strings.GetString("STR_LOADBAL_CONFIG")), new string[] { Strings.GetString("STR_RC_KEYWORD_TYPE"), Strings.GetString("STR_RC_OPERATOR"), Strings.GetString("STR_RC_VALUE"), Strings.GetString("STR_RC_MEMBER") });
                foreach (var item in await lbKewordBased.GetLoadBalanceInfoAsync(institutionID, cancellation))
                {
                    var keywordType = await Repository.TryGetRepositoryItemAsync<RepositoryItem>(item.KeywordTypeID, cancellation);
                    if (keywordType != null)
                    {
                        var assignee = await Repository.TryGetRepositoryItemAsync<RepositoryItem>(item.MemberID, cancellation);
                        if (assignee != null)
                        {
                            table.AddRow(new string[] { keywordType.DisplayName, Utility.GetOperatorTypeDisplayString(item.Operator), item.NormalizedValue, assignee.DisplayName });
                        }
                    }
                }
                return table;
            }
            return null;
        }

        /// <summary>
        /// Produces a single name/value pair that resolves the assignee keyword type ID to a
        /// display value. No cancellation token is passed, and the pair is not scoped to an
        /// institution.
        /// </summary>
        private async Task<ConfigReportSetting> GetConfigReportSettingLoadBalanceConfig_MKW2UNAsync()
        {
            if (LoadBalancing is LoadBalanceMatchKWtoUserName lbMKW2UN)
            {
                return await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_LOADBAL_CONFIG"), Repository, lbMKW2UN.AssigneeKeywordTypeID);
            }
            return null;
        }

        /// <summary>
        /// Targets of this queue's transitions form the "to" list, and transitions with no target
        /// queue are skipped. The "from" list scans every queue in the life cycle, including this
        /// one. A queue is added once for each transition that points here, so it can appear more
        /// than once.
        /// </summary>
        protected async Task<ConfigReportSetting> GetConfigReportSettingForTransitionsAsync(CancellationToken cancellation)
        {
            var queueList = await LifeCycle.GetQueuesAsync(cancellation).ConfigureAwait(false);

            var toQueueList = new List<WFQueue>();
            foreach (var transition in await GetTransitionsAsync(cancellation))
            {
                WFQueue toQueue = await transition.GetToQueueAsync();
                if (toQueue != null)
                {
                    toQueueList.Add(toQueue);
                }
            }

            var fromQueueList = new List<WFQueue>();
            foreach (var queue in queueList)
            {
                foreach (var transition in await queue.GetTransitionsAsync(cancellation))
                {
                    if (await transition.GetToQueueAsync() == this)
                    {
                        fromQueueList.Add(queue);

                    }
                }
            }

            // Returns null when the queue has neither incoming nor outgoing transitions. Otherwise
            // only non-empty lists are added, with the "from" list placed before the "to" list.
            if (toQueueList.Any() || fromQueueList.Any())
            {
                var section = new ConfigReportSettingSection((Strings.GetString("STR_RC_TRANSITIONS")));
                if (fromQueueList.Any())
                {
                    section.Items.Add(new ConfigReportSettingList((Strings.GetString("STR_FROM_QUEUES")), fromQueueList.Select(o => o.DisplayName)));
                }
                if (toQueueList.Any())
                {
                    section.Items.Add(new ConfigReportSettingList((Strings.GetString("STR_TO_QUEUES")), toQueueList.Select(o => o.DisplayName)));
                }
                return section;
            }

            return null;
        }

        public partial class BindingEventArgs : RepositoryItemBindingEventArgs
        {
        }
    }
}
