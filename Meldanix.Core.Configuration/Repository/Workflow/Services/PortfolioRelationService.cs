/*
 * Exposes portfolio relation lookup and creation: lookup defers to
 * PortfolioRelationSerializer.GetPortfolioRelation with the caller's cache, and creation writes a
 * serializer-built relation and its mappings through WFRepositoryDataAccess.
 */
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Data;

namespace Meldanix.Core.Configuration.Repository.Workflow.Services
{
    /// <summary>
    /// PortfolioRelation service implementation
    /// </summary>
    internal class PortfolioRelationService : IPortfolioRelationService
    {
        public IPortfolioRelation GetPortfolioRelation(long portfolioRelationId, IPortfolioRelationServiceCache cache)
        {
            return PortfolioRelationSerializer.GetPortfolioRelation(portfolioRelationId, cache);
        }

        /// <summary>
        /// Create a Portfolio Relation element.
        /// </summary>
        /// <param name="transaction">transaction</param>
        /// <param name="relation">Portfolio Relation being created</param>
        /// <returns>Id for newly created portfolio relation</returns>
        public long CreatePortfolioRelation(
            TransactionScope transaction,
            IPortfolioRelation relation)
        {
            long id = 0;

            // Only a DeserializePortfolioRelationInfo carries the database rows written here; any
            // other IPortfolioRelation leaves the database untouched and the method returns 0.
            PortfolioRelationSerializer.DeserializePortfolioRelationInfo deserializedRelation
                = relation as PortfolioRelationSerializer.DeserializePortfolioRelationInfo;
            if (deserializedRelation != null)
            {
                SerializationContext context = new SerializationContext(transaction);
                WFRepositoryDataAccess dataAccess = context.GetDataAccess<WFRepositoryDataAccess>();

                // Create relation and mapping items
                dataAccess.CreatePortfolioRelation(deserializedRelation.PortfolioRelationDBObject);
                // The relation row is created before its mappings are set, and both steps use the
                // ID derived from the row's portfoliorelnum, which is also the value returned.
                dataAccess.SetPortfolioRelationMappings(deserializedRelation.ID.DatabaseID, deserializedRelation.PortfolioMappingDBObjects);

                id = deserializedRelation.ID.DatabaseID;
            }

            return id;
        }
    }
}
