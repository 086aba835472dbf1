using Schema = FenteLor;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
namespace Meldanix.Core.MedicalRecords
{
    using System.Collections.Generic;
    using System;
    using System.Linq;
    using Common = Meldanix.Common;

    /// <summary>
    /// Instance to represent a CHTCORRECTION record.
    /// </summary>
    ///
    [Meldanix.Data.Legacy.VirtualColumn("facilitynum", Meldanix.Data.DataType.Long, Property = "_facilityNumber")]
    [Meldanix.Data.Legacy.VirtualColumn("chtidnumber", Meldanix.Data.DataType.Text, 20, Property = "_chartNumber")]
    [Meldanix.Data.Legacy.VirtualColumn("admitdate", Meldanix.Data.DataType.DateTime, Property = "_admitDate")]
    [Meldanix.Data.Legacy.VirtualColumn("dischargedate", Meldanix.Data.DataType.DateTime, Property = "_dischargeDate")]
    [Meldanix.Data.Legacy.VirtualColumn("medrecnumber", Meldanix.Data.DataType.Text, 20, Property = "_medrecNumber")]
    [Meldanix.Data.Legacy.VirtualColumn("mpinumber", Meldanix.Data.DataType.Text, 20, Property = "_mpiNumber")]
    [Meldanix.Data.Legacy.VirtualColumn("ptfirstname", Meldanix.Data.DataType.Text, 40, Property = "_firstName")]
    [Meldanix.Data.Legacy.VirtualColumn("ptlastname", Meldanix.Data.DataType.Text, 100, Property = "_lastName")]
    public class CorrectionTask : CoreDataObjectContainerSessionBased<Schema.chtcorrection>, Meldanix.Data.Legacy.IDataIndexedById
    {
        private string _chartNumber = string.Empty;
        /// <summary>
        /// -1 means no facility has been loaded; it matches no authorized facility in
        /// GetAuthorizedTasks.
        /// </summary>
        private long _facilityNumber = -1;
        /// <summary>
        /// The admit and discharge dates start as the empty time value, not DateTime.MinValue,
        /// until filled from the virtual columns.
        /// </summary>
        private DateTime _admitDate = Meldanix.BelviZaEmptyTime.Value;
        private DateTime _dischargeDate = Meldanix.BelviZaEmptyTime.Value;
        private string _medrecNumber = string.Empty;
        private string _mpiNumber = string.Empty;
        private string _firstName = string.Empty;
        private string _lastName = string.Empty;

        /// <summary>
        /// Empty constructor. Which is needed by factory methods
        /// </summary>
        public CorrectionTask()
        {
            // Every new task starts Pending, which AssignUser requires.
            this.Status = Common.MedicalRecords.CorrectionStatus.Pending;
        }

        /// <summary>
        /// Basic constructor
        /// </summary>
        /// <param name="session">The session object to execute on.</param>
        public CorrectionTask(Session session)
            : this()
        {
            this.Session = session;
        }

        #region public properties

        /// <summary>
        /// Gets or sets the CHTCORRECTIONNUM (Identifier).
        /// </summary>
        public long ID
        {
            get { return base.dataObject.chtcorrectionnum; }
            set { base.dataObject.chtcorrectionnum = value; }
        }

        /// <summary>
        /// Gets or sets the CHTNUM.
        /// </summary>
        ///
        public long ChartID
        {
            get { return base.dataObject.chtnum; }
            set { base.dataObject.chtnum = value; }
        }

        /// <summary>
        /// Gets or sets the chart number
        /// </summary>
        public string ChartNumber
        {
            get { return _chartNumber; }
            set { _chartNumber = value; }
        }

        /// <summary>
        /// Gets or sets the ITEMNUM.
        /// </summary>
        ///
        public long DocumentID
        {
            get { return base.dataObject.itemnum; }
            set { base.dataObject.itemnum = value; }
        }

        /// <summary>
        /// Gets or sets the ITEMTYPENUM.
        /// </summary>
        ///
        public long DocumentTypeID
        {
            get { return base.dataObject.itemtypenum; }
            set { base.dataObject.itemtypenum = value; }
        }

        /// <summary>
        /// Gets or sets the correct new document type.
        /// </summary>
        public long NewDocumentTypeID
        {
            get { return base.dataObject.newitemtypenum; }
            set { base.dataObject.newitemtypenum = value; }
        }

        public bool IsDualSignatureType
        {
            get
            {
                // When the document type cannot be found under the session's data source, the task
                // is treated as not needing a dual signature.
                DocumentType type = DocumentType.GetDocumentTypes(this.Session.DataSourceName).Find(this.DocumentTypeID);

                if (type == null)
                {
                    return false;
                }

                return type.Options.DualSignature;
            }
        }

        /// <summary>
        /// Gets the DATECREATED.
        /// </summary>
        ///
        public DateTime DateCreated
        {
            get { return base.dataObject.datecreated; }
        }

        /// <summary>
        /// Gets the chart admit date
        /// </summary>
        public DateTime AdmitDate
        {
            get { return this._admitDate; }
        }

        /// <summary>
        /// Gets the chart discharge date
        /// </summary>
        public DateTime DischargeDate
        {
            get { return this._dischargeDate; }
        }

        /// <summary>
        /// Gets or sets the FACILITYNUM.
        /// </summary>
        ///
        public long FacilityNumber
        {
            get { return _facilityNumber; }
            set { _facilityNumber = value; }
        }

