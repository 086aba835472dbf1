/*
 * Builds a client for a URL, state and token, choosing the standard or the optimized client class
 * by client type.
 */
namespace Meldanix.Types
{
    internal static class SoapServiceClientFactory
    {
        internal static SoapServiceClient Create(string url, ClientState state, ServiceClientType type, string OBToken = "")
        {
            switch (type)
            {
                case ServiceClientType.Standard:
                    return new SoapServiceClient(state) { URL = url, OB_Token = OBToken };
                case ServiceClientType.Optimized:
                    return new OptimizedSoapServiceClient(state) { URL = url, OB_Token = OBToken };
                default:
                    // Any other value, including an undefined number cast to the enum, throws
                    // InvalidEnumArgumentException.
                    throw new System.ComponentModel.InvalidEnumArgumentException("type", (int)type, typeof(ServiceClientType));
            }
        }
    }
}
