using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Localization;
using Meldanix.Logging;

namespace Meldanix.Core.Healthcare
{
    /// <summary>
    /// This class is a flattened view model of the Master Patient Index (mpi) item all of the important mpi information.
    /// </summary>
    public class PatientViewModel
    {
        private readonly Session _session;

        private PatientViewModel(Session session, MasterPatientIndex masterPatientIndex, string mrn)
        {
            // The session is kept so that the Age getter can read the data source time on every
            // call.
            _session = session;

            Addresses = PatientAddress.GetAddresses(session.DataSourceName, masterPatientIndex.ID);
            Allergies = MPIXAllergy.GetAllergies(session.DataSourceName, masterPatientIndex.ID);
            AssigningAuthority = masterPatientIndex.AssigningAuthority;
            ContactInfo = MpiXContactInfo.GetContactInfo(session.DataSourceName, masterPatientIndex.ID);
            DateOfBirth = masterPatientIndex.DateOfBirth;
            DeceasedDate = masterPatientIndex.DeceasedDate;
            FirstName = masterPatientIndex.FirstName;
            Gender = masterPatientIndex.Gender;
            LastName = masterPatientIndex.LastName;
            MasterPatientIndexNumber = masterPatientIndex.MasterPatientIndexNumber;
            MedicalAlerts = MPIXMedicalAlert.GetMedicalAlerts(session.DataSourceName, masterPatientIndex.ID);
            // A death indicator on any medical alert marks the patient as deceased even when no
            // deceased date is stored.
            IsDeceased = !BelviZaEmptyTime.IsBelviZaNull(DeceasedDate) || MedicalAlerts.Any(medicalAlert => medicalAlert.IsDeathIndicator);
            MedicalRecordNumber = mrn;
            MedicalRecords = MedicalRecord.GetMedicalRecords(_session.DataSourceName, masterPatientIndex.ID);
            MiddleName = masterPatientIndex.MiddleName;
            MPIID = masterPatientIndex.ID;
            // A RaceID of 0 or less skips the coded entry lookup and leaves Race empty.
            Race = masterPatientIndex.RaceID > 0 ? CodedEntry.GetCodedEntryDescription(_session.DataSourceName, masterPatientIndex.RaceID) : String.Empty;
            SSN = masterPatientIndex.SSN;
        }

        #region Public Methods
        /// <summary>
        /// This method gets the actual Facility DataObjects from the ID's saved within the list
        /// </summary>
        /// <returns>The HashSet containing the actual Facility DataObjects that match the IDs stored within the list</returns>
        public HashSet<Facility> GetFacilities(string dataSourceName)
        {
            return Facility.GetFacilities(dataSourceName, MPIID);
        }
        /// <summary>
        /// This method gets the actual ConfidentialityCode DataObjects from the ID's saved within the list
        /// </summary>
        /// <returns>The ConfidentialityCodeXPatientList containing the actual ConfidentialityCode DataObjects that match the IDs stored within the list</returns>
        public ConfidentialityCodeXPatientList GetPatientConfidentialityCodes(string dataSourceName)
        {
            return ConfidentialityCodeXPatient.GetConfidentialityCodes(dataSourceName, MPIID); ;
        }

        /// <summary>
        /// This method gets a patient view model given the master patient index database ID.
        /// </summary>
        /// <param name="session">The session</param>
        /// <param name="masterPatientIndex">The master patient index database ID</param>
        /// <returns></returns>
        public static PatientViewModel GetPatientViewModel(Session session, long masterPatientIndex)
        {
            // This overload throws when no record exists, while the number-based overloads return
            // null or rethrow as shown below.
            var mpi = MasterPatientIndex.GetMasterPatientIndex(session.DataSourceName, masterPatientIndex);

            if (null == mpi)
            {
                throw new InvalidOperationException(Strings.GetString("STR_RC_PATIENT_VIEWER_PATIENT_NOT_FOUND"));
            }

            // No medical record number is known here, so MedicalRecordNumber stays null.
            return new PatientViewModel(session, mpi, null);
        }

        /// <summary>
        /// This method gets a patient view model given the master patient index number with the default assigning authority and medical record number with the default assigning authority.
        /// </summary>
        /// <param name="session">The session</param>
        /// <param name="masterPatientIndexNumber">The master patient index number</param>
        /// <param name="medicalRecordNumber">The medical record number</param>
        /// <returns></returns>
        public static PatientViewModel GetPatientViewModel(Session session, string masterPatientIndexNumber, string medicalRecordNumber)
        {
            return GetPatientViewModel(session, masterPatientIndexNumber, medicalRecordNumber, null, null);
        }

