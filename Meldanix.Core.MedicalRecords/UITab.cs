using Meldanix.Common.Core.Healthcare;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using Meldanix;
using Meldanix.Common;
using Meldanix.Common.MedicalRecords;
using Meldanix.Common.MedicalRecords.Data;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Types;
using System.Collections;

namespace Meldanix.Core.MedicalRecords
{
    public class UITab : CoreDataObjectContainerSessionBased<uitab>, IDataIndexed, IDataIndexedById, IDataIndexedByName
    {
        public UITab()
        {
            _documentTypes = null;
        }

        #region Public Properties
        [CoreSetting(Behavior.None, CacheBehavior.None, null, null)]
        public long? Count { get; set; }

        [CoreSetting(Behavior.None, CacheBehavior.Inherit, null, null)]
        public MedicalRecordsDocumentList Documents { get; set; }

        [CoreSetting(Behavior.None, CacheBehavior.None, null, "TabColor")]
        public long Color
        {
            get { return base.dataObject.tabcolor; }
            set { base.dataObject.tabcolor = value; }
        }

        [CoreSetting(Behavior.None, CacheBehavior.None, null, null)]
        internal long Flags
        {
            get { return base.dataObject.flags; }
            set { base.dataObject.flags = value; }
        }

        [CoreSetting(Behavior.None, CacheBehavior.None, null, "TabNum")]
        public long ID
        {
            get { return base.dataObject.tabnum; }
            set { base.dataObject.tabnum = value; }
        }

        [CoreSetting(Behavior.None, CacheBehavior.None, null, "TabName")]
        public string Name
        {
            get { return ""; }
        }

        [CoreSetting(Behavior.None, CacheBehavior.None, null, "SequenceNum")]
        public long SequenceID
        {
            get { return base.dataObject.sequencenum; }
            set { base.dataObject.sequencenum = value; }
        }

        [CoreSetting(Behavior.None, CacheBehavior.None, null, "TabText")]
        public string Text
        {
            get { return base.dataObject.tabtext; }
            set { base.dataObject.tabtext = value; }
        }

        [CoreSetting(Behavior.Runtime, CacheBehavior.None, null, null)]
        internal TabType Type
        {
            // The whole flag word is cast to TabType, so a tab with several flags set yields a
            // combined value, not a single type.
            get { return (TabType)this.Flags; }
        }

        [CoreSetting(Behavior.None, CacheBehavior.None, null, "UIPrefNum")]
        public long UIPreferenceID
        {
            get { return base.dataObject.uiprefnum; }
            set { base.dataObject.uiprefnum = value; }
        }

        [CoreSetting(Behavior.Runtime, CacheBehavior.Inherit, null, null)]
        public UIPreference UIPreference
        {
            get
            {
                // This lookup goes through the cached preference list on every access. It yields
                // null when no preference has this ID.
                var uiPrefList = UIPreference.GetUIPreferences(this.Session.DataSourceName);
                return (UIPreference)uiPrefList.Find(this.UIPreferenceID);
            }
        }
        #endregion Public Properties

        #region Internal Properties
        /// <summary>
        /// All tab kinds share the one Flags field. Each setter changes only its own bit and leaves
        /// the others as they are.
        /// </summary>
        public bool IsAnalysisTab { get { return this.Flags.IsFlagSet(TabType.Analysis); } set { this.Flags = this.Flags.SetFlag(TabType.Analysis, value); } }

        public bool IsCodingTab { get { return this.Flags.IsFlagSet(TabType.Coding); } set { this.Flags = this.Flags.SetFlag(TabType.Coding, value); } }

        public bool IsOtherTab { get { return this.Flags.IsFlagSet(TabType.Other); } set { this.Flags = this.Flags.SetFlag(TabType.Other, value); } }

        public bool IsPatientDocsTab { get { return this.Flags.IsFlagSet(TabType.PatientDocs); } set { this.Flags = this.Flags.SetFlag(TabType.PatientDocs, value); } }

        public bool IsPersonalTab { get { return this.Flags.IsFlagSet(TabType.PersonalTab); } set { this.Flags = this.Flags.SetFlag(TabType.PersonalTab, value); } }

        public bool IsLooseDocumentsTab { get { return this.Flags.IsFlagSet(TabType.LooseDocumentsTab); } set { this.Flags = this.Flags.SetFlag(TabType.LooseDocumentsTab, value); } }

        public bool IsNewDocumentsTab
        {
            // The new documents tab is recognized by its reserved ID, not by any flag.
            get { return (ID == (long)ReservedTabID.Status); }
        }

