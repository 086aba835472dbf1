namespace Meldanix.Common.Core.Workflow
{
    /// <summary>
    /// A module (add-in) that provides task types; it is created with the <see cref="IWorkflowModule"/>
    /// of the host and gives its services by type.
    /// </summary>
    public interface IWorkflowTaskTypeModule
    {
        /// <summary>Finds a service of the module; returns false when it has none.</summary>
        bool TryResolve<T>(out T service) where T : class;
    }
}
