/*
 * Adds an Authorization header with scheme "X.509" to every request this handler sends, its value
 * being the Base64 of the raw data of the handler's client certificate. The header string is built
 * once, under certLock, on the first send and cached in certHeader, and later sends reuse it.
 */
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
    private readonly object certLock = new object();
    private string certHeader;

    /// <summary>
    /// Called before sending a request to the AppServer.
    /// <see cref="HttpClientHandler.SendAsync(HttpRequestMessage, System.Threading.CancellationToken)"/>
    /// </summary>
    protected override System.Threading.Tasks.Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, System.Threading.CancellationToken cancellationToken)
    {
      string header;
      lock (this.certLock)
      {
        if (this.certHeader == null)
        {
          if (this.ClientCertificates.Count == 0 || this.ClientCertificates.Count > 1)
          {
            throw new InvalidOperationException("Cannot execute with a client certificate.");
          }

          this.certHeader = Convert.ToBase64String(this.ClientCertificates[0].GetRawCertData());

          // The collection is cleared once the header is cached. Later calls rely on the null
          // check above to skip the count check, which would otherwise throw on an empty
          // collection.
          this.ClientCertificates.Clear();
        }
        header = this.certHeader;
      }

      request.Headers.Authorization
        = new AuthenticationHeaderValue("X.509", header);
    
      return base.SendAsync(request, cancellationToken);
    }
  }
}