        /// <summary>
        /// Gets the MedicalRecordNumber (MRN).
        /// </summary>
        public string MRN
        {
            get { return _medrecNumber; }
        }

        /// <summary>
        /// Gets the USERCREATED.
        /// </summary>
        ///
        public long UserCreated
        {
            get { return base.dataObject.usercreated; }
        }

        /// <summary>
        /// Gets or sets the DATECOMPLETED.
        /// </summary>
        ///
        public DateTime DateCompleted
        {
            get { return base.dataObject.datecompleted; }
            set { base.dataObject.datecompleted = value; }
        }

        /// <summary>
        /// Gets or sets the USERASSIGNED.
        /// </summary>
        ///
        public long UserAssigned
        {
            get { return base.dataObject.userassigned; }
            set { base.dataObject.userassigned = value; }
        }

        /// <summary>
        /// Gets or sets the STATUS.
        /// </summary>
        ///
        public Common.MedicalRecords.CorrectionStatus Status
        {
            get { return (Common.MedicalRecords.CorrectionStatus)base.dataObject.status; }
            set { base.dataObject.status = (long)value; }
        }

        /// <summary>
        /// Gets or sets the REQUESTTYPE.
        /// </summary>
        ///
        public Common.MedicalRecords.CorrectionType RequestType
        {
            get { return (Common.MedicalRecords.CorrectionType)base.dataObject.requesttype; }
            set { base.dataObject.requesttype = (long)value; }
        }

        /// <summary>
        /// Gets or sets the FLAGS.
        /// </summary>
        ///
        public long Flags
        {
            get { return base.dataObject.flags; }
            set { base.dataObject.flags = value; }
        }

        /// <summary>
        /// Gets or sets the PRIMARYPHYSNUM.
        /// </summary>
        ///
        public long PrimarySigner
        {
            get { return base.dataObject.primaryphysnum; }
            set { base.dataObject.primaryphysnum = value; }
        }

        /// <summary>
        /// Gets or sets the SECONDARYPHYSNUM.
        /// </summary>
        ///
        public long SecondarySigner
        {
            get { return base.dataObject.secondaryphysnum; }
            set { base.dataObject.secondaryphysnum = value; }
        }

        /// <summary>
        /// Get or sets the correction's document's target UI tab
        /// </summary>
        public long TabID { get; set; }

        /// <summary>
        /// Gets or sets the Master Patient Index (MPI) number for the chart.
        /// </summary>
        public string MPINumber
        {
            get { return _mpiNumber; }
            set { _mpiNumber = value; }
        }

        /// <summary>
        /// Gets or sets the First Name for the chart.
        /// </summary>
        public string FirstName
        {
            get { return _firstName; }
            set { _firstName = value; }
        }

        /// <summary>
        /// Gets or sets the Last Name for the chart.
        /// </summary>
        public string LastName
        {
            get { return _lastName; }
            set { _lastName = value; }
        }

        #endregion public properties

        #region public static methods

        /// <summary>
        /// Method used to check if an item has notes.
        /// </summary>
        /// <param name="session">The session object to execute on.</param>
        /// <param name="documentID">The item ID to get notes for.</param>
        /// <returns>Returns whether notes exist for the item id.</returns>
        public static bool HasNotes(Session session, long documentID)
        {
            Data.CorrectionTaskDataAccess dataAccess = new Data.CorrectionTaskDataAccess(session);
            return dataAccess.HasNotes(documentID);
        }

        /// <summary>
        /// Gets a task for the given ID.
        /// </summary>
        /// <param name="session">The session object to execute on.</param>
        ///
        /// <param name="taskID">
        /// The <see cref="long"/> value corresponding to the correction task to be retrieved.
        /// </param>
        ///
        /// <returns>A <see cref="CorrectionTask"/> with the ID taskID.</returns>
        ///
        public static CorrectionTask GetCorrectionTask(Session session, long taskID)
        {
            Data.CorrectionTaskDataAccess dataAccess = new Data.CorrectionTaskDataAccess(session);
            return dataAccess.GetCorrectionTask(taskID);
        }

        /// <summary>
        /// Method used to get a count of tasks that are either in the pending or assigned status.
        /// </summary>
        /// <param name="session">The session object to execute on.</param>
        /// <returns>Returns a count of the incomplete tasks that are available to the user.</returns>
        public static long GetInProgressTaskCount(Session session)
        {
            Data.CorrectionTaskDataAccess dataAccess = new Data.CorrectionTaskDataAccess(session);
            // Unlike the unassigned count, this count gets no authorization or confidentiality
            // filtering here.
            return dataAccess.GetPendingTasksCount();
        }

        /// <summary>
        /// Method used to get a count of unassigned tasks
        /// </summary>
        /// <param name="session">The session object to execute on.</param>
        /// <returns>Returns a count of the unassigned tasks that are available to the user.</returns>
        public static long GetUnassignedTaskCount(Session session)
        {
            Data.CorrectionTaskDataAccess dataAccess = new Data.CorrectionTaskDataAccess(session);
            var tasks = dataAccess.GetUnassignedTasks();
            // Unassigned tasks are filtered by facility and document type, and then by
            // confidentiality, before counting, so the count matches what the user may see.
            tasks = tasks.GetAuthorizedTasks(session, false);
            MRMConfidentialityHelper.FilterCorrectionTasks(session, tasks, ConfidentialityFilterType.Documents);

            return tasks.Count;
        }

