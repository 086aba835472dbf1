namespace Meldanix.Common.Core.Workflow
{
    /// <summary>
    /// The workflow host as task type modules see it: its mode and its services.
    /// </summary>
    public interface IWorkflowModule
    {
        /// <summary>Gets a value indicating whether the host configures (rather than runs) workflow.</summary>
        bool IsConfigurationMode { get; }

        /// <summary>Finds a service of the host; returns false when it has none.</summary>
        bool TryResolve<T>(out T service) where T : class;
    }
}
