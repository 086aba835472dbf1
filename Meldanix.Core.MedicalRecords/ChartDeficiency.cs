/*
 * Represents one chart-level deficiency by wrapping a `FenteLor.chartdeficiency` record, held by
 * the base class as `dataObject`. Internal constructors also copy in chart, chart-extension,
 * service, payor, delinquency-level and external-document columns so that list and search rows can
 * be shown without more lookups. Static methods hand retrieval and bulk updates to
 * `ChartDeficiencyDataAccess`; the factory methods build, save and log new pending deficiencies
 * and then call `ChartAnalysis.SetCompletion` for the assignees. Instance workflow methods
 * (`Accept`, `Reject`, `Confirm`, `Resubmit`, `Delete`, `MarkStat`) check the status, change the
 * record, persist it, write `DeficiencyTransactionLog` entries and refresh chart analysis rows.
 * `Save` relies on state gathered by setters: the `Status` setter records the prior status, and
 * the assignment setters remember the prior assignee and flag reassignments, which `Save` turns
 * into log entries and analysis moves.
 */
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using Meldanix;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core;
using Meldanix.Core.Healthcare;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Localization;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords
{
    // Each attribute declares a column name, its data type and, for text, a width, and names
    // through Property the private field that carries its value. The medpayornum and medservicenum
    // columns name no field.
    [VirtualColumn("admitdate", DataType.DateTime, Property = "_admitDate")]
    [VirtualColumn("admitphysnum", DataType.Long, Property = "_admitPhysicianID")]
    [VirtualColumn("admittypenum", DataType.Long, Property = "_admitTypeID")]
    [VirtualColumn("attendphysnum", DataType.Long, Property = "_attendingPhysicianID")]
    [VirtualColumn("chtidnumber", DataType.String, 20, Property = "_chartIDNumber")]
    [VirtualColumn("chtstatus", DataType.Long, Property = "_chartStatus")]
    [VirtualColumn("chttitle", DataType.String, 100, Property = "_chartTitle")]
    [VirtualColumn("dischargedate", DataType.DateTime, Property = "_dischargeDate")]
    [VirtualColumn("dptnum", DataType.Long, Property = "_departmentID")]
    [VirtualColumn("facilitynum", DataType.Long, Property = "_facilityID")]
    [VirtualColumn("medrecnumber", DataType.String, 20, Property = "_medicalRecordNumber")]
    [VirtualColumn("mpinumber", DataType.String, 20, Property = "_mpiNumber")]
    [VirtualColumn("ptdob", DataType.DateTime, Property = "_patientDOB")]
    [VirtualColumn("ptfirstname", DataType.String, 40, Property = "_patientFirstName")]
    [VirtualColumn("ptlastname", DataType.String, 100, Property = "_patientLastName")]
    [VirtualColumn("ptmiddlename", DataType.String, 36, Property = "_patientMiddleName")]
    [VirtualColumn("ptssn", DataType.Char, 20, Property = "_patientSSN")]
    [VirtualColumn("admitsrc", DataType.Char, 50, Property = "_admitSource")]
    [VirtualColumn("chtdisposition", DataType.String, 50, Property = "_patientDisposition")]
    [VirtualColumn("financialclass", DataType.String, 50, Property = "_financialClass")]
    [VirtualColumn("primcarephysnum", DataType.Long, Property = "_primaryCarePhysicianID")]
    [VirtualColumn("referphysnum", DataType.Long, Property = "_referringPhysicianID")]
    [VirtualColumn("totalcharges", DataType.Decimal, 9, Property = "_totalCharges")]

    [VirtualColumn("delinqlevelcolor", DataType.Long, Property = "_delinquencyLevelColor")]
    [VirtualColumn("levelabbrevname", DataType.String, 10, Property = "_delinquencyLevelAbbreviationName")]
    [VirtualColumn("dfcyobjectid", DataType.String, 27, Property = "_externalDocumentID")]
    [VirtualColumn("dfcyobjectname", DataType.String, 200, Property = "_externalDocumentName")]
    [VirtualColumn("medpayornum", DataType.Long)]
    [VirtualColumn("medpayordesc", DataType.String, 50, Property = "_payor")]
    [VirtualColumn("medservicenum", DataType.Long)]
    [VirtualColumn("medservicedesc", DataType.String, 50, Property = "_serviceDescription")]
    [VirtualColumn("fullphysname", DataType.String, 50, Property = "_secondarySignerName")]
    public class ChartDeficiency : CoreDataObjectContainerSessionBased<FenteLor.chartdeficiency>,
        IDataIndexed,
        IDataIndexedById,
        IDataIndexedByName,
        IDeficiency,
        ISearchResult
    {
        // Cached parent chart. The constructors that receive a chart record fill it; otherwise the
        // `Chart` getter loads it on first use. It is dropped whenever `ChartID` changes to a
        // different value.
        private Chart _chart;

        // These chart-level fields live outside `dataObject` and are filled only by the
        // constructors (a few also by setters). A deficiency built by the two-argument constructor
        // therefore reports these defaults: for example `FacilityID` is -1 and `ChartTitle` is
        // empty.
        private long _admitPhysicianID = -1;
        // Date fields that no constructor fills keep `DateTime.MinValue`.
        private DateTime _admitDate;
        private string _admitSource = string.Empty;
        private long _admitTypeID = -1;
        private long _attendingPhysicianID = -1;
        private string _chartIDNumber = string.Empty;
        private long _chartStatus = -1;
        private string _chartTitle = string.Empty;
        // The delinquency-level and external-document values are filled only by the widest
        // constructors or by `FromAggregateQueryWithExternalDeficiencies`.
        private string _delinquencyLevelAbbreviationName = string.Empty;
        private long _delinquencyLevelColor = -1;
        private long _departmentID = -1;
        private DateTime _dischargeDate;
        private string _externalDocumentID = string.Empty;
        private string _externalDocumentName = string.Empty;
        private long _facilityID = -1;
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
        private string _secondarySignerName= string.Empty;
        private string _serviceDescription = string.Empty;
        // Stays at -1 unless the chart-extension constructor supplies a value.
        private decimal _totalCharges = -1;
        // Holds the status that was stored before the most recent assignment to `Status`. `Save`
        // reads it to turn a fresh rejection back into a pending deficiency.
        private DeficiencyStatus _oldStatus;
        // Set by the `PhysicianAssignedID` and `ResidentAssignedID` setters and read by `Save`.
        // Nothing in this class clears them once they are set.
        private bool _isPhysicianReassigned = false;
        private bool _isSecondarySignerReassigned = false;
        // A value of 0 means no prior assignee has been captured yet. The assignment setters
        // capture the stored value on the first change.
        private long _oldSecondarySignerID = 0;
        private long _oldPhysicianAssignedID = 0;
        #region Construction

        /// <summary>
        /// Instantiates a mostly-empty ChartDeficiency
        /// </summary>
        public ChartDeficiency()
            : base()
        { }

        /// <summary>
        /// Instantiates a ChartDeficiency with its Session and data from Database
        /// </summary>
        /// <param name="session">The Session</param>
        /// <param name="def">The Database record</param>
        internal ChartDeficiency(Session session, FenteLor.chartdeficiency def)
        { 
            // Binds the object to its session and the loaded record. `Session` must be set first
            // because the data-access and lookup members read `Session`.
            Session = session;
            dataObject = def;
        }

        /// <summary>
        /// Instantiates a ChartDeficiency with its Session, data from Database, and Chart attributes
        /// Useful for 'Select All' style queries
        /// </summary>
        /// <param name="session"></param>
        /// <param name="def"></param>
        /// <param name="chart"></param>
        internal ChartDeficiency(Session session, FenteLor.chartdeficiency def, FenteLor.chart chart)
            : this(session, def)
        {
            // Wraps the chart record and copies its patient and encounter columns into the local
            // fields. Extension, payor, service and delinquency fields keep their defaults here.
            _chart = new Chart(chart, session);
            _medicalRecordNumber = chart.medrecnumber;
            _chartIDNumber = chart.chtidnumber;
            _admitDate = chart.admitdate;
            _dischargeDate = chart.dischargedate;
            _patientFirstName = chart.ptfirstname;
            _patientLastName = chart.ptlastname;
            _patientMiddleName = chart.ptmiddlename;
            _facilityID = chart.facilitynum;
            _attendingPhysicianID = chart.attendphysnum;
            _chartStatus = chart.chtstatus;
            _admitPhysicianID = chart.admitphysnum;
            _chartTitle = chart.chttitle;
            _admitTypeID = chart.admittypenum;
            _departmentID = chart.dptnum;
            _mpiNumber = chart.mpinumber;
            _patientDOB = chart.ptdob;
            _patientSSN = chart.ptssn;
        }

        internal ChartDeficiency(Session session, FenteLor.chartdeficiency def, FenteLor.chart chart, FenteLor.extdfcydata externalDeficiencyData)
            : this(session, def, chart)
        {
            // Adds the external document's ID and display name. `DocumentTypeName` returns that
            // name for the external missing-document and document-review types.
            _externalDocumentID = externalDeficiencyData.dfcyobjectid;
            _externalDocumentName = externalDeficiencyData.dfcyobjectname;
        }
         
        internal ChartDeficiency(Session session, FenteLor.chartdeficiency def, FenteLor.chart cht, FenteLor.chtextension chtextension,
            FenteLor.medservice medservice, FenteLor.medpayor medpayor, FenteLor.delinquencylevel delinquencylevel)
            : this(session, def, cht)
        {
            // Every extra record is dereferenced here, so none of `chtextension`, `medservice`,
            // `medpayor` or `delinquencylevel` may be null.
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
        }

        #endregion Construction

        #region Properties
        #region Interface properties

        #region IDeficiency properties

        /// <summary>
        /// The Admit Date
        /// </summary>
        public DateTime AdmitDate
        {
            // The read-only chart properties below return the copies taken at construction. They
            // do not change when the underlying chart is edited elsewhere.
            get { return _admitDate; }
        }

        /// <summary>
        /// The Admit Physician ID
        /// </summary>
        public long AdmitPhysicianID
        {
            get { return _admitPhysicianID; }
        }

        /// <summary>
        /// The Admit Source
        /// </summary>
        public string AdmitSource
        {
            get { return _admitSource; }
        }

        /// <summary>
        /// The Admit Type ID
        /// </summary>
        public long AdmitTypeID
        {
            get { return _admitTypeID; }
        }

        /// <summary>
        /// Gets or sets the ID of the patient's attending physician.
        /// </summary>
        public long AttendingPhysicianID
        {
            get
            {
                return _attendingPhysicianID;
            }
            set
            {
                // Changes only the cached field, not `dataObject`, so the deficiency record's own
                // columns are not affected.
                _attendingPhysicianID = value;
            }
        }

        /// <summary>
        /// Gets or sets the ID number of the parent Chart.
        /// </summary>
        public string ChartIDNumber
        {
            get
            {
                return _chartIDNumber;
            }
            set
            {
                // Also changes only the cached copy, which `GetAsXML` and `GetChartMetaDataValue`
                // then report.
                _chartIDNumber = value;
            }
        }

        /// <summary>
        /// The Chart Status
        /// </summary>
        public long ChartStatus
        {
            get
            {
                return _chartStatus;
            }
            set
            {
                // Sets only the cached value that `CanAddDeficiency` reads.
                _chartStatus = value;
            }
        }

        /// <summary>
        /// The Chart Title
        /// </summary>
        public string ChartTitle
        {
            get { return _chartTitle; }
        }

        /// <summary>
        /// The Delinquency Level Abbreviation Name
        /// </summary>
        public string DelinquencyLevelAbbreviationName
        {
            get { return _delinquencyLevelAbbreviationName; }
        }

        /// <summary>
        /// The Delinquency Level Color
        /// </summary>
        public long DelinquencyLevelColor
        {
            get { return _delinquencyLevelColor; }
        }

        /// <summary>
        /// The Department ID
        /// </summary>
        public long DepartmentID
        {
            get { return _departmentID; }
        }

        /// <summary>
        /// Gets or sets the date that the patient was discharged.
        /// </summary>
        public DateTime DischargeDate
        {
            get
            {
                return _dischargeDate;
            }
            set
            {
                // Like the other chart setters, this changes only the local copy.
                _dischargeDate = value;
            }
        }

        /// <summary>
        /// The External Document ID
        /// </summary>
        public string ExternalDocumentID
        {
            get { return _externalDocumentID; }
        }

        /// <summary>
        /// The External Document Name
        /// </summary>
        public string ExternalDocumentName
        {
            get { return _externalDocumentName; }
        }

        /// <summary>
        /// Gets or sets the ID of the facility associated with the chart and this deficiency.
        /// </summary>
        public long FacilityID
        {
            get { return _facilityID; }
            // Changes the cached facility used by `GetAsXML` and by the `Facility` metadata
            // lookup.
            set { _facilityID = value; }
        }

        /// <summary>
        /// The Financial Class
        /// </summary>
        public string FinancialClass
        {
           get { return _financialClass; }
        }

        /// <summary>
        /// The Medical Record Number
        /// </summary>
        public string MedicalRecordNumber
        {
           get { return _medicalRecordNumber; }
        }

        /// <summary>
        /// The MPI Number
        /// </summary>
        public string MPINumber
        {
           get{ return _mpiNumber;}
        }

        /// <summary>
        /// The Patient Disposition
        /// </summary>
        public string PatientDisposition
        {
           get { return _patientDisposition; }
        }

        /// <summary>
        /// The Patient Date of Birth
        /// </summary>
        public DateTime PatientDOB
        {
            get { return _patientDOB; }
        }

        /// <summary>
        /// The Patient First Name
        /// </summary>
        public string PatientFirstName
        {
            get { return _patientFirstName; }
            // The patient name setters change only the cached values that the metadata and search
            // accessors return.
            set { _patientFirstName = value; }
        }

        /// <summary>
        /// The Patient Last Name
        /// </summary>
        public string PatientLastName
        {
            get { return _patientLastName; }
            set { _patientLastName = value; }
        }

        /// <summary>
        /// The Patient Middle Name
        /// </summary>
        public string PatientMiddleName
        {
            get { return _patientMiddleName; }
        }

        /// <summary>
        /// The Patient SSN
        /// </summary>
        public string PatientSSN
        {
            get { return _patientSSN; }
        }

        /// <summary>
        /// The Payor
        /// </summary>
        public string Payor
        {
            get { return _payor; }
        }

        /// <summary>
        /// The Primary Care Physician ID
        /// </summary>
        public long PrimaryCarePhysicianID
        {
            get { return _primaryCarePhysicianID; }
        }

        /// <summary>
        /// The Referring Physician ID
        /// </summary>
        public long ReferringPhysicianID
        {
           get { return _referringPhysicianID; }
        }

        /// <summary>
        /// The Resident Assigned Name
        /// </summary>
        public string SecondarySignerName
        {
            get { return _secondarySignerName; }
        }

        /// <summary>
        /// The Service Description
        /// </summary>
        public string ServiceDescription
        {
           get { return _serviceDescription; }
        }

        /// <summary>
        /// Gets the total charges that have been accrued during the course of this encounter.
        /// </summary>
        public decimal TotalCharges
        {
            get { return _totalCharges; }
        }

        #endregion IDeficiency properties


        /// <summary>
        /// Whether or not a deficiency can be added to this chart.
        /// </summary>
        public bool CanAddDeficiency
        {
            get
            {
                // True for any chart status other than 100. This includes the default -1 when no
                // chart data was supplied.
                return (ChartStatus != 100);
            }
        }

        /// <summary>
        /// Gets the internal hours until the chart is suspended due to delinquency.
        /// </summary>
        public long HoursTillSuspend
        {
            get
            {
                // Read straight from the deficiency record; this class neither computes nor
                // changes it.
                return dataObject.hourstillsuspen;
            }
        }

        // Analyst and reanalyst IDs are 0 for deficiencies created automatically. Manual creation
        // sets the analyst to the current user.
        public long AnalystID
        {
            get { return dataObject.analystnum; }
            set { dataObject.analystnum = value; }
        }

        public Chart Chart
        {
            get
            {
                // Loads lazily, and only when nothing is cached and the chart ID is positive. With
                // `ChartID` 0 or less the getter returns null without querying.
                if ((_chart == null) && (ChartID > 0))
                {
                    ChartDataAccess dataAccess = new ChartDataAccess(Session);
                    _chart = dataAccess.GetChart(ChartID);
                }

                return _chart;
            }
            set
            {
                // The chart is cached before `ChartID` is set, but the `ChartID` setter clears the
                // cache when the ID differs. A chart with a new ID is therefore fetched again on
                // the next get. Assigning null sets `ChartID` to 0.
                _chart = value;
                ChartID = (_chart != null) ? _chart.ID : 0;
            }
        }
        
        /// <summary>
        /// The ID of the parent Chart. Setting this will clear
        /// the cached value (if different) that can be retrieved through
        /// <c>Chart</c>.
        /// </summary>
        public long ChartID
        {
            get
            {
                return dataObject.chtnum;
            }
            set
            {
                // The cache is dropped only when the ID actually changes, so setting the same ID
                // keeps the loaded chart.
                if (dataObject.chtnum != value)
                {
                    dataObject.chtnum = value;
                    _chart = null;
                }
            }
        }

        /// <summary>
        /// The ID of the chart view tab in use when the deficiency
        /// is requested.
        /// </summary>
        public long TabID { get; set; }
     
        // Set to the current local time by the factory methods. `CreateExternalDeficiency`
        // replaces it with a synchronised date when one is given.
        public DateTime DateAdded
        {
            get
            {
                return dataObject.dateadded;
            }
            set
            {
                dataObject.dateadded = value;
            }
        }

        /// <summary>
        /// Gets or sets the date that this deficiency was reanalyzed.
        /// </summary>
        public DateTime DateReanalyzed
        {
            get
            {
                return dataObject.datereanalyzed;
            }
            set
            {
                dataObject.datereanalyzed = value;
            }
        }

        /// <summary>
        /// Gets or sets the message describing the issue for this deficiency,
        /// along with any additional notes associated with the deficiency.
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
        /// Gets or sets the chart delinquency level.
        /// </summary>
        public long DelinquencyLevel
        {
            get
            {
                return dataObject.delinqlevel;
            }
            set
            {
                dataObject.delinqlevel = value;
            }
        }

        internal string ExternalMissingInfoDocumentTypeName
        {
            get
            {
                // For any type other than `ExternalMissingInfoFax` this returns an empty string
                // without a lookup.
                var name = string.Empty;

                if (DeficiencyType.ExternalMissingInfoFax == Type)
                {
                    // Looks up the external document type list for the session's data source by
                    // `ExternalMissingInfoDocumentTypeID` and takes its name.
                    name = ExternalDeficiencyDocumentType.GetDocumentTypes(Session.DataSourceName)
                        .Find(ExternalMissingInfoDocumentTypeID)
                        .Name;
                }

                return name;
            }
        }

        // Meaningful for `ExternalMissingInfoFax` deficiencies, whose name comes from the external
        // document type list.
        public long ExternalMissingInfoDocumentTypeID
        {
            get { return dataObject.extdoctypenum; }
            set { dataObject.extdoctypenum = value; }
        }

        /// <summary>
        /// Gets or sets the ID number of the document type associated with this deficiency.
        /// </summary>
        public long DocumentTypeID
        {
            get { return dataObject.itemtypenum; }
            set { dataObject.itemtypenum = value; }
        }

        /// <summary>
        /// Gets the associated DocumentType object.
        /// </summary>
        internal Meldanix.Core.DocumentType DocumentType
        {
            // Performs a fresh lookup on every access, so repeated reads in one method look the
            // type up again.
            get { return Meldanix.Core.DocumentType.FromID(Session.DataSourceName, DocumentTypeID); }
        }

        /// <summary>
        /// Accessor to directly load the document type name without
        /// allocating a full document type instance.
        /// </summary>
        public string DocumentTypeName
        {
            get
            {
                // Picks the name source by deficiency type. Missing fax and dictation types use
                // the localized internal document type name, external fax uses the external type
                // list, external document types use the stored external name, and every other type
                // gets an empty string.
                switch (Type)
                {
                    case DeficiencyType.MissingInfoFax:
                    case DeficiencyType.DocumentMissingDictation:
                    case DeficiencyType.DocumentMissingDictationDual:
                        return (DocumentType.NameLocalized);

                    case DeficiencyType.ExternalMissingInfoFax:
                        return (ExternalMissingInfoDocumentTypeName);

                    case DeficiencyType.ExternalMissingDocument:
                    case DeficiencyType.ExternalDocumentReview:
                        return (ExternalDocumentName);

                    default:
                        return (string.Empty);
                }
            }
        }

        /// <summary>
        /// The Flags
        /// </summary>
        private long Flags
        {
            get
            {
                // Bit field stored in the record. `IsAnalysisServerGenerated` reads and writes one
                // flag in it through `FlagUtility`.
                return (dataObject.flags);
            }
            set
            {
                dataObject.flags = value;
            }
        }

        /// <summary>
        /// The ChartDeficiency ID
        /// </summary>
        public long ID
        {
            get { return dataObject.dfcynum; }
            set { dataObject.dfcynum = value; }
        }

        /// <summary>
        /// The Name
        /// </summary>
        public string Name
        {
            // Returns an empty string for every deficiency, so lookups by name cannot tell
            // deficiencies apart.
            get { return (string.Empty); }
        }

        /// <summary>
        /// Is the Deficiency generated by an Analysis Server
        /// </summary>
        public bool IsAnalysisServerGenerated
        {
            get
            {
                // Set when an analysis server created the deficiency. `Save` clears it when a
                // physician or secondary signer has been reassigned.
                return FlagUtility.IsFlagSet<ChartDeficiencyFlags>(Flags,
                    ChartDeficiencyFlags.AnalysisServerGenerated);
            }
            set
            {
                Flags = FlagUtility.SetFlag<ChartDeficiencyFlags>(Flags,
                    ChartDeficiencyFlags.AnalysisServerGenerated, value);
            }
        }

        /// <summary>
        /// Gets or sets the ID of the physician currently assigned to this deficiency.
        /// The physician may be in the process of correcting it.
        /// </summary>
        public long PhysicianAssignedID
        {
            get
            {
                return dataObject.physassignednum;
            }
            set
            {
                // Nothing happens unless the value changes. Example: with 5 stored, setting 7
                // captures 5 as the old ID and flags a reassignment because 5 differs from 7.
                // Setting 5 again clears the flag. On a new record (stored 0), setting 7 captures
                // 0 and raises no flag, so creation is never logged as a reassignment.
                if (dataObject.physassignednum != value)
                {
                    if (OldPhysicianAssignedID == 0)
                    {
                        OldPhysicianAssignedID = dataObject.physassignednum;
                    }

                    // Clearing the assignment to 0 leaves any earlier flag unchanged. The flag is
                    // also not raised while the current stored value is 0.
                    if (value != 0 && OldPhysicianAssignedID != 0)
                    {
                        IsPhysicianReassigned = dataObject.physassignednum != 0
                            && OldPhysicianAssignedID != value;
                    }

                    dataObject.physassignednum = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the ID of the physician who took some action on this deficiency.
        /// </summary>
        public long PhysicianCompletedID
        {
            get
            {
                return dataObject.physcompletednum;
            }
            set
            {
                dataObject.physcompletednum = value;
            }
        }

        /// <summary>
        /// Gets or sets the date on which some action was taken on this deficiency.
        /// </summary>
        public DateTime PhysicianDecisionDate
        {
            get
            {
                return dataObject.physdecisiondate;
            }
            set
            {
                dataObject.physdecisiondate = value;
            }
        }

        /// <summary>
        /// Gets or sets whether this deficiency is marked stat.
        /// </summary>
        public bool Stat
        {
            // Stored as 1 or 0; any other stored number reads as not stat.
            get { return (dataObject.stat == 1); }
            set { dataObject.stat = (value ? 1 : 0); }
        }

        /// <summary>
        /// Gets or sets the date this deficiency was associated with.
        /// For example, if this deficiency is made up of forms that were
        /// signed at 12:00 on the 15th, the desired date may be considered
        /// 12:00 on the 15th.
        /// </summary>
        public DateTime ProcedureDate
        {
            get
            {
                return dataObject.proceduredate;
            }
            set
            {
                dataObject.proceduredate = value;
            }
        }

        /// <summary>
        /// Gets or sets the ID of the person reanalyzing this deficiency.
        /// </summary>
        public long ReanalystID
        {
            get
            {
                return dataObject.reanalystnum;
            }
            set
            {
                dataObject.reanalystnum = value;
            }
        }

        /// <summary>
        /// Gets or sets the reason this deficiency was rejected.
        /// The physician may use this text to know what info is required
        /// to correct it.
        /// </summary>
        public string RejectReason
        {
            get
            {
                return dataObject.rejectreason;
            }
            set
            {
                dataObject.rejectreason = value;
            }
        }

        /// <summary>
        /// Gets or sets the ID of the resident assigned to this deficiency.
        /// The resident may be in the process of correcting it.
        /// </summary>
        public long ResidentAssignedID
        {
            get
            {
                return dataObject.resassignednum;
            }
            set
            {
                // Works like `PhysicianAssignedID` but without the check that the current value is
                // non-zero. Example: loaded with 3, set to 0 and then 9, this flags a reassignment
                // (3 differs from 9), where the physician setter would not. If 0 was loaded, the
                // first change captures 0 and the next change captures the intermediate value.
                if (dataObject.resassignednum != value)
                {
                    if (OldSecondarySignerID == 0)
                    {
                        OldSecondarySignerID = dataObject.resassignednum;
                    }

                    if (value != 0 && OldSecondarySignerID != 0)
                    {
                        IsSecondarySignerReassigned = OldSecondarySignerID != value;
                    }

                    dataObject.resassignednum = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the ID of the resident who took some action on this deficiency.
        /// </summary>
        public long ResidentCompletedID
        {
            get
            {
                return dataObject.rescompletednum;
            }
            set
            {
                dataObject.rescompletednum = value;
            }
        }

        /// <summary>
        /// Gets or sets the date on which some action was taken on this deficiency.
        /// </summary>
        public DateTime ResidentDecisionDate
        {
            get
            {
                return dataObject.resdecisiondate;
            }
            set
            {
                dataObject.resdecisiondate = value;
            }
        }

        // Publicly settable. Any assignment to `Status` overwrites it.
        public DeficiencyStatus OldStatus
        {
            get { return _oldStatus; }
            set { _oldStatus = value; }
        }

        /// <summary>
        /// Gets or sets the status of this deficiency.
        /// </summary>
        public DeficiencyStatus Status
        {
            get
            {
                return (DeficiencyStatus)(dataObject.dfcystatus);
            }
            set
            {
                // Records the prior stored status on every assignment, even when the value is
                // unchanged. Assigning the same status twice therefore makes `OldStatus` equal to
                // the current status.
                _oldStatus = (DeficiencyStatus)(dataObject.dfcystatus);
                dataObject.dfcystatus = (long)value;
            }
        }

        /// <summary>
        /// Gets the status represented by its abbreviation.
        /// </summary>
        public string StatusAbbreviation
        {
            get
            {
                // Short labels for listings and XML. Unknown and Accepted map to an empty string,
                // and any other status throws.
                switch (Status)
                {
                    case DeficiencyStatus.Completed: return ("Comp");
                    case DeficiencyStatus.AcceptedWithRevision: return ("AccRes");
                    case DeficiencyStatus.Pending: return ("Pend");
                    case DeficiencyStatus.Rejected: return ("Rej");
                    case DeficiencyStatus.Confirmed: return ("Conf");
                    case DeficiencyStatus.Unknown:
                    case DeficiencyStatus.Accepted:
                        return (string.Empty);

                    default:
                        throw new MedicalRecordsInvalidOptionException("Invalid deficiency status.");
                }
            }
        }
     
        /// <summary>
        /// Gets or sets the type of this deficiency.
        /// </summary>
        public DeficiencyType Type
        {
          get { return (DeficiencyType)(dataObject.dfcytype); }
          set { dataObject.dfcytype = (long)value; }
        }

        /// <summary>
        /// Gets the deficiency type represented by its abbreviation.
        /// </summary>
        public string TypeAbbreviation
        {
            get
            {
                // Passes `IsPhysicianQuery`, which is always false for chart deficiencies.
                return (Deficiency.GetDeficiencyTypeAbbreviation(Type, IsPhysicianQuery));
            }
        }

        /// <summary>
        /// Returns if the current type is an external deficiency.
        /// </summary>
        public bool IsExternal
        {
            get
            {
                // Exactly three types count as external; `DocumentTypeName` and
                // `FromAggregateQueryWithExternalDeficiencies` treat them specially.
                switch (Type)
                {
                    case DeficiencyType.ExternalMissingInfoFax:
                    case DeficiencyType.ExternalMissingDocument:
                    case DeficiencyType.ExternalDocumentReview:
                        return true;
                    default:
                        return false;
                }
            }
        }

        public bool IsSigned
        {
            get
            {
                // Counts as signed only for Completed, Confirmed or Accepted, and only when a
                // completing physician or resident ID is recorded. `AcceptedWithRevision` is never
                // counted as signed.
                switch (Status)
                {
                    case DeficiencyStatus.Completed:
                    case DeficiencyStatus.Confirmed:
                    case DeficiencyStatus.Accepted:
                        var hasValidSigner = PhysicianCompletedID != 0 || ResidentCompletedID != 0;
                        if (hasValidSigner)
                        {
                            return true;
                        }

                        break;
                }

                return false;
            }
        }

        /// <summary>
        /// Returns whether or not this deficiency is a physician query.
        /// </summary>
        public bool IsPhysicianQuery
        {
            get { return false; }
        }

        public string DictationJobID
        {
            get { return dataObject.dictationjobid; }
            set { dataObject.dictationjobid = value; }
        }

        /// <summary>
        /// Used to track if the physician has been reassigned to flag the deficiency as not automatically generated.
        /// </summary>
        private bool IsPhysicianReassigned
        {
            get
            {
                return _isPhysicianReassigned;
            }
            set
            {
                _isPhysicianReassigned = value;
            }
        }

        /// <summary>
        /// Used to track if the secondary signer has been reassigned to flag the deficiency as not automatically generated.
        /// </summary>
        private bool IsSecondarySignerReassigned
        {
            get
            {
                return _isSecondarySignerReassigned;
            }
            set
            {
                _isSecondarySignerReassigned = value;
            }
        }

        /// <summary>
        /// This will store the orginal secondary SIgner identifier.
        /// </summary>
        private long OldSecondarySignerID
        {
            get
            {
                return _oldSecondarySignerID;
            }
            set
            {
                _oldSecondarySignerID = value;
            }
        }

        /// <summary>
        /// This will store the orginal Physician Assigned identifier.
        /// </summary>
        private long OldPhysicianAssignedID
        {
            get
            {
                return _oldPhysicianAssignedID;
            }
            set
            {
                _oldPhysicianAssignedID = value;
            }
        }

        public DateTime ReviewDate
        {
            get { return dataObject.reviewdate; }
            set { dataObject.reviewdate = value; }
        }

        public long ReviewUserID
        {
            get { return dataObject.reviewusernum; }
            set { dataObject.reviewusernum = value; }
        }

        public ReviewStatus ReviewStatus
        {
            get { return (ReviewStatus)(dataObject.reviewstatus); }
            // The enum is stored as its 64-bit numeric value.
            set { dataObject.reviewstatus = Convert.ToInt64(value); }
        }

        /// <summary>
        /// Enumeration value indicating the current display status of the deficiency
        /// for UI purposes
        /// </summary>
        public DeficiencyDisplayStatus DisplayStatus
        {
            get
            {
                // Statuses not listed (Unknown, Accepted) leave the result at `None`.
                var deficiencyStatus = DeficiencyDisplayStatus.None;

                switch (this.Status)
                {
                    case DeficiencyStatus.Completed:
                        deficiencyStatus = DeficiencyDisplayStatus.Complete;
                        break;

                    case DeficiencyStatus.Pending:
                        // Pending and AcceptedWithRevision show as NeedsReview when review is
                        // outstanding and as Pending otherwise. `MarkAsReviewedAndAccepted` moves
                        // them back to Pending display.
                        if (this.ReviewStatus == ReviewStatus.NeedsReview)
                        {
                            deficiencyStatus = DeficiencyDisplayStatus.NeedsReview;
                        }
                        else
                        {
                            deficiencyStatus = DeficiencyDisplayStatus.Pending;
                        }

                        break;

                    case DeficiencyStatus.AcceptedWithRevision:
                        if (this.ReviewStatus == ReviewStatus.NeedsReview)
                        {
                            deficiencyStatus = DeficiencyDisplayStatus.NeedsReview;
                        }
                        else
                        {
                            deficiencyStatus = DeficiencyDisplayStatus.Pending;
                        }

                        break;

                    case DeficiencyStatus.Rejected:
                        deficiencyStatus = DeficiencyDisplayStatus.Rejected;
                        break;

                    case DeficiencyStatus.Confirmed:
                        deficiencyStatus = DeficiencyDisplayStatus.Confirmed;
                        break;
                }

                return deficiencyStatus;
            }
        }
        #endregion Interface properties
        #endregion Properties

        #region Methods
        #region Static Methods

        /// <summary>
        /// Returns the pending deficiencies for a physician.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="physicianID"></param>
        /// <returns></returns>
        public static ChartDeficiencyList GetPendingDeficienciesForPhysician(Session session, long physicianID)
        {
            // Each static query below creates a data-access object bound to the caller's session
            // and returns its result unchanged.
            ChartDeficiencyDataAccess dataAccess = new ChartDeficiencyDataAccess(session);
            return (dataAccess.GetPendingDeficienciesForPhysician(physicianID));
        }

        /// <summary>
        /// Returns a list of deficiencies for the Reanalysis Deficiency View.
        /// </summary>
        public static List<IDeficiency> GetDeficienciesForReanalysisDeficiencyView(Session session)
        {
            // This overload returns every row for the reanalysis view as `IDeficiency`. The
            // chart-ID overload below returns a `ChartDeficiencyList` for one chart.
            ChartDeficiencyDataAccess dataAccess = new ChartDeficiencyDataAccess(session);
            return (dataAccess.GetDeficienciesForReanalysisDeficiencyView());
        }

        /// <summary>
        /// Returns the count of deficiencies for the Reanalysis Deficiency View.
        /// </summary>
        public static long GetDeficienciesForReanalysisDeficiencyViewCount(Session session)
        {
            ChartDeficiencyDataAccess dataAccess = new ChartDeficiencyDataAccess(session);
            return (dataAccess.GetDeficienciesForReanalysisDeficiencyViewCount());
        }

        /// <summary>
        /// Returns the number of unassigned deficiencies for the Reanalysis Deficiency View.
        /// </summary>
        public static long GetUnassignedDeficienciesForReanalysisDeficiencyViewCount(Session session)
        {
            ChartDeficiencyDataAccess dataAccess = new ChartDeficiencyDataAccess(session);
            return (dataAccess.GetUnassignedDeficienciesForReanalysisDeficiencyViewCount());
        }

        /// <summary>
        /// Returns a deficiency list for Reanalysis Deficiency View.
        /// </summary>
        public static ChartDeficiencyList GetDeficienciesForReanalysisDeficiencyView(Session session, long chartID)
        {
            ChartDeficiencyDataAccess dataAccess = new ChartDeficiencyDataAccess(session);
            return dataAccess.GetDeficienciesForReanalysisDeficiencyView(chartID);
        }

        /// <summary>
        /// Returns a ChartDeficiency object for Reanalysis Deficiency View.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="deficiencyID"></param>
        /// <returns></returns>
        public static ChartDeficiency GetDeficiencyInReanalysisDeficiencyView(Session session, long deficiencyID)
        {
            ChartDeficiencyDataAccess dataAccess = new ChartDeficiencyDataAccess(session);
            return dataAccess.GetDeficiencyInReanalysisDeficiencyView(deficiencyID);
        }

        /// <summary>
        /// Updates unassigned deficiencies using deficiency ID and user ID
        /// </summary>
        /// <param name="session"></param>
        /// <param name="unassignedDeficiencyIDs"></param>
        public static void UpdateUnassignedDeficiencies(Session session, List<long> unassignedDeficiencyIDs, long userID)
        {
            ChartDeficiencyDataAccess dataAccess = new ChartDeficiencyDataAccess(session);
            // Assigns the listed unassigned deficiencies to the given user in one data-access
            // call. An empty list is passed through as is.
            dataAccess.UpdateUnassignedDeficiencies(unassignedDeficiencyIDs, userID);
        }

        /// <summary>
        /// Assign unassigned deficiencies for chart to reanalyst.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="chartID"></param>
        /// <returns></returns>
        public static long AssignDeficienciesToReanalyst(Session session, long chartID, long userID)
        {
            ChartDeficiencyDataAccess dataAccess = new ChartDeficiencyDataAccess(session);
            // Returns the data layer's result for assigning a chart's unassigned deficiencies to
            // the given reanalyst.
            return dataAccess.AssignDeficienciesToReanalyst(chartID, userID);
        }

        /// <summary>
        /// Gets unassigned deficiency count for a chart.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="chartID"></param>
        /// <returns></returns>
        public static long GetUnassignedDeficiencyCount(Session session, long chartID)
        {
            ChartDeficiencyDataAccess dataAccess = new ChartDeficiencyDataAccess(session);
            return dataAccess.GetUnassignedDeficiencyCount(chartID);
        }

        /// <summary>
        /// Gets list of unassigned deficiencies for a chart.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="chartID"></param>
        /// <returns></returns>
        public static ChartDeficiencyList GetUnassignedDeficiencies(Session session, long chartID)
        {
            ChartDeficiencyDataAccess dataAccess = new ChartDeficiencyDataAccess(session);
            return dataAccess.GetUnassignedDeficiencies(chartID);
        }

        /// <summary>
        /// Constructs a ChartDeficiency object given an ID.
        /// </summary>
        /// <param name="session">The Session to use for the retrieval</param>
        /// <param name="deficiencyID">The deficiency ID to retrieve</param>
        /// <returns>An ChartDeficiency with all of its attributes (a two-hit).</returns>
        public static ChartDeficiency GetDeficiency(Session session, long deficiencyID)
        {
            ChartDeficiencyDataAccess dataAccess = new ChartDeficiencyDataAccess(session);
            return (dataAccess.GetDeficiency(deficiencyID));
        }
        
        /// <summary>
        /// Constructs a ChartDeficiency object given an ID, operating off of
        /// the last chart id.
        /// </summary>
        /// <param name="session">The Session to use For the retrieval</param>
        /// <param name="deficiencyID">The deficiency ID to retrieve</param>
        /// <returns>An ChartDeficiency with all of its attributes (a four-hitter).'</returns>
        public static ChartDeficiency GetDeficiencyWithChart(Session session, long deficiencyID)
        {
            // When external deficiencies are enabled for the data source, the external query is
            // used so the external document name is filled in as well.
            if (MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName).EnableExternalDeficiencies)
            {
                return GetExternalDeficiency(session, deficiencyID);
            }

            ChartDeficiencyDataAccess dataAccess = new ChartDeficiencyDataAccess(session);
            return (dataAccess.GetDeficiencyWithChart(deficiencyID));
        }

        /// <summary>
        /// Providing the same parameters to other GetDeficiency overloads, this one
        /// will also return any external document type information with it
        /// The other operations are still in place for speed boosts
        /// </summary>
        /// <param name="session">The Session to use for the retrieval</param>
        /// <param name="deficiencyID">The deficiency ID to retrieve</param>
        /// <returns>An ChartDeficiency with all of its attributes (a four-hitter).'</returns>
        public static ChartDeficiency GetExternalDeficiency(Session session, long deficiencyID)
        {
            ChartDeficiencyDataAccess dataAccess = new ChartDeficiencyDataAccess(session);
            return (dataAccess.GetExternalDeficiency(deficiencyID));
        }

        /// <summary>
        /// Retrieves all deficiencies assigned to this physician's residents for a specific
        /// document type.  This is useful in order to determine if an autocompleting deficiency
        /// should be matched to the document type before signing.
        /// </summary>
        /// <param name="session">Session identifying the user and system.</param>
        /// <param name="chartID">The chart to check against.</param>
        /// <param name="documentTypeID">The DocumentType ID to check against.</param>
        /// <param name="assignedPhysician">The physician whose deficiency plans you need to check against.</param>
        /// <returns>A ChartDeficiencyList of ChartDeficiencies assigned to this physician's residents that match
        /// the provided document type ID</returns>
        public static ChartDeficiencyList GetAutoCompleteDeficiencies(Session session, long chartID, long documentTypeID, Physician assignedPhysician)
        {
            ChartDeficiencyDataAccess dataAccess = new ChartDeficiencyDataAccess(session);
            // Returns candidates for `AutoCompleteDeficiencies`, which then narrows them by
            // secondary signer.
            return dataAccess.GetAutoCompleteDeficiencies(chartID, documentTypeID, assignedPhysician);
        }

        private static long GetReanalystIDForNewDeficiency(Session session)
        {
            var settings = MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName);
            // The current user becomes the reanalyst only when auto-assignment and
            // deficiency-based reanalysis are both enabled and the user holds the Reanalyze
            // privilege; otherwise 0 means unassigned.
            if (settings.AutoAssignReanalyst &&
                settings.UseDeficiencyBasedReanalysis &&
                Privilege.HasPrivilege(session, MedicalRecordsPrivilegeType.Reanalyze))
            {
                return session.User.ID;
            }
            return 0;
        }

        public static long CreateExternalDeficiency(Session session, long chartID, long assignedPhysicianID, string message, SynchronizeDeficiency synchDfcy)
        {
            // A zero chart or physician ID or a null message throws before anything is read or
            // written.
            Guard.VerifyArgumentNotZero(chartID, "chartID");
            Guard.VerifyArgumentNotZero(assignedPhysicianID, "assignedPhysicianID");
            Guard.VerifyArgumentNotNull(message, "message");

            // Loaded to decide whether the ID belongs to a resident, which routes it to the
            // resident or the physician assignment below.
            var physician = Physician.FromID(session, assignedPhysicianID, preloadCoveringPhysician: true);

            // The initializer sets `Status` before `ChartID` and the assignment properties.
            // Because the record is new, the assignment setters capture 0 as the old ID and raise
            // no reassignment flag.
            ChartDeficiency def = new ChartDeficiency
            {
                SessionObject = session,
                Status = DeficiencyStatus.Pending,
                DateAdded = System.DateTime.Now,
                ProcedureDate = BelviZaEmptyTime.Value,
                Type = synchDfcy.DeficiencyType,
                ChartID = chartID,
                DeficiencyMessage = message,

                PhysicianCompletedID = 0,
                PhysicianDecisionDate = BelviZaEmptyTime.Value,
                ResidentCompletedID = 0,
                ResidentDecisionDate = BelviZaEmptyTime.Value,
                DateReanalyzed = BelviZaEmptyTime.Value,
                RejectReason = string.Empty,
                AnalystID = 0,
                ReanalystID = 0,

                PhysicianAssignedID = physician.IsResident ? 0 : assignedPhysicianID,
                ResidentAssignedID = physician.IsResident ? assignedPhysicianID : 0
            };

            // A synchronised creation date replaces the current time so the deficiency keeps its
            // source date.
            if (synchDfcy.DateAdded.HasValue)
            {
                def.DateAdded = synchDfcy.DateAdded.Value;
            }

            // Logging and the completion update follow `Save`, so they run only if `Save` returns
            // without throwing.
            def.Save();

            DeficiencyTransactionLogExtensions.LogCreated(def);
            // Puts the assigned physician's analysis for this chart into completion, including
            // when the ID was routed to the resident field.
            ChartAnalysis.SetCompletion(session, chartID, assignedPhysicianID);
            // The caller receives the ID as read from the deficiency after saving.
            return def.ID;
        }

        /// <summary>
        /// Create a ChartDeficiency that represents a missing upload-a-fax document.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="chartID"></param>
        /// <param name="assignedPhysicianID"></param>
        /// <param name="documentTypeID"></param>
        /// <param name="message"></param>
        public static void CreateMissingDocumentDeficiency(Session session, long chartID, long assignedPhysicianID,
            long documentTypeID, string message, bool isAutoCreatedDeficiency)
        {
            // Unlike the external variant, this also requires a non-zero document type.
            Guard.VerifyArgumentNotZero(chartID, "chartID");
            Guard.VerifyArgumentNotZero(assignedPhysicianID, "assignedPhysicianID");
            Guard.VerifyArgumentNotZero(documentTypeID, "documentTypeID");
            Guard.VerifyArgumentNotNull(message, "message");

            var physician = Physician.FromID(session, assignedPhysicianID, preloadCoveringPhysician: true);

            ChartDeficiency def = new ChartDeficiency
            {
                SessionObject = session,
                Status = DeficiencyStatus.Pending,
                DateAdded = System.DateTime.Now,
                ProcedureDate = BelviZaEmptyTime.Value,
                Type = DeficiencyType.MissingInfoFax,
                ChartID = chartID,
                DeficiencyMessage = message,
                DocumentTypeID = documentTypeID,

                PhysicianCompletedID = 0,
                PhysicianDecisionDate = BelviZaEmptyTime.Value,
                ResidentCompletedID = 0,
                ResidentDecisionDate = BelviZaEmptyTime.Value,
                DateReanalyzed = BelviZaEmptyTime.Value,
                RejectReason = string.Empty,

                PhysicianAssignedID = physician.IsResident ? 0 : assignedPhysicianID,
                ResidentAssignedID = physician.IsResident ? assignedPhysicianID : 0
            };

            // Automatically created deficiencies carry no analyst or reanalyst. Manual ones record
            // the current user as analyst and may also assign the user as reanalyst.
            if (isAutoCreatedDeficiency)
            {
                def.AnalystID = 0;
                def.ReanalystID = 0;
            }
            else
            {
                def.AnalystID = session.User.ID;
                long reanalystID = ChartDeficiency.GetReanalystIDForNewDeficiency(session);
                def.ReanalystID = reanalystID;
            }

            def.Save();

            DeficiencyTransactionLogExtensions.LogCreated(def);
            ChartAnalysis.SetCompletion(session, chartID, assignedPhysicianID);
        }

        /// <summary>
        /// Create a ChartDeficiency that represents a Missing Dictation type for a single physician.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="chartID"></param>
        /// <param name="assignedPhysicianID"></param>
        /// <param name="documentTypeID"></param>
        /// <param name="procedureDate"></param>
        /// <param name="message"></param>
        /// <param name="dictationJobID"></param>
        /// <param name="isAutoCreatedDeficiency"></param>
        public static void CreateMissingDictationDeficiency(Session session, long chartID, long assignedPhysicianID,
            long documentTypeID, DateTime procedureDate, string message, string dictationJobID, bool isAutoCreatedDeficiency)
        {
            // `dictationJobID` is not checked and is stored as given. The procedure date comes
            // from the caller instead of the empty-time marker.
            Guard.VerifyArgumentNotZero(chartID, "chartID");
            Guard.VerifyArgumentNotZero(assignedPhysicianID, "assignedPhysicianID");
            Guard.VerifyArgumentNotZero(documentTypeID, "documentTypeID");
            Guard.VerifyArgumentNotNull(message, "message");

            var physician = Physician.FromID(session, assignedPhysicianID, preloadCoveringPhysician: true);

            ChartDeficiency def = new ChartDeficiency
            {
                SessionObject = session,
                Status = DeficiencyStatus.Pending,
                DateAdded = System.DateTime.Now,
                ProcedureDate = procedureDate,
                Type = DeficiencyType.DocumentMissingDictation,
                DictationJobID = dictationJobID,
                ChartID = chartID,
                DeficiencyMessage = message,
                DocumentTypeID = documentTypeID,

                PhysicianCompletedID = 0,
                PhysicianDecisionDate = BelviZaEmptyTime.Value,
                ResidentCompletedID = 0,
                ResidentDecisionDate = BelviZaEmptyTime.Value,
                DateReanalyzed = BelviZaEmptyTime.Value,
                RejectReason = string.Empty,

                PhysicianAssignedID = physician.IsResident ? 0 : assignedPhysicianID,
                ResidentAssignedID = physician.IsResident ? assignedPhysicianID : 0
            };

            if (isAutoCreatedDeficiency)
            {
                def.AnalystID = 0;
                def.ReanalystID = 0;
            }
            else
            {
                def.AnalystID = session.User.ID;
                long reanalystID = ChartDeficiency.GetReanalystIDForNewDeficiency(session);
                def.ReanalystID = reanalystID;
            }

            def.Save();

            DeficiencyTransactionLogExtensions.LogCreated(def);
            ChartAnalysis.SetCompletion(session, chartID, assignedPhysicianID);
        }

        /// <summary>
        /// Create a ChartDeficiency that represents a Missing Dictation type for both physician and second signer.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="chartID"></param>
        /// <param name="assignedPhysicianID"></param>
        /// <param name="secondarySignerID"></param>
        /// <param name="documentTypeID"></param>
        /// <param name="procedureDate"></param>
        /// <param name="message"></param>
        /// <param name="dictationJobID"></param>
        /// <param name="isAutoCreatedDeficiency"></param>
        public static void CreateMissingDictationDualDeficiency(Session session, long chartID, long assignedPhysicianID,
            long secondarySignerID, long documentTypeID, DateTime procedureDate, string message, string dictationJobID, bool isAutoCreatedDeficiency)
        {
            Guard.VerifyArgumentNotZero(chartID, "chartID");
            Guard.VerifyArgumentNotZero(assignedPhysicianID, "assignedPhysicianID");
            Guard.VerifyArgumentNotZero(secondarySignerID, "secondarySignerID");
            Guard.VerifyArgumentNotZero(documentTypeID, "documentTypeID");
            Guard.VerifyArgumentNotNull(message, "message");

            // No physician lookup is done here: the first ID always becomes the physician
            // assignment and the second the resident assignment, whatever their roles.
            ChartDeficiency def = new ChartDeficiency
            {
                SessionObject = session,
                Status = DeficiencyStatus.Pending,
                DateAdded = System.DateTime.Now,
                ProcedureDate = procedureDate,
                Type = DeficiencyType.DocumentMissingDictationDual,
                DictationJobID = dictationJobID,
                ChartID = chartID,
                DeficiencyMessage = message,

                PhysicianAssignedID = assignedPhysicianID,
                ResidentAssignedID = secondarySignerID,
                DocumentTypeID = documentTypeID,

                PhysicianCompletedID = 0,
                PhysicianDecisionDate = BelviZaEmptyTime.Value,
                ResidentCompletedID = 0,
                ResidentDecisionDate = BelviZaEmptyTime.Value,
                DateReanalyzed = BelviZaEmptyTime.Value,
                RejectReason = string.Empty
            };

            if (isAutoCreatedDeficiency)
            {
                def.AnalystID = 0;
                def.ReanalystID = 0;
            }
            else
            {
                def.AnalystID = session.User.ID;
                long reanalystID = ChartDeficiency.GetReanalystIDForNewDeficiency(session);
                def.ReanalystID = reanalystID;
            }

            def.Save();

            DeficiencyTransactionLogExtensions.LogCreated(def);
            ChartAnalysis.SetCompletion(session, chartID, assignedPhysicianID);

            // The guard rejects 0, so this skips only negative IDs. For example, with secondary
            // signer -4 only the assigned physician's completion is set.
            if (secondarySignerID > 0)
            {
                ChartAnalysis.SetCompletion(session, chartID, secondarySignerID);
            }
        }

        public static IEnumerable<long> GetChartIDsForCoverPhysicianDeficiencyFilter(Session session, ChartList charts, long physicianID)
        {
            ChartDeficiencyDataAccess dataAccess = new ChartDeficiencyDataAccess(session);
            // Returns the IDs from the given charts for which the data layer finds deficiencies
            // matching the physician for the cover-physician filter.
            return dataAccess.GetChartIDsForCoverPhysicianDeficiencyFilter(charts, physicianID);
        }
        #endregion Static Methods

        #region Instance Methods
        /// <summary>
        /// Autocompletes deficiencies for the document type. The deficiencies must match
        /// assigned resident, if exists, and document type.
        /// </summary>
        /// <param name="chart">Chart that the document is on</param>
        /// <param name="document">Document that was added to the chart</param>
        internal static void AutoCompleteDeficiencies(
            Chart chart,
            Document document)
        {
            // Every failure is written to the error viewer and swallowed, so adding a document
            // never fails because of auto-completion.
            try
            {
                // Nothing happens unless the document's type is configured to auto-complete on
                // this chart.
                if (ManualCompleteDocumentTypeRule.IsAutoCompleteDocumentType(chart.Session, chart, document))
                {
                    List<Physician> physicians = MedicalRecordsDocument.GetResponsiblePhysicians(chart.Session, document);

                    List<ChartDeficiency> deficienciesMatchingResident = new List<ChartDeficiency>();
                    // Starts as an empty placeholder. When the document has neither one nor two
                    // responsible physicians, the match list stays empty and nothing is accepted.
                    Physician assignedPhysician = new Physician();
                    Physician secondarySigner = null;

                    //can only be one physican when there are two physicans responsible on a document we need to find both
                    //otherwise we return unsuitable length error
                    if (physicians.Count == 1)
                    {
                        assignedPhysician = physicians.First();
                        deficienciesMatchingResident = GetAutoCompleteDeficiencies(chart.Session, chart.ID, document.DocumentTypeID, assignedPhysician).ToList();
                    }
                    else if(physicians.Count == 2)
                    {
                        // With two responsible physicians, one must be a non-resident and one a
                        // resident. Two residents, for example, leave `assignedPhysician` null and
                        // skip the query.
                        assignedPhysician = physicians.FirstOrDefault(p => !p.IsResident);
                        secondarySigner = physicians.FirstOrDefault(p => p.IsResident);

                        if (assignedPhysician != null && secondarySigner != null)
                        {
                            // Keeps only the candidates whose resident assignment is this
                            // document's resident.
                            deficienciesMatchingResident = GetAutoCompleteDeficiencies(chart.Session, chart.ID, document.DocumentTypeID, assignedPhysician).Where(d => d.ResidentAssignedID == secondarySigner.ID).ToList();
                        }
                    }

                    // Accepts when there is exactly one match, or when there are several and the
                    // facility allows completing one of them. Either way the first match in list
                    // order is used.
                    if (deficienciesMatchingResident.Count == 1 ||
                        (deficienciesMatchingResident.Count > 1 &&
                        chart.Facility.AutoCompleteOneDeficiencyIfMultipleFound))
                    {
                        if (secondarySigner != null)
                        {
                            // The resident accepts before the assigned physician, both
                            // non-covering.
                            secondarySigner.AcceptDeficiency(deficienciesMatchingResident.First(), false, chart.Session);
                        }

                        assignedPhysician.AcceptDeficiency(deficienciesMatchingResident.First(), false, chart.Session);
                    }
                    else if (deficienciesMatchingResident.Count > 1)
                    {
                        // With several matches and no permission to pick one, nothing is accepted
                        // and the first match is recorded in the exception log. With zero matches
                        // nothing is done.
                        DeficiencyExceptionLog.Insert(
                            chart.Session,
                            deficienciesMatchingResident.First(),
                            "Multiple deficiencies were found with the matching criteria.");
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
            }
        }

        /// <summary>
        /// Resubmits this deficiency. If the deficiency has been rejected, its status will be reset.
        /// Otherwise a completed or confirmed deficiency is cloned and the ID of the new
        /// pending deficiency is returned.
        /// </summary>
        /// <returns></returns>
        public long Resubmit()
        {
            // A rejected deficiency is reset in place and keeps its ID. Otherwise a completed or
            // confirmed one is cloned, and the clone's ID is returned. For any other status the
            // clone step only writes an error and the original ID comes back.
            long deficiencyID = ID;
            if (DeficiencyStatus.Rejected == Status)
            {
                ResetToCompletion();
            }
            else
            {
                deficiencyID = cloneResubmittedDeficiency();
            }
            // Logged against this deficiency's own ID in every branch, even when the clone step
            // declined.
            new DeficiencyTransactionLog(Session, ChartID, DeficiencyTransactionLogAction.DeficiencyResubmitted)
                {
                    DeficiencyID = ID
                }.Save();

            return deficiencyID;
        }
        /// <summary>
        /// Update the review status, user, and date on a ChartDeficiency
        /// </summary>
        /// <param name="reviewingUserID"></param>
        public void MarkAsReviewedAndAccepted(long reviewingUserID)
        {
            // Saves through `Save`, so any pending status or reassignment handling also runs here.
            ReviewStatus = ReviewStatus.ReviewAccepted;
            ReviewUserID = reviewingUserID;
            ReviewDate = System.DateTime.Now;
            Save();
        }

        /// <summary>
        /// Deletes the selected deficiency.
        /// </summary>
        public void DeleteChartDeficiencyForcibly()
        {
            // Skips the status check, so completed or confirmed deficiencies can be removed. The
            // flag is also passed on to the hold cleanup.
            Delete(true);
        }

        /// <summary>
        /// Delete the chart deficiency.
        /// </summary>
        public bool Delete()
        {
            return Delete(false);
        }

        /// <summary>
        /// Delete the chart deficiency.
        /// </summary>
        private bool Delete(bool forciblyDelete)
        {
            if (!forciblyDelete)
            {
                // Refuses Completed, Confirmed and AcceptedWithRevision deficiencies by throwing
                // before any change.
                CheckStatusBeforeDelete();
            }

            ChartDeficiencyDataAccess dataAccess = new ChartDeficiencyDataAccess(Session);
            // Deleted first; the log entry below still records the assignees, the type and its
            // abbreviation from the in-memory values.
            dataAccess.Delete(this);

            new DeficiencyTransactionLog(Session, ChartID, DeficiencyTransactionLogAction.DeficiencyDeleted)
                {
                    ExtraInfo1 = this.PhysicianAssignedID,
                    ExtraInfo2 = this.ResidentAssignedID,
                    ExtraInfo3 = (int)this.Type,
                    DeficiencyID = ID,
                    StringValue = this.TypeAbbreviation
                }.Save();

            ChartAnalysisDataAccess analysisDataAccess = new ChartAnalysisDataAccess(Session);
            ChartAnalysis chartAnalysis = null;
            // Refreshes the physician's analysis, or the resident's when no physician is assigned.
            if (PhysicianAssignedID != 0)
            {
                chartAnalysis = analysisDataAccess.GetAnalysis(ChartID, PhysicianAssignedID);
            }
            else if (ResidentAssignedID != 0)
            {
                chartAnalysis = analysisDataAccess.GetAnalysis(ChartID, ResidentAssignedID);
            }
            if (chartAnalysis != null)
            {
                chartAnalysis.UpdateOpenDeficiencyStatus();
            }

            // When both are assigned, the resident's analysis is refreshed as well. Example:
            // physician 5 and resident 9 refresh both. Physician 0 and resident 9 refresh 9 once,
            // in the branch above.
            if (PhysicianAssignedID != 0 && ResidentAssignedID > 0)
            {
                chartAnalysis = analysisDataAccess.GetAnalysis(ChartID, ResidentAssignedID);
                if (chartAnalysis != null)
                {
                    chartAnalysis.UpdateOpenDeficiencyStatus();
                }
            }

            // Removes chart holds tied to this deficiency.
            ChartHold.DeleteHoldsOnDeleteDeficiency(this.Session, this.ID, forciblyDelete);

            // Returns true whenever it returns; failures surface as exceptions.
            return true;
        }

        public void DeleteSigned()
        {
            // Chart deficiencies do not support this operation and throw on every call.
            throw new InvalidOperationException("Unable to invoke CompletedDocumentDeficiency DeleteSigned");
        }
 
        /// <summary>
        /// Reset the deficiency information (only for deficiencies that have been rejected).
        /// Resets the deficiency to be reacquired upon analysis.
        /// </summary>
        public void ResetToCompletion()
        {
            // Clears both completion records and returns the deficiency to Pending before saving.
            // Completion is then set again for each positively assigned signer.
            if (DeficiencyStatus.Rejected == Status)
            {
                Status = DeficiencyStatus.Pending;
                PhysicianCompletedID = 0;
                PhysicianDecisionDate = BelviZaEmptyTime.Value;

                ResidentCompletedID = 0;
                ResidentDecisionDate = BelviZaEmptyTime.Value;
                Save();

                if (PhysicianAssignedID > 0)
                {
                    ChartAnalysis.SetCompletion(Session, ChartID, PhysicianAssignedID);
                }

                if (ResidentAssignedID > 0)
                {
                    ChartAnalysis.SetCompletion(Session, ChartID, ResidentAssignedID);
                }
            }
            else
            {
                // For any other status nothing changes: an error is written instead of throwing,
                // so callers such as `Resubmit` carry on.
                ErrorViewerWriter.Write(-1, string.Format("Failed to reset deficiency {0}. Only rejected deficiencies may be reset.", ID));
            }
        }
        /// <summary>
        /// This method clones the current deficiency and returns the new ID
        /// Used as a resubmit operation, but allows the source deficiency to maintain its
        /// current input and status all the way through.
        /// </summary>
        /// <returns></returns>
        private long cloneResubmittedDeficiency()
        {

            long deficiencyID = ID;
            if (DeficiencyStatus.Completed == Status ||
                DeficiencyStatus.Confirmed == Status)
            {
                // `MemberwiseClone` copies the fields shallowly, so the clone shares references
                // such as the cached chart. It then gets its own copy of the data record so later
                // changes do not reach the original.
                ChartDeficiency cloned = this.MemberwiseClone() as ChartDeficiency;

                cloned.dataObject = this.dataObject.Clone() as FenteLor.chartdeficiency;
                // Marks the copy as a new record with no ID before its status and completion data
                // are reset to a fresh pending state.
                cloned.IsNew = true;
                cloned.ID = 0;

                //reset these explicitly for the clone
                cloned.Status = DeficiencyStatus.Pending;
                cloned.PhysicianCompletedID = 0;
                cloned.PhysicianDecisionDate = BelviZaEmptyTime.Value;

                cloned.ResidentCompletedID = 0;
                cloned.ResidentDecisionDate = BelviZaEmptyTime.Value;

                // The clone keeps the original reanalyst only when auto-assignment of reanalysts
                // is enabled.
                if (!MedicalSystemSettings.GetMedicalSystemSettings(Session.DataSourceName).AutoAssignReanalyst)
                {
                    cloned.ReanalystID = 0;
                }

                ChartDeficiencyDataAccess dataAccess = new ChartDeficiencyDataAccess(Session);
                // Saved directly through data access rather than `Save`, so no modified, stat or
                // reassignment handling runs for the clone.
                dataAccess.Save(cloned);
                deficiencyID = cloned.ID;
                // The original becomes Confirmed, so a resubmitted completed deficiency is closed
                // while the pending clone carries the work on.
                Status = DeficiencyStatus.Confirmed;
                dataAccess.Save(this);
                new DeficiencyTransactionLog(this.Session, ChartID, DeficiencyTransactionLogAction.DeficiencyModified)
                {
                    DeficiencyID = ID
                }.Save();

                // Passes the same ID as both the new and the old assignee, so each assignee's
                // analysis is refreshed and set back to completion.
                if (PhysicianAssignedID != 0)
                {
                    updateChartAnalysis(PhysicianAssignedID, PhysicianAssignedID);
                }

                if (ResidentAssignedID != 0)
                {
                    updateChartAnalysis(ResidentAssignedID, ResidentAssignedID);
                }
            }
            else
            {
                ErrorViewerWriter.Write(-1, string.Format("Failed to clone deficiency {0}. Only completed deficiencies may be cloned.", ID));
            }
            return deficiencyID;
        }

        /// <summary>
        /// Saves the ChartDeficiency to the database.
        /// </summary>
        public void Save()
        {

            // A record that moves from Unknown to Rejected while dirty is stored as Pending with
            // the physician's completion cleared. Example: setting `Status` to Rejected on a
            // record whose prior status was Unknown, then calling `Save`, stores Pending.
            bool statusChanged = OldStatus == DeficiencyStatus.Unknown && Status == DeficiencyStatus.Rejected && IsDirty;
            // Both checks are made before the reset below, so the columns that the reset touches
            // are not counted as user changes.
            bool modified = getIsModified();
            bool statModified = getIsStatModified();

            if (statusChanged)
            {
                PhysicianCompletedID = 0;
                PhysicianDecisionDate = BelviZaEmptyTime.Value;
                Status = DeficiencyStatus.Pending;
            }

            //If a physician or resident are reassigned, the deficiency is no longer auto generated.
            if (IsPhysicianReassigned || IsSecondarySignerReassigned)
            {
                // Cleared before the record is written, so the stored flags already show that the
                // assignment was changed by hand.
                IsAnalysisServerGenerated = false;
            }

            ChartDeficiencyDataAccess dataAccess = new ChartDeficiencyDataAccess(Session);
            dataAccess.Save(this);

            // Only message or procedure date changes on an existing record produce a "modified"
            // log entry.
            if (modified)
            {
                new DeficiencyTransactionLog(Session, ChartID, DeficiencyTransactionLogAction.DeficiencyModified)
                {
                    DeficiencyID = ID
                }.Save();
            }

            if (statModified)
            {
                logStatChanged();
            }

            // Moves chart analysis from the previous physician to the current one. The
            // reassignment itself is logged only when the physician flag is set.
            if (IsPhysicianReassigned || IsSecondarySignerReassignedAfterReject)
            {
                updateChartAnalysis(PhysicianAssignedID, OldPhysicianAssignedID);
                if (IsPhysicianReassigned)
                {
                    logReassign(DeficiencyTransactionLogAction.PhysicianReassigned, PhysicianAssignedID, OldPhysicianAssignedID);
                }
            }

            if (IsSecondarySignerReassigned)
            {
                // Refreshes the previous secondary signer's analysis, puts the new one into
                // completion and logs the old and new IDs.
                updateChartAnalysis(ResidentAssignedID, OldSecondarySignerID);
                logReassign(DeficiencyTransactionLogAction.SecondarySignerReassigned, ResidentAssignedID, OldSecondarySignerID);
            }
        }

        public void ReassignReanalyst(long userID)
        {
            // Persists through a data-access call rather than `Save`, so no status, reassignment
            // or modified-log handling runs.
            ReanalystID = userID;

            var dataAccess = new DocumentDeficiencyDataAccess(Session);
            dataAccess.Save(this);
        }

        private bool IsSecondarySignerReassignedAfterReject
        {
            get { return IsSecondarySignerReassigned && OldSecondarySignerID == 0 && OldStatus == DeficiencyStatus.Rejected; }
        }

        private void updateChartAnalysis(long physicianAssignedID, long oldPhysicianAssignedID)
        {
            // The previous assignee's analysis is refreshed first so its open-deficiency state
            // reflects the move.
            ChartAnalysis analysis = ChartAnalysis.GetAnalysis(Session, ChartID, oldPhysicianAssignedID);

            if (analysis != null)
            {
                analysis.UpdateOpenDeficiencyStatus();
            }

            bool otherDeficienciesExist = false;
            ChartAnalysisDataAccess analysisDataAccess = new ChartAnalysisDataAccess(Session);
            ChartAnalysisList physAnalysisList = analysisDataAccess.GetAnalysisList(this.ChartID);
            // If any analysis on the chart has a status numerically above 16, the new assignee is
            // just put into completion and the rest is skipped.
            for (int i = 0; i < physAnalysisList.Count; i++)
            {
                if ((int)physAnalysisList[i].Status > 16)
                {
                    otherDeficienciesExist = true;
                    break;
                }
            }
            if (otherDeficienciesExist) 
            {
                ChartAnalysis.SetCompletion(Session, ChartID, physicianAssignedID);
                return;
            }

            // Otherwise the new assignee's analysis is looked up so it can be created or reopened.
            ChartAnalysis curAnalysis = analysisDataAccess.GetAnalysis(ChartID, physicianAssignedID);
            if (null == curAnalysis)
            {
                ChartQueueTransactionLog chartQueueTransLog = new ChartQueueTransactionLog();
                chartQueueTransLog.SessionObject = this.Session;
                chartQueueTransLog.ChartID = this.ChartID;
                chartQueueTransLog.Type = ChartQueueType.Completion;
                chartQueueTransLog.AvailableTime = System.DateTime.Now;
                chartQueueTransLog.EntryTime = System.DateTime.Now;
                chartQueueTransLog.ExitTime = BelviZaEmptyTime.Value;
                chartQueueTransLog.UserID = Session.User.ID;
                chartQueueTransLog.Flags = 0;

                // Inserted first because the new analysis row stores this log entry's ID in
                // `LogID`.
                chartQueueTransLog.Insert();

                //retrieve the newly inserted recordID
                ChartAnalysis newChartAnalysis = new ChartAnalysis();
                newChartAnalysis.AnalystID = 0;
                newChartAnalysis.ChartID = ChartID;
                newChartAnalysis.LogID = chartQueueTransLog.ID;
                newChartAnalysis.DateAdded = System.DateTime.Now;
                newChartAnalysis.DateAnalyzed = BelviZaEmptyTime.Value;
                newChartAnalysis.DateAvailableToPhysician = System.DateTime.Now;
                newChartAnalysis.DateReanalyzed = BelviZaEmptyTime.Value;
                newChartAnalysis.OpenDeficiencies = true;
                newChartAnalysis.PhysicianID = physicianAssignedID;
                newChartAnalysis.ReanalystID = 0;
                newChartAnalysis.SessionObject = this.Session;
                // The new analysis starts in `PreanalysisCompletion` with open deficiencies,
                // available to the physician now and not yet analysed.
                newChartAnalysis.Status = ChartAnalysisStatus.PreanalysisCompletion;
                newChartAnalysis.MRControlSystem = Convert.ToInt64(MedicalControlSystem.MRMS);
                analysisDataAccess.Insert(newChartAnalysis);
            }
            else
            {
                // An existing analysis already past preanalysis or in reanalysis is moved back to
                // `PreanalysisCompletion` with open deficiencies. Analyses in other states are
                // left as they are.
                if (curAnalysis.Status == ChartAnalysisStatus.PreanalysisPostCompletion ||
                    curAnalysis.Status == ChartAnalysisStatus.PostChartCompletion ||
                    curAnalysis.Status == ChartAnalysisStatus.Reanalysis ||
                    curAnalysis.Status == ChartAnalysisStatus.ReanalysisInProgress ||
                    curAnalysis.Status == ChartAnalysisStatus.ReanalysisComplete ||
                    curAnalysis.Status == ChartAnalysisStatus.PreanalysisCompleted)
                {
                    bool openDeficiencies = true;
                    analysisDataAccess.UpdateAnalysis_Status(ChartID, curAnalysis.AnalystID, curAnalysis.ReanalystID, curAnalysis.Status, ChartAnalysisStatus.PreanalysisCompletion, openDeficiencies, physicianAssignedID);
                }
            }
        }

        public void Accept(Physician physician)
        {
            // A resident never accepts as covering. A non-resident covers whenever the logged-in
            // user is not the assigned physician. Example: user 12 accepting for assigned
            // physician 5 counts as covering.
            bool isCovering = false;
            if(!physician.IsResident)
            {
                isCovering = !(Session.User.ID == PhysicianAssignedID);
            }

            Accept(physician, isCovering);
        }

        public void Accept(Physician physician, bool isCovering)
        {
            // Throws unless the status is ready for completion; the physician object performs the
            // acceptance itself.
            CheckStatusBeforeAccept();
            physician.AcceptDeficiency(this, isCovering, Session);
        }

        public void AcceptDictationAsProxy()
        {
            // Proxy acceptance is limited to the two missing-dictation types; anything else throws
            // before any change.
            if (DeficiencyType.DocumentMissingDictation != Type
                && DeficiencyType.DocumentMissingDictationDual != Type)
            {
                throw new MedicalRecordsException(
                    "Proxy users are not allowed to accept non-dictation deficiencies.");
            }

            // The review is marked accepted and saved before the acceptance. The assigned
            // physician then accepts, not covering, whoever the proxy is.
            MarkAsReviewedAndAccepted(Session.User.ID);

            var physician = Physician.FromID(Session, PhysicianAssignedID, preloadCoveringPhysician: true);

            Accept(physician, isCovering: false);
        }

        public void Reject(Physician physician, string reason, bool isCovering)
        {
            // Same readiness check as acceptance, with its own message. The physician object
            // records the rejection and reason.
            CheckStatusBeforeReject();
            physician.RejectDeficiency(this, reason, isCovering, Session);
        }

        public void Confirm()
        {
            // Only a Completed deficiency can be confirmed. The status is saved through `Save`
            // before the confirmation log entry is written.
            CheckStatusBeforeConfirm();

            Status = DeficiencyStatus.Confirmed;

            Save();

            new DeficiencyTransactionLog(Session, ChartID, DeficiencyTransactionLogAction.DeficiencyConfirmed)
                {
                    DeficiencyID = ID
                }.Save();
        }

        public void MarkStat(bool resubmitRejectedDeficiency)
        {
            // A rejected deficiency is reopened only when the caller asks. Example: with
            // `resubmitRejectedDeficiency` false it stays Rejected and only gains the stat mark.
            bool resetRejectedDeficiency = (Status == DeficiencyStatus.Rejected) && resubmitRejectedDeficiency;
            if (resetRejectedDeficiency)
            {
                PhysicianCompletedID = 0;
                PhysicianDecisionDate = BelviZaEmptyTime.Value;
                ResidentCompletedID = 0;
                ResidentDecisionDate = BelviZaEmptyTime.Value;
                Status = DeficiencyStatus.Pending;
            }

            Stat = true;
            // Uses the plain `save`, so `Save`'s rejection reset, reassignment handling and
            // modified logging are skipped. The stat change is logged explicitly instead.
            save();
            logStatChanged();

            // Completion is set again only for signers of a deficiency that was just reopened.
            if (resetRejectedDeficiency)
            {
                if (PhysicianAssignedID != 0)
                {
                    ChartAnalysis.SetCompletion(Session, ChartID, PhysicianAssignedID);
                }
                if (ResidentAssignedID != 0)
                {
                    ChartAnalysis.SetCompletion(Session, ChartID, ResidentAssignedID);
                }
            }
        }

        public void ClearStat()
        {
            Stat = false;
            // Logs a stat-clear entry even when the deficiency was not stat.
            save();
            logStatChanged();
        }

        public void UpdateDeficiencyMessage()
        {
            ChartDeficiencyDataAccess dataAccess = new ChartDeficiencyDataAccess(Session);
            // Writes only the message column for this ID, leaving other pending changes on the
            // object unsaved.
            dataAccess.UpdateDeficiencyMessage(ID, DeficiencyMessage);

            new DeficiencyTransactionLog(Session, ChartID, DeficiencyTransactionLogAction.DeficiencyModified)
            {
                DeficiencyID = ID
            }.Save();
        }

        public void UpdateDeficiencyMessageAndDictationJobID()
        {
            ChartDeficiencyDataAccess dataAccess = new ChartDeficiencyDataAccess(Session);
            // Writes only the message and dictation job ID columns, then logs a modification.
            dataAccess.UpdateDeficiencyMessageAndDictationJobID(ID, DeficiencyMessage, DictationJobID);

            new DeficiencyTransactionLog(Session, ChartID, DeficiencyTransactionLogAction.DeficiencyModified)
            {
                DeficiencyID = ID
            }.Save();
        }
        #region Xml

        public XmlNode GetAsXML(XmlDocument parentXmlDoc)
        {
            // Builds one element per deficiency. Free text (type, message, names, document type,
            // facility) goes through `CDataEscape`, and dates use the current culture's default
            // format.
            XmlElement node = parentXmlDoc.CreateElement("ChartDeficiency");

            XmlNode idNode = parentXmlDoc.CreateElement("DeficiencyID");
            idNode.InnerText = ID.ToString();
            node.AppendChild(idNode);

            XmlNode typeNode = parentXmlDoc.CreateElement("DeficiencyType");
            typeNode.AppendChild(parentXmlDoc.CDataEscape(TypeAbbreviation));
            node.AppendChild(typeNode);

            XmlNode statusNode = parentXmlDoc.CreateElement("Status");
            statusNode.InnerText = StatusAbbreviation;
            node.AppendChild(statusNode);

            XmlNode messageNode = parentXmlDoc.CreateElement("DeficiencyMessage");
            messageNode.AppendChild(parentXmlDoc.CDataEscape(DeficiencyMessage));
            node.AppendChild(messageNode);

            XmlNode dateAddedNode = parentXmlDoc.CreateElement("DateAdded");
            dateAddedNode.InnerText = DateAdded.ToString();
            node.AppendChild(dateAddedNode);

            XmlNode chartIDNode = parentXmlDoc.CreateElement("ChartID");
            chartIDNode.InnerText = ChartID.ToString();
            node.AppendChild(chartIDNode);

            XmlNode chartIDNumberNode = parentXmlDoc.CreateElement("ChartIDNumber");
            chartIDNumberNode.InnerText = ChartIDNumber;
            node.AppendChild(chartIDNumberNode);

            XmlNode hiddenAccountNumberNode = parentXmlDoc.CreateElement("HiddenAccountNumber");
            // Carries the same chart ID number as the `ChartIDNumber` element.
            hiddenAccountNumberNode.InnerText = ChartIDNumber;
            node.AppendChild(hiddenAccountNumberNode);

            XmlNode physicianAssignedIDNode = parentXmlDoc.CreateElement("PhysicianAssignedID");
            physicianAssignedIDNode.InnerText = PhysicianAssignedID.ToString();
            node.AppendChild(physicianAssignedIDNode);

            XmlNode residentAssignedIDNode = parentXmlDoc.CreateElement("ResidentAssignedID");
            residentAssignedIDNode.InnerText = ResidentAssignedID.ToString();
            node.AppendChild(residentAssignedIDNode);

            XmlNode residentAssignedNameNode = parentXmlDoc.CreateElement("ResidentAssignedName");

            // Stays "n/a" unless a physician record is found for the resident ID.
            residentAssignedNameNode.InnerText = "n/a";

            Physician resident = Physician.FromID(Session, ResidentAssignedID, preloadCoveringPhysician: true);
            if (resident != null)
            {
                residentAssignedNameNode.InnerText = resident.SignatureName;
            }
            node.AppendChild(residentAssignedNameNode);

            // The document ID element is "n/a" for every chart deficiency.
            string documentID = "n/a";

            XmlNode documentIDNode = parentXmlDoc.CreateElement("DocumentID");
            documentIDNode.AppendChild(parentXmlDoc.CDataEscape(documentID));
            node.AppendChild(documentIDNode);

            string documentType = DocumentTypeName;
            // An empty document type name, as for types without one, is written as "n/a".
            if (StringUtils.IsNullOrEmpty(documentType))
            {
                documentType = "n/a";
            }
            XmlNode documentTypeNode = parentXmlDoc.CreateElement("DocumentType");
            documentTypeNode.AppendChild(parentXmlDoc.CDataEscape(documentType));
            node.AppendChild(documentTypeNode);

            XmlNode delinquencyLevelNode = parentXmlDoc.CreateElement("DelinquencyLevel");
            delinquencyLevelNode.InnerText = DelinquencyLevel.ToString();
            node.AppendChild(delinquencyLevelNode);

            XmlNode delinquencyLevelNameNode = parentXmlDoc.CreateElement("DelinquencyLevelAbbreviationName");
            delinquencyLevelNameNode.InnerText = DelinquencyLevelAbbreviationName.ToString();
            node.AppendChild(delinquencyLevelNameNode);

            XmlNode delinquencyLevelColorNode = parentXmlDoc.CreateElement("DelinquencyLevelColor");
            delinquencyLevelColorNode.InnerText = DelinquencyLevelColor.ToString();
            node.AppendChild(delinquencyLevelColorNode);

            XmlNode procedureDateNode = parentXmlDoc.CreateElement("ProcedureDate");
            procedureDateNode.InnerText = ProcedureDate.ToString();
            node.AppendChild(procedureDateNode);

            Physician physician = Physician.FromID(Session, PhysicianAssignedID, preloadCoveringPhysician: true);
            // Writes "NO PHYSICIAN" when no record is found for the assigned ID.
            string physicianAssigned = physician != null ? physician.FullName : "NO PHYSICIAN";
            XmlNode physicianAssignedNode = parentXmlDoc.CreateElement("PhysicianAssigned");
            physicianAssignedNode.AppendChild(parentXmlDoc.CDataEscape(physicianAssigned));
            node.AppendChild(physicianAssignedNode);

            XmlNode tabIDNode = parentXmlDoc.CreateElement("TabID");
            tabIDNode.InnerText = TabID.ToString();
            node.AppendChild(tabIDNode);

            XmlNode facilityIDNode = parentXmlDoc.CreateElement("FacilityID");
            facilityIDNode.InnerText = FacilityID.ToString();
            node.AppendChild(facilityIDNode);

            MedicalFacility facility = MedicalFacility.GetMedicalFacilities(Session.DataSourceName).Find(_facilityID);

            XmlNode facilityNameNode = parentXmlDoc.CreateElement("FacilityName");
            // Empty when the cached facility ID matches no facility, as with the default -1.
            string facilityName = (facility == null) ? string.Empty : facility.Name;
            facilityNameNode.AppendChild(parentXmlDoc.CDataEscape(facilityName));
            node.AppendChild(facilityNameNode);

            //Dictation Job ID is for Dictation related deficiencies.
            XmlNode dictationJobIDNode = parentXmlDoc.CreateElement("DictationJobID");
            dictationJobIDNode.InnerText = DictationJobID;
            node.AppendChild(dictationJobIDNode);

            XmlNode isRequiredDictationJobIDNode = parentXmlDoc.CreateElement("IsRequiredDictationJobID");
            // Reports the facility's dictation-job-ID requirement only for a positive facility ID.
            // The default -1 yields an empty element.
            if (FacilityID > 0)
            {
                isRequiredDictationJobIDNode.InnerText = MedicalFacility.GetMedicalFacilities(Session.DataSourceName).Find(FacilityID).RequireDictationJobID.ToString();
            }
            else
            {
                isRequiredDictationJobIDNode.InnerText = "";
            }
            node.AppendChild(isRequiredDictationJobIDNode);

            return node;
        }
        #endregion Xml
        #region Queries
        /// <summary>
        /// Hydrates a ChartDeficiency object given an AggregateDataObject of data.
        /// 
        /// </summary>
        /// <param name="session">The session to use.</param>
        /// <param name="ado">The AggregateDataObject of data.</param>
        /// <returns>A ChartDeficiency if the Deficiency resolves contents.</returns>
        internal static ChartDeficiency FromAggregateQueryWithExternalDeficiencies(Session session,
            AggregateDataObject ado)
        {
            // Only the deficiency record is read, so chart and delinquency fields keep their
            // defaults.
            var def = ado.GetDataObject<chartdeficiency>();

            var deficiency = new ChartDeficiency(session, def);

            // External types other than the fax type take their display name from the external
            // data record. The fax type's name comes from the external document type list instead.
            if (deficiency.Type.IsExternalDeficiency() && (DeficiencyType.ExternalMissingInfoFax != deficiency.Type))
            {
                var edDfcyDataObject = ado.GetDataObject<extdfcydata>();
                deficiency._externalDocumentName = edDfcyDataObject.dfcyobjectname;
            }

            return (deficiency);
        }
        internal static ChartDeficiencyList GetPendingDeficienciesForChart(Session session, long chartID)
        {
            ChartDeficiencyDataAccess dataAccess = new ChartDeficiencyDataAccess(session);
            var enableExternalDeficiencies = MedicalSystemSettings
                .GetMedicalSystemSettings(session.DataSourceName)
                .EnableExternalDeficiencies;

            // When external deficiencies are enabled, the query that also returns external
            // deficiency data is used.
            return enableExternalDeficiencies
                ? dataAccess.GetPendingDeficienciesForChartWithExternalDeficiencies(chartID)
                : dataAccess.GetPendingDeficienciesForChart(chartID);
        }

        public string GetChartMetaDataValueForDisplay(string dataSourceName, ChartMetaDataType chartMetadataType)
        {
            var type = chartMetadataType.GetDataType();
            DocumentType.GetDocumentTypes(dataSourceName);
            var value = GetChartMetaDataValue(dataSourceName, chartMetadataType);

            // Dates holding the empty-time marker are shown as blank; other dates use the current
            // culture's short date pattern.
            if (typeof(DateTime) == type)
            {
                var date = (DateTime) value;
                return BelviZaEmptyTime.IsBelviZaNull(date) ? string.Empty : date.ToString("d");
            }

            // A stat deficiency shows the localized stat label; a non-stat one shows nothing.
            if (chartMetadataType == ChartMetaDataType.Stat)
            {
                var statValue = Convert.ToBoolean(value, CultureInfo.InvariantCulture);
                return (statValue) ? Strings.GetString("STR_RC_STAT") : string.Empty;
            }

            // Shows the level's abbreviation rather than its number, so a level of 2 is shown by
            // its abbreviation text. Without delinquency data this is empty.
            if (chartMetadataType == ChartMetaDataType.DelinquencyLevel)
            {
                return DelinquencyLevelAbbreviationName;
            }
			
            // Any other type is rendered with `Convert.ToString`, so null becomes an empty string.
            return Convert.ToString(value);
        }

        public object GetChartMetaDataValue(string dataSourceName, ChartMetaDataType chartMetaDataType)
        {
            // Returns the raw value: `Status` as the enum, `DateAdded` as a `DateTime`, `Stat` as
            // a bool. Assigned physicians and the facility are returned as names looked up per
            // call. Types not listed throw.
            switch (chartMetaDataType)
            {
                case ChartMetaDataType.AccountNumber:
                    return ChartIDNumber;
                case ChartMetaDataType.DocumentType:
                    return DocumentTypeName;
                case ChartMetaDataType.MedicalRecordNumber:
                    return MedicalRecordNumber;
                case ChartMetaDataType.PatientFirstName:
                    return PatientFirstName;
                case ChartMetaDataType.PatientLastName:
                    return PatientLastName;
                case ChartMetaDataType.PhysicianAssigned:
                    return getPhysicianFullName(Session, PhysicianAssignedID);
                case ChartMetaDataType.ResidentAssigned:
                    return getPhysicianFullName(Session, ResidentAssignedID);
                case ChartMetaDataType.Facility:
					return getMedicalFacilityName(Session, FacilityID);
                case ChartMetaDataType.Status:
                    return Status;
                case ChartMetaDataType.DateAdded:
                    return DateAdded;
                case ChartMetaDataType.DeficiencyType:
                    return TypeAbbreviation;
                case ChartMetaDataType.DelinquencyLevel:
                    return DelinquencyLevel;
                case ChartMetaDataType.MPINumber:
                    return MPINumber;
                case ChartMetaDataType.Stat:
                    return Stat;
            }

            throw new InvalidOperationException(string.Format("Unrecognized ChartMetaDataType {0}", chartMetaDataType));
        }

        private static string getPhysicianFullName(Session session, long physicianID)
        {
            // Returns an empty string when no physician record is found for the ID.
            var returnValue = string.Empty;
            var physician = Physician.FromID(session, physicianID, preloadCoveringPhysician: true);
            if (physician != null)
            {
                returnValue = physician.FullName;
            }

            return returnValue;
        }

        private static string getMedicalFacilityName(Session session, long facilityID)
        {
            // Returns an empty string when no facility is found for the ID.
            var msFacilityName = string.Empty;
            var msFacility = MedicalFacility.FromID(session, facilityID);
            if (msFacility != null)
            {
                msFacilityName = msFacility.Name;
            }

            return msFacilityName;
        }

        #endregion Queries
        #endregion Instance Methods
        private void CheckStatusBeforeAccept()
        {
            // Acceptance and rejection share the same readiness rule and differ only in their
            // localized messages.
            if (!Status.IsReadyForCompletion())
            {
                throw new MedicalRecordsException(Meldanix.Localization.Strings.GetString("STR_RC_UNABLE_TO_ACCEPT_DEFICIENCY"));
            }
        }

        private void CheckStatusBeforeReject()
        {
            if (!Status.IsReadyForCompletion())
            {
                throw new MedicalRecordsException(Meldanix.Localization.Strings.GetString("STR_RC_UNABLE_TO_REJECT_DEFICIENCY"));
            }
        }

        private void CheckStatusBeforeConfirm()
        {
            // Confirmation is allowed only from Completed.
            if (DeficiencyStatus.Completed != Status)
            {
                throw new MedicalRecordsException(Meldanix.Localization.Strings.GetString("STR_RC_UNABLE_TO_CONFIRM_DEFICIENCY"));
            }
        }

        private void CheckStatusBeforeDelete()
        {
            // These three statuses block a normal delete; `DeleteChartDeficiencyForcibly` bypasses
            // this check.
            if (Status == DeficiencyStatus.Completed ||
                Status == DeficiencyStatus.Confirmed ||
                Status == DeficiencyStatus.AcceptedWithRevision)
            {
                throw new MedicalRecordsException(Meldanix.Localization.Strings.GetString("STR_RC_UNABLE_TO_DELETE_DEFICIENCY"));
            }
        }

        private static void appendChildToNode(XmlDocument document, XmlNode node, string name, string value)
        {
            XmlNode tmp = document.CreateElement(name);
            tmp.InnerText = value;
            node.AppendChild(tmp);
        }
        private static void appendChildToNode(XmlDocument document, XmlNode node, string name, XmlNode child)
        {
            XmlNode tmp = document.CreateElement(name);
            tmp.AppendChild(child);
            node.AppendChild(tmp);
        }
        private void logReassign(DeficiencyTransactionLogAction action, long physicianID, long oldPhysicianID)
        {
            // The parameters are stored in the opposite order: `ExtraInfo1` holds the previous
            // assignee and `ExtraInfo2` the new one.
            new DeficiencyTransactionLog(Session, ChartID, action)
                {
                    DeficiencyID = ID,
                    ExtraInfo1 = oldPhysicianID,
                    ExtraInfo2 = physicianID
                }.Save();
        }
        private void logStatChanged()
        {
            // The action follows the current `Stat` value, so it must be called after `Stat` has
            // been changed.
            new DeficiencyTransactionLog(Session)
                {
                    ChartID = ChartID,
                    DeficiencyID = ID,
                    Action = Stat ? DeficiencyTransactionLogAction.StatSet : DeficiencyTransactionLogAction.StatClear
                }.Save();
        }
        private bool getIsModified()
        {
            // New records and unchanged records never count as modified, so creation does not
            // produce a "modified" log entry.
            if (IsNew || !IsDirty)
                return false;

            // Only message and procedure date changes count; changes to other columns are saved
            // without this log entry.
            foreach (var column in dataObject.GetDirtyColumns())
            {
                if (column == chartdeficiency.Columns.DFCYMESSAGE ||
                    column == chartdeficiency.Columns.PROCEDUREDATE)
                    return true;
            }
            return false;
        }
        private bool getIsStatModified()
        {
            // Reports whether the stat column is among the dirty columns; new and unchanged
            // records report false.
            if (IsNew || !IsDirty)
                return false;

            foreach (var column in dataObject.GetDirtyColumns())
            {
                if (column == docdeficiency.Columns.STAT)
                    return true;
            }

            return false;
        }
        private void save()
        {
            // Plain persistence without the status, reassignment and logging steps of `Save`;
            // `MarkStat` and `ClearStat` use it.
            ChartDeficiencyDataAccess dataAccess = new ChartDeficiencyDataAccess(Session);
            dataAccess.Save(this);
        }
        #endregion Methods
    }
}