        /// <summary>
        /// Method used to get a list of tasks for the passed chart ID.
        /// </summary>
        /// <param name="session">The session object to execute on.</param>
        ///
        /// <param name="chartID">
        /// The <see cref="long"/> value for the ID corresponding to the chart.
        /// </param>
        ///
        /// <returns>A <see cref="CorrectionTask"/> element list containing task for the specified chart</returns>
        ///
        public static CorrectionTaskList GetCorrectionTasks(Session session, long chartID)
        {
            Data.CorrectionTaskDataAccess dataAccess = new Data.CorrectionTaskDataAccess(session);
            CorrectionTaskList ctl = dataAccess.GetCorrectionTasks(chartID)
                .GetAuthorizedTasks(session, false);
            // Tasks that pass authorization get View access to their documents so the list can
            // open them.
            ctl.OverrideDocumentSecurityForTaskDocuments();

            return ctl;
        }

        /// <summary>
        /// Method used to get a list of tasks for the passed document ID.
        /// </summary>
        /// <param name="session">The session object to execute on.</param>
        ///
        /// <param name="docID">
        /// The <see cref="long"/> value for the ID corresponding to the document.
        /// </param>
        ///
        /// <returns>
        /// A <see cref="CorrectionTask"/> element list containing task for the specified document
        /// </returns>
        ///
        public static CorrectionTaskList GetCorrectionTasksByDocID(Session session, long docID)
        {
            Data.CorrectionTaskDataAccess dataAccess = new Data.CorrectionTaskDataAccess(session);

            // No authorization filter is applied to tasks looked up by document.
            return dataAccess.GetTasksByDocID(docID);
        }

        public static CorrectionTaskList GetAllFacilityCorrectionTasks(Session session, long chartID)
        {
            Data.CorrectionTaskDataAccess dataAccess = new Data.CorrectionTaskDataAccess(session);
            var tasks = dataAccess.GetCorrectionTasks(chartID).GetAuthorizedTasks(session, true);
            tasks.OverrideDocumentSecurityForTaskDocuments();
            return tasks;
        }

        public static CorrectionTaskList GetActiveTasks(Session session, IEnumerable<long> chartIDs)
        {
            Data.CorrectionTaskDataAccess dataAccess = new Data.CorrectionTaskDataAccess(session);
            var tasks = dataAccess.GetActiveTasks(chartIDs).GetAuthorizedTasks(session, false);
            tasks.OverrideDocumentSecurityForTaskDocuments();
            return tasks;
        }

        public static CorrectionTaskList GetAvailableCorrectionTasks(Session session)
        {
            Data.CorrectionTaskDataAccess dataAccess = new Data.CorrectionTaskDataAccess(session);
            var tasks = dataAccess.GetAvailableCorrectionTasks().GetAuthorizedTasks(session, false);
            tasks.OverrideDocumentSecurityForTaskDocuments();
            return tasks;
        }

        /// <summary>
        /// Method used to return a list of CorrectionType values applicable for a given document.
        /// </summary>
        /// <param name="session">The session object to execute on.</param>
        ///
        /// <param name="documentID">
        /// The <see cref="long"/> value for the ID corresponding to the document.
        /// </param>
        ///
        /// <returns>
        /// Returns A List of CorrectionType values applicable for the given document.
        /// </returns>
        public static List<Common.MedicalRecords.CorrectionType> GetCorrectionTypesForDocument(Session session, long documentID)
        {
            List<Common.MedicalRecords.CorrectionType> validCorrectionTypes = new List<Common.MedicalRecords.CorrectionType>();

            // Chart level types are always allowed
            validCorrectionTypes.Add(Common.MedicalRecords.CorrectionType.AddDocument);
            validCorrectionTypes.Add(Common.MedicalRecords.CorrectionType.TranscribeDocument);

            // If no document ID was given, then no document type exists and they are done
            if (documentID > 0)
            {
                try
                {
                    Document document = null;

                    // The document is loaded with query security switched off, so the allowed
                    // types depend on the document and not on whether the caller can see it.
                    using (var disposable = session.Security.OverrideDocumentQuerySecurityChecks())
                    {
                        document = Document.FromID(session, documentID);
                    }

                    // Documents outside the medical record container only get the two chart level
                    // types added above.
                    if (!document.DocumentType.IsInMedicalContainer(session.DataSourceName, Common.MedicalRecords.ClinicalContainerType.MedicalRecordContainer))
                    {
                        return validCorrectionTypes;
                    }

                    validCorrectionTypes.Add(Common.MedicalRecords.CorrectionType.ChangeDocumentType);
                    validCorrectionTypes.Add(Common.MedicalRecords.CorrectionType.ChangeDocumentDate);
                    validCorrectionTypes.Add(Common.MedicalRecords.CorrectionType.ChangeDocumentImage);
                    validCorrectionTypes.Add(Common.MedicalRecords.CorrectionType.ChangeDocumentKeyword);
                    validCorrectionTypes.Add(Common.MedicalRecords.CorrectionType.DeleteDocument);

                    // Reading the latest revision's rendition needs these privileges, and they are
                    // overridden only for the type checks below.
                    using (var disposable = session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.AddNewRevision, DocumentPrivilege.ChangeDocumentName }))
                    {
                        // Check to see if it's indexed
                        if (document.DefaultRenditionOfLatestRevision.FileType.DisplayType == DisplayType.Indexed)
                        {
                            validCorrectionTypes.Add(Common.MedicalRecords.CorrectionType.IndexedCorrection);
                            validCorrectionTypes.Add(Common.MedicalRecords.CorrectionType.ScanningCorrection);
                        }

                        // If text or image-on-text, it can't be a scanning correction
                        if (document.DefaultRenditionOfLatestRevision.FileType.DisplayType == DisplayType.Text)
                        {
                            validCorrectionTypes.Add(Common.MedicalRecords.CorrectionType.TranscriptionCorrection);
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorViewerWriter.Write(ex);
                }
            }

            return validCorrectionTypes;
        }

