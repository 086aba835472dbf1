/*
 * Sends one workflow task request to the service using the client and session id taken from the
 * server-methods object given at construction, attaching that session id as the request's
 * authentication token.
 */
using Meldanix.Public;
using Meldanix.Configuration.Repository.ServerMethods;
using Meldanix.Types;

namespace Meldanix.Core.Configuration.Repository.ServerMethods
{
  //Workflow task server method module implementation
  internal class WorkflowTaskServerMethodsImpl: IWorkflowTaskServerMethods
  {
    private Meldanix.Core.Session _session;
    private Meldanix.Configuration.Repository.ServerMethods.IServerMethods _serverMethods;

    public WorkflowTaskServerMethodsImpl(
      Session session,
      Meldanix.Configuration.Repository.ServerMethods.IServerMethods serverMethods)
    {
      _session = session;
      _serverMethods = serverMethods;
    }    

    public Response ExecuteServiceRequest(
      Request request)
    {
      IServiceClient serviceClient = null;
      string sessionId;
      _serverMethods.GetServiceClientAndSessionId(out serviceClient, out sessionId);
      var authentication = new AuthenticationToken();
      authentication.AddParameter("sessionID", sessionId);
      // Replaces any token already set on the request.
      request.AuthenticationToken = authentication;
      var requestList = new RequestList();
      requestList.Add(request);

      // Only one request is sent, so the first response is its answer; it is validated before
      // being returned.
      var responseList = (ResponseList)serviceClient.Execute(requestList);
      responseList[0].Validate();
      return (Response)(object)responseList[0];
    }    

  }
} //end namespace
