namespace Meldanix.Workflow
{
    /// <summary>
    /// How IManager.ValidateProcess validates a process. No class implements or calls <see cref="IManager"/>, so
    /// it has no members yet.
    /// </summary>
    public enum ProcessValidationMode
    {
    }
}
