using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
namespace Meldanix.Core.MedicalRecords
{
    using Meldanix;
    using Meldanix.Common.Core;
    using Meldanix.Common.Core.Diagnostics;
    using Meldanix.Common.MedicalRecords;
    using Meldanix.Data;
    using Meldanix.Data.Legacy;
    using Meldanix.Localization;
    using FenteLor;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// Physician query.
    /// </summary>
    public class PhysicianQuery : ICoreSessionState, ISessionState
    {
        /// <summary>
        /// The E-Form file type identifier.
        /// </summary>
        private const long EFormFileTypeID = 24;

        /// <summary>
        /// The session.
        /// </summary>
        private Session _session;

        /// <summary>
        /// Enumeration of possible physician query actions.
        /// </summary>
        private enum ActionType
        {
            /// <summary>
            /// Send a query action
            /// </summary>
            Send,

            /// <summary>
            /// Delete a query action
            /// </summary>
            Delete,

            /// <summary>
            /// Update the assigned physician action
            /// </summary>
            UpdateAssignedPhysician
        }

        #region Construction
        /// <summary>
        /// Initializes a new instance of the <see cref="PhysicianQuery"/> class.
        /// </summary>
        public PhysicianQuery()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PhysicianQuery"/> class.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="doc">The doc.</param>
        /// <param name="def">The deficiency.</param>
        /// <param name="mpiID">The MPI ID.</param>
        internal PhysicianQuery(Session session, MedicalRecordsDocument doc, IDeficiency def, long mpiID)
        {
            Session = session;
            this.FormDocument = doc;
            this.Deficiency = def;
            this.MPIID = mpiID;
            this.ErrorMessage = null;
        }
        #endregion

        /// <summary>
        /// Gets the physician query form document.
        /// </summary>
        /// <value>
        /// The physician query form document.
        /// </value>
        internal MedicalRecordsDocument FormDocument
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the physician query deficiency data.
        /// </summary>
        /// <value>
        /// The composite method of <see cref="IDeficiency"/> including <see cref="CommunicationDeficiency"/> and <see cref="DocumentDeficiency"/>.
        /// </value>
        internal IDeficiency Deficiency
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the record owner's master patient identification.
        /// </summary>
        /// <value>
        /// The master patient identification.
        /// </value>
        public long MPIID
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the record concern's chart identification number.
        /// </summary>
        /// <value>
        /// The identification.
        /// </value>
        public long ChartID
        {
            get
            {
                return Deficiency.ChartID;
            }
        }

        /// <summary>
        /// Gets the error message if query association fails
        /// </summary>
        /// <value>
        /// Contains the error message emitted from a failed query creation.
        /// </value>
        public string ErrorMessage
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the session object.
        /// </summary>
        /// <value>
        /// The session object.
        /// </value>
        /// <remarks>If the session object is not an instance of Session as required, Session property will be null.</remarks>
        public object SessionObject
        {
            get
            {
                return this._session;
            }

            set
            {
                this._session = value as Session;
            }
        }

        /// <summary>
        /// Gets or sets the session.
        /// </summary>
        /// <value>
        /// The session.
        /// </value>
        public Session Session
        {
            get
            {
                return this._session;
            }

            set
            {
                this._session = value;
            }
        }

        #region Construction
        /// <summary>
        /// Creates the specified session.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="physicianID">The physician ID.</param>
        /// <param name="chartID">The chart ID.</param>
        /// <param name="formDocTypeID">The query form document type ID.</param>
        public static PhysicianQuery Create(Session session, long physicianID, long chartID, long formDocTypeID)
        {
            return createNewQuery(session, chartID, formDocTypeID, physicianID);
        }

