/*
 * Wraps one uipref record (facility, department, default tab and context) and turns it into the
 * tab list a user sees in a medical-records chart. Preferences for a data source come as one list
 * from CoreUtility.GetDatasourceCollection, filled by UIPreferencesLoader, and lookups by ID or
 * facility search that list. Tab building starts from the user's authorized tabs from UITab, adds
 * reserved synthetic tabs such as Personal and Loose Documents when settings allow, and then
 * filters by context type. The cross-facility path uses the fixed record 100, counts documents per
 * tab, can hide zero-count tabs and picks a default tab. Authorized document-type IDs are cached
 * in the session per preference and user.
 */
using Schema = FenteLor;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.MedicalRecords
{
    using Meldanix.Common.MedicalRecords;
    using Meldanix.Core.Healthcare;
    using Meldanix.Data.Legacy;

    public class UIPreference : CoreDataObjectContainerSessionBased<Schema.uipref>, IDataIndexed, IDataIndexedById, ICoreObjectIndexedById, IDataIndexedByName, ICoreObjectIndexedByName, ICoreObjectIndexed
    {
       
        // NOTE: This ID must be synchronized with a matching definition in uipref.sql.
        public static long PersonalTabID { get { return Convert.ToInt64((Int32)ReservedTabID.PERSONAL); } }
        public static long LooseDocumentsTabID { get { return Convert.ToInt64((Int32)ReservedTabID.LOOSE_DOCUMENTS); } }
        public static long NewDocumentsTabID { get { return Convert.ToInt64((Int32)ReservedTabID.NEW_DOCUMENTS); } }
        /// <summary>
        /// uiprefnum of the preference used for cross-facility viewing.
        /// GetCrossFacilityUIPreference throws a bad-configuration exception when no record has
        /// this number.
        /// </summary>
        private const Int64 _CROSS_FACILITY_UIPREFNUM = 100; 

        /// <summary>
        /// Filled on the first call to GetOtherTabDocumentTypes and then kept for the life of this
        /// object.
        /// </summary>
        private DocumentTypeList _otherTabDocumentTypes;        

        #region Constructors

        /// <summary>
        /// This constructor is required by the ISessionState interface and should not be explicity used (use ctor(Session) instead.
        /// </summary>
        [System.Obsolete("Do not use this constructor (required for ISessionState.) Use ctor(Session) instead.")]
        public UIPreference()
        {}

        /// <summary>
        /// Only assigns Session; no record data is loaded here.
        /// </summary>
        public UIPreference(Session session)
        { this.Session = session; }

        #endregion Constructors

        #region Properties

        public long ID
        {
            get { return dataObject.uiprefnum; }
        }

        public string Name
        {
            get { return ""; }//Name property is no longer needed as the druid has been deprecated (was never used in unity)
        }

        public long FacilityID
        {
            get { return dataObject.facilitynum; }
        }

        public long DepartmentID
        {
            get { return dataObject.dptnum; }
        }

        public long DefaultTabID
        {
            get { return dataObject.deftabnum; }
        }

        public long ContextID
        {
            get { return dataObject.contextid; }
        }

        /// <summary>
        /// Double-checked locking on this instance loads the list once. Later calls return that
        /// same list whatever session they pass, so the first caller's session decides which data
        /// access is used.
        /// </summary>
        internal DocumentTypeList GetOtherTabDocumentTypes(Session session)
        {
            if (_otherTabDocumentTypes == null) 
            {
                lock (this) 
                {
                    if (_otherTabDocumentTypes == null) 
                    {
                        var da = new Data.DataAccess(session);                        
                        _otherTabDocumentTypes = da.GetDocTypesForOtherUITab(this.ID);
                    }
                }
            }
            return _otherTabDocumentTypes;
        }

        /// <summary>
        /// Filters the data-source-wide list by facility. Zero matches return null, more than one
        /// throws MedicalRecordsException, and exactly one match is returned.
        /// </summary>
        internal static UIPreference GetUIPreferenceForFacilityID(long facilityID, string datasource)
        {
            UIPreferenceList preferences = GetUIPreferences(datasource);
            UIPreferenceList foundPreferences = new UIPreferenceList();
            foundPreferences.AddRange(preferences.Where(uiPref => uiPref.FacilityID == facilityID));
            if (foundPreferences.Count > 1) 
            {
                throw new MedicalRecordsException("Expected facility to have only one UIPreference; facility ID: " + facilityID.ToString());
            }
            if (foundPreferences.Count == 0) 
            {
                return null;
            }
            return foundPreferences[0];
        }

        #endregion Properties

        #region Static

        #region Public

        /// <summary>
        /// Returns the per-data-source list stored under CacheKey.UIPreferences, with
        /// _uiPreferencesLoader wrapping UIPreferencesLoader to build it.
        /// </summary>
        internal static UIPreferenceList GetUIPreferences(string datasource)
        {
            return CoreUtility.GetDatasourceCollection(datasource, _uiPreferencesLoader, CacheKey.UIPreferences);
        }
         
        private static UIPreferenceList UIPreferencesLoader(string datasource)
        {
            Data.UIPreferenceDataAccess da = new Data.UIPreferenceDataAccess(datasource);
            return da.All();
        }

        /// <summary>
        /// Caches results per session in a Hashtable keyed by preference ID and user ID joined with
        /// an underscore; for example, preference 7 and user 42 give "7_42". On a miss, the list is
        /// the IDs of the tab-to-document-type relations for the user's authorized tabs, followed
        /// by the IDs of the preference's other-tab document types. Concat keeps duplicates. Later
        /// calls for the same pair return the stored list without rechecking authorization.
        /// </summary>
        internal static List<long> GetAuthorizedDocumentTypes(Session session, long uiPreferenceID, long userID)
        {
            if(!session.Cache.ContainsKey(CacheKey.AuthorizedDocTypesForTabUserCombo))
               session.Cache.AddItem(CacheKey.AuthorizedDocTypesForTabUserCombo, new Hashtable(), true);

            var docTypesForTabUserCombo =  session.Cache.GetItem(CacheKey.AuthorizedDocTypesForTabUserCombo) as Hashtable;
            string tabUserKey = uiPreferenceID + "_" + userID;
            var docTypesForTabUser = docTypesForTabUserCombo[tabUserKey] as List<long> ;
            if(docTypesForTabUser == null){
              var tabsForUser = UITab.GetAuthorizedTabs(session, uiPreferenceID, userID);
              var tabDocTypeRelations = UITabXDocumentType.GetUITabXDocumentTypes(session.DataSourceName).GetSubsetForTabList(tabsForUser);
              var otrDocTypes = GetOtherTabDocumentTypes(session, uiPreferenceID);
              docTypesForTabUser = tabDocTypeRelations.Convert(u => u.ID).Concat(otrDocTypes.Convert(d => d.ID)).ToList(); 
              docTypesForTabUserCombo[tabUserKey] = docTypesForTabUser;
            }

            return  docTypesForTabUser;
        }       

        /// <summary>
        /// Returns an empty list when uiPreferenceID is not among the data source's preferences;
        /// otherwise returns that preference's lazily loaded list.
        /// </summary>
        internal static DocumentTypeList GetOtherTabDocumentTypes(Session session, long uiPreferenceID)
        {
            DocumentTypeList returnList = new DocumentTypeList();
            UIPreference uip = GetUIPreferences(session.DataSourceName).Find(uiPreferenceID);
            if (uip != null) 
            {
                returnList = uip.GetOtherTabDocumentTypes(session);
            }
            return returnList;
        }

        internal UITabList GetTabs(Session session, long userID)
        {            
            return UITab.GetAuthorizedTabs(session, this.ID, userID);
        }

        /// <summary>
        /// Passes null parameters, so getTabs falls back to the session user. It also marks the
        /// call as a Unity one, so the Loose Documents tab can be added.
        /// </summary>
        internal UITabList GetUserTabs(Session session, MedicalRecordsContextType contextType)
        {
            return getTabs(session, contextType, null, true);
        }

        /// <summary>
        /// Synthetic tab built in memory rather than taken from the authorized tabs. It gets a
        /// reserved ID, a green color, a reserved sequence and a localized caption, and is tied to
        /// this preference's ID.
        /// </summary>
        internal UITab GetPersonalTab()
        {
            return new UITab
            {
                Color = (Int64)ReservedTabColor.GREEN,
                ID = UIPreference.PersonalTabID,
                IsPersonalTab = true,
                SequenceID = (Int64)ReservedTabSequence.PERSONAL,
                Text = Meldanix.Localization.Strings.GetString("STR_RC_PERSONAL_TAB"),
                UIPreferenceID = this.ID
            };
        }

        internal UITab GetLooseDocumentsTab()
        {
            return new UITab
            {
                Color = (Int64)ReservedTabColor.LIGHT_DARK_BLUE,
                ID = UIPreference.LooseDocumentsTabID,
                IsLooseDocumentsTab = true,
                SequenceID = (Int64)ReservedTabSequence.LOOSE_DOCUMENTS,
                Text = Meldanix.Localization.Strings.GetString("STR_RC_LOOSEDOCUMENTS"),
                UIPreferenceID = this.ID
            };
        }

        /// <summary>
        /// Unlike the Personal and Loose Documents tabs, no flag property is set on this one.
        /// </summary>
        internal UITab GetNewDocumentsTab()
        {
            return new UITab
            {
                Color = (Int64)ReservedTabColor.BLUE,
                ID = UIPreference.NewDocumentsTabID,                
                SequenceID = (Int64)ReservedTabSequence.NEW_DOCUMENTS,
                Text = Meldanix.Localization.Strings.GetString("STR_RC_NEW"),
                UIPreferenceID = this.ID
            };

        }

        internal UITab GetAllTab()
        {
            return new UITab
            {
                Color = (Int64)ReservedTabColor.BLACK,
                ID = Convert.ToInt64((Int32)ReservedTabID.ALL),
                SequenceID = (Int64)ReservedTabSequence.ALL,
                Text = Meldanix.Localization.Strings.GetString("STR_RC_ALL"),
                UIPreferenceID = this.ID
            };
        }

        /// <summary>
        /// parameters is used as the user ID only when it is a boxed long; anything else, including
        /// null, means the session user. The Personal tab is added when the user has personal
        /// document-type settings. The Loose Documents tab is added only for Unity calls whose
        /// context type enables it under the deficiency-based reanalysis setting. The combined list
        /// is then filtered: analysis tabs are dropped when the context disallows the analyst chart
        /// tab, and coding tabs when it disallows the coding chart tab.
        /// </summary>
        private UITabList getTabs(Session session, MedicalRecordsContextType contextType, object parameters, bool isUnity)
        {            
            //parameters is a userId in a unity session
            long userId = parameters is long ? (long)parameters : session.User.ID;

            var settings = MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName);          

            var returnList = GetTabs(session, userId);
            if (PersonalTabDocumentTypeSettings.IsConfigured(session.DataSourceName, userId))
            {
                var tab = GetPersonalTab();
                returnList.Add(tab);
            }

            if (isUnity && contextType.EnablesLooseDocumentsTab(settings.UseDeficiencyBasedReanalysis))
            {                
                var tab = GetLooseDocumentsTab();
                returnList.Add(tab);
                returnList.HasLooseDocumentsTab = true;
            }

            UITabList authorizedTabs = new UITabList();
            foreach (UITab tab in returnList)
            {
                if (tab.IsAnalysisTab) 
                {
                    if (contextType.EnablesAnalystChartTab() == false) 
                    {
                        continue;
                    }
                }
                if (tab.IsCodingTab)
                {
                    if (contextType.EnablesCodingChartTab() == false) 
                    {
                        continue;
		            }
	            }
                authorizedTabs.Add(tab);
            }
            
            return authorizedTabs;
        }

        /// <summary>
        /// Looks up the tab whose ID equals this preference's DefaultTabID.
        /// </summary>
        public UITab GetDefaultTab(UITabList tabs)
        {
            return tabs.Find(DefaultTabID);
        }

        /// <summary>
        /// Searches the data source's preferences for record 100 and throws
        /// MedicalRecordsBadConfigurationException with a localized message if it is absent. The
        /// given session is assigned to the found instance before it is returned.
        /// </summary>
        public static UIPreference GetCrossFacilityUIPreference(Session session)
        {            
            UIPreference returnUIPreference = GetUIPreferences(session.DataSourceName).Find(_CROSS_FACILITY_UIPREFNUM);
            if (returnUIPreference == null)
            {
                throw new MedicalRecordsBadConfigurationException(Meldanix.Localization.Strings.GetString("STR_RC_NO_CROSS_FACILITY_TAB_CONFIGURATION"));
            }
            returnUIPreference.Session = session;
            return returnUIPreference;
        }

        /// <summary>
        /// The tabs come from this.GetTabs, and each one gets a document count. The session is
        /// cleared on ordinary tabs after counting but left set on the personal tab. The session
        /// argument both chooses the tabs and does the counting.
        /// </summary>
        public UITabList GetCrossFacilityTabsWithCounts(Session session, string masterPatientIndexNumber, string medicalRecordNumber, long userID)
        {
            UITabList crossPreferenceTabs = new UITabList();
            UITabList tabs = GetTabs(session, userID);
            foreach (UITab tab in tabs)
            {                
                tab.Session = session;
				// Count is the number of cross-facility documents this tab shows for the given
				// master patient index number and medical record number.
				tab.Count = tab.GetCrossFacilityDocuments(masterPatientIndexNumber, medicalRecordNumber).Count;
                tab.Session = null;
                crossPreferenceTabs.Add(tab);
            }

            if (PersonalTabDocumentTypeSettings.IsConfigured(session.DataSourceName, userID))
            {
                var tab = this.GetPersonalTab();
                tab.Session = session;
				tab.Count = tab.GetCrossFacilityDocuments(masterPatientIndexNumber, medicalRecordNumber).Count;
                crossPreferenceTabs.Add(tab);
            }
            
            return crossPreferenceTabs;
        }

        /// <summary>
        /// Picks the first tab reporting IsDefaultSelectedTab, but keeps it only if its count is
        /// positive; failing that, the first tab with a positive count; failing that, the default
        /// tab, or the first tab when none is default. A null count is treated as not positive. For
        /// example, tabs A (default, 0), B (no count) and C (3) give C; with C at 0, the result is
        /// A. An empty list with no default throws from First().
        /// </summary>
        public UITab GetDefaultTab(UITabList tabsWithCounts, bool hasPersonalTab)
        {            
            UITab defaultTab = null;
            foreach (UITab tab in tabsWithCounts) 
            {
                if (tab.IsDefaultSelectedTab(this, hasPersonalTab)) 
                {
                    defaultTab = tab;
                    break;
                }
            }
            if (defaultTab == null) 
            {
                foreach (UITab tab in tabsWithCounts)
                {
                    if (tab.Count.HasValue)
                    {
                        if (tab.Count.Value > 0) 
                        {
                            return tab;
                        }
                    }
                }
                return tabsWithCounts.First();
            }
            else 
            {
                if (defaultTab.Count.HasValue) 
                {
                    if (defaultTab.Count.Value > 0) 
                    {
                        return defaultTab;
                    }
                }
                foreach (UITab tab in tabsWithCounts) 
                {
                    if (tab.Count.HasValue)
                    {
                        if (tab.Count.Value > 0) 
                        {
                            return tab;
                        }
                    }
                }
                return defaultTab;
            }
        }

        /// <summary>
        /// The tabs come from the session argument, but the Personal tab check reads this
        /// instance's Session, so Session must be set beforehand, as GetCrossFacilityUIPreference
        /// does. No counts are computed here.
        /// </summary>
        public UITabList GetCrossFacilityTabs(Session session, long userID)
        {
            UITabList tabs = this.GetTabs(session, userID);
            if (PersonalTabDocumentTypeSettings.IsConfigured(this.Session.DataSourceName, userID))
            {
                var tab = this.GetPersonalTab();
                tabs.Add(tab);
            }
            return tabs;
        }

        /// <summary>
        /// Gets the tabs for the given patient and also returns the selected tab and
        /// whether or not the given patient "has documents" because we happen to already know
        /// this information while building the tabs.
        /// </summary>
        internal UITabList GetViewableCrossFacilityTabs(Session session, string masterPatientIndexNumber, string medicalRecordNumber, out UITab selectedTab, out bool hasDocuments)
        {
            // Throws when the cross-facility preference is missing. Settings are read through this
            // instance's Session data source, while the tabs are built on the cross-facility
            // preference.
            UIPreference crossFacilityPreference = GetCrossFacilityUIPreference(session);

            IEnumerable<UITab> tabs = new UITabList();
            
            // Counts are computed when either setting asks for them, so hiding zero-count tabs
            // requires counting even when counts are not shown.
            if (MedicalSystemSettings.GetMedicalSystemSettings(Session.DataSourceName).ShowTabDocCount || MedicalSystemSettings.GetMedicalSystemSettings(Session.DataSourceName).HideTabZeroDocCount)
            {
                UITabList tabsWithCounts = crossFacilityPreference.GetCrossFacilityTabsWithCounts(session, masterPatientIndexNumber, medicalRecordNumber, session.User.ID);
                
                if (MedicalSystemSettings.GetMedicalSystemSettings(Session.DataSourceName).HideTabZeroDocCount)
                {
                    // Address, attending, personal, referring and unassigned tabs are always kept;
                    // any other tab stays only if its count is positive.
                    tabs = tabsWithCounts
                        .Where(tabWithCount =>
                               tabWithCount.Type == TabType.AddressTab ||
                               tabWithCount.Type == TabType.AttendingTab ||
                               tabWithCount.Type == TabType.PersonalTab ||
                               tabWithCount.Type == TabType.ReferringTab ||
                               tabWithCount.Type == Healthcare.TabType.UnassignedTab ||
                               (tabWithCount.Count != null &&
                                tabWithCount.Count > 0));
                }
                else
                {
                    tabs = tabsWithCounts;
                }
            }
            else
            {
                // This path assigns no counts and uses this instance's Session and its user rather
                // than the session argument.
                tabs = crossFacilityPreference.GetCrossFacilityTabs(Session, Session.User.ID);
            }

            UITabList viewableTabs = new UITabList(tabs);
            selectedTab = null;
            hasDocuments = false;
            // With no viewable tabs, selectedTab stays null and hasDocuments stays false.
            // Otherwise hasDocuments is true only when the chosen tab has a positive count.
            if (viewableTabs.Count() > 0)
            {
                bool hasPersonalTab = PersonalTabDocumentTypeSettings.IsConfigured(session.DataSourceName, session.User.ID);
                selectedTab = crossFacilityPreference.GetDefaultTab(viewableTabs, hasPersonalTab);
                if (selectedTab.Count != null)
                {
                    if (selectedTab.Count.Value > 0)
                    {
                        hasDocuments = true;
                    }
                }
            }

            return viewableTabs;
        }

        #endregion Public

        #endregion Static

        /// <summary>
        /// Static loader delegate that GetUIPreferences passes to
        /// CoreUtility.GetDatasourceCollection.
        /// </summary>
        private static DatasourceLoader<UIPreferenceList> _uiPreferencesLoader = new DatasourceLoader<UIPreferenceList>(UIPreferencesLoader);        
    }

    /// <summary>
    /// FindForFacilityID returns the first match or null, without the single-match check that
    /// GetUIPreferenceForFacilityID performs.
    /// </summary>
    internal class UIPreferenceList : DataObjectList<UIPreference>
    {        
        internal UIPreference FindForFacilityID(long facilityID)
        {            
            return this.FirstOrDefault(p => p.FacilityID == facilityID);
        }
    }
}
