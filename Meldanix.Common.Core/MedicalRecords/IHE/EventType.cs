namespace Meldanix.Common.Core.MedicalRecords.IHE
{
    /// <summary>
    /// Event kinds by position; None is 0, the default.
    /// </summary>
    public enum EventType
    {
        None,
        New,
        Replace,
        WorkflowEvent,
        Submit
    }
}
