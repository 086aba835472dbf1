/*
 * Reads events for a data source from the data source cache and finds one either by its own ID or
 * by the task list it belongs to; both lookups filter the full cached list.
 */
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Providers;
using Microsoft.Extensions.DependencyInjection;
using System.Linq;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.Providers
{
    [DependencyInjected(ServiceLifetime.Scoped, typeof(IEventProvider))]
    internal class EventProvider : IEventProvider
    {
        private readonly IDataSourceCache _dataSourceCache;

        public EventProvider(IDataSourceCache dataSourceCache)
        {
            Guard.VerifyArgumentNotNull(dataSourceCache, nameof(dataSourceCache));

            _dataSourceCache = dataSourceCache;
        }
        public IEvent GetEvent(string dataSourceName, long id)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanEqualZero(id, nameof(id));

            // There is no ID 0 short-circuit here, so 0 is passed to Find like any other ID.
            return GetEvents(dataSourceName).Find(id);
        }

        public IEvent GetEventForEventTaskList(string dataSourceName, long taskListID)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanEqualZero(taskListID, nameof(taskListID));

            // FirstOrDefault returns the first event whose TaskListID matches, or null; with
            // events on task lists 4 and 9, asking for 9 gives the second and asking for 5 gives
            // null.
            return GetEvents(dataSourceName).Where(o => o.TaskListID == taskListID).FirstOrDefault();
        }

        public Meldanix.ICoreObjectList<IEvent> GetEvents(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            return _dataSourceCache.GetEvents(dataSourceName);
        }
    }
}
