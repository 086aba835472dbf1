/*
 * Builds the configuration report content for a workflow queue. The explicit IConfigReportItem
 * member hands child-item requests on to GetConfigReportChildItemsAsync. Four private async
 * builders each return a flat list of ConfigReportSetting entries, covering user privileges, inbox
 * filters, queue monitoring and coverage. The builders read only the queue's own properties, plus
 * repository lookups for IDs that need a display name. The filter builder always returns entries,
 * and the other three return an empty list when nothing applies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Xml.Serialization;
using static Meldanix.Services.Configuration;
using Meldanix.WorkView.Services;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using FenteLor;
using System.Linq;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Configuration.Repository.Interfaces;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository;
using Meldanix.Types;
using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.Workflow;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Cca;
using Meldanix.Unity.Workflow;
using System.Threading.Tasks;
using System.Threading;

namespace Meldanix.Configuration.Repository.Items
{
    using IQueue = Meldanix.Common.Core.Repository.Items.IQueue;
    /// <summary>
    /// This type is intended for internal Meldanix Software use.
    /// </summary>
    public partial class WFQueue :
        RepositoryItem<lcstate>,
        ILifeCycleScope,
        IWFScope,
        ILifeCycleOrQueue,
        IUserGroupAccess,
        IQueue,
        ISmallImage,
        ILargeImage,
        IItemDocumentation,
        IConfigReportItem,
        IItemConfigVersion
    {
        #region IConfigReportItem Implementation

        /// <summary>
        /// Because this is an explicit interface implementation, it is reachable only through an
        /// IConfigReportItem reference. It forwards the cancellation token unchanged to the queue's
        /// own child-item method.
        /// </summary>
        Task<IEnumerable<IConfigReportItem>> IConfigReportItem.GetChildReportItemsAsync(CancellationToken cancellation)
        {
            return GetConfigReportChildItemsAsync(cancellation);
        }

        /// <summary>
        /// Reverses the per-user privilege records into a per-privilege view. It fetches the
        /// records, collects the holders of each privilege in a dictionary, and then emits one
        /// named list per privilege that has at least one holder, all inside a single section. The
        /// result is empty when there are no records or no record has any flag set.
        /// </summary>
        async Task<IEnumerable<ConfigReportSetting>> GetConfigReportSettingsForUserPrivsAsync(CancellationToken cancellation)
        {
            List<ConfigReportSetting> resultList = new List<ConfigReportSetting>();
            IEnumerable<UserOrGroupQueuePrivileges> privList = await GetUserOrGroupQueuePrivilegesAsync(cancellation);
            // With no privilege records the whole block is skipped and the empty result list is
            // returned.
            if (privList.Any())
            {
                // Only privileges pre-registered here can collect holders. Each value is a
                // HashSet, so adding the same user or group twice for one privilege keeps one
                // entry, as judged by RepositoryItem equality.
                Dictionary<QueuePrivileges, HashSet<RepositoryItem>> priv2List = new Dictionary<QueuePrivileges, HashSet<RepositoryItem>>();
                priv2List.Add(QueuePrivileges.LoadBalancingAdministration, new HashSet<RepositoryItem>());
                priv2List.Add(QueuePrivileges.SeeOtherUsersDocuments, new HashSet<RepositoryItem>());
                priv2List.Add(QueuePrivileges.ExecuteSystemWork, new HashSet<RepositoryItem>());
                priv2List.Add(QueuePrivileges.ExecuteTimerWork, new HashSet<RepositoryItem>());
                priv2List.Add(QueuePrivileges.AdHocRouting, new HashSet<RepositoryItem>());
                priv2List.Add(QueuePrivileges.OverrideAutoFeed, new HashSet<RepositoryItem>());
                // OwnershipAdministration gets a key only on generic queues. On any other queue, a
                // record with that flag set is dropped by addToList, so the privilege never
                // appears in the report.
                if (this.IsGeneric)
                {
                    priv2List.Add(QueuePrivileges.OwnershipAdministration, new HashSet<RepositoryItem>());
                }
                // TryGetValue makes a privilege without a pre-created key a silent no-op rather
                // than a KeyNotFoundException. The IsGeneric check above relies on this.
                Action<QueuePrivileges, RepositoryItem> addToList = (priv, userOrGroup) =>
                {
                    if (priv2List.TryGetValue(priv, out HashSet<RepositoryItem> userOrGroupList))
                    {
                        userOrGroupList.Add(userOrGroup);
                    }
                };

                // One record can grant several privileges. For example, a group with
                // SeeOtherUsersDocuments and AdHocRouting both true is added to two sets and later
                // appears under both headings.
                foreach (UserOrGroupQueuePrivileges userPriv in privList)
                {
                    if (userPriv.LoadBalancingAdministration)
                    {
                        addToList(QueuePrivileges.LoadBalancingAdministration, userPriv.UserOrUserGroup);
                    }
                    if (userPriv.SeeOtherUsersDocuments)
                    {
                        addToList(QueuePrivileges.SeeOtherUsersDocuments, userPriv.UserOrUserGroup);
                    }
                    if (userPriv.ExecuteSystemWork)
                    {
                        addToList(QueuePrivileges.ExecuteSystemWork, userPriv.UserOrUserGroup);
                    }
                    if (userPriv.ExecuteTimerWork)
                    {
                        addToList(QueuePrivileges.ExecuteTimerWork, userPriv.UserOrUserGroup);
                    }
                    if (userPriv.AdHocRouting)
                    {
                        addToList(QueuePrivileges.AdHocRouting, userPriv.UserOrUserGroup);
                    }
                    if (userPriv.OverrideAutoFeed)
                    {
                        addToList(QueuePrivileges.OverrideAutoFeed, userPriv.UserOrUserGroup);
                    }
                    if (userPriv.OwnershipAdministration)
                    {
                        addToList(QueuePrivileges.OwnershipAdministration, userPriv.UserOrUserGroup);
                    }
                }

                ConfigReportSettingSection privSection = new ConfigReportSettingSection(Strings.GetString("STR_RC_USER_PRIVILEGES"));
                // Each dictionary entry becomes at most one ConfigReportSettingList inside the
                // shared privileges section.
                foreach (var privAndUser in priv2List)
                {
                    // Privileges that nobody holds are left out, so the section lists only
                    // privileges that are actually granted.
                    if (privAndUser.Value.Any())
                    {
                        string privString;
                        switch (privAndUser.Key)
                        {
                            case QueuePrivileges.LoadBalancingAdministration:
                                privString = Strings.GetString("STR_OS_QUEUE_ADMINISTRATION");
                                break;
                            case QueuePrivileges.SeeOtherUsersDocuments:
                                privString = Strings.GetString("STR_RC_SEE_OTHER_USERS_DOCUMENTS");
                                break;
                            case QueuePrivileges.ExecuteSystemWork:
                                privString = Strings.GetString("STR_RC_EXECUTE_SYSTEM_WORK");
                                break;
                            case QueuePrivileges.ExecuteTimerWork:
                                privString = Strings.GetString("STR_RC_EXECUTE_TIMER");
                                break;
                            case QueuePrivileges.AdHocRouting:
                                privString = Strings.GetString("STR_RC_ADHOC_ROUTING");
                                break;
                            case QueuePrivileges.OverrideAutoFeed:
                                privString = Strings.GetString("STR_RC_OVERRIDE_AUTOFEED");
                                break;
                            case QueuePrivileges.OwnershipAdministration:
                                privString = Strings.GetString("STR_RC_OWNERSHIP_ADMINISTRATION");
                                break;
                            // Every key added to priv2List has a case above. This fallback to the
                            // enum's name is reached only if a new key is registered without a
                            // matching localized string.
                            default:
                                privString = privAndUser.Key.ToString();
                                break;
                        }

                        // The list holds the display names of the users and groups, projected from
                        // the HashSet, under the localized privilege label.
                        privSection.Items.Add(new ConfigReportSettingList(privString, privAndUser.Value.Select((o) => o.DisplayName)));
                    }
                }

                // Records can exist with every flag false. In that case no list was added, and the
                // empty section is left out instead of being reported.
                if (privSection.Items.Any())
                {
                    resultList.Add(privSection);
                }
            }

            return resultList;
        }

        /// <summary>
        /// Produces the inbox filter settings in a fixed order. The checkbox, default filter, HTML
        /// form and filtered count entries are always present. The list of assigned filters is
        /// inserted after the first checkbox only when UseAssignedInboxFilters is true.
        /// </summary>
        async Task<IEnumerable<ConfigReportSetting>> GetConfigReportSettingsForFilterSettingsAsync(CancellationToken cancellation)
        {
            List<ConfigReportSetting> returnList = new List<ConfigReportSetting>();

            returnList.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_USE_ONLY_SELECTED_FILTERS"), this.UseAssignedInboxFilters));
            if (this.UseAssignedInboxFilters)
            {
                List<string> filterNameList = new List<string>();
                // Display names are awaited one at a time, so the names keep the order in which
                // GetInboxFiltersAsync returns the filters.
                foreach (RepositoryItem inboxFilter in await this.GetInboxFiltersAsync(cancellation))
                {
                    filterNameList.Add(await inboxFilter.GetDisplayNameAsync());
                }

                returnList.Add(new ConfigReportSettingList(Strings.GetString("STR_RC_FILTERS"), filterNameList));
            }
            // CreateAsync resolves the default filter ID against this queue's repository to build
            // the name/value pair, which is why it must be awaited.
            returnList.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_RC_DEFAULT_FILTER"), this.Repository, await this.GetDefaultFilterIDAsync()));
            returnList.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_DISPLAY_HTML_FORM_USED_BY_FILTER"), this.DisplayHTMLInboxFilter));
            returnList.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_DISPLAY_FILTERED_DOCUMENT_COUNT"), this.DisplayFilteredCount));

            return returnList;
        }
        /// <summary>
        /// Builds a single monitoring section that holds up to three subsections: watermarks,
        /// document age and keyword sum. Each subsection is added only when its own settings are
        /// not all at their zero or false defaults. If none qualifies, the returned list is empty.
        /// </summary>
        async Task<IEnumerable<ConfigReportSetting>> GetConfigReportSettingsForMonitoringAsync(IWFContentTypeProvider contentTypeProvider)
        {
            List<ConfigReportSetting> monitoringList = new List<ConfigReportSetting>();

            // Any non-zero watermark threshold, or either log flag, includes the whole watermark
            // block. For example, with only WatermarkLowLog true, the report shows both the high
            // and low subsections, including their zero values.
            bool includeWatermark = this.WatermarkHighWarning != 0 || this.WatermarkHighAlert != 0 || this.WatermarkHighLog ||
                this.WatermarkLowWarning != 0 || this.WatermarkLowAlert != 0 || this.WatermarkLowLog;
            // Only the four numeric age values are checked. Changing just a duration unit while
            // every count stays zero does not add the age block.
            bool includeAge = this.MonitorDocumentAgeWarning != 0 || this.MonitorDocumentAgeAlert != 0 ||
                this.MonitorDocumentAgeToleranceWarning != 0 || this.MonitorDocumentAgeToleranceAlert != 0;
            // The keyword sum block needs a non-null provider that reports keyword content. A null
            // provider excludes the block whatever its settings are, which also keeps the property
            // access below from running on null.
            bool includeKeywordSum = contentTypeProvider != null && contentTypeProvider.IsKeywordContent &&
                (this.MonitorKeywordSumKeywordTypeID != ItemID.None || this.MonitorKeywordSumWarning != 0 || this.MonitorKeywordSumAlert != 0);

            if (includeWatermark || includeAge || includeKeywordSum)
            {
                ConfigReportSettingSection monitoringSection = new ConfigReportSettingSection(Strings.GetString("STR_RC_QUEUE_MONITORING"));
                if (includeWatermark)
                {
                    ConfigReportSettingSection watermarksSection = new ConfigReportSettingSection(Strings.GetString("STR_QUEUE_WATERMARKS"));

                    ConfigReportSettingSection highSection = new ConfigReportSettingSection(Strings.GetString("STR_RC_HIGH"));
                    highSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WARNING"), this.WatermarkHighWarning.ToString()));
                    highSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_ALERT"), this.WatermarkHighAlert.ToString()));
                    highSection.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_LOG"), this.WatermarkHighLog));
                    watermarksSection.Items.Add(highSection);

                    ConfigReportSettingSection lowSection = new ConfigReportSettingSection(Strings.GetString("STR_RC_LOW"));
                    lowSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WARNING"), this.WatermarkLowWarning.ToString()));
                    lowSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_ALERT"), this.WatermarkLowAlert.ToString()));
                    lowSection.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_LOG"), this.WatermarkLowLog));
                    watermarksSection.Items.Add(lowSection);

                    monitoringSection.Items.Add(watermarksSection);
                }

                if (includeAge)
                {
                    // Turns the age unit into a localized word. Any value without a case falls
                    // back to the enum's name.
                    Func<QueueDocumentAgeDurationType, string> durationEnumToString = (dur) =>
                    {
                        switch (dur)
                        {
                            case QueueDocumentAgeDurationType.Minutes:
                                return Strings.GetString("STR_RC_MINUTES2");
                            case QueueDocumentAgeDurationType.Hours:
                                return Strings.GetString("STR_RC_HOURS2");
                            case QueueDocumentAgeDurationType.Days:
                                return Strings.GetString("STR_RC_DAYS");
                            case QueueDocumentAgeDurationType.Weeks:
                                return Strings.GetString("STR_RC_WEEKS");
                            default:
                                return dur.ToString();
                        }
                    };

                    ConfigReportSettingSection ageSection = new ConfigReportSettingSection(Strings.GetString("STR_RC_QUEUE_CONTAINS_DOCS_OLDER_THAN"));

                    ConfigReportSettingSection warningSection = new ConfigReportSettingSection(Strings.GetString("STR_RC_WARNING"));
                    // The label is empty and the value joins the count and unit with a space. For
                    // example, MonitorDocumentAgeWarning 3 with Hours gives "3 " followed by the
                    // localized hours word.
                    warningSection.Items.Add(new ConfigReportSettingNameValuePair(string.Empty,
                        this.MonitorDocumentAgeWarning + " " + durationEnumToString(this.MonitorDocumentAgeWarningDuration)));
                    warningSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_TOLERANCE"), this.MonitorDocumentAgeToleranceWarning.ToString()));
                    ageSection.Items.Add(warningSection);

                    ConfigReportSettingSection alertSection = new ConfigReportSettingSection(Strings.GetString("STR_RC_ALERT"));
                    // The alert row uses the same number-space-unit format as the warning row,
                    // built from the alert count and its own duration unit.
                    alertSection.Items.Add(new ConfigReportSettingNameValuePair(string.Empty,
                        this.MonitorDocumentAgeAlert + " " + durationEnumToString(this.MonitorDocumentAgeAlertDuration)));
                    alertSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_TOLERANCE"), this.MonitorDocumentAgeToleranceAlert.ToString()));
                    ageSection.Items.Add(alertSection);

                    monitoringSection.Items.Add(ageSection);
                }

                if (includeKeywordSum)
                {
                    ConfigReportSettingSection kwValueSumSection = new ConfigReportSettingSection(Strings.GetString("STR_RC_KEYWORD_VALUE_SUM"));
                    // The keyword type ID is resolved through the repository into a readable name,
                    // so this entry is awaited while the two threshold rows that follow are built
                    // directly.
                    kwValueSumSection.Items.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_RC_KEYWORD_TYPE"), this.Repository, this.MonitorKeywordSumKeywordTypeID));
                    kwValueSumSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WARNING"), this.MonitorKeywordSumWarning.ToString()));
                    kwValueSumSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_ALERT"), this.MonitorKeywordSumAlert.ToString()));
                    monitoringSection.Items.Add(kwValueSumSection);
                }

                monitoringList.Add(monitoringSection);
            }

            return monitoringList;
        }

        /// <summary>
        /// Returns an empty list when the queue does not support coverage. Otherwise it adds the
        /// coverage type and a "covered by" section. The method is async only because of the
        /// required-role lookup.
        /// </summary>
        async Task<IEnumerable<ConfigReportSetting>> GetConfigReportSettingsForCoverageAsync()
        {
            List<ConfigReportSetting> returnList = new List<ConfigReportSetting>();

            if (this.SupportsCoverage)
            {
                // The explicit pairs give each of the three CoverageType values its localized
                // label for the report entry.
                returnList.Add(new ConfigReportSettingEnumNameValue<CoverageType>(Strings.GetString("STR_RC_COVERAGE_TYPE"), this.CoverageType,
                    new KeyValuePair<CoverageType, string>(CoverageType.None, Strings.GetString("STR_RC_WVC_NONE_ANGLE")),
                    new KeyValuePair<CoverageType, string>(CoverageType.WorkDay, Strings.GetString("STR_RC_WORKDAY")),
                    new KeyValuePair<CoverageType, string>(CoverageType.Shift, Strings.GetString("STR_RC_SHIFT"))));
                ConfigReportSettingSection coveredBySection = new ConfigReportSettingSection(Strings.GetString("STR_RC_COVERED_BY"));
                coveredBySection.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_MANAGER"), CoveredByManager));
                coveredBySection.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_ASSISTANT"), CoveredByAssistant));
                coveredBySection.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_PEER"), CoveredByPeer));
                // The required role is relevant only to peer coverage, so the role is looked up
                // and shown only when CoveredByPeer is true.
                if (CoveredByPeer)
                {
                    coveredBySection.Items.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_RC_REQUIRED_ROLE"), this.Repository, this.RequiredRoleID));
                }

                returnList.Add(coveredBySection);
            }

            return returnList;
        }
        #endregion ConfigReport
    }
}
