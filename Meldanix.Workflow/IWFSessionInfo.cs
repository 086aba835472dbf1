namespace Meldanix.Workflow
{
    /// <summary>
    /// The logged in session that each <see cref="IManager"/> operation runs for. A session is
    /// bound to one workflow server; to reach another server, a new session is created.
    /// </summary>
    public interface IWFSessionInfo
    {
    }
}
