namespace Meldanix.Workflow.Providers {
    /// <summary>
    /// Provides graphical layouts for lifecycles.
    /// </summary>
    public interface ILifeCycleGraphicalLayoutProvider {
        /// <summary>
        /// Retrieves the <see cref="ILifeCycleGraphicalLayout"/> for the specified <see cref="ILifeCycle"/>.
        /// </summary>
        /// <param name="session"> <see cref="ISession"/> currently in use. </param>
        /// <param name="lifeCycle"> Lifecycle that the <see cref="ILifeCycleGraphicalLayout"/> is applied to. </param>
        /// <returns> The associated lifecycle graphical layout. </returns>
        ILifeCycleGraphicalLayout GetGraphicalLayout(ISession session, ILifeCycle lifeCycle);
    }
}