        /// <summary>
        /// Method used to check if the document associated with a task has notes and can be auto-rejected.
        /// </summary>
        /// <param name="session">The session object to execute on.</param>
        /// <param name="task">The CorrectionTask we want to check has notes.</param>
        /// <param name="journalText">The journal text to be added when the task is rejected.</param>
        /// <returns>Returns whether the given document can be rejected.</returns>
        public static bool TryRejectTaskIfHasNotes(Session session, CorrectionTask task, string journalText)
        {
            bool rejected = false;

            // Only indexed and scanning corrections are auto-rejected; other request types are
            // never rejected here, whatever notes the document has.
            if (task != null && IsRejectableIfDocumentHasNotes(task.RequestType))
            {
                if (CorrectionTask.HasNotes(session, task.DocumentID))
                {
                    task.MarkTaskRejected(journalText);
                    rejected = true;
                }
            }

            return rejected;
        }

        public static void UnassignCorrections(Session session, Meldanix.Types.ElementList tasks)
        {
            Data.CorrectionTaskDataAccess dataAccess = new Data.CorrectionTaskDataAccess(session);
            // All tasks are unassigned in one data call and logged one by one afterwards, so a
            // failure part way through logging leaves tasks unassigned with no log entry.
            dataAccess.UnassignMultiple(tasks.Convert(element => Convert.ToInt64(element["ID"])));

            foreach(Meldanix.Types.Element task in tasks)
            {
                DeficiencyTransactionLog transactionLog = new DeficiencyTransactionLog(session, Common.MedicalRecords.DeficiencyTransactionLogAction.RemoveAssignForCorrection)
                {
                    ExtraInfo1 = Convert.ToInt64(task["ID"]),
                    ChartID = Convert.ToInt64(task["ChartID"])
                };
                transactionLog.Save();
            }
        }

        public static List<Serialization.ChangeCorrectionFailureReason> AssignCorrections(Session session, Meldanix.Types.ElementList tasks, long newCorrectorID)
        {
            List<Serialization.ChangeCorrectionFailureReason> failedCorrections = new List<Serialization.ChangeCorrectionFailureReason>();
            // Each element must carry ID, ChartID and RequestType values that convert to Int64. A
            // task that fails its privilege check is skipped and reported, and the rest are still
            // assigned.
            foreach (Meldanix.Types.Element element in tasks)
            {
                // verify the user has the Request Type privilege for the correction
                Common.MedicalRecords.CorrectionType requestType = (Common.MedicalRecords.CorrectionType)Convert.ToInt64(element["RequestType"]);
                // Request types without a case here, such as ChangeDocumentType or
                // ChangeDocumentDate, are assigned with no privilege check.
                switch (requestType)
                {
                    case Common.MedicalRecords.CorrectionType.DeleteDocument:
                        if (!Privilege.HasPrivilege(session, newCorrectorID, Common.Core.MedicalRecordsPrivilegeType.DocumentDeleteCorrections))
                        {
                            failedCorrections.Add(new Serialization.ChangeCorrectionFailureReason(element,
                                Meldanix.Localization.Strings.GetString("STR_RC_CHANGE_CORRECTION_FAILED_DOCUMENT_DELETE_CORRECTION")));
                            continue;
                        }
                        break;
                    case Common.MedicalRecords.CorrectionType.AddDocument:
                    case Common.MedicalRecords.CorrectionType.IndexedCorrection:
                    case Common.MedicalRecords.CorrectionType.ScanningCorrection:
                        if (!Privilege.HasPrivilege(session, newCorrectorID, Common.Core.MedicalRecordsPrivilegeType.DocScanCorrection))
                        {
                            failedCorrections.Add(new Serialization.ChangeCorrectionFailureReason(element,
                                Meldanix.Localization.Strings.GetString("STR_RC_CHANGE_CORRECTION_FAILED_SCAN_CORRECTION")));
                            continue;
                        }
                        break;
                    case Common.MedicalRecords.CorrectionType.TranscriptionCorrection:
                    case Common.MedicalRecords.CorrectionType.TranscribeDocument:
                        if (!Privilege.HasPrivilege(session, newCorrectorID, Common.Core.MedicalRecordsPrivilegeType.DocTransCorrection))
                        {
                            failedCorrections.Add(new Serialization.ChangeCorrectionFailureReason(element,
                                Meldanix.Localization.Strings.GetString("STR_RC_CHANGE_CORRECTION_FAILED_TRANSCRIPTION_CORRECTION")));
                            continue;
                        }
                        break;
                    case Common.MedicalRecords.CorrectionType.DeficiencyCorrection:
                        if (!Privilege.HasPrivilege(session, newCorrectorID, Common.Core.MedicalRecordsPrivilegeType.DeficiencyCorrection))
                        {
                            failedCorrections.Add(new Serialization.ChangeCorrectionFailureReason(element,
                                Meldanix.Localization.Strings.GetString("STR_RC_CHANGE_CORRECTION_FAILED_DEFICIENCY_CORRECTION")));
                            continue;
                        }
                        break;
                }
                long taskID = Convert.ToInt64(element["ID"]);
                Data.CorrectionTaskDataAccess dataAccess = new Data.CorrectionTaskDataAccess(session);
                // Tasks are assigned directly without checking their current status or assignee,
                // unlike AssignUser.
                dataAccess.Assign(newCorrectorID, taskID);

                DeficiencyTransactionLog transactionLog = new DeficiencyTransactionLog(session, Common.MedicalRecords.DeficiencyTransactionLogAction.AssignToCorrection)
                {
                    ExtraInfo1 = taskID,
                    ChartID = Convert.ToInt64(element["ChartID"]),
                    ExtraInfo2 = newCorrectorID
                };
                transactionLog.Save();
            }

            return failedCorrections;
        }

