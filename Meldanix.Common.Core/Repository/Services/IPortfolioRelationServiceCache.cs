using System.Collections.Generic;
using FenteLor;

namespace Meldanix.Common.Core.Repository.Services
{
    /// <summary>
    /// The portfolio relation rows (and their mapping rows, by relation number) that one read
    /// shares, so that each relation is loaded once.
    /// </summary>
    public interface IPortfolioRelationServiceCache
    {
        IReadOnlyDictionary<long, portfoliorelation> GetPortfolioRelationDataObjectsMap();

        IReadOnlyDictionary<long, IEnumerable<portfoliorelmapping>> GetPortfolioRelationMappingDataObjectsMap();
    }
}
