namespace Meldanix.Workflow.Providers {
    /// <summary>
    /// GetWorkflowTrace without arguments uses the current session held in thread-static state, so
    /// it works only on a thread that has one set.
    /// </summary>
    public interface IWorkflowTraceProvider {
        /// <summary>
        /// Gets the workflow trace from the specified session.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <returns>Workflow Trace.</returns>
        IWorkflowTrace GetWorkflowTrace(ISession session);

        /// <summary>
        /// Gets the workflow trace from the thread static current session.
        /// </summary>
        /// <returns>Workflow trace.</returns>
        IWorkflowTrace GetWorkflowTrace();
    }
}
