using System.Net;

using Meldanix.Public;

namespace Meldanix.Types
{
    /// <summary>
    /// A factory for creating an Optimized or Standard SoapServiceClient
    /// based off of a given state and ServiceClientType.
    /// </summary>
    public class StandardSoapServiceClientFactory
    {
        /// <summary>
        /// Creates a new <see cref="IOptimizedSoapServiceClient" />
        /// </summary>
        /// <param name="url">Center Web services endpoint uri.</param>
        /// <param name="clientState">Client state of the session.</param>
        /// <param name="obToken">Service client context value.
        /// WARN: this is an obsolete feature of the Service Client.</param>
        /// <param name="cookieContainer">Session cookie to simulate a previously
        /// authenticated session.</param>
        public static IStandardSoapServiceClient CreateOptimizedSoapServiceClient(
            string url, 
            ClientState clientState, 
            string obToken = "", 
            CookieContainer cookieContainer = null)
        {
            return Create(url, clientState, ServiceClientType.Optimized, obToken, cookieContainer);
        }

        /// <summary>
        /// Creates a new <see cref="ISoapServiceClient" />
        /// </summary>
        /// <param name="url">Center Web services endpoint uri.</param>
        /// <param name="clientState">Client state of the session.</param>
        /// <param name="obToken">Service client context value.
        /// WARN: this is an obsolete feature of the Service Client.</param>
        /// <param name="cookieContainer">Session cookie to simulate a previously
        /// authenticated session.</param>
        public static IStandardSoapServiceClient CreateSoapServiceClient(
            string url,
            ClientState clientState,
            string obToken = "",
            CookieContainer cookieContainer = null)
        {
            return Create(url, clientState, ServiceClientType.Standard, obToken, cookieContainer);
        }

        /// <summary>
        /// Creates a new SoapService Client or Optimized Soap Service Client based off of a given
        /// state and SoapServiceClientType.
        /// </summary>
        /// <param name="url">The url of the Soap Service to call.</param>
        /// <param name="state">The ClientState to base the new SoapServiceClient from.</param>
        /// <param name="type">The SoapServiceClientType to create.</param>
        /// <param name="OBToken">application user token or other data</param>
        /// <returns>The created SoapServiceClient based on the client state.</returns>
        internal static IStandardSoapServiceClient Create(
            string url,
            ClientState state,
            ServiceClientType type,
            string OBToken = "",
            CookieContainer cookieContainer = null)
        {
            // Both branches apply a supplied cookie container only when it is non-null, so the
            // client keeps its own container otherwise.
            switch (type)
            {
                case ServiceClientType.Standard:
                    var jitServiceClient = new SoapServiceClient(state)
                    {
                        URL = url,
                        OB_Token = OBToken
                    };
                    if (cookieContainer != null)
                    {
                        jitServiceClient.CookieContainer = cookieContainer;
                    }
                    return jitServiceClient;
                case ServiceClientType.Optimized:
                    var optServiceClient = new OptimizedSoapServiceClient(state)
                    {
                        URL = url,
                        OB_Token = OBToken
                    };
                    if (cookieContainer != null)
                    {
                        optServiceClient.CookieContainer = cookieContainer;
                    }
                    return optServiceClient;
                default:
                    // Any value outside Standard and Optimized is rejected here, and nothing is
                    // created for it.
                    throw new System.ComponentModel.InvalidEnumArgumentException("type", (int)type, typeof(ServiceClientType));
            }
        }

        /// <summary>
        /// This returns null for stateless and public API states, so callers have to handle a
        /// missing client.
        /// </summary>
        internal IStandardSoapServiceClient GetSoapServiceClient(string url, ClientState clientState, string obToken = "")
        {
            // stately SoapServiceClients don't support cloning
            if (clientState is StatelessClientState
                || clientState is PublicAPIClientState)
                return null;
            return StandardSoapServiceClientCache.Instance.GetServiceClient(url, clientState, ServiceClientType.Standard, obToken);
        }

        internal IStandardSoapServiceClient GetOptimizedSoapServiceClient(string url, ClientState clientState, string obToken = "")
        {
            // stately SoapServiceClients don't support cloning
            if (clientState is StatelessClientState
                || clientState is PublicAPIClientState)
                return null;
            // This passes ServiceClientType.Optimized, so the cached client is keyed as an optimized
            // client rather than a standard one.
            return StandardSoapServiceClientCache.Instance.GetServiceClient(url, clientState, ServiceClientType.Optimized, obToken);
        }
    }
}
