namespace Meldanix.Common.Core.Workflow.Enumerations
{
    /// <summary>
    /// The workflow date an item generator sets.
    /// </summary>
    public enum GeneratorWorkflowEntryDateType : long
    {
        WorkflowEntryDate = 0,
        WorkflowEntryDateRange = 1,
        WorkflowWhenModifiedDate = 2,
    }
}
