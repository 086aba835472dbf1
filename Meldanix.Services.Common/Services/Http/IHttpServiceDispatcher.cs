namespace Meldanix.Services.Common.Services.Http
{
  /// <summary>
  ///   Interface for dispatching a service method.
  /// </summary>
  public interface IHttpServiceDispatcher
  {
    /// <summary>
    ///   Dispatches a service method.
    /// </summary>
    /// <param name="serviceMethod">The service method to dispatch.</param>
    /// <param name="context">The context of the request including any information relevant to the HTTP request/response.</param>
    void Dispatch(HttpServiceMethodDefinition serviceMethod, HttpServiceContext context);
  }

}
