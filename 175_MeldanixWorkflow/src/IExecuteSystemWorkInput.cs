namespace Meldanix.Workflow
{
    /// <summary>
    /// The input of IManager.ExecuteSystemWork. No class implements or calls <see cref="IManager"/>, so
    /// it has no members yet.
    /// </summary>
    public interface IExecuteSystemWorkInput
    {
    }
}
