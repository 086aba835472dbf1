/*
 * Reads portfolio types, portfolio relations and relation mappings from a named data source and
 * wraps each row in a core portfolio object. Each public method checks its arguments and runs one
 * of the static queries, which are built once and shared by every call. Rows whose data object
 * comes back null are skipped, and the rest go into a new list that is returned whole rather than
 * streamed. Most wrapped objects get the data source name they were read from, so callers can tell
 * which source they came from. GetRelationsForPortfolioType works differently: it reads link rows
 * for a type and loads each relation through PortfolioRelation.FromID by its number.
 */
using System.Collections.Generic;

using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Portfolios;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Workflow.Core.Data
{
    /// <summary>
    /// PortfolioDataAccess
    /// </summary>
    [DependencyInjected(ServiceLifetime.Singleton, typeof(IPortfolioDataAccess))]
    internal class PortfolioDataAccess : DataAccessBase, IPortfolioDataAccess
    {
        /// <summary>
        /// Has no Where clause, so every portfoliotype row in the source is returned.
        /// </summary>
        private static readonly IQuery _getAllPortfolioTypes = Select
            .From<portfoliotype>()
            .EndQuery;

        private static readonly IQuery _getAllPortfolioRelations = Select
            .From<portfoliorelation>()
            .EndQuery;

        /// <summary>
        /// Selects the link rows between one portfolio type and its relations; the type number
        /// passed to Execute fills the single Equals.Value placeholder.
        /// </summary>
        private static readonly IQuery _getRelationsForPortfolioType = Select
            .From<portfolioxrelations>()
            .Where
                .Column(portfolioxrelations.Columns.PORTFOLIOTYPENUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Filters on one relation number and sorts by SEQNUM ascending, so mappings come back in
        /// sequence order and the returned list keeps that order.
        /// </summary>
        private static readonly IQuery _getMappingsForPortfolioRelation = Select
            .From<portfoliorelmapping>()
            .Where
                .Column(portfoliorelmapping.Columns.PORTFOLIORELNUM).Equals.Value
            .OrderAscendingBy.Column(portfoliorelmapping.Columns.SEQNUM)
            .EndQuery;

        /// <summary>
        /// Sorts on SEQNUM alone across all relations, so rows of different relations are
        /// interleaved by sequence number, not grouped by relation number.
        /// </summary>
        private static readonly IQuery _getAllPortfolioRelationMappings = Select
            .From<portfoliorelmapping>()
            .OrderAscendingBy.Column(portfoliorelmapping.Columns.SEQNUM)
            .EndQuery;

        /// <summary>
        /// Initializes a new instance of the <see cref="PortfolioDataAccess" /> class.
        /// </summary>
        public PortfolioDataAccess()
        {
        }

        /// <summary>
        /// Gets all portfolio types.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        public ICoreObjectList<IPortfolioType> GetAllPortfolioTypes(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            // A fresh list is built on each call; with no rows the caller gets an empty list, not
            // null.
            CoreObjectList<IPortfolioType> portfolioTypes = new CoreObjectList<IPortfolioType>();

            foreach (AggregateDataObject aggregateDataObject in NewDatabaseContext(dataSourceName).Execute(_getAllPortfolioTypes))
            {
                var portfolioType = aggregateDataObject.GetDataObject<portfoliotype>();
                if (portfolioType != null)
                {
                    // The data source name is set after construction so each type records which
                    // source it was loaded from.
                    var ptype = new Core.Portfolios.PortfolioType(portfolioType) { DataSourceName = dataSourceName };
                    portfolioTypes.Add(ptype);
                }
            }
            return portfolioTypes;
        }

        /// <summary>
        /// Gets all portfolio relations.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        public ICoreObjectList<IPortfolioRelation> GetAllPortfolioRelations(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            CoreObjectList<IPortfolioRelation> portfolioRelations = new CoreObjectList<IPortfolioRelation>();

            foreach (AggregateDataObject aggregateDataObject in NewDatabaseContext(dataSourceName).Execute(_getAllPortfolioRelations))
            {
                portfoliorelation portfolioRelationData = aggregateDataObject.GetDataObject<portfoliorelation>();
                if (portfolioRelationData != null)
                {
                    // As with types, each relation is built from its own row and stamped with the
                    // data source name.
                    var relation = new Core.Portfolios.PortfolioRelation(portfolioRelationData) { DataSourceName = dataSourceName };
                    portfolioRelations.Add(relation);
                }
            }
            return portfolioRelations;
        }

        /// <summary>
        /// Gets the relations for portfolio type.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        /// <param name="portfoliotypeid">The portfoliotypeid.</param>
        public ICoreObjectList<IPortfolioRelation> GetRelationsForPortfolioType(string dataSourceName, long portfoliotypeid)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            // Zero and negative type ids are rejected before any query runs.
            Guard.VerifyArgumentGreaterThanZero(portfoliotypeid, nameof(portfoliotypeid));

            CoreObjectList<IPortfolioRelation> portfolioRelations = new CoreObjectList<IPortfolioRelation>();

            foreach (AggregateDataObject aggregateDataObject in NewDatabaseContext(dataSourceName).Execute(_getRelationsForPortfolioType, portfoliotypeid))
            {
                portfolioxrelations portfolioxRelation = aggregateDataObject.GetDataObject<portfolioxrelations>();
                if (portfolioxRelation != null)
                {
                    // Only the relation number is taken from the link row; the relation object
                    // itself comes from PortfolioRelation.FromID for the same data source, not
                    // from this row.
                    portfolioRelations.Add(Meldanix.Workflow.Core.Portfolios.PortfolioRelation.FromID(dataSourceName, portfolioxRelation.portfoliorelnum));
                }
            }
            return portfolioRelations;
        }

        /// <summary>
        /// Gets all portfolio relation mappings.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        public IEnumerable<IPortfolioRelationMapping> GetAllPortfolioRelationMappings(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            // A plain List is used here rather than CoreObjectList, and it is returned through
            // IEnumerable.
            var portfolioRelationMappings = new List<IPortfolioRelationMapping>();

            foreach (AggregateDataObject aggregateDataObject in NewDatabaseContext(dataSourceName).Execute(_getAllPortfolioRelationMappings))
            {
                portfoliorelmapping portfolioRelationMapping = aggregateDataObject.GetDataObject<portfoliorelmapping>();
                if (portfolioRelationMapping != null)
                {
                    // Each mapping row is wrapped and given the data source name, in the SEQNUM
                    // order the query returned.
                    var portfolioRelationMappingIntance = new Core.Portfolios.PortfolioRelationMapping(portfolioRelationMapping) { DataSourceName = dataSourceName };
                    portfolioRelationMappings.Add(portfolioRelationMappingIntance);
                }
            }
            return portfolioRelationMappings;
        }

        /// <summary>
        /// Gets the mappings for portfolio relation.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        /// <param name="relationid">The relationid.</param>
        public IEnumerable<IPortfolioRelationMapping> GetMappingsForPortfolioRelation(string dataSourceName, long relationid)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            // The relation id must be greater than zero; zero is rejected along with negatives.
            Guard.VerifyArgumentGreaterThanZero(relationid, nameof(relationid));

            List<IPortfolioRelationMapping> portfolioRelationMappings = new List<IPortfolioRelationMapping>();

            // The relation id binds to the PORTFOLIORELNUM filter, so only mappings of that one
            // relation come back, already in SEQNUM order.
            foreach (AggregateDataObject aggregateDataObject in NewDatabaseContext(dataSourceName).Execute(_getMappingsForPortfolioRelation, relationid))
            {
                portfoliorelmapping portfolioRelationMapping = aggregateDataObject.GetDataObject<portfoliorelmapping>();
                if (portfolioRelationMapping != null)
                {
                    var portfolioRelationMappingIntance = new Core.Portfolios.PortfolioRelationMapping(portfolioRelationMapping) { DataSourceName = dataSourceName };
                    portfolioRelationMappings.Add(portfolioRelationMappingIntance);
                }
            }
            return portfolioRelationMappings;
        }
    }
}
