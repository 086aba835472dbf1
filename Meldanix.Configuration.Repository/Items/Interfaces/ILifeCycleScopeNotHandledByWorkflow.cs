namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    /// <summary>
    /// A lifecycle-scoped item that the lifecycle keeps but that workflow itself does not run
    /// (a notification).
    /// </summary>
    public interface ILifeCycleScopeNotHandledByWorkflow : ILifeCycleScope
    {
    }
}
