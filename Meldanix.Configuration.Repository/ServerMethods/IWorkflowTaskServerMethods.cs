using Meldanix.Types;

namespace Meldanix.Configuration.Repository.ServerMethods
{
    /// <summary>
    /// Contract for running a service request on the server itself rather than handing it to a
    /// Workflow Task Agent. The request and response types are the same ones an agent would receive
    /// and return, so a caller can switch where a request runs without changing its payload.
    /// </summary>
    public interface IWorkflowTaskServerMethods
    {
        /// <summary>
        /// Executes the request on the server, instead of on a Workflow Task Agent.
        /// </summary>
        /// <param name="request"></param>
        /// <returns>the result from the execution of the service request on the server</returns>
        Response ExecuteServiceRequest(Request request);
    }
}
