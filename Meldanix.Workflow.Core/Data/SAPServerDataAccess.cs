/*
 * Loads every sapserver row from the named data source and wraps each one in a SAPServer that
 * keeps the data source name, returning them as a CoreObjectList.
 */
using Meldanix.Types;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Workflow;
using Meldanix.Workflow.Attributes;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core.Data
{
    /// <inheritdoc />
    [DependencyInjected(Microsoft.Extensions.DependencyInjection.ServiceLifetime.Singleton, typeof(ISAPServerDataAccess))]
    [ExcludeFromUnitTestCodeCoverage("We cannot abstract away Meldanix.Data")]
    internal class SAPServerDataAccess : DataAccessBase, ISAPServerDataAccess
    {
        public SAPServerDataAccess() { }

        /// <summary>
        /// Selects all columns of every sapserver row, with no filter and no ordering.
        /// </summary>
        private static readonly IQuery _getAllSAPServersQuery = Select.From<sapserver>()
                                                                        .EndQuery;

        public Meldanix.ICoreObjectList<ISAPServer> GetSAPServers(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            // A new context is opened on each call and nothing is cached, so each call reads the
            // table again.
            var dbContext = NewDatabaseContext(dataSourceName);

            var list = new CoreObjectList<ISAPServer>();

            // One SAPServer is made per row; no rows give an empty list, not null.
            var aggregates = dbContext.Execute(_getAllSAPServersQuery);
            foreach (var aggregate in aggregates)
            {
                var sapServerDO = aggregate.GetDataObject<sapserver>();
                list.Add(new SAPServer(dataSourceName, sapServerDO));
            }

            return list;
        }
    }
}
