using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Data.Legacy;
using Common = Meldanix.Common;

namespace Meldanix.Core.MedicalRecords
{
    using MRSearchFieldOperator = Common.MedicalRecords.SearchFieldOperator;

    /// <summary>
    /// Represents a collection of common chart search
    /// properties.
    /// </summary>
    public class ChartSearchProperties : AbstractSearchProperties
    {
        #region PROPERTY MEMBERS
        private string _admitSource;
        private string _chartIDNumber;
        private string _diagnosisCode;
        private string _financialClass;
        private string _firstName;
        private string _lastName;
        private string _masterPatientIndexNumber;
        private string _medicalRecordNumber;
        private string _medicalRecordNumberOld;
        private string _procedureCode;
        private string _socialSecurityNumber;
        private Meldanix.Common.MedicalRecords.SearchFieldOperator _totalChargesOperator;
        #endregion

        /// <summary>
        /// Do not use this constructor (required for ISessionState.) Use ctor(Session) instead.
        /// </summary>
        [Obsolete("Do not use this constructor (required for ISessionState.) Use ctor(Session) instead.")]
        public ChartSearchProperties()
        {
        }

        /// <summary>
        /// Create an instance of the patient search properties class and pass
        /// in the current Session.
        /// </summary>
        /// <param name="session">The current session.</param>
        public ChartSearchProperties(Session session)
            :
            base(session)
        {
        }

        public DateTime? AdmitDateFrom { get; set; }

        public DateTime? AdmitDateTo { get; set; }

        /// <summary>
        /// Chart search criterion: AdmitSource
        /// Used in filtering the results of the chart search.
        /// </summary>
        public string AdmitSource
        {
            get { return _admitSource; }
            set
            {
                // Null or empty values are ignored, so these string criteria cannot be cleared by
                // a setter once set. The stored value is case-adjusted when it is set, which needs
                // a session already in place.
                if (string.IsNullOrEmpty(value) == false)
                {
                    _admitSource = GetCaseAdjustedPropertyValue(value);
                }
            }
        }

        /// <summary>
        /// The ID used to search for a chart based on its admitting physician.
        /// </summary>
        public long? AdmittingPhysicianID { get; set; }

        /// <summary>
        /// Chart search criterion: AdmitTypeID
        /// Used in filtering the results of the chart search.
        /// </summary>
        public long? AdmitTypeID { get; set; }

        /// <summary>
        /// The ID used to search for a chart assigned to a
        /// specified Analyst.
        /// </summary>
        public long? AnalystID { get; set; }

        /// <summary>
        /// The assignment filter to use in a search.
        /// </summary>
        public AssignedFilter? AssignedFilter { get; set; }

        /// <summary>
        /// The ID used to search for a chart based on its
        /// assigned physician.
        /// </summary>
        public long? AssignedPhysicianID { get; set; }

        /// <summary>
        /// The ID used to search for a chart based on its attending physician.
        /// </summary>
        public long? AttendingPhysicianID { get; set; }

        /// <summary>
        /// Chart search criterion: ChartID
        /// Used in filtering the results of the chart search.
        /// </summary>
        public long? ChartID { get; set; }

        /// <summary>
        /// Chart search criterion: ChartIDNumber
        /// Used in filtering the results of the chart search.
        /// </summary>
        public string ChartIDNumber
        {
            get { return _chartIDNumber; }
            set
            {
                if (string.IsNullOrEmpty(value) == false)
                {
                    _chartIDNumber = GetCaseAdjustedPropertyValue(value);
                }
            }
        }

        /// <summary>
        /// The ID used to search for a chart based on its assigned coder.
        /// </summary>
        public long? CoderID { get; set; }

        /// <summary>
        /// The coding queue ID to use in a chart search.
        /// </summary>
        public long? CodingQueueID { get; set; }

        /// <summary>
        /// The ID used to search for a chart based on its consulting physician.
        /// </summary>
        public long? ConsultingPhysicianID { get; set; }

        /// <summary>
        /// Chart search criterion: DateOfBirth
        /// Used in filtering the results of the chart search.
        /// </summary>
        public DateTime? DateOfBirth { get; set; }

        /// <summary>
        /// Chart Deficiency Status search criterion.
        /// </summary>
        public Meldanix.Common.MedicalRecords.DeficiencyStatus? DeficiencyStatus { get; set; }

