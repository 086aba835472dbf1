/*
 * Wraps one chart row (the FenteLor.chart held in dataObject) as a patient chart, exposing its
 * columns as properties and keeping extra coding, workflow and extension values in private fields
 * that the VirtualColumn attributes tie to column names. Related objects such as the facility,
 * department, medical record, extension, coding flow and consulting physicians are looked up
 * through the session's data source on first read and cached. The setters for the facility,
 * department and medical record numbers clear the matching cache so the next read reloads it.
 * Derived answers such as length of stay, activity, analysis and coding need, deficiency entry and
 * emergency access are computed from these values on each read. The static coding factories check
 * the Coding privilege and then hand the lookup to ChartDataAccess.
 */
using System.Collections.Generic;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Linq;
using System.Diagnostics;
using Meldanix.Logging;
using Meldanix.Types;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Core.Healthcare.Gender;
using Meldanix.Common.MedicalRecords;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Services;
using Microsoft.Extensions.Logging;
using Meldanix.Core.MedicalRecords.Abstractions;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers;

namespace Meldanix.Core.MedicalRecords
{
	// Each attribute pairs a column name, a data type and, for strings and currency, a size with
	// the private field named in Property. These values are never stored on dataObject. The
	// Property strings must match the field names below exactly, so renaming a field means
	// changing its attribute too.
	[VirtualColumn("codingflownum", DataType.Integer, Property="_lifecycleID")]
    [VirtualColumn("codingqueuenum", DataType.Integer, Property="_queueID")]
    [VirtualColumn("usernum", DataType.Integer, Property="_coderID")]
    [VirtualColumn("entrydate", DataType.DateTime, Property="_entrydate")]
    [VirtualColumn("iscompleted", DataType.Integer, Property="_iscompleted")]
    [VirtualColumn("statenum", DataType.Integer, Property="_codingWorkflowQueueID")]
	[VirtualColumn("changedate", DataType.DateTime, Property="_changedate")]
	[VirtualColumn("username", DataType.String, 75, Property="_username")]
    [VirtualColumn("physusernum", DataType.Integer, Property="_physicianUserID")]
    [VirtualColumn("analystnum", DataType.Integer, Property="_analystID")]
    [VirtualColumn("reanalystnum", DataType.Integer, Property="_reanalystID")]
    [VirtualColumn("qaType", DataType.Integer, Property="_qaType")]
    [VirtualColumn("medservicedesc", DataType.String, 50, Property = "_serviceDescription")]
    [VirtualColumn("medpayordesc", DataType.String, 50, Property = "_payorDescription")]
    [VirtualColumn("diagdesc", DataType.String, 50, Property = "_diagnosisDescription")]
    [VirtualColumn("medprocdesc", DataType.String, 50, Property = "_procedureDescription")]
	[VirtualColumn("chtdisposition", DataType.String, 50, Property = "_patientDisposition")]
	[VirtualColumn("totalcharges", DataType.Currency, 9, Property = "_totalCharges")]
	[VirtualColumn("financialclass", DataType.String, 50, Property = "_financialClass")]
	[VirtualColumn("admitsrc", DataType.String, 50, Property = "_admitSrc")]
	[VirtualColumn("primcarephysnum", DataType.Integer, Property = "_primaryCarePhysicianID")]
	[VirtualColumn("referphysnum", DataType.Integer, Property = "_referringPhysicianID")]
	[VirtualColumn("medservicenum", DataType.Integer, Property = "_medserviceID")]
	[VirtualColumn("medpayornum", DataType.Integer, Property = "_medpayorID")]
	[VirtualColumn("ptroom", DataType.String, 20, Property = "_room")]
    [VirtualColumn("consultphysnum", DataType.Integer, Property = "_consultingPhysicianID")]
    public partial class Chart : CoreDataObjectContainerSessionBased<FenteLor.chart>, IDataIndexed, IDataIndexedById, IDataIndexedByName, ISearchResult, IChart
    {
        public const long SystemCodingLifeCycleID = 100;

		#region Private Data Members

        /// <summary>
        /// Both providers are resolved through the shared ServiceProvider in the parameterless
        /// constructor and in the session constructor. Every constructor reaches one of those two,
        /// so the providers are always set.
        /// </summary>
        private readonly Meldanix.Workflow.Providers.ILifeCycleProvider _lifeCycleProvider;
        private readonly Meldanix.Workflow.Providers.IQueueProvider _queueProvider;

        /// <summary>
        /// Filled on demand by Coding. It is never reset, so changing QueueID after the first read
        /// does not reload it.
        /// </summary>
        private ChartCodeFlow _coding;

		/// <summary>
		/// The -1 defaults on these ID-like fields and on _totalCharges mark values the virtual
		/// columns have not filled. _lifecycleID and _queueID start at 0 instead, and Coding treats
		/// a QueueID of 0 or less as having no queue.
		/// </summary>
		private long _coderID = -1;
        private long _iscompleted = -1;
        private long _lifecycleID = 0;
        private long _queueID = 0;
        private long _codingWorkflowQueueID = -1;
        private DateTime _entrydate = DateTime.MinValue;
        private DateTime _changedate = DateTime.MinValue;
        private string _username = string.Empty;
        private long _physicianUserID = -1;
        private long _analystID = -1;
        private long _reanalystID = -1;
        private long _primaryCarePhysicianID = -1;
		private long _referringPhysicianID = -1;
		private long _consultingPhysicianID = -1;
		private string _payorDescription = string.Empty;
		private string _serviceDescription = string.Empty;
		private string _procedureDescription = string.Empty;
		private string _diagnosisDescription = string.Empty;
		private string _patientDisposition = string.Empty;
		private decimal _totalCharges = -1;
		private string _financialClass = string.Empty;
		private string _admitSrc = string.Empty;
        private long _medserviceID = -1;
		private long _medpayorID = -1;
		private string _room = string.Empty;

