/*
 * Keeps a single process-wide registry, created lazily on first use of Instance, that hands out
 * the factory for distribution data access objects. InitializeFactory replaces that factory, and
 * GetService returns the replacement from then on.
 */
using System;

namespace Meldanix.Core.Distribution.Data
{
    public class DistributionDataAccessRegistry
    {
        public static DistributionDataAccessRegistry Instance
        {
            get { return _instance.Value; }
        }

        private DistributionDataAccessRegistry()
        {
        }

        public void InitializeFactory(IDistributionDataAccessFactory factory)
        {
            _factory = factory;
        }

        public IDistributionDataAccessFactory GetService()
        {
            // Until a factory is set, or after null is set, each call builds a new default factory
            // whose Create makes a DistributionDataAccess for the given data source name.
            return _factory ?? new DistributionDataAccessFactory();
        }
            

        private static readonly Lazy<DistributionDataAccessRegistry> _instance = new Lazy<DistributionDataAccessRegistry>(() => new DistributionDataAccessRegistry());

        private IDistributionDataAccessFactory _factory;
    }

    internal class DistributionDataAccessFactory : IDistributionDataAccessFactory
    {
        public IDistributionDataAccess Create(string datasourceName)
        {
            return new DistributionDataAccess(datasourceName);
        }
    }
}
