using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Text;
using Meldanix.Data.Legacy;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords.Data;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Cached document type lists. Some are cached per data source, and others per session because
    /// their loaders take the session.
    /// </summary>
    public static class MedicalRecordsDocumentType
    {
        /// <summary>
        /// The system document type of a chart's virtual eForm (the eChart, "SYS Workflow Chart");
        /// no data here gives its number.
        /// </summary>
        public const long ChartElectronicChart = 240;

        #region ResidentSignatureDocumentTypes

        private static readonly DatasourceLoader<DocumentTypeList> _residentSignatureDocumentTypesLoader =
            ResidentSignatureDocumentTypesLoader;

        public static DocumentType GetResidentSignatureDocumentType(string datasource, long documentTypeID)
        {
            return GetResidentSignatureDocumentTypes(datasource).Find(documentTypeID);
        }

        public static DocumentTypeList GetResidentSignatureDocumentTypes(string datasource)
        {
            return CoreUtility.GetDatasourceCollection(datasource, _residentSignatureDocumentTypesLoader,
                                                       CacheKey.ResidentSignatureDocumentTypes);
        }

        /// <summary>
        /// Keeps only document types that need dual signatures. Cached per data source under its
        /// own key.
        /// </summary>
        private static DocumentTypeList ResidentSignatureDocumentTypesLoader(string datasource)
        {
            var results = new DocumentTypeList();

            foreach (DocumentType documentType in DocumentType.GetDocumentTypes(datasource))
            {
                if (documentType.Options.DualSignature)
                    results.Add(documentType);
            }

            return results;
        }

        #endregion

        #region GetDocumentTypes

        private static readonly SessionLoader<DocumentTypeList> _documentTypesLoader = DocumentTypesLoader;

        /// <summary>Gets the session-specific collection of <see cref="Meldanix.Core.MedicalRecords.MedicalRecordsDocumentType" />s.</summary>
        /// <param name="session">
        /// 	<see cref="Session" />
        /// </param>
        /// <returns>
        /// 	<see cref="DocumentTypeList" />
        /// </returns>
        public static DocumentTypeList GetDocumentTypes(Session session)
        {
            // Loaded once per session and reused from the session cache afterwards.
            DocumentTypeList docTypeList = CoreUtility.GetSessionCollection(session,
                                                                            _documentTypesLoader,
                                                                            CacheKey.MedicalRecordsDocumentType);
            return docTypeList;
        }

        /// <summary>
        /// Keeps types in the MedicalRecord container. Null entries from the source list are
        /// skipped.
        /// </summary>
        private static DocumentTypeList DocumentTypesLoader(Session session)
        {
            //forces the load of Doc Type Group data objects - needed to avoid deadlocks
            DocumentTypeGroup.GetDocumentTypeGroups(session.DataSourceName);

            DocumentTypeList results = new DocumentTypeList();
            foreach (var docType in DocumentType.GetDocumentTypes(session.DataSourceName))
            {
                if (docType != null &&
                    docType.IsInMedicalContainer(session.DataSourceName, ClinicalContainerType.MedicalRecord))
                {
                    results.Add(docType);
                }
            }

            return results;
        }

        #endregion

        #region GetPatientDocumentTypes

        private static readonly SessionLoader<DocumentTypeList> _patientDocTypesLoader = PatientDocumentTypesLoader;

        /// <summary>Gets the session-specific collection of <see cref="Meldanix.Core.MedicalRecords.MedicalRecordsDocumentType" />s for the Patient Container.</summary>
        /// <param name="session">
        /// 	<see cref="Session" />
        /// </param>
        /// <returns>
        /// 	<see cref="DocumentTypeList" />
        /// </returns>
        public static DocumentTypeList GetPatientDocumentTypes(Session session)
        {
            DocumentTypeList patientDocTypeList = CoreUtility.GetSessionCollection(session,
                                                                                   _patientDocTypesLoader,
                                                                                   CacheKey.MedicalRecordsPatientDocumentType);

            return patientDocTypeList;
        }

        /// <summary>
        /// Same as the medical records loader, but for the Patient container, with its own cache
        /// key.
        /// </summary>
        private static DocumentTypeList PatientDocumentTypesLoader(Session session)
        {
            //forces the load of Doc Type Group data objects - needed to avoid deadlocks
            DocumentTypeGroup.GetDocumentTypeGroups(session.DataSourceName);

            var results = new DocumentTypeList();
            foreach (var docType in DocumentType.GetDocumentTypes(session.DataSourceName))
            {
                if (docType != null &&
                    docType.IsInMedicalContainer(session.DataSourceName, ClinicalContainerType.Patient))
                {
                    results.Add(docType);
                }
            }

            return results;
        }

        #endregion

        #region GetDocumentTypes for Charts method

        /// <summary>
        /// Returns the <see cref="DocumentType"/>'s of the documents on the requested charts.
        /// </summary>
        /// <param name="session">The <see cref="Session"/></param>
        /// <param name="chartIDs">IDs of charts whose documentTypes need to be retrieved.</param>
        /// <returns>Collection of all <see cref="DocumentType"/>'s of the documents on the requested charts.</returns>
        public static DocumentTypeList GetDocumentTypesForCharts(Session session, IEnumerable<long> chartIDs)
        {
            return GetDocumentTypesForCharts(session, Chart.GetChartsNoMRControlSys(session, chartIDs));
        }

        /// <summary>
        /// Returns the <see cref="DocumentType"/>'s of the documents on the requested charts.
        /// </summary>
        /// <param name="session">The <see cref="Session"/></param>
        /// <param name="charts">Charts whose documentTypes need to be retrieved.</param>
        /// <returns>Collection of all <see cref="DocumentType"/>'s of the documents on the requested charts.</returns>
        public static DocumentTypeList GetDocumentTypesForCharts(Session session, ChartList charts)
        {
            //The Chart could referencex the same UI Preference multiple times.
            var documentTypeIDsForReturn = new HashSet<long>();

            //Get the Document Types that we know are on the charts passed in.
            var documentTypesOnCharts =
                ChartXItemData.GetDistinctDocumentTypeIDsForCharts(session, charts.Convert(p => p.ID));

            //Collect the UIPreferenceID for the Charts.
            IEnumerable<long> distinctUIPreferenceIDs = charts.Convert(c => c.UIPreferenceID).Distinct();

            //Build a list of UIPreferences we have.
            IEnumerable<UIPreference> collectedUIPreferenceObjectsForCharts =
                UIPreference.GetUIPreferences(session.DataSourceName)
                    .Where(p => distinctUIPreferenceIDs.Contains(p.ID));


            //Collect all of the UITabXDocument Types to get the full scope of what needs to be worked with.
            UITabXDocumentTypeList tabXDocumentTypes = UITabXDocumentType.GetUITabXDocumentTypes(session.DataSourceName);
            // Limits tab mappings to the types actually present on the charts. Its filter compares
            // the mapping's ID with the type IDs on the charts.
            UITabXDocumentTypeList workable = new UITabXDocumentTypeList();
            workable.AddRange(tabXDocumentTypes.Where(p => documentTypesOnCharts.Contains(p.ID)));

            foreach (UIPreference uiPreference in collectedUIPreferenceObjectsForCharts)
            {
                // Tabs are fetched for the session user, so the result depends on that user's tab
                // visibility.
                UITabList filteredUiTabs = uiPreference.GetTabs(session, session.User.ID);

                UITabXDocumentTypeList allUiTabXDocHandledByThisUIPreference = workable.GetSubsetForTabList(filteredUiTabs);

                //Add Document Types for UITabXDocumentTypes that are on the same tabs.
                allUiTabXDocHandledByThisUIPreference.Action(p => documentTypeIDsForReturn.Add(p.ID));

                //Add Document Types for UITabXDocumentTypes that reference another tab.
                //Use the remaining UITabXDocumentTypes to determine if there are figures out to because due to another tab reference.
                IEnumerable<UITabXDocumentType> remainingTabXDocTypes = workable.Except(allUiTabXDocHandledByThisUIPreference);

                // Types not on one of this preference's own tabs are still included if another tab
                // in the preference references them.
                foreach (var uiTabXDocumentType in remainingTabXDocTypes)
                {
                    // Skips the per-type reference lookup for types already added.
                    if (!documentTypeIDsForReturn.Contains(uiTabXDocumentType.ID))
                    {
                        //Add document types to the list that doesnt exist on tabs that is referenced by another tab that is in the UIPreference visually on the patient window.
                        if (UITabXDocumentType.IsDocumentTypeOnOtherTab(session, uiPreference.ID, uiTabXDocumentType.ID))
                        {
                            documentTypeIDsForReturn.Add(uiTabXDocumentType.ID);
                        }
                    }
                }
            }

            DocumentTypeList finalDocumentTypes = new DocumentTypeList();
            // HashSet order is not defined, so the order of the result is not fixed either.
            documentTypeIDsForReturn.Action(p => finalDocumentTypes.Add(DocumentType.FromID(session.DataSourceName, p)));

            return finalDocumentTypes;

        }


        #endregion

        #region Non-MR M-Eform doc types

        private static readonly DatasourceLoader<DocumentTypeList> _nonMrmEformDocumentTypesLoader =
            NonMrmEformDocumentTypesLoader;

        /// <summary>
        /// Gets all M-Eform doc types that are not Medical Record doc types.
        /// </summary>
        /// <param name="datasourceName">Current data source name.</param>
        /// <returns>The list of Non-MR M-Eform doc types.</returns>
        public static DocumentTypeList GetNonMrmEFormDocumentTypes(string datasourceName)
        {
            return CoreUtility.GetDatasourceCollection(datasourceName,
                _nonMrmEformDocumentTypesLoader,
                CacheKey.MedicalRecordsEFormDocumentType);
        }

        /// <summary>
        /// Keeps WEB2 file type document types unless they are both in the MedicalRecord container
        /// and found among the forms.
        /// </summary>
        private static DocumentTypeList NonMrmEformDocumentTypesLoader(string datasourceName)
        {
            var eFormDocumentTypes = DocumentType.GetDocumentTypes(datasourceName).Where(documentType => documentType.FileType.FileTypeID == Meldanix.FileTypes.WEB2);
            var mrmEformDocTypes = Form.GetAllForms(datasourceName);

            DocumentTypeList results = new DocumentTypeList();
            results.AddRange(eFormDocumentTypes.Where(eformDocType =>
            {
                var isMrmEform = false;
                if (eformDocType.IsInMedicalContainer(datasourceName, ClinicalContainerType.MedicalRecord))
                {
                    isMrmEform = mrmEformDocTypes.Find(eformDocType.ID) != null;
                }
                return !isMrmEform;
            }));

            return results;
        }

        #endregion

        #region Non-MR Form doc types

        private static readonly SessionLoader<DocumentTypeList> _nonFormDocumentTypesLoader =
            NonFormDocumentTypesLoader;

        /// <summary>
        /// Gets all Form doc types that are not Medical Record doc types.
        /// </summary>
        /// <param name="session">Current session.</param>
        /// <returns>The list of Non-MR Form doc types.</returns>
        public static DocumentTypeList GetNonFormDocumentTypes(Session session)
        {
            DocumentTypeList nonFormMrDocumentTypes = CoreUtility.GetSessionCollection(session,
                                                                                       _nonFormDocumentTypesLoader,
                                                                                       CacheKey.NonMedicalRecordFormDocumentType);
            return nonFormMrDocumentTypes;
        }

        /// <summary>
        /// The reverse filter: MedicalRecord container types that have no matching form.
        /// </summary>
        private static DocumentTypeList NonFormDocumentTypesLoader(Session session)
        {
            //forces the load of Doc Type Group data objects - needed to avoid deadlocks
            DocumentTypeGroup.GetDocumentTypeGroups(session.DataSourceName);

            var results = new DocumentTypeList();
            var formList = Form.GetAllForms(session.DataSourceName);
            foreach (var docType in DocumentType.GetDocumentTypes(session.DataSourceName))
            {
                if (docType.IsInMedicalContainer(session.DataSourceName, ClinicalContainerType.MedicalRecord) &&
                    formList.Find(docType.ID) == null)
                {
                    results.Add(docType);
                }
            }

            return results;
        }

        #endregion

        #region GetDocumentTypes

        private static readonly SessionLoader<DocumentTypeList> _dualDeficiencyDocumentTypesLoader =
            DualDeficiencyDocumentTypesLoader;

        /// <summary>Gets the session-specific collection of <see cref="Meldanix.Core.MedicalRecords.MedicalRecordsDocumentType" />s.</summary>
        /// <param name="session">
        /// 	<see cref="Session" />
        /// </param>
        /// <returns>
        /// 	<see cref="DocumentTypeList" />
        /// </returns>
        public static DocumentTypeList GetDualDeficiencyDocumentTypes(Session session)
        {
            return CoreUtility.GetSessionCollection(session,
                _dualDeficiencyDocumentTypesLoader,
                                                    CacheKey.MedicalRecordsDualDeficiencyDocumentType);
        }

        /// <summary>
        /// Per session, but holds the same dual signature filter as the per-data-source resident
        /// signature list.
        /// </summary>
        private static DocumentTypeList DualDeficiencyDocumentTypesLoader(Session session)
        {
            DocumentTypeList results = new DocumentTypeList();
            foreach (var docType in DocumentType.GetDocumentTypes(session.DataSourceName))
            {
                if (docType.Options.DualSignature)
                    results.Add(docType);
            }

            return results;
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Gets the current Document Types from the generic document objects
        /// </summary>
        internal static DocumentTypeList GetDocTypesFromGenericDocs(Session session, GenericDataObjectList genDocList)
        {
            // Only a change from the previous row's type adds an entry, so duplicates are removed
            // only when rows arrive grouped by itemtypenum. The first ID of 0 is skipped, and a
            // type that cannot be found is added as null.
            DocumentTypeList results = new DocumentTypeList();
            DocumentTypeList dtList = DocumentType.GetDocumentTypes(session.DataSourceName);
            long saveid = 0;
            foreach (GenericDataObject obj in genDocList)
            {
                long itemtypenum = Convert.ToInt64(obj["itemtypenum"]);
                if (itemtypenum != saveid)
                {
                    DocumentType dt = dtList.Find(itemtypenum);
                    results.Add(dt);
                    saveid = itemtypenum;
                }
            }
            return results;
        }

        #endregion
    }
}