        /// <summary>
        /// This method gets a patient view model given the master patient index number with the provided assigning authority and the medical record number with the provided assigning authority.
        /// </summary>
        /// <param name="session">The session</param>
        /// <param name="masterPatientIndexNumber">The master patient index number</param>
        /// <param name="medicalRecordNumber">The medical record number</param>
        /// <param name="masterPatientIndexAssigningAuthority">The master patient index assigning authority</param>
        /// <param name="medicalRecordAssigningAuthority">The medical record assigning authority</param>
        /// <returns>The patient view model, or null</returns>
        public static PatientViewModel GetPatientViewModel(Session session, string masterPatientIndexNumber, string medicalRecordNumber, string masterPatientIndexAssigningAuthority, string medicalRecordAssigningAuthority)
        {
            // The ref arguments may be upper-cased, and that normalized medical record number is
            // what the view model stores.
            var mpi = DetermineMasterPatientIndex(session, ref masterPatientIndexNumber, ref medicalRecordNumber, masterPatientIndexAssigningAuthority, medicalRecordAssigningAuthority);
            PatientViewModel patientViewModel = null;

            if (null != mpi)
            {
                // The mpi from DetermineMasterPatientIndex is never null, so this always builds a
                // view model or an exception has already been thrown.
                patientViewModel = new PatientViewModel(session, mpi, medicalRecordNumber);
            }

            return patientViewModel;
        }

        /// <summary>
        /// This method gets a patient view model given the master patient index id and the medical record number with the default assigning authority.
        /// </summary>
        /// <param name="session">The current session</param>
        /// <param name="masterPatientIndex">The master patient index ID</param>
        /// <param name="medicalRecordNumber">The medical record number</param>
        /// <returns>The patient view model, or null</returns>
        public static PatientViewModel GetPatientViewModel(Session session, MasterPatientIndex masterPatientIndex, string medicalRecordNumber)
        {
            PatientViewModel patientViewModel = null;

            if (null != masterPatientIndex)
            {
                patientViewModel = new PatientViewModel(session, masterPatientIndex, medicalRecordNumber);
            }

            return patientViewModel;
        }

        /// <summary>
        /// This method determines the master patient index from the master patient index number, or from the medical record number when no master patient index number is given.
        /// </summary>
        /// <param name="session">The session</param>
        /// <param name="masterPatientIndexNumber">The master patient index number; upper-cased when chart fields are case insensitive</param>
        /// <param name="medicalRecordNumber">The medical record number; upper-cased when chart fields are case insensitive</param>
        /// <param name="masterPatientIndexNumberAA">The master patient index assigning authority</param>
        /// <param name="medicalRecordAA">The medical record assigning authority</param>
        /// <returns>The master patient index</returns>
        public static MasterPatientIndex DetermineMasterPatientIndex(Session session, ref string masterPatientIndexNumber, ref string medicalRecordNumber, string masterPatientIndexNumberAA, string medicalRecordAA)
        {
            // At least one of the two identifiers must be present, otherwise the lookup has
            // nothing to search by.
            if (StringUtils.IsNullOrEmpty(masterPatientIndexNumber) && StringUtils.IsNullOrEmpty(medicalRecordNumber))
            {
                throw new InvalidOperationException(Strings.GetString("STR_RC_MPI_MRN_MUST_BE_SET"));
            }

            // With case-insensitive chart fields both identifiers are upper-cased before lookup,
            // and the caller sees the new values through ref.
            var caseInsensitive = MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName).EnableCaseInsensitiveChartFields;
            if (StringUtils.IsNotNullOrEmpty(masterPatientIndexNumber) && caseInsensitive)
            {
                masterPatientIndexNumber = masterPatientIndexNumber.ToUpper();
            }
            if (StringUtils.IsNotNullOrEmpty(medicalRecordNumber) && caseInsensitive)
            {
                medicalRecordNumber = medicalRecordNumber.ToUpper();
            }

