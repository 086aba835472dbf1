/*
 * Builds an F3ProcessorImpl from the shared dependency set plus a per-run configuration.
 */
namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class F3ProcessorImplFactory
    {
        private readonly IF3Dependencies _dependencies;

        public F3ProcessorImplFactory(IF3Dependencies dependencies)
        {
            _dependencies = dependencies;
        }

        public F3ProcessorImpl GetF3ProcessorImpl(F3ProcessorConfiguration configuration)
        {
            // A conversion service is requested from its factory on each call, and the returned
            // processor disposes it; the other dependencies are passed through as the dependency
            // set holds them.
            return new F3ProcessorImpl(
                    _dependencies.F3CrawlerConversionServiceFactory.GetF3CrawlerConversionService(),
                    _dependencies.F3ProcessingQueue,
                    _dependencies.DateTimeProvider,
                    _dependencies.CrawlerLogDataAccess,
                    configuration,
                    _dependencies.F3FailureHandler,
                    _dependencies.PMLogger);
        }
    }
}
