namespace Meldanix.Common.Core.Workflow.Tasks.Services
{
    /// <summary>
    /// Creates objects of the host by the interface they implement.
    /// </summary>
    public interface IFactoryService
    {
        /// <summary>Creates an object that implements T, or returns null.</summary>
        T Create<T>() where T : class;
    }
}