        /// <summary>
        /// Method used to assign the specified user to the current task object.
        /// </summary>
        /// <param name="userID">The user ID of the user that needs to be assigned to this correction.</param>
        public void AssignUser(long userID)
        {
            // The checks run in order: already assigned, then not pending, then auto-reject. A
            // task that has notes is rejected and saved before the exception is thrown, so the
            // caller sees an error while the task's status has already changed.
            if (this.UserAssigned > 0)
            {
                // The message is built with the current session user's display name, not the name
                // of the user already assigned.
                throw new MedicalRecordsException(Meldanix.Localization.Strings.GetString("STR_RC_CORRECTION_TASK_ASSIGN_USER_ERROR", this.Session.User.DisplayName));
            }
            else if (this.Status != Common.MedicalRecords.CorrectionStatus.Pending)
            {
                throw new MedicalRecordsException(Meldanix.Localization.Strings.GetString("STR_RC_CORRECTION_TASK_ASSIGN_STATUS_ERROR"));
            }
            else if (CorrectionTask.TryRejectTaskIfHasNotes(this.Session, this, Meldanix.Localization.Strings.GetString("STR_RC_CORRECTION_TASK_AUTO_REJECT_NOTES")))
            {
                throw new MedicalRecordsException(Meldanix.Localization.Strings.GetString("STR_RC_CORRECTION_TASK_AUTO_REJECTED"));
            }
            // Assignment only goes ahead for an unassigned pending task; it saves first and writes
            // the log after, so the log entry carries the saved ID.
            this.UserAssigned = userID;
            this.Status = Common.MedicalRecords.CorrectionStatus.Assigned;
            this.Save();
            DeficiencyTransactionLog transactionLog = new DeficiencyTransactionLog(this.Session, this.ChartID, Common.MedicalRecords.DeficiencyTransactionLogAction.TakeCorrection)
            {
                ExtraInfo1 = this.ID
            };
            transactionLog.Save();
        }

        /// <summary>
        /// Method used to unassign the current user from the current task.
        /// </summary>
        public void UnassignUser()
        {
            // No status or privilege check is made here, so this also moves a completed or
            // rejected task back to Pending.
            this.UserAssigned = 0;
            this.Status = Common.MedicalRecords.CorrectionStatus.Pending;
            this.Save();
            DeficiencyTransactionLog transactionLog = new DeficiencyTransactionLog(this.Session, this.ChartID, Common.MedicalRecords.DeficiencyTransactionLogAction.ReleaseCorrection)
            {
                ExtraInfo1 = this.ID
            };
            transactionLog.Save();
        }

        public void MarkDeleteDocumentTaskComplete(string journalText)
        {
            // The privilege is checked for the session user, and the document is loaded with query
            // security off, so the delete does not depend on the user being able to view the
            // document.
            if (!Privilege.HasPrivilege(this.Session, Common.Core.MedicalRecordsPrivilegeType.DocumentDeleteCorrections))
            {
                throw new MedicalRecordsException(Meldanix.Localization.Strings.GetString("STR_RC_CHANGE_CORRECTION_FAILED_DOCUMENT_DELETE_CORRECTION"));
            }

            StorageProvider provider = new StorageProvider(this.Session);

            Document document;
            using (var disposable = this.Session.Security.OverrideDocumentQuerySecurityChecks())
            {
                document = Document.FromID(this.Session, this.DocumentID);
            }

            if (document == null)
            {
                throw new System.ArgumentException(string.Format("Invalid correction task document ID: {0}", this.DocumentID));
            }
            // The task is completed and saved before the document is deleted; if the delete fails,
            // the task stays completed.
            this.MarkTaskComplete(journalText);

            provider.DeleteDocument(document);
        }

        /// <summary>
        /// Method used to mark a task as complete
        /// </summary>
        /// <param name="journalText">The journal text to add as part of marking the task as complete.</param>
        /// <param name="documentID">The document ID to modify the value of the task to.</param>
        /// <param name="docTypeID">The document type ID to modify the value of the task to.</param>
        public Journal MarkTaskComplete(string journalText, long? documentID = null, long? docTypeID = null)
        {
            this.Status = Common.MedicalRecords.CorrectionStatus.Completed;
            // DateCompleted uses local time, the same as DateCreated in Save.
            this.DateCompleted = DateTime.Now;

            // Null, zero or negative IDs leave the task's current document and type unchanged;
            // auto-complete passes the arriving document here so the task points to it.
            if (documentID.HasValue && documentID > 0)
            {
                this.DocumentID = documentID.Value;
            }

            if (docTypeID.HasValue && docTypeID > 0)
            {
                this.DocumentTypeID = docTypeID.Value;
            }

            // Save runs before the chart hold update, so the holds see the completed status, and
            // Save still throws when a document level type has no DocumentID.
            this.Save();
            ChartHold.AutoCompleteCorrectionTaskChartHolds(this.Session, this);

            DeficiencyTransactionLog transactionLog = new DeficiencyTransactionLog(this.Session, this.ChartID, Common.MedicalRecords.DeficiencyTransactionLogAction.CompleteCorrection)
            {
                ExtraInfo1 = this.ID
            };
            transactionLog.Save();

            return this.AddJournalEntry(journalText);
        }