        public bool IsRegularTab
        {
            // Secure is not part of this test, so a secure tab with no kind flag still counts as
            // regular.
            get { return !this.IsPatientDocsTab && !this.IsOtherTab && !this.IsAnalysisTab && !this.IsCodingTab && !this.IsPersonalTab && !this.IsLooseDocumentsTab; }
        }

        public bool IsSecureTab { get { return this.Flags.IsFlagSet(TabType.Secure); } set { this.Flags = this.Flags.SetFlag(TabType.Secure, value); } }

        internal bool IsReservedTab { get { return IsReservedTabID(this.ID); } }
        #endregion Internal Properties

        #region Static Methods
        /// <summary>
        /// The per-preference dictionary is built once per datasource and cached under
        /// UITabsByPrefNum. Later calls reuse it instead of reloading the tabs.
        /// </summary>
        private static DatasourceLoader<Dictionary<long, UITabList>> _uiTabsByPrefNumLoader = new DatasourceLoader<Dictionary<long, UITabList>>(UITabsByPrefNumLoader);

        public static Dictionary<long, UITabList> GetTabsCollection(string datasource)
        {
            return CoreUtility.GetDatasourceCollection(datasource, _uiTabsByPrefNumLoader, CacheKey.UITabsByPrefNum);
        }

        private static Dictionary<long, UITabList> UITabsByPrefNumLoader(string datasource)
        {
            Dictionary<long, UITabList> tabsCollection = new Dictionary<long, UITabList>();
            UITabList tabs = GetUITabs(datasource);
            foreach (UITab tab in tabs)
            {
                // Each tab's preference ID is looked up again, but only the first list stored per
                // preference is kept. Every preference therefore maps to exactly one list, whose
                // order comes from GetTabsForUIPreferenceID.
                UITabList uiPrefTabs = tabs.GetTabsForUIPreferenceID(tab.UIPreferenceID);
                // Preferences that no tab refers to get no key, so callers must check with
                // ContainsKey before indexing.
                if (!tabsCollection.ContainsKey(tab.UIPreferenceID))
                {
                    tabsCollection[tab.UIPreferenceID] = uiPrefTabs;
                }
            }
            return tabsCollection;
        }

        /// <summary>
        /// The flat list of all tabs is cached separately under UITabs. Both FromID and the
        /// per-preference loader read from this one cached list.
        /// </summary>
        private static DatasourceLoader<UITabList> _uiTabsLoader = new DatasourceLoader<UITabList>(UITabsLoader);

        private static UITabList GetUITabs(string datasource)
        {
            return CoreUtility.GetDatasourceCollection(datasource, _uiTabsLoader, CacheKey.UITabs);
        }

        private static UITabList UITabsLoader(string datasource)
        {
            UITabDataAccess dao = new UITabDataAccess(datasource);
            return dao.All();
        }

        /// <summary>
        /// Returns the UITab object for the specified tabID.
        /// </summary>
        /// <param name="session"> the Session under which the call is made </param>
        /// <param name="tabID"> the UITab ID </param>
        /// <returns> the UITab object </returns>
        /// <remarks></remarks>
        internal static UITab FromID(Session session, long tabID)
        {
            UITabList tabList = GetUITabs(session.DataSourceName);
            // The cast result is null when no tab has this ID.
            return (UITab)tabList.Find(tabID);
        }

        /// <summary>
        /// Returns the tabs that belong to the specified UIPrefNum.
        /// </summary>
        /// <param name="session"> the Session under which the call is made </param>
        /// <param name="uiPreferenceID"> the UI Preference ID </param>
        /// <returns> the UITab list </returns>
        /// <remarks>
        /// The static tabs collection must be sorted by sequencenum. For OrderBySequenceID to work correctly, use GetTabsCollection.
        /// </remarks>
        internal static UITabList GetTabsByUIPreferenceID(Session session, long uiPreferenceID)
        {
            UITabList uiTabList = new UITabList();
            Dictionary<long, UITabList> uiTabListCollection = GetTabsCollection(session.DataSourceName);
            // An unknown preference, or an empty collection, yields a new empty list rather than
            // null. Callers can iterate the result without a check.
            if (uiTabListCollection.HasItems() && uiTabListCollection.ContainsKey(uiPreferenceID))
            {
                uiTabList = uiTabListCollection[uiPreferenceID];
            }
            return uiTabList;
        }

