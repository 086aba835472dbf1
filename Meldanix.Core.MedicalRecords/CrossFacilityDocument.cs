/*
 * Wraps a Document together with the Chart it belongs to, so callers can read document fields and
 * chart fields through one object. The constructor swaps in a placeholder when no chart is given.
 * Three of the static helpers pass their arguments to CrossFacilityDocumentDataAccess. The
 * patient-tab path works differently: it builds a DocumentQuery from the configured custom query,
 * adds identifier keywords, a chart-number display column and sorting, then runs the query and
 * wraps each result with no chart. Equality and hashing combine the document ID, name, type and
 * date with the chart ID and chart number.
 */
using Meldanix;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Abstractions;
using Meldanix.Localization;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;

namespace Meldanix.Core.MedicalRecords
{
    [DebuggerDisplay("DocID={ID} Name={Name}")]
    public class CrossFacilityDocument : IEquatable<CrossFacilityDocument>, IDataIndexedById, ICoreObjectIndexedById
    {
        /// <summary>
        /// Assigned once in the constructor and never null afterward, so the chart-backed
        /// properties below can dereference it directly.
        /// </summary>
        private readonly Chart _chart;
        private readonly Document _document;

        #region Obsolete

        [Obsolete("do not use")]
        public CrossFacilityDocument()
        {

        }
        #endregion

        #region Constructor(s)

        /// <summary>
        /// A null chart is replaced by a placeholder whose ID is -1 and whose dates are
        /// BelviZaEmptyTime, so chart properties never dereference null.
        /// </summary>
        public CrossFacilityDocument(Document document, Chart chart)
        {
            // The assert only runs in debug builds. In a release build a null document is stored
            // as is, and any later property read through Document throws.
            Debug.Assert(document != null);
            _document = document;

            if (chart == null)
            {
                chart = new Chart
                {
                    ID = -1L,
                    ChartIDNumber = string.Empty,
                    AdmitDate = BelviZaEmptyTime.Value,
                    DischargeDate = BelviZaEmptyTime.Value,
                    HoldDate = BelviZaEmptyTime.Value
                };
                chart.ID = -1L;
            }

            _chart = chart;
        }
        #endregion

        #region Public APIs
        /// <summary>
        /// These members are virtual and read through the protected Document accessor, so a
        /// subclass can override them and still see the same wrapped document.
        /// </summary>
        public virtual string Name => Document.Name;
        public virtual long ID => Document.ID;
        public virtual long DocumentTypeID => Document.DocumentTypeID;
        public virtual DateTime Date => Document.DocumentDate;
        /// <summary>
        /// GetPatientTabDocuments always passes a null chart, so every item it returns reports the
        /// placeholder values through these chart properties.
        /// </summary>
        public virtual long ChartID => _chart.ID;
        public virtual string ChartIDNumber => _chart.ChartIDNumber;
        public virtual DateTime AdmitDate => _chart.AdmitDate;
        public virtual DateTime DischargeDate => _chart.DischargeDate;
        protected Document Document => _document;

      

        /// <summary>
        /// Walks the display items in order and returns the value of the first item whose keyword
        /// type ID matches. Items with no keyword type are skipped. If nothing matches it returns
        /// null, which callers can tell apart from a match whose value is empty.
        /// </summary>
        public virtual string GetFirstKeywordValue(Session session, long keywordTypeID)
        {
            DocumentDisplayItem displayItem = Document.DisplayItems.FirstOrDefault(di =>
                di.KeywordType != null && di.KeywordType.ID == keywordTypeID);
            if (displayItem == null) return null;
            return displayItem.Value;
        }
        #endregion

        #region Internal Static Methods

        /// <summary>
        /// This helper and the next two build a data-access object for the session and return its
        /// list unchanged.
        /// </summary>
        internal static CrossFacilityDocumentList GetOtherTabDocuments(Session session, string masterPatientIndexNumber, string medicalRecordNumber, DocumentTypeList documentTypes)
        {
            CrossFacilityDocumentDataAccess result = new CrossFacilityDocumentDataAccess(session);
            return result.GetOtherTabDocuments(masterPatientIndexNumber,medicalRecordNumber, documentTypes);
        }