        /// <summary>
        /// Method used to mark a task as rejected.
        /// </summary>
        /// <param name="journalText">The journal text to add as part of marking the task taks as rejected.</param>
        public Journal MarkTaskRejected(string journalText)
        {
            this.Status = Common.MedicalRecords.CorrectionStatus.Rejected;
            // A rejection also stamps DateCompleted, so that field marks when the task was closed
            // either way.
            this.DateCompleted = DateTime.Now;

            this.Save();
            ChartHold.AutoCompleteCorrectionTaskChartHolds(this.Session, this);

            DeficiencyTransactionLog transactionLog = new DeficiencyTransactionLog(this.Session, this.ChartID, Common.MedicalRecords.DeficiencyTransactionLogAction.RejectCorrection)
            {
                ExtraInfo1 = this.ID
            };
            transactionLog.Save();

            return this.AddJournalEntry(journalText);
        }

        /// <summary>
        /// Save the newly create correction task and assign to the current user if requested.
        /// </summary>
        ///
        /// <param name="journalText">
        /// The text that will go into the CorrectionTask's journal.
        /// </param>
        ///
        /// <param name="assignCurrentUser">
        ///  Pass in true to assign this Correction to the Current User.
        /// </param>
        public Journal Create(string journalText, bool assignCurrentUser)
        {
            // setup the task to be Assigned if needed
            if (assignCurrentUser)
            {
                this.UserAssigned = this.Session.User.ID;
                this.Status = Common.MedicalRecords.CorrectionStatus.Assigned;
            }
            this.Save();
            // The requested log entry is written before the take entry, so the log reads as
            // created and then assigned. Both entries need the ID set by Save.
            DeficiencyTransactionLog transactionLog = new DeficiencyTransactionLog(this.Session, this.ChartID, Common.MedicalRecords.DeficiencyTransactionLogAction.ChartCorrectionRequested)
            {
                ExtraInfo1 = this.ID
            };
            transactionLog.Save();
            if (assignCurrentUser)
            {
                DeficiencyTransactionLog assignTransactionLog = new DeficiencyTransactionLog(this.Session, this.ChartID, Common.MedicalRecords.DeficiencyTransactionLogAction.TakeCorrection)
                {
                    ExtraInfo1 = this.ID
                };
                assignTransactionLog.Save();
            }

            return this.AddJournalEntry(journalText);
        }

        /// <summary>
        /// Method used to delete the correction task.
        /// </summary>
        public void Delete()
        {
            Data.CorrectionTaskDataAccess dataAccess = new Data.CorrectionTaskDataAccess(this.Session);
            // The holds are removed and the log is written after the row is deleted; the ID is
            // still read from this object.
            dataAccess.Delete(this);

            ChartHold.DeleteHoldsOnDeleteCorrection(this.Session, this.ID);

            // Create Deficiency Transaction log
            DeficiencyTransactionLog transactionLog = new DeficiencyTransactionLog(this.Session, this.ChartID, Common.MedicalRecords.DeficiencyTransactionLogAction.DeleteCorrection);
            transactionLog.ExtraInfo1 = this.ID;
            transactionLog.Save();
        }

        /// <summary>
        /// Method used to save a valid CorrectionTask object.
        /// </summary>
        public void Save()
        {
            // IsNew is read before the data access save, so the creator and creation date are
            // stamped once and not overwritten on later saves.
            if (this.IsNew)
            {
                this.dataObject.datecreated = DateTime.Now;
                this.dataObject.usercreated = this.Session.User.ID;
            }

            // Document level types cannot be saved without a positive DocumentID. This check
            // applies to every save, including completion and rejection.
            if (IsDocumentLevelCorrection(this.RequestType) && this.DocumentID <= 0)
            {
                throw new MedicalRecordsException(Meldanix.Localization.Strings.GetString("STR_RC_CORRECTION_ERROR_DOCUMENTIDREQUIRED"));
            }

            Data.CorrectionTaskDataAccess dataAccess = new Data.CorrectionTaskDataAccess(this.Session);
            dataAccess.Save(this);
        }

        /// <summary>
        /// Whether documents are required for the correction type.
        /// </summary>
        /// <param name="type"></param>
        public static bool IsDocumentLevelCorrection(Common.MedicalRecords.CorrectionType type)
        {
            return DocumentLevelCorrectionTypes.Contains(type);
        }

        /// <summary>
        /// The list is rebuilt by the iterator on each use. AddDocument and TranscribeDocument are
        /// left out because they are chart level and need no document.
        /// </summary>
        public static IEnumerable<Common.MedicalRecords.CorrectionType> DocumentLevelCorrectionTypes
        {
            get
            {
                yield return Common.MedicalRecords.CorrectionType.IndexedCorrection;
                yield return Common.MedicalRecords.CorrectionType.ScanningCorrection;
                yield return Common.MedicalRecords.CorrectionType.TranscriptionCorrection;
                yield return Common.MedicalRecords.CorrectionType.DeficiencyCorrection;

                yield return Common.MedicalRecords.CorrectionType.ChangeDocumentType;
                yield return Common.MedicalRecords.CorrectionType.ChangeDocumentImage;
                yield return Common.MedicalRecords.CorrectionType.ChangeDocumentDate;
                yield return Common.MedicalRecords.CorrectionType.ChangeDocumentKeyword;
                yield return Common.MedicalRecords.CorrectionType.DeleteDocument;
            }
        }

