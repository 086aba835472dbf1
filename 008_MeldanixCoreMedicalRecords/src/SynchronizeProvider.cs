namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// ID is matched as a physician user name.
    /// </summary>
    public class SynchronizeProvider
    {
        public string ID { get; set; }
        public SynchronizeDeficiencyList ExtDfcyList { get; set; }
    }
}
