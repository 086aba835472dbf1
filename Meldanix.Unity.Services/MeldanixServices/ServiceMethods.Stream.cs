/*
 * One string, "Stream\Length", unrelated to ServiceProviders.Stream, which holds
 * "Meldanix\Stream".
 */
namespace Meldanix.Unity.Services.MeldanixServices
{
    internal static partial class ServiceMethods
    {
        internal static class Stream
        {
            public const string Length = "Stream\\Length";
        }
    }
}
