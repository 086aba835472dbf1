using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.Workflow.Data
{
    /// <summary>
    /// Interface for accessing API Task information
    /// </summary>
    public interface IApiTaskDataAccess
    {
        /// <summary>
        /// Gets all API Tasks in the database
        /// </summary>
        /// <param name="dataSourceName">Datasource name</param>
        /// <returns>List of <see cref="IApiTask"/></returns>
        ICoreObjectList<IApiTask> GetAllApiTasks(string dataSourceName);

        /// <summary>
        /// Gets all API Tasks in the database for a specified session
        /// </summary>
        /// <param name="session">Session</param>
        /// <returns>List of <see cref="IApiTask"/></returns>
        ICoreObjectList<IApiTask> GetAllApiTasksForSession(ISession session);

        /// <summary>
        /// Retrieves EIS Task Mappings for an API Task
        /// </summary>
        /// <param name="dataSourceName">Datasource name</param>
        /// <param name="apiTaskID">API Task ID</param>
        /// <returns>List of <see cref="IApiTaskMapping"/></returns>
        ICoreObjectList<IApiTaskMapping> GetApiTaskMappings(string dataSourceName, long apiTaskID);
    }
}