        private string _medicalRecordAssigningAuthority = System.String.Empty;
        private string _masterPatientIndexAssigningAuthority = System.String.Empty;

        private bool _external = false;

		/// <summary>
		/// Lazily loaded caches. _facility, _department and _mr are cleared when FacilityNumber,
		/// DepartmentNumber or MRNumber change. _consultingPhysicianList and _ce are never cleared.
		/// </summary>
		private MedicalFacility _facility;
		private MedicalDepartment _department;
        private PhysicianList _consultingPhysicianList;
        private MedicalRecord _mr;
        private ChartChtExtension _ce;
		#endregion Private Data Members

		/// <summary>
		/// This constructor does not set Session. Members that read Session, such as Coding,
		/// Facility, Department and UIPreference, need it assigned before they are used.
		/// </summary>
		public Chart()
        {
            _lifeCycleProvider = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.Workflow.Providers.ILifeCycleProvider>();
            _queueProvider = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.Workflow.Providers.IQueueProvider>();
        }

        /// <summary>
        /// Chains to the session constructor, so the providers and Session are in place before the
        /// row is attached.
        /// </summary>
        public Chart(FenteLor.chart chart, Session session) : this(session)
		{
			dataObject = chart;
		}

		/// <summary>
		/// Builds a chart from a row plus its extension row. The extension must not be null,
		/// because its fields are read directly.
		/// </summary>
		public Chart(
			Session session,
			FenteLor.chart chart,
			FenteLor.chtextension extension ) : this(session)
		{
			dataObject = chart;

			// Assigning through the Facility setter also writes FacilityNumber. If Find yields
			// null, the chart's facilitynum becomes 0.
			Facility = MedicalFacility.GetMedicalFacilities(session.DataSourceName).Find(chart.facilitynum);

			// Copies the nine extension columns into the fields that the matching VirtualColumn
			// attributes name.
			this._patientDisposition = extension.chtdisposition;
			this._totalCharges = extension.totalcharges;
			this._financialClass = extension.financialclass;
			this._admitSrc = extension.admitsrc;
			this._primaryCarePhysicianID = extension.primcarephysnum;
			this._referringPhysicianID = extension.referphysnum;
			this._medserviceID = extension.medservicenum;
			this._medpayorID = extension.medpayornum;
			this._room = extension.ptroom;
		}


        /// <summary>
        /// Sets Session first and then resolves both workflow providers. The other session-based
        /// constructors rely on this one.
        /// </summary>
        public Chart(Session session)
        {
            Session = session;
            _lifeCycleProvider = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.Workflow.Providers.ILifeCycleProvider>();
            _queueProvider = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.Workflow.Providers.IQueueProvider>();
        }

		#region Properties

        /// <summary>
        /// Returns null while QueueID is 0 or less. Otherwise it loads the code flow for this chart
        /// ID and queue once and keeps it.
        /// </summary>
        public ChartCodeFlow Coding
        {
            get
            {
                if (_coding == null && QueueID > 0)
                {
                    _coding = ChartCodeFlow.GetChartCodeFlow(Session, ID, QueueID);
                }
                return _coding;
            }
        }


        #region FromID

        /// <summary>
        /// The Coding privilege check runs before the data access object is created, so no chart
        /// lookup is made ahead of it.
        /// </summary>
        public static Chart GetCodingChart(Session session, long chartID, long queueID)
        {
            Privilege.CheckPrivilege(session, MedicalRecordsPrivilegeType.Coding);

            ChartDataAccess chartAccess = new ChartDataAccess(session);
            return chartAccess.GetCodingChart(chartID, queueID);
        }

        /// <summary>
        /// Same privilege gate as GetCodingChart, but it loads through the workflow coding query
        /// for the chart and queue.
        /// </summary>
        public static Chart GetWorkflowCodingChart(Session session, long chartID, long queueID)
        {
            Privilege.CheckPrivilege(session, MedicalRecordsPrivilegeType.Coding);

            ChartDataAccess chartAccess = new ChartDataAccess(session);
            return chartAccess.GetWorkflowCodingChart(chartID, queueID);
        }
        #endregion
        #region Properties

        /// <summary>
        /// The analyst, physician and other ID properties below have internal setters and keep
        /// their -1 default until the data layer fills them.
        /// </summary>
        public long AnalystID
        {
            get { return _analystID; }
            internal set { _analystID = value; }
        }

        public long ReanalystID
        {
            get { return _reanalystID; }
            internal set { _reanalystID = value; }
        }

		public long PhysicianUserID
		{
			get { return _physicianUserID; }
			internal set { _physicianUserID = value; }
		}

