namespace Meldanix.Core.MedicalRecords.EpicWorkflowNotifier.API
{
    /// <summary>
    /// Holds no members.
    /// </summary>
    public class ProjectReferences
    {
    }
}
