/*
 * Holds thirty-one chart field names as string constants, each equal to its own constant name, so
 * nameof(Chart.X) and Chart.X give the same text. Because they are const, each value is compiled
 * into every caller, and changing one requires rebuilding those callers.
 */
namespace Meldanix.Common.MedicalRecords.DataConstants
{
    /// <summary>Names of the Chart data fields, as columns and serialized properties show them.</summary>
    public static class Chart
    {
        public const string AdmitDate = "AdmitDate";
        public const string AdmitPhysician = "AdmitPhysician";
        public const string AdmitSource = "AdmitSource";
        public const string AdmitType = "AdmitType";
        public const string AttendPhysician = "AttendPhysician";
        public const string Bed = "Bed";
        public const string ChartNumber = "ChartNumber";
        public const string ChartTitle = "ChartTitle";
        /// <summary>
        /// The constants are in ordinal, case-sensitive order, which is why DOB comes before
        /// DaysSinceDischarge and MPINumber before MedRecNumber. Place any new name by character
        /// code to keep that order.
        /// </summary>
        public const string DOB = "DOB";
        public const string DaysSinceDischarge = "DaysSinceDischarge";
        public const string DepartmentName = "DepartmentName";
        public const string DischargeDate = "DischargeDate";
        public const string Disposition = "Disposition";
        public const string FacilityName = "FacilityName";
        public const string FinancialClass = "FinancialClass";
        public const string FirstName = "FirstName";
        public const string Gender = "Gender";
        public const string LastName = "LastName";
        public const string LengthOfStay = "LengthOfStay";
        public const string MPINumber = "MPINumber";
        public const string MedRecNumber = "MedRecNumber";
        public const string MedicalService = "MedicalService";
        public const string MiddleName = "MiddleName";
        public const string PatientType = "PatientType";
        public const string Payor = "Payor";
        public const string PrimaryCarePhysician = "PrimaryCarePhysician";
        public const string ReferringPhysician = "ReferringPhysician";
        public const string Room = "Room";
        public const string SSN = "SSN";
        public const string TotalCharges = "TotalCharges";
        public const string UnitName = "UnitName";
    }
}
