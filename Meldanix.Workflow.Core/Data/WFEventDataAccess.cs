/*
 * Returns every row of the workitemtypexwfevent table for a named data source, each wrapped in a
 * WorkItemTypexWorkflowEvent that carries that source name.
 */
using Meldanix.Workflow.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using System.Collections.Generic;
using Meldanix.Workflow.Attributes;
using FenteLor;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Workflow.Core.Data
{
    [
        DependencyInjected(ServiceLifetime.Singleton, typeof(IWFEventDataAccess)),
        ExcludeFromUnitTestCodeCoverage("We cannot abstract away Meldanix.Data")
    ]
    internal class WFEventDataAccess : DataAccessBase, IWFEventDataAccess
    {
        /// <summary>
        /// Has no Where clause, so every row is returned and Execute is called without parameter
        /// values.
        /// </summary>
        private static readonly IQuery _getAllWorkItemTypexEvents = Select.From<workitemtypexwfevent>()
            .EndQuery;

        public IEnumerable<IWorkItemTypexWorkflowEvent> GetAllWorkItemTypexWFEvents(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            DatabaseContext databaseContext = NewDatabaseContext(dataSourceName);


            // The Select projection is deferred, so wrapper objects are built only when the caller
            // enumerates the result, and again on each enumeration.
            return databaseContext.Execute(_getAllWorkItemTypexEvents)
                .Select(o => new WorkItemTypexWorkflowEvent(dataSourceName, o.GetDataObject<workitemtypexwfevent>()));
        }
    }
}
