using Meldanix.Common.Core.Html;
using System.IO;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter
{
    /// <summary>
    /// Service provider initializer for HttpServiceProviders.
    /// </summary>
    public class HttpServiceProviderInitializer : ServiceProviderInitializer
    {
        /// <summary>
        /// This root is written into client script as the base address for HTTP service calls.
        /// </summary>
        private readonly string _httpServiceHandlerRoot;

        /// <summary>
        /// Constructor that takes in the HTTP service handler root.
        /// </summary>
        public HttpServiceProviderInitializer(string httpServiceHandlerRoot)
        {
            _httpServiceHandlerRoot = httpServiceHandlerRoot;
        }

        /// <summary>
        /// Returns the resource url to use for WorkView Http Service Provider.
        /// </summary>
        public string Root => _httpServiceHandlerRoot;

        /// <summary>
        /// Initializes the service provider.
        /// </summary>
        public override void Initialize(TextWriter writer)
        {
            // The root is escaped for JavaScript because it sits inside a single-quoted string
            // literal.
            writer.Write(
                "var httpServiceProvider = new HttpServiceProvider('" +
                HtmlUtility.EscapeStringForJavascript(_httpServiceHandlerRoot) + "');");

            // The provider must be constructed before it is registered, so these two writes must
            // stay in this order.
            writer.Write("setHttpServiceProvider(httpServiceProvider);");
        }
    }
}
