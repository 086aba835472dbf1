using System;
using System.Collections.Generic;
using System.Reflection;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Dispatcher;
using Meldanix.Services.Attributes;

namespace WebApiAuthExample
{
    /// <summary>
    /// Does a Web API host's part for the application server's authentication filters: a controller
    /// carrying <see cref="AuthTokenAttribute"/> and one configuration with the
    /// <see cref="CertificateAuthenticationAttribute"/> filter (trust from no configuration: every
    /// request must present a trusted client certificate), each on an in-memory server; the request
    /// with the Authorization header it is given goes through each.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: WebApiAuth <Authorization header, e.g. \"X.509 client\">");
                return 2;
            }
            Send("AuthToken", new HttpConfiguration(), "http://localhost/api/token", args[0]);
            var certificate = new HttpConfiguration();
            certificate.Filters.Add(new CertificateAuthenticationAttribute(null));
            Send("Certificate", certificate, "http://localhost/api/open", args[0]);
            return 0;
        }

        private static void Send(string name, HttpConfiguration configuration, string uri, string authorization)
        {
            // The controllers are looked for in this program alone.
            configuration.Services.Replace(typeof(IAssembliesResolver), new ThisAssembly());
            configuration.MapHttpAttributeRoutes();
            configuration.EnsureInitialized();
            using (var client = new HttpClient(new HttpServer(configuration)))
            {
                var request = new HttpRequestMessage(HttpMethod.Get, uri);
                request.Headers.TryAddWithoutValidation("Authorization", authorization);
                HttpResponseMessage response = client.SendAsync(request).Result;
                Console.WriteLine(name + ": " + (int)response.StatusCode + " " + response.StatusCode
                    + "; WWW-Authenticate: " + string.Join(", ", response.Headers.WwwAuthenticate)
                    + "; Location: " + response.Headers.Location
                    + "; body: " + response.Content?.ReadAsStringAsync().Result);
            }
        }
    }

    internal class ThisAssembly : IAssembliesResolver
    {
        public ICollection<Assembly> GetAssemblies() => new[] { typeof(ThisAssembly).Assembly };
    }

    /// <summary>A resource that needs an authenticated caller, as the host's controllers do.</summary>
    [AuthToken, Authorize]
    public class TokenController : ApiController
    {
        [HttpGet, Route("api/token")]
        public string Get() => "signed in as " + User.Identity.Name;
    }

    /// <summary>A resource that the configuration's filters alone guard.</summary>
    public class OpenController : ApiController
    {
        [HttpGet, Route("api/open")]
        public string Get() => "served to " + User?.Identity?.AuthenticationType;
    }
}
