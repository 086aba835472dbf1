namespace Meldanix.Common.Core.DeficiencyPop
{
    /// <summary>
    /// The chart identifiers that deficiencies are filtered by: MPI, medical record number and
    /// chart ID, each with its assigning authority.
    /// </summary>
    public class FilterParametersModel
    {
        public string MPINumber { get; set; }

        public string MasterPatientIndexAssigningAuthority { get; set; }

        public string MRNumber { get; set; }

        public string MedicalRecordAssigningAuthority { get; set; }

        public string ChartIDNumber { get; set; }

        public string ChartAssigningAuthority { get; set; }

        /// <summary>
        /// True when any identifier has text. An assigning authority is only matched together
        /// with its number, so an authority alone is no filter.
        /// </summary>
        public bool HasFilters()
        {
            return !string.IsNullOrWhiteSpace(MPINumber)
                || !string.IsNullOrWhiteSpace(MRNumber)
                || !string.IsNullOrWhiteSpace(ChartIDNumber);
        }
    }
}
