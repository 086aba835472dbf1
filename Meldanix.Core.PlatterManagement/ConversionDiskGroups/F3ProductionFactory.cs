/*
 * Public entry points that create conversion services wired with production dependencies.
 */
using Meldanix.PlatterManagement;
using Meldanix.PlatterManagement.Core.F3;
using Meldanix.PlatterManagement.F3;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    public static class F3ProductionFactory
    {
        public static F3AdHocConversionService GetF3AdHocConversionService(Session session)
        {
            // The ad hoc service is taken from a dependency set built for a context with default
            // logging info and the document archive server as executor.
            var conversionContext = new F3ContextFactory()
                .GetAdhocContextWithDefaultLoggingInfo(CurrentConversionExecutor.DocumentArchiveServer);
            IF3Dependencies f3Dependencies = F3DependenciesBuilder.GetProductionDependencies(session, conversionContext);
            return f3Dependencies.F3AdHocConversionService;
        }

        public static F3ServerConversionService GetF3ServerConversionService(Session session)
        {
            return new F3ServerConversionService(session);
        }
    }
}