		public long PrimaryCarePhysicianID
		{
			get { return _primaryCarePhysicianID; }
			internal set { _primaryCarePhysicianID = value; }
		}

		public long ReferringPhysicianID
		{
			get { return _referringPhysicianID; }
			internal set { _referringPhysicianID = value; }
		}

		public long ConsultingPhysicianID
		{
			get { return _consultingPhysicianID; }
			internal set { _consultingPhysicianID = value; }
		}

        /// <summary>
        /// Yields an empty array for a chart with an ID of 0 or less. Otherwise it loads the
        /// consulting physician list once and builds a new ID array from it on every read, so
        /// callers can change the returned array without touching the cache.
        /// </summary>
        public long[] ConsultingPhysicianIDs
        {
            get
            {
                var cphys = new long[0];

                if (this.ID > 0)
                {
                    if (_consultingPhysicianList == null)
                    {
                        _consultingPhysicianList = Physician.GetConsultingPhysicians(this.Session, this.ID);
                    }
                    cphys = _consultingPhysicianList.Select(phys => phys.ID).ToArray();
                }

                return cphys;
            }
        }

        public long MedServiceID
		{
			get { return _medserviceID; }
			internal set { _medserviceID = value; }
		}

		public long MedPayorID
		{
			get { return _medpayorID; }
			internal set { _medpayorID = value; }
		}

		public string Room
		{
			get { return _room; }
			internal set { _room = value; }
		}

		public DateTime EntryDate
		{
            get { return _entrydate; }
            internal set { _entrydate = value; }
        }

        /// <summary>
        /// ChangeDate and UserName have no setter and are filled only through their virtual
        /// columns.
        /// </summary>
        public DateTime ChangeDate
        {
            get { return _changedate; }
        }

        public string UserName
        {
            get { return _username; }
        }

        /// <summary>
        /// A long rather than a bool. It is -1 until the iscompleted column is loaded.
        /// </summary>
        public long IsCodingComplete
        {
            get { return _iscompleted; }
            internal set { _iscompleted = value; }
        }

        public long LifecycleID
        {
            get { return _lifecycleID; }
            internal set { _lifecycleID = value; }
        }

        /// <summary>
        /// Public setter. It does not clear an already loaded Coding object.
        /// </summary>
        public long QueueID
        {
            get { return _queueID; }
            set { _queueID = Convert.ToInt64(value); }
        }
        /// <summary>
        /// Backed by the statenum virtual column and starts at -1.
        /// </summary>
        public long CodingWorkflowQueueID
        {
            get { return _codingWorkflowQueueID; }
            set { _codingWorkflowQueueID = value; }
        }

        public long CoderID
        {
            get { return _coderID; }
            internal set { _coderID = value; }
        }

        public string DiagnosisDescription
        {
            get { return _diagnosisDescription; }
            internal set { _diagnosisDescription = value; }
        }

        public string ProcedureDescription
        {
            get { return _procedureDescription; }
            internal set { _procedureDescription = value; }
        }

        public string PayorDescription
        {
            get { return _payorDescription; }
            internal set { _payorDescription = value; }
        }

        public string ServiceDescription
        {
            get { return _serviceDescription; }
            internal set { _serviceDescription = value; }
        }

		public string PatientDisposition
		{
			get { return _patientDisposition; }
			set { _patientDisposition = value; }
		}

		public decimal TotalCharges
		{
            get { return _totalCharges; }
            set { _totalCharges = value; }
        }

        public string FinancialClass
        {
			get { return _financialClass; }
			set { _financialClass = value; }
        }

		public string AdmitSource
		{
			get { return _admitSrc; }
			set { _admitSrc = value; }
		}

        /// <summary>
        /// Backs the qaType virtual column and is visible only inside the assembly.
        /// </summary>
        internal QAType QAType
        {
            get { return _qaType; }
            set { _qaType = value; }
        }

        /// <summary>
        /// Reads and writes wfitemnum on the row itself rather than a virtual-column field. The
        /// setter is private.
        /// </summary>
        public long VirtualEFormDocumentID
        {
            get { return dataObject.wfitemnum; }
            private set { dataObject.wfitemnum = value; }
        }

        public bool External
        {
            get { return _external; }
            set { _external = value; }
        }

        /// <summary>
        /// _qaType backs QAType. The other three fields back EffectiveDate, ExpirationDate and
        /// ChartReviewQueueStatus, which no column attribute maps.
        /// </summary>
        private QAType _qaType;
        private DateTime _effectiveDate;
        private DateTime _expirationDate;
        private ReviewQueueChartStatus _reviewQueueChartStatue;

        /// <summary>
        /// Internal writer for the same flag that AccessGranted exposes read-only.
        /// </summary>
        internal bool AccessRights
        {
            get { return _accessGranted; }
            set { _accessGranted = value; }
        }

		#region Non-Virtual Properties

