namespace Meldanix.Common.MedicalRecords
{
    /// <summary>
    /// Status column of a relevant date job step as the step queries read it. A step's status is
    /// written through RelevantDateJobStatus (a new step starts at Code1_Pending), so Waiting and
    /// Processing carry those numbers; Cancelling is a number no job status uses.
    /// </summary>
    public enum RelevantDateJobStepStatus : long
    {
        Waiting = (long)RelevantDateJobStatus.Code1_Pending,
        Processing = (long)RelevantDateJobStatus.Processing,
        Cancelling = (long)RelevantDateJobStatus.Suspended + 1
    }
}
