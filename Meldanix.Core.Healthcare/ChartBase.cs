using System;
using Meldanix.Core.Healthcare.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Healthcare
{
    /// <summary>
    /// This class acts as a wrapper for the chart data object.
    /// </summary>
    public class ChartBase : IDataIndexedById
    {
        /// <summary>
        /// Every part starts as an empty row, so the getters of a default instance return field
        /// defaults instead of throwing.
        /// </summary>
        private chart _chart = new chart();
        private chtextension _chtextension = new chtextension();
        private medrec _medrec = new medrec();
        private mstrptindex _mstrptindex = new mstrptindex();

        /// <summary>
        /// The parameterless constructor builds a chart with all four parts empty.
        /// </summary>
        public ChartBase()
        {
        }

        /// <summary>
        ///     This method is used by the health care system.
        /// </summary>
        public ChartBase(chart chart,chtextension extension, medrec medrec, mstrptindex mstrptindex)
        {
            // The rows are kept by reference, and null arguments are stored as they are, which
            // makes the getters for that part throw.
            _chart = chart;
            _chtextension = extension;
            _medrec = medrec;
            _mstrptindex = mstrptindex;
        }

        /// <summary>
        /// The copy shares the same four row objects as the source, so setters on either instance
        /// affect both.
        /// </summary>
        public ChartBase(ChartBase chart)
            :this(chart._chart, chart._chtextension, chart._medrec, chart._mstrptindex)
        {
            
        }

        /// <summary>
        ///     Retrieves the chart's account number.
        /// </summary>
        public string AccountNumber
        {
            // The account number is stored in the chart ID number column.
            get { return _chart.chtidnumber; }
            set { _chart.chtidnumber = value; }
        }

        /// <summary>
        ///     Retrieves or sets the date the chart was admitted.
        /// </summary>
        public DateTime AdmitDate
        {
            get { return _chart.admitdate; }
            set { _chart.admitdate = value; }
        }

        /// <summary>
        ///     Returns the admit source assigned to the patient.
        /// </summary>
        public string AdmitSource
        {
            get { return _chtextension.admitsrc; }
        }

        /// <summary>
        ///     Gets the admitting physician's ID.
        /// </summary>
        public long AdmittingPhysicianID
        {
            get { return _chart.admitphysnum; }
        }

        /// <summary>
        ///     Retrieves the ID of the admit type.
        /// </summary>
        public long AdmitTypeID
        {
            get { return _chart.admittypenum; }
        }

        /// <summary>
        ///     Returns the Assigning Authority of the MedicalRecord type which identifies the authority that assigned the
        ///     number
        /// </summary>
        public string AssigningAuthority
        {
            // This returns the chart's hl7root; the medical record and MPI assigning authorities
            // come from different rows.
            get { return _chart.hl7root; }
        }

        /// <summary>
        ///     Gets the attending physician's ID.
        /// </summary>
        public long AttendingPhysicianID
        {
            get { return _chart.attendphysnum; }
        }

        /// <summary>
        ///     This returns the chart title.
        /// </summary>
        public string ChartTitle
        {
            get { return _chart.chttitle; }
        }

        /// <summary>
        ///     Retrieves the ID of the default unit.
        /// </summary>
        public long DefaultUnitID
        {
            get { return _chart.defunitnum; }
        }

        /// <summary>
        ///     Retrieves department ID.
        /// </summary>
        public long DepartmentID
        {
            get { return _chart.dptnum; }
        }

        /// <summary>
        ///     Retrieves or sets the charts disharge date.
        /// </summary>
        public DateTime DischargeDate
        {
            get { return _chart.dischargedate; }
            set { _chart.dischargedate = value; }
        }

        /// <summary>
        /// Retrieves facility ID.
        /// </summary>
        public long FacilityID
        {
            get { return _chart.facilitynum; }
        }

        /// <summary>
        ///     Returns the Financial Class for the chart.
        /// </summary>
        public string FinancialClass
        {
            get { return _chtextension.financialclass; }
        }

        /// <summary>
        ///     This methods gets or sets the date to put the chart on hold.
        /// </summary>
        public DateTime HoldDate
        {
            get { return _chart.holddate; }
            set { _chart.holddate = value; }
        }

        /// <summary>
        ///     This method retrieves the charts unique ID.
        /// </summary>
        public long ID
        {
            get { return _chart.chtnum; }
            set { _chart.chtnum = value; }
        }

        /// <summary>
        /// Determines whether or not the patient is a VIP.
        /// </summary>
        public bool IsVIP
        {
            // Only the exact value 1 counts as VIP; any other nonzero flag reads as false.
            get { return _chart.vipflag == 1; }
        }

        /// <summary>
        ///     This returns the MedicalRecord's Assigning Authority.
        /// </summary>
        public string MedicalRecordAssigningAuthority
        {
            get { return _medrec.hl7root; }
        }

        /// <summary>
        ///     This method returns the medical record number.
        /// </summary>
        public string MedicalRecordNumber
        {
            get { return _chart.medrecnumber; }
        }

        /// <summary>
        ///     This method returns to the master patient index number.
        /// </summary>
        public string MasterPatientIndexNumber
        {
            get { return _chart.mpinumber; }
        }

        /// <summary>
        ///     This method gets the master patient index number's Assigning Authority
        /// </summary>
        public string MasterPatientIndexNumberAssigningAuthority
        {
            get { return _mstrptindex.hl7root; }
        }

        /// <summary>
        ///     This method returns the master patient index ID.
        /// </summary>
        public long MasterPatientIndexID
        {
            get { return _chart.mpinum; }
        }

        /// <summary>
        ///     This method retrieves the medical service this chart is about.
        /// </summary>
        public long MedicalServiceID
        {
            get { return _chtextension.medservicenum; }
        }

        /// <summary>
        ///     Returns the patient's medical disposition.
        /// </summary>
        public string PatientDisposition
        {
            get { return _chtextension.chtdisposition; }
        }

        /// <summary>
        ///     This method returns the patient's first name.
        /// </summary>
        public string PatientFirstName
        {
            get { return _chart.ptfirstname; }
        }

        /// <summary>
        ///     This method returns the patient's last name.
        /// </summary>
        public string PatientLastName
        {
            get { return _chart.ptlastname; }
        }

        /// <summary>
        ///     This method returns the patient's middle name.
        /// </summary>
        public string PatientMiddleName
        {
            get { return _chart.ptmiddlename; }
        }

        /// <summary>
        ///     This method returns the patient's social security number.
        /// </summary>
        public string PatientSSN
        {
            get { return _chart.ptssn; }
        }

        /// <summary>
        ///     This method retrieves the charts payor ID.
        /// </summary>
        public long PayorID
        {
            get { return _chtextension.medpayornum; }
        }

        /// <summary>
        ///     Returns the chart's primary care physician ID number.
        /// </summary>
        public long PrimaryCarePhysicianID
        {
            get { return _chtextension.primcarephysnum; }
        }

        /// <summary>
        ///     This method retrieves the referring physician's ID
        /// </summary>
        public long ReferringPhysicianID
        {
            get { return _chtextension.referphysnum; }
        }

        /// <summary>
        ///     This method gets the total charges for this chart.
        /// </summary>
        public decimal TotalCharges
        {
            get { return _chtextension.totalcharges; }
        }

        /// <summary>
        /// The lookup is by document ID, not chart ID, and goes straight to the data access layer
        /// without caching.
        /// </summary>
        public static string GetMasterPatientIndexNumber(string dataSourceName, long documentID)
        {
            return new ChartDataAccessBase(dataSourceName).GetMasterPatientIndexNumber(documentID);
        }

        /// <summary>
        /// Returns a boolean indicating whether the provided physician is either the admitting, attending, or primary care physician.
        /// </summary>
        /// <param name="physicianID">The physician's ID.</param>
        /// <returns>True if the physician is the admitting, attending, or primary care physician.</returns>
        public bool IsAdmittingAttendingOrPrimaryCarePhysician(long physicianID)
        {
            // An ID of 0 matches whenever any of the three physician fields is unset, because
            // those fields default to 0.
            return physicianID == AdmittingPhysicianID || physicianID == AttendingPhysicianID || physicianID == PrimaryCarePhysicianID;
        }
    }

    /// <summary>
    /// This is a plain typed list of charts and adds no de-duplication.
    /// </summary>
    public class ChartListBase : DataObjectList<ChartBase>
    {
    }
}
