/*
 * Turns on execution logging for one task list in a data source.
 */
using Meldanix.Workflow.Providers;

namespace Meldanix.Workflow.Services {
    internal interface IConfigurationService {
        void EnableTaskListLogExecution(string dataSourceName, long taskListID);
    }
}
