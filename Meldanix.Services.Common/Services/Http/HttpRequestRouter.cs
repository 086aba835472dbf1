using System;
using System.Text.RegularExpressions;
using Meldanix.Logging;

namespace Meldanix.Services.Common.Services.Http
{
  /// <summary>
  ///   The HttpRequestRouter class routes a request to an IIS URL endpoint to a corresponding HttpServiceMethod.
  ///   Incoming requests are evaluated based on a matching regexp pattern (^~/(?&lt;provider&gt;[^/]+)/(?&lt;method&gt;.*?)/HttpServiceHandler.ashx ).
  ///   Requests that match the pattern are evaluated based on parsing the request path into 2 independent fragments; the provider
  ///   and the service method.
  ///   The final fully qualified service method is [provider] + '\' + [service method].  For example, if the request is
  ///   made to 'http://[BaseURL]/CustomProvider/Foo.svc/HttpServiceHandler.ashx', the request
  ///   will be routed to the service method 'CustomProvider\Foo.svc'.  HttpServiceMethods are resolved to an instance in the
  ///   HttpServiceMethodRegistry and then subsqeuently executed via an HttpServiceDispatcher.
  /// </summary>
  public class HttpRequestRouter
  {
    // Routes follow the format of {provider}/{path}/HttpServiceHandler.ashx
    private static readonly Regex PathRegex = new Regex(
      "^~/(?<provider>[^/]+)/(?<method>.*?)/HttpServiceHandler.ashx",
#if NET35
      RegexOptions.Compiled |
#else
      RegexOptions.Compiled | RegexOptions.CultureInvariant |
#endif
      RegexOptions.IgnoreCase);

    private IHttpServiceDispatcher _dispatcher;

    private IHttpServiceMethodRegistry _registry;

    public HttpRequestRouter(IHttpServiceMethodRegistry registry, IHttpServiceDispatcher dispatcher)
    {
      if (registry == null)
        throw new ArgumentNullException("registry",
          "A valid HttpServiceMethodRegistry must be supplied.");

      if (dispatcher == null)
        throw new ArgumentNullException("dispatcher",
          "A valid HttpServiceDispatcher must be supplied.");

      _registry = registry;
      _dispatcher = dispatcher;
    }

    /// <summary>
    /// Routes an incoming HTTP request to a service method, using the supplied request and response for processing.
    /// </summary>
    /// <param name="path">The path of the request that will be routed to a service method.</param>
    /// <param name="context">The context of the request including any information relevant to the HTTP request/response.</param>
    public void Route(string path, HttpServiceContext context)
    {
      var invokeToken = ServicesApplication.OnBeginSvcMethodInvoke(path);

      TraceLogWriter.Write($"Routing path '{path}'.");

      Match match = PathRegex.Match(path);

      if (match.Success)
      {
        string provider = match.Groups["provider"].Value;
        string method = match.Groups["method"].Value.Replace("/", @"\");

        TraceLogWriter.Write($"Path '{path}' matched.  Provider: '{provider}' Method: '{method}'");

        HttpServiceMethodDefinition serviceMethod = _registry.GetServiceMethodDefinition(provider + @"\" + method);

        if (serviceMethod != null)
        {
          TraceLogWriter.Write($"Dispatching service method '{serviceMethod.Name}'.");
          _dispatcher.Dispatch(serviceMethod, context);
        }
        else
        {
          TraceLogWriter.Write(
            $"Method '{method}' not found.  Be sure to register the method in the service method registry.");

          context.Response.StatusCode = 404;
        }
      }
      else
      {
        TraceLogWriter.Write($"Path '{path}' did not match routing pattern.");
        context.Response.StatusCode = 404;
      }
      ServicesApplication.OnEndSvcMethodInvoke(invokeToken, null);
    }
  }
}