        internal static bool IsRejectableIfDocumentHasNotes(Common.MedicalRecords.CorrectionType type)
        {
            return type == Common.MedicalRecords.CorrectionType.IndexedCorrection || type == Common.MedicalRecords.CorrectionType.ScanningCorrection;
        }
        #endregion public static methods

        #region Auto-complete methods
        /// <summary>
        /// Auto-completes pending add-document correction tasks
        /// if the document meets the auto-complete criteria:
        /// The document type matches the one required for the correction task
        /// There is a single pending add-document correction task of the specified chart
        /// The document type is set to auto-complete corrections for the chart's facility
        /// </summary>
        /// <param name="session">The session object to execute on.</param>
        /// <param name="document">The document used in the evaluation.</param>
        /// <param name="chart">The chart used in the evaluation.</param>
        /// <returns>Returns whether auto complete was successful.</returns>
        internal static bool AutoCompleteAddDocumentTask(Session session, Document document, Chart chart)
        {
            try
            {
                // Add Document Continue
                Data.CorrectionTaskDataAccess dataAccess = new Data.CorrectionTaskDataAccess(session);

                CorrectionTaskList taskList = dataAccess.GetPendingCorrectionsTasksForChartByTypeAndDocumentType(chart.ID, document.DocumentTypeID, Common.MedicalRecords.CorrectionType.AddDocument);

                // Auto-complete runs only when exactly one pending task matches; with two or more
                // it cannot tell which one the document answers, so none is completed.
                if (taskList.Count == 1)
                {
                    // The rule lookup goes by the chart's facility, not by the facility stored on
                    // the task.
                    if (CorrectionTaskCompleteDocumentTypeRule.IsAutoCompleteDocumentType(session, document.DocumentTypeID, chart.FacilityNumber))
                    {
                        taskList.First().MarkTaskComplete(Meldanix.Localization.Strings.GetString("STR_RC_CORRECTION_AUTO_COMPLETED"), document.ID, document.DocumentTypeID);
                    }
                }

                // Document Transcription
                taskList = dataAccess.GetPendingCorrectionsTasksForChartByTypeAndDocumentType(chart.ID, document.DocumentTypeID, Common.MedicalRecords.CorrectionType.TranscribeDocument);

                if (taskList.Count == 1)
                {
                    if (CorrectionTaskCompleteDocumentTypeRule.IsAutoCompleteDocumentType(session, document.DocumentTypeID, chart.FacilityNumber))
                    {
                        taskList.First().MarkTaskComplete(Meldanix.Localization.Strings.GetString("STR_RC_CORRECTION_AUTO_COMPLETED"), document.ID, document.DocumentTypeID);
                    }
                }

                // True means the checks ran without error, not that any task was completed.
                return true;
            }
            catch (Exception exception)
            {
                ErrorViewerWriter.WriteMessage("Unknown Error Auto-Completing AddDocumentTask");
                ErrorViewerWriter.Write(exception);
                return false;
            }
        }
        #endregion Auto-complete methods
    }

    /// <summary>
    /// Class representing a list of CorrectionTask objects.
    /// </summary>
    ///
    public class CorrectionTaskList : Meldanix.Data.Legacy.DataObjectList<CorrectionTask>
    {
        #region constructors

        public CorrectionTaskList() : base() { }

        public CorrectionTaskList(List<CorrectionTask> taskList)
            : base(taskList)
        {
        }

        #endregion constructors

        /// <summary>
        /// Method used to determine if there is a correction task in the current collection for the given chart
        /// </summary>
        /// <param name="chartID">The ID of the chart to check for correction tasks.</param>
        /// <returns>True if the chart has a correction tasks, otherwise false</returns>
        public bool HasTaskForChart(long chartID)
        {
            // Returns true when at least one task in the list has this chart ID; an empty list
            // returns false.
            return this.Find(t => t.ChartID == chartID) != null;
        }

        /// <summary>
        /// Let all document specific tasks pass through secuirty.
        /// </summary>
        internal void OverrideDocumentSecurityForTaskDocuments()
        {
            this.Action(task =>
            {
                // Chart level tasks with no document (ID 0 or less) need no override.
                if (task.DocumentID > 0)
                {
                    // The override handle is kept in the session's security map instead of being
                    // disposed here, so View stays allowed on these documents after this method
                    // returns.
                    IDisposable document = task.Session.Security.OverrideDocumentPrivilegeChecks(task.DocumentID, DocumentPrivilege.View);

                    task.Session.Security.AddKeyToSecurityMapList(document);
                }
            });
        }

