/*
 * Maps document types to chart tabs. Each entry wraps one row that pairs a document type with a
 * tab and a sequence number, and the full set for a datasource is loaded once through a
 * data-access call and cached per datasource. The static GetTab picks which of a user's tabs a
 * document of a given type goes on. It prefers the personal tab, then an analysis or coding tab
 * chosen by the context, then any regular tab, and falls back to the patient-docs or Other tab
 * when the type has no mapping entry. The access checks use the same mapping, limited to the
 * user's tabs, and check the Other-tab list of the UI preference separately.
 */
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Data;
using System.Collections.Generic;
using System.Text;

using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.Healthcare;

using System.Linq;
using FenteLor;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Common;
using Meldanix.Localization;
namespace Meldanix.Core.MedicalRecords
{
    public class UITabXDocumentType : DataObjectContainer<tabxitemtype>, IDataIndexed, IDataIndexedById, IDataIndexedByName
    {
        #region Init
        public UITabXDocumentType() { }
        #endregion

        #region DataLoaders
        /// <summary>
        /// Shared by every call to GetUITabXDocumentTypes; it holds the loader method, not the
        /// loaded list.
        /// </summary>
        private static DatasourceLoader<UITabXDocumentTypeList> _uiTabXDocumentTypesLoader = new DatasourceLoader<UITabXDocumentTypeList>(UITabXDocumentTypesLoader);

        #endregion

        #region IDataIndexable Members

        /// <summary>
        /// ID is the document type number of the row, not a key of the row itself, so several
        /// entries share one ID when a document type is mapped to several tabs.
        /// </summary>
        public long ID
        {
            get { return dataObject.itemtypenum; }
        }

        public string Name
        {
            get { return ""; }
        }

        [Obsolete("Use ID instead.")]
        public long DocumentTypeID
        {
            get { return dataObject.itemtypenum; }
        }

        /// <summary>
        /// Used by the list's sequence comparer to order the entries of one tab.
        /// </summary>
        public long SequenceNumber
        {
            get { return dataObject.seqnum; }
        }

        public long TabID
        {
            get { return dataObject.tabnum; }
        }

        public DocumentType GetDocumentType(Session session)
        {
            return DocumentType.GetDocumentTypes(session.DataSourceName).Find(this.ID);
        }

        public UITab GetTab(Session session)
        {
            return UITab.FromID(session, this.TabID);
        }

        /// <summary>
        /// Returns false when the document type ID is not found; otherwise reports whether the type
        /// is in the Patient clinical container.
        /// </summary>
        private static bool isPatientDoc(string datasource, long documentTypeID)
        {
            bool retVal = false;
            DocumentTypeGroup.GetDocumentTypeGroups(datasource);
            DocumentType docType = DocumentType.FromID(datasource, documentTypeID);
            if (docType != null)
            {
                retVal = docType.IsInMedicalContainer(datasource, Meldanix.Common.MedicalRecords.ClinicalContainerType.Patient);
            }

            return retVal;
        }

        #endregion

        #region Static Methods

        /// <summary>		
        /// Retrieves the UITabXDocumentTypes collection from an app object in the cache.
        /// Calls "UITabXDocumentTypesLoader" if collection does not already exist; otherwise
        /// returns the UITabXDocumentTypes collection. 		
        /// </summary>
        /// <param name="datasource">Datasource name from which the app object came.</param>
        public static UITabXDocumentTypeList GetUITabXDocumentTypes(string datasource)
        {
            return CoreUtility.GetDatasourceCollection<UITabXDocumentTypeList>(
                datasource,
                _uiTabXDocumentTypesLoader,
                CacheKey.UITabsXDocumentTypes);
        }

        /// <summary>
        /// Retrieves all of the UITabXDocumentType objects of the datasource.
        /// </summary>
        /// <param name="datasource">Datasource name to load from.</param>
        private static UITabXDocumentTypeList UITabXDocumentTypesLoader(string datasource)
        {
            UITabXDocumentTypeDataAccess da = new UITabXDocumentTypeDataAccess(datasource);
            
            return da.GetUITabXDocumentTypes();
        }

