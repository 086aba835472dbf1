/*
 * Registers WorkView and core services into one dependency injection collection by passing the
 * same collection through five registration calls in turn.
 */
using Meldanix.WorkView.Core;
using Meldanix.WorkView.InterfaceServices;
using Microsoft.Extensions.DependencyInjection;
namespace Meldanix.Core.Workview
{
    public static class WorkViewProviderInitializer
    {
        /// <summary>
        /// The caller's collection is filled in place and nothing is returned.
        /// </summary>
        public static void Initialize(IServiceCollection coll)
        {
            WorkViewStartup.AddWorkViewServices(coll);
            WorkViewInterfaceServicesStartup.AddWorkViewServices(coll);
            ExtensionMethods.AddWorkViewServices(coll);
            ExtensionMethods.AddWorkViewCoreDependencyServices(coll);
            CoreStartup.AddCoreServices(coll);

        }
    }
}
