using System;
using System.Collections.Specialized;
using System.IO;
using System.Web;

namespace Meldanix.Services.Common.Services.Http
{
  /// <summary>
  ///   The IHttpRequest interface defines the contract for any http request that will be used in the
  ///   application services contexts.
  /// </summary>
  public interface IHttpRequest
  {
    /// <summary>
    /// Gives the application root path the request arrived under.
    /// </summary>
    string ApplicationPath { get; }

    string ETag { get; }

    NameValueCollection Form { get; }

    /// <summary>
    /// Is null when the request carries no If-Modified-Since header.
    /// </summary>
    DateTime? IfModifiedSince { get; }

    string Method { get; }

    /// <summary>
    /// Gives the raw request body stream.
    /// </summary>
    Stream Stream { get; }

    NameValueCollection QueryString { get; }

    Uri URL { get; }
  }
}