        /// <summary>
        /// Gets the tab of the supplied list of tabs to be associated with
        /// the supplied document type, according to this façade list of tabs X doc types.
        /// </summary>
        /// <param name="session">The session context.</param>
        /// <param name="contextType">The <see cref="MedicalRecordsContextType"/>.</param>
        /// <param name="uiPreference">The <see cref="UIPreference"/>.</param>
        /// <param name="documentTypeID">The ID of the Document Type.</param>
        /// <param name="userID">The ID of the User.</param>
        public static UITab GetTab(Session session, MedicalRecordsContextType contextType, UIPreference uiPreference, long documentTypeID, long userID)
        {
            // The cached mapping for every tab of the datasource, before any per-user narrowing.
            UITabXDocumentTypeList tabXDocumentTypeList = GetUITabXDocumentTypes(session.DataSourceName);

            // Get tabs for current user into tab list
            UITabList tabList = uiPreference.GetTabs(session, userID);

            // Narrows first to entries whose tab the user has, then to the requested type; an
            // empty result means the type is not mapped to any of the user's tabs, so the
            // patient-docs and Other fallbacks below decide.
            UITabXDocumentTypeList tabxDocTypeSubset = tabXDocumentTypeList
                .GetSubsetForTabList(tabList)
                .GetSubsetForDocType(documentTypeID);

            UITab tab = null;

            if (tabxDocTypeSubset.Count > 0)
            {
                // Checks the personal-tab settings of the session's user, not the userID argument.
                // When these are configured, the analysis and coding searches are skipped; if the
                // type is not in the personal list, tab stays null and the regular-tab search
                // below decides.
                if (PersonalTabDocumentTypeSettings.IsConfigured(session.DataSourceName, session.User.ID))
                {
                    var pTabDt = PersonalTabDocumentTypeSettings.GetDocumentTypes(session.DataSourceName, session.User.ID).
                    Find(dt => dt.ID == documentTypeID);

                    if (pTabDt != null)
                    {
                        tab = uiPreference.GetPersonalTab();
                    }

                }
                else if (MedicalRecordsContextType.Abstraction == contextType || MedicalRecordsContextType.CDIQuery == contextType 
                    || MedicalRecordsContextType.ClinicalDeficiency == contextType)
                {
                    // The first matching entry in the cached list's order wins; the sequence
                    // number plays no part here.
                    foreach (UITabXDocumentType tabXDocType in tabxDocTypeSubset)
                    {
                        UITab tabOption = tabList.Find(tabXDocType.TabID);

                        if (tabOption.IsAnalysisTab)
                        {
                            tab = tabOption;
                            break;
                        }
                    }
                }
                else if (MedicalRecordsContextType.Coding == contextType)
                {
                    foreach (UITabXDocumentType tabXDocType in tabxDocTypeSubset)
                    {
                        UITab tabOption = tabList.Find(tabXDocType.TabID);

                        if (tabOption.IsCodingTab)
                        {
                            tab = tabOption;
                            break;
                        }
                    }
                }
                //Default to any regular tab that exists
                if (tab == null)
                {
                    // Also runs after a failed personal or context search; for example, in Coding
                    // context with a type mapped to one regular tab and no coding tab, the loop
                    // above finds nothing and this one returns the regular tab.
                    foreach (UITabXDocumentType docXTab in tabxDocTypeSubset)
                    {
                        UITab tabOption = tabList.Find(docXTab.TabID);

                        if (tabOption.IsRegularTab)
                        {
                            tab = tabOption;
                            break;
                        }
                    }
                }

                if (tab == null)
                {
                    // Reached when mapping entries exist for the user's tabs but none gives a
                    // personal, context or regular tab; this is reported as a configuration error
                    // rather than a null result.
                    throw new MedicalRecordsInvalidOptionException(Strings.GetString("STR_RC_INVALID_MEDICAL_RECORDS_CHART_TAB_CONFIGURATION"));
                }
            }
            else if (isPatientDoc(session.DataSourceName, documentTypeID))
            {
                // Only types with no mapping entry on the user's tabs get here; the result is null
                // if the user has no patient-docs tab.
                tab = tabList.Find(t => t.IsPatientDocsTab);
            }
            else
            {
                // The Other tab is chosen only when the user's list contains it and the type is on
                // this preference's Other list; otherwise the method returns null.
                UITab otherTab = tabList.Find(t => t.IsOtherTab);

                if (otherTab != null && IsDocumentTypeOnOtherTab(session, uiPreference.ID, documentTypeID))
                {
                    tab = otherTab;
                }
            }

            return tab;
        }

        /// <summary>
        /// Looks only at the Other-tab document type list of the given UI preference and ignores
        /// any user's tab list.
        /// </summary>
        public static bool IsDocumentTypeOnOtherTab(Session session, long uiPreferenceID, long documentTypeID)
        {
            return UIPreference.GetOtherTabDocumentTypes(session, uiPreferenceID)
                .Find(documentTypeID) != null;
        }

        public static DocumentTypeList GetDocumentTypesUserHasAccessTo(
            Session session,
            UIPreference uiPreference,
            UITabXDocumentTypeList allTabDocTypesList)
        {
            //Get the tabs for the user
            UITabList tabList = uiPreference.GetTabs(session, session.User.ID);

            // Keeps only entries whose tab ID matches one of the user's tabs.
            UITabXDocumentTypeList docXTabList = allTabDocTypesList.GetSubsetForTabList(tabList);

            DocumentTypeList docTypes = new DocumentTypeList();
            // Adds one document type per kept entry, so a type mapped to two of the user's tabs
            // appears twice.
            docTypes.AddRange(docXTabList.Select(a => a.GetDocumentType(session)));

            return docTypes;
        }

        public static bool IsDocumentTypeInaccessibleToUser(Session session, UIPreference uiPreference, long documentTypeID)
        {
            //There's no UITABXITEMTYPE entry for the 'other' tab, so we have check for it 
            //directly.
            UITabXDocumentTypeList docXTabList = GetUITabXDocumentTypes(session.DataSourceName);


            //Check and see if this doc type is on the 'Other' tab of the relevant UIPref.
            if (IsDocumentTypeOnOtherTab(session, uiPreference.ID, documentTypeID))
            {
                return false;
            }

            // Otherwise the type counts as accessible only if some mapped type on the user's tabs
            // has this ID; for example, type 7 mapped only to a tab the user lacks, and absent
            // from the Other list, gives Any false and so returns true.
            return !(GetDocumentTypesUserHasAccessTo(session, uiPreference, docXTabList).Any(docType => docType.ID == documentTypeID));
        }
        #endregion
    }
}
