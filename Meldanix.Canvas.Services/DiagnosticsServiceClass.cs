/*
 * Exposes a Diagnostics service method that checks the session, blocks the calling thread for the
 * requested delay in milliseconds and returns that delay as its result.
 */
using System.Threading;
using Meldanix.Services;

namespace Meldanix.Canvas.Services
{
  [ServiceClass(typeof(CanvasProvider), "Diagnostics")]
  internal class DiagnosticsServiceClass : ServiceClassBase
  {
    [ServiceMethod("Tracer")]
    [ServiceParameter("delay", Required = true, Direction = ServiceParameterDirection.Request)]
    [ServiceParameter("result", Required = true, Direction = ServiceParameterDirection.Response)]
    private void Tracer()
    {
      EnsureValidSession();
      // When the request has no delay, the method waits 500 ms and returns 500.
      long delay = GetRequestProperty("delay", 500L);

      Thread.Sleep((int)delay);

      SoaResponse["result"] = delay;
    }
  }
}
