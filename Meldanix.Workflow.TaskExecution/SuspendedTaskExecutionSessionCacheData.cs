/*
 * Holds one suspended task's entry in the session cache; the cache service's Peek and Pop return
 * it as a nullable. Being a struct, it is copied on assignment, but Queue, SuspendedTask and
 * OriginalWorkItems still refer to shared objects.
 */
using System;
using System.Collections.Generic;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Workflow.TaskExecution
{
    public struct SuspendedTaskExecutionSessionCacheData
    {
        public Guid UserInterfaceKey;
        public Guid TaskExecutionID;
        public IQueue Queue;
        public ISuspendedTask SuspendedTask;
        public long InitialTaskListID;
        public IEnumerable<IWorkItem> OriginalWorkItems;
    }
}
