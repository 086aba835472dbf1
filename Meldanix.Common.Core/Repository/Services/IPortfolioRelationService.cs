using Meldanix.Common.Core.Repository.Items;
using Meldanix.Data;

namespace Meldanix.Common.Core.Repository.Services
{
    /// <summary>
    /// Reads and creates portfolio relations in the database.
    /// </summary>
    public interface IPortfolioRelationService
    {
        /// <summary>
        /// The relation with the given number, read through the cache; null when there is none.
        /// </summary>
        IPortfolioRelation GetPortfolioRelation(long portfolioRelationId, IPortfolioRelationServiceCache cache);

        /// <summary>
        /// Writes the relation within the transaction and gives its new number.
        /// </summary>
        long CreatePortfolioRelation(TransactionScope transaction, IPortfolioRelation relation);
    }
}
