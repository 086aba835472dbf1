/*
 * Sends one workflow-task request to the application server, using the service client and session
 * ID supplied by the shared server methods. The session ID goes into the request's authentication
 * token, the request is wrapped in a one-item list, and the first response is validated before it
 * is returned.
 */
#region Using Directives

using Meldanix.Configuration.Repository.Server;
using Meldanix.Public;
using Meldanix.Types;

#endregion

namespace Meldanix.Configuration.Repository.ServerMethods.SOAImpl
{
    public class WorkflowTaskServerMethodsImpl : IWorkflowTaskServerMethods
    {
        private readonly AppServerConnection _connection;
        private readonly ServerMethodsImpl _serverMethods;

        internal WorkflowTaskServerMethodsImpl(AppServerConnection connection, ServerMethodsImpl serverMethods)
        {
            _connection = connection;
            _serverMethods = serverMethods;
        }

        public Response ExecuteServiceRequest(Request request)
        {
            _serverMethods.GetServiceClientAndSessionId(out var serviceClient, out var sessionId);

            AuthenticationToken authenticationToken = new AuthenticationToken();
            authenticationToken.AddParameter("sessionID", sessionId);
            // Any authentication token already set on the request is replaced by this one.
            request.AuthenticationToken = authenticationToken;

            RequestList requestList = new RequestList();
            requestList.Add(request);
            
            var responses = (ResponseList)serviceClient.Execute(requestList);
            // The list holds only this request, so index 0 is its response.
            responses[0].Validate();
            return (Response)responses[0];
        }
    }
}