        /// <summary>
        /// Creates the specified session.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="physicianID">The physician ID.</param>
        /// <param name="chartID">The chart ID.</param>
        /// <param name="formDocTypeID">The query form document type ID.</param>
        /// <param name="relatedDocumentID">The related document ID.</param>
        /// <param name="relatedPageNum">The related page number.</param>
        internal static PhysicianQuery Create(Session session, long physicianID, long chartID, long formDocTypeID, long relatedDocumentID, long relatedPageNum)
        {
            return createNewQuery(session, chartID, formDocTypeID, physicianID, relatedDocumentID, relatedPageNum);
        }

        /// <summary>
        /// Gets a query from the specified document identification.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="contextType">The medical records context type in which the query object is being used.</param>
        /// <param name="docID">The related query document identification.</param>
        public static PhysicianQuery FromDocID(Session session, MedicalRecordsContextType contextType, long docID)
        {
            return DocumentDeficiency.GetPhysicianQueryForDocument(session, contextType, docID);
        }

        /// <summary>
        /// Gets query objects from the specified chart identification with additional filtering options.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="chartID">The chart ID.</param>
        /// <param name="priv">The privilege required to create query objects to return.</param>
        /// <param name="status">The optional filter of query statuses allowed to return in the set.</param>
        internal static List<PhysicianQuery> FromChartID(
            Session         session,
            long            chartID,
            MedicalRecordsPrivilegeType priv,
            PhysicianQueryStatus status = PhysicianQueryStatus.Any)
        {
            var contextType = priv.AsMedicalRecordsContextType();
            var list = DocumentDeficiency.GetPhysicianQueriesForChart(session, chartID, contextType);
            return filterByStatus(list, status);
        }

        internal static PhysicianQueryList GetPhysicianQueriesPendingApproval(Session session)
        {
            var list = new PhysicianQueryList();
            list.AddRange(DocumentDeficiency.GetPhysicianQueriesPendingApproval(session));
            list.FilterSecureDocumentPhysicianQueries(session);
            return list;
        }
        #endregion

        /// <summary>
        /// Approve a physician query that has been completed by the assigned physician and is now pending physician query approval
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="deficiencyID">The physician query deficiency id.</param>
        /// <exception cref="MedicalRecordsException">
        /// Thrown when the set of physician queries that can be approved is violated.
        /// </exception>
        internal static void Approve(Session session, long deficiencyID)
        {
            var deficiency = DocumentDeficiency.GetDeficiency(session, deficiencyID);
            if (deficiency == null)
            {
                var approvalStatus = DeficiencyDisplayStatus.PhysicianQueryApproval;
                var rejectedStatus = DeficiencyDisplayStatus.Rejected;
                var completedStatus = DeficiencyDisplayStatus.Completed;

                var fmt = Strings.GetString("STR_RC_APPROVE_PHYSICIAN_QUERY_INVALID_STATUS", approvalStatus.LocalizeString(), rejectedStatus.LocalizeString(), completedStatus.LocalizeString());
                throw new MedicalRecordsException(fmt);
            }

            deficiency.ApprovePhysicianQuery();
        }

        /// <summary>
        /// Resubmit (reopen) a completed physician query that has been selected as rejected by a chart analyst.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="deficiencyID">The physician query deficiency id.</param>
        /// <exception cref="MedicalRecordsException">
        /// Thrown when the set of physician queries that can be resubmitted is violated.
        /// </exception>
        internal static void Resubmit(Session session, long deficiencyID)
        {
            var deficiency = DocumentDeficiency.GetDeficiency(session, deficiencyID);
            if (deficiency == null)
            {
                var rejectedStatus = DeficiencyDisplayStatus.Rejected;
                var completedStatus = DeficiencyDisplayStatus.Completed;
                throw new MedicalRecordsException(string.Format(Strings.GetString("STR_RC_RESUBMIT_PHYSICIAN_QUERY_INVALID_STATUS"), rejectedStatus.LocalizeString(), completedStatus.LocalizeString()));
            }

            if (deficiency.Status != DeficiencyStatus.Rejected)
            {
                var rejectedStatus = DeficiencyDisplayStatus.Rejected;
                throw new MedicalRecordsException(string.Format(Strings.GetString("STR_RC_RESUBMIT_PHYSICIAN_QUERY_INVALID_STATUS"), rejectedStatus.LocalizeString(), deficiency.DisplayStatus.LocalizeString()));
            }

            deficiency.Status = DeficiencyStatus.Open;
            deficiency.Save(MedicalControlSystem.MRMS);

            var physID = deficiency.PhysicianAssignedID;
            if (physID == 0)
            {
                physID = deficiency.ResidentAssignedID;
            }
            ChartAnalysis.SetCompletion(session, deficiency.ChartID, physID);
            new DeficiencyTransactionLog(session, deficiency.ChartID, DeficiencyTransactionLogAction.PhysicianQuery_Resubmit)
            {
                DeficiencyID = deficiency.ID,
                ExtraInfo1 = session.User.ID
            }.Save();
        }

