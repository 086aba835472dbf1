namespace Meldanix.Server.Workflow
{
    /// <summary>
    /// Interface for writing Workflow trace and error messages.
    /// </summary>
    public interface IWorkflowTraceByRef
    {
        void Write(string message, params object[] args);
        void WriteError(string message, params object[] args);
    }
}