        /// <summary>
        /// The ID used to search for a chart based on its department.
        /// </summary>
        public long? DepartmentID { get; set; }

        /// <summary>
        /// Chart search criterion: DiagnosisCode
        /// Used in filtering the results of the chart search.
        /// </summary>
        public string DiagnosisCode
        {
            get { return _diagnosisCode; }
            set
            {
                if (string.IsNullOrEmpty(value) == false)
                {
                    _diagnosisCode = GetCaseAdjustedPropertyValue(value);
                }
            }
        }

        public DateTime? DischargeDateFrom { get; set; }

        public DateTime? DischargeDateTo { get; set; }

        public DateTime? DOBFrom { get; set; }

        public DateTime? DOBTo { get; set; }

        /// <summary>
        /// A list of facilities to filter a chart search on.
        /// </summary>
        public long? FacilityID { get; set; }

        /// <summary>
        /// A flag indicating whether or not to filter the search by
        /// charts that have at least one loose sheet.
        /// </summary>
        public bool? FilterByLooseSheets { get; set; }

        /// <summary>
        /// Chart search criterion: FinancialClass
        /// Used in filtering the results of the chart search.
        /// </summary>
        public string FinancialClass
        {
            get { return _financialClass; }
            set
            {
                if (string.IsNullOrEmpty(value) == false)
                {
                    _financialClass = GetCaseAdjustedPropertyValue(value);
                }
            }
        }

        /// <summary>
        /// Chart search criterion: FirstName
        /// Used in filtering the results of the chart search.
        /// </summary>
        public string FirstName
        {
            get { return _firstName; }
            set
            {
                if (string.IsNullOrEmpty(value) == false)
                {
                    _firstName = GetCaseAdjustedPropertyValue(value);
                }
            }
        }

        /// <summary>
        /// Chart search criterion: LastName
        /// Used in filtering the results of the chart search.
        /// </summary>
        public string LastName
        {
            get { return _lastName; }
            set
            {
                if (string.IsNullOrEmpty(value) == false)
                {
                    _lastName = GetCaseAdjustedPropertyValue(value);
                }
            }
        }

        /// <summary>
        /// Chart search criterion: MasterPatientIndexID
        /// Used in filtering the results of the chart search.
        /// </summary>
        public long? MasterPatientIndexID { get; set; }

        /// <summary>
        /// Chart search criterion: MasterPatientIndexNumber
        /// Used in filtering the results of the chart search.
        /// </summary>
        public string MasterPatientIndexNumber
        {
            get { return _masterPatientIndexNumber; }
            set
            {
                if (string.IsNullOrEmpty(value) == false)
                {
                    _masterPatientIndexNumber = GetCaseAdjustedPropertyValue(value);
                }
            }
        }

        /// <summary>
        /// Chart search criterion: MedicalRecordID
        /// Used in filtering the results of the chart search.
        /// </summary>
        public long? MedicalRecordID { get; set; }

        /// <summary>
        /// Chart search criterion: MedicalRecordNumber
        /// Used in filtering the results of the chart search.
        /// </summary>
        public string MedicalRecordNumber
        {
            get { return _medicalRecordNumber; }
            set
            {
                if (string.IsNullOrEmpty(value) == false)
                {
                    _medicalRecordNumber = GetCaseAdjustedPropertyValue(value);
                }
            }
        }

        /// <summary>
        /// Chart search criterion: MedicalRecordNumberOld
        /// Used in filtering the results of the chart search.
        /// </summary>
        public string MedicalRecordNumberOld
        {
            get { return _medicalRecordNumberOld; }
            set
            {
                if (string.IsNullOrEmpty(value) == false)
                {
                    _medicalRecordNumberOld = GetCaseAdjustedPropertyValue(value);
                }
            }
        }

        /// <summary>
        /// The ID used to search for a chart based on its payor.
        /// </summary>
        public long? PayorID { get; set; }

        /// <summary>
        /// The ID used to search for a chart based on its primary care physician.
        /// </summary>
        public long? PrimaryCarePhysicianID { get; set; }