        #region Public methods

        /// <summary>
        /// Sends this instance.
        /// </summary>
        /// <exception cref="MedicalRecordsException">
        /// If this <see cref="PhysicianQuery"/> was already sent. Use <see cref="UpdateAssignedPhysician"/>.
        /// <para/>
        /// - or -
        /// <para/>
        /// If the <see cref="PhysicianQuery"/> is not associated with a document.
        /// </exception>
        public void Send()
        {
            this.assertRequiredValues(ActionType.Send);

            this.Deficiency.DateAdded = DateTime.Now;
            this.Deficiency.Status = DeficiencyStatus.Open;
            var chart = Chart.FromId(Session, this.Deficiency.ChartID);
            if (MedicalFacility.GetMedicalFacilities(this.Session.DataSourceName).Find(chart.FacilityNumber).RequirePreCompletionPhysicianQueryReview)
            {
                this.Deficiency.Status = DeficiencyStatus.PhysicianQueryApproval;
            }

            this.Deficiency.Save();

            var physID = this.Deficiency.PhysicianAssignedID;
            if (physID == 0)
            {
                physID = this.Deficiency.ResidentAssignedID;
            }

            new DeficiencyTransactionLog(
                this.Session,
                this.Deficiency.ChartID,
                DeficiencyTransactionLogAction.PhysicianQuery_New)
            {
                DocumentID = this.FormDocument.ID,
                DeficiencyID = this.Deficiency.ID,
                ExtraInfo1 = physID
            }.Save();

            if (DeficiencyStatus.Open == this.Deficiency.Status)
            {
                ChartAnalysis.SetCompletion(this.Session, this.Deficiency.ChartID, physID);
            }
        }

        /// <summary>
        /// Deletes this instance.
        /// </summary>
        /// <exception cref="MedicalRecordsException">
        /// If this <see cref="PhysicianQuery"/> is not reassignable or is not associated with a document.
        /// </exception>
        internal void Delete()
        {
            this.assertRequiredValues(ActionType.Delete);
            this.Deficiency.Delete();
            this.purgePhysicianQueryEForm();
        }

        /// <summary>
        /// Deletes the Query and sends a message indicating that the Query was rejected.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">
        /// If this <see cref="PhysicianQuery"/> is not pending physician query approval.
        /// </exception>
        internal void DeleteWithNotification(string message)
        {
            if (DeficiencyStatus.PhysicianQueryApproval != this.Deficiency.Status)
            {
                throw new InvalidOperationException(
                    Strings.GetString(
                        "DELETE_PHYSICIAN_QUERY_INVALID_STATUS",
                        DeficiencyDisplayStatus.PhysicianQueryApproval,
                        this.Deficiency.DisplayStatus));
            }

            this.Deficiency.Delete();
            this.purgePhysicianQueryEForm();
            InternalChartMessage.Send(this.Session, this.Deficiency.ChartID, message, this.Session.User.ID, this.Deficiency.AnalystID);
        }

