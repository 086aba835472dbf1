namespace Meldanix.Core.MedicalRecords.Data
{
    /// <summary>
    /// Enumerations the chart data access passes as query values.
    /// </summary>
    public static class Enums
    {
        /// <summary>
        /// The application entities of the healthcare records. A chart row names its entity in
        /// chart.mrcontrolsys: the medical records chart is the value the chart queries of this
        /// part compare that column with (MedicalControlSystem.MRMS, 205). The encounter, incident
        /// and information entities are distinct values of their own.
        /// </summary>
        public enum APPLICATIONENTITY : long
        {
            APPENTITY_HM_CHT = (long)MedicalControlSystem.MRMS,
            APPENTITY_HM_ENCTR = 206,
            APPENTITY_HM_INCIDENT = 207,
            APPENTITY_HM_INFORMATION = 208,
        }
    }
}
