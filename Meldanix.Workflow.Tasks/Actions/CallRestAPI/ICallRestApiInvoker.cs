using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Workflow.Tasks.Actions.CallRestAPI;

/// <summary>
/// Interface that defines the functionality which gets the Web Request Generator
/// </summary>
public interface ICallRestApiInvoker
{
  /// <summary>Invokes the HTTP Request.</summary>
  Task<HttpResponseMessage> InvokeAsync(
    HttpRequestMessage request,
    CookieContainer cookieContainer,
    int? requestTimeout,
    CancellationToken cancellationToken = default (CancellationToken));
}
