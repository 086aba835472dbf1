namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// The admit decision states of a chart (chart.decisioning) that the chart search for an
    /// account number reads; they share that column's values with ChartStatus, so none of them
    /// takes a ChartStatus number.
    /// </summary>
    public enum AdmitDecStatus
    {
        ADMIT_DEC_PREADMIT = 1,
        ADMIT_DEC_APPROVED = 2,
        ADMIT_DEC_BUILDINPROGRESS = 3,
        ADMIT_DEC_RPTSNOTCOMPLETE = 4,
        ADMIT_DEC_NOTNEEDED = 5
    }
}
