/*
 * Loads the whole windowtitle, lifecyclextitle and queuextitle tables from a named data source and
 * returns each as a list of wrappers that carry the data source name. All three methods follow one
 * pattern: check the name, open a DatabaseContext, run a static parameterless query, and copy
 * every row into a CoreObjectList.
 */
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Workflow.Data;
using Microsoft.Extensions.DependencyInjection;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Attributes;
using FenteLor;
using Meldanix.Data.StaticQuery;

namespace Meldanix.Workflow.Core.Data
{
    [
        DependencyInjected(ServiceLifetime.Singleton, typeof(IWindowTitleDataAccess)),
        ExcludeFromUnitTestCodeCoverage("We cannot abstract away Meldanix.Data")
    ]
    internal class WindowTitleDataAccess : DataAccessBase, IWindowTitleDataAccess
    {
        /// <summary>
        /// None of the three queries has a Where clause, so every row of the table is returned and
        /// Execute takes no values.
        /// </summary>
        private static readonly IQuery _getAllWindowTitlesQuery = Select.From<windowtitle>()
            .EndQuery;

        private static readonly IQuery _getAllLifeCycleTitles = Select.From<lifecyclextitle>()
            .EndQuery;

        private static readonly IQuery _getAllQueueTitles = Select.From<queuextitle>()
            .EndQuery;

        /// <summary>
        /// Reads the whole windowtitle table on each call, with nothing cached between calls.
        /// </summary>
        public ICoreObjectList<IWindowTitle> GetWindowTitles(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            DatabaseContext databaseContext = NewDatabaseContext(dataSourceName);

            // Filled eagerly inside the method, and an empty table gives an empty list, never
            // null.
            CoreObjectList<IWindowTitle> foundItems = new CoreObjectList<IWindowTitle>();

            foreach (AggregateDataObject item in databaseContext.Execute(_getAllWindowTitlesQuery))
            {
                foundItems.Add(new WindowTitle(dataSourceName, item.GetDataObject<windowtitle>()));
            }

            return foundItems;
        }

        public ICoreObjectList<ILifeCycleXTitle> GetLifeCycleTitles(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            DatabaseContext databaseContext = NewDatabaseContext(dataSourceName);

            CoreObjectList<ILifeCycleXTitle> foundItems = new CoreObjectList<ILifeCycleXTitle>();

            // Each lifecyclextitle row becomes a LifeCycleXTitle wrapper bound to this data source
            // name.
            foreach (AggregateDataObject item in databaseContext.Execute(_getAllLifeCycleTitles))
            {
                foundItems.Add(new LifeCycleXTitle(dataSourceName, item.GetDataObject<lifecyclextitle>()));
            }

            return foundItems;
        }

        public ICoreObjectList<IQueueXTitle> GetQueueTitles(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            DatabaseContext databaseContext = NewDatabaseContext(dataSourceName);

            CoreObjectList<IQueueXTitle> foundItems = new CoreObjectList<IQueueXTitle>();

            // Same as the other two methods, over queuextitle rows wrapped as QueueXTitle.
            foreach (AggregateDataObject item in databaseContext.Execute(_getAllQueueTitles))
            {
                foundItems.Add(new QueueXTitle(dataSourceName, item.GetDataObject<queuextitle>()));
            }

            return foundItems;
        }
    }
}
