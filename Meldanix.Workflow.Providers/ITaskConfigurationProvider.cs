/*
 * Reads and writes task configuration stored in rows of a DataObject type chosen by the caller. A
 * read goes either straight to a named data source or through a cache made by CreateCache for that
 * data source, which the cache overloads take in place of the name. A write takes either a data
 * source name or an open transaction object.
 */
using System;
using Meldanix.Data;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Workflow.Providers {
    public interface ITaskConfigurationProvider {

        ITaskConfigurationProviderCache CreateCache(string dataSourceName);

        ITaskTypeConfiguration GetTaskConfiguration<Tdataobject>(string dataSourceName, long taskId) where Tdataobject : DataObject;

        ITaskTypeConfiguration GetTaskConfiguration<Tdataobject>(
            ITaskConfigurationProviderCache cache,
            long taskId)
            where Tdataobject : DataObject;

        /// <summary>
        /// Studio reads return ITaskConfiguration rather than ITaskTypeConfiguration, and their
        /// options argument defaults to null.
        /// </summary>
        ITaskConfiguration GetStudioTaskConfiguration<Tdataobject>(
            string dataSourceName,
            long taskId,
            GetTaskConfigurationOptions options = null)
            where Tdataobject : DataObject;

        ITaskConfiguration GetStudioTaskConfiguration<Tdataobject>(
            ITaskConfigurationProviderCache cache,
            long taskId,
            GetTaskConfigurationOptions options = null)
            where Tdataobject : DataObject;

        /// <summary>
        /// Each write passes the task type GUID together with the row and the configuration.
        /// </summary>
        void SetTaskConfiguration<Tdataobject>(string dataSourceName, long taskId, Guid taskType, Tdataobject dataObject, ITaskTypeConfiguration configuration)
            where Tdataobject : DataObject;
        void SetTaskConfiguration<Tdataobject>(IDisposable dbTransaction, long taskId, Guid taskType, Tdataobject dataObject, ITaskTypeConfiguration configuration)
            where Tdataobject : DataObject;
    }
}