            MasterPatientIndex mpi = null;
            // The master patient index number takes precedence; the medical record number and its
            // assigning authority are used only when it is null or empty.
            if (String.IsNullOrEmpty(masterPatientIndexNumber))
            {
                try
                {
                    var mpiID = MedicalRecord.GetMasterPatientIndexID(session.DataSourceName, medicalRecordNumber, medicalRecordAA);
                    mpi = MasterPatientIndex.GetMasterPatientIndex(session.DataSourceName, mpiID);
                }
                catch (InvalidOperationException ex)
                {
                    // Lookup failures are logged and treated as not found, so they surface as the
                    // ApplicationException below.
                    Logger.ILogger.LogErrorProfile(ex, null);
                    mpi = null;
                }
            }
            else
            {
                try
                {
                    mpi = MasterPatientIndex.GetMasterPatientIndex(session.DataSourceName, masterPatientIndexNumber, masterPatientIndexNumberAA);
                }
                catch (InvalidOperationException ex)
                {
                    Logger.ILogger.LogErrorProfile(ex, null);
                    mpi = null;
                }
            }

            // Both a failed lookup and a missing record end here, so callers get one exception
            // type for "not found".
            if (null == mpi)
            {
                throw new ApplicationException(Strings.GetString("STR_RC_ERROR"));
            }

            return mpi;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the patient's addresses.
        /// </summary>
        public IEnumerable<PatientAddress> Addresses { get; }

        /// <summary>
        /// Gets a formatted String indicating the patient's age. This expresses the number of days or years, depending on the age of the patient.
        /// </summary>
        public string Age
        {
            get
            {
                // A patient with no deceased date is aged against the data source time, unless a
                // death alert says they have died, in which case the age is unknown; a deceased
                // date freezes the age at that date.
                if (BelviZaEmptyTime.IsBelviZaNull(DeceasedDate))
                {
                    if (IsDeceased)
                    {
                        return Strings.GetString("STR_RC_UNKNOWN");
                    }

                    return new PatientAgeFormatter(DateOfBirth, DataSource.GetDataSourceTime(_session.DataSourceName)).GetAgeDescription();
                }

                return new PatientAgeFormatter(DateOfBirth, DeceasedDate).GetAgeDescription();
            }
        }

        /// <summary>
        /// Gets the list of allergies.
        /// </summary>
        public MPIXAllergyList Allergies { get; }
        /// <summary>
        /// Gets the master patient index number assigning authority.
        /// </summary>
        public string AssigningAuthority { get; }
        /// <summary>
        /// Gets the patient's contact information.
        /// </summary>
        public MpiXContactInfoList ContactInfo { get; }
        /// <summary>
        /// Gets the patient's date-of-birth.
        /// </summary>
        public DateTime DateOfBirth { get; }
        /// <summary>
        /// Gets the deceased date. If the patient is alive, the deceased date will be <see cref="BelviZaEmptyTime.Value"/> which represents an empty date.
        /// </summary>
        public DateTime DeceasedDate { get; }
        /// <summary>
        /// Gets the patient's first name.
        /// </summary>
        public string FirstName { get; }
        /// <summary>
        /// Gets the patient's gender. The ID of the gender <see cref="User_Defined_Table"/>.
        /// </summary>
        public long Gender { get; }
        /// <summary>
        /// Gets the patient is deceased.
        /// </summary>
        public bool IsDeceased { get; }
        /// <summary>
        /// Gets the patient's last name.
        /// </summary>
        public string LastName { get; }
        /// <summary>
        /// Gets the master patient index number.
        /// </summary>
        public string MasterPatientIndexNumber { get; }
        /// <summary>
        /// Gets the list of medical alerts.
        /// </summary>
        public MPIXMedicalAlertList MedicalAlerts { get; }
        /// <summary>
        /// Gets the medical record number.
        /// </summary>
        public string MedicalRecordNumber { get; }
        /// <summary>
        /// Gets the list of medical records.
        /// </summary>
        public IEnumerable<MedicalRecord> MedicalRecords { get; }
        /// <summary>
        /// Gets the patient's middle name.
        /// </summary>
        public string MiddleName { get; }
        /// <summary>
        /// Gets the patient's master patient index database ID.
        /// </summary>
        public long MPIID { get; }
        /// <summary>
        /// Gets the description of the patient's race.
        /// </summary>
        public string Race { get; }
        /// <summary>
        /// Gets the patient's social security number.
        /// </summary>
        public string SSN { get; }
        #endregion
    }
}