		/// <summary>
		/// Deficiencies can only be added when the chart is in the MRMS control system and its
		/// status is not closed. After that, three checks are tried in order: analysis required; if
		/// the deficiency-based reanalysis setting is on, an analysis row that exists and has
		/// Analysis status; otherwise any reanalysis-in-progress or reanalysis row. With the
		/// setting on, reanalysis rows alone never grant it.
		/// </summary>
		public bool CanAddDeficiency
		{
			get
			{
                bool canAdd = false;
                if (MRControlSys.IsMRMS() && Status.IsNotClosed())
                {
                    if (IsAnalysisRequired)
                    {
                        canAdd = true;
                    }
                    else if (MedicalSystemSettings.GetMedicalSystemSettings(Session.DataSourceName).UseDeficiencyBasedReanalysis)
                    {
                        ChartAnalysis analysis = ChartAnalysis.GetAnalysisRow(Session, ID);
                        if (analysis != null && analysis.Status == ChartAnalysisStatus.Analysis)
                        {
                            canAdd = true;
                        }
                    }
                    else if (ChartAnalysis.GetReanalysisInProgressOrReanalysisRows(Session, ID).Count() > 0)
                    {
                        canAdd = true;
                    }
                }
                return canAdd;
			}
		}

        bool _accessGranted = false;
        public bool AccessGranted
        {
            get
            {
                return _accessGranted;
            }

        }

        /// <summary>
        /// Queries on every read for a request by the session's current user on this chart. The
        /// result is not cached.
        /// </summary>
        public bool AccessRequested
        {
            get
            {
                ChartAccessRequestDataAccess access = new ChartAccessRequestDataAccess(this.Session);
                ChartAccessRequest request = access.GetChartAccessRequestForChart(this.ID, this.Session.User.ID);
                return (request != null);

            }
        }

		public long ID
		{
			get { return this.dataObject.chtnum; }
			set { this.dataObject.chtnum = value; }
		}

		public string Name
		{
			get { return this.dataObject.chttitle; }
			set { this.dataObject.chttitle = value; }
		}

        [System.Obsolete("Using Chart.MasterPatientIndexNumber can lead to false positive results when using Assigning Authority.  Use MasterPatientIndex.MasterPatientIndexNumber instead.")]
		public string MasterPatientIndexNumber
		{
			get { return this.dataObject.mpinumber; }
			set { this.dataObject.mpinumber = value; }
		}

		/// <summary>
		/// Clears the cached MedicalRecord only when the number actually changes, so the next read
		/// of MedicalRecord loads the new one.
		/// </summary>
		public long MRNumber
		{
			get { return this.dataObject.mrnum; }
			set
			{
				long curVal = this.dataObject.mrnum;
				if (value != curVal)
				{
					this.dataObject.mrnum = value;
					_mr = null;
				}
			}
		}

        [System.Obsolete("Using Chart.MedicalRecordNumber can lead to false positive results when using Assigning Authority.  Use MedicalRecord.MedicalRecordNumber instead.")]
		public string MedicalRecordNumber
		{
			get { return this.dataObject.medrecnumber; }
            set { this.dataObject.medrecnumber = value; }
        }

		/// <summary>
		/// Same pattern as MRNumber: a changed number drops the cached Department.
		/// </summary>
		public long DepartmentNumber
		{
			get { return this.dataObject.dptnum; }
			set
			{
				long curVal = this.dataObject.dptnum;
				if (value != curVal)
				{
					this.dataObject.dptnum = value;
					_department = null;
				}
			}
		}

		/// <summary>
		/// This property is calculated when the object is populated.
		/// It includes the med rec number and the chart number.
		/// </summary>
		public string ChartIDNumber
		{
			// Also used by ChartExtension, together with ChartAssigningAuthority, to find the
			// extension while ID is 0.
			get { return dataObject.chtidnumber; }
			set { dataObject.chtidnumber = value; }
		}

        public long DefaultChartGroupNumber
        {
            get { return dataObject.defchtgroupnum; }
            set { dataObject.defchtgroupnum = value; }
        }

		public long DefaultUnitNumber
		{
			get { return this.dataObject.defunitnum; }
			set { this.dataObject.defunitnum = value; }
		}

        public long NursingStationID
        {
            get { return this.dataObject.nursestationnum; }
            set { this.dataObject.nursestationnum = value; }
        }

        public string Bed
        {
            get { return this.dataObject.bed; }
            set { this.dataObject.bed = value; }
        }

        /// <summary>
		/// MedicalUnit to which the chart is last assigned.
		/// </summary>
		/// <seealso cref="ChartQueue"/>
		public MedicalUnit Unit
		{
			// Not cached, so every read calls MedicalUnit.FromID. A unit number of 0 or less
			// returns null quietly. A positive number with no unit writes a configuration
			// exception to the error viewer instead of throwing it, then returns null.
			get
			{
				long unitnum = DefaultUnitNumber;
				MedicalUnit unit = null;
				if (unitnum > 0)
				{
					unit = MedicalUnit.FromID(this.Session, unitnum);
                    if (unit == null)
                    {
                        ErrorViewerWriter.Write(new MedicalRecordsBadConfigurationException(
                            "Chart " + this.MedicalRecordNumber + ": Unit " +
                            unitnum + " does not exist."));
                    }
				}

				return unit;
			}
		}

		public string PatientFirstName
		{
			get { return this.dataObject.ptfirstname; }
			set { this.dataObject.ptfirstname = value; }
		}

        /// <summary>
        /// Always joins the names with a space. An empty middle name leaves a trailing space, so
        /// first name "A" and an empty middle name give "A ".
        /// </summary>
        public string PatientNameFirstMiddle
        {
            get { return String.Format("{0} {1}", this.PatientFirstName, this.PatientMiddleName); }
        }

