namespace Meldanix.Common.Core.Workflow.Tasks
{
    /// <summary>
    /// Where the medical record number is taken from.
    /// </summary>
    public enum MedicalRecordNumberValueSource : long
    {
        DocumentKeyword = 0,
        WorkViewTyped = 1,
    }
}
