using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography.X509Certificates;
using System.Web.Http.Dispatcher;
using System.Web.Http.WebHost;
using Meldanix.Common;
using Meldanix.Logging.Legacy;


namespace Meldanix.Services
{
  /// <summary>
  /// Appends 'Trusted' header on all web requests.
  /// </summary>
  public class TrustedCallerHandler : WebRequestHandler
  {
    /// <summary>
    /// Called before sending a request to the AppServer.
    /// <see cref="HttpClientHandler.SendAsync(HttpRequestMessage, System.Threading.CancellationToken)"/>
    /// </summary>
    protected override System.Threading.Tasks.Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, System.Threading.CancellationToken cancellationToken)
    {
      if (this.ClientCertificates.Count == 0 || this.ClientCertificates.Count > 1)
      {
        throw new InvalidOperationException("Cannot execute with a client certificate.");
      }

      request.Headers.Authorization
        = new AuthenticationHeaderValue("X.509",
                                        Convert.ToBase64String(this.ClientCertificates[0].GetRawCertData()));
      
      this.ClientCertificates.Clear();
    
      return base.SendAsync(request, cancellationToken);
    }
  }
}
