/*
 * Registers one shared AuditLogger as IAuditLogger; the container disposes it when the container
 * itself is disposed.
 */
using Microsoft.Extensions.DependencyInjection;
using Meldanix.Logging.Audit;

namespace Meldanix.Logging
{
    public static class ServiceCollectionExtensions_Audit
    {
        public static void AddMeldanixAuditing(this IServiceCollection services)
        {
            services.AddSingleton<IAuditLogger,AuditLogger>();
        }
    }
}
