using System;
using Meldanix.Logging;

namespace Meldanix.Services.Common.Services.Http
{
  /// <summary>
  ///   The HttpServiceDispatcher class is responsible for executing a service method and ensuring that the service method
  ///   is authenticated.  The HttpServiceDispatcher uses the information in the service handler context to determine
  ///   the appropriate authentication necessary to dispatch the service method.
  /// </summary>
  public class HttpServiceDispatcher : IHttpServiceDispatcher
  {
    /// <summary>
    ///   Dispatches a service method.
    /// </summary>
    /// <param name="serviceMethod">The service method to dispatch.</param>
    /// <param name="context">The context of the request including any information relevant to the HTTP request/response.</param>
    public void Dispatch(HttpServiceMethodDefinition serviceMethod, HttpServiceContext context)
    {
      if (serviceMethod == null)
      {
        throw new ArgumentNullException("serviceMethod", "A ServiceMethodInstance must be specified.");
      }

      object operationContext = null;

      try
      {
        // An exception during authentication and a null result both end the request with 403, and
        // the handler never runs.
        operationContext = context.AuthenticationContext.Authenticate();
      }
      catch (Exception ex)
      {
        ErrorViewerWriter.Write(ex);
        context.Response.StatusCode = (int)HttpStatusCodes.Forbidden;

        return;
      }

      if (operationContext == null)
      {
        TraceLogWriter.Write("Authentication failed.");
        context.Response.StatusCode = (int)HttpStatusCodes.Forbidden;

        return;
      }

      try
      {
        // The lock object is read twice, so an implementation should return the same object each
        // time or the null check and the lock can disagree.
        if (context.ProcessingLock != null)
        {
          lock (context.ProcessingLock)
          {
            //Lock if from IIS
            InvokeMethod(serviceMethod, context);
          }
        }
        else
        {
          //Else just go
          InvokeMethod(serviceMethod, context);
        }
      }
      catch (Exception ex)
      {
        ErrorViewerWriter.Write(ex);
        context.Response.StatusCode = (int)HttpStatusCodes.InternalServerError;
      }
    }

    /// <summary>
    /// Handlers are static methods taking one HttpServiceContext, so the target is null and the
    /// context is the only argument.
    /// </summary>
    private void InvokeMethod(HttpServiceMethodDefinition serviceMethod, HttpServiceContext context)
    {
      try
      {
        // A failure inside the handler surfaces here wrapped in TargetInvocationException; it is
        // logged and the status becomes 500 while the request itself completes.
        serviceMethod.Method.Invoke(null, new object[] { context });
      }
      catch (Exception e)
      {
        ErrorViewerWriter.Write(e);
        context.Response.StatusCode = (int)HttpStatusCodes.InternalServerError;
      }
    }
  }
}
