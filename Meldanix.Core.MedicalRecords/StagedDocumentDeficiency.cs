using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Core.MedicalRecords.Scheduler;
using Meldanix.Common;
using Meldanix.Common.MedicalRecords;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.ReportCapture;
using FenteLor;
using Meldanix.Core.Healthcare;
using Meldanix.Types;
using Meldanix.Data.Legacy;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Represents a deficiency attached to a document in the Medical Records Core.  
    /// </summary>
    public partial class StagedDocumentDeficiency : CoreDataObjectContainerSessionBased<stageddocdeficiency>, IDeficiency, ISearchResult
    {
        #region Private Instance Properties/Fields
        /// <summary>
        /// -1 means the type has not been loaded yet. See DocumentTypeID.
        /// </summary>
        long _documentTypeID = -1;
        MedicalRecordsDocument _document;
        /// <summary>
        /// Set by validation. It is recomputed whenever DisplayStatus is read.
        /// </summary>
        DeficiencyFailureReason _deficiencyFailureReason;
        DeficiencyNote _note;
        decimal _totalCharges = -1.0M;
        long _referringPhysicianID = -1;
        long _primaryCarePhysicianID = -1;
        string _payor = String.Empty;
        string _patientSSN = String.Empty;
        DateTime _patientDOB;
        string _patientFirstName = String.Empty;
        string _patientLastName = String.Empty;
        string _patientMiddleName = String.Empty;
        string _mpiNumber = String.Empty;
        string _serviceDescription = String.Empty;
        string _financialClass = String.Empty;
        string _patientDisposition = String.Empty;
        long _departmentID = -1;
        string _chartTitle = String.Empty;
        long _admitTypeID = -1;
        string _admitSource = String.Empty;
        long _attendingPhysicianID = -1;
        DateTime _admitDate;
        long _admitPhysicianID = -1;
        string _secondarySignerName = String.Empty;
        string _delinquencyLevelAbbreviationName = String.Empty;
        long _delinquencyLevelColor = -1;
        long _delinquencyLevel = -1;
        DateTime _resdecisiondate;
        Chart _chart;
        string _rejectReason = String.Empty;
        DateTime _dischargeDate;
        DateTime _datereanalyzed;
        DateTime _physdecisiondate;
        long _physcompletednum = -1;
        long _chartStatus = -1;
        long _facilityID = -1;
        long _hourstillsuspen = -1;
        string _medicalRecordNumber = String.Empty;
        string _chartIDNumber = String.Empty;
        /// <summary>
        /// Kept in memory only. It is not part of the stored row.
        /// </summary>
        DeficiencyStatus _status = DeficiencyStatus.Clean;
        string _statusAbbreviation = String.Empty;
        ReviewStatus _reviewStaus;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="StagedDocumentDeficiency" /> class.
        /// </summary>
        public StagedDocumentDeficiency() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="StagedDocumentDeficiency" /> class.
        /// </summary>
        /// <param name="session">The session being conducted to connect with the record.</param>
        /// <param name="assignedPhysicianID">The physician ID of the staff member physician associated to this deficiency.</param>
        /// <param name="documentID">The ID of the document this deficiency is associated to.</param>
        /// <param name="pageNumber">The page number of the document where the deficieny is found.</param>
        /// <param name="noteID">The note ID where the information associated to this deficiency can be found on.</param>
        /// <param name="isStat">If this deficiency is high priority.</param>
        private StagedDocumentDeficiency(Session session, long assignedPhysicianID, long documentID, long pageNumber,
                                                 long noteID, bool isStat)
        {
            this.Session = session;
            // Starts the message as an empty string rather than null. Factories that take no
            // message, such as the signature ones, then save an empty message.
            DeficiencyMessage = String.Empty;
            DocumentID = documentID;
            PageNum = pageNumber;
            NoteNum = noteID;
            // Uses local time, not UTC, for the creation stamp.
            DateAdded = DateTime.Now;
            Physician assignedPhysician = Physician.FromID(session, assignedPhysicianID, true);
            // A deficiency is assigned either to a physician or to a resident, never to both by
            // this constructor. The unused slot is stored as 0. The physician lookup is passed
            // true, and IsResident is read on its result, so the assigned ID has to resolve to a
            // physician record.
            PhysAssignedNum = (assignedPhysician.IsResident ? 0 : assignedPhysicianID);
            // This is the mirror of the line above. An ID of 42 that belongs to a resident gives
            // PhysAssignedNum 0 and ResidentAssignedNum 42. An ID of 42 that belongs to a staff
            // physician gives 42 and 0.
            ResidentAssignedNum = (assignedPhysician.IsResident ? assignedPhysicianID : 0);
            // The re-analyst is chosen when the deficiency is created, through the same rule used
            // for live document deficiencies. The analyst is always the user who owns the session.
            ReAnalystNum = DocumentDeficiency.GetReanalystIDForNewDeficiency(session);
            AnalystNum = session.User.ID;
            Stat = isStat;
        }

        /// <summary>
        /// Wraps an existing row without copying it. Changes made through this instance write into
        /// the same row object.
        /// </summary>
        internal StagedDocumentDeficiency(Session session, stageddocdeficiency def)
        {
            this.Session = session;
            dataObject = def;
        }
        #endregion

        #region Public Instance Properties
        /// <summary>
        /// Gets the <see cref="MedicalRecordsDocument"/> that this <see cref="StagedDocumentDeficiency"/> belongs to.
        /// Returns <code>null</code> if it could not be found.
        /// </summary>
        public MedicalRecordsDocument Document
        {
            get
            {
                // A null result is not remembered. While the document cannot be found, every read
                // of this property queries again.
                if (_document == null)
                {
                    _document = MedicalRecordsDocument.GetDocument(this.Session, DocumentID);
                }

                return _document;
            }
            set
            {
                _document = value;
            }
        }

        /// <summary>
        /// Gets and sets the document ID.
        /// </summary>
        public long DocumentID
        {
            get
            {
                return dataObject.itemnum;
            }
            set
            {
                if (dataObject.itemnum != value)
                {
                    dataObject.itemnum = value;
                    
                    // Reset backing document when the underlying document ID changes.
                    _document = null;
                }
            }
        }

        /// <summary>
        /// Gets the document type id of this deficiency instance, or throws an exception if the document doesn't exist
        /// </summary>
        public long DocumentTypeID
        {
            get
            {
                // -1 marks "not loaded yet". The first read loads the type through Document, which
                // throws if Document returned null. Once loaded, or once set, the value is kept,
                // even if DocumentID changes later.
                if (_documentTypeID == -1)
                {
                    _documentTypeID = Document.DocumentTypeID;
                }

                return _documentTypeID;
            }
            set
            {
                // Setting the type in advance lets validation skip the document lookup.
                // GetValidatedStagedDeficiencies relies on this to avoid one query per deficiency.
                _documentTypeID = value;
            }
        }
        
        /// <summary>
        /// Gets the name of the current document's type
        /// </summary>
        public string DocumentTypeName
        {
            get
            {
                // Resolves the type again on every read. This goes through DocumentTypeID, so it
                // can trigger the document load described above.
                return DocumentType.FromID(Session.DataSourceName, DocumentTypeID).NameLocalized;
            }
        }

        /// <summary>
        /// Get the fail condition of this deficiency instance
        /// </summary>
        public DeficiencyFailureReason DeficiencyFailureReason
        {
            get { return _deficiencyFailureReason; }
            set { _deficiencyFailureReason = value; }
        }

        /// <summary>
        /// Gets and sets the deficiency type.
        /// </summary>
        public DeficiencyType DeficiencyType
        {
            get
            {
                // The stored long is narrowed to int before the enum cast. A stored value outside
                // the enum still casts without error and falls to the default branch during
                // validation.
                return (DeficiencyType)(int)dataObject.dfcytype;
            }
            set
            {
                dataObject.dfcytype = (long)value;
            }
        }

        /// <summary>
        /// Gets and sets the deficiency message.
        /// </summary>
        public string DeficiencyMessage
        {
            get
            {
                return dataObject.dfcymessage;
            }
            set
            {
                dataObject.dfcymessage = value;
            }
        }

        /// <summary>
        /// Gets and sets the page number of the document where this deficiency is found.
        /// </summary>
        public long PageNum
        {
            get
            {
                return dataObject.pagenum;
            }
            set
            {
                dataObject.pagenum = value;
            }
        }

        /// <summary>
        /// Gets and sets the ID of the note where this deficiency is found.
        /// </summary>
        public long NoteNum
        {
            get
            {
                return dataObject.notenum;
            }
            set
            {
                dataObject.notenum = value;
                
                // Reset backing note when the underlying note ID changes.  
                _note = null;
            }
        }

        /// <summary>
        /// Gets the note where this Deficiency is found.  Returns <code>null</code> if the note cannot be found.
        /// </summary>
        public DeficiencyNote Note
        {
            get
            {
                // A missing note is not cached. Every read retries the lookup while the note
                // cannot be found, and DeleteNote reads Note more than once.
                if (_note == null)
                {
                    _note = DeficiencyNote.GetNote(Session, NoteNum);
                }
                return _note;
            }
        }

        /// <summary>
        /// Gets and sets the ID of the user who entered the deficiency. 
        /// </summary>
        public long AnalystNum
        {
            get
            {
                return dataObject.analystnum;
            }
            set
            {
                dataObject.analystnum = value;
            }
        }

        /// <summary>
        /// Gets and sets the ID of this deficieny object
        /// </summary>
        public long ID
        {
            get { return dataObject.stageddfcynum; }
            set { dataObject.stageddfcynum = value; }
        }

        /// <summary>
        /// Returns true if this deficiency is a dual note entry transcription deficiency.
        /// </summary>
        public bool IsDualEditableTranscription => Type == DeficiencyType.EditableTranscription && MedicalSystemSettings.GetMedicalSystemSettings(Session.DataSourceName).EnableDualSignatureResidentDeficiencies && ResidentAssignedID != 0 && PhysicianAssignedID != 0;

        /// <summary>
        /// Gets the date this deficiency was created.
        /// </summary>
        public DateTime DateAdded
        {
            get { return dataObject.dateadded; }
            set { dataObject.dateadded = value; }
        }

        /// <summary>
        /// Gets or sets the ID of the physician assigned to the deficiency.  If a resident is assigned, the value will be 0.
        /// </summary>
        public long PhysAssignedNum
        {
            get { return dataObject.physassignednum; }
            set { dataObject.physassignednum = value; }
        }

        /// <summary>
        /// Gets or sets the ID of the resident assigned to the deficiency.  If a physician is assigned, the value will be 0.
        /// </summary>
        public long ResidentAssignedNum
        {
            get { return dataObject.resassignednum; }
            set { dataObject.resassignednum = value; }
        }

        /// <summary>
        /// Gets or sets the ID of the Re-analyst that reassigned or will reassign the deficiency once it has been converted. 
        /// </summary>
        public long ReAnalystNum
        {
            get { return dataObject.reanalystnum; }
            set { dataObject.reanalystnum = value; }
        }

        /// <summary>
        /// Gets or sets the flags on the deficiency.
        /// </summary>
        public long Flags
        {
            get { return dataObject.flags; }
            set { dataObject.flags = value; }
        }

        /// <summary>
        /// Gets or sets whether the deficiency is stat.
        /// </summary>
        public bool Stat
        {
            // Stored as 1 or 0. Any stored value other than 1 reads as false.
            get { return dataObject.stat == 1; }
            set { dataObject.stat = (value ? 1 : 0); }
        }

        /// <summary>
        /// Gets the document/chart name associated with this deficiency.
        /// </summary>
        public string Name => string.Empty;

        /// <summary>
        /// Gets the total charges for the document for which this deficiency was opened. 
        /// </summary>
        public decimal TotalCharges => _totalCharges;

        /// <summary>
        ///  Gets the referring physician ID for the document for which this deficiency was opened.  
        /// </summary>
        public long ReferringPhysicianID => _referringPhysicianID;

        /// <summary>
        /// Gets the primary care physician ID for the document for which this deficiency was opened.  
        /// </summary>
        public long PrimaryCarePhysicianID => _primaryCarePhysicianID;

        /// <summary>
        /// Gets the payor for the document for which this deficiency was opened.  
        /// </summary>
        public string Payor => _payor;

        /// <summary>
        /// Gets the patient SSN for the document for which this deficiency was opened.  
        /// </summary>
        public string PatientSSN => _patientSSN;

        /// <summary>
        /// Gets the patient DOB for the document for which this deficiency was opened.  
        /// </summary>
        public DateTime PatientDOB => _patientDOB;

        /// <summary>
        /// Gets the patient's first name for the document for which this deficiency was opened.  
        /// </summary>
        public string PatientFirstName
        {
            get { return _patientFirstName; }
            set { _patientFirstName = value; }
        }

        /// <summary>
        /// Gets the patient's Last Name for the document for which this deficiency was opened.  
        /// </summary>
        public string PatientLastName
        {
            get { return _patientLastName; }
            set { _patientLastName = value; }
        }

        /// <summary>
        /// Gets the Patient Middle Name for the document for which this deficiency was opened.  
        /// </summary>
        public string PatientMiddleName => _patientMiddleName;

        /// <summary>
        /// Gets the MPI Number for the document for which this deficiency was opened.  
        /// </summary>
        public string MPINumber => _mpiNumber;

        /// <summary>
        /// Gets the ID of services of the document for which this deficiency was opened.  
        /// </summary>
        public string ServiceDescription => _serviceDescription;

        /// <summary>
        /// Gets the ID of the Financial class for the document for which this deficiency was opened.
        /// </summary>
        public string FinancialClass => _financialClass;

        /// <summary>
        /// Gets the ID of the Patient Disposition for the chart for which this deficiency was opened.  
        /// </summary>
        public string PatientDisposition => _patientDisposition;

        /// <summary>
        /// Gets the ID of the department for the document for which this deficiency was opened.  
        /// </summary>
        public long DepartmentID => _departmentID;

        /// <summary>
        /// Gets the Chart Title for the document for which this deficiency was opened.  
        /// </summary>
        public string ChartTitle => _chartTitle;

        /// <summary>
        /// Gets the Admit Type for the document for which this deficiency was opened.  
        /// </summary>
        public long AdmitTypeID => _admitTypeID;

        /// <summary>
        /// Gets the Admit Source for the document for which this deficiency was opened.  
        /// </summary>
        public string AdmitSource => _admitSource;

        /// <summary>
        /// Gets or sets the ID of the attending physician for the document for which this deficiency was opened.  
        /// </summary>
        public long AttendingPhysicianID
        {
            get { return _attendingPhysicianID; }
            set { _attendingPhysicianID = value; }
        }

        /// <summary>
        /// Gets the Admit Date for the document for which this deficiency was opened.  
        /// </summary>
        public DateTime AdmitDate => _admitDate;

        /// <summary>
        /// Gets the admitting physician for the chart for which the current deficiency was opened. 
        /// </summary>
        public long AdmitPhysicianID => _admitPhysicianID;

        /// <summary>
        /// Gets or sets the dictation job ID of the document for which the current deficiency was opened. 
        /// </summary>
        public string DictationJobID
        {
            get => string.Empty;
            // This type has no dictation job. Reads always give an empty string, and any write
            // throws.
            set => throw new MedicalRecordsException("Unable to set StagedDocumentDeficiency.DictationJobID");
        }

        /// <summary>
        /// Gets the date this document was created.
        /// </summary>
        public DateTime ProcedureDate => BelviZaEmptyTime.Value;

        /// <summary>
        /// Gets if deficiency is a physician query 
        /// </summary>
        public bool IsPhysicianQuery => FlagUtility.IsFlagSet(Flags, DocumentDeficiencyFlags.PhysicianQuery);

        /// <summary>
        /// Gets or sets the date and time that the deficiency was dropped back to the Resident.
        /// </summary>
        public DateTime ResidentDecisionDate
        {
            get
            {
                return _resdecisiondate;
            }
            set
            {
                _resdecisiondate = value;
            }
        }
        /// <summary>
        /// Gets or sets the ID of the Resident assigned the deficiency.  If a resident is not assigned, the value will be 0.
        /// </summary>
        public long ResidentAssignedID
        {
            // Same stored column as ResidentAssignedNum. The two names read and write one value.
            get { return dataObject.resassignednum; }
            set { dataObject.resassignednum = value; }
        }

        /// <summary>
        /// Gets the name of the user that would be assigned the deficiency once the dual signature deficiency is handled.
        /// </summary>
        public string SecondarySignerName => _secondarySignerName;

        /// <summary>
        /// Gets the Abbreviation associated to the deficiency.
        /// </summary>
        public string DelinquencyLevelAbbreviationName => _delinquencyLevelAbbreviationName;

        /// <summary>
        /// Gets the color associated with the deficiency and delinquency level.
        /// </summary>
        public long DelinquencyLevelColor => _delinquencyLevelColor;

        /// <summary>
        /// Gets or sets the delinquency level of the deficiency.  
        /// </summary>
        public long DelinquencyLevel
        {
            get { return _delinquencyLevel; }
            set { _delinquencyLevel = value; }
        }

        /// <summary>
        /// Gets or sets the chart for the deficiency.  
        /// </summary>
        public Chart Chart
        {
            get { return _chart; }
            set { _chart = value; }
        }

        /// <summary>
        /// Gets or sets the reject reason for the document for which this deficiency was opened.
        /// </summary>
        public string RejectReason
        {
            get { return _rejectReason; }
            set { _rejectReason = value; }
        }

        /// <summary>
        /// Gets or sets the date and time that the patient was discharged, for the chart for which this deficiencey was opened.  
        /// </summary>
        public DateTime DischargeDate
        {
            get
            {
                return _dischargeDate;
            }
            set
            {
                _dischargeDate = value;
            }
        }

        /// <summary>
        ///  Gets or sets the date and time that the deficiency was reanalyzed.
        /// </summary>
        public DateTime DateReanalyzed
        {
            get
            {
                return _datereanalyzed;
            }
            set
            {
                _datereanalyzed = value;
            }
        }

        /// <summary>
        /// Gets or sets the ID of the Reanalyst.
        /// </summary>
        public long ReanalystID
        {
            // Same stored column as ReAnalystNum.
            get { return dataObject.reanalystnum; }
            set { dataObject.reanalystnum = value; }
        }

        /// <summary>
        /// Gets or sets the date and time that the deficiency was dropped back to the Physician.
        /// </summary>
        public DateTime PhysicianDecisionDate
        {
            get
            {
                return _physdecisiondate;
            }
            set
            {
                _physdecisiondate = value;
            }
        }

        /// <summary>
        /// Gets or sets the ID of the user who marked the deficiency completed.
        /// </summary>
        public long PhysicianCompletedID
        {
            get
            {
                return _physcompletednum;
            }
            set
            {
                _physcompletednum = value;
            }
        }

        /// <summary>
        /// Gets true if is it allow to save deficiency.
        /// </summary>
        public bool CanAddDeficiency => true;

        /// <summary>
        /// Gets the OnBase state ID of the deficiency.
        /// </summary>
        public long ChartStatus
        {
            get
            {
                return _chartStatus;
            }
            set
            {
                _chartStatus = value;
            }
        }

        /// <summary>
        /// Gets and sets the ID of the physician assigned to the deficiency.  If a resident is assigned, the value will be 0.
        /// </summary>
        public long PhysicianAssignedID
        {
            // Same stored column as PhysAssignedNum, so the rule about 0 when a resident is
            // assigned applies here too.
            get { return dataObject.physassignednum; }
            set { dataObject.physassignednum = value; }
        }

        /// <summary>
        /// Gets and sets the ID of the Analyst that created the deficiency. 
        /// </summary>
        public long AnalystID
        {
            // Same stored column as AnalystNum.
            get { return dataObject.analystnum; }
            set { dataObject.analystnum = value; }
        }

        /// <summary>
        /// Gets and sets the ID of the facility of the chart for which this deficiency was opened.
        /// </summary>
        public long FacilityID
        {
            get
            {
                return _facilityID;
            }
            set
            {
                _facilityID = value;
            }
        }

        /// <summary>
        /// Gets or sets thje Tab ID
        /// </summary>
        public long TabID { get; set; }

        /// <summary>
        /// Gets or sets the Chart ID
        /// </summary>
        public long ChartID { get; set; }

        /// <summary>
        /// Gets the number of hours until the deficiency is suspended.
        /// </summary>
        public long HoursTillSuspend => _hourstillsuspen;

        /// <summary>
        /// Gets the Medical Record Number for the document for which this deficiency was opened.
        /// </summary>
        public string MedicalRecordNumber => _medicalRecordNumber;

        /// <summary>
        /// Gets or Sets the Chart ID Number for the document for which this deficiency was opened.
        /// </summary>
        public string ChartIDNumber
        {
            get { return _chartIDNumber; }
            set { _chartIDNumber = value; }
        }

        /// <summary>
        /// Gets or sets the status of the deficiency.
        /// </summary>
        public DeficiencyStatus Status
        {
            get { return _status; }
            set { _status = value; }
        }

        /// <summary>
        /// Gets the status abbreaviated name of the deficiency.
        /// </summary>
        public string StatusAbbreviation
        {
            get { return _statusAbbreviation; }
        }

        /// <summary>
        /// Gets the deficiency review status.
        /// </summary>
        public ReviewStatus ReviewStatus
        {
            get { return _reviewStaus; }
            set { _reviewStaus = value; }
        }

        /// <summary>
        /// Gets the <see cref="DeficiencyDisplayStatus"/> of this deficiency.
        /// </summary>
        public DeficiencyDisplayStatus DisplayStatus
        {
            get
            {
                // Every read reruns validation and overwrites DeficiencyFailureReason. A reason
                // set earlier by the caller does not survive a read of this property.
                ValidateStatus();

                DeficiencyDisplayStatus retVal = DeficiencyDisplayStatus.Open;
                
                // Only Valid counts as fixed. Every failure reason shows as open.
                if (DeficiencyFailureReason == DeficiencyFailureReason.Valid)
                {
                    retVal = DeficiencyDisplayStatus.Fixed;
                }
                else
                {
                    retVal = DeficiencyDisplayStatus.Open;
                }

                return retVal;
            }
        }

        /// <summary>
        /// Gets or sets the type of the deficiency.
        /// </summary>
        public DeficiencyType Type
        {
            get { return (DeficiencyType)(int)dataObject.dfcytype; }
            set { dataObject.dfcytype = (long)value; }
        }

        /// <summary>
        /// Gets the type abbreviation for the deficiency.
        /// </summary>
        public string TypeAbbreviation
        {
            get { return Deficiency.GetDeficiencyTypeAbbreviation(Type, IsPhysicianQuery); }
        }

        /// <summary>
        /// Gets or sets the external document type ID of the report used to specify missing information
        /// </summary>
        public long ExternalMissingInfoDocumentTypeID { get; set; }

        /// <summary>
        /// Updates the time and failure conditions based on the status of its document.
        /// </summary>
        private void ValidateStatus()
        {
            DeficiencyTypeInfo infoFlag = 0;

            // With a document type of 0 or less, the type info stays empty (no flags). Validation
            // then reports InvalidType, because the staged-docs support flag is missing.
            if (DocumentTypeID > 0)
            {
                // A DocumentTypeID still at -1 is loaded from the document before this comparison.
                // With no document, the read throws before this point.
                infoFlag = DocumentDeficiency.GetDeficiencyTypeInfo(DocumentTypeID, DocumentID, Session);
            }
            DeficiencyFailureReason = StagedDocumentDeficiency.ValidateFailureStatus(infoFlag, this);
        }
        #endregion

        #region Static Methods

        /// <summary>
        /// Creates a deficiency to request a physician to transcribe the note.
        /// </summary>
        /// <param name="session">The user's session.</param>
        /// <param name="assignedPhysicianID">The physician who needs to transcribe the note.</param>
        /// <param name="secondarySignerID">The administrator who needs to sign off on the note.</param>
        /// <param name="documentID">The document.</param>
        /// <param name="pageNumber">The page the deficiency and note are on.</param>
        /// <param name="noteID">The note being signed.</param>
        /// <param name="message">The message.</param>
        /// <param name="isStat">If the deficiency is a high priority.</param>
        public static void CreateDualEditableTranscriptionDeficiency(Session session, long assignedPhysicianID, long secondarySignerID, long documentID,
                                        long pageNumber, long noteID, string message, bool isStat)
        {
            // All IDs and the page number must be non-zero. Negative values are not caught here.
            Guard.VerifyArgumentNotZero(assignedPhysicianID, "assignedPhysicianID");
            Guard.VerifyArgumentNotZero(secondarySignerID, "secondarySignerID");
            Guard.VerifyArgumentNotZero(documentID, "documentID");
            Guard.VerifyArgumentNotZero(pageNumber, "pageNumber");
            Guard.VerifyArgumentNotZero(noteID, "noteID");

            // Looks up the document with query security checks turned off. The existence check
            // then does not depend on the current user's document rights. The override ends when
            // the using block is disposed.
            using (session.Security.OverrideDocumentQuerySecurityChecks())
            {
                // This is just an existence check on the document, so we don't use any of the result.
                Meldanix.Core.Document.FromID(session, documentID);
            }

            StagedDocumentDeficiency def = new StagedDocumentDeficiency(session, assignedPhysicianID,
                                                          documentID, pageNumber, noteID, isStat)
            {
                DeficiencyType = DeficiencyType.EditableTranscription,
                ResidentAssignedNum = secondarySignerID,
                DeficiencyMessage = message
            };

            def.Save();
        }

        /// <summary>
        /// Creates a deficiency to request a physician to review/sign the note.
        /// </summary>
        /// <param name="session">The user's session.</param>
        /// <param name="assignedPhysicianID">The physician who the signature deficiency is opened for.</param>
        /// <param name="secondarySignerID">The resident whose note must be signed.(signing physician)</param>
        /// <param name="documentID">The document.</param>
        /// <param name="pageNumber">The page the deficiency and note are on.</param>
        /// <param name="noteID">The note being signed.</param>
        /// <param name="isStat">If the deficiency is a high priority.</param>
        public static void CreateDualSignatureDeficiency(Session session, long assignedPhysicianID, long secondarySignerID, long documentID,
                                        long pageNumber, long noteID, bool isStat)
        {
            // The same non-zero guards as the transcription factories. There is no message, and
            // the document is not looked up before the save.
            Guard.VerifyArgumentNotZero(assignedPhysicianID, "assignedPhysicianID");
            Guard.VerifyArgumentNotZero(secondarySignerID, "secondarySignerID");
            Guard.VerifyArgumentNotZero(documentID, "documentID");
            Guard.VerifyArgumentNotZero(pageNumber, "pageNumber");
            Guard.VerifyArgumentNotZero(noteID, "noteID");

            StagedDocumentDeficiency def = new StagedDocumentDeficiency(session, assignedPhysicianID,
                                                          documentID, pageNumber, noteID, isStat)
                                                   {
                                                           DeficiencyType = DeficiencyType.DualSignatureDeficiency,
                                                           ResidentAssignedNum = secondarySignerID
                                                   };

            def.Save();
        }

        /// <summary>
        /// Creates a deficiency to request a physician to transcribe the note.
        /// </summary>
        /// <param name="session">The user's session.</param>
        /// <param name="assignedPhysicianID">The physician who needs to transcribe the note.</param>
        /// <param name="documentID">The document.</param>
        /// <param name="pageNumber">The page the deficiency and note are on.</param>
        /// <param name="noteID">The note being signed.</param>
        /// <param name="message">The message.</param>
        /// <param name="isStat">If the deficiency is a high priority.</param>
        public static void CreateEditableTranscriptionDeficiency(Session session, long assignedPhysicianID, long documentID,
                                        long pageNumber, long noteID, string message, bool isStat)
        {
            Guard.VerifyArgumentNotZero(assignedPhysicianID, "assignedPhysicianID");
            Guard.VerifyArgumentNotZero(documentID, "documentID");
            Guard.VerifyArgumentNotZero(pageNumber, "pageNumber");
            Guard.VerifyArgumentNotZero(noteID, "noteID");

            // This is just an existence check on the document, so we don't use any of the result.
            MedicalRecordsDocument.GetDocument(session, documentID);

            StagedDocumentDeficiency def = new StagedDocumentDeficiency(session, assignedPhysicianID,
                                                          documentID, pageNumber, noteID, isStat)
                                                   {
                                                           DeficiencyType = DeficiencyType.EditableTranscription,
                                                           DeficiencyMessage = message
                                                   };

            def.Save();
        }

        /// <summary>
        /// Creates a deficiency to request a physician add diagnosis information.
        /// </summary>
        /// <param name="session">The user's session.</param>
        /// <param name="assignedPhysicianID">The physician who needs to update the documents diagnosis.</param>
        /// <param name="documentID">The document.</param>
        /// <param name="pageNumber">The page the deficiency and note are on.</param>
        /// <param name="noteID">The note being signed.</param>
        /// <param name="message">The message.</param>
        /// <param name="isStat">If the deficiency is a high priority.</param>
        public static void CreateMissingDiagnosisDeficiency(Session session, long assignedPhysicianID, long documentID,
                                        long pageNumber, long noteID, string message, bool isStat)
        {
            // There is no existence check on the document and no check on the message, so an empty
            // or null message is accepted for a missing diagnosis.
            Guard.VerifyArgumentNotZero(assignedPhysicianID, "assignedPhysicianID");
            Guard.VerifyArgumentNotZero(documentID, "documentID");
            Guard.VerifyArgumentNotZero(pageNumber, "pageNumber");
            Guard.VerifyArgumentNotZero(noteID, "noteID");

            StagedDocumentDeficiency def = new StagedDocumentDeficiency(session, assignedPhysicianID, documentID,
                                                                        pageNumber,
                                                                        noteID, isStat)
                                                   {
                                                           DeficiencyType = DeficiencyType.MissingDignosis,
                                                           DeficiencyMessage = message
                                                   };

            def.Save();
        }

        /// <summary>
        /// Creates a deficiency to request a physician add specific information
        /// This is a special type of editable transcription deficiency because it actually invokes the editable transcription window (if available). Otherwise, it acts just like an Other deficiency.
        /// </summary>
        /// <param name="session">The user's session.</param>
        /// <param name="assignedPhysicianID">The physician who needs to supply the missing information.</param>
        /// <param name="documentID">The document.</param>
        /// <param name="pageNumber">The page the deficiency and note are on.</param>
        /// <param name="noteID">The note being signed.</param>
        /// <param name="message">The message.</param>
        /// <param name="isStat">If the deficiency is a high priority.</param>
        public static void CreateMissingInfoDeficiency(Session session, long assignedPhysicianID, long documentID,
                                        long pageNumber, long noteID, string message, bool isStat)
        {
            Guard.VerifyArgumentNotZero(assignedPhysicianID, "assignedPhysicianID");
            Guard.VerifyArgumentNotZero(documentID, "documentID");
            Guard.VerifyArgumentNotZero(pageNumber, "pageNumber");
            Guard.VerifyArgumentNotZero(noteID, "noteID");
            // Missing info and other deficiencies need a message, because the message is the only
            // description of what the physician must add. A null or empty message is rejected
            // before anything is built or saved.
            if(StringUtils.IsNullOrEmpty(message))
            {
                throw new ArgumentException(message);
            }

            StagedDocumentDeficiency def = new StagedDocumentDeficiency(session, assignedPhysicianID, documentID,
                                                                        pageNumber, noteID, isStat)
                                                   {
                                                           DeficiencyType = DeficiencyType.MissingInfo,
                                                           DeficiencyMessage = message
                                                   };

            def.Save();
        }

        /// <summary>
        /// Creates a deficiency to request a physician to add information, but is not covered by any other categories.
        /// </summary>
        /// <param name="session">The user's session.</param>
        /// <param name="assignedPhysicianID">The physician who needs to supply the missing information.</param>
        /// <param name="documentID">The document.</param>
        /// <param name="pageNumber">The page the deficiency and note are on.</param>
        /// <param name="noteID">The note being signed.</param>
        /// <param name="message">The message.</param>
        /// <param name="isStat">If the deficiency is a high priority.</param>
        public static void CreateOtherDeficiency(Session session, long assignedPhysicianID, long documentID,
                                        long pageNumber, long noteID, string message, bool isStat)
        {
            Guard.VerifyArgumentNotZero(assignedPhysicianID, "assignedPhysicianID");
            Guard.VerifyArgumentNotZero(documentID, "documentID");
            Guard.VerifyArgumentNotZero(pageNumber, "pageNumber");
            Guard.VerifyArgumentNotZero(noteID, "noteID");
            // As with missing info, an other deficiency without text is rejected before anything
            // is saved.
            if (StringUtils.IsNullOrEmpty(message))
            {
                throw new ArgumentException(message);
            }

            StagedDocumentDeficiency def = new StagedDocumentDeficiency(session, assignedPhysicianID, documentID,
                                                                        pageNumber, noteID, isStat)
                                                   {
                                                           DeficiencyType = DeficiencyType.OtherDeficiency,
                                                           DeficiencyMessage = message
                                                   };

            def.Save();
        }

        /// <summary>
        /// Creates a deficiency to request a physician review/sign the note.
        /// </summary>
        /// <param name="session">The user's session.</param>
        /// <param name="assignedPhysicianID">The physician who the signature deficiency is opened for.</param>
        /// <param name="documentID">The document.</param>
        /// <param name="pageNumber">The page the deficiency and note are on.</param>
        /// <param name="noteID">The note being signed.</param>
        /// <param name="isStat">If the deficiency is a high priority.</param>
        public static void CreateSignatureDeficiency(Session session, long assignedPhysicianID, long documentID,
                                        long pageNumber, long noteID, bool isStat)
            {
                // A signature deficiency carries no message. Only the IDs and the page are guarded
                // against zero.
                Guard.VerifyArgumentNotZero(assignedPhysicianID, "assignedPhysicianID");
                Guard.VerifyArgumentNotZero(documentID, "documentID");
                Guard.VerifyArgumentNotZero(pageNumber, "pageNumber");
                Guard.VerifyArgumentNotZero(noteID, "noteID");

            StagedDocumentDeficiency def = new StagedDocumentDeficiency(session, assignedPhysicianID, documentID,
                                                                        pageNumber, noteID, isStat)
                                                   {DeficiencyType = DeficiencyType.DocumentationSignature};

            def.Save();
        }

        /// <summary>
        /// Clones an existing StagedDocumentDeficiency with the given note attached.
        /// </summary>
        /// <param name="def">The original deficency.</param>
        /// <param name="note">The note to attach.</param>
        /// <returns>The saved StagedDocumentDeficiency definition.</returns>
        internal static stageddocdeficiency CloneStagedDocumentDeficiency(stageddocdeficiency def, Note note)
        {
            // The copy keeps every stored value of the source row, such as type, message,
            // assignees, stat, flags and analysts. It is then moved onto the given note. Setting
            // ID to 0 together with IsNew and IsDirty makes Save insert a new row instead of
            // updating the source row.
            StagedDocumentDeficiency copy = new StagedDocumentDeficiency(note.Session, def)
                                            {
                                                IsNew = true,
                                                IsDirty = true,
                                                ID = 0,
                                                NoteNum = note.ID,
                                                DocumentID = note.DocumentID,
                                                PageNum = note.Page + 1
                                            };
            copy.Save();

            // Returns the saved row object, which carries the ID Save assigned when it inserted
            // the row.
            return copy.dataObject;
        }

        #region Base Class Action Methods
        /// <summary>
        /// Saves the deficiency to the database.
        /// </summary>
        public void Save()
        {
            // The data access object is built from this instance's session on every call. Saving
            // always goes through it, for both new and existing rows.
            StagedDocumentDeficiencyDataAccess facility = new StagedDocumentDeficiencyDataAccess(this.Session);
            facility.Save(this);
        }

        /// <summary>
        /// Clears the Stat flag on the Deficiency. 
        /// </summary>
        public void ClearStat()
        {
            // The change is saved at once, not left pending.
            Stat = false;
            Save();
        }

        /// <summary>
        /// Sets the stat flag to true for the deficiency.
        /// </summary>
        /// <param name="resubmitRejectedDeficiency">Whether or not to resubmit a rejected deficiency when marking as stat.  Vestigial parameter and is ignored.</param>
        public void MarkStat(bool resubmitRejectedDeficiency)
        {
            Stat = true;
            Save();
        }

        /// <summary>
        /// Deletes the staged deficiency.
        /// </summary>
        public bool Delete()
        {
            StagedDocumentDeficiencyDataAccess def = new StagedDocumentDeficiencyDataAccess(this.Session);
            return def.Delete(this);
        }

        /// <summary>
        /// Delete the staged deficiency and note 
        /// </summary>
        public bool DeleteDeficiencyAndNote()
        {
            // Uses the non-short-circuit '&' so that Delete runs even when DeleteNote returns
            // false. The result is true only when both the note and the deficiency were deleted.
            return DeleteNote() & Delete();
        }

        /// <summary>
        /// Delete the staged deficiency note 
        /// </summary>
        public bool DeleteNote()
        {
            bool retVal = true;
            if (Note != null)
            {
                // The result is true when there was no note to delete, so a missing note counts as
                // deleted.
                retVal = Note.Delete();
            }
            return retVal;
        }

        // A staged deficiency stands on a document that no chart holds yet, so the chart workflow
        // steps of IDeficiency do not apply to it (as for CompletedDocumentDeficiency).
        public void ReassignReanalyst(long userID)
        {
            throw new InvalidOperationException("Unable to invoke StagedDocumentDeficiency ReassignReanalyst");
        }

        public System.Xml.XmlNode GetAsXML(System.Xml.XmlDocument parentXmlDoc)
        {
            throw new InvalidOperationException("Unable to invoke StagedDocumentDeficiency GetAsXML");
        }

        public void DeleteSigned()
        {
            throw new InvalidOperationException("Unable to invoke StagedDocumentDeficiency DeleteSigned");
        }

        public void ResetToCompletion()
        {
            throw new InvalidOperationException("Unable to invoke StagedDocumentDeficiency ResetToCompletion");
        }

        public void UpdateDeficiencyMessage()
        {
            throw new InvalidOperationException("Unable to invoke StagedDocumentDeficiency UpdateDeficiencyMessage");
        }

        public void UpdateDeficiencyMessageAndDictationJobID()
        {
            throw new InvalidOperationException("Unable to invoke StagedDocumentDeficiency UpdateDeficiencyMessageAndDictationJobID");
        }

        public void Accept(Physician physician)
        {
            throw new InvalidOperationException("Unable to invoke StagedDocumentDeficiency Accept");
        }

        public void Accept(Physician physician, bool isCovering)
        {
            throw new InvalidOperationException("Unable to invoke StagedDocumentDeficiency Accept");
        }

        public void Reject(Physician physician, string reason, bool isCovering)
        {
            throw new InvalidOperationException("Unable to invoke StagedDocumentDeficiency Reject");
        }

        public void Confirm()
        {
            throw new InvalidOperationException("Unable to invoke StagedDocumentDeficiency Confirm");
        }

        public long Resubmit()
        {
            throw new InvalidOperationException("Unable to invoke StagedDocumentDeficiency Resubmit");
        }
        
        /// <summary>
        /// Get the value of a chart meta data field based on a display formatted string.
        /// </summary>
        /// <param name="dataSourceName">The dataSourceName where the meta data resides</param>
        /// <param name="chartMetaDataType">The chart meta date type</param>
        /// <returns>An object presenting the value of the chart meta data field</returns>
        public string GetChartMetaDataValueForDisplay(string dataSourceName, ChartMetaDataType chartMetaDataType)
        {
            // Chart meta data is not available for a staged deficiency. Both meta data methods
            // always throw.
            throw new NotSupportedException();
        }
        
        /// <summary>
        /// Get the value of a chart meta data field.
        /// </summary>
        /// <param name="dataSourceName">The dataSourceName where the meta data resides</param>
        /// <param name="chartMetaDataType">The chart meta date type</param>
        /// <returns>An object presenting the value of the chart meta data field</returns>
        public object GetChartMetaDataValue(string dataSourceName, ChartMetaDataType chartMetaDataType)
        {
            throw new NotSupportedException();
        }

        #endregion



        /// <summary>
        /// Gets a deficiency based on the provided unique ID.
        /// </summary>
        /// <returns>The staged deficiency with the given ID.</returns>
        public static StagedDocumentDeficiency GetDeficiency(Session session, long deficiencyID)
        {
            // Each static lookup creates its own data access object on the given session.
            StagedDocumentDeficiencyDataAccess retrieveHelper = new StagedDocumentDeficiencyDataAccess(session);
            return retrieveHelper.GetDeficiency(deficiencyID);
        }

        /// <summary>
        /// Gets all staged deficiencies on a document based upon the documentID.
        /// Returns a list that is empty if no deficiencies could be found.
        /// </summary>
        /// <param name="session">The session being conducted to connect with the record.</param>
        /// <param name="documentID">The document ID potentially containing deficiencies.</param>
        /// <returns>collection of deficiency objects which may be empty</returns>
        public static StagedDocumentDeficiencyList GetDeficiencies(Session session, long documentID)
        {
            StagedDocumentDeficiencyDataAccess retrieveHelper = new StagedDocumentDeficiencyDataAccess(session);
            return retrieveHelper.GetDeficiencies(documentID);
        }

        /// <summary>
        /// Deletes all deficiencies with the given note number
        /// </summary>
        /// <param name="session">Session for the current datasource</param>
        /// <param name="notenum">Note Identifier.</param>
        public static void DeleteDeficienciesByNoteNum(Session session, long notenum)
        {
            StagedDocumentDeficiencyDataAccess stagedDocumentDeficiencyDataAccess = new StagedDocumentDeficiencyDataAccess(session);
            // Deletes the deficiency rows for the note only. The note itself is left in place,
            // unlike DeleteDeficiencies.
            stagedDocumentDeficiencyDataAccess.DeleteDeficieniesByNoteNum(notenum);
        }

        /// <summary>
        /// Deletes all staged deficiencies for the given document
        /// </summary>
        /// <param name="session">Session for the current datasource</param>
        /// <param name="documentID">Document Identifier.</param>
        public static void DeleteDeficiencies(Session session, long documentID)
        {
            // Each deficiency deletes its note first and then itself. A failure on one item does
            // not stop the loop, and the results are discarded.
            StagedDocumentDeficiencyList dfcys = GetDeficiencies(session, documentID);
            foreach (StagedDocumentDeficiency dfcy in dfcys)
            {
                dfcy.DeleteDeficiencyAndNote();
            }
        }

        /// <summary>
        /// Validate the failure status for the specified deficiency.
        /// </summary>
        /// <param name="typeInfo">The type flags of the document parentint the deficiency</param>
        /// <param name="dfcy">The deficiency.</param>
        /// <returns>Whether or not the deficiency is currently invalid and the reason for the failure.</returns>
        private static DeficiencyFailureReason ValidateFailureStatus(DeficiencyTypeInfo typeInfo, StagedDocumentDeficiency dfcy)
        {
            // A null deficiency is reported as valid rather than throwing.
            if (dfcy == null)
            {
                return DeficiencyFailureReason.Valid;
            }

            // Resets to Valid first, so a result from an earlier run cannot carry over. Each
            // branch below sets at most one failure.
            dfcy.DeficiencyFailureReason = DeficiencyFailureReason.Valid;

            // next check the type
            if (!typeInfo.HasFlag(DeficiencyTypeInfo.SupportsStagedDocs))
            {
                dfcy.DeficiencyFailureReason = DeficiencyFailureReason.InvalidType;
            }
            else
            {
                // now check that flag types
                bool isSignatureRequired = typeInfo.HasFlag(DeficiencyTypeInfo.SignatureRequired);
                bool supportsDualSignature = typeInfo.HasFlag(DeficiencyTypeInfo.SupportsDualSignature);
                switch (dfcy.DeficiencyType)
                {
                    case DeficiencyType.DocumentationSignature:
                    case DeficiencyType.OtherDeficiency:
                    case DeficiencyType.MissingDignosis:
                    case DeficiencyType.MissingInfo:

                        // Plain signature, other, diagnosis and info deficiencies are not allowed
                        // where the type requires a signature.
                        if (isSignatureRequired)
                        {
                            dfcy.DeficiencyFailureReason = DeficiencyFailureReason.RequiredSignature;
                        }
                        break;
                    case DeficiencyType.DualSignatureDeficiency:
                        // Dual signature needs the dual flag first. The missing flag is reported
                        // before any signature-required conflict.
                        if (!supportsDualSignature)
                        {
                            dfcy.DeficiencyFailureReason = DeficiencyFailureReason.NoDualSignature;
                        }
                        else
                        {
                            if (isSignatureRequired)
                            {
                                dfcy.DeficiencyFailureReason = DeficiencyFailureReason.RequiredSignature;
                            }
                        }
                        break;
                    case DeficiencyType.EditableTranscription:
                        // Editable transcription works the other way round from the plain types.
                        // It needs the editable flag and also needs the type to require a
                        // signature.
                        if (!typeInfo.HasFlag(DeficiencyTypeInfo.SupportsEditableTranscription))
                        {
                            dfcy.DeficiencyFailureReason = DeficiencyFailureReason.NoEditableTranscription;
                        }
                        else
                            if (!isSignatureRequired)
                            {
                                dfcy.DeficiencyFailureReason = DeficiencyFailureReason.SignatureNotRequired;
                            }
                        break;
                    // Types not listed here keep Valid once the staged-docs flag is present.
                    default:
                        break;
                    }
            }

            return dfcy.DeficiencyFailureReason;
        }

        /// <summary>
        /// Gets all staged deficiencies on a document 
        /// and validates the fail condition.
        /// </summary>
        /// <param name="session">Session associated with the deficiency.</param>
        /// <param name="documentID">DocumentID of the document for which the deficiency was opened.</param>
        /// <param name="documentTypeID">document type ID of the document.  be provided in order 
        ///     to check that it is within the context of the layout and to prevent queries later down the stack.</param>
        /// <returns>Deficiency list which may be empty.</returns>
        public static StagedDocumentDeficiencyList GetValidatedStagedDeficiencies(Session session, long documentID, long documentTypeID)
        {
            Document doc = null;
            using (session.Security.OverrideDocumentQuerySecurityChecks())
            {
                // Loads the document with query security checks turned off, so notes can be listed
                // regardless of the user's document rights.
                doc = Meldanix.Core.Document.FromID(session, documentID);
            }

            NoteList noteList = Meldanix.Core.Note.GetNotes(doc);
            // The type info is read once per document and shared by every deficiency in the list.
            // The caller's documentTypeID is trusted rather than read from the document.
            DeficiencyTypeInfo dfcyInfo = DocumentDeficiency.GetDeficiencyTypeInfo(documentTypeID, documentID, session);
            StagedDocumentDeficiencyList dfcyList = GetDeficiencies(session, documentID);

            foreach (StagedDocumentDeficiency dfcy in dfcyList)
            {
                // Setting the type on each item means later validation through DisplayStatus uses
                // the caller's type and does not load each document.
                dfcy.DocumentTypeID = documentTypeID;

                //deficiency is attached to a valid note, check against document flags
                if (noteList.ContainsID(dfcy.NoteNum))
                {
                    dfcy.DeficiencyFailureReason = ValidateFailureStatus(dfcyInfo, dfcy);
                }
                //deficieny is attached to a note which no longer exists
                else
                {
                    dfcy.DeficiencyFailureReason = DeficiencyFailureReason.MissingNote;
                }
            }

            return dfcyList;
        }
        #region Zone Specific Methods
        /// <summary>
        /// Provides the total number of deficiencies and invalid deficiencies in one call.  
        /// If documentTypeID is not specified, this will just give you the total deficiency count.
        /// </summary>
        /// <param name="session">The session being conducted to connect with the record.</param>
        /// <param name="documentID">Chart for which to retrieve document counts</param>
        /// <param name="documentTypeID">The document type of the above document.</param>
        /// <param name="totalDefCount">Returns the total count of all of the deficiencies on the specified document. </param>
        /// <param name="invalidDefCount">Returns the count of invalid deficiencies on the specified document.</param>
        public static void GetDeficiencyCount(Session session, long documentID, long documentTypeID, out long totalDefCount, out long invalidDefCount)
        {
            totalDefCount = 0;
            invalidDefCount = 0;

            StagedDocumentDeficiencyList dfcyList = null;

            // A type of 0 or less skips note and type validation, and the deficiencies are loaded
            // as they are stored.
            if (documentTypeID > 0)
            {
                dfcyList = GetValidatedStagedDeficiencies(session, documentID, documentTypeID);
            }
            else
            {
                dfcyList = GetDeficiencies(session, documentID);
            }

            if (dfcyList == null)
            {
                return;
            }
            
            // The total includes null entries. The invalid count below skips them.
            totalDefCount = dfcyList.Count;

            foreach (StagedDocumentDeficiency dfcy in dfcyList)
            {
                if (dfcy != null)
                {
                    // only invalid deficiencies. Validated lists keep the reason set by batch validation.
                    if (documentTypeID > 0 ? dfcy.DeficiencyFailureReason != DeficiencyFailureReason.Valid
                                           : dfcy.DisplayStatus == DeficiencyDisplayStatus.Open)
                    {
                        invalidDefCount++;
                    }
                }
            }
        }

        /// <summary>
        /// Gets all staged deficiencies on a particular page of a particular document. 
        /// Returns a list that is empty if no deficiencies were found.
        /// </summary>
        /// <param name="session">Session associated with the deficiency.</param>
        /// <param name="documentID">DocumentID assoiciated with the desired staged deficiencies.</param>
        /// <param name="pageID">The pageID to query for with respect to the staged deficiencies.</param>
        /// <returns>A list of staged deficiencies that may return empty if the document and/or page specified has no currently existing
        /// stafed deficiencies.</returns>
        public static StagedDocumentDeficiencyList GetDeficienciesOnDocumentPage(Session session, long documentID, long pageID)
        {
            StagedDocumentDeficiencyDataAccess helper = new StagedDocumentDeficiencyDataAccess(session);
            return helper.GetDeficienciesByDocumentPage(documentID, pageID);
        }

        /// <summary>
        /// Gets the staged deficiency attached to the given note.
        /// </summary>
        /// <param name="session">Session associated with the deficiency.</param>
        /// <param name="noteID">The ID of the note the deficiency is attached to.</param>
        public static StagedDocumentDeficiency GetDeficiencyForNote(Session session, long noteID)
        {
            StagedDocumentDeficiencyDataAccess retrieveHelper = new StagedDocumentDeficiencyDataAccess(session);
            return retrieveHelper.GetDeficiencyForNote(noteID);
        }

        /// <summary>
        /// Updates the information on the current StagedDocumentDeficiency to reflect the information on the given Note.
        /// </summary>
        /// <param name="session">Session for the usere</param>
        /// <param name="note">The note to use to update the information on the given note.</param>
        public static void OnUpdateNote(Session session, Note note)
        {
            // Only a note that has a staged deficiency is affected. Otherwise nothing is saved.
            StagedDocumentDeficiency deficiency = GetDeficiencyForNote(session, note.ID);
            if (deficiency != null)
            {
                // Same page conversion as in the clone: the zero-based note page plus one. A note
                // moved to Page 2 leaves the deficiency at PageNum 3. The document ID is copied
                // too, so a note moved to another document takes its deficiency with it.
                deficiency.PageNum = note.Page + 1;
                // Assigning a different DocumentID also drops the cached Document, so the next
                // read loads the new document.
                deficiency.DocumentID = note.DocumentID;
                deficiency.Save();
            }
        }
        #endregion

        #endregion
    }
}
