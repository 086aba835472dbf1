using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Common.Core
{
    /// <summary>
    /// Registers the common core services with .NET's dependency injection. A provider
    /// initializer calls it first, before its own services and the core services.
    /// </summary>
    public static class CommonCoreStartup
    {
        /// <summary>
        /// Adds the common core services to the collection. Every service its callers resolve is
        /// registered by their own startup (the workflow's DependencyInjected classes, the core
        /// providers), so none is added here yet.
        /// </summary>
        /// <returns>The same collection, so calls can be chained.</returns>
        public static IServiceCollection AddCommonCoreSerivces(this IServiceCollection coll)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(coll, "coll");
            return coll;
        }
    }
}