		public string PatientLastName
		{
			get { return this.dataObject.ptlastname; }
			set { this.dataObject.ptlastname = value; }
		}
		
        public string PatientMiddleName
		{
			get { return this.dataObject.ptmiddlename; }
			set { this.dataObject.ptmiddlename = value; }
		}

        /// <summary>
        /// Produces "Last, First Middle". For example "L", "F" and "M" give "L, F M", and an empty
        /// middle name leaves a trailing space.
        /// </summary>
        public string PatientNameLastFirstMiddle
        {
            get { return String.Format("{0}, {1} {2}", this.PatientLastName, this.PatientFirstName, this.PatientMiddleName); }
        }

		public DateTime PatientDOB
		{
			get { return this.dataObject.ptdob; }
			set { this.dataObject.ptdob = value; }
		}

		public string PatientSSN
		{
			get { return this.dataObject.ptssn; }
			set { this.dataObject.ptssn = value; }
		}

        /// <summary>
        /// Returns the ID number of the gender.
        /// </summary>
        /// <seealso cref="Gender"/>
		public long PatientGender
		{
			// This is the numeric gender ID. Gender resolves it through GenderProvider on every
			// read.
			get { return this.dataObject.ptsex; }
			set { this.dataObject.ptsex = value; }
		}

        /// <summary>
        /// Returns the Gender object.
        /// </summary>
        /// <seealso cref="PatientGender"/>
        public IGender Gender
        {
            get { return GenderProvider.FromID(Session.DataSourceName, PatientGender); }
        }

		public string PatientType
		{
			get { return dataObject.patienttype; }
			set { dataObject.patienttype = value; }
		}

		public DateTime AdmitDate
		{
			get { return this.dataObject.admitdate; }
			set { this.dataObject.admitdate = value; }
		}

		public DateTime DischargeDate
		{
			get { return this.dataObject.dischargedate; }
			set { this.dataObject.dischargedate = value; }
		}

		public long DaysToDelay
		{
			get { return this.dataObject.daystodelay; }
			set { this.dataObject.daystodelay = value; }
		}

		public long AdmittingPhysicianID
		{
			get { return this.dataObject.admitphysnum; }
			set { this.dataObject.admitphysnum = value; }
		}

		public long AttendingPhysicianID
		{
			get { return this.dataObject.attendphysnum; }
			set { this.dataObject.attendphysnum = value; }
		}

		public long ChartRevisionID
		{
			get { return this.dataObject.chtrevnum; }
			set { this.dataObject.chtrevnum = value; }
		}

        /// <summary>
        /// Returns the UIPreference for the chart.
        /// </summary>
        /// <remarks>
        /// The UIPreference is taken from the Chart's Facility.
        /// </remarks>
        /// <seealso cref="UIPreferenceID"/>
        public UIPreference UIPreference
        {
            // Looked up by FacilityNumber on every read. When none is found, it throws
            // MedicalRecordsException after a debug line. A found preference gets this chart's
            // session attached before it is returned, so UIPreferenceID throws in the same case.
            get
            {
                UIPreference pref = UIPreference.GetUIPreferences(Session.DataSourceName).FindForFacilityID(this.FacilityNumber);
                if (pref == null)
                {
                    Debug.WriteLine("Can't find UIPref for fac " + FacilityNumber, "Medrec Debug");
                    throw new MedicalRecordsException("UIPreference not found for Facility Number " + FacilityNumber);
                }
                else
                {
                    pref.Session = Session;
                    return pref;
                }
            }
        }

        /// <summary>
        /// Returns the ID of the UIPreference of the Chart.
        /// </summary>
        /// <seealso cref="UIPreference"/>
        public long UIPreferenceID
        {
            get { return this.UIPreference.ID; }
        }

        public bool IsVIP
        {
            // Only a stored value of exactly 1 counts as VIP. The setter writes 1 or 0.
            get { return this.dataObject.vipflag == 1; }
            set { this.dataObject.vipflag = value ? 1 : 0; }
        }

		public long MPIID
		{
			get { return this.dataObject.mpinum; }
			set { this.dataObject.mpinum = value; }
		}

		/// <summary>
		/// This value indicates the status of the chart/MR (Open, Closed, etc).
		/// </summary>
		public ChartStatus Status
		{
			// Casts the stored number straight to ChartStatus, with no range check.
			get { return (ChartStatus)this.dataObject.chtstatus; }
			set { this.dataObject.chtstatus = (long)value; }
		}

        private DateTime DateReanalyzed
        {
            get { return this.dataObject.datereanalyzed; }
            set { this.dataObject.datereanalyzed = value; }
        }

        /// <summary>
        /// Raw chtanalysisreq column. The analysis checks below use the Decisioning flags instead.
        /// </summary>
        private long AnalysisRequired
        {
            get { return this.dataObject.chtanalysisreq; }
            set { this.dataObject.chtanalysisreq = value; }
        }

        public long AdmitTypeID
        {
            get { return this.dataObject.admittypenum; }
            set { this.dataObject.admittypenum = value; }
        }
        public AdmitType AdmitType
        {
            // Looked up on every read and may be null. IsAnalysisRequired and IsCodingRequired
            // test for that.
            get { return AdmitType.GetAdmitTypes(this.Session.DataSourceName).Find(this.AdmitTypeID); }
        }

