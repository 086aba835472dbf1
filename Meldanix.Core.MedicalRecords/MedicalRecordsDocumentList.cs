using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Data.Legacy;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords
{
    public class MedicalRecordsDocumentList : DataObjectList<MedicalRecordsDocument>
    {
        public MedicalRecordsDocumentList()
        {
        }

        public MedicalRecordsDocumentList(IEnumerable<MedicalRecordsDocument> list)
            : base(list.ToList()){}

        /// <summary>
        /// Number of Confidential items that have been filtered from this collection
        /// </summary>
        public long ConfidentialItemsFiltered { get; set; }

        #region method FilterReviewQueue(DocumentTypeList)

        /// <summary>
        /// Filters the contents of the optional <see cref="DocumentTypeList"/> from the contents of this collection
        /// </summary>
        /// <param name="allowableDocTypes">Document Types filter to set</param>
        public void FilterReviewQueue(DocumentTypeList allowableDocTypes)
        {
            // An empty filter list counts the same as no filter, so the collection is left
            // unchanged rather than emptied.
            if (allowableDocTypes != null && allowableDocTypes.Count == 0)
            {
                allowableDocTypes = null;
            }

            if (allowableDocTypes == null)
            {
                return;
            }

            // Matches go into a separate list first because this collection cannot be cleared and
            // refilled while it is still being enumerated.
            var result = new MedicalRecordsDocumentList();

            result.AddRange(this.Where(d => allowableDocTypes.ContainsID(d.DocumentTypeID)));

            this.Clear();
            this.AddRange(result);
        }

        #endregion

        #region method FilterReviewQueue(Session,long)

        /// <summary>
        /// Looks up the document types tied to the review queue and filters by them; a queue with
        /// no types leaves the list as it is.
        /// </summary>
        public void FilterReviewQueue(Session session, long queueID)
        {
            var docTypeList = ReviewQueuexDocType.GetDocumentTypes(session, queueID);

            FilterReviewQueue(docTypeList);
        }

        #endregion

        /// <summary>
        /// Returns a list of authorized <see cref="MedicalRecordsDocument"/>'s for the given UIPreferenceID
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="userID">UserID</param>
        /// <param name="uiPreferenceID">UIPreferenceID</param>
        /// <returns>MedicalRecordsDocumentList</returns>
        public MedicalRecordsDocumentList GetAuthorizedDocuments(Session session, long userID, long uiPreferenceID)
        {
            var medicalDocTypes = MedicalRecordsDocumentType.GetDocumentTypes(session);
            var authorizedChartDocumentTypeIDs = UIPreference.GetAuthorizedDocumentTypes(session, uiPreferenceID, userID);
            // A document whose type is not a medical records type passes without a check; only
            // medical records types must be authorized for the UI preference.
            var results = new MedicalRecordsDocumentList(this.Where(m =>
                medicalDocTypes.Find(m.DocumentTypeID) == null || authorizedChartDocumentTypeIDs.Contains(m.DocumentTypeID)));
            // Confidentiality filtering runs on the already narrowed copy, and this list is left
            // unchanged.
            MRMConfidentialityHelper.FilterDocuments(session, results);
            return results;
        }

        /// <summary>
        /// Filter this documents currently contained in this MedicalRecordsDocumentList to remove any of the
        /// Document belonging to a DocumentType that is secured in the given UIPreference.
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="uiPreferenceID">UIPreferenceID</param>
        public void FilterSecureDocuments(Session session, long uiPreferenceID)
        {
            Guard.VerifyArgumentNotNull(session, "session");

            UIPreference uiPreference = UIPreference.GetUIPreferences(session.DataSourceName).Find(uiPreferenceID);

            MedicalRecordsDocumentList documentsToRemove = new MedicalRecordsDocumentList();

            foreach (MedicalRecordsDocument document in this)
            {
                // Documents with a type ID of zero or less are never removed.
                if (document.DocumentTypeID > 0)
                {
                    // An unknown UI preference removes every typed document. The authorized types
                    // are fetched again for each document, so the cost grows with the list length.
                    if (uiPreference == null || !UIPreference.GetAuthorizedDocumentTypes(session, uiPreference.ID, session.User.ID).Contains(document.DocumentTypeID))
                    {
                        documentsToRemove.Add(document);
                    }
                }
            }

            // Removal waits until the loop has finished, because removing items during the foreach
            // would break the enumeration.
            EnumerableUtils.Action(documentsToRemove, d => Remove(d));
        }

        /// <summary>
        /// Each document is kept only for the chart that matches its ChartID. A chart listed twice
        /// adds its documents twice, and documents on no listed chart are dropped.
        /// </summary>
        public MedicalRecordsDocumentList GetAuthorizedDocumentsForCharts(Session session, long userID, ChartList charts)
        {
            //fetch the medical record document types once and reuse
            var medicalDocTypes = MedicalRecordsDocumentType.GetDocumentTypes(session);
            var results = new MedicalRecordsDocumentList();
            foreach (var chart in charts)
            {
                var authorizedChartDocumentTypeIDs = UIPreference.GetAuthorizedDocumentTypes(session, chart.UIPreferenceID, userID);
                results.AddRange(this.Where(m =>
                    m.ChartID == chart.ID ? medicalDocTypes.Find(m.DocumentTypeID) == null || authorizedChartDocumentTypeIDs.Contains(m.DocumentTypeID) : false));
            }
            return results;
        }
    }
}