        /// <summary>
        /// Updates the assigned physician.
        /// </summary>
        /// <param name="newPhysicianID">The new physician ID.</param>
        /// <exception cref="MedicalRecordsException">
        /// If this <see cref="PhysicianQuery"/> is not reassignable or is not associated with a document.
        /// </exception>
        internal void UpdateAssignedPhysician(long newPhysicianID)
        {
            this.assertRequiredValues(ActionType.UpdateAssignedPhysician);
            var p = Physician.GetAllPhysicians(this.Session, true).Find(newPhysicianID);
            if (p.IsResident)
            {
                this.Deficiency.ResidentAssignedID = newPhysicianID;
                this.Deficiency.PhysicianAssignedID = 0;
            }
            else
            {
                this.Deficiency.PhysicianAssignedID = newPhysicianID;
                this.Deficiency.ResidentAssignedID = 0;
            }

            this.Deficiency.Save();
        }
        #endregion

        /// <summary>
        /// Purges the physician query E-Form.
        /// </summary>
        private void purgePhysicianQueryEForm()
        {
            StorageProvider provider = new StorageProvider(this.Session);
            using (this.Session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.StorageProvider))
            using (this.Session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.MedicalRecordsAdministration))
            {
                    provider.PurgeDocument(this.FormDocument.GetCoreDocument(), PurgeFlags.AllTypesInSG | PurgeFlags.OverrideTypePrivilege);
            }
        }

        #region Private New Form Creation Methods

        #region Private New Form Creation Methods
        /// <summary>
        /// Creates a new query.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="chartID">The chart ID.</param>
        /// <param name="formDocTypeID">The query form document type ID.</param>
        /// <param name="physicianID">The physician ID.</param>
        private static PhysicianQuery createNewQuery(Session session, long chartID, long formDocTypeID, long physicianID)
        {
            var chart = Chart.FromId(session, chartID, true);
            var doc = createQueryFormDocument(session, formDocTypeID, chart);
            var tabID = chart.GetTabForDocumentType(doc.DocumentTypeID, MedicalRecordsContextType.AllAdditionsDuringInquiry, session.User.ID)?.ID ?? -1;
            var def = createDeficiency(session, physicianID, chart, doc, tabID);
            var action = DeficiencyTransactionLogAction.PhysicianQuery_CreateQueryForm;

            new DeficiencyTransactionLog(session, def.ChartID, action)
            {
                DocumentID = doc.ID,
                DeficiencyID = def.ID,
                ExtraInfo1 = physicianID
            }.Save();

            return new PhysicianQuery(session, doc, def, chart.MPIID);
        }

        /// <summary>
        /// Creates a new query.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="chartID">The chart ID.</param>
        /// <param name="formDocTypeID">The query form document type ID.</param>
        /// <param name="physicianID">The physician ID.</param>
        /// <param name="relatedDocID">The id of the document to related to the query.</param>
        /// <param name="relatedPageID">The page index of the related document.</param>
        private static PhysicianQuery createNewQuery(Session session, long chartID, long formDocTypeID, long physicianID, long relatedDocID, long relatedPageID)
        {
            var query = createNewQuery(session, chartID, formDocTypeID, physicianID);
            setRelatedDocInfo(session, query, relatedDocID, relatedPageID);
            return query;
        }

        /// <summary>
        /// Sets the related document info.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="query">The query.</param>
        /// <param name="relatedDocID">The related doc ID.</param>
        /// <param name="relatedPageID">The related page ID.</param>
        private static void setRelatedDocInfo(Session session, PhysicianQuery query, long relatedDocID, long relatedPageID)
        {
            var xItem = ChartXItemData.GetChartXItemDataForDocument(session, query.FormDocument.ID);
            if (xItem == null)
            {
                var msg = Strings.GetString("STR_RC_INVALID_FACILITY_CONFIGURATION");

                query.ErrorMessage = msg;
                ErrorViewerWriter.WriteMessage("\"{0}\" - error associating related document to this physician query {1}: {2}.\nThe new query document might be available in the Chartless documents list.", msg, query.FormDocument.ID, query.FormDocument.Name);
                return;
            }

            xItem.SetRelatedDocument(relatedDocID, relatedPageID);
        }

        /// <summary>
        /// Filters the set of physician queries by the specified status.
        /// </summary>
        /// <param name="list">The list.</param>
        /// <param name="status">The status.</param>
        private static List<PhysicianQuery> filterByStatus(List<PhysicianQuery> list, PhysicianQueryStatus status)
        {
            var retList = new List<PhysicianQuery>();
            switch (status)
            {
                case PhysicianQueryStatus.Sent:
                    retList = getSentQueries(list);
                    break;
                case PhysicianQueryStatus.Unsent:
                    retList = getUnsentQueries(list);
                    break;
                case PhysicianQueryStatus.Any:
                default:
                    retList = getAllQueries(list);
                    break;
            }
            return retList;
        }

        /// <summary>
        /// Return sent queries from the set of all queries.
        /// </summary>
        /// <param name="list">The list.</param>
        private static List<PhysicianQuery> getSentQueries(List<PhysicianQuery> list)
        {
            return list.Where(query =>
            {
                var docDef = query.Deficiency as DocumentDeficiency;
                if (docDef != null
                    && !docDef.IsUnsentPhysicianQuery)
                {
                    return true;
                }

                return false;
            }).ToList();
        }

        /// <summary>
        /// Return unsent queries from the set of all queries.
        /// </summary>
        /// <param name="list">The list.</param>
        private static List<PhysicianQuery> getUnsentQueries(List<PhysicianQuery> list)
        {
            return list.Where(query =>
            {
                var docDef = query.Deficiency as DocumentDeficiency;
                if (docDef != null
                    && docDef.IsUnsentPhysicianQuery)
                {
                    return true;
                }

                return false;
            }).ToList();
        }

        /// <summary>
        /// Get all queries.
        /// </summary>
        /// <param name="list">The list.</param>
        private static List<PhysicianQuery> getAllQueries(List<PhysicianQuery> list)
        {
            return list.Where(q => q.Deficiency.IsPhysicianQuery).ToList();
        }

        /// <summary>
        /// Determines whether the specified deficiency is physician query.
        /// </summary>
        /// <param name="deficiency">The deficiency.</param>
        /// <returns>
        /// True if the specified deficiency is a physician query; otherwise false.
        /// </returns>
        private static bool isPhysicianQuery(IDeficiency deficiency)
        {
            return DeficiencyType.PhysicianQuery == deficiency.Type;
        }

        /// <summary>
        /// Creates the query form document.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="formDocTypeID">The query form document type ID.</param>
        /// <param name="chart">The chart.</param>
        private static MedicalRecordsDocument createQueryFormDocument(Session session, long formDocTypeID, Chart chart)
        {
            var type = DocumentType.GetDocumentTypes(session.DataSourceName).Find(formDocTypeID);
            var keywords = chart.GetKeywordsFromChartMetaData(type.KeywordTypes);
            DocumentStorageProperties docProps = getNewFormProperties(session, type, keywords);
            StorageProvider sp = new StorageProvider(session);
            Document doc;
            using (var pd = PageData.CreatePageDataOnBytes(Encoding.ASCII.GetBytes("<html></html>"), Meldanix.Common.Core.ExtensionString.htm))
            using (session.Security.OverrideDocumentTypePrivilegeChecks(Meldanix.DocumentPrivilege.AttachPage))
            {
                doc = sp.StoreNewDocument(pd, docProps);
            }

            var unsecureEFormKey = session.Security.OverrideDocumentPrivilegeChecks(doc.ID, Meldanix.DocumentPrivilege.ViewDocument);
            session.Security.AddKeyToSecurityMapList(unsecureEFormKey);

            MedicalDocumentAttachment.DocumentAttachment attachment = new MedicalDocumentAttachment.DocumentAttachment(session);
            attachment.AttachDocumentImmediately(doc);

            return new MedicalRecordsDocument(session, chart.ID, doc);
        }

        /// <summary>
        /// Gets the new form properties.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="formDocumentType">Type of the form document.</param>
        /// <param name="keywords">The keywords.</param>
        private static DocumentStorageProperties getNewFormProperties(Session session, DocumentType formDocumentType, KeywordList keywords)
        {
            return new DocumentStorageProperties()
            {
                // Document Properties
                DocumentProperties =
                {
                    DocumentType = formDocumentType
                },

                // System Properties
                SystemProperties =
                {
                    FileType = FileType.GetFileTypesForSystem(session).Find(EFormFileTypeID)
                },

                // Keyword Properties
                KeywordProperties =
                {
                    Keywords = keywords
                }
            };
        }

        /// <summary>
        /// Creates the deficiency.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="physicianID">The physician ID.</param>
        /// <param name="chart">The chart.</param>
        /// <param name="formDocument">The form document.</param>
        /// <param name="tabID">The tab ID.</param>
        private static DocumentDeficiency createDeficiency(Session session, long physicianID, Chart chart,
                                                MedicalRecordsDocument formDocument, long tabID)
        {
            // Deficiency Properties
            var def = new DocumentDeficiency()
            {
                Session = session,
                Status = DeficiencyStatus.NotStarted,
                DateAdded = DateTime.Now,
                Type = DeficiencyType.PhysicianQuery,
                ChartID = chart.ID,
                DocumentID = formDocument.ID,
                TabID = tabID,
                PageNumber = 1,
                NoteID = 0,
                DeficiencyMessage = string.Empty,
                AnalystID = session.User.ID
            };

            var p = Physician.FromID(session, physicianID, true);

            def.PhysicianAssignedID = p.IsResident ? 0 : physicianID;
            def.ResidentAssignedID = p.IsResident ? physicianID : 0;
            def.PhysicianCompletedID = 0;
            def.PhysicianDecisionDate = BelviZaEmptyTime.Value;
            def.ReanalystID = 0;
            def.ResidentCompletedID = 0;
            def.ResidentDecisionDate = BelviZaEmptyTime.Value;
            def.DateReanalyzed = BelviZaEmptyTime.Value;
            def.RejectReason = string.Empty;
            def.Flags = Meldanix.Common.FlagUtility.SetFlag(def.Flags, DocumentDeficiencyFlags.PhysicianQuery, true);

            def.Save(MedicalControlSystem.MRMS);

            return def;
        }
        #endregion Private New Form Creation Methods

        /// <summary>
        /// Asserts that the required values exist.
        /// </summary>
        /// <param name="action">The action type being performed to assert values exist for before the action is invoked.</param>
        private void assertRequiredValues(ActionType action)
        {
            this.assertValidQuery();
            this.assertQueryIsReassignable(action);
        }

        /// <summary>
        /// Asserts that the query is valid.
        /// </summary>
        private void assertValidQuery()
        {
            if (this.Deficiency == null
                || !isPhysicianQuery(this.Deficiency))
            {
                throw new MedicalRecordsException(Strings.GetString("STR_RC_PHYSICIAN_QUERY_UNASSOCIATED_DOCUMENT"));
            }
        }

        /// <summary>
        /// Asserts that the query can still be reassigned for the given action.
        /// </summary>
        private void assertQueryIsReassignable(ActionType action)
        {
            if (!this.Deficiency.Status.IsReassignablePhysicianQuery() ||
                (action == ActionType.Send && this.Deficiency.Status == DeficiencyStatus.PhysicianQueryApproval))
            {
                throw new MedicalRecordsException(Strings.GetString("STR_RC_PHYSICIAN_QUERY_ALREADY_SENT"));
            }
        }
        #endregion
    }
}
