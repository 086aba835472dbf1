using Microsoft.Extensions.DependencyInjection;
using Meldanix.Core.Configuration.Repository.Workflow.Services;
using Meldanix.Unity;

namespace Meldanix.Core.Configuration
{
    /// <summary>
    /// OnBase Workflow services initializer
    /// </summary>
    public static class ConfigurationProviderInitializer
    { 
        /// <summary>
        /// Registers the services provided by the configuration library.
        /// </summary>
        public static void Initialize(IServiceCollection coll)
        {
            // Registered as a singleton, so one PortfolioRelationService instance serves every
            // resolution from the built provider.
            coll.AddSingleton<Meldanix.Common.Core.Repository.Services.IPortfolioRelationService, PortfolioRelationService>();
        }
    }
}
