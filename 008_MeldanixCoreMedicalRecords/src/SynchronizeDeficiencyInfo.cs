namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Incoming synchronization message. MPI is only used in logging; the chart is matched on the
    /// MRN and the account.
    /// </summary>
    public class SynchronizeDeficiencyInfo
    {
        public string MPI { get; set; }
        public string MPIAssigningAuthority { get; set; }
        public string MRN { get; set; }
        public string MRNAssigningAuthority { get; set; }
        public string ACCT { get; set; }
        public string AccountAssigningAuthority { get; set; }
        public SynchronizeProviderList DrList { get; set; }
    }
}