		/// <summary>
		/// The number of days the patient has stayed.  If
		/// the patient has not yet been discharged, this
		/// number will return -1.
		/// </summary>
		public long LengthOfStay
		{
			get 
			{
                // Both dates must be set and not later than now, otherwise the result is -1. The
                // admit date is cut to midnight, but the discharge keeps its time. For example,
                // admitted at 15:00 and discharged two days later at 09:00 gives a span of 2 days
                // 18 hours, so 2 + 1 = 3. Admitted at 08:00 and discharged at 10:00 the same day
                // gives 0 + 1 = 1.
                if (!Meldanix.BelviZaEmptyTime.IsBelviZaNull(DischargeDate) && DischargeDate <= DateTime.Now && !Meldanix.BelviZaEmptyTime.IsBelviZaNull(AdmitDate) && AdmitDate <= DateTime.Now)
                {
                    TimeSpan timespan = DischargeDate.Subtract(new DateTime(AdmitDate.Year, AdmitDate.Month, AdmitDate.Day));
                    return (timespan.Ticks > 0) ? (timespan.Days + 1) : -1;
                }
                else
                {
                    return -1;
                }
			}
			// Writes the stored lengthofstay column, which the getter never reads.
			set { this.dataObject.lengthofstay = value; }
		}

		public string PrimaryDiagnosis
		{
			get { return this.dataObject.primarydiagnosis; }
			set { this.dataObject.primarydiagnosis = value; }
		}

		public MedicalFacility Facility
		{
			get
			{
				if (_facility == null)
				{
					// Cached after the first lookup. The value stays null if Find returns nothing,
					// and the lookup is then retried on the next read.
					_facility = MedicalFacility.GetMedicalFacilities(Session.DataSourceName).Find(this.FacilityNumber);
				}
				return _facility;
			}
			set
			{
				// _facility is assigned before FacilityNumber. The number setter clears the cache
				// only if the new ID differs from the stored facilitynum. Null stores 0.
				_facility = value;
				FacilityNumber = (_facility != null) ? _facility.ID : 0;
			}
		}

		public long FacilityNumber
		{
			get { return this.dataObject.facilitynum; }
			set
			{
				long curVal = this.dataObject.facilitynum;
				// The cached facility is dropped only on a real change, so setting the same number
				// keeps it.
				if (value != curVal)
				{
					this.dataObject.facilitynum = value;
					_facility = null;
				}
			}
		}

		public MedicalDepartment Department
		{
			get
			{
				if (_department == null)
				{
					// Searches all departments of the data source, not only authorized ones. The
					// result is cached until DepartmentNumber changes.
					_department = MedicalDepartment.GetAllMedicalDepartments(Session.DataSourceName).Find(this.DepartmentNumber);
				}
				return _department;
			}
			set
			{
				_department = value;
				DepartmentNumber = (_department != null) ? _department.ID : 0;
			}
		}

		public MedicalRecord MedicalRecord
		{
			get
			{
				if (_mr == null)
				{
                    // Loaded by MRNumber through the session. An MRNumber change resets this
                    // cache.
                    _mr = MedicalRecord.FromID(this.Session, this.MRNumber);
				}
				return _mr;
			}
			set
			{
				_mr = value;
				MRNumber = (_mr != null) ? _mr.ID : 0;
			}
		}

		public ChartChtExtension ChartExtension
		{
			get 
			{
                // A saved chart, with a nonzero ID, loads its extension from the chart itself. An
                // unsaved chart falls back to ChartIDNumber plus the assigning authority. Once
                // loaded, only the setter replaces it.
                if (_ce == null)
                {
                    if (ID != 0)
                    {
                        _ce = ChartChtExtension.FromChart(this.Session.DataSourceName, this);
                    }
                    else
                    {
                        _ce = ChartChtExtension.FromChartID(this.Session.DataSourceName, this.ChartIDNumber, this.ChartAssigningAuthority);
                    }

                }
                return _ce;
			}
			set { _ce = value; }
		}

		/// <summary>
		/// Alternative MR Number. Sometimes this is the HL7 PID3 ("Alternative Patient Id")
		/// value.
		/// </summary>
		public string AlternateMRN
		{
			get { return this.dataObject.altmedrecnumber; }
			set { this.dataObject.altmedrecnumber = value; }
		}

		/// <summary>
		/// The reason for this Chart's encounter (i.e. "I" for inpatient, 
		/// "E" for emergency).  This is usually what comes in HL7's PV1-2
		/// </summary>
		/// <remarks>
		/// This value cannot exceed 6 characters.
		/// </remarks>
		public string EncounterType
		{
			get { return this.dataObject.encountertype; }
			set { this.dataObject.encountertype = value; }
		}

		/// <summary>
		/// Class of treatment (I = inpatient, M = MSOP, U = unknown, E = emergency).
		/// </summary>
		/// <remarks>
		/// This will be set from the HL7 even when we actually need the patient type.
		/// From HL7, typically this is the same as EncounterType.
		/// </remarks>
		public string PatientClass
		{
			get { return this.dataObject.patientclass; }
			set { this.dataObject.patientclass = value; }
		}

