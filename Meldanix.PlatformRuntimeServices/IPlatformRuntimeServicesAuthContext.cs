/*
 * Declares an auth context's identity, its datasource and a disconnect notification.
 */
namespace Meldanix.PlatformRuntimeServices
{
    public interface IPlatformRuntimeServicesAuthContext
    {
        string ID { get; }
        string DatasourceName { get; }

        event System.EventHandler OnContextDisconnected;
    }
}
