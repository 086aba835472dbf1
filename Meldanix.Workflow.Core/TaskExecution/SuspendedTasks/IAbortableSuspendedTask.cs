/*
 * A suspended task that supports Abort as well as Dispose.
 */
using System;
using Meldanix.Unity;

namespace Meldanix.Workflow.Core.TaskExecution.SuspendedTasks
{
    internal interface IAbortableSuspendedTask : IDisposable
    {
        void Abort();
    }
}