        /// <summary>
        /// Chart search criterion: ProcedureCode
        /// Used in filtering the results of the chart search.
        /// </summary>
        public string ProcedureCode
        {
            get { return _procedureCode; }
            set
            {
                if (string.IsNullOrEmpty(value) == false)
                {
                    _procedureCode = GetCaseAdjustedPropertyValue(value);
                }
            }
        }

        /// <summary>
        /// The type of QA displayed on the chart.
        /// </summary>
        public QAType? QAType { get; set; }

        /// <summary>
        /// The ID used to search for a chart assigned to a
        /// specified queue, regardless of the type of queue it is.
        ///
        /// This property should be used instead of CodingQueueID or
        /// WorkflowQueueID, which maintain backwards compatibility
        /// for tooling.
        /// </summary>
        public long? QueueID
        {
            // The backing property depends on the system type. Both reads and writes go through
            // WorkflowUtility on every access, so a change in system type moves the value to the
            // other property.
            get
            {
                if (IsWorkflowCodingSystem())
                {
                    return WorkflowQueueID;
                }
                return CodingQueueID;
            }
            set
            {
                if (IsWorkflowCodingSystem())
                {
                    WorkflowQueueID = value;
                }
                else
                {
                    CodingQueueID = value;
                }
            }
        }

        /// <summary>
        /// The ID used to search for a chart based on its reanalyst.
        /// </summary>
        public long? ReanalystID { get; set; }

        /// <summary>
        /// The ID used to search for a chart based on its referring physician.
        /// </summary>
        public long? ReferringPhysicianID { get; set; }

        /// <summary>
        /// The ID used to search for a chart based on its service.
        /// </summary>
        public long? ServiceID { get; set; }

        /// <summary>
        /// Chart search criterion: SocialSecurityNumber
        /// Used in filtering the results of the chart search.
        /// </summary>
        public string SocialSecurityNumber
        {
            get { return _socialSecurityNumber; }
            set
            {
                if (string.IsNullOrEmpty(value) == false)
                {
                    _socialSecurityNumber = GetCaseAdjustedPropertyValue(value);
                }
            }
        }

        /// <summary>
        /// Chart search criterion: TotalCharges
        /// Used in filtering the results of the chart search.
        /// </summary>
        public decimal? TotalCharges { get; set; }

        /// <summary>
        /// Operator to use in the filtering the results based off of the total charges value provided.
        /// </summary>
        public Meldanix.Common.MedicalRecords.SearchFieldOperator TotalChargesOperator
        {
            get { return _totalChargesOperator; }
            set { _totalChargesOperator = value; }
        }

        /// <summary>
        /// The analyst ID for which to filter the results.
        /// </summary>
        public long? UserToReviewID { get; set; }

        /// <summary>
        /// The ID used to search for a chart assigned to a
        /// specified workflow queue.
        /// </summary>
        public long? WorkflowQueueID { get; set; }

