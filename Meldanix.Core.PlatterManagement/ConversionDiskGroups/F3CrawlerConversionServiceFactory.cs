/*
 * Builds a new F3CrawlerConversionService on each call, taking its collaborators from
 * IF3Dependencies. The executor comes from the executor factory on every call. The lock factory,
 * document provider, status checker, queue and logger are passed straight from the dependency
 * object's properties.
 */
namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class F3CrawlerConversionServiceFactory : IF3CrawlerConversionServiceFactory
    {
        private readonly IF3Dependencies _dependencies;

        public F3CrawlerConversionServiceFactory(IF3Dependencies dependencies)
        {
            _dependencies = dependencies;
        }

        public IF3CrawlerConversionService GetF3CrawlerConversionService()
        {
            return new F3CrawlerConversionService(
                _dependencies.F3ConversionExecutorFactory.GetF3ConversionExecutor(),
                _dependencies.F3CrawlerLockFactory,
                _dependencies.DocumentBeingConvertedProvider,
                _dependencies.ConversionStatusChecker,
                _dependencies.F3ProcessingQueue,
                _dependencies.PMLogger);
        }
    }
}
