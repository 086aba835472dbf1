namespace Meldanix.Common.Core.Utility
{
    /// <summary>
    /// The cloud service a web integration talks to, by the number stored in the web integration
    /// settings' servicetype column. Google's integrations are 1 there (033 GoogleProvider), and
    /// Microsoft 365 follows Google as in the subscription server's EmailConnection.
    /// </summary>
    public enum WebServiceType
    {
        Office365 = 2
    }
}