		/// <summary>
		/// A string comment about this patient's encounter.
        /// used to contain information about the following extensions [insurancenum], [priceproxy],[agstatnum], [address].
        /// Those extensions have been removed from chart.  Currently the information they had will be stored into this value.
		/// </summary>
		public string EncounterComment
		{
			get { return this.dataObject.encountercomment; }
			set { this.dataObject.encountercomment = value; }
		}

        /// <summary>
        /// Returns true if the chart is active, false if the chart is inactive
        /// </summary>
        public bool IsActive
        {
            get
            {
                // A chart stays active while it is undischarged or DischargeDate plus the
                // facility's ActivePeriod days is still on or after today, and then only if not
                // closed. With a period of 30, a discharge 30 days ago at 09:00 reaches today
                // 09:00 and is still active. A discharged chart reads Facility, so it needs a
                // resolvable facility.
                if (!(Meldanix.BelviZaEmptyTime.IsBelviZaNull(DischargeDate) || (this.DischargeDate.AddDays(this.Facility.ActivePeriod) >= DateTime.Today)))
                {
                    return false;
                }
                else
                {
                    return this.Status.IsNotClosed();
                }
            }
        }

        /// <summary>
        /// Returns true if the chart is inactive, false if the chart is active
        /// </summary>

        public bool IsInactive
        {
            get
            {
                // True only for a chart that is not closed and past its active period. A closed
                // chart is neither active nor inactive.
                return !this.IsActive && this.Status.IsNotClosed();
            }
        }
        /// <summary>
        /// will determine if the chart can be view via emergency access.
        /// Authorized and not VIP.   The user must have a Treater Access code and be a Physician
        /// the status of not closed is not checked.  Someone can open a closed chart with the correct combination
        /// Chart Privs, Authorized for Chart Facility, Chart not VIP
        /// </summary>
        public bool AllowEmergencyAccess
        {
            get
            {
                bool hasAccess = false;

                // Needs a resolvable facility, a non-VIP chart and a facility that appears in the
                // session's authorized facilities.
                if (Facility != null && !IsVIP && MedicalFacility.GetAuthorizedFacilities(Session).Find(this.FacilityNumber) != null)
                {
                    bool hasAccessToChartUnit = true;

                    // With unit-based security on, a user with one or more assigned units must
                    // include the chart's default unit. A user with no assigned units is not
                    // restricted by unit.
                    if (MedicalSystemSettings.GetMedicalSystemSettings(Session.DataSourceName).EnableUnitBasedSecurity)
                    {
                        MedicalUnitList assignedMedicalUnits = MedicalUnit.GetAssignedMedicalUnits(Session);
                        if (assignedMedicalUnits.Count > 0)
                        {
                            hasAccessToChartUnit = (assignedMedicalUnits.Find(this.DefaultUnitNumber) != null);
                        }
                    }

                    if (hasAccessToChartUnit)
                    {
                        // Any one of these grants access: the override privilege, a facility open
                        // to all users, or a physicians-only facility where the current user
                        // resolves to a physician.
                        if ((Privilege.HasPrivilege(Session, MedicalRecordsPrivilegeType.AllowEmergencyAccessOverride)) ||
                            (Facility.AllowEmergencyAccessAllUsers) ||
                            (Facility.AllowEmergencyAccessPhysiciansOnly && (Physician.FromID(Session, Session.User.ID, true) != null)))
                        {
                            hasAccess = true;
                        }
                    }
                }
                return hasAccess;
            }
        }

        /// <summary>
        /// Returns which system the Chart or associated MedicalRecord is in.
        /// </summary>
        /// <remarks>
        /// This property can return any value in <see cref="MedicalControlSystem"/>.
        /// </remarks>
        public MedicalControlSystem MRControlSys
        {
            get { return (MedicalControlSystem)this.dataObject.mrcontrolsys; }
            set { this.dataObject.mrcontrolsys = (long)value; }
        }

        /// <summary>
        /// Determines if the chart needs to be analyzed.
        /// </summary>
        /// <remarks>If the chart's decisioning is <c>Undecided</c> and it has an admit type, returns the value 
        /// of <see cref="AdmitType"/>'s <c>RequiresAnalysis</c> property, otherwise checks
        /// the analysis and reanalysis flags in the database's Decisioning column.</remarks> 
        public bool IsAnalysisRequired
        {
            get
            {
                // Reads the stored flags once Decisioning is set, or when there is no admit type.
                // Only an undecided chart with an admit type defers to AdmitType.RequiresAnalysis.
                // Either the analysis or the reanalysis flag counts.
                if (!IsDecisioningUndecided || AdmitType == null)
                {
                    return (DecisioningFlag.IsFlagSet(DecisioningFlags.AnalysisRequired) ||
                        DecisioningFlag.IsFlagSet(DecisioningFlags.ReanalysisRequired));
                }
                else
                {
                    return AdmitType.RequiresAnalysis;
                }
            }
        }

