using Meldanix.Public;

namespace Meldanix.Public.Services
{
    /// <summary>
    /// A service client that dispatches requests in the application server's own process; the
    /// factory (<c>IFactory.CreateObject</c>) makes one for this type.
    /// </summary>
    public interface ILocalServiceClient : IServiceClient
    {
    }
}
