/*
 * Gathers the documents and document types a user may see on a chart's personal tab. The static
 * GetDocuments overloads fetch rows through PersonalTabDataAccess, filtered either by view status
 * or by a coding filter. They then narrow the rows with GetAuthorizedDocuments, using the session
 * and UI preference taken from the chart. An instance holds a session, user ID and UI preference
 * ID, and it builds the authorized document type list on first read. GetPersonalTabDocuments picks
 * one of three chart queries from the privilege and the view-status flag.
 */
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using Meldanix.Common.Core;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Core.Healthcare;
using Meldanix.Data.Legacy;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.MedicalRecords
{
    public class PersonalTab
    {
        private Session _session;
        private DocumentTypeList _documentTypes;
        private long _uiPreferenceID;
        private long _userID;

        /// <summary>
        /// Reads the session, UI preference and ID from the chart, so a null chart throws before
        /// any query runs.
        /// </summary>
        public static MedicalRecordsDocumentList GetDocuments(Chart chart, long userID, bool filterByViewStatus)
        {
            return getDocuments(chart.Session, chart.UIPreferenceID, chart.ID, userID, filterByViewStatus);
        }

        private static MedicalRecordsDocumentList getDocuments(
            Session session,
            long uiPreferenceID,
            long chartID,
            long userID,
            bool filterByViewStatus
            )
        {

            PersonalTabDataAccess pt = new PersonalTabDataAccess(session);
            MedicalRecordsDocumentList docs = pt.GetDocumentsForPersonalTab(chartID, userID, filterByViewStatus);
            // The authorization pass runs after the personal-tab query, so the result holds only
            // queried documents that pass the check for this user and UI preference.
            docs = docs.GetAuthorizedDocuments(session, userID, uiPreferenceID);
            return docs;
        }


        public static MedicalRecordsDocumentList GetDocuments(
            Chart chart,
            long userID,
            CodingFilterType codingFilterType)
        {
            return getDocuments(chart.Session, chart.UIPreferenceID, chart.ID, userID, codingFilterType);
        }

        /// <summary>
        /// Follows the same flow as the view-status overload, except that the data access call
        /// filters by the coding filter type.
        /// </summary>
        private static MedicalRecordsDocumentList getDocuments(
            Session session,
            long uiPreferenceID,
            long chartID,
            long userID,
            CodingFilterType codingFiltertype
            )
        {
            PersonalTabDataAccess pt = new PersonalTabDataAccess(session);
            MedicalRecordsDocumentList docs = pt.GetDocumentsForPersonalTabCoders(chartID, userID, codingFiltertype);

            docs = docs.GetAuthorizedDocuments(session, userID, uiPreferenceID);
            return docs;
        }



        #region Constructor(s)
        /// <summary>
        /// Document types are not loaded here; loading waits until DocumentTypes is first read.
        /// </summary>
        public PersonalTab(Session session, long userID, long uiPreferenceID)
        {
            _session = session;
            _userID = userID;
            _uiPreferenceID = uiPreferenceID;
        }
        #endregion Constructor(s)

        #region Public Properties
        private Session Session
        {
            get { return _session; }
        }

        /// <summary>
        /// Built once on first read and then cached. Later changes to UserID or UIPreferenceID do
        /// not rebuild it, so set them before the first read.
        /// </summary>
        public DocumentTypeList DocumentTypes
        {
            get
            {
                if (_documentTypes == null)
                {
                    _documentTypes = GetAuthorizedDocumentTypes();
                }
                return _documentTypes;
            }
        }

        public long UIPreferenceID
        {
            get { return _uiPreferenceID; }
            set { _uiPreferenceID = value; }
        }

        public long UserID
        {
            get { return _userID; }
            set { _userID = value; }
        }
        #endregion Public Properties

        #region Private Methods

        /// <summary>
        /// Keeps the user's personal-tab document type settings whose IDs are also authorized for
        /// the UI preference, in the settings' order. For example, settings 3, 7, 9 and authorized
        /// 7, 9, 12 give 7, 9. If nothing overlaps, the result is an empty list, not null.
        /// </summary>
        private DocumentTypeList GetAuthorizedDocumentTypes()
        {
            DocumentTypeList result = new DocumentTypeList();
            List<long> authDocTypes = UIPreference.GetAuthorizedDocumentTypes(Session, UIPreferenceID, UserID);
            DocumentTypeList personalTabDocumentTypes =
                Core.Healthcare.PersonalTabDocumentTypeSettings.GetDocumentTypes(Session.DataSourceName, UserID);
            result.AddRange(personalTabDocumentTypes.Where(d => authDocTypes.Contains(d.ID)));
            return result;
        }
        #endregion Private Methods

        /// <summary>
        /// Gets the PersonalTab documents for a chart.  There is a filter for the coding privilege.  If we have a user
        /// in the coding privilege group, they should only see the unfinished documents.  This is in a method here as
        /// a wrapper for backwards compatibility
        /// </summary>
        /// <param name="privilege">The medical records privilege group type</param>
        /// <param name="chart">The chart</param>
        /// <param name="userID">The user ID</param>
        /// <param name="filterByViewStatus">Filter out the "viewed" documents</param>
        /// <returns>The records list</returns>
        public static GenericDataObjectList GetPersonalTabDocuments(
            MedicalRecordsPrivilegeType privilege, 
            Core.MedicalRecords.Chart chart, 
            long userID, 
            bool filterByViewStatus)
        {
            GenericDataObjectList result = null;
            // Coding users get the non-complete coding documents when filterByViewStatus is true,
            // and all coding documents otherwise. Every other privilege gets the general
            // personal-tab query, which ignores filterByViewStatus.
            if (privilege == MedicalRecordsPrivilegeType.Coding)
            {
                result = filterByViewStatus ? chart.GetNonCompleteCodingDocumentsForPersonalTabGeneric(userID) :
                                              chart.GetDocumentsForCodingPersonalTabGeneric(userID);
            }
            else
            {
                result = chart.GetDocumentsForPersonalTabGeneric(userID);
            }

            return result;
        }
    }
}
