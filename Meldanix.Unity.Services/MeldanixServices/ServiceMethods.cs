namespace Meldanix.Unity.Services.MeldanixServices
{
    internal static partial class ServiceMethods
    {
    }
}
