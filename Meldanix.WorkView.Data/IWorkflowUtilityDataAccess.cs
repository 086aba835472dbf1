/*
 * Declares a lookup returning system task IDs for a data source.
 */
using System.Collections.Generic;

namespace Meldanix.WorkView.Data
{
    internal interface IWorkflowUtilityDataAccess
    {
        List<long> GetSystemTaskIDs(string dataSourceName);
    }
}