        /// <summary>
        /// Returns true when any search criterion is set. The checks run in this order, and only
        /// the first criterion that is set decides the result. A drop-down ID counts as set only when
        /// it is not the "Select" placeholder.
        /// </summary>
        public bool HasItems()
        {
            var hasItems = false;
            // Properties not listed below, such as AnalystID, ReanalystID, WorkflowQueueID,
            // AssignedFilter and TotalChargesOperator, never make this return true.
            if (AdmitDateFrom != null)
                hasItems = true;
            else if (AdmitDateTo != null)
                hasItems = true;
            else if (AdmitSource.IsNullOrEmpty() == false)
                hasItems = true;
            else if (AdmittingPhysicianID != null && IsSelectDropDownOptionType(AdmittingPhysicianID.Value) == false)
                hasItems = (IsSelectDropDownOptionType(AdmittingPhysicianID.Value) == false);
            else if (AdmitTypeID != null && IsSelectDropDownOptionType(AdmitTypeID.Value) == false)
                hasItems = (IsSelectDropDownOptionType(AdmitTypeID.Value) == false);
            else if (AssignedPhysicianID != null && IsSelectDropDownOptionType(AssignedPhysicianID.Value) == false)
                hasItems = (IsSelectDropDownOptionType(AssignedPhysicianID.Value) == false);
            else if (AttendingPhysicianID != null && IsSelectDropDownOptionType(AttendingPhysicianID.Value) == false)
                hasItems = (IsSelectDropDownOptionType(AttendingPhysicianID.Value) == false);
            else if (ChartID != null)
                hasItems = true;
            else if (ChartIDNumber.IsNullOrEmpty() == false)
                hasItems = true;
            else if (CoderID != null && IsSelectDropDownOptionType(CoderID.Value) == false)
                hasItems = (IsSelectDropDownOptionType(CoderID.Value) == false);
            else if (CodingQueueID != null && IsSelectDropDownOptionType(CodingQueueID.Value) == false)
                hasItems = (IsSelectDropDownOptionType(CodingQueueID.Value) == false);
            else if (ConsultingPhysicianID != null && IsSelectDropDownOptionType(ConsultingPhysicianID.Value) == false)
                hasItems = (IsSelectDropDownOptionType(ConsultingPhysicianID.Value) == false);
            else if (DateOfBirth != null)
                hasItems = true;
            else if (DeficiencyStatus != null && IsSelectDropDownOptionType(Convert.ToInt64(DeficiencyStatus.Value)) == false)
                hasItems = (IsSelectDropDownOptionType(Convert.ToInt64(DeficiencyStatus.Value)) == false);
            else if (DepartmentID != null && IsSelectDropDownOptionType(DepartmentID.Value) == false)
                hasItems = (IsSelectDropDownOptionType(DepartmentID.Value) == false);
            else if (DiagnosisCode.IsNullOrEmpty() == false)
                hasItems = true;
            else if (DischargeDateFrom != null)
                hasItems = true;
            else if (DischargeDateTo != null)
                hasItems = true;
            else if (DOBFrom != null)
                hasItems = true;
            else if (DOBTo != null)
                hasItems = true;
            else if (FacilityID != null && IsSelectDropDownOptionType(FacilityID.Value) == false)
                hasItems = (IsSelectDropDownOptionType(FacilityID.Value) == false);
            else if (FinancialClass.IsNullOrEmpty() == false)
                hasItems = true;
            else if (FirstName.IsNullOrEmpty() == false)
                hasItems = true;
            else if (FilterByLooseSheets != null && FilterByLooseSheets == true)
                hasItems = true;
            else if (LastName.IsNullOrEmpty() == false)
                hasItems = true;
            else if (MasterPatientIndexID != null)
                hasItems = true;
            else if (MasterPatientIndexNumber.IsNullOrEmpty() == false)
                hasItems = true;
            else if (MedicalRecordID != null)
                hasItems = true;
            else if (MedicalRecordNumber.IsNullOrEmpty() == false)
                hasItems = true;
            else if (MedicalRecordNumberOld.IsNullOrEmpty() == false)
                hasItems = true;
            else if (PayorID != null && IsSelectDropDownOptionType(PayorID.Value) == false)
                hasItems = (IsSelectDropDownOptionType(PayorID.Value) == false);
            else if (PrimaryCarePhysicianID != null && IsSelectDropDownOptionType(PrimaryCarePhysicianID.Value) == false)
                hasItems = (IsSelectDropDownOptionType(PrimaryCarePhysicianID.Value) == false);
            else if (ProcedureCode.IsNullOrEmpty() == false)
                hasItems = true;
            else if (QAType != null && IsSelectDropDownOptionType(Convert.ToInt64(QAType)) == false)
                hasItems = (IsSelectDropDownOptionType(Convert.ToInt64(QAType)) == false);
            else if (ReferringPhysicianID != null && IsSelectDropDownOptionType(ReferringPhysicianID.Value) == false)
                hasItems = (IsSelectDropDownOptionType(ReferringPhysicianID.Value) == false);
            else if (ServiceID != null && IsSelectDropDownOptionType(ServiceID.Value) == false)
                hasItems = (IsSelectDropDownOptionType(ServiceID.Value) == false);
            else if (SocialSecurityNumber.IsNullOrEmpty() == false)
                hasItems = true;
            else if (TotalCharges != null)
                hasItems = true;
            else if (UserToReviewID != null)
                hasItems = (IsAllDropDownOptionType(UserToReviewID.Value) == false); // "All" drop-down is a special case

            return hasItems;
        }

        /// <summary>
        /// The system type is asked for on each call and is never cached.
        /// </summary>
        private bool IsWorkflowCodingSystem()
        {
            return WorkflowUtility.IsWorkflowCodingSystem(Session);
        }
    }
}