        internal static CrossFacilityDocumentList GetTabDocuments(Session session,
            string masterPatientIndexNumber, string medicalRecordNumber, long tabID)
        {
            CrossFacilityDocumentDataAccess result = new CrossFacilityDocumentDataAccess(session);
            return result.GetTabDocuments(masterPatientIndexNumber,medicalRecordNumber, tabID);
        }


        internal static CrossFacilityDocumentList GetPersonalTabDocuments(Session session, IEnumerable<long> authorizedDocumentTypeIDs,
            string masterPatientIndexNumber, string medicalRecordNumber)
        {
            CrossFacilityDocumentDataAccess result = new CrossFacilityDocumentDataAccess(session);
            return result.GetPersonalTabDocuments(authorizedDocumentTypeIDs, masterPatientIndexNumber, medicalRecordNumber);
        }

        /// <summary>
        /// If GetPatientDocumentsQuery returns null because the configured query is missing or has
        /// no document types, the result is an empty list, not null.
        /// </summary>
        internal static CrossFacilityDocumentList GetPatientTabDocuments(Session session,
            string masterPatientIndexNumber, string medicalRecordNumber)
        {
            CrossFacilityDocumentList list = new CrossFacilityDocumentList();

            DocumentQuery query = GetPatientDocumentsQuery(session, masterPatientIndexNumber, medicalRecordNumber);
            if (query != null)
            {
                // The using block disposes the query results after every document has been
                // wrapped.
                using (DocumentResults results = query.Execute())
                {
                    foreach (Document document in results)
                    {
                        list.Add(new CrossFacilityDocument(document, null));
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Throws ArgumentException when both identifiers are empty. Throws
        /// InvalidOperationException when the configured query is not a document query. Throws
        /// MedicalRecordsException when a needed keyword mapping is absent. Returns null when the
        /// configured query ID is not found or the query has no document types.
        /// </summary>
        internal static DocumentQuery GetPatientDocumentsQuery(Session session, string masterPatientIndexNumber,
            string medicalRecordNumber)
        {
            // if both are null/empty then just throw an exception 
            if (StringUtils.IsNullOrEmpty(masterPatientIndexNumber) && StringUtils.IsNullOrEmpty(medicalRecordNumber))
                throw new ArgumentException(Localization.Strings.GetString("STR_RC_MPI_MRN_MUST_BE_SET"));

            // find the query
            long id = MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName).MasterPatientIndexCustomQueryID;
            CustomQuery query = CustomQuery.GetCustomQueries(session, CustomQuery.OriginalDocumentQueryCustomQueryCallbackDelegate).Find(id);

            // if the query couldn't be found
            if (query == null)
                return null;

            // there MUST be at least one document type, or else 
            // we couldn't properly do the query, so just return null.
            if (query.GetDocumentTypes(session).Count <= 0)
                return null;
            // This check comes after the document-type count check, so a query of the wrong type
            // that has no document types returns null instead of throwing.
            if (query.Type != CustomQueryType.DocumentQuery)
                throw new InvalidOperationException(string.Format(Localization.Strings.GetString("STR_RC_INVALID_PATIENT_DOCUMENTS_CUSTOM_QUERY"),
                    Enum.GetName(typeof(CustomQueryType), query.Type)));

            // create the query and keywords
            DocumentQuery result = new DocumentQuery(session);
            result.AddCustomQuery(query);

            ChartMetaDataList chartMetaDatas = ChartMetaData.GetChartMetaData(session.DataSourceName);

            // if we have a medical record, add a keyword
            if (StringUtils.IsNotNullOrEmpty(medicalRecordNumber))
            {
                // The keyword type is looked up only to confirm that the custom query exposes the
                // medical record number field; the keyword that is added is built from the chart
                // metadata.
                ChartMetaData chartMetaData = chartMetaDatas[ChartMetaDataType.MediaIDNumber];
                KeywordType keyType = query.GetKeywordTypes().Find(chartMetaData.KeywordTypeID);
                if (keyType == null)
                    throw new MedicalRecordsException(Localization.Strings.GetString("STR_RC_PATIENT_DOCUMENTS_CUSTOM_QUERY_MEDRECNUMBER"));

                result.AddKeyword(chartMetaData.CreateKeyword(session, medicalRecordNumber));
            }

            // if we have a master patient id, add a keyword
            if (StringUtils.IsNotNullOrEmpty(masterPatientIndexNumber))
            {
                // Same validation as for the medical record number. When both identifiers are set,
                // both keywords are added to the query.
                ChartMetaData chartMetaData = chartMetaDatas[ChartMetaDataType.MasterPatientIDNumber];
                KeywordType keyType = query.GetKeywordTypes().Find(chartMetaData.KeywordTypeID);
                if (keyType == null)
                    throw new MedicalRecordsException(Localization.Strings.GetString("STR_RC_PATIENT_DOCUMENTS_CUSTOM_QUERY_MPINUMBER"));

                result.AddKeyword(chartMetaData.CreateKeyword(session, masterPatientIndexNumber));
            }

            // add a "display item" for chart number
            ChartMetaData chartNumberMetaData = chartMetaDatas[ChartMetaDataType.ChartIDNumber];
            // A keyword type ID of 0 means the chart number is not mapped. This check runs
            // whichever identifiers were supplied, so an unmapped chart number makes every patient
            // query fail.
            if (chartNumberMetaData.KeywordTypeID == 0)
                throw new MedicalRecordsException(Localization.Strings.GetString("STR_RC_PATIENT_DOCUMENTS_CUSTOM_QUERY_CHARTNUMBER"));
            // Adds the chart number as a display column, so each returned document carries it
            // among its display items.
            result.AddDisplayKeywordType(KeywordType.GetKeywordTypes(session.DataSourceName).Find(chartNumberMetaData.KeywordTypeID));
            
            // Apply the configured sorting
            var settings = MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName);

            // The start-date ascending attribute is added before the configured document-list sort
            // order.
            result.AddSortAttribute(DisplayItemAttribute.StartDateTime, DisplayItemOrder.Asc);
            result.AddDocumentListSortTypeSortAttribute(settings.DocumentListSortOrder);

            return result;
        }
        /// <summary>
        /// A CFD is considered "equal" to another one IFF the ID, ChartID, ChartIDNumber, Name, DocumentTypeID and Date are all the same.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // The as cast turns any object of another type into null, so Equals returns false for
            // it.
            return Equals(obj as CrossFacilityDocument);
        }

        public bool Equals(CrossFacilityDocument crossFacilityDocument)
        {
            if (crossFacilityDocument == null )
            {
                return false;
            }

            // All six values must match. Two wrappers around the same document but with different
            // charts, for example chart IDs 5 and -1, are not equal.
            return ID == crossFacilityDocument.ID &&
                   ChartID == crossFacilityDocument.ChartID &&
                   ChartIDNumber == crossFacilityDocument.ChartIDNumber &&
                   Name == crossFacilityDocument.Name &&
                   DocumentTypeID == crossFacilityDocument.DocumentTypeID &&
                   Date == crossFacilityDocument.Date;
        }

        public override int GetHashCode()
        {
            // Hashes the same six fields that Equals compares, so equal objects always produce
            // equal hashes.
            var hash = ChartID.GetHashCode() ^ ChartIDNumber.GetHashCode() ^ Name.GetHashCode() ^ ID.GetHashCode() ^ DocumentTypeID.GetHashCode() ^ Date.GetHashCode();
            // Calling GetHashCode on an int returns the int itself, so this returns the XOR result
            // unchanged.
            return hash.GetHashCode();
        }

        #endregion
    }

    /// <summary>
    /// This list type is returned by every static helper above.
    /// </summary>
    public class CrossFacilityDocumentList : DataObjectList<CrossFacilityDocument>
    {
        public CrossFacilityDocumentList()
        {
        }
    }
}
