namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// The chart history states (chart.chtstatus) that the chart search for an account number accepts.
    /// </summary>
    public enum HistStatus
    {
        HST_NEW = 1,
        HST_HAS_FIN = 2,
        HST_DSCH = 3,
        HST_REVISED = 4
    }
}