        /// <summary>
        /// Method used to get a list of correction tasks that the user has access to.
        /// </summary>
        /// <param name="session">The session object to execute on.</param>
        /// <param name="overrideFacilitySecurity">
        /// If true then the facility security will not be used
        /// </param>
        /// <returns>A CorrectionTaskList with tasks that the user has access to.</returns>
        public CorrectionTaskList GetAuthorizedTasks(Session session, bool overrideFacilitySecurity)
        {
            CorrectionTaskList ctl = new CorrectionTaskList();
            MedicalFacilityList mflist = MedicalFacility.GetAuthorizedFacilities(session);

            using (IEnumerator<CorrectionTask> enInfo = this.GetEnumerator())
            {
                CorrectionTask item;

                while (enInfo.MoveNext())
                {
                    item = enInfo.Current;

                    // Does the user have permissions to the facility the correction task is for.
                    if (mflist.Find(item.FacilityNumber) != null || overrideFacilitySecurity)
                    {
                        // Chart level corrections
                        if (item.RequestType == Common.MedicalRecords.CorrectionType.TranscribeDocument)
                        {
                            ctl.Add(item);
                        }
                        else
                        {
                            // Document based corrections
                            if (item.DocumentTypeID == 0)
                            {
                                ctl.Add(item);
                            }
                            else
                            {
                                var tabSettings = UIPreference.GetUIPreferences(session.DataSourceName).FindForFacilityID(item.FacilityNumber);

                                // When the facility has no UI preference, a task with a document
                                // type is dropped rather than allowed.
                                if (tabSettings != null)
                                {
                                    List<long> authorizedTypes = UIPreference.GetAuthorizedDocumentTypes(session, tabSettings.ID, session.User.ID);
                                    if (authorizedTypes.Contains(item.DocumentTypeID))
                                    {
                                        ctl.Add(item);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return ctl;
        }

        public void PopulateTabIDs(Session session, long chartID, Common.MedicalRecords.MedicalRecordsContextType contextType)
        {
            Chart chart = Chart.FromId(session, chartID);

            UIPreference uiPref = chart.UIPreference;

            this.Action(task =>
            {
                // Each task gets the tab for its own document type in the chart's UI preference;
                // when no tab is found, TabID keeps its earlier value rather than being cleared.
                UITab tab = UITabXDocumentType.GetTab(session, contextType, uiPref, task.DocumentTypeID, session.User.ID);

                if (tab != null)
                {
                    task.TabID = tab.ID;
                }
            });
        }
    }

    /// <summary>
    /// Data object that represents a list of rules used to determine document types of the same class
    /// that can be corrected using a document level correction
    /// </summary>
    ///
    internal class CorrectionTaskCompleteDocumentTypeRule : Meldanix.Data.Legacy.DataObjectContainer<Schema.compcorrectionitrules>, Meldanix.Data.Legacy.IDataIndexedById
    {
        private static DatasourceLoader<CorrectionTaskCompleteDocumentTypeRuleList> _rulesLoader = new DatasourceLoader<CorrectionTaskCompleteDocumentTypeRuleList>(CorrectionTaskCompleteDocumentTypeRuleListLoader);

        #region Constructors
        /// <summary>
        /// Empty constructor
        /// </summary>
        public CorrectionTaskCompleteDocumentTypeRule()
            : base() { }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets the ITEMTYPERULENUM (Identifier).
        /// </summary>
        ///
        public long ID
        {
            get { return dataObject.itemtyperulenum; }
        }

        /// <summary>
        /// Gets the FACILITYNUM.
        /// </summary>
        ///
        public long FacilityID
        {
            get { return dataObject.facilitynum; }
        }

        /// <summary>
        /// Gets the ITEMTYPENUM.
        /// </summary>
        ///
        public long DocumentTypeID
        {
            get { return dataObject.itemtypenum; }
        }
        #endregion Public Properties

        #region Public Methods
        /// <summary>
        /// Method to check if a document type is set for auto-complete on correction.
        /// </summary>
        /// <param name="session">The session object to execute on.</param>
        /// <param name="documentTypeID">The document type ID to check.</param>
        /// <param name="facilityID">The facility ID to check against.</param>
        /// <returns>A bool determining if the document type should auto-complete on correction.</returns>
        public static bool IsAutoCompleteDocumentType(Session session, long documentTypeID, long facilityID)
        {
            // A rule must match both the document type and the facility exactly; with no rules
            // loaded, nothing auto-completes.
            return GetAllCorrectionTaskCompleteDocumentTypeRule(session.DataSourceName).Any(rule => rule.DocumentTypeID == documentTypeID && rule.FacilityID == facilityID);
        }

        /// <summary>
        /// Method to get a list of all of the correction task complete document type rules.
        /// </summary>
        /// <param name="datasource">The name of the datasource for which to load the document type rule.</param>
        /// <returns>A CorrectionTaskCompleteDocumentTypeRuleList of all rules.</returns>
        public static CorrectionTaskCompleteDocumentTypeRuleList GetAllCorrectionTaskCompleteDocumentTypeRule(string datasource)
        {
            // The rule list is cached per data source under its cache key, and the loader runs
            // only when the cache has no entry.
            return CoreUtility.GetDatasourceCollection<CorrectionTaskCompleteDocumentTypeRuleList>(datasource, _rulesLoader, CacheKey.CorrectionTaskCompleteDocumentTypeRules);
        }
        #endregion

        #region Private/Internal Methods
        public static CorrectionTaskCompleteDocumentTypeRuleList CorrectionTaskCompleteDocumentTypeRuleListLoader(string datasource)
        {
            Data.CorrectionTaskCompleteDocumentTypeRuleDataAccess dataAccess = new Data.CorrectionTaskCompleteDocumentTypeRuleDataAccess(datasource);
            return dataAccess.GetAllRules();
        }
        #endregion
    }
}
