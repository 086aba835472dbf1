/*
 * Loads every wfrepositoryproperty row from the named data source and wraps each one in a
 * RepositoryProperty that keeps the data source name, returning them as a CoreObjectList.
 */
using Meldanix.Common.Core;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Workflow.Attributes;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core.Data
{
    /// <inheritdoc />
    [DependencyInjected(Microsoft.Extensions.DependencyInjection.ServiceLifetime.Singleton, typeof(IRepositoryPropertyDataAccess))]
    internal class RepositoryPropertyDataAccess : DataAccessBase, IRepositoryPropertyDataAccess
    {
        public RepositoryPropertyDataAccess() { }

        /// <summary>
        /// Selects all columns of every row, with no filter and no ordering.
        /// </summary>
        private static readonly IQuery _getAllRepPropsQuery = Select.From<wfrepositoryproperty>()
                                                                   .EndQuery;

        public Meldanix.ICoreObjectList<IRepositoryProperty> GetAllRepositoryProperties(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            // A new context is opened on each call and nothing is cached, so every call reads the
            // table again.
            var dbContext = NewDatabaseContext(dataSourceName);

            var list = new CoreObjectList<IRepositoryProperty>();

            // One RepositoryProperty is made per row; an empty table gives an empty list, not
            // null.
            var aggregates = dbContext.Execute(_getAllRepPropsQuery);
            foreach (var aggregate in aggregates)
            {
                var wfRepPropertyDO = aggregate.GetDataObject<wfrepositoryproperty>();
                list.Add(new RepositoryProperty(dataSourceName, wfRepPropertyDO));
            }

            return list;
        }
    }
}
