using Meldanix;
using Meldanix.Common.Core.Keywords;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using DevExpress.Data.Extensions;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using static Meldanix.Core.MedicalRecords.DeficiencyTransactionLog;
using Meldanix.Core.MedicalRecords.TranscriptionEditor;
using Meldanix.Core.MedicalRecords.MedicalDocumentAttachment;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using Meldanix.Logging;
using FenteLor;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// All queueing is done with instances of this class.  A document deficiency contains properties specific to 
    /// analysis of medical records: all deficiencies require an analyst, a physician, and attendants to go along with
    /// a specific document from a medical record's chart.  It's status is also explicitly stated
    /// </summary>
    /// <example>
    /// A new phaxed document is stored by a medical records receptionist.
    /// The installation has one defined deficiency (DefDef1), which is associated with an unsigned
    /// orders form.  The mr receptionist therefore knows he has to create a deficiency for the unsigned
    /// orders form.  Since the second document being stored is the orders form, he clicks on the orders form,
    /// and presses the deficiency button.  He notices that the DefDef1 is at the top of the button, so
    /// he presses the button.  Unbeknownst to him, the DefDef1 specifies that a deficiency is to be
    /// created and assigned to a physician with last name "Doe" and a note added near the signature dude
    /// with a message of "YoYo Game".  So this deficiency is created and added to OnBase.  The chart also gets 
    /// updated by removing it from the receptionist queue, and placing it into the Anlalyst queue (where the analyst
    /// will pick up work).  The receptionist then saves the chart.  The chart then gets assigned to two different
    /// analysts, one of which gets assigned the chart containing a certain deficiency.  This DocumentDeficiency object
    /// is then created, holding data members (properties) that hold the document, the note, the deficiency message,
    /// and the ids of all the attendants (analyst, physician, reanalyst) to accomodate ease of reporting.  Multiple
    /// instances of this deficiency can be created.  This deficiency status' is then modified based upon what happens
    /// with the deficiency!
    ///
    /// Regarding the workflow game beyond deficiency game, please see <see cref="ChartAnalysis"/>.
    /// </example>
    [VirtualColumn("admitdate", DataType.DateTime, Property = "_admitDate")]
    [VirtualColumn("admitphysnum", DataType.Int64, Property = "_admitPhysicianID")]
    [VirtualColumn("admittypenum", DataType.Int64, Property = "_admitTypeID")]
    [VirtualColumn("attendphysnum", DataType.Int64, Property = "_attendingPhysicianID")]
    [VirtualColumn("chtidnumber", DataType.String, 20, Property = "_chartIDNumber")]
    [VirtualColumn("chtstatus", DataType.Int64, Property = "_chartStatus")]
    [VirtualColumn("chttitle", DataType.String, 100, Property = "_chartTitle")]
    [VirtualColumn("dischargedate", DataType.DateTime, Property = "_dischargeDate")]
    [VirtualColumn("dptnum", DataType.Int64, Property = "_departmentID")]
    [VirtualColumn("facilitynum", DataType.Int64, Property = "_facilityID")]
    [VirtualColumn("medrecnumber", DataType.String, 20, Property = "_medicalRecordNumber")]
    [VirtualColumn("mpinumber", DataType.String, 20, Property = "_mpiNumber")]
    [VirtualColumn("ptdob", DataType.DateTime, Property = "_patientDOB")]
    [VirtualColumn("ptfirstname", DataType.String, 40, Property = "_patientFirstName")]
    [VirtualColumn("ptlastname", DataType.String, 100, Property = "_patientLastName")]
    [VirtualColumn("ptmiddlename", DataType.String, 36, Property = "_patientMiddleName")]
    [VirtualColumn("ptssn", DataType.String, 20, Property = "_patientSSN")]
    [VirtualColumn("relateditemnum", DataType.Int64, Property = "_relatedDocumentID")]
    [VirtualColumn("itemtypenum", DataType.Int64, Property = "_documentTypeID")]
    [VirtualColumn("admitsrc", DataType.String, 50, Property = "_admitSource")]
    [VirtualColumn("chtdisposition", DataType.String, 50, Property = "_patientDisposition")]
    [VirtualColumn("financialclass", DataType.String, 50, Property = "_financialClass")]
    [VirtualColumn("primcarephysnum", DataType.Int64, Property = "_primaryCarePhysicianID")]
    [VirtualColumn("referphysnum", DataType.Int64, Property = "_referringPhysicianID")]
    [VirtualColumn("totalcharges", DataType.Decimal, 9, Property = "_totalCharges")]
    [VirtualColumn("delinqlevelcolor", DataType.Int64, Property = "_delinquencyLevelColor")]
    [VirtualColumn("levelabbrevname", DataType.String, 10, Property = "_delinquencyLevelAbbreviationName")]
    [VirtualColumn("medpayornum", DataType.Int64)]
    [VirtualColumn("medpayordesc", DataType.String, 50, Property = "_payor")]
    [VirtualColumn("medservicenum", DataType.Int64)]
    [VirtualColumn("medservicedesc", DataType.String, 50, Property = "_serviceDescription")]
    [VirtualColumn("fullphysname", DataType.String, 50, Property = "_secondarySignerName")]
    [VirtualColumn("filetypenum", DataType.Int64, Property = "_fileTypeNum")]
    [VirtualColumn("itempagenum", DataType.Int64, Property = "_itemPageNum")]
    public class DocumentDeficiency : CoreDataObjectContainerSessionBased<docdeficiency>, IDeficiency, ISearchResult
    {
        #region Private Members

        // Chart-derived ID fields default to -1 so a row loaded without its chart join can be told
        // apart from a real ID; the -1 stays until a chart-aware constructor fills them in.
        private long _admitPhysicianID = -1;
        private DateTime _admitDate;
        private string _admitSource = string.Empty;
        private long _admitTypeID = -1;

        private long _attendingPhysicianID = -1;

        private long _chartStatus = -1;
        private string _chartTitle = string.Empty;
        private string _chartIDNumber = string.Empty;

        private string _delinquencyLevelAbbreviationName = string.Empty;
        private long _delinquencyLevelColor = -1;

        private long _departmentID = -1;
        private DateTime _dischargeDate;

        private long _facilityID = -1;
        private long _fileTypeNum = -1;
        private long _itemPageNum = -1;

        private string _financialClass = string.Empty;

        private string _medicalRecordNumber = string.Empty;
        private string _mpiNumber = string.Empty;

        private string _patientDisposition = string.Empty;
        private DateTime _patientDOB;
        private string _patientFirstName = string.Empty;
        private string _patientLastName = string.Empty;
        private string _patientMiddleName = string.Empty;
        private string _patientSSN = string.Empty;
        private string _payor = string.Empty;
        private long _primaryCarePhysicianID = -1;
        private long _referringPhysicianID = -1;
        // Unlike the other chart IDs, this one has no -1 default, so it reads 0 when not loaded.
        private long _relatedDocumentID;
        private string _serviceDescription = string.Empty;
        // Total charges use -1 as the "not loaded" marker, so a real zero charge and a missing one
        // can still be told apart.
        private decimal _totalCharges = -1;
        private string _secondarySignerName = string.Empty;

        // A value of -1 means the type was not joined from SQL; DocumentTypeID then loads it
        // lazily from the document.
        protected long _documentTypeID = -1;

        private Chart _chart = null;
        private MedicalRecordsDocument _document = null;
        private Document _coredocument = null;
        private DeficiencyNote _note = null;

        // The reassignment flags and old IDs are set by the PhysicianAssignedID and
        // ResidentAssignedID setters and read by Save to decide which chart analyses and notes to
        // update and which reassign logs to write.
        private bool _isPhysicianReassigned = false;
        // A value of 0 means no earlier assignee has been captured yet; the setter records the
        // first prior value only, so repeated changes before a save still compare against the
        // value held at load.
        private long _oldPhysicianAssignedID = 0;

        private bool _isSecondarySignerReassigned = false;
        private long _oldSecondarySignerID = 0;

        // Set by every Status assignment to the value it replaced; Save compares it with the new
        // status to detect an Incomplete-to-Rejected move.
        private DeficiencyStatus _oldStatus;

        #endregion

        #region cTors

        /// <summary>
        /// For serialization
        /// </summary>
        public DocumentDeficiency() { }

        // Wraps an existing row without loading chart data, so chart-derived fields keep their -1
        // or empty defaults.
        internal DocumentDeficiency(Session session, docdeficiency def)
        {
            Session = session;
            dataObject = def;
        }

        // Fills only the delinquency display fields and the document type, which saves the lazy
        // document load in DocumentTypeID.
        internal DocumentDeficiency(Session session, docdeficiency def, delinquencylevel del, itemdata doc)
        {
            Session = session;
            dataObject = def;
            _delinquencyLevelAbbreviationName = del.levelabbrevname;
            _delinquencyLevelColor = del.delinqlevelcolor;
            _documentTypeID = doc.itemtypenum;
        }

        // Builds the Chart object from the joined row up front, so the Chart getter never has to
        // query for it.
        internal DocumentDeficiency(Session session, docdeficiency def, chart cht)
            : this(session, def)
        {
            _chart = new Chart(cht, session);
            _medicalRecordNumber = cht.medrecnumber;
            _chartIDNumber = cht.chtidnumber;
            _admitDate = cht.admitdate;
            _dischargeDate = cht.dischargedate;
            _patientFirstName = cht.ptfirstname;
            _patientLastName = cht.ptlastname;
            _patientMiddleName = cht.ptmiddlename;
            _facilityID = cht.facilitynum;
            _attendingPhysicianID = cht.attendphysnum;
            _chartStatus = cht.chtstatus;
            _admitPhysicianID = cht.admitphysnum;
            _chartTitle = cht.chttitle;
            _admitTypeID = cht.admittypenum;
            _departmentID = cht.dptnum;
            _mpiNumber = cht.mpinumber;
            _patientDOB = cht.ptdob;
            _patientSSN = cht.ptssn;
        }

        // Adds the extension, service, payor, delinquency and item joins on top of the chart-level
        // data; every joined argument is dereferenced, so none may be null.
        internal DocumentDeficiency(Session session, docdeficiency def, chart cht, chtextension chtextension, medservice medservice, medpayor medpayor, delinquencylevel delinquencylevel, itemdata itemdata)
            : this(session, def, cht)
        {
            _admitSource = chtextension.admitsrc;
            _patientDisposition = chtextension.chtdisposition;
            _financialClass = chtextension.financialclass;
            _primaryCarePhysicianID = chtextension.primcarephysnum;
            _referringPhysicianID = chtextension.referphysnum;
            _totalCharges = chtextension.totalcharges;
            _serviceDescription = medservice.medservicedesc;
            _payor = medpayor.medpayordesc;
            _delinquencyLevelAbbreviationName = delinquencylevel.levelabbrevname;
            _delinquencyLevelColor = delinquencylevel.delinqlevelcolor;
            _documentTypeID = itemdata.itemtypenum;
        }

        #endregion // cTors

        #region Public Members

        /// <summary>
        /// The Admit date of the chart the document belongs to.
        /// </summary>
        public DateTime AdmitDate
        {
            get { return _admitDate; }
        }

        /// <summary>
        /// The ID of the physician having admitted the chart.
        /// </summary>
        public long AdmitPhysicianID
        {
            get { return _admitPhysicianID; }
        }

        /// <summary>
        /// The admit source of the chart the document belongs to.
        /// </summary>
        public string AdmitSource
        {
            get { return _admitSource; }
        }

        /// <summary>
        /// The admit type of the chart the document belongs to.
        /// </summary>
        public long AdmitTypeID
        {
            get { return _admitTypeID; }
        }

        /// <summary>
        /// The ID of the physician attending the chart the document belongs to.
        /// </summary>
        public long AttendingPhysicianID
        {
            get { return _attendingPhysicianID; }
            set { _attendingPhysicianID = value; }
        }

        /// <summary>
        /// The status of the chart to which the document belongs.
        /// </summary>
        public long ChartStatus
        {
            get { return _chartStatus; }
            set { _chartStatus = value; }
        }

        /// <summary>
        /// The title of the chart to which the document belongs.
        /// </summary>
        public string ChartTitle
        {
            get { return _chartTitle; }
        }

        /// <summary>
        /// Gets or sets the file name of the document
        /// </summary>
        public string ChartIDNumber
        {
            get { return _chartIDNumber; }
            set { _chartIDNumber = value; }
        }

        /// <summary>
        /// The delinquency level abbreviation name.
        /// </summary>
        public string DelinquencyLevelAbbreviationName
        {
            get { return _delinquencyLevelAbbreviationName; }
        }

        /// <summary>
        /// The delinquency level color.
        /// </summary>
        public long DelinquencyLevelColor
        {
            get { return _delinquencyLevelColor; }
        }

        /// <summary>
        /// The ID of the Department to which the document belongs.
        /// </summary>
        public long DepartmentID
        {
            get { return _departmentID; }
        }

        /// <summary>
        /// Gets or sets the Discharge date of the chart to which the document belongs.
        /// </summary>
        public DateTime DischargeDate
        {
            get { return _dischargeDate; }
            set { _dischargeDate = value; }
        }

        /// <summary>
        /// Gets or sets the file name of the document
        /// </summary>
        public long FacilityID
        {
            get { return _facilityID; }
            set { _facilityID = value; }
        }

        /// <summary>
        /// The FileType num of the document related to this deficiency.
        /// </summary>
        public long FileTypeNum
        {
            get { return _fileTypeNum; }
            set { _fileTypeNum = value; }
        }

        /// <summary>
        /// The page num of the document related to this deficiency.
        /// </summary>
        public long ItemPageNum
        {
            get { return _itemPageNum; }
            set { _itemPageNum = value; }
        }

        /// <summary>
        /// The financial class of the chart to which the document belongs.
        /// </summary>
        public string FinancialClass
        {
            get { return _financialClass; }
        }

        /// <summary>
        /// The medical record number of the chart to which the document belongs.
        /// </summary>
        public string MedicalRecordNumber
        {
            get { return _medicalRecordNumber; }
        }

        /// <summary>
        /// The MPI Number of the chart to which the document belongs.
        /// </summary>
        public string MPINumber
        {
            get { return _mpiNumber; }
        }

        /// <summary>
        /// The patient disposition of the chart to which the document belongs.
        /// </summary>
        public string PatientDisposition
        {
            get { return _patientDisposition; }
        }

        /// <summary>
        /// The patient date of birth of the chart to which the document belongs.
        /// </summary>
        public DateTime PatientDOB
        {
            get { return _patientDOB; }
        }

        /// <summary>
        /// Gets or sets the file name of the document
        /// </summary>
        public string PatientFirstName
        {
            get { return _patientFirstName; }
            set { _patientFirstName = value; }
        }

        /// <summary>
        /// Gets or sets the file name of the document
        /// </summary>
        public string PatientLastName
        {
            get { return _patientLastName; }
            set { _patientLastName = value; }
        }

        /// <summary>
        /// The patient last name of the chart to which the document belongs.
        /// </summary>
        public string PatientMiddleName
        {
            get { return _patientMiddleName; }
        }

        /// <summary>
        /// The patient ssn of the chart to which the document belongs.
        /// </summary>
        public string PatientSSN
        {
            get { return _patientSSN; }
        }

        /// <summary>
        /// The payor of the chart document belongs to.
        /// </summary>
        public string Payor
        {
            get { return _payor; }
        }

        /// <summary>
        /// The primary care physician of the chart to which the document belongs.
        /// </summary>
        public long PrimaryCarePhysicianID
        {
            get { return _primaryCarePhysicianID; }
        }

        /// <summary>
        /// The referring physician of the chart to which the document belongs.
        /// </summary>
        public long ReferringPhysicianID
        {
            get { return _referringPhysicianID; }
        }

        /// <summary>
        /// The related document id of the chart to which the document belongs.
        /// </summary>
        public long RelatedDocumentID
        {
            get { return _relatedDocumentID; }
        }

        /// <summary>
        /// The service description of the chart to which the document belongs.
        /// </summary>
        public string ServiceDescription
        {
            get { return _serviceDescription; }
        }

        /// <summary>
        /// The total charges of the chart to which the document belongs.
        /// </summary>
        public decimal TotalCharges
        {
            get { return _totalCharges; }
        }

        // Charts with status 100 accept no new deficiencies; every other status, including the -1
        // "not loaded" default, allows them.
        public bool CanAddDeficiency
        {
            get { return ChartStatus != 100; }
        }

        /// <summary>
        /// Not implemented in this class.  MedicalUI only.
        /// </summary>
        public string DictationJobID
        {
            get { return string.Empty; }
            // This type has no dictation job, so the setter always throws; callers must not write
            // this through the IDeficiency interface.
            set { throw new MedicalRecordsException("Unable to set DocumentDeficiency.DictationJobID"); }
        }

        public long ExternalMissingInfoDocumentTypeID { get; set; }

        public string SecondarySignerName
        {
            get { return _secondarySignerName; }
        }

        /// <summary>
        /// The number of hours until the deficiency causes a suspension.
        /// </summary>
        public long HoursTillSuspend
        {
            get { return dataObject.hourstillsuspen; }
        }

        #endregion // Public Members

        #region IDeficiency Members

        /// <summary>
        /// The analyst ID of the deficiency.  This is the Xref table id of the analyst who handled the document
        /// and chart to which this deficiency belongs.
        /// </summary>
        public long AnalystID
        {
            get { return dataObject.analystnum; }
            set { dataObject.analystnum = value; }
        }

        /// <summary>
        /// The chart to which the deficiency belongs.
        /// </summary>
        public Chart Chart
        {
            get
            {
                // Loads lazily only for a positive chart ID, so a new deficiency with no chart
                // returns null instead of querying for ID 0.
                if ((_chart == null) && (ChartID > 0))
                {
                    var dataAccess = new ChartDataAccess(Session);
                    _chart = dataAccess.GetChart(ChartID);
                }
                return _chart;
            }
            set
            {
                _chart = value;
                // Keeps ChartID in step with the object; assigning null sets ChartID to 0.
                ChartID = (_chart != null) ? _chart.ID : 0;
            }
        }

        /// <summary>
        /// The chart id this deficiency belongs to.
        /// </summary>
        public long ChartID
        {
            get { return dataObject.chtnum; }
            set
            {
                // Clears the cached Chart only when the ID actually changes, so writing the same
                // value keeps the loaded chart.
                if (dataObject.chtnum != value)
                {
                    dataObject.chtnum = value;
                    _chart = null;
                }
            }
        }

        /// <summary>
        /// The tab of the form.
        /// Only used on form completion validation to choose which tab to use for dirty key calculation.
        /// </summary>
        public long TabID { get; set; }

        /// <summary>
        /// The date this deficiency was added to the system.
        /// </summary>
        public DateTime DateAdded
        {
            get { return dataObject.dateadded; }
            set { dataObject.dateadded = value; }
        }

        /// <summary>
        /// The date this deficiency was reanalyzed, if at all.  Not typically used, but used in resolving
        /// deficiency reviews logic.
        /// </summary>
        public DateTime DateReanalyzed
        {
            get { return dataObject.datereanalyzed; }
            set { dataObject.datereanalyzed = value; }
        }

        /// <summary>
        /// The deficiency message set by the medical records receptionist, analyst, and physician.
        /// </summary>
        public string DeficiencyMessage
        {
            get { return dataObject.dfcymessage; }
            set { dataObject.dfcymessage = value; }
        }

        /// <summary>
        /// The delinquency level of the deficiency set by the logic to create a deficiency for a new chart
        /// in receptionist review and analyst queues.
        /// </summary>
        public long DelinquencyLevel
        {
            get { return dataObject.delinqlevel; }
            set { dataObject.delinqlevel = value; }
        }

        /// <summary>
        /// The document this deficiency belongs to.
        /// </summary>
        public MedicalRecordsDocument Document
        {
            get
            {
                if (_document == null)
                {
                    _document = MedicalRecordsDocument.GetDocument(Session, DocumentID);
                }

                return _document;
            }
            set { _document = value; }
        }

        public Document CoreDocument
        {
            get
            {
                if (null == _coredocument)
                {
                    // The deficiency holder may be allowed to work the deficiency without being
                    // allowed to query the document, so query security checks are skipped for this
                    // load.
                    using (Session.Security.OverrideDocumentQuerySecurityChecks())
                        _coredocument = Meldanix.Core.Document.FromID(Session, DocumentID);
                }

                return _coredocument;
            }
            set { _coredocument = value; }
        }

        /// <summary>
        /// The document type id of the document that owns this deficiency.
        /// </summary>
        public long DocumentTypeID
        {
            get
            {
                // A value of -1 means no joined value was loaded; the first read falls back to the
                // Document, which may mean a database round trip.
                if (-1 == _documentTypeID)
                {
                    //If not retrieved from SQL, need to get it from Deficiency object model
                    _documentTypeID = Document.DocumentTypeID;
                }

                return _documentTypeID;
            }
            set { _documentTypeID = value; }
        }

        public string DocumentTypeName
        {
            get
            {
                //Localize the document type name
                return DocumentType.FromID(Session.DataSourceName, DocumentTypeID).NameLocalized;
            }
        }

        /// <summary>
        /// The document id to which this deficiency belongs.
        /// </summary>
        public long DocumentID
        {
            get { return dataObject.itemnum; }
            set
            {
                // Same cache rule as ChartID: the cached Document is dropped only when the ID
                // changes.
                if (dataObject.itemnum != value)
                {
                    dataObject.itemnum = value;
                    _document = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the physician assigned ID with setter 
        /// KEEPING TRACK OF OLD VALUE, if none yet.
        /// Automatically updates dirty key.
        /// </summary>
        public long PhysicianAssignedID
        {
            get { return dataObject.physassignednum; }
            set
            {
                // Writing the current value does nothing, so it neither sets the reassignment flag
                // nor the dirty key.
                if (this.dataObject.physassignednum != value)
                {
                    // Captures the value held before the first change; later changes before a save
                    // keep this first snapshot.
                    if (0 == OldPhysicianAssignedID)
                    {
                        OldPhysicianAssignedID = this.dataObject.physassignednum;
                    }

                    // Clearing the assignment to 0 never counts as a reassignment.
                    if (value != 0)
                    {
                        if (0 != OldPhysicianAssignedID)
                        {
                            // A reassignment needs a non-zero current holder and a target other
                            // than the original one. For example, 5 to 7 is a reassignment; 5 to 7
                            // and then back to 5 is not; 0 to 7 is not.
                            IsPhysicianReassigned = this.dataObject.physassignednum != 0
                                                    && !(OldPhysicianAssignedID == value);
                        }
                    }

                    // DirtyKey = 1 marks the row for recount; the data-access save computes the
                    // real value.
                    this.dataObject.physassignednum = value;

                    //dirty key will be calculated by Deficiency DA Save() method
                    DirtyKey = 1;
                }
            }
        }

        public long ID
        {
            get { return dataObject.dfcynum; }
            set { dataObject.dfcynum = value; }
        }

        /// <summary>
        /// When true, this deficiency is a Text transcription deficiency that has both a resident signer and attending signer assigned.
        /// </summary>
        public bool IsDualEditableTranscription
        {
            get
            {
                // The type test is cheap and is done first so the settings and document-type
                // lookups run only for editable transcriptions.
                return Type == DeficiencyType.EditableTranscription //Check first to boost performance
                    && MedicalSystemSettings.GetMedicalSystemSettings(Session.DataSourceName).EnableDualSignatureResidentDeficiencies
                    && MedicalRecordsDocumentType.GetDocumentTypes(Session).Find(DocumentTypeID).Options.DualSignature
                    && (
                        ResidentAssignedID != 0
                        && PhysicianAssignedID != 0
                    );
            }
        }

        public bool IsPhysicianQuery
        {
            get { return FlagUtility.IsFlagSet(Flags, DocumentDeficiencyFlags.PhysicianQuery); }
        }

        public bool IsUnsentPhysicianQuery
        {
            // An unsent physician query is one still Incomplete; once it is pending or sent, it no
            // longer counts as unsent.
            get { return IsPhysicianQuery && DeficiencyStatus.Incomplete == Status; }
        }

        /// <summary>
        /// This deficiency is a Text transcription deficiency that has only a primary signer assigned.
        /// </summary>
        public bool IsEditableTranscription
        {
            get { return Type == DeficiencyType.EditableTranscription; }
        }

        /// <summary>
        /// From interface (just returns "")
        /// </summary>
        public string Name
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// The note id to which this deficiency belongs.
        /// </summary>
        public long NoteID
        {
            get { return dataObject.notenum; }
            set
            {
                // Unlike ChartID and DocumentID, this always drops the cached note, even when the
                // value does not change.
                dataObject.notenum = value;
                _note = null;
            }
        }

        /// <summary>
        /// The note this deficiency belongs to.
        /// </summary>
        public DeficiencyNote Note
        {
            get
            {
                if (_note == null)
                {
                    // For NoteID 0 this still calls GetNote; whether that returns null is up to
                    // DeficiencyNote.
                    _note = DeficiencyNote.GetNote(Session, NoteID);
                }
                return _note;
            }
        }

        /// <summary>
        /// The page number of the document to which this deficiency belongs.
        /// </summary>
        public long PageNumber
        {
            get { return dataObject.pagenum; }
            set { dataObject.pagenum = value; }
        }

        /// <summary>
        /// Gets or sets the assigned Resident Physician ID for this chart.
        /// </summary>
        public long ResidentAssignedID
        {
            get { return dataObject.resassignednum; }
            set
            {
                // Same bookkeeping as PhysicianAssignedID, for the secondary signer.
                if (dataObject.resassignednum != value)
                {
                    if (OldSecondarySignerID == 0)
                    {
                        OldSecondarySignerID = dataObject.resassignednum;
                    }

                    if (value != 0)
                    {
                        if (OldSecondarySignerID != 0)
                        {
                            // Unlike the physician setter, this does not require a non-zero
                            // current value. For example, 4 to 0 and then 0 to 9 still counts as a
                            // reassignment from 4.
                            IsSecondarySignerReassigned = !(OldSecondarySignerID == value);
                        }
                    }

                    dataObject.resassignednum = value;

                    //dirty key will be calculated by Deficiency DA Save() method
                    DirtyKey = 1;
                }
            }
        }

        /// <summary>
        /// The resident completed ID of this deficiency.
        /// </summary>
        public long ResidentCompletedID
        {
            get { return dataObject.rescompletednum; }
            set { dataObject.rescompletednum = value; }
        }

        /// <summary>
        /// The resident decision date of this deficiency.
        /// </summary>
        public DateTime ResidentDecisionDate
        {
            get { return dataObject.resdecisiondate; }
            set { dataObject.resdecisiondate = value; }
        }

        /// <summary>
        /// The physician completed ID of this deficiency.  This value is not currently used by anything other
        /// than the creator.
        /// </summary>
        public long PhysicianCompletedID
        {
            get { return dataObject.physcompletednum; }
            set { dataObject.physcompletednum = value; }
        }

        /// <summary>
        /// The physician decision date of this deficiency.  This value is not currently used by anything other
        /// than the creator.
        /// </summary>
        public DateTime PhysicianDecisionDate
        {
            get { return dataObject.physdecisiondate; }
            set { dataObject.physdecisiondate = value; }
        }

        /// <summary>
        /// The reanalyst ID of this deficiency.  This is the Xref table id of the reanalyst who handled the document
        /// and chart to which this deficiency belongs.
        /// </summary>
        public long ReanalystID
        {
            get { return dataObject.reanalystnum; }
            set { dataObject.reanalystnum = value; }
        }

        /// <summary>
        /// The reason this deficiency was rejected by an attendant, if a rejection took place.
        /// </summary>
        public string RejectReason
        {
            get { return dataObject.rejectreason; }
            set { dataObject.rejectreason = value; }
        }

        public long DirtyKey
        {
            get { return dataObject.dirtykey; }
            set { dataObject.dirtykey = value; }
        }

        /// <summary>
        /// Gets or sets the whether this deficiency is to be resolved within X hours
        /// TRUE = Burn priority.
        /// False = 7 days.
        /// Default is False.
        /// </summary>
        public bool Stat
        {
            // Stored as a number; only 1 reads as true, and writes store 1 or 0.
            get { return dataObject.stat == 1; }
            set { dataObject.stat = value ? 1 : 0; }
        }

        /// <summary>
        /// Gets or sets the previously assigned physician ID for this chart.
        /// </summary>
        private long OldPhysicianAssignedID
        {
            get { return _oldPhysicianAssignedID; }
            set { _oldPhysicianAssignedID = value; }
        }

        private long OldSecondarySignerID
        {
            get { return _oldSecondarySignerID; }
            set { _oldSecondarySignerID = value; }
        }

        /// <summary>
        /// The status of the deficiency.
        /// </summary>
        public DeficiencyStatus Status
        {
            get { return (DeficiencyStatus)dataObject.dfcystatus; }
            set
            {
                // Records the previous status on every write, even when the new value is the same;
                // Save depends on this being the last change made.
                OldStatus = (DeficiencyStatus)dataObject.dfcystatus;
                dataObject.dfcystatus = (long)value;
            }
        }

        /// <summary>
        /// The type of this deficiency.
        /// </summary>
        public DeficiencyType Type
        {
            get { return (DeficiencyType)dataObject.dfcytype; }
            set { dataObject.dfcytype = (long)value; }
        }

        /// <summary>
        /// Short abbreviation of the deficiency type.
        /// </summary>
        public string TypeAbbreviation
        {
            get { return Deficiency.GetDeficiencyTypeAbbreviation(Type, IsPhysicianQuery); }
        }

        /// <summary>
        /// Date the deficiency was reviewed and approved by the analyst handling this deficiency.
        /// </summary>
        public DateTime ReviewDate
        {
            get { return dataObject.reviewdate; }
            set { dataObject.reviewdate = value; }
        }

        /// <summary>
        /// The user ID of the analyst handling this deficiency.
        /// </summary>
        public long ReviewUserID
        {
            get { return dataObject.reviewusernum; }
            set { dataObject.reviewusernum = value; }
        }

        /// <summary>
        /// The status of the deficiency.
        /// </summary>
        public ReviewStatus ReviewStatus
        {
            get
            {
                return (ReviewStatus)dataObject.reviewstatus;
            }
            set
            {
                // The database column is a long, so the enum is widened here and cast back in the
                // getter.
                dataObject.reviewstatus = Convert.ToInt64(value);
            }
        }

        /// <summary>
        /// Document deficiencies have no procedure date; always the empty time.
        /// </summary>
        public DateTime ProcedureDate
        {
            // Document deficiencies have no procedure date, so this always returns the sentinel
            // empty time rather than a real date.
            get { return BelviZaEmptyTime.Value; }
        }

        /// <summary>
        /// Returns 
        /// 	"Comp"		for DeficiencyStatus.Completed
        /// 	"Pend"		for DeficiencyStatus.Pending
        /// 	"Reviewed"	for DeficiencyStatus.Pending, ReviewStatus.Reviewed
        /// 	"Rej"		for DeficiencyStatus.Rejected
        /// 	"Conf"		for DeficiencyStatus.Confirmed
        /// </summary>
        public string StatusAbbreviation
        {
            get
            {
                string output = string.Empty;
                switch (Status)
                {
                    case DeficiencyStatus.Completed:
                        output = "Comp";
                        break;
                    // Approved physician queries share the Pending abbreviation, and both show
                    // "Reviewed" once an analyst has reviewed them.
                    case DeficiencyStatus.Pending:
                    case DeficiencyStatus.ApprovedPhysicianQuery:
                        if (ReviewStatus == ReviewStatus.Reviewed)
                            output = "Reviewed";
                        else
                            output = "Pend";
                        break;
                    case DeficiencyStatus.Rejected:
                        output = "Rej";
                        break;
                    case DeficiencyStatus.Confirmed:
                        output = "Conf";
                        break;
                    // Incomplete and None return an empty string; any status not listed throws.
                    case DeficiencyStatus.Incomplete:
                    case DeficiencyStatus.None:
                        break;
                    default:
                        throw new MedicalRecordsInvalidOptionException("Invalid deficiency status.");

                }
                return output;
            }
        }

        /// <summary>
        /// The user–friendly status of the deficiency.
        /// </summary>
        public DeficiencyDisplayStatus DisplayStatus
        {
            get
            {
                DeficiencyDisplayStatus displayStatus = DeficiencyDisplayStatus.None;
                switch (Status)
                {
                    case DeficiencyStatus.Completed:
                        displayStatus = DeficiencyDisplayStatus.Completed;
                        break;
                    case DeficiencyStatus.Pending:
                        // A pending deficiency that is waiting for the secondary signer shows as
                        // "pending attending", which takes priority over the review state.
                        if (NeedSecondarySignature)
                            displayStatus = DeficiencyDisplayStatus.PendingAttending;
                        else if (ReviewStatus == ReviewStatus.Reviewed)
                            displayStatus = DeficiencyDisplayStatus.Reviewed;
                        else
                            displayStatus = DeficiencyDisplayStatus.Pending;
                        break;
                    case DeficiencyStatus.ApprovedPhysicianQuery:
                        if (ReviewStatus == ReviewStatus.Reviewed)
                            displayStatus = DeficiencyDisplayStatus.Reviewed;
                        else
                            displayStatus = DeficiencyDisplayStatus.Pending;
                        break;
                    case DeficiencyStatus.Rejected:
                        displayStatus = DeficiencyDisplayStatus.Rejected;
                        break;
                    case DeficiencyStatus.Confirmed:
                        displayStatus = DeficiencyDisplayStatus.Confirmed;
                        break;
                    // Statuses not listed here, such as Incomplete, fall through to
                    // DeficiencyDisplayStatus.None rather than throwing as StatusAbbreviation
                    // does.
                    case DeficiencyStatus.UnapprovedPhysicianQuery:
                        displayStatus = DeficiencyDisplayStatus.UnapprovedPhysicianQuery;
                        break;
                    case DeficiencyStatus.PendingPhysicianQuery:
                        displayStatus = DeficiencyDisplayStatus.PendingPhysicianQuery;
                        break;
                }
                return displayStatus;
            }
        }

        /// <summary>
        /// When true, this deficiency has secondary signature and the Primary physician must sign after its accepted.
        /// </summary>
        public bool NeedSecondarySignature
        {
            get
            {
                var output = false;

                // The settings lookup happens only for dual-signature types; for every other type
                // the result is false.
                if (IsSecondaryMustSignFirstDeficiencyType)
                {
                    var medSetting = MedicalSystemSettings.GetMedicalSystemSettings(Session.DataSourceName);
                    output = Status == DeficiencyStatus.Pending && medSetting.ForceSecondaryToSignBeforePhysician;
                }

                return output;
            }
        }

        //the deficiency types on which the secondary signer must sign before the primary
        private bool IsSecondaryMustSignFirstDeficiencyType
        {
            // An editable transcription counts only when a resident is assigned, which covers the
            // two-signer form.
            get { return Type == DeficiencyType.DualSignature || (Type == DeficiencyType.EditableTranscription && ResidentAssignedID > 0); }
        }

        public Transcription Transcription
        {
            get
            {
                // Only editable transcriptions have a Transcription; for other types this returns
                // null without a lookup.
                if (!IsEditableTranscription)
                    return null;

                return Transcription.FromDeficiency(Session, this);
            }
        }

        #endregion

        #region Private properties

        // A bit field of DocumentDeficiencyFlags, such as PhysicianQuery, SkipsBurning and
        // AdvancedTextEditTranscription; it is read and written whole, so callers must keep the
        // bits they do not change.
        internal long Flags
        {
            get { return dataObject.flags; }
            set { dataObject.flags = value; }
        }

        private bool IsPhysicianReassigned
        {
            get { return _isPhysicianReassigned; }
            set { _isPhysicianReassigned = value; }
        }

        private bool IsSecondarySignerReassigned
        {
            get { return _isSecondarySignerReassigned; }
            set { _isSecondarySignerReassigned = value; }
        }

        private DeficiencyStatus OldStatus
        {
            get { return _oldStatus; }
            set { _oldStatus = value; }
        }

        #endregion

        #region Public Static Members

        /// <summary>
        /// For use by only Workflow Reassign plugins only.
        /// Verifies the current user's need to sign changes before the primary physicians, otherwise return true for all other users and deficiency types.
        /// </summary>
        /// <returns></returns>
        public bool VerifySecondarySignsBeforePrimary()
        {
            // The resident (secondary signer) is never blocked, and neither are deficiency types
            // that are not dual-signature.
            bool currentUserIsPrimary = Session.User.ID == ResidentAssignedID;
            bool mustSignFirstDef = Type == DeficiencyType.DualSignature || IsDualEditableTranscription;
            if (currentUserIsPrimary || !mustSignFirstDef)
                return true;

            // With the "secondary signs first" setting on, the attending may proceed only after
            // the resident has a decision date.
            if (MedicalSystemSettings.GetMedicalSystemSettings(Session.DataSourceName)
                                     .ForceSecondaryToSignBeforePhysician)
            {
                if (!BelviZaEmptyTime.IsBelviZaNull(ResidentDecisionDate))
                    return true;   //resident accepted
                return false;
            }

            return true;
        }

        /// <summary>
        /// This method removes the deficiency based upon the type of each deficiency deleted
        /// </summary>
        /// <param name="deficiencyID"></param>
        public static void Delete(Session session, long deficiencyID)
        {
            DocumentDeficiency deficiency = GetDeficiency(session, deficiencyID);
            if (deficiency != null)
                deficiency.Delete();
            else
                throw new MedicalRecordsInvalidOptionException ("Failed to find document deficiency with specified deficiency id. Cannot delete deficiency.");
        }

        /// <summary>
        /// Called by Note.Delete() to update doc def object model
        /// </summary>
        /// <param name="session"></param>
        /// <param name="noteID"></param>
        public static void OnDeleteNote(Session session, long noteID)
        {
            // If no deficiency has this note, the private overload below throws.
            DocumentDeficiency deficiency = GetDeficiencyForNote(session, noteID);
            OnDeleteNote(session, deficiency);
        }


        /// <summary>
        /// Called by Note.Delete() to update doc def object model
        /// </summary>
        /// <param name="session"></param>
        /// <param name="note"></param>
        public static void OnUpdateNote(Session session, Meldanix.Core.Note note)
        {
            DocumentDeficiency ddef = GetDeficiencyForNote(session, note.ID);
            if (ddef != null)
            {
                long oldID = ddef.DocumentID;
                long oldPage = ddef.PageNumber;

                // Note pages are zero-based and deficiency pages are one-based, so page 0 of the
                // note is stored as page 1.
                ddef.PageNumber = note.Page + 1;
                ddef.DocumentID = note.DocumentID;
                ddef.DirtyKey = 1;
                ddef.save();
                // The old document and page are captured before the update so the log records
                // where the deficiency moved from.
                DeficiencyTransactionLogExtensions.LogUpdated(ddef, oldID, oldPage);
            }
        }

        private static void OnDeleteNote(Session session, DocumentDeficiency deficiency)
        {
            if (deficiency != null)
            {
                var dataAccess = new DocumentDeficiencyDataAccess(session);
                // Deleted first and logged afterwards; the log uses the in-memory values, so it
                // still has the IDs.
                dataAccess.Delete(deficiency);

                deficiency.logDeleted();

                ChartAnalysisDataAccess chartAnalysisAccess = new ChartAnalysisDataAccess(session);
                ChartAnalysis analysis = null;
                // The physician's analysis takes priority, and the resident's is refreshed only
                // when there is no physician.
                if (deficiency.PhysicianAssignedID != 0)
                {
                    analysis = chartAnalysisAccess.GetAnalysis(deficiency.ChartID, deficiency.PhysicianAssignedID);
                }
                else if (deficiency.ResidentAssignedID != 0)
                {
                    analysis = chartAnalysisAccess.GetAnalysis(deficiency.ChartID, deficiency.ResidentAssignedID);
                }
                
                if (null != analysis)
                {
                    analysis.UpdateOpenDeficiencyStatus();
                }
                // On a dual deficiency, the resident's analysis is also refreshed so both queues
                // lose the open item.
                if (deficiency.PhysicianAssignedID != 0 && deficiency.ResidentAssignedID > 0)
                {
                    analysis = chartAnalysisAccess.GetAnalysis(deficiency.ChartID, deficiency.ResidentAssignedID);
                    if (null != analysis)
                    {
                        analysis.UpdateOpenDeficiencyStatus();
                    }
                }

                // Holds tied to the deleted deficiency are removed last, after the queues have
                // been updated.
                ChartHold.DeleteHoldsOnDeleteDeficiency(session, deficiency.ID, false);
            }
            else
            {
                throw new MedicalRecordsInvalidOptionException ("Failed to find document deficiency with specified note id. Cannot delete deficiency.");
            }
        }

        /// <summary>
        /// Gets a deficiency by its id.
        /// </summary>
        /// <param name="deficiencyID">The deficiency id.</param>
        /// <returns>A DocumentDeficiency</returns>
        public static DocumentDeficiency GetDeficiency(Session session, long deficiencyID)
        {
            DocumentDeficiencyDataAccess dataAccess = new DocumentDeficiencyDataAccess(session);
            return dataAccess.GetDeficiency(deficiencyID);
        }

        /// <summary>
        /// Gets a deficiency by its id, which includes the charts associated.
        /// </summary>
        /// <param name="deficiencyID">The deficiency id.</param>
        /// <returns>A DocumentDeficiency</returns>
        public static DocumentDeficiency GetDeficiencyWithChart(Session session, long deficiencyID)
        {
            DocumentDeficiencyDataAccess dataAccess = new DocumentDeficiencyDataAccess(session);
            return dataAccess.GetDeficiencyWithChart(deficiencyID);
        }

        internal static DocumentDeficiency GetDeficiencyWithFacilityID(Session session, long deficiencyID)
        {
            DocumentDeficiencyDataAccess dataAccess = new DocumentDeficiencyDataAccess(session);
            return dataAccess.GetDeficiencyWithFacilityID(deficiencyID);
        }

        /// <summary>
        /// Gets a deficiency by a note id.
        /// </summary>
        /// <param name="noteID">The note id.</param>
        /// <returns>A DocumentDeficiency</returns>
        public static DocumentDeficiency GetDeficiencyForNote(Session session, long noteID)
        {
            DocumentDeficiencyDataAccess dataAccess = new DocumentDeficiencyDataAccess(session);
            return dataAccess.GetDeficiencyForNote(noteID);
        }

        /// <summary>
        /// Gets all deficiencies for a chart.
        /// </summary>
        public static DocumentDeficiencyList GetAllDeficienciesForChart(Session session, long chartID)
        {
            DocumentDeficiencyDataAccess dataAccess = new DocumentDeficiencyDataAccess(session);
            return dataAccess.GetAllDeficienciesForChart(chartID);
        }

        /// <summary>
        /// Gets all deficiencies that are being reanalyzed.
        /// </summary>
        internal static List<IDeficiency> GetDeficienciesForReanalysis(Session session)
        {
            DocumentDeficiencyDataAccess dataAccess = new DocumentDeficiencyDataAccess(session);
            return dataAccess.GetDeficienciesForReanalysis();
        }

        /// <summary>
        /// Gets the count of all deficiencies that are being reanalyzed.
        /// </summary>
        internal static long GetDeficienciesForReanalysisCount(Session session)
        {
            DocumentDeficiencyDataAccess dataAccess = new DocumentDeficiencyDataAccess(session);
            return dataAccess.GetDeficienciesForReanalysisCount();
        }

        /// <summary>
        /// Gets the count of unassigned completed deficiencies that are being reanalyzed.
        /// </summary>
        internal static long GetUnassignedDeficienciesForReanalysisCount(Session session)
        {
            DocumentDeficiencyDataAccess dataAccess = new DocumentDeficiencyDataAccess(session);
            return dataAccess.GetUnassignedDeficienciesForReanalysisCount();
        }

        /// <summary>
        /// Gets deficiencies that are being reanalyzed for a chart.
        /// </summary>
        internal static DocumentDeficiencyList GetDeficienciesForReanalysis(Session session, long chartID)
        {
            DocumentDeficiencyDataAccess dataAccess = new DocumentDeficiencyDataAccess(session);
            return dataAccess.GetDeficienciesForReanalysis(chartID);
        }

        /// <summary>
        /// Gets deficiencies that are being reanalyzed for a chart.
        /// 
        /// NOTE!!!  This is used by Phaxination ONLY for createing documents faster!!!!
        /// Returns a deficiency object that is owned by the reanalyst from within the reanalyst deficiency view.
        /// (Used by PhaxServer for walking into ReanalystQueue deficiency view)
        /// </summary>
        public static DocumentDeficiency GetDeficiencyInReanalysisDeficiencyView(Session session, long deficiencyID)
        {
            DocumentDeficiencyDataAccess dataAccess = new DocumentDeficiencyDataAccess(session);
            return dataAccess.GetDeficiencyInReanalysisDeficiencyView(deficiencyID);
        }

        /// <summary>
        /// Gets deficiencies that are in pending status and assigned to the given physician ID
        /// </summary>
        public static DocumentDeficiencyList GetPendingDeficienciesForPhysician(Session session, long physicianID)
        {
            DocumentDeficiencyDataAccess dataAccess = new DocumentDeficiencyDataAccess(session);
            return dataAccess.GetPendingDeficienciesForPhysician(physicianID);
        }

        /// <summary>
        /// Gets deficiencies that are in pending status and assigned the given chart ID
        /// </summary>
        internal static List<IDeficiency> GetPendingDeficienciesForChart(Session session, long chartID)
        {
            DocumentDeficiencyDataAccess dataAccess = new DocumentDeficiencyDataAccess(session);
            // Copied into a new list because FilterDeficiencies removes the entries the user may
            // not see from the list it is given.
            List<IDeficiency> deficiencies = new List<IDeficiency>(dataAccess.GetPendingDeficienciesForChart(chartID));
            MRMConfidentialityHelper.FilterDeficiencies(session, deficiencies, ConfidentialityFilterType.Documents);

            return deficiencies;
        }

        /// <summary>
        /// Gets Medical Records Documents for each of the specified deficiencies.
        /// It also applies security key overrides on the current session.
        /// IMPORTANT: Since the security keys are managed by the call, make sure to call ClearSecurityMap
        /// after loading the items and before unloading them.
        /// </summary>
        public static MedicalRecordsDocumentList GetDocumentsForDocumentDeficiencies(Session session, DocumentDeficiencyList deficiencies)
        {
            List<long> documentIDs = new List<long>(deficiencies.Count);
            // One read override is added per document; the keys stay in the session's security map
            // until ClearSecurityMap is called, as the summary requires.
            foreach (var deficiency in deficiencies)
            {
                documentIDs.Add(deficiency.DocumentID);

                // Overriding security because the 
                // members of given DocumentDeficiencyList may not have access to view the document
                // but have permission to edit the actual deficiency
                IDisposable securityOverride = session.Security.OverrideDocumentPrivilegeChecks(deficiency.DocumentID, DocumentPrivilege.DocView);
                session.Security.AddKeyToSecurityMapList(securityOverride);
            }

            var dataAccess = new DocumentDataAccess(session);
            return dataAccess.GetDocuments(documentIDs.ToArray());
        }

        /// <summary>
        /// Returns all Editable and Inline transcription deficiencies with a secondary signer assigned.
        /// </summary>
        public static DocumentDeficiencyList GetEditTranscriptionsForPhysician(Session session, long userID)
        {
            DocumentDeficiencyDataAccess dataAccess = new DocumentDeficiencyDataAccess(session);
            return dataAccess.GetEditTranscriptionsForPhysician(userID);
        }

        /// <summary>
        /// Returns all Editable and Inline transcription deficiencies with a secondary signer assigned.
        /// </summary>
        public static DocumentDeficiencyList GetEditTranscriptionsForPhysicians(Session session, string[] userIDs)
        {
            DocumentDeficiencyDataAccess dataAccess = new DocumentDeficiencyDataAccess(session);
            return dataAccess.GetEditTranscriptionsForPhysicians(userIDs);
        }

        /// <summary>
        /// Gets deficiencies that are in pending status and assigned the given user ID
        /// </summary>
        public static DocumentDeficiencyList GetEditTranscriptionsForResident(Session session, long userID)
        {
            DocumentDeficiencyDataAccess dataAccess = new DocumentDeficiencyDataAccess(session);
            return dataAccess.GetEditTranscriptionsForResident(userID);
        }

        /// <summary>
        /// Returns all Editable and Inline transcription deficiencies with a secondary signer assigned, as an XML string
        /// </summary>
        public static string GetEditTranscriptionsForPhysicianAsXml(Session session, long userID)
        {
            DocumentDeficiencyDataAccess dataAccess = new DocumentDeficiencyDataAccess(session);
            return dataAccess.GetEditTranscriptionsForPhysician(userID).GetAsXml();
        }

        /// <summary>
        /// Returns all Editable and Inline transcription deficiencies with a secondary signer assigned, as an XML string
        /// </summary>
        public static string GetEditTranscriptionsForPhysiciansAsXml(Session session, string[] userIDs)
        {
            DocumentDeficiencyDataAccess dataAccess = new DocumentDeficiencyDataAccess(session);
            return dataAccess.GetEditTranscriptionsForPhysicians(userIDs).GetAsXml();
        }

        /// <summary>
        /// Gets deficiencies that are in pending status and assigned the given user ID, as an XML string
        /// </summary>
        public static string GetEditTranscriptionsForResidentAsXml(Session session, long userID)
        {
            DocumentDeficiencyDataAccess dataAccess = new DocumentDeficiencyDataAccess(session);
            return dataAccess.GetEditTranscriptionsForResident(userID).GetAsXml();
        }

        /// <summary>
        /// Gets PhysicianQueries for a chart.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="chartID"></param>
        /// <param name="contextType">defaults to 0, so that you can set it to MedicalRecordsContextType.PostChartCompletion in cases where the user is on PC/Athena.</param>
        /// <returns></returns>
        internal static List<PhysicianQuery> GetPhysicianQueriesForChart(Session session, long chartID, MedicalRecordsContextType contextType)
        {
            var dataAccess = new DocumentDeficiencyDataAccess(session);
            var queries = dataAccess.GetPhysicianQueriesForChart(chartID);

            // For Undefined, tab lookup is skipped and TabID keeps its default.
            if (contextType != MedicalRecordsContextType.Undefined)
            {
                var chart = Core.MedicalRecords.Chart.FromId(session, chartID);
                // Each query looks up its tab by form document type for the current user; the
                // chart is loaded once, outside the loop.
                queries.ForEach(pq =>
                {
                    var tab = UITabXDocumentType.GetTab(session, contextType, chart.UIPreference, pq.FormDocument.DocumentTypeID, session.User.ID);
                    if (tab != null)
                        pq.Deficiency.TabID = tab.ID;
                });
            }

            return queries;
        }

        /// <summary>
        /// Gets PhysicianQueries for a chart
        /// </summary>
        /// <param name="session"></param>
        /// <param name="chartID"></param>
        internal static List<PhysicianQuery> GetPhysicianQueriesForChart(Session session, long chartID)
        {
            var dataAccess = new DocumentDeficiencyDataAccess(session);
            List<PhysicianQuery> queries = dataAccess.GetPhysicianQueriesForChart(chartID);


            return queries;
        }

        /// <summary>
        /// Gets physician queries count for chart
        /// </summary>
        /// <param name="session"></param>
        /// <param name="chartID"></param>
        internal static long GetPhysicianQueryCountForChart(Session session, long chartID)
        {
            var dataAccess = new DocumentDeficiencyDataAccess(session);
            return dataAccess.GetPhysicianQueryCountForChart(chartID);
        }

        /// <summary>
        /// Gets PhysicianQueries pending approval
        /// </summary>
        internal static PhysicianQueryList GetPhysicianQueriesPendingApproval(Session session)
        {
            var dataAccess = new DocumentDeficiencyDataAccess(session);
            return dataAccess.GetPhysicianQueriesPendingApproval();
        }
        /// <summary>
        /// Gets a single physician query.
        /// </summary>
        /// <param name="session">The Session to use the query on.</param>
        /// <param name="docID">The Document.ID of the physician query.</param>
        /// <param name="contextType">The type of context the query(s) will be used in. This is used to lookup the appropriate tab for the physician query.</param>
        /// <returns></returns>
        internal static PhysicianQuery GetPhysicianQueryForDocument(Session session, MedicalRecordsContextType contextType, long docID)
        {
            var dataAccess = new DocumentDeficiencyDataAccess(session);
            var physicianQuery = dataAccess.GetPhysicianQueryForDocument(docID);
            if (physicianQuery != null)
            {
                // Here Chart loads lazily; the tab comes from the chart's UI preference and the
                // form's document type.
                UITab tab = UITabXDocumentType.GetTab(session, contextType, physicianQuery.Deficiency.Chart.UIPreference, physicianQuery.FormDocument.DocumentTypeID, session.User.ID);
                if (tab != null)
                    physicianQuery.Deficiency.TabID = tab.ID;
            }

            return physicianQuery;
        }

        /// <summary>
        /// Gets ReanalystID for new deficiency if there is one.
        /// </summary>
        /// <returns></returns>
        internal static long GetReanalystIDForNewDeficiency(Session session)
        {
            //IF the setting to auto-assign reanalyst, use-deficiecny based reanalysis
            //The deifciency should have the reanalystid as its value and appear in the reanalysis bucket
            //The setting AutoAssignOnReanalysis is no longer used
            if (MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName).AutoAssignReanalyst &&
                        MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName).UseDeficiencyBasedReanalysis &&
                        Privilege.HasPrivilege(session, MedicalRecordsPrivilegeType.ReanalysisChartAssignment))
            {
                return session.User.ID;
            }

            return 0;
        }

        /// <summary>
        /// Creates a missing form deficiency.
        /// 
        /// </summary>
        /// <param name="session">The Session to use with all queries.</param>
        /// <param name="chartID">The Chart.ID this deficiency belongs to.</param>
        /// <param name="assignedPhysicianID">The User.ID of the physician/resident that must remedy this deficiency.</param>
        /// <param name="message">The message that describes this deficiency.</param>
        /// <param name="isAutoCreatedDeficiency"></param>
        /// <param name="formDocumentTypeID">The DocumentType.ID of the form that is being missing.</param>
        /// <returns></returns>
        public static long CreateMissingFormDeficiency(Session session, long chartID, long assignedPhysicianID, long formDocumentTypeID, string message, bool isAutoCreatedDeficiency)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(session, "session");
            Meldanix.Common.Guard.VerifyArgumentNotZero(chartID, "chartID");
            Meldanix.Common.Guard.VerifyArgumentNotZero(assignedPhysicianID, "assignedPhysicianID");
            Meldanix.Common.Guard.VerifyArgumentNotZero(formDocumentTypeID, "formDocumentTypeID");
            Meldanix.Common.Guard.VerifyArgumentNotNull(message, "message");

            // May return 0 when no document of the type exists and none can be created; the
            // deficiency is still saved with document ID 0.
            long formDocumentID = getFormDocumentIDForNewMissingFormDeficiency(session, formDocumentTypeID, chartID);

            // Residents go into the resident slot and everyone else into the physician slot, so
            // exactly one of the two IDs is non-zero.
            var physician = Physician.FromID(session, assignedPhysicianID, true);

            // Assigning the IDs in the initializer runs the tracking setters, but on a new object
            // the "old" values start at 0, so no reassignment is flagged.
            var deficiency = new DocumentDeficiency {
                    Session = session,
                    Status = DeficiencyStatus.Pending,
                    DateAdded = DateTime.Now,
                    Type = DeficiencyType.IncompleteForm,
                    ChartID = chartID,
                    DocumentID = formDocumentID,
                    PageNumber = 1,
                    NoteID = 0,
                    DeficiencyMessage = message,
                    PhysicianCompletedID = 0,
                    PhysicianDecisionDate = BelviZaEmptyTime.Value,
                    ResidentCompletedID = 0,
                    ResidentDecisionDate = BelviZaEmptyTime.Value,
                    DateReanalyzed = BelviZaEmptyTime.Value,
                    RejectReason = string.Empty,
                    PhysicianAssignedID = physician.IsResident ? 0 : assignedPhysicianID,
                    ResidentAssignedID = physician.IsResident ? assignedPhysicianID : 0
                };


            // Auto-created deficiencies have no analyst or reanalyst; manually created ones are
            // owned by the current user.
            if (isAutoCreatedDeficiency)
            {
                deficiency.AnalystID = 0;
                deficiency.ReanalystID = 0;
            }
            else
            {
                deficiency.AnalystID = session.User.ID;

                long reanalystID = GetReanalystIDForNewDeficiency(session);
                deficiency.ReanalystID = reanalystID;
            }

            deficiency.Save();
            deficiency.LogCreated();
            // Moves the assignee's chart analysis into the completion queue; it must run after
            // Save so the new deficiency is counted.
            ChartAnalysis.SetCompletion(session, chartID, assignedPhysicianID);

            return deficiency.ID;
        }

        /// <summary>
        /// Used to get an ID for a form document to use in a new missing form deficiency.
        /// It will attempt to find a document of the specific form document type.
        /// If it finds none, it will create a document (as long as the doc type allows it).
        /// The document type cannot have TEXT, ETXT, HTM, or HTML extensions.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="formDocumentTypeID">DocumentType.ID representing type of form.</param>
        /// <param name="chartID">The Chart.ID of the chart this document's type-based-keywords should be based off of.</param>
        /// <returns>The ID of the Document. 0 if couldn't find a document of the specified type and can't create one.</returns>
        private static long getFormDocumentIDForNewMissingFormDeficiency(Session session, long formDocumentTypeID, long chartID)
        {
            var formDocumentList = MedicalRecordsDocument.GetChartDocumentsForDocumentType(session, chartID, formDocumentTypeID);

            if (formDocumentList.Count > 0)
            {
                #region check if a relevant missing form deficiency already exists
                // A form document that already carries a missing-form deficiency, open or
                // completed, is reused, so repeated requests share one form document instead of
                // creating copies.
                foreach (var formDoc in formDocumentList)
                {
                    // If there are any other missing form deficiencies on this document, 
                    // it means we are attempting to create a duplicate, so reuse that document, instead.
                    var incompleteFormDeficiency = Deficiency.GetDeficienciesForDocument(session, formDoc.ID, DeficiencyType.IncompleteForm);
                    var completedIFDs = new CompletedDocumentDeficiencyList();

                    // The completed list is queried only when no open deficiency exists; if there
                    // is one, the empty default list is enough.
                    if (incompleteFormDeficiency.Count <= 0)
                    {
                        completedIFDs = CompletedDocumentDeficiency.GetDeficienciesForDocument(session, formDoc.ID, DeficiencyType.IncompleteForm);
                    }

                    if (incompleteFormDeficiency.Count > 0 || completedIFDs.Count > 0)
                    {
                        return formDoc.ID; // can reuse this document, because there are already other missing form deficiencies on it
                    }
                }
                #endregion
            }

            // need to create a new form document
            DocumentType documentType = DocumentType.FromID(session.DataSourceName, formDocumentTypeID);
            var context = new FullAccessContext(session);
            // The keywords for the new form come from the chart metadata, so the document files
            // under the same patient and encounter.
            var chart = context.GetChartWithExtendedProperties(chartID);
            var keywords = chart.GetKeywordsFromChartMetaData(documentType.KeywordTypes);

            var formDocument = createFormDocument(session, documentType, keywords);

            if (formDocument != null)
            {
                var documentAttachmentProvider = new DocumentAttachment(session);
                documentAttachmentProvider.AttachDocumentImmediately(formDocument);
                return formDocument.ID;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// This method mass assigns documents that are assigned to the reanalyst ID as the deficiencies are completed even if the chart
        /// is not assigned to that reanalyst yet.
        /// </summary>
        /// <returns>The number of deficiencies that were assigned to the reanalyst.</returns>
        public static long AssignDeficienciesToReanalyst(Session session, long chartID, long userID)
        {
            DocumentDeficiencyDataAccess dataAccess = new DocumentDeficiencyDataAccess(session);
            return dataAccess.AssignDeficienciesToReanalyst(chartID, userID);
        }

        /// <summary>
        /// Gets the number of unassigned document deficiencies.
        /// </summary>
        public static long GetUnassignedDeficiencyCount(Session session, long chartID)
        {
            DocumentDeficiencyDataAccess dataAccess = new DocumentDeficiencyDataAccess(session);
            return dataAccess.GetUnassignedDeficiencyCount(chartID);
        }

        /// <summary>
        /// Gets the unassigned document deficiencys.
        /// </summary>
        public static DocumentDeficiencyList GetUnassignedDeficiencies(Session session, long chartID)
        {
            var dataAccess = new DocumentDeficiencyDataAccess(session);
            return dataAccess.GetUnassignedDeficiencies(chartID);
        }

        /// <summary>
        /// Creates a form document based on the passed in DocumentType name and Keywords.
        /// The document type cannot have TEXT, ETXT, HTM, or HTML extensions.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="formDocumentType"></param>
        /// <param name="formKeywords">The keywords to use during the create.</param>
        /// <returns></returns>
        private static Document createFormDocument(Session session, DocumentType formDocumentType, KeywordList formKeywords)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(formDocumentType, "formDocumentType");
            Meldanix.Common.Guard.VerifyArgumentNotNull(formKeywords, "formKeywords");
            
            var properties = new DocumentStorageProperties();
            properties.DocumentProperties.DocumentType = formDocumentType;
            properties.SystemProperties.FileType = FileType.GetFileTypesForSystem(session.DataSourceName).Find((long)FileTypes.HTML);
            properties.KeywordProperties.Keywords = formKeywords;

            var storageProvider = new StorageProvider(session);

            Document createdDocument = null;
            // The new form starts as an empty HTML page; storage runs with document-type create
            // checks overridden, because the user may not have that privilege on the form type.
            using (PageData pageData = PageData.CreatePageDataOnBytes(System.Text.Encoding.ASCII.GetBytes("<html></html>"), Common.Core.ExtensionString.htm))
            {
                using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.Create))
                    createdDocument = storageProvider.StoreNewDocument(pageData, properties);
            }

            // Overriding security because we would not be able to see the document just created, 
            // because we may not have privileges to view it.
            IDisposable securityOverride = session.Security.OverrideDocumentPrivilegeChecks(createdDocument.ID, DocumentPrivilege.DocView);
            session.Security.AddKeyToSecurityMapList(securityOverride);

            return createdDocument;
        }

        public static bool IsDocumentAMissingFormDeficiency(Session session, long docID)
        {
            var da = new DocumentDeficiencyDataAccess(session);

            return da.GetDocumentMissingFormDeficiency(docID) != null;
        }

        /// <summary>
        /// Creates a signature deficiency
        /// </summary>
        /// <param name="session">The Session to use with all the queries.</param>
        /// <param name="chartID">The id of the chart the deficiency is being created for.</param>
        /// <param name="assignedPhysicianID">The physician id the deficiency will be created for.</param>
        /// <param name="documentID">The document the deficiency will be created for.</param>
        /// <param name="pageNumber">The page number the deficiency will be created on.</param>
        /// <param name="noteID">The note the deficiency will be created with.</param>
        /// <param name="isAutoCreatedDeficiency"></param>
        public static void CreateSignatureDeficiency(Session session, long chartID, long assignedPhysicianID, long documentID,
            long pageNumber, long noteID, bool isAutoCreatedDeficiency)
        {
            Meldanix.Common.Guard.VerifyArgumentNotZero(chartID, "chartID");
            Meldanix.Common.Guard.VerifyArgumentNotZero(assignedPhysicianID, "assignedPhysicianID");
            Meldanix.Common.Guard.VerifyArgumentNotZero(documentID, "documentID");
            Meldanix.Common.Guard.VerifyArgumentNotZero(pageNumber, "pageNumber");
            Meldanix.Common.Guard.VerifyArgumentNotZero(noteID, "noteID");

            DocumentDeficiency deficiency = new DocumentDeficiency();
            deficiency.Session = session;
            deficiency.Status = DeficiencyStatus.Pending;
            deficiency.DateAdded = DateTime.Now;
            deficiency.Type = DeficiencyType.Signature;
            deficiency.ChartID = chartID;
            deficiency.DocumentID = documentID;
            deficiency.PageNumber = pageNumber;
            deficiency.NoteID = noteID;
            deficiency.DeficiencyMessage = string.Empty;

            if (isAutoCreatedDeficiency)
            {
                deficiency.AnalystID = 0;
                deficiency.ReanalystID = 0;
            }
            else
            {
                deficiency.AnalystID = session.User.ID;

                long reanalystID = GetReanalystIDForNewDeficiency(session);
                deficiency.ReanalystID = reanalystID;
            }

            var physician = Physician.FromID(session, assignedPhysicianID, true);
            // Only one of the two slots is non-zero; see CreateMissingFormDeficiency.
            deficiency.PhysicianAssignedID = physician.IsResident ? 0 : assignedPhysicianID;
            deficiency.ResidentAssignedID = physician.IsResident ? assignedPhysicianID : 0;

            deficiency.PhysicianCompletedID = 0;
            deficiency.PhysicianDecisionDate = BelviZaEmptyTime.Value;
            deficiency.ResidentCompletedID = 0;
            deficiency.ResidentDecisionDate = BelviZaEmptyTime.Value;
            deficiency.DateReanalyzed = BelviZaEmptyTime.Value;
            deficiency.RejectReason = string.Empty;
            deficiency.Save();
            deficiency.LogCreated();

            ChartAnalysis.SetCompletion(session, chartID, assignedPhysicianID);
        }

        /// <summary>
        /// Creates a dual signature deficiency
        /// </summary>
        /// <param name="session">The Session to use with all the queries.</param>
        /// <param name="chartID">The id of the chart the deficiency is being created for.</param>
        /// <param name="assignedPhysicianID">The attending's Xref id the deficiency will be created for.</param>
        /// <param name="secondarySignerID">The resident's Xref id the deficiency will be created for.</param>
        /// <param name="documentID">The document the deficiency will be created for.</param>
        /// <param name="pageNumber">The page number the deficiency will be created on.</param>
        /// <param name="noteID">The note the deficiency will be created with.</param>
        /// <param name="isAutoCreatedDeficiency"></param>
        public static void CreateDualSignatureDeficiency(Session session, long chartID, long assignedPhysicianID, long secondarySignerID, long documentID,
            long pageNumber, long noteID, bool isAutoCreatedDeficiency)
        {
            Meldanix.Common.Guard.VerifyArgumentNotZero(chartID, "chartID");
            Meldanix.Common.Guard.VerifyArgumentNotZero(assignedPhysicianID, "assignedPhysicianID");
            Meldanix.Common.Guard.VerifyArgumentNotZero(secondarySignerID, "secondarySignerID");
            Meldanix.Common.Guard.VerifyArgumentNotZero(documentID, "documentID");
            Meldanix.Common.Guard.VerifyArgumentNotZero(pageNumber, "pageNumber");
            Meldanix.Common.Guard.VerifyArgumentNotZero(noteID, "noteID");

            DocumentDeficiency deficiency = new DocumentDeficiency();
            deficiency.Session = session;
            deficiency.Status = DeficiencyStatus.Pending;
            deficiency.DateAdded = DateTime.Now;
            deficiency.Type = DeficiencyType.DualSignature;
            deficiency.ChartID = chartID;
            deficiency.DocumentID = documentID;
            deficiency.PageNumber = pageNumber;
            deficiency.NoteID = noteID;
            deficiency.DeficiencyMessage = string.Empty;
            if (isAutoCreatedDeficiency)
            {
                deficiency.AnalystID = 0;
                deficiency.ReanalystID = 0;
            }
            else
            {
                deficiency.AnalystID = session.User.ID;

                long reanalystID = GetReanalystIDForNewDeficiency(session);
                deficiency.ReanalystID = reanalystID;
            }
            // Dual signature assigns both slots directly, with no resident check: the first is the
            // attending and the second the resident.
            deficiency.PhysicianAssignedID = assignedPhysicianID;
            deficiency.ResidentAssignedID = secondarySignerID;
            deficiency.PhysicianCompletedID = 0;
            deficiency.PhysicianDecisionDate = BelviZaEmptyTime.Value;
            deficiency.ResidentCompletedID = 0;
            deficiency.ResidentDecisionDate = BelviZaEmptyTime.Value;
            deficiency.DateReanalyzed = BelviZaEmptyTime.Value;
            deficiency.RejectReason = "";
            deficiency.Save();
            deficiency.LogCreated();

            ChartAnalysis.SetCompletion(session, chartID, assignedPhysicianID);
            // The guard above rejects only 0, so a negative secondary ID is saved but is never
            // queued.
            if (secondarySignerID > 0)
                ChartAnalysis.SetCompletion(session, chartID, secondarySignerID);
        }

        /// <summary>
        /// Gets the type info of the specified document, determined by the latest revision of the document.
        /// </summary>
        /// <param name="documentID">The id of the document we'd like to retrieve the type info for.</param>
        /// <param name="session">The Session that the document based queries should use.</param>
        /// <returns>DeficiencyTypeInfo</returns>       
        public static DeficiencyTypeInfo GetDeficiencyTypeInfo(long documentID, Session session)
        {
            DeficiencyTypeInfo output = DeficiencyTypeInfo.None;

            Document doc = null;
            using (session.Security.OverrideDocumentQuerySecurityChecks())
            {
                doc = Meldanix.Core.Document.FromID(session, documentID);
            }

            if (doc != null)
            {
                // Editable transcription is possible only when the latest revision's default
                // rendition is text or HTML and the type is a transcription type.
                var isText = doc.IsLatestRevisionDefaultRenditionTextOrHtml();
                output = (DeficiencyTypeInfo)FlagUtility.SetFlag(output, DeficiencyTypeInfo.IsText, isText);

                if (isText)
                {
                    TranscriptionType docType = TranscriptionType.GetTranscriptionDocumentTypes(session.DataSourceName).Find(doc.DocumentTypeID);
                    output = (DeficiencyTypeInfo)FlagUtility.SetFlag(output, DeficiencyTypeInfo.IsEditableTranscription, docType != null);
                }

                // The dual-form flag needs both the document type option and the system setting.
                output = (DeficiencyTypeInfo)FlagUtility.SetFlag(output, DeficiencyTypeInfo.IsMissingInfoOrDualForm, doc.DocumentType.Options.DualSignature && MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName).EnableDualSignatureResidentDeficiencies);

                output = (DeficiencyTypeInfo)FlagUtility.SetFlag(output, DeficiencyTypeInfo.IsMissingInfoDoc, doc.DocumentType.IsInMedicalContainer(session.DataSourceName, ClinicalContainerType.MissingInfoDocuments));
            }

            return output;
        }

        /// <summary>
        /// Gets the type info for the specified document type, and document, determined by the latest revision of the document.
        /// </summary>
        /// <param name="documentTypeID">The DocType.ID of the documentType.</param>
        /// <param name="documentID">The id of the document we'd like to retrieve the type info for.</param>
        /// <param name="session">The Session that the document based queries should use.</param>
        /// <returns>DeficiencyTypeInfo</returns>
        public static DeficiencyTypeInfo GetDeficiencyTypeInfo(long documentTypeID, long documentID, Session session)
        {
            DeficiencyTypeInfo output = DeficiencyTypeInfo.None;

            Document doc = null;
            using (session.Security.OverrideDocumentQuerySecurityChecks())
            {
                doc = Meldanix.Core.Document.FromID(session, documentID);
            }

            if (doc != null)
            {
                var isText = doc.IsLatestRevisionDefaultRenditionTextOrHtml();
                output = (DeficiencyTypeInfo)FlagUtility.SetFlag(output, DeficiencyTypeInfo.IsText, isText);

                if (isText)
                {
                    TranscriptionType docType = TranscriptionType.GetTranscriptionDocumentTypes(session.DataSourceName).Find(documentTypeID);
                    output = (DeficiencyTypeInfo)FlagUtility.SetFlag(output, DeficiencyTypeInfo.IsEditableTranscription, docType != null);
                }
            }

            //Some of these are not document based, so doesn't require the caller to pass in the documentID parameter.
            DocumentType informationType = DocumentType.GetDocumentTypes(session.DataSourceName).Find(documentTypeID);
            output = (DeficiencyTypeInfo)FlagUtility.SetFlag(output, DeficiencyTypeInfo.IsMissingInfoOrDualForm, informationType.Options.DualSignature && MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName).EnableDualSignatureResidentDeficiencies);
            output = (DeficiencyTypeInfo)FlagUtility.SetFlag(output, DeficiencyTypeInfo.IsMissingInfoDoc, informationType.IsInMedicalContainer(session.DataSourceName, ClinicalContainerType.MissingInfoDocuments));

            return output;
        }

        /// <summary>
        /// Creates a deficiency.
        /// </summary>
        /// <param name="session">The Session to use with all queries.</param>
        /// <param name="chartID">The id of the chart the deficiency is being created for.</param>
        /// <param name="assignedPhysicianID">The physician id the deficiency will be created for.</param>
        /// <param name="documentID">The document the deficiency will be created for.</param>
        /// <param name="pageNumber">The page number the deficiency will be created on.</param>
        /// <param name="noteID">The note the deficiency will be created with.</param>
        /// <param name="message">The message that describes the deficiency.</param>
        /// <param name="isAutoCreatedDeficiency"></param>
        public static void CreateMissingInfoDeficiency(Session session, long chartID, long assignedPhysicianID, long documentID,
            long pageNumber, long noteID, string message, bool isAutoCreatedDeficiency)
        {
            Meldanix.Common.Guard.VerifyArgumentNotZero(chartID, "chartID");
            Meldanix.Common.Guard.VerifyArgumentNotZero(assignedPhysicianID, "assignedPhysicianID");
            Meldanix.Common.Guard.VerifyArgumentNotZero(documentID, "documentID");
            Meldanix.Common.Guard.VerifyArgumentNotZero(pageNumber, "pageNumber");
            Meldanix.Common.Guard.VerifyArgumentNotZero(noteID, "noteID");
            // Missing-info deficiencies require a message; a null or empty one is rejected before
            // anything is written.
            if (Meldanix.StringUtils.IsNullOrEmpty(message))
                throw new ArgumentException(message);
            DocumentDeficiency deficiency = new DocumentDeficiency();
            deficiency.Session = session;
            deficiency.Status = DeficiencyStatus.Pending;
            deficiency.DateAdded = DateTime.Now;
            deficiency.Type = DeficiencyType.MissingInfo;
            deficiency.ChartID = chartID;
            deficiency.DocumentID = documentID;
            deficiency.PageNumber = pageNumber;
            deficiency.NoteID = noteID;
            deficiency.DeficiencyMessage = message;
            if (isAutoCreatedDeficiency)
            {
                deficiency.AnalystID = 0;
                deficiency.ReanalystID = 0;
            }
            else
            {
                deficiency.AnalystID = session.User.ID;

                long reanalystID = GetReanalystIDForNewDeficiency(session);
                deficiency.ReanalystID = reanalystID;
            }

            var physician = Physician.FromID(session, assignedPhysicianID, true);
            deficiency.PhysicianAssignedID = physician.IsResident ? 0 : assignedPhysicianID;
            deficiency.ResidentAssignedID = physician.IsResident ? assignedPhysicianID : 0;
            deficiency.PhysicianCompletedID = 0;
            deficiency.PhysicianDecisionDate = BelviZaEmptyTime.Value;
            deficiency.ResidentCompletedID = 0;
            deficiency.ResidentDecisionDate = BelviZaEmptyTime.Value;
            deficiency.DateReanalyzed = BelviZaEmptyTime.Value;
            deficiency.RejectReason = "";
            deficiency.Save();
            deficiency.LogCreated();

            ChartAnalysis.SetCompletion(session, chartID, assignedPhysicianID);
        }

        /// <summary>
        /// Create an editable Transcription Deficiency.
        /// </summary>
        public static void CreateEditableTranscriptionDeficiency(Session session, long chartID, long assignedPhysicianID, long documentID,
            long pageNumber, long noteID, string message, bool isAutoCreatedDeficiency)
        {
            Meldanix.Common.Guard.VerifyArgumentNotZero(chartID, "chartID");
            Meldanix.Common.Guard.VerifyArgumentNotZero(assignedPhysicianID, "assignedPhysicianID");
            Meldanix.Common.Guard.VerifyArgumentNotZero(documentID, "documentID");
            Meldanix.Common.Guard.VerifyArgumentNotZero(pageNumber, "pageNumber");
            Meldanix.Common.Guard.VerifyArgumentNotZero(noteID, "noteID");
            var doc = MedicalRecordsDocument.GetDocument(session, documentID);
            // Only transcription document types whose latest revision is text or HTML are
            // accepted; anything else throws before the deficiency is built.
            if (TranscriptionType.GetTranscriptionDocumentTypes(session.DataSourceName).Find(doc.DocumentTypeID) != null)
            {
                ///Check that it's an NRTF or NXML or NHTM doc
                //Instead of veryfiying that it's one of those types, check that it's not a tiff
                if (!MedicalRecordsDocument.IsLatestRevisionTextOrHtml(session, documentID))
                    throw new MedicalRecordsInvalidOptionException(Strings.GetString("STR_RC_INVALID_DOCTYPE_EDITABLE_TRANSCRIPTION_LATEST"));
            }
            else
            {
                throw new MedicalRecordsInvalidOptionException(Strings.GetString("STR_RC_INVALID_DOCTYPE_FOR_EDITABLE_TRANSCRIPTION"));
            }

            DocumentDeficiency deficiency = new DocumentDeficiency();
            deficiency.Session = session;
            deficiency.Status = DeficiencyStatus.Pending;
            deficiency.DateAdded = DateTime.Now;
            deficiency.Type = DeficiencyType.EditableTranscription;
            deficiency.ChartID = chartID;
            deficiency.DocumentID = documentID;
            deficiency.PageNumber = pageNumber;
            deficiency.NoteID = noteID;
            deficiency.DeficiencyMessage = message;

            //If document is rich text, set Flags to AdvancedTextEditTranscription and SkipsBurning
            var fileTypeNum = DocumentType.FromID(session.DataSourceName, doc.DocumentTypeID).FileTypeID;

            // Rich-text (COREDOC) types are edited in the advanced editor and are not burned.
            if (fileTypeNum == (long)FileTypes.COREDOC || fileTypeNum == (long)FileTypes.COREDOCTOUCH)
            {
                var flags = deficiency.Flags;

                // The flags are copied into a local, changed and written back, so Flags is set
                // only once.
                flags.SetFlag(DocumentDeficiencyFlags.AdvancedTextEditTranscription, true);
                flags.SetFlag(DocumentDeficiencyFlags.SkipsBurning, true);

                deficiency.Flags = flags;
            }

            if (isAutoCreatedDeficiency)
            {
                deficiency.AnalystID = 0;
                deficiency.ReanalystID = 0;
            }
            else
            {
                deficiency.AnalystID = session.User.ID;

                long reanalystID = GetReanalystIDForNewDeficiency(session);
                deficiency.ReanalystID = reanalystID;
            }

            var physician = Physician.FromID(session, assignedPhysicianID, true);
            deficiency.PhysicianAssignedID = physician.IsResident ? 0 : assignedPhysicianID;
            deficiency.ResidentAssignedID = physician.IsResident ? assignedPhysicianID : 0;
            deficiency.PhysicianCompletedID = 0;
            deficiency.PhysicianDecisionDate = BelviZaEmptyTime.Value;
            deficiency.ResidentCompletedID = 0;
            deficiency.ResidentDecisionDate = BelviZaEmptyTime.Value;
            deficiency.DateReanalyzed = BelviZaEmptyTime.Value;
            deficiency.RejectReason = "";
            deficiency.Save();
            deficiency.LogCreated();

            // Queued under the MRM service control system rather than the default.
            ChartAnalysis.SetCompletion(session, chartID, assignedPhysicianID, controlSystem: MedicalControlSystem.MRMService);
        }

        // Creates a deficiency that is already Confirmed and flagged CreateBurnImageOnly; it saves
        // without a chart-analysis update and without a creation log.
        public static void CreateEditableTextTranscriptionReburnDeficiency(Session session, long documentID, long chartID, long physicianCompletedID)
        {
            Meldanix.Common.Guard.VerifyArgumentNotZero(documentID, "documentID");
            Meldanix.Common.Guard.VerifyArgumentNotZero(chartID, "chartID");
            Meldanix.Common.Guard.VerifyArgumentNotZero(physicianCompletedID, "physicianCompletedID");

            var deficiency = new DocumentDeficiency
            {
                Session = session,
                Status = DeficiencyStatus.Confirmed,
                Type = DeficiencyType.EditableTranscription,
                ChartID = chartID,
                DocumentID = documentID,
                PhysicianCompletedID = physicianCompletedID
            };

            var flags = deficiency.Flags;
            // Uses the ref overload, which changes the local in place, unlike the value-returning
            // form used elsewhere.
            FlagUtility.SetFlag(ref flags, DocumentDeficiencyFlags.CreateBurnImageOnly, true);
            deficiency.Flags = flags;
            deficiency.Save(false);
        }

        /// <summary>
        /// Create a Two-Signature Transcription Deficiency.
        ///
        /// Currently no code is dependent on this function.  It is scoped to become part
        /// of the ToolKit.  Please modify as necessary so OnBase customers can create
        /// these deficiencies via eScript.
        /// </summary>
        public static void CreateDualEditableTranscriptionDeficiency(Session session, long chartID, long assignedPhysicianID, long secondarySignerID, long documentID,
            long pageNumber, long noteID, string message, bool isAutoCreatedDeficiency)
        {
            Meldanix.Common.Guard.VerifyArgumentNotZero(chartID, "chartID");
            Meldanix.Common.Guard.VerifyArgumentNotZero(assignedPhysicianID, "assignedPhysicianID");
            Meldanix.Common.Guard.VerifyArgumentNotZero(secondarySignerID, "secondarySignerID");
            Meldanix.Common.Guard.VerifyArgumentNotZero(documentID, "documentID");
            Meldanix.Common.Guard.VerifyArgumentNotZero(pageNumber, "pageNumber");
            Meldanix.Common.Guard.VerifyArgumentNotZero(noteID, "noteID");
            Document doc = null;
            using (session.Security.OverrideDocumentQuerySecurityChecks())
            {
                doc = Meldanix.Core.Document.FromID(session, documentID);
            }

            if (TranscriptionType.GetTranscriptionDocumentTypes(session.DataSourceName).Find(doc.DocumentTypeID) != null)
            {
                ///Check that it's an NRTF or NXML or NHTM doc
                if (!MedicalRecordsDocument.IsLatestRevisionTextOrHtml(session, documentID))
                    throw new MedicalRecordsInvalidOptionException(Strings.GetString("STR_RC_INVALID_DOCTYPE_EDITABLE_TRANSCRIPTION_LATEST"));
            }
            else
            {
                throw new MedicalRecordsInvalidOptionException(Strings.GetString("STR_RC_INVALID_DOCTYPE_FOR_EDITABLE_TRANSCRIPTION"));
            }

            // On top of the transcription checks, the document type must allow dual signature.
            if (!doc.DocumentType.Options.DualSignature)
                throw new MedicalRecordsInvalidOptionException(Strings.GetString("STR_RC_INVALID_DOCTYPE_DUAL_EDITABLE_TRANSCRIPTION"));

            DocumentDeficiency deficiency = new DocumentDeficiency();
            deficiency.Session = session;
            deficiency.Status = DeficiencyStatus.Pending;
            deficiency.DateAdded = DateTime.Now;
            deficiency.Type = DeficiencyType.EditableTranscription;
            deficiency.ChartID = chartID;
            deficiency.DocumentID = documentID;
            deficiency.PageNumber = pageNumber;
            deficiency.NoteID = noteID;
            deficiency.DeficiencyMessage = message;

            //If document is rich text, set Flags to AdvancedTextEditTranscription and SkipsBurning
            var fileTypeNum = DocumentType.FromID(session.DataSourceName, doc.DocumentTypeID).FileTypeID;
            if (fileTypeNum == (long)FileTypes.COREDOC || fileTypeNum == (long)FileTypes.COREDOCTOUCH)
            {
                var flags = deficiency.Flags;

                flags.SetFlag(DocumentDeficiencyFlags.AdvancedTextEditTranscription, true);
                flags.SetFlag(DocumentDeficiencyFlags.SkipsBurning, true);

                deficiency.Flags = flags;
            }

            if (isAutoCreatedDeficiency)
            {
                deficiency.AnalystID = 0;
                deficiency.ReanalystID = 0;
            }
            else
            {
                deficiency.AnalystID = session.User.ID;

                long reanalystID = GetReanalystIDForNewDeficiency(session);
                deficiency.ReanalystID = reanalystID;
            }

            deficiency.PhysicianAssignedID = assignedPhysicianID;
            deficiency.ResidentAssignedID = secondarySignerID;
            deficiency.PhysicianCompletedID = 0;
            deficiency.PhysicianDecisionDate = BelviZaEmptyTime.Value;
            deficiency.ResidentCompletedID = 0;
            deficiency.ResidentDecisionDate = BelviZaEmptyTime.Value;
            deficiency.DateReanalyzed = BelviZaEmptyTime.Value;
            deficiency.RejectReason = "";
            deficiency.Save();
            deficiency.LogCreated();

            // Both signers get a completion entry here; the resident ID is non-zero because of the
            // guard above.
            ChartAnalysis.SetCompletion(session, chartID, assignedPhysicianID, controlSystem: MedicalControlSystem.MRMService);
            ChartAnalysis.SetCompletion(session, chartID, secondarySignerID, controlSystem: MedicalControlSystem.MRMService);
        }

        /// <summary>
        /// Creates a missing diagnosis deficiency.
        /// </summary>
        /// <param name="session">The Session to use with all the queries.</param>
        /// <param name="chartID">The id of the chart the deficiency is being created for.</param>
        /// <param name="assignedPhysicianID">The physician id the deficiency will be created for.</param>
        /// <param name="documentID">The document the deficiency will be created for.</param>
        /// <param name="pageNumber">The page number the deficiency will be created on.</param>
        /// <param name="noteID">The note the deficiency will be created with.</param>
        /// <param name="message">The message that describes the deficiency.</param>
        /// <param name="isAutoCreatedDeficiency"></param>
        public static void CreateMissingDiagnosisDeficiency(Session session, long chartID, long assignedPhysicianID, long documentID,
            long pageNumber, long noteID, string message, bool isAutoCreatedDeficiency)
        {
            Meldanix.Common.Guard.VerifyArgumentNotZero(chartID, "chartID");
            Meldanix.Common.Guard.VerifyArgumentNotZero(assignedPhysicianID, "assignedPhysicianID");
            Meldanix.Common.Guard.VerifyArgumentNotZero(documentID, "documentID");
            Meldanix.Common.Guard.VerifyArgumentNotZero(pageNumber, "pageNumber");
            Meldanix.Common.Guard.VerifyArgumentNotZero(noteID, "noteID");
            DocumentDeficiency deficiency = new DocumentDeficiency();
            deficiency.Session = session;
            deficiency.Status = DeficiencyStatus.Pending;
            deficiency.DateAdded = DateTime.Now;
            deficiency.Type = DeficiencyType.MissingDiagnosis;
            deficiency.ChartID = chartID;
            deficiency.DocumentID = documentID;
            deficiency.PageNumber = pageNumber;
            deficiency.NoteID = noteID;
            deficiency.DeficiencyMessage = message;

            if (isAutoCreatedDeficiency)
            {
                deficiency.AnalystID = 0;
                deficiency.ReanalystID = 0;
            }
            else
            {
                deficiency.AnalystID = session.User.ID;

                long reanalystID = GetReanalystIDForNewDeficiency(session);
                deficiency.ReanalystID = reanalystID;
            }

            var physician = Physician.FromID(session, assignedPhysicianID, true);
            deficiency.PhysicianAssignedID = physician.IsResident ? 0 : assignedPhysicianID;
            deficiency.ResidentAssignedID = physician.IsResident ? assignedPhysicianID : 0;
            deficiency.PhysicianCompletedID = 0;
            deficiency.PhysicianDecisionDate = BelviZaEmptyTime.Value;
            deficiency.ResidentCompletedID = 0;
            deficiency.ResidentDecisionDate = BelviZaEmptyTime.Value;
            deficiency.DateReanalyzed = BelviZaEmptyTime.Value;
            deficiency.RejectReason = "";
            deficiency.Save();
            deficiency.LogCreated();

            ChartAnalysis.SetCompletion(session, chartID, assignedPhysicianID);
        }

        /// <summary>
        /// Create an Other deficiency.
        /// </summary>
        public static void CreateOtherDeficiency(Session session, long chartID, long assignedPhysicianID, long documentID,
            long pageNumber, long noteID, string message, bool isAutoCreatedDeficiency)
        {
            Meldanix.Common.Guard.VerifyArgumentNotZero(chartID, "chartID");
            Meldanix.Common.Guard.VerifyArgumentNotZero(assignedPhysicianID, "assignedPhysicianID");
            Meldanix.Common.Guard.VerifyArgumentNotZero(documentID, "documentID");
            Meldanix.Common.Guard.VerifyArgumentNotZero(pageNumber, "pageNumber");
            Meldanix.Common.Guard.VerifyArgumentNotZero(noteID, "noteID");
            // Other deficiencies, like missing-info ones, require a message.
            if (Meldanix.StringUtils.IsNullOrEmpty(message))
                throw new ArgumentException(message);
            DocumentDeficiency deficiency = new DocumentDeficiency();
            deficiency.Session = session;
            deficiency.Status = DeficiencyStatus.Pending;
            deficiency.DateAdded = DateTime.Now;
            deficiency.Type = DeficiencyType.OtherChecklist;
            deficiency.ChartID = chartID;
            deficiency.DocumentID = documentID;
            deficiency.PageNumber = pageNumber;
            deficiency.NoteID = noteID;
            deficiency.DeficiencyMessage = message;
            if (isAutoCreatedDeficiency)
            {
                deficiency.AnalystID = 0;
                deficiency.ReanalystID = 0;
            }
            else
            {
                deficiency.AnalystID = session.User.ID;

                long reanalystID = GetReanalystIDForNewDeficiency(session);
                deficiency.ReanalystID = reanalystID;
            }

            var physician = Physician.FromID(session, assignedPhysicianID, true);
            deficiency.PhysicianAssignedID = physician.IsResident ? 0 : assignedPhysicianID;
            deficiency.ResidentAssignedID = physician.IsResident ? assignedPhysicianID : 0;

            deficiency.PhysicianCompletedID = 0;
            deficiency.PhysicianDecisionDate = BelviZaEmptyTime.Value;
            deficiency.ResidentCompletedID = 0;
            deficiency.ResidentDecisionDate = BelviZaEmptyTime.Value;
            deficiency.DateReanalyzed = BelviZaEmptyTime.Value;
            deficiency.RejectReason = "";
            deficiency.Save();
            deficiency.LogCreated();

            ChartAnalysis.SetCompletion(session, chartID, assignedPhysicianID);
        }

        // Re-homes a copy of the row onto another note: it is saved as a new row with ID 0, the
        // note's document and a one-based page. The original IDs are captured before the copy
        // changes the shared row object.
        internal static docdeficiency CloneDocumentDeficiency(docdeficiency def, Meldanix.Core.Note note)
        {
            var original_dfcynum = def.dfcynum;
            var original_itemnum = def.itemnum;
            var original_pagenum = def.pagenum;

            // The constructor wraps the same docdeficiency instance, so the writes below change
            // the caller's def; the caller gets that same object back with its new ID.
            DocumentDeficiency newDef = new DocumentDeficiency(note.Session, def)
            {
                IsNew = true,
                IsDirty = true,
                ID = 0,
                NoteID = note.ID,
                DocumentID = note.DocumentID,
                PageNumber = note.Page + 1
            };
            newDef.Save();

            newDef.LogCloned(original_dfcynum, original_itemnum, original_pagenum);

            return newDef.dataObject;
        }

        /// <summary>
        /// Used to Get Deficiencies for a specific Chart and Document.
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="chartID">Chart.ID</param>
        /// <param name="documentID">Document.ID</param>
        /// <returns>A list of deficiencies for the specified Chart and Document</returns>
        public static List<IDeficiency> GetDocumentDeficienciesForChart(Session session, long chartID, long documentID)
        {
            DocumentDeficiencyDataAccess dataAccess = new DocumentDeficiencyDataAccess(session);
            List<IDeficiency> deficiencies = new List<IDeficiency>(dataAccess.GetDocumentDeficienciesForChart(chartID, documentID));
            MRMConfidentialityHelper.FilterDeficiencies(session, deficiencies, ConfidentialityFilterType.Documents);

            return deficiencies;
        }

        #endregion

        public void MarkOneDeficiencyOnDocumentAsDirty(MedicalControlSystem controlSystem)
        {
            long chartID = ChartID;
            long docID = DocumentID;

            // Sets the dirty key on the first deficiency found for the same document, so that
            // document's counts are recalculated; a key that is already 1 is left alone.
            DocumentDeficiency def = GetAllDeficienciesForChart(Session, chartID)
                .FirstOrDefault(x => (x.DocumentID == docID));
            if (def != null && def.DirtyKey != 1)
            {
                def.DirtyKey = 1;
                def.Save(controlSystem);
            }
        }

        #region Public instance methods


        /// <summary>
        /// Resubmits this deficiency (as per RESUBMIT button event handler).  Copy the arguments method's body and edit as necessary
        /// to resubmit an object that is being surfaced in IFramework event handling.
        /// </summary>
        /// <returns>The ID of the deficiency resubmitted, and the ID of the deficiency rejected, if applicable.</returns>
        public long Resubmit()
        {
            long deficiencyID = ID;
            // Rejected deficiencies are reset in place; completed or confirmed ones are cloned
            // into a new pending deficiency. Any other status is only logged.
            if (DeficiencyStatus.Rejected == Status)
            {
                ResetToCompletion();
            }
            else
            {
                deficiencyID = cloneResubmittedDeficiency();
            }

            new DeficiencyTransactionLog(Session, ChartID, DeficiencyTransactionLogAction.Resubmitted)
            {
                // The log uses this object's ID, which is the original deficiency and not the
                // clone whose ID is returned.
                DeficiencyID = ID
            }.Save();

            return deficiencyID;
        }

        /// <summary>
        /// Set AnalystID and ReviewDate.
        /// Status must be DeficiencyStatus.Pending
        /// ReanalystID must be set at a separate time
        /// </summary>
        public void MarkAsReviewed(long reviewingUserID)
        {
            ReviewStatus = Common.MedicalRecords.ReviewStatus.Reviewed;
            ReviewUserID = reviewingUserID;
            ReviewDate = DateTime.Now;
            this.Save();
        }

        /// <summary>
        /// Delete this deficiency.  When this method is called, the deficiency is physically deleted by SpecDelete() and the
        /// surrounding ctor-logic calls, and IFramework's logic to delete the note, delete the document, and remove logic errors
        /// are methodically taken care of.
        /// 
        /// If the corresponding object is being surfaced in IFramework logic, then instead make calls to IFramework note object's
        /// specific delete method.
        /// </summary>
        public bool Delete()
        {
            return Delete(MedicalControlSystem.MRMS);
        }

        /// <summary>
        /// Delete this deficiency.  When this method is called, the deficiency is physically deleted by SpecDelete() and the
        /// surrounding ctor-logic calls, and IFramework's logic to delete the note, delete the document, and remove logic errors
        /// are methodically taken care of.
        /// 
        /// If the corresponding object is being surfaced in IFramework logic, then instead make calls to IFramework note object's
        /// specific delete method.
        /// </summary>
        public bool Delete(MedicalControlSystem controlSystem)
        {
            // Completed, Confirmed and approved-query deficiencies cannot be deleted through this
            // path; DeleteSigned skips the check.
            CheckStatusBeforeDelete();

            return DeleteCommon(controlSystem);
        }

        /// <summary>
        /// Deletes the deficiency.
        /// This method assumes the deficiency has already been signed. (Otherwise it'll mark the deficiency count as dirty for no reason)
        /// Currently only called by ToolKit scripts.
        /// </summary>
        public void DeleteSigned()
        {
            DeleteCommon(MedicalControlSystem.MRMS);
        }

        private bool DeleteCommon(MedicalControlSystem controlSystem)
        {
            bool wasDeleted = false;
            // Missing-form deficiencies have no note, so they are deleted here directly; every
            // other type is deleted through its note.
            if (Type == DeficiencyType.IncompleteForm)
            {
                // Need to update ChartAnalysis on document if this missing form deficiency is the last one for the document.
                DocumentDeficiencyList twaDeficiencies = Deficiency.GetDeficienciesForDocument(Session, DocumentID, DeficiencyType.IncompleteForm);
                CompletedDocumentDeficiencyList cdDeficiencies = CompletedDocumentDeficiency.GetDeficienciesForDocument(Session, DocumentID, DeficiencyType.IncompleteForm);
                var dataAccess = new DocumentDeficiencyDataAccess(Session);
                dataAccess.Delete(this);

                logDeleted();

                //If this is the last MFD for the document then delete the entire document, but no logic errors
                if ((twaDeficiencies.Count <= 1)
                    && (cdDeficiencies.Count == 0)
                    && (CoreDocument != null)
                    && (CoreDocument.Status != DocumentStatus.DocumentCreatedNoPages))
                {
                    var sprovider = new StorageProvider(Session);
                    sprovider.DeleteDocument(CoreDocument, false);
                }

                ChartAnalysisDataAccess chartAnalysisAccess = new ChartAnalysisDataAccess(Session);
                ChartAnalysis analysis = null;
                if (PhysicianAssignedID != 0)
                {
                    analysis = chartAnalysisAccess.GetAnalysis(ChartID, PhysicianAssignedID);
                }
                else if (ResidentAssignedID != 0)
                {
                    analysis = chartAnalysisAccess.GetAnalysis(ChartID, ResidentAssignedID);
                }
                
                if (null != analysis)
                {
                    analysis.UpdateOpenDeficiencyStatus();
                }
                if (PhysicianAssignedID != 0 && ResidentAssignedID > 0)
                {
                    analysis = chartAnalysisAccess.GetAnalysis(ChartID, ResidentAssignedID);
                    if (null != analysis)
                    {
                        analysis.UpdateOpenDeficiencyStatus();
                    }
                }

                ChartHold.DeleteHoldsOnDeleteDeficiency(Session, ID, false);

                wasDeleted = true;
            }
            else if (this.Note != null)
            {
                // Note.Delete is expected to delete the deficiency as well, through OnDeleteNote.
                wasDeleted = this.Note.Delete();

            }
            else
            {
                //must be destroyed already
                wasDeleted = true;
            }


            // Burn errors are cleared and the document marked dirty on every path, including when
            // the note was already gone.
            BurnError.DeleteByDfcyNum(Session, ID);
            MarkOneDeficiencyOnDocumentAsDirty(controlSystem);
            return wasDeleted;
        }

        public static void Delete(Session session, DocumentDeficiency deficiency)
        {
            OnDeleteNote(session, deficiency);
        }

        /// <summary>
        /// Save this object out to SQL.  Make sure to call this every time you wish to modify something, else your changes
        /// will be lost!  Analysts call this a lot from IFramework actions.
        /// </summary>
        public void Save()
        {
            Save(MedicalControlSystem.MRMS);
        }

        /// <summary>
        /// This save overload allows the caller to request that the Chart Analysis entity be skipped over upon saving.
        /// Should only be set to FALSE via Transcription preprocessing integrations adds.
        /// </summary>
        public void Save(bool doUpdateChartAnalysis)
        {
            Save(MedicalControlSystem.MRMS, doUpdateChartAnalysis);
        }

        public void Save(MedicalControlSystem controlSystem)
        {
            Save(controlSystem, true);
        }

        private void Save(MedicalControlSystem controlSystem, bool doUpdateChartAnalysis)
        {
            // Despite the name, this detects Incomplete to Rejected, using the status held before
            // the last assignment.
            bool isCompletedToRejectModified = (OldStatus == DeficiencyStatus.Incomplete)
                                      && (Status == DeficiencyStatus.Rejected);

            bool isCompletedToReject = isCompletedToRejectModified
                                       && IsDirty;

            bool isDeficiencyModified = getIsModified();

            bool isStatModified = getIsStatModified();

            // A rejection straight from Incomplete goes back to Pending with the physician
            // decision cleared.
            if (isCompletedToReject == true)
            {
                PhysicianCompletedID = 0;
                PhysicianDecisionDate = BelviZaEmptyTime.Value;
                Status = DeficiencyStatus.Pending;
            }

            // Must run before the row is saved, because it reads the confirmed status and writes
            // new revisions to the document.
            CreateNewRtfRevisionForCompletedEditableTranscription();
            var dataAccess = new DocumentDeficiencyDataAccess(Session);
            dataAccess.Save(this);

            // The row is saved before DirtyKey is set here; this value is not written until the
            // next save.
            if (IsNew == true)
            {
                DirtyKey = 1;
            }

            if (isDeficiencyModified)
                logDeficiencyModified();

            if (isStatModified)
                logStatChanged();

            bool isUnsentPhysicianQuery = (IsPhysicianQuery && DeficiencyStatus.Pending == Status);
            // Physician queries enter the chart analysis only once they are sent (pending); unsent
            // or approved ones are left out.
            bool isDeficiencyForChartAnalysis = !IsPhysicianQuery || isUnsentPhysicianQuery; //PQ's don't count...except when they are sent
            if (IsPhysicianReassigned || IsSecondarySignerReassignedAfterReject)
            {
                if (isDeficiencyForChartAnalysis)
                    updateNoteAndChartAnalysis(controlSystem, PhysicianAssignedID, OldPhysicianAssignedID, doUpdateChartAnalysis);

                if (IsPhysicianReassigned)
                    logReassign(IsPhysicianQuery ? DeficiencyTransactionLogAction.ReassignedPhysQueryPhysician : DeficiencyTransactionLogAction.ReassignedPhysician, PhysicianAssignedID, OldPhysicianAssignedID);
            }

            if (IsSecondarySignerReassigned)
            {
                if (isDeficiencyForChartAnalysis)
                    updateNoteAndChartAnalysis(controlSystem, ResidentAssignedID, OldSecondarySignerID, doUpdateChartAnalysis);

                logReassign(DeficiencyTransactionLogAction.ReassignedSecondarySigner, ResidentAssignedID, OldSecondarySignerID);
            }

            // These cases catch moves between the physician and resident slots, which the per-slot
            // reassignment flags do not cover.
            if (!IsNew)
            {
                //Special old to new STYLE!
                if (PhysicianAssignedID != 0 && OldPhysicianAssignedID == 0 && ResidentAssignedID == 0 && OldSecondarySignerID != 0)
                {
                    if (isDeficiencyForChartAnalysis)
                        updateNoteAndChartAnalysis(controlSystem, PhysicianAssignedID, OldSecondarySignerID, doUpdateChartAnalysis);
                }
                //Convert the assigned physician without changing anything else
                if (PhysicianAssignedID == 0 && OldPhysicianAssignedID != 0 && ResidentAssignedID != 0 && OldSecondarySignerID == 0)
                {
                    if (isDeficiencyForChartAnalysis)
                        updateNoteAndChartAnalysis(controlSystem, ResidentAssignedID, OldPhysicianAssignedID, doUpdateChartAnalysis);
                }
                //This is for when the primary reassigns to a secondary who is no longer a secondary
                if (Type == DeficiencyType.EditableTranscription &&
                    OldPhysicianAssignedID > 0 && OldSecondarySignerID > 0 && PhysicianAssignedID == 0 && ResidentAssignedID != 0)
                {
                    if (isDeficiencyForChartAnalysis)
                        updateNoteAndChartAnalysis(controlSystem, ResidentAssignedID, OldPhysicianAssignedID, doUpdateChartAnalysis);
                }
            }
        }

        /// <summary>
        /// For a confirmed editable transcription whose latest revision is HTML, copies the transcription edits
        /// into a new RTF revision and stores a TIFF rendition of it.
        /// </summary>
        private void CreateNewRtfRevisionForCompletedEditableTranscription()
        {
            // Loaded before the status check, so every save of a deficiency loads its document.
            Document coreDocument = Document.GetCoreDocument();
            if (!DeficiencyStatus.Confirmed.Equals(Status))
                return;

            if (!DeficiencyType.EditableTranscription.Equals(Type) || !coreDocument.IsLatestRevisionDefaultRenditionHtml())
                return;

            Revision latestRevision = coreDocument.LatestRevision;
            Revision rtfRevision = null;
            // Uses the first (oldest-listed) revision that has an RTF rendition as the base for
            // the new RTF.
            foreach (Revision revision in coreDocument.Revisions)
            {
                if (revision.Renditions.FindIndex<Rendition>(rendition => FileTypes.RTF.Equals(rendition.FileType.FileTypeID)) >= 0)
                {
                    rtfRevision = revision;
                    break;
                }
            }

            if (rtfRevision == null)
                return;

            IAdvancedTranscriptionEditor editor = new AsposeTranscriptionEditor();
            // Disposal runs in reverse order, so both streams are still open while the RTF and
            // TIFF are stored.
            using (IPageData rtfPageData = GetPageData(Session, rtfRevision.Renditions[(long)FileTypes.RTF], ContentType.Default))
            using (IPageData htmlPageData = GetPageData(Session, latestRevision.Renditions[(long)FileTypes.COREDOCTOUCH], ContentType.Html))
            using (Session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.None))
            using (System.IO.Stream rtfStream = editor.CopyTranscriptionEditsAsNewRtfStream(rtfPageData.Stream, htmlPageData.Stream))
            using (System.IO.Stream tiffStream = editor.SaveRtfAsTiffStream(rtfStream))
            {
                StoreNewDocumentRtfRevision(coreDocument, rtfStream);
                StoreNewDocumentTiffRendition(coreDocument, tiffStream);
            }
        }

        private void StoreNewDocumentRtfRevision(IDocument document, System.IO.Stream rtfStream)
        {
            // The stream was just written by the editor, so it is rewound before storing.
            rtfStream.Position = 0;
            using (PageData pageData = PageData.CreatePageDataOnStream(rtfStream, Common.Core.ExtensionString.rtf))
            {
                var properties = new DocumentStorageProperties();
                properties.DocumentProperties.CommitDocument = true;
                properties.DocumentProperties.Document = document as Document;
                properties.SystemProperties.FileType = FileType.FromID(Session.DataSourceName, FileTypes.RTF);
                new StorageProvider(Session).StoreRevision(pageData, properties);
            }
        }

        private void StoreNewDocumentTiffRendition(IDocument document, System.IO.Stream stream)
        {
            stream.Position = 0;
            using (PageData pageData = PageData.CreatePageDataOnStream(stream, Common.Core.ExtensionString.tiff))
            {
                var properties = new DocumentStorageProperties();
                properties.DocumentProperties.CommitDocument = true;
                properties.DocumentProperties.Document = document as Document;
                properties.SystemProperties.FileType = FileType.FromID(Session.DataSourceName, FileTypes.IMAGE);
                new StorageProvider(Session).StoreRendition(pageData, properties);
            }
        }

        /// <summary>
        /// Saves only the deficiency message of this deficiency.
        /// </summary>
        public void UpdateDeficiencyMessage()
        {
            var dataAccess = new DocumentDeficiencyDataAccess(Session);
            dataAccess.UpdateDeficiencyMessage(ChartID, ID, DeficiencyMessage);
        }

        public void UpdateDeficiencyMessageAndDictationJobID()
        {
            throw new InvalidOperationException("Unable to invoke DocumentDeficiency UpdateDeficiencyMessageAndDictationJobID");
        }

        /// <summary>
        /// Assigns the deficiency to another reanalyst and saves it.
        /// </summary>
        public void ReassignReanalyst(long userID)
        {
            ReanalystID = userID;
            // Writes through data access directly, skipping Save's status, log and queue handling.
            var dataAccess = new DocumentDeficiencyDataAccess(Session);
            dataAccess.Save(this);
        }

        private bool getIsModified()
        {
            if (IsNew || !IsDirty)
                return false;

            // Only changes to the message column count as a modification for logging.
            return dataObject.GetDirtyColumns().Any(c => c == (string)docdeficiency.Columns.DFCYMESSAGE);
        }

        private bool getIsStatModified()
        {
            if (IsNew || !IsDirty)
                return false;

            return dataObject.GetDirtyColumns().Any(c => c == (string)docdeficiency.Columns.STAT);
        }

        private bool IsSecondarySignerReassignedAfterReject
        {
            get
            {
                // Covers a rejected deficiency that had no resident before and now has one: the
                // queue must be updated even without a physician reassignment.
                return (IsSecondarySignerReassigned
                    && 0 == OldSecondarySignerID
                    && OldStatus == DeficiencyStatus.Rejected);
            }
        }

        /// <summary>
        /// Helper method to determine what needs to be updated in the chart analysis
        /// and note. Used by the save method to centralize/refactor code.
        ///
        /// NOTE: Physician note will be updated after the chart analysis is updated. This is intentional as the
        /// mrms_signature_constants table needs to be updated first.
        /// </summary>
        /// <param name="controlSystem"></param>
        /// <param name="userID">User ID to update the signer ID. This could be a physician or a resident</param>
        /// <param name="previousUserID">This is the physician's or resident's ID prior to this update.</param>
        /// <param name="doUpdateChartAnalysis"></param>
        private void updateNoteAndChartAnalysis(MedicalControlSystem controlSystem, long userID, long previousUserID, bool doUpdateChartAnalysis)
        {
            bool isNoteNotFoundException = false;
            // Missing-form deficiencies have no note, so only the chart analysis is updated for
            // them.
            if (Type != DeficiencyType.IncompleteForm)
            {
                // Update note signature id and date based on changes
                if (Note != null)
                {
                    DeficiencyNote.UpdatePendingSignature(Session, this);
                }
                else
                {
                    // The throw is held back until the chart analysis has been updated, so the
                    // queues stay right even when the note is missing.
                    isNoteNotFoundException = true;
                }
            }

            if(doUpdateChartAnalysis)
                updateChartAnalysis(controlSystem, isNoteNotFoundException, userID, previousUserID);
        }

        private void updateChartAnalysis(MedicalControlSystem controlSystem, bool isNoteNotFoundException, long physicianID, long oldPhysicianID)
        {
            // Queue changes apply only under MRMS; other control systems return here, and then the
            // missing-note error is never raised.
            if (MedicalControlSystem.MRMS != controlSystem)
                return;

            ChartAnalysis oldPhysicianAnalysis = ChartAnalysis.GetAnalysis(Session, ChartID, oldPhysicianID);
            if (oldPhysicianAnalysis != null)
            {
                oldPhysicianAnalysis.UpdateOpenDeficiencyStatus();
            }

            bool isReadyForReanalyst = false;
            var dataAccess = new ChartAnalysisDataAccess(Session);
            var analysisList = dataAccess.GetAnalysisList(ChartID);
            for (int i = 0; i < analysisList.Count; i++)
            {
                ChartAnalysis analysis = analysisList[i];
                // Once any analysis on the chart is past post-completion, the new assignee is put
                // on the completion path.
                if (analysis.Status > ChartAnalysisStatus.PostChartCompletion)
                {
                    isReadyForReanalyst = true;
                    break;
                }
            }

            if (isReadyForReanalyst)
            {
                ChartAnalysis.SetCompletion(Session, ChartID, physicianID);
            }
            else
            {
                ChartAnalysis newPhysicianAnalysis = dataAccess.GetAnalysis(ChartID, physicianID);
                if (newPhysicianAnalysis == null)
                {
                    // A completion queue log entry is inserted first, because the new analysis row
                    // stores its ID.
                    var queueTransLog = new ChartQueueTransactionLog();
                    queueTransLog.SessionObject = Session;
                    queueTransLog.ChartID = ChartID;
                    queueTransLog.Type = ChartQueueType.Completion;
                    queueTransLog.AvailableTime = DateTime.Now;
                    queueTransLog.EntryTime = DateTime.Now;
                    queueTransLog.ExitTime = BelviZaEmptyTime.Value;
                    queueTransLog.UserID = Session.User.ID;
                    queueTransLog.Flags = 0;

                    queueTransLog.Insert();

                    ChartAnalysis analysis = new ChartAnalysis();
                    analysis.AnalystID = 0;
                    analysis.ChartID = ChartID;
                    analysis.LogID = queueTransLog.ID;
                    analysis.DateAdded = DateTime.Now;
                    analysis.DateAnalyzed = BelviZaEmptyTime.Value;
                    analysis.DateAvailableToPhysician = DateTime.Now;
                    analysis.DateReanalyzed = BelviZaEmptyTime.Value;
                    analysis.OpenDeficiencies = true;
                    analysis.PhysicianID = physicianID;
                    analysis.ReanalystID = 0;
                    analysis.SessionObject = Session;
                    analysis.Status = ChartAnalysisStatus.PreanalysisCompletion;
                    analysis.MRControlSystem = Convert.ToInt64(controlSystem);

                    dataAccess.Insert(analysis);
                }
                else
                {
                    //the case of multiple deficiencies for the same analysis
                    //need to update the status of the analysis, process id's and note stat dates
                    if (newPhysicianAnalysis.Status == ChartAnalysisStatus.PreanalysisPostCompletion || 
                        newPhysicianAnalysis.Status == ChartAnalysisStatus.PostChartCompletion || 
                        newPhysicianAnalysis.Status == ChartAnalysisStatus.Reanalysis ||
                        newPhysicianAnalysis.Status == ChartAnalysisStatus.ReanalysisInProgress ||
                        newPhysicianAnalysis.Status == ChartAnalysisStatus.ReanalysisComplete || 
                        newPhysicianAnalysis.Status == ChartAnalysisStatus.PreanalysisCompleted)
                    {
                        // Any later stage returns to preanalysis completion with open deficiencies
                        // reopened.
                        bool reopenDeficiencies = true;
                        dataAccess.UpdateAnalysis_Status(ChartID, newPhysicianAnalysis.AnalystID, newPhysicianAnalysis.ReanalystID, newPhysicianAnalysis.Status, ChartAnalysisStatus.PreanalysisCompletion, reopenDeficiencies, physicianID);
                    }
                }
            }

            if (isNoteNotFoundException)
            {
                throw new MedicalRecordsException ("Note for document deficiency " + ID + " not found.  Cannot update signature for reassigned physician " + physicianID + ".");
            }
        }

        /// <summary>
        /// This method is called during IFramework doc def ctor to reset the state of the deficiency and note
        /// and physician IDs and date properties.  Only the reset button API can reset state.
        /// </summary>
        public void ResetToCompletion()
        {
            // Only rejected deficiencies are reset; any other status is logged as an error and
            // nothing changes.
            if (DeficiencyStatus.Rejected == Status)
            {
                //State only saved when Physician.ResubmitDeficiency()
                if (Type != DeficiencyType.IncompleteForm)
                {
                    // The note type returns to its pending form before the status is reset;
                    // accepted signature types throw from the helper.
                    MedRecNoteType type = getNoteTypeForResubmitDeficiency();
                    Note.Note.NoteType = NoteType.GetNoteTypes(Session).Find((long)type);

                    Document doc = null;
                    using (Session.Security.OverrideDocumentQuerySecurityChecks())
                    {
                        doc = Meldanix.Core.Document.FromID(Session, Note.DocumentID);
                    }
                    Note.Note.Save(doc);
                }

                Status = DeficiencyStatus.Pending;
                PhysicianCompletedID = 0;
                PhysicianDecisionDate = BelviZaEmptyTime.Value;
                ResidentCompletedID = 0;
                ResidentDecisionDate = BelviZaEmptyTime.Value;

                Save();

                // Completion is set for each slot that is positive, so both signers are queued
                // again on a dual deficiency.
                if (PhysicianAssignedID > 0)
                    ChartAnalysis.SetCompletion(Session, ChartID, PhysicianAssignedID);
                if (ResidentAssignedID > 0)
                    ChartAnalysis.SetCompletion(Session, ChartID, ResidentAssignedID);
            }
            else
            {
                Logging.ErrorViewerWriter.Write(-1, string.Format("Failed to reset deficiency {0}. Only rejected deficiencies may be reset.", ID), Microsoft.Extensions.Logging.LogLevel.Error);
            }
        }

        private MedRecNoteType getNoteTypeForResubmitDeficiency()
        {
            MedRecNoteType returnType;

            // Approved types map back to their "not approved" form, and types that cannot be
            // resubmitted throw.
            switch ((MedRecNoteType)Note.Type.ID)
            {
                case MedRecNoteType.Diagnosis:
                    returnType = MedRecNoteType.Diagnosis;
                    break;
                case MedRecNoteType.MissingInfoNotApproved:
                    returnType = MedRecNoteType.MissingInfoNotApproved;
                    break;
                case MedRecNoteType.MissingInfoApproved:
                    returnType = MedRecNoteType.MissingInfoNotApproved;
                    break;
                case MedRecNoteType.EditTranscriptionNotApproved:
                    returnType = MedRecNoteType.EditTranscriptionNotApproved;
                    break;
                case MedRecNoteType.EditTranscriptionApproved:
                    returnType = MedRecNoteType.EditTranscriptionNotApproved;
                    break;
                case MedRecNoteType.SignatureNotApproved:
                    returnType = MedRecNoteType.SignatureNotApproved;
                    break;
                case MedRecNoteType.SignatureApproved:
                    throw new ArgumentException("Invalid MedRecNoteType for resubmit document deficiency. Accepted signature deficiencies are not resubmittable.");
                case MedRecNoteType.DualSignatureNotApproved:
                    returnType = MedRecNoteType.DualSignatureNotApproved;
                    break;
                case MedRecNoteType.DualSignatureResidentApproved:
                case MedRecNoteType.DualSignatureApproved:
                    throw new ArgumentException("Invalid MedRecNoteType for resubmit document deficiency. Accepted signature deficiencies are not resubmittable.");
                case MedRecNoteType.Other:
                    returnType = MedRecNoteType.Other;
                    break;
                case MedRecNoteType.InitialsNotApproved:
                case MedRecNoteType.OtherNotApproved:
                case MedRecNoteType.InitialsApproved:
                case MedRecNoteType.OtherApproved:
                case MedRecNoteType.IncompleteForm:
                    throw new ArgumentException("Invalid MedRecNoteType for resubmit document deficiency");
                default:
                    throw new MedicalRecordsException("Unrecognized MedRecNotType");
            }

            return returnType;

        }

        internal void ResetNoteTypeForRejectDeficiency()
        {
            // Missing-form deficiencies have no note to change.
            if (DeficiencyType.IncompleteForm == Type)
                return;

            MedRecNoteType type = getNoteTypeForRejectDeficiency();
            // The note is saved only when its type actually changes.
            if ((long)type != Note.Note.NoteType.ID)
            {
                Note.Note.NoteType = NoteType.GetNoteTypes(Session).Find((long)type);
                Document doc = null;
                using (Session.Security.OverrideDocumentQuerySecurityChecks())
                {
                    doc = Meldanix.Core.Document.FromID(Session, DocumentID);
                }
                Note.Note.Save(doc);
            }
        }

        private MedRecNoteType getNoteTypeForRejectDeficiency()
        {
            MedRecNoteType returnType;

            switch ((MedRecNoteType)Note.Note.NoteType.ID)
            {
                case MedRecNoteType.EditTranscriptionApproved:
                    returnType = MedRecNoteType.EditTranscriptionNotApproved;
                    break;
                case MedRecNoteType.DualSignatureResidentApproved:
                    returnType = MedRecNoteType.DualSignatureNotApproved;
                    break;
                case MedRecNoteType.Diagnosis:
                case MedRecNoteType.Other:
                    returnType = (MedRecNoteType)Note.Note.NoteType.ID;
                    break;
                //Type isn't changed when rejecting for these pending note types
                case MedRecNoteType.SignatureNotApproved:
                case MedRecNoteType.MissingInfoNotApproved:
                case MedRecNoteType.EditTranscriptionNotApproved:
                case MedRecNoteType.DualSignatureNotApproved:
                    returnType = (MedRecNoteType)Note.Note.NoteType.ID;
                    break;
                //Should never be rejected
                case MedRecNoteType.SignatureApproved:
                case MedRecNoteType.MissingInfoApproved:
                case MedRecNoteType.DualSignatureApproved:
                    throw new MedicalRecordsException("Invalid MedRecNoteType for reject document deficiency");
                case MedRecNoteType.InitialsNotApproved:
                case MedRecNoteType.OtherNotApproved:
                case MedRecNoteType.InitialsApproved:
                case MedRecNoteType.OtherApproved:
                case MedRecNoteType.IncompleteForm:
                    throw new MedicalRecordsException("Invalid MedRecNoteType for reject document deficiency");
                default:
                    throw new MedicalRecordsException("Unrecognized MedRecNotType");
            }

            return returnType;
        }


        private long cloneResubmittedDeficiency()
        {
            long newDeficiencyID = ID;
            // Only completed or confirmed deficiencies are cloned; for any other status this
            // returns the unchanged ID after logging an error.
            if (DeficiencyStatus.Completed == Status || DeficiencyStatus.Confirmed == Status)
            {
                // MemberwiseClone would share the row object, so the row is cloned separately;
                // without this, the writes below would change the original too.
                DocumentDeficiency newDeficiency = MemberwiseClone() as DocumentDeficiency;
                newDeficiency.dataObject = (docdeficiency)this.dataObject.Clone();
                newDeficiency.IsNew = true;
                newDeficiency.ID = 0;
                newDeficiency.Status = DeficiencyStatus.Pending;
                newDeficiency.PhysicianCompletedID = 0;
                newDeficiency.PhysicianDecisionDate = BelviZaEmptyTime.Value;
                newDeficiency.ResidentCompletedID = 0;
                newDeficiency.ResidentDecisionDate = BelviZaEmptyTime.Value;

                if (!MedicalSystemSettings.GetMedicalSystemSettings(Session.DataSourceName).AutoAssignReanalyst)
                {
                    // Without auto-assign, the resubmitted copy starts with no reanalyst.
                    newDeficiency.ReanalystID = 0; // some installations don't want this closed resubmit to go to reanalyst.
                }

                // The clone gets its own copy of the note, with the note type reset to the pending
                // form.
                if (newDeficiency.NoteID != 0)
                {
                    //the deficiency should have the new note
                    Meldanix.Core.Note newNote = CreateCloneNote();
                    newDeficiency.NoteID = newNote.ID;
                }

                // The new copy must be burned, while the original is marked below to skip burning
                // so the document is not burned twice.
                newDeficiency.Flags = FlagUtility.SetFlag(newDeficiency.Flags, DocumentDeficiencyFlags.SkipsBurning, false);

                var dataAccess = new DocumentDeficiencyDataAccess(Session);
                dataAccess.Save(newDeficiency);
                newDeficiencyID = newDeficiency.ID;

                Flags = FlagUtility.SetFlag(Flags, DocumentDeficiencyFlags.SkipsBurning, true);

                //set the current deficiency to confirmed
                Status = DeficiencyStatus.Confirmed;
                DirtyKey = 1;
                dataAccess.Save(this);

                //update the current with a clone log entry...to indicate that the deficiency was resubmitted because
                //it cannot proceed to the next step yet
                logDeficiencyModified();

                // Both branches pass the same ID as old and new, so this refreshes the assignee's
                // queue rather than moving the chart between people.
                if (PhysicianAssignedID != 0 && ResidentAssignedID != 0) // it is an attested transcription
                {
                    updateNoteAndChartAnalysis(MedicalControlSystem.MRMS, ResidentAssignedID, ResidentAssignedID, true);
                }
                else if (PhysicianAssignedID == 0)// it is a dual signature document and we want to move the chart to the secondary queue
                {
                    updateNoteAndChartAnalysis(MedicalControlSystem.MRMS, ResidentAssignedID, ResidentAssignedID, true);
                }
                else // a normal document sits in the Physician queue
                {
                    updateNoteAndChartAnalysis(MedicalControlSystem.MRMS, PhysicianAssignedID, PhysicianAssignedID, true);
                }
            }
            else
            {
                Logging.ErrorViewerWriter.Write(-1, string.Format("Failed to clone deficiency {0}. Only completed deficiencies may be cloned.", ID), Microsoft.Extensions.Logging.LogLevel.Error);
            }
            return newDeficiencyID;
        }


        /// <summary>
        /// This method accepts the deficiency for the specified user.  This is the same as calling 
        /// Deficiency.Accept(user.HandleID).
        /// </summary>
        /// <param name="physician">The user instance.</param>
        public void Accept(Physician physician)
        {
            bool isCovering = false;
            // A non-resident signing a deficiency assigned to someone else counts as covering;
            // residents are never covering here.
            if (physician.IsResident == false)
            {
                isCovering = Session.User.ID != PhysicianAssignedID;
            }
            Accept(physician, isCovering);
        }

        /// <summary>
        /// This method accepts the deficiency for the specified user.  This is the same as calling 
        /// Deficiency.Accept(user.HandleID).
        /// </summary>
        public void Accept(Physician physician, bool isCovering)
        {
            // Transcriptions have their own accept flow, so this throws for that type.
            if (Type == Common.MedicalRecords.DeficiencyType.EditableTranscription)
                throw new MedicalRecordsException("Transcription deficiencies must be accepted using the Transcription, rather than DocumentDeficiency");

            CheckStatusBeforeAccept();

            physician.AcceptDeficiency(Session, this, DeficiencyMessage, isCovering);
        }

        /// <summary>
        /// This method used to be called from IFramework action methods to reject a deficiency object.
        /// </summary>
        public void Reject(Physician physician, string reason, bool isCovering)
        {
            CheckStatusBeforeReject();

            physician.RejectDeficiency(this, reason, isCovering, Session);
        }

        /// <summary>
        /// This method used to be called from IFramework action methods to confirm a deficiency object.
        /// </summary>
        public void Confirm()
        {
            CheckStatusBeforeConfirm();

            Status = DeficiencyStatus.Confirmed;
            DirtyKey = 1;
            Save();

            new DeficiencyTransactionLog(Session, ChartID, Common.MedicalRecords.DeficiencyTransactionLogAction.Confirmed)
            {
                DeficiencyID = ID
            }.Save();
        }

        /// <summary>
        /// Mark the deficiency as the statDate
        /// </summary>
        public void MarkStat(bool resubmitRejectedDeficiency)
        {
            // Resubmitting a rejected deficiency first returns it to Pending with both decisions
            // cleared.
            bool deficencyResubmittedFromReject = Status == DeficiencyStatus.Rejected && resubmitRejectedDeficiency;
            if (deficencyResubmittedFromReject)
            {
                PhysicianCompletedID = 0;
                PhysicianDecisionDate = BelviZaEmptyTime.Value;
                ResidentCompletedID = 0;
                ResidentDecisionDate = BelviZaEmptyTime.Value;
                Status = DeficiencyStatus.Pending;
            }

            Stat = true;
            // Written through data access directly, so Save's status, reassignment and stat-log
            // handling is skipped; the stat log is written explicitly on the next line.
            save();
            logStatChanged();

            // Completion is set only after saving, so the queues see the pending status.
            if (deficencyResubmittedFromReject)
            {
                if (PhysicianAssignedID != 0)
                    ChartAnalysis.SetCompletion(Session, ChartID, PhysicianAssignedID);
                if (ResidentAssignedID != 0)
                    ChartAnalysis.SetCompletion(Session, ChartID, ResidentAssignedID);
            }
        }

        /// <summary>
        /// Removes the Stat Priority on the deficiency
        /// </summary>
        public void ClearStat()
        {
            Stat = false;
            save();
            logStatChanged();
        }

        #endregion




        /// <summary>
        /// Approves the physician query.
        /// If the query's status is UnapprovedPhysicianQuery, will change the status to Pending
        /// If the query's status is PendingPhysicianQuery, will change the status to Confirmed
        /// Anything else and it'll throw an Exception.
        /// It'll save the deficiency and if the status is Pending will set the chart analysis.
        /// </summary>
        internal void ApprovePhysicianQuery()
        {
            if (!Status.IsApprovable())
            {
                throw new MedicalRecordsException(Strings.GetString("STR_RC_APPROVE_PHYSICIAN_QUERY_INVALID_STATUS", DeficiencyDisplayStatus.UnapprovedPhysicianQuery.LocalizeString(), DeficiencyDisplayStatus.PendingPhysicianQuery.LocalizeString(), this.DisplayStatus.LocalizeString()));
            }

            // Unapproved goes to Pending and pending query goes to Confirmed; the two checks
            // cannot both fire because the first result is Pending.
            if (DeficiencyStatus.UnapprovedPhysicianQuery == Status)
                Status = DeficiencyStatus.Pending;

            if (DeficiencyStatus.PendingPhysicianQuery == Status)
            {
                Status = DeficiencyStatus.Confirmed;
            }

            Save();

            if (DeficiencyStatus.Pending == Status)
            {
                long userID = PhysicianAssignedID;
                // A resident-only deficiency queues under the resident.
                if (PhysicianAssignedID == 0)
                    userID = ResidentAssignedID;
                ChartAnalysis.SetCompletion(Session, ChartID, userID);
            }

            // If approved, need to clear holds on this deficiency.
            if (DeficiencyStatus.Confirmed == Status)
            {
                ChartHold.AutoCompleteDeficiencyChartHolds(Session, this);
            }

            new DeficiencyTransactionLog { Session = Session, ChartID = ChartID, DocumentID = DocumentID, DeficiencyID = ID, Action = DeficiencyTransactionLogAction.ApprovedPhysicianQuery }.Save();
        }

        /// <summary>
        ///     Get the deficiency details as an XmlElement
        /// </summary>
        /// <param name="xmlDocument">The XmlDocument that will own the XmlNode returned</param>
        /// <param name="documents">Used for retrieving the document related to the desired deficiency</param>
        public XmlNode GetAsXML(XmlDocument xmlDocument, MedicalRecordsDocumentList documents)
        {
            // Puts the document from the preloaded list into the cache so the XML build does not
            // load it again; if the ID is not in the list, this sets the cache to that lookup's
            // result.
            Document = documents.Find(DocumentID);

            return GetAsXML(xmlDocument);
        }

        /// <summary>
        ///     Get the deficiency details as an XmlElement which is a child of the parameter
        /// </summary>
        /// <param name="parentXmlDoc">The XmlDocument that will own the XmlNode returned</param>
        public XmlNode GetAsXML(XmlDocument parentXmlDoc)
        {
            //Deficiency node
            XmlNode defNode = parentXmlDoc.CreateElement("DocumentDeficiency");
            appendChildToNode(parentXmlDoc, defNode, "DeficiencyID", Convert.ToString(ID));
            appendChildToNode(parentXmlDoc, defNode, "DeficiencyType", parentXmlDoc.CreateCDataSection(TypeAbbreviation));
            appendChildToNode(parentXmlDoc, defNode, "Status", StatusAbbreviation);
            appendChildToNode(parentXmlDoc, defNode, "DeficiencyMessage", parentXmlDoc.CreateCDataSection(DeficiencyMessage));
            appendChildToNode(parentXmlDoc, defNode, "DocumentID", Convert.ToString(DocumentID));
            // Name and type come from Document, which may load lazily if the other overload was
            // not used.
            appendChildToNode(parentXmlDoc, defNode, "DocumentName", parentXmlDoc.CreateCDataSection(Document.Name));
            appendChildToNode(parentXmlDoc, defNode, "DocumentType", parentXmlDoc.CreateCDataSection(Document.DocumentTypeName));
            appendChildToNode(parentXmlDoc, defNode, "NoteID", Convert.ToString(NoteID));
            appendChildToNode(parentXmlDoc, defNode, "DateAdded", Convert.ToString(DateAdded));
            appendChildToNode(parentXmlDoc, defNode, "ChartID", Convert.ToString(ChartID));
            appendChildToNode(parentXmlDoc, defNode, "ChartIDNumber", ChartIDNumber);
            // The same value is written twice, under a second element name.
            appendChildToNode(parentXmlDoc, defNode, "HiddenAccountNumber", ChartIDNumber);
            appendChildToNode(parentXmlDoc, defNode, "PhysicianAssignedID", Convert.ToString(PhysicianAssignedID));
            appendChildToNode(parentXmlDoc, defNode, "ResidentAssignedID", Convert.ToString(ResidentAssignedID));
            appendChildToNode(parentXmlDoc, defNode, "FacilityID", Convert.ToString(FacilityID));
            // Uses the field directly; the -1 default finds no facility and gives an empty name.
            MedicalFacility facility = MedicalFacility.GetMedicalFacilities(Session.DataSourceName).Find(_facilityID);
            string facilityName = (facility == null ? String.Empty : facility.Name);
            appendChildToNode(parentXmlDoc, defNode, "FacilityName", parentXmlDoc.CreateCDataSection(facilityName));
            Physician resident = Physician.FromID(Session, ResidentAssignedID, true);
            string residentName = "n/a";
            if (resident != null)
            {
                residentName = resident.SignatureName;
            }
            appendChildToNode(parentXmlDoc, defNode, "ResidentAssignedName", residentName);
            appendChildToNode(parentXmlDoc, defNode, "DelinquencyLevel", Convert.ToString(DelinquencyLevel));
            appendChildToNode(parentXmlDoc, defNode, "DelinquencyLevelAbbreviationName", Convert.ToString(DelinquencyLevelAbbreviationName));
            appendChildToNode(parentXmlDoc, defNode, "DelinquencyLevelColor", Convert.ToString(DelinquencyLevelColor));
            appendChildToNode(parentXmlDoc, defNode, "IsPhysQuery", Convert.ToString(IsPhysicianQuery));
            appendChildToNode(parentXmlDoc, defNode, "IsUnsentPhysQuery", Convert.ToString(IsUnsentPhysicianQuery));
            Physician physician = Physician.FromID(Session, PhysicianAssignedID, true);
            string physicianName = (physician != null ? physician.FullName : "NO PHYSICIAN");
            appendChildToNode(parentXmlDoc, defNode, "PhysicianAssigned", parentXmlDoc.CreateCDataSection(physicianName));
            appendChildToNode(parentXmlDoc, defNode, "TabID", this.TabID.ToString());
			appendChildToNode(parentXmlDoc, defNode, "DictationJobID", "");
			appendChildToNode(parentXmlDoc, defNode, "IsRequiredDictationJobID", "false");
            //Return node
            return defNode;
        }


        /// <summary>
        /// Used to get the deficiency value and properly format the value for a Chart Meta Data.
        /// </summary>
        /// <param name="dataSourceName"></param>
        /// <param name="chartMetadataType"></param>
        /// <returns></returns>
        public string GetChartMetaDataValueForDisplay(string dataSourceName, ChartMetaDataType chartMetadataType)
        {
            Type columnType = chartMetadataType.GetDataType();

            // Called only to fill the cache, so the DocumentTypeName lookup below hits it.
            DocumentType.GetDocumentTypes(dataSourceName); //Loads the document types into the cache, if necessary
            object val = GetChartMetaDataValue(dataSourceName, chartMetadataType);

            if (typeof(DateTime) == columnType)
            {
                var dt = (DateTime)val;
                // The sentinel empty time is shown as an empty string rather than a date.
                if (BelviZaEmptyTime.IsBelviZaNull(dt))
                {
                    return String.Empty;
                }

                // Uses the "d" short-date format of the current culture.
                return dt.ToString("d");
            }
            else if (chartMetadataType == ChartMetaDataType.StatDate)
            {
                if (Convert.ToBoolean(val, CultureInfo.InvariantCulture))
                {
                    return Strings.GetString("STR_RC_STAT");
                }

                return String.Empty;
            }
            else if (chartMetadataType == ChartMetaDataType.Delinquency)
            {
                return DelinquencyLevelAbbreviationName;
            }
            else
            {
                return Convert.ToString(val);
            }

        }

        /// <summary>
        /// Gets the raw deficiency value for a Chart Meta Data type.
        /// </summary>
        /// <param name="dataSourceName"></param>
        /// <param name="chartMetaDataType"></param>
        /// <returns></returns>
        public object GetChartMetaDataValue(string dataSourceName, ChartMetaDataType chartMetaDataType)
        {
            switch (chartMetaDataType)
            {
                case ChartMetaDataType.MPINumber:
                    return MPINumber;
                case ChartMetaDataType.PatientFirstName:
                    return PatientFirstName;
                case ChartMetaDataType.PatientLastName:
                    return PatientLastName;
                case ChartMetaDataType.Facility:
                    return getMedicalFacilityName(Session, FacilityID);
                case ChartMetaDataType.ChartIDNumber:
                    return ChartIDNumber;
                case ChartMetaDataType.DeficiencyStatus:
                    return Status;
                case ChartMetaDataType.PhysicianAssigned:
                    return getPhysicianFullName(Session, PhysicianAssignedID);
                case ChartMetaDataType.ResidentAssigned:
                    return getPhysicianFullName(Session, ResidentAssignedID);
                case ChartMetaDataType.DeficiencyType:
                    return TypeAbbreviation;
                case ChartMetaDataType.DateAdded:
                    return DateAdded;
                case ChartMetaDataType.Delinquency:
                    return DelinquencyLevel;
                case ChartMetaDataType.DocumentID:
                    return DocumentID;
                case ChartMetaDataType.DocumentType:
                    return DocumentTypeName;
                case ChartMetaDataType.StatDate:
                    return Stat;
                default:
                    throw new InvalidOperationException(string.Format("Unrecognized ChartMetaDataType {0}", chartMetaDataType));
            }
        }

        #region Private methods

        private void CheckStatusBeforeAccept()
        {
            if (!Status.IsReadyForCompletion())
                throw new MedicalRecordsException(Strings.GetString("STR_RC_UNABLE_TO_ACCEPT_DEFICIENCY"));
        }

        private void CheckStatusBeforeReject()
        {
            if (!Status.IsReadyForCompletion())
                throw new MedicalRecordsException(Strings.GetString("STR_RC_UNABLE_TO_REJECT_DEFICIENCY"));
        }

        private void CheckStatusBeforeConfirm()
        {
            if (DeficiencyStatus.Completed != Status)
                throw new MedicalRecordsException(Strings.GetString("STR_RC_UNABLE_TO_CONFIRM_DEFICIENCY"));

        }

        private void CheckStatusBeforeDelete()
        {
            if (DeficiencyStatus.Completed == Status
                || DeficiencyStatus.Confirmed == Status
                || DeficiencyStatus.ApprovedPhysicianQuery == Status)
            {
                throw new MedicalRecordsException(Strings.GetString("STR_RC_UNABLE_TO_DELETE_DEFICIENCY"));
            }
        }

        private static void appendChildToNode(XmlDocument document, XmlNode node, string name, string value)
        {
            XmlNode element = document.CreateElement(name);
            element.InnerText = value;
            node.AppendChild(element);
        }

        private static void appendChildToNode(XmlDocument document, XmlNode node, string name, XmlNode child)
        {
            XmlNode element = document.CreateElement(name);
            element.AppendChild(child);
            node.AppendChild(element);
        }

        private static string getPhysicianFullName(Session session, long physicianID)
        {
            string name = string.Empty;
            Physician physician = Physician.FromID(session, physicianID, true);
            if (physician != null)
            {
                name = physician.FullName;
            }

            return name;
        }

        private static string getMedicalFacilityName(Session session, long facilityID)
        {
            string name = string.Empty;
            MedicalFacility facility = MedicalFacility.FromID(session, facilityID);
            if (facility != null)
            {
                name = facility.Name;
            }

            return name;
        }

        private Meldanix.Core.Note CreateCloneNote()
        {
            Meldanix.Core.Note oldNote = Note.Note;
            Meldanix.Core.Note newNote = oldNote.NoteType.CreateNote(Session, true, NoteDisplayFlags.PositionAbsolute);
            newNote.Text = oldNote.Text;
            newNote.Title = oldNote.Title;
            newNote.Name = oldNote.Name;
            newNote.Page = oldNote.Page;
            // The type comes from the resubmit mapping, not the old note, so accepted types reset
            // to their pending form.
            long newNoteID = (int)getNoteTypeForResubmitDeficiency();
            newNote.NoteType = NoteType.GetNoteTypes(Session).Find(newNoteID);
            newNote.Position = oldNote.Position;
            newNote.Size = oldNote.Size;
            newNote.SessionObject = oldNote.SessionObject;

            CoreDocument.AddNote(newNote);

            return newNote;
        }

        #endregion /Private methods

        private void logDeleted()
        {
            DeficiencyTransactionLog log = new DeficiencyTransactionLog(Session)
            {
                ChartID = ChartID,
                DocumentID = DocumentID,
                DeficiencyID = ID
            };
            if (IsPhysicianQuery)
            {
                log.Action = DeficiencyTransactionLogAction.DeletedPhysQuery;
                // For queries, the logged user is the resident when one is assigned, otherwise the
                // physician.
                log.ExtraInfo1 = ResidentAssignedID > 0 ? ResidentAssignedID : PhysicianAssignedID;
            }
            else
            {
                log.ExtraInfo1 = PhysicianAssignedID;
                log.Action = ResidentAssignedID > 0 ? DeficiencyTransactionLogAction.DeletedResDefy : DeficiencyTransactionLogAction.Deleted;
                log.ExtraInfo2 = ResidentAssignedID;
                log.ExtraInfo3 = (int)Type;
                log.StringValue = TypeAbbreviation;
            }
            log.Save();
        }

        private void logDeficiencyModified()
        {
            new DeficiencyTransactionLog(Session, ChartID, DeficiencyTransactionLogAction.Modified)
            {
                DocumentID = DocumentID,
                DeficiencyID = ID
            }.Save();
        }

        private void logStatChanged()
        {
            new DeficiencyTransactionLog(Session)
            {
                ChartID = ChartID,
                DocumentID = DocumentID,
                DeficiencyID = ID,
                Action = Stat
                            ? DeficiencyTransactionLogAction.SetStat
                            : DeficiencyTransactionLogAction.UnsetStat
            }.Save();
        }

        private void logReassign(DeficiencyTransactionLogAction action, long physicianID, long oldPhysicianID)
        {
            new DeficiencyTransactionLog(Session, ChartID, action)
            {
                DocumentID = DocumentID,
                DeficiencyID = ID,
                ExtraInfo1 = oldPhysicianID,
                ExtraInfo2 = physicianID
            }.Save();
        }

        private void save()
        {
            var dataAccess = new DocumentDeficiencyDataAccess(Session);
            dataAccess.Save(this);
        }

        private IPageData GetPageData(ISession session, IRendition rendition, ContentType contentType)
        {
            var dataProvider = new DocumentDataProvider((Session)session);

            return dataProvider.GetDocument((Rendition)rendition, contentType);
        }
    }
}
