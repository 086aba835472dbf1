// Stand-in for System.Web.Http.CorsHttpConfigurationExtensions (Microsoft.AspNet.WebApi.Cors is not served).
using System.Web.Http.Cors;

namespace System.Web.Http
{
    public static class CorsHttpConfigurationExtensions
    {
        /// <summary>
        /// Answers cross-origin requests of every route by the given policy.
        /// </summary>
        public static void EnableCors(this HttpConfiguration httpConfiguration, EnableCorsAttribute policy)
        {
            if (httpConfiguration == null) throw new ArgumentNullException("httpConfiguration");
            if (policy == null) throw new ArgumentNullException("policy");
            httpConfiguration.MessageHandlers.Add(new CorsMessageHandler(policy));
        }
    }
}
