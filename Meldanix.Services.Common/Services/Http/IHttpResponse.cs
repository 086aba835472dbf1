using System;
using System.IO;
using System.Web;

namespace Meldanix.Services.Common.Services.Http
{
  /// <summary>
  ///   The IHttpResponse interface defines the contract for any http response that will be used in the
  ///   application services contexts.
  /// </summary>
  public interface IHttpResponse
  {
    string CacheControl { get; set; }

    string ContentType { get; set; }

    string ContentDisposition { get; set; }

    string EntityTag { get; set; }

    /// <summary>
    /// Sets when the cached response becomes stale.
    /// </summary>
    DateTime Expires { get; set; }

    DateTime LastModifiedDate { get; set; }

    Stream OutputStream { get; }

    /// <summary>
    /// Set to 403, 404 or 500 by the router and dispatcher when a request fails.
    /// </summary>
    int StatusCode { get; set; }

    Stream Stream { get; }

    void AddHeader(string name, string value);
  }
}