        /// <summary>
        /// Get a list of the authorized tabs.
        /// </summary>
        /// <param name="session"> the Session under which the call is made </param>
        /// <param name="uiPreferenceID"> the UI Preference ID </param>
        /// <param name="userID"> the user ID </param>
        /// <returns> the authorized UITab list </returns>
        /// <remarks>
        /// Only returns the secure tabs that the user has access to, plus all non-secure tabs.
        /// The patient tab is only returned if they have document types.
        /// </remarks>
        internal static UITabList GetAuthorizedTabs(Session session, long uiPreferenceID, long userID)
        {
            UITabList authorizedTabList = new UITabList();
            UITabList uiTabList = GetTabsByUIPreferenceID(session, uiPreferenceID);

            TabXUserGroupList tabXUserGroupList = TabXUserGroup.GetTabXUserGroups(session, userID);
            foreach (UITab tab in uiTabList)
            {
                // The secure check runs first, so a tab flagged both Secure and PatientDocs needs
                // only group authorization. The custom-query test is skipped for it.
                if (tab.IsSecureTab)
                {
                    if (tabXUserGroupList.IsAuthorizedTab(tab.ID))
                    {
                        authorizedTabList.Add(tab);
                    }
                }
                else if (tab.IsPatientDocsTab)
                {
                    MedicalSystemSettings medSysSetting = MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName);
                    long customQueryID = medSysSetting.MasterPatientIndexCustomQueryID;
                    // The patient tab is shown only when the master patient index custom query
                    // exists and yields at least one document type. A missing query ID makes Find
                    // return nothing, and the tab is left out.
                    CustomQuery customQuery = (CustomQuery)CustomQuery.GetCustomQueries(session, CustomQuery.OriginalDocumentQueryCustomQueryCallbackDelegate).Find(customQueryID);
                    if (customQuery != null && customQuery.GetDocumentTypes().Count > 0)
                    {
                        authorizedTabList.Add(tab);
                    }
                }
                else
                {
                    // Tabs that are neither secure nor patient tabs are always included, with no
                    // per-user check.
                    authorizedTabList.Add(tab);
                }
            }
            return authorizedTabList;
        }

        /// <summary>
        /// Returns True if the specified ID is a reserved tab ID.
        /// </summary>
        /// <param name="tabID"> the tab ID </param>
        /// <returns> True for a reserved tab ID </returns>
        /// <remarks></remarks>
        internal static bool IsReservedTabID(long tabID)
        {
            // A tab ID is reserved only if it equals a value defined in ReservedTabID.
            return Enum.IsDefined(typeof(ReservedTabID), tabID);
        } 
        #endregion Static Methods

        #region Internal Methods
        DocumentTypeList _documentTypes;
        internal DocumentTypeList GetDocumentTypes(Session session)
        {
            // The list is filled on the first call and kept on this instance. Later calls return
            // the same list whatever session is passed. A personal tab's list is not kept; it is
            // loaded on each call for the calling session's user ID.
            if (_documentTypes == null)
            {
                if(this.IsPersonalTab)
                {
                    return PersonalTabDocumentTypeSettings.GetDocumentTypes(session.DataSourceName, session.User.ID);
                }
                else
                {
                    DocumentTypeList allDocumentTypes = DocumentType.GetDocumentTypes(session.DataSourceName);
                    // Only the cross-reference rows for this tab's ID are kept. Their IDs are then
                    // resolved against the full document type list.
                    UITabXDocumentTypeList uiTabXDocumentTypes = UITabXDocumentType.GetUITabXDocumentTypes(session.DataSourceName).GetSubsetForTab(this.ID, true);
                    DocumentTypeList authorizedDocumentTypes = new DocumentTypeList();
                    foreach (UITabXDocumentType uiTabXDocumentType in uiTabXDocumentTypes)
                    {
                        authorizedDocumentTypes.Add(allDocumentTypes.Find(uiTabXDocumentType.ID));
                    }
                    _documentTypes = authorizedDocumentTypes;
                }
                
            }
            return _documentTypes;
        }