        /// <summary>
        /// Determines if the chart needs to be coded.
        /// </summary>
        /// <remarks>If the chart's decisioning is <c>Undecided</c> and it has an admit type, returns the value 
        /// of <see cref="AdmitType"/>'s <c>RequiresCoding</c> property, otherwise checks
        /// the coding flags in the database's Decisioning column.</remarks>
        public bool IsCodingRequired
        {
            get
            {
                // Same rule as IsAnalysisRequired, using the coding and coding-review flags or
                // AdmitType.RequiresCoding.
                if (!IsDecisioningUndecided || AdmitType == null)
                {
                    return (DecisioningFlag.IsFlagSet(DecisioningFlags.CodingRequired) ||
                        DecisioningFlag.IsFlagSet(DecisioningFlags.CodingReviewRequired));
                }
                else
                {
                    return AdmitType.RequiresCoding;
                }
            }
        }


        /// <summary>
        /// Determines if the chart needs to be reanalyzed.
        /// </summary>
        /// <remarks>Returns the value of <see cref="IsAnalysisRequired"/>.</remarks>
        public bool IsReanalysisRequired
        {
            get
            {
                // Returns exactly the IsAnalysisRequired answer, so the reanalysis flag alone also
                // makes this true.
                return IsAnalysisRequired;
            }
        }

        /// <summary>
        /// Returns true if the value of the database column Decisioning
        /// is 0.
        /// </summary>
        private bool IsDecisioningUndecided
        {
            get { return (this.DecisioningFlag == DecisioningFlags.Undecided); }
        }

        /// <summary>
        /// The value of the database column Decisioning.
        /// </summary>
        private DecisioningFlags DecisioningFlag
        {
            // Casts the raw decisioning number to flags. Undecided is the value
            // IsDecisioningUndecided compares against.
            get { return (DecisioningFlags)this.dataObject.decisioning; }
            set { this.dataObject.decisioning = (long)value; }
        }

        public DateTime EffectiveDate
        {
            get { return _effectiveDate; }
            set { _effectiveDate = value; }
        }


        public DateTime ExpirationDate
        {
            get { return _expirationDate; }
            set { _expirationDate = value; }
        }


        public ReviewQueueChartStatus ChartReviewQueueStatus
        {
            get { return _reviewQueueChartStatue; }
            set { _reviewQueueChartStatue = value; }
        }

        private bool IsDischarged
        {
            // A discharge date counts as missing when BelviZaEmptyTime treats it as null, not only
            // when it is DateTime.MinValue.
            get { return !Meldanix.BelviZaEmptyTime.IsBelviZaNull(this.DischargeDate); }
        }

        /// <summary>
        /// Returns true if the Chart has been admitted, false otherwise.
        /// </summary>
        internal bool IsAdmitted
        {
            get { return !Meldanix.BelviZaEmptyTime.IsBelviZaNull(this.AdmitDate); }
        }

        public string ChartAssigningAuthority
        {
            get
            {
                // Stored in the hl7root column. ChartExtension uses it as the authority for
                // lookups by ChartIDNumber.
                return this.dataObject.hl7root;
            }
            set
            {
                this.dataObject.hl7root = value;
            }
        }

        public FenteLor.chart BackingDataObject
        {
            // Returns the live row. Writing its columns directly skips the cache resets in the
            // FacilityNumber, DepartmentNumber and MRNumber setters, so cached objects can go
            // stale.
            get { return dataObject; }

        }


        #region On Hold

        public long TotalHoursOnHold
        {
            get { return dataObject.hoursonhold; }
            set { dataObject.hoursonhold = value; }
        }

        public bool IsOnHold
        {
            // Only a stored 1 means on hold. The setter writes 1 or 0. The hold date, hours,
            // reason and user below are separate columns that nothing here keeps in step with this
            // flag.
            get { return dataObject.onhold == 1; }
            set { dataObject.onhold = (value == true ? 1 : 0); }
        }

        public DateTime HoldDate
        {
            get { return dataObject.holddate; }
            set { dataObject.holddate = value; }
        }

        public long HoldHours
        {
            get { return dataObject.holdhours; }
            set { dataObject.holdhours = value; }
        }

        public string HoldReason
        {
            get { return dataObject.holdreason; }
            set { dataObject.holdreason = value; }
        }

        public long HoldUserID
        {
            get { return dataObject.holdusernum; }
            set { dataObject.holdusernum = value; }
        }

        #endregion On Hold

        #region On Coding Hold

        public bool IsOnCodingHold
        {
            // Coding hold uses its own set of columns, independent of the general hold above, with
            // the same 1-or-0 encoding.
            get { return dataObject.codingonhold == 1; }
            set { dataObject.codingonhold = (value == true ? 1 : 0); }
        }

        public DateTime CodingHoldDate
        {
            get { return dataObject.codingholduserdate; }
            set { dataObject.codingholduserdate = value; }
        }

        public long CodingHoldHours
        {
            get { return dataObject.codingholdhours; }
            set { dataObject.codingholdhours = value; }
        }

        public string CodingHoldReason
        {
            get { return dataObject.codingholdreason; }
            set { dataObject.codingholdreason = value; }
        }

        public long CodingHoldUserID
        {
            get { return dataObject.codingholdusernum; }
            set { dataObject.codingholdusernum = value; }
        }

        #endregion On Coding Hold

        public DateTime AvailableMRDate
        {
            // Maps straight to availablemrdate, with no checks or caching.
            get { return this.dataObject.availablemrdate; }
            set { this.dataObject.availablemrdate = value; }
        }

        #endregion
        #endregion
        #endregion
    }
}
