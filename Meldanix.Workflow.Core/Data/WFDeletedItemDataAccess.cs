/*
 * Reads every row of the wfdeleted table whose WFITEMTYPE matches a requested type from a named
 * data source, and wraps each row in a WFDeletedItem tied to that source name.
 */
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Microsoft.Extensions.DependencyInjection;
using System.Linq;
using Meldanix.Workflow.Attributes;
using FenteLor;

namespace Meldanix.Workflow.Core.Data
{
    [
        DependencyInjected(ServiceLifetime.Singleton, typeof(IWFDeletedItemDataAccess))
    ]
    internal class WFDeletedItemDataAccess : DataAccessBase, IWFDeletedItemDataAccess
    {
        /// <summary>
        /// Built once and shared by all calls, since the class is registered as a singleton. Its
        /// single Value placeholder is filled by the type argument at execution.
        /// </summary>
        private static readonly IQuery _getDeletedItemsQuery = Select.From<wfdeleted>()
            .Where.Column(wfdeleted.Columns.WFITEMTYPE).Equals.Value
            .EndQuery;

        public ICoreObjectList<IWFDeletedItem> GetAllDeletedItemsOfType(string dataSourceName, WFDeletedItemType type)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            DatabaseContext databaseContext = NewDatabaseContext(dataSourceName);

            CoreObjectList<IWFDeletedItem> foundItems = new CoreObjectList<IWFDeletedItem>();
            // Rows are copied into the list rather than returned lazily, so the caller gets a
            // filled list. No matching rows gives an empty list, not null.
            var table = databaseContext.Execute(_getDeletedItemsQuery, type)
                .Select(o => o.GetDataObject<wfdeleted>());

            foreach (var item in table)
            {
                foundItems.Add(new WFDeletedItem(dataSourceName, item));
            }

            return foundItems;
        }
    }
}