        /// <summary>
        /// Returns the document list corresponding to the document types associated with this tab.
        /// </summary>
        /// <param name="masterPatientIndexNumber">
        /// The master patient ID associated with the facility.
        /// </param>
        /// <param name="medicalRecordNumber">
        /// The medical record number.
        /// </param>
        /// <returns>
        /// A CrossFacilityDocumentList containing the documents for the specified facility and this tab.
        /// </returns>
        /// <remarks>
        /// </remarks>
        public CrossFacilityDocumentList GetCrossFacilityDocuments(string masterPatientIndexNumber, string medicalRecordNumber)
        {
            CrossFacilityDocumentList docList = new CrossFacilityDocumentList();

            // The flag checks run in a fixed order: Other, then PatientDocs, then Personal, then
            // the default. A tab carrying several of these flags follows the first matching branch
            // only.
            if (this.IsOtherTab)
            {
                //Check to see if there are meaningful documents types associated with other tab, if documentTypes count is zero do not execute the query.
                DocumentTypeList otherTabDocumentTypes = this.UIPreference.GetOtherTabDocumentTypes(this.Session);
                // With no document types configured, the query is not run at all, and the empty
                // list created above is returned.
                if (otherTabDocumentTypes.Count > 0)
                {
                    docList = CrossFacilityDocument.GetOtherTabDocuments(this.Session, masterPatientIndexNumber, medicalRecordNumber, otherTabDocumentTypes);
                }
            }
            else if (this.IsPatientDocsTab)
            {
                docList = CrossFacilityDocument.GetPatientTabDocuments(this.Session, masterPatientIndexNumber, medicalRecordNumber);
            }
            else if (this.IsPersonalTab)
            {
                DocumentTypeList authorizedDocumentTypes = new PersonalTab(Session, Session.User.ID, UIPreference.ID).DocumentTypes;
                // An empty personal type list also skips the query, so an empty list comes back
                // rather than every document.
                if (authorizedDocumentTypes.Count > 0)
                {
                    IEnumerable<long> authorizedDocumentTypeIDs = authorizedDocumentTypes.Convert(authorizedDocumentType => authorizedDocumentType.ID);
                    docList = CrossFacilityDocument.GetPersonalTabDocuments(this.Session, authorizedDocumentTypeIDs, masterPatientIndexNumber, medicalRecordNumber);
                }
            }
            else
            {
                // Regular, analysis, coding and secure tabs all fall through to here and query
                // documents by this tab's ID.
                docList = CrossFacilityDocument.GetTabDocuments(this.Session, masterPatientIndexNumber, medicalRecordNumber, this.ID);
            }

            return docList;           
        }

