namespace Meldanix.Common.Core.Workflow.Enumerations
{
    /// <summary>
    /// Where an item generator puts a generated item in workflow.
    /// </summary>
    public enum GeneratorWorkflowLifeCycleLocation : long
    {
        DoNotStart = 0,
        Root = 1,
        AddToFirstState = 2,
        AddToSelectedState = 3,
        Destination = 4,
        Until = 5,
        SetupWizardPath = 6,
        StartingLifeCycle = 7,
    }
}
