/*
 * Declares a factory that returns runtime services for an auth context.
 */
namespace Meldanix.PlatformRuntimeServices
{
    public interface IPlatformRuntimeServicesFactory
    {
        IPlatformRuntimeServices GetServices(IPlatformRuntimeServicesAuthContext authContext);
    }
}
