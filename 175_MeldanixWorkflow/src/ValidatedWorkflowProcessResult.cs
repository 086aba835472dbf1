namespace Meldanix.Workflow
{
    /// <summary>
    /// The state of a workflow process, as IManager.ValidateProcess returns it. No class implements or calls <see cref="IManager"/>, so
    /// it has no members yet.
    /// </summary>
    public class ValidatedWorkflowProcessResult
    {
    }
}
