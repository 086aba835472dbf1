using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using Meldanix.Types;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords
{
	/// <summary>
	/// A collection of UITab items.
	/// </summary>
	public class UITabList : DataObjectList<UITab>
	{
        /// <summary>
        /// Reserved negative IDs for synthetic tabs. getCounts matches tabs against these IDs, so
        /// each value must stay distinct from any stored tab ID.
        /// </summary>
        private const long PersonalDocumentsTabID = -2;
        private const long LooseDocumentsTabID = -3;
        private const long ChartXItemTabID = -4;

        /// <summary>
        /// Instantiates a UITabList object.
        /// </summary>
        public UITabList() : base() { }

        /// <summary>
        /// Instantiates a UITabList object.
        /// </summary>
        public UITabList(IEnumerable<UITab> tabs) : base(tabs) { }


        /// <summary>
        /// Internal flag; nothing in this class reads or writes it.
        /// </summary>
        internal bool HasLooseDocumentsTab { get; set; }

        /// <summary>
        /// Returns the total number of documents that were filtered based on viewing confidentiality logic
        /// </summary>
        public long ConfidentialItemsFiltered { get; set; }


        /// <summary>
        /// Gets a new UITabList of tabs that can be viewed in a chart.
        /// </summary>
        public static UITabList GetViewableTabs(Chart chart, MedicalRecordsContextType contextType, long reviewQueueID = 0)
        {
            // The steps run in a fixed order. Counts and documents are loaded first, then
            // confidential documents are removed, then the review queue filter runs. Hidden tabs
            // are pruned last so that zero-count checks see the filtered totals.
            UITabList tabs = chart.UIPreference.GetUserTabs(chart.Session, contextType);
            tabs.populateTabCounts(chart, contextType);
            tabs.filterForConfidentialityCodes(chart.Session);
            if (contextType == MedicalRecordsContextType.ReviewQueue)
            {
                tabs.filterForReviewQueue(chart.Session, reviewQueueID);
            }
            tabs.filterHiddenTabs(chart.Session);

            return tabs;
        }

        /// <summary>
        /// Gets a new UITabList of tabs that rely on User Filters.
        /// </summary>
        public static UITabList GetTreeViewFilters(Chart chart, MedicalRecordsContextType contextType, long reviewQueueID = 0)
        {
            // Only the session is checked. A null chart still throws before this guard runs.
            Guard.VerifyArgumentNotNull(chart.Session, "session");

            // This runs before getCounts, and populateTabCounts below runs it a second time for
            // the same chart.
            ChartAnalysis.UpdateChartAnalysisForGetDocsForChart(chart.Session, chart.ID, contextType);

            var tabs = new UITabList();
            UIPreference uiPreference = UIPreference.GetUIPreferences(chart.Session.DataSourceName).FindForFacilityID(chart.Facility.ID);
            // Indexing by the preference ID assumes the tab collection holds an entry for every
            // facility preference.
            UITabList configuredTabs = UITab.GetTabsCollection(chart.Session.DataSourceName)[uiPreference.ID];
            MedicalSystemSettings settings = MedicalSystemSettings.GetMedicalSystemSettings(chart.Session.DataSourceName);
            
            // All tab always first
            tabs.Add(uiPreference.GetAllTab());
            
            if (contextType.EnablesAnalystChartTab())
            {
                tabs.AddRange(configuredTabs.Where(tab => tab.IsAnalysisTab));
            }

            if (contextType.EnablesCodingChartTab())
            {
                tabs.AddRange(configuredTabs.Where(tab => tab.IsCodingTab));
            }

            if (PersonalTabDocumentTypeSettings.IsConfigured(chart.Session.DataSourceName, chart.Session.User.ID))
            {
                UITab personalTab = uiPreference.GetPersonalTab();
                // Overwrites the display text on the tab object returned by the preference.
                personalTab.Text = Strings.GetString("STR_RC_PERSONAL");
                tabs.Add(personalTab);
            }
            
            tabs.AddRange(configuredTabs.Where(tab => tab.IsPatientDocsTab));
            
            if (contextType.EnablesLooseDocumentsTab(settings.UseDeficiencyBasedReanalysis))
            {
                tabs.Add(uiPreference.GetLooseDocumentsTab());
            }
            
            // Documents must be loaded before the confidentiality filter runs, because the filter
            // only touches tabs whose Documents is not null.
            tabs.populateTabCounts(chart, contextType);

            // Remove confidential documents
            tabs.filterForConfidentialityCodes(chart.Session);

            if (contextType == MedicalRecordsContextType.ReviewQueue)
            {
                tabs.filterForReviewQueue(chart.Session, reviewQueueID);
            }
            
            // Unlike GetViewableTabs, tabs with zero documents are not hidden here.
            return tabs;
        }

        /// <summary>
        /// Returns a list of this UITabList's tabs, filtered for a specific UIPreferenceID.
        /// </summary>
        /// <param name="uiprefID">The UI Preference ID of the tabs to return.</param>
        public UITabList GetTabsForUIPreferenceID(long uiprefID)
        {
            UITabList tabs = new UITabList();
            for (int i = 0; i < Count; i++)
            {
                UITab tab = this[i];

                if (tab.UIPreferenceID == uiprefID)
                {
                    tabs.Add(tab);
                }
            }

            return tabs;
        }

        /// <summary>
        /// Returns the documents of a UITab of the chart, optionally moving first to
        /// the previous or next tab that has documents.
        /// </summary>
        /// <param name="chart">The chart to pull documents from.</param>
        /// <param name="tabID">The TAB ID of the documents to return.</param>
        /// <param name="contextType">The context to determine which documents to return, such as charts or case review.</param>
        /// <param name="navigationMode">Used to reset the return data to documents of a different <see cref="UITab"/>.</param>
        /// <param name="newTabID">Returns the UITab that documents are returned for.</param>
        /// <param name="isPatientDocsTab">Returns if the UITab is a Patient Docs Tab, which controls if the 
        /// Patient Doc Tab Query should be run.</param>
        /// <param name="reviewQueueID">The review queue ID to filter for if applicable.</param>
        internal static MedicalRecordsDocumentList GetTabDocuments(Chart chart, long tabID,
            MedicalRecordsContextType contextType,
            ChartNavigationMode navigationMode,
            out long newTabID,
            out bool isPatientDocsTab, long reviewQueueID = 0)
        {
            // Both outputs keep these defaults when navigationMode is none. The caller's tabID is
            // then used unchanged.
            newTabID = -1;
            isPatientDocsTab = false;
            MedicalRecordsDocumentList documents;

            if (navigationMode != ChartNavigationMode.none)
            {
                UIPreference uipref = chart.UIPreference;
                UITabList tabs = GetViewableTabs(chart, contextType, reviewQueueID);

                // Returns null when no viewable tab has documents. The fetch below then uses tab
                // ID -1.
                UITab tab = tabs.GetTabRelativeToCurrent(chart, tabID, navigationMode);

                newTabID = tab != null ? tab.ID : -1;
                isPatientDocsTab = tab != null ? tab.IsPatientDocsTab : false;

                tabID = newTabID;
            }

            documents = chart.GetDocumentsForTab(tabID);

            if (contextType == MedicalRecordsContextType.ReviewQueue)
            {
                // The documents are filtered again here, because GetDocumentsForTab returns them
                // without the review queue filter applied.
                documents.FilterReviewQueue(chart.Session, reviewQueueID);
            }

            return documents;
        }

        /// <summary>
        /// Checks whether a chart has no documents on any tab.
        /// </summary>
        public bool DoesChartHaveZeroDocuments
        {
            get
            {
                // A long is used so that summing counts across many tabs cannot overflow an int.
                // An empty list counts as zero documents.
                long totalCount = 0;

                EnumerableUtils.Action(this, a =>
                {
                    totalCount += a.Documents.Count;
                });

                return totalCount == 0;
            }
        }

        /// <summary>
        /// Determines the default selected tab.
        /// </summary>
        public UITab GetDefaultSelectedTab(Chart chart, MedicalRecordsContextType contextType)
        {
            UIPreference uipref = UIPreference.GetUIPreferences(chart.Session.DataSourceName).FindForFacilityID(chart.Facility.ID);

            UITab defaultCodingTab = null;
            UITab personalTab = null;
            UITab defaultAnalystTab = null;
            UITab defaultDefTab = null;
            UITab defaultTab = null;
            UITab firstTabWithDocs = null;

            // One pass records the first candidate of each kind. Each tab fills at most one slot,
            // because of the continue statements, so a coding tab with documents is never taken as
            // the default or first tab. A personal tab with documents ends the scan at once and
            // wins in every context.
            for (int i = 0; i < Count; i++)
            {
                if (this[i].ID == UIPreference.PersonalTabID && this[i].Documents.Count > 0 && personalTab == null)
                {
                    personalTab = this[i];
                    break;
                }
                if (this[i].Type.IsFlagSet(TabType.Coding) && this[i].Documents.Count > 0 && defaultCodingTab == null)
                {
                    defaultCodingTab = this[i];
                    continue;
                }
                if (this[i].Type.IsFlagSet(TabType.Analyst) && this[i].Documents.Count > 0 && defaultAnalystTab == null)
                {
                    defaultAnalystTab = this[i];
                    continue;
                }
                if (this[i].ID == uipref.DefaultTabID && this[i].Documents.Count > 0 && defaultDefTab == null)
                {
                    defaultDefTab = this[i];
                    continue;
                }
                if (this[i].Documents.Count > 0 && firstTabWithDocs == null)
                {
                    firstTabWithDocs = this[i];
                    continue;
                }
            }

            // The order of precedence is: personal, then the tab for the context (coding or
            // analyst), then the preference default, then the first tab with documents. After that
            // comes the preference's own default, and finally the first tab in the list.
            if (personalTab != null) { return personalTab; }

            if (contextType == MedicalRecordsContextType.Coding)
            {
                if (defaultCodingTab != null) { return defaultCodingTab; }
            }

            else if (contextType == MedicalRecordsContextType.Abstraction ||
                contextType == MedicalRecordsContextType.CDIQuery || contextType == MedicalRecordsContextType.ClinicalDeficiency)
            {
                if (defaultAnalystTab != null) { return defaultAnalystTab; }
            }

            if (defaultDefTab != null) { return defaultDefTab; }
            if (firstTabWithDocs != null) { return firstTabWithDocs; }

            defaultTab = uipref.GetDefaultTab(this);
            // Null only when the list is empty.
            if (defaultTab == null && Count > 0) { defaultTab = this[0]; }

            return defaultTab;
        }

        /// <summary>
        /// Returns a UITab relative to the current tab ID. 
        /// This could be the next or previous tab with documents.
        /// Returns null if no tab (i.e., no tabs have documents) is found relative to the current index.
        /// </summary>
        /// <param name="chart">The current chart.</param>
        /// <param name="currentTabId">The current UITab being examined.</param>
        /// <param name="navigationMode">Which UITab to return, defined as mode previous or next.</param>
        public UITab GetTabRelativeToCurrent(Chart chart, long currentTabId, ChartNavigationMode navigationMode)
        {
            // If the current ID is not found, the index is -1. Next then starts at 0, and previous
            // starts at Count - 1.
            int currentTabIndex = getCurrentTabIndex(currentTabId);
            int relativeTabIndex = getRelativeTabIndex(currentTabIndex, navigationMode);

            UITab currentTab = null;
            UITab returnTab = null;

            // Visits each position at most once, so the search stops after one full cycle. The
            // current tab is reached last and may be returned if it is the only tab with
            // documents.
            for (int tabs = 0; tabs < Count; tabs++)
            {
                // With an empty list the loop never runs, so this never indexes an empty list.
                currentTab = this[relativeTabIndex];

                if (currentTab.Documents.Count > 0)
                {
                    returnTab = currentTab;
                    break;
                }

                relativeTabIndex = getRelativeTabIndex(relativeTabIndex, navigationMode);
            }

            return returnTab;
        }

        private void populateTabCounts(Chart chart, MedicalRecordsContextType contextType)
        {
            getCounts(chart, contextType);
        }

        private void filterHiddenTabs(Session session)
        {
            if (MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName).HideTabZeroDocCount)
            {
                UITabList newlist = new UITabList();
                foreach (var tab in this)
                {
                    // Fixed tab kinds are always kept, even when empty. Only the other kinds are
                    // dropped when they have no documents.
                    if (tab.Type == TabType.Patient || tab.Type == TabType.Analyst || tab.Type == TabType.Coding ||
                        tab.Type == TabType.Loose || tab.Type == TabType.Personal || tab.Documents.Count > 0)
                    {
                        newlist.Add(tab);
                    }
                }

                // The list is rebuilt rather than having items removed inside the foreach, which
                // would fail.
                Clear();
                AddRange(newlist);
            }
        }

        private void filterForReviewQueue(Session session, long queueID)
        {
            DocumentTypeList docTypes = ReviewQueuexDocType.GetDocumentTypes(session, queueID);
            foreach (UITab uiTab in this)
            {
                if (uiTab.Documents != null)
                {
                    uiTab.Documents.FilterReviewQueue(docTypes);
                    // Count is kept in step with the filtered document list so that the displayed
                    // count matches.
                    uiTab.Count = uiTab.Documents.Count;
                }
            }
        }

        private void filterForConfidentialityCodes(Session session)
        {
            foreach(var uiTab in this)
            {
                if(uiTab.Documents != null)
                {
                    MRMConfidentialityHelper.FilterDocuments(session, uiTab.Documents);
                    // Adds up across tabs. A document that shows on several tabs is counted once
                    // for each tab.
                    ConfidentialItemsFiltered += uiTab.Documents.ConfidentialItemsFiltered;
                    uiTab.Count = uiTab.Documents.Count;
                }
            }
        }

        private int getRelativeTabIndex(int currentTabIndex, ChartNavigationMode navigationMode)
        {
            int relativeTabIndex = -1;

            // going backwards
            if (navigationMode == ChartNavigationMode.previous)
            {
                relativeTabIndex = currentTabIndex - 1;
            }
            // going forwards
            else
            {
                relativeTabIndex = currentTabIndex + 1;
            }

            // Example: currentTabIndex 0 with previous gives -1, which wraps to Count - 1. Index
            // Count - 1 with next gives Count, which wraps to 0.
            bool isNegative = relativeTabIndex < 0;

            // went past the last index, go back to the beginning
            if (relativeTabIndex == Count)
            {
                relativeTabIndex = 0;
            }
            // calculation resulted in a negative index, reset it to the last
            else if (isNegative)
            {
                relativeTabIndex = Count - 1;
            }

            return relativeTabIndex;
        }

        private int getCurrentTabIndex(long currentTabId)
        {
            int index = -1;

            // get the index of the current tab
            for (int tab = 0; tab < Count; tab++)
            {
                if (this[tab].ID == currentTabId)
                {
                    index = tab;
                    break;
                }
            }

            return index;
        }

        private void getCounts(Chart chart, MedicalRecordsContextType contextType)
        {
            ChartAnalysis.UpdateChartAnalysisForGetDocsForChart(chart.Session, chart.ID, contextType);

            DocumentDataAccess docAccess = new DocumentDataAccess(chart.Session);

            // Fills the stored counts first. The loop below then loads document lists by tab kind.
            docAccess.FillChartTabCounts(chart, this);

            foreach (UITab tab in this)
            {
                // The order of the checks matters. The Type checks come before the ID checks, so a
                // synthetic-ID tab whose type is Other or Patient gets that type's documents
                // instead.
                if (tab.Type == TabType.Other)
                {
                    tab.Documents = docAccess.GetOtherTabDocuments(chart);
                }
                else if (tab.ID == LooseDocumentsTabID)
                {
                    tab.Documents = LooseDocumentsTab.GetDocuments(chart, chart.Session.User.ID);
                }
                else if (tab.Type == TabType.Patient)
                {
                    tab.Documents = MedicalRecordsDocument.GetPatientDocuments(chart);
                }
                else if (tab.ID == PersonalDocumentsTabID)
                {
                    tab.Documents = PersonalTab.GetDocuments(chart, chart.Session.User.ID, false);
                }
                else if (tab.ID == ChartXItemTabID)
                {
                    tab.Documents = ChartXItemData.GetChartDocumentsForTreeView(chart);
                }
                else if (tab.Documents == null)
                {
                    // Existing document lists on unmatched tabs are kept.
                    tab.Documents = new MedicalRecordsDocumentList();
                }
            }
        }
    }
}
