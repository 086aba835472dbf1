/*
 * Hands out performance counter tickers for the store, update and purge document operations, one
 * method for each.
 */
namespace Meldanix.Core.FHIR.PerformanceCounters.Providers
{
    internal interface IFHIRStorageCountersProvider
    {
        IPerformanceCounterTicker GetStoreDocumentCounterInstances();

        IPerformanceCounterTicker GetUpdateDocumentCounterInstances();

        IPerformanceCounterTicker GetPurgeDocumentCounterInstances();
    }
}