        /// <summary>
        /// Determines whether the tab can be displayed, given a chart context type.
        /// </summary>
        /// <param name="contextType"> The context type for which chart is being displayed (Analysis, Coding, etc.) </param>
        /// <returns> True if the tab should be visible, false otherwise </returns>
        /// <remarks>
        /// Added to help with getting the correct and respective data for the particular preferences -
        /// for example, determining whether to show all documents of a certain type for analyst chart tab.
        /// </remarks>
        internal bool HideTab(MedicalRecordsContextType contextType)
        {
            // Only analysis and coding tabs consult the context type. All other tabs return false
            // for every context.
            if (this.IsAnalysisTab)
            {
                return contextType.EnablesAnalystChartTab();
            }
            else if (this.IsCodingTab)
            {
                return contextType.EnablesCodingChartTab();
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Determines whether a tabs is the default selected tab on chart.
        /// </summary>
        /// <param name="uiPref"> Current uipreferences object </param>
        /// <param name="hasPersonalTab"> flag dictating whether or not to look at the personal tab </param>
        /// <returns> True if the tab is the default tab, false otherwise </returns>
        /// <remarks>
        /// There are two paths to set the default selected - if the flag determines true, then it will
        /// look at the personal tab being set to true - if not then it will query the user preference
        /// for the default tab ID.
        /// </remarks>
        internal bool IsDefaultSelectedTab(UIPreference uiPref, bool hasPersonalTab)
        {
            bool defaultSelected = false;
            // When the user has a personal tab, it takes precedence, and the preference's
            // DefaultTabID is ignored entirely.
            if (hasPersonalTab)
            {
                if (this.IsPersonalTab)
                {
                    defaultSelected = true;
                }
                else
                {
                    defaultSelected = false;
                }
            }
            else
            {
                if (this.ID == uiPref.DefaultTabID)
                {
                    defaultSelected = true;
                }
                else
                {
                    defaultSelected = false;
                }
            }

            return defaultSelected;
        }
        #endregion Internal Methods

        #region Static XML Methods
        /// <summary>
        /// Adds the document node from the document list to the appendToNode.
        /// </summary>
        /// <param name="session"> the Session under which the call is made </param>
        /// <param name="xmlDocument"> the xml document </param>
        /// <param name="appendToNode"> the node to append to </param>
        /// <param name="documentTypes"> the documenttypes </param>
        /// <param name="documents"> the documents to add </param>
        /// <remarks></remarks>
        private static void addDocumentNodes(Session session, XmlDocument xmlDocument, XmlNode appendToNode, List<DocumentType> documentTypes, List<GenericDataObject> documents)
        {
            // Each document type always produces a DocumentType node with a DocumentCollection,
            // even when no document matches it. Documents whose itemtypenum matches none of the
            // given types are left out. The nested scan costs types × documents comparisons; for
            // example, 20 types and 500 documents make 10,000 checks.
            for (int i = 0; i < documentTypes.Count; i++)
            {
                XmlNode docTypeNode = xmlDocument.CreateElement("DocumentType");
                XmlNode docCollectionNode = xmlDocument.CreateElement("DocumentCollection");
                appendChildToNode(xmlDocument, docTypeNode, "DocTypeID", Convert.ToString(documentTypes[i].ID));
                appendChildToNode(xmlDocument, docTypeNode, "DocTypeName", documentTypes[i].Name);
                docTypeNode.AppendChild(docCollectionNode);
                // The type node is attached before its documents are appended. The collection is
                // filled in place, so the order of the DocumentType nodes follows the order of
                // documentTypes.
                appendToNode.AppendChild(docTypeNode);
                for (int ii = 0; ii < documents.Count; ii++)
                {
                    var document = documents[ii];
                    long documentTypeID = Convert.ToInt64(document["itemtypenum"]);
                    if (documentTypes[i].ID == documentTypeID)
                    {
                        docCollectionNode.AppendChild(getDocumentNode(session, xmlDocument, document, documentTypeID));
                    }
                }
            }
        }

        /// <summary>
        /// Returns a new XML docnode for the document.
        /// </summary>
        /// <param name="session"> the Session under which the call is made </param>
        /// <param name="xmlDocument"> the xml document </param>
        /// <param name="document"> the document </param>
        /// <param name="documentTypeID"> the document type ID </param>
        /// <returns> an XML node having doc ID and doc name </returns>
        /// <remarks></remarks>
        private static XmlNode getDocumentNode(Session session, XmlDocument xmlDocument, GenericDataObject document, long documentTypeID)
        {
            XmlNode docNode = xmlDocument.CreateElement("Document");
            long docNum = Convert.ToInt64(document["itemnum"]);

            appendChildToNode(xmlDocument, docNode, "DocID", Convert.ToString(docNum));
            // The name goes in a CDATA section, so markup characters in document names reach the
            // XML unescaped.
            AppendChildToNode(xmlDocument, docNode, "DocName", xmlDocument.CreateCDataSection(Convert.ToString(document["itemname"])));
            // A document counts as deficient when dfcyCnt is above zero. A count of 0 gives
            // "False".
            appendChildToNode(xmlDocument, docNode, "IsDeficient", Convert.ToInt64(document["dfcyCnt"]) > 0 ? "True" : "False");

            ChartXItemDataAnalysisStatus analysisStatus = (ChartXItemDataAnalysisStatus)Convert.ToInt64(document["analysisstatus"]);
            // An Unset analysis status is reported as Unanalyzed, so the client never receives
            // Unset under LooseType.
            analysisStatus = analysisStatus == ChartXItemDataAnalysisStatus.Unset
                                  ? ChartXItemDataAnalysisStatus.Unanalyzed
                                  : analysisStatus;                                        
            appendChildToNode(xmlDocument, docNode, "LooseType", Convert.ToString(analysisStatus));

            // Both conditions must hold: the type is a transcription document type and the
            // document's latest revision is text. If either fails, "False" is written.
            bool allowEditableTranscriptions = ((TranscriptionType)TranscriptionType.GetTranscriptionDocumentTypes(session.DataSourceName).Find(documentTypeID)) != null && MedicalRecordsDocument.IsLatestRevisionText(session, docNum);
            appendChildToNode(xmlDocument, docNode, "AllowEditableTranscription", allowEditableTranscriptions ? "True" : "False");
            bool isDualSign = Deficiency.GetResidentSignatureDocumentTypes(session).Find(documentTypeID) != null;
            // This element is written as lowercase "true"/"false", unlike the capitalized values
            // used by the other flags.
            appendChildToNode(xmlDocument, docNode, "IsDualSign", isDualSign ? "true" : "false");

            // A missing or DBNull viewstatus column is treated as NotViewed. The status is written
            // as its numeric value, not its name.
            DocumentViewStatus viewStatus = (DocumentViewStatus)(document["viewstatus"] != null && document["viewstatus"] != DBNull.Value
                                          ? Convert.ToInt64(document["viewstatus"])
                                          : (int)DocumentViewStatus.NotViewed);
            
            appendChildToNode(xmlDocument, docNode, "ViewStatus", Convert.ToString((long)viewStatus));

            // LastPageViewed is emitted only for ViewedCheckpoint. Other statuses carry no page
            // element.
            if (viewStatus == DocumentViewStatus.ViewedCheckpoint)
            {
                // Only a null column value gives null here. A DBNull value is converted to a
                // string by Convert.ToString.
                string lastPageViewed = document["lastpageviewed"] != null ? Convert.ToString(document["lastpageviewed"]) : null;
                appendChildToNode(xmlDocument, docNode, "LastPageViewed", lastPageViewed);

            }

            return docNode;
        }

        /// <summary>
        /// Appends a child to the specified node in a xml document.
        /// </summary>
        /// <param name="document"> the xml document </param>
        /// <param name="node"> the node to append to </param>
        /// <param name="name"> the name of the child </param>
        /// <param name="value"> the value of the child </param>
        /// <remarks></remarks>
        private static void appendChildToNode(XmlDocument document, XmlNode node, string name, string value)
        {
            XmlNode childNode = document.CreateElement(name);
            // Setting InnerText escapes the value as text. A null value yields an empty element.
            childNode.InnerText = value;
            node.AppendChild(childNode);
        }

        /// <summary>
        /// Appends a child to the specified node in a xml document.
        /// </summary>
        /// <param name="document"> the xml document </param>
        /// <param name="node"> the node to append to </param>
        /// <param name="name"> the name of the child </param>
        /// <param name="cDataSection"> the CDATA section of the child </param>
        /// <remarks></remarks>
        private static void AppendChildToNode(XmlDocument document, XmlNode node, string name, XmlNode cDataSection)
        {
            XmlNode childNode = document.CreateElement(name);
            childNode.AppendChild(cDataSection);
            node.AppendChild(childNode);
        }
        #endregion Static XML Methods

        #region Security Methods
        
        /// <summary>
        /// Read access is granted for every document in the regular-tab list, the other-tab list
        /// and the chart's patient documents. Each override handle is handed to the session's
        /// security map list and is not disposed here, so the grants last beyond this call.
        /// </summary>
        public static void OverrideSecurityForChartDocuments(Session session, Chart chart, GenericDataObjectList regularTabsDocList, GenericDataObjectList otherTabDocList)
        {
            // Overriding access control security for regular tab documents
            foreach (GenericDataObject curDoc in regularTabsDocList)
            {
                long docNum = Convert.ToInt64(curDoc["itemnum"]);

                // The override handle has to be registered with the session. Dropping it here
                // would leave the override unmanaged by the session.
                IDisposable overriddenPrivilege = session.Security.OverrideDocumentPrivilegeChecks(docNum, DocumentPrivilege.ReadDocument);
                session.Security.AddKeyToSecurityMapList(overriddenPrivilege);
            }

            // Overriding access control security for other tab documents
            foreach (GenericDataObject curDoc in otherTabDocList)
            {
                long docNum = Convert.ToInt64(curDoc["itemnum"]);

                IDisposable overriddenPrivilege = session.Security.OverrideDocumentPrivilegeChecks(docNum, DocumentPrivilege.ReadDocument);
                session.Security.AddKeyToSecurityMapList(overriddenPrivilege);
            }

            // Overriding access control security for patient tab documents
            GenericDataObjectList patientDocumentList = MedicalRecordsDocument.GetPatientDocumentsGeneric(chart);
            foreach (GenericDataObject item in patientDocumentList)
            {
                long documentID = Convert.ToInt64(item["itemnum"]);
                IDisposable overriddenPrivilege = session.Security.OverrideDocumentPrivilegeChecks(documentID, DocumentPrivilege.ReadDocument);
                session.Security.AddKeyToSecurityMapList(overriddenPrivilege);
            }
        }
        #endregion Security Methods

        private class DocumentTypeComparer : IComparer<DocumentType>
        {
            public int Compare(DocumentType documentTypeX, DocumentType documentTypeY)
            {
                // Types are compared by Name with string.CompareTo, which sorts them by name using
                // the current culture.
                return documentTypeX.Name.CompareTo(documentTypeY.Name);
            }
        }
    }
}
