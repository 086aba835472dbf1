using System.Collections.Generic;
using Meldanix.Data;

namespace Meldanix.Workflow
{
    /// <summary>
    /// The cached task rows (actions or rules) of a data source, by task id and by scope.
    /// </summary>
    public class TaskDataObjectMapsCacheInfo<T> where T : DataObject
    {
        public TaskDataObjectMapsCacheInfo(IReadOnlyDictionary<long, T> taskId2TaskDataObject,
            IReadOnlyDictionary<ScopeAndSubScope, IEnumerable<T>> scope2TaskDataObjects)
        {
            TaskId2TaskDataObject = taskId2TaskDataObject;
            Scope2TaskDataObjects = scope2TaskDataObjects;
        }

        public IReadOnlyDictionary<long, T> TaskId2TaskDataObject { get; }

        public IReadOnlyDictionary<ScopeAndSubScope, IEnumerable<T>> Scope2TaskDataObjects { get; }
    }
}
