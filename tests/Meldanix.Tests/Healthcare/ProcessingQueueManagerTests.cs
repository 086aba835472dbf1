/*
 * Drives the processing queue manager by reflection with one bulk document attachment task that
 * throws when processed, and checks that the finished callback still fires. The runner fake runs
 * each queued action on the thread pool. The callback delegate is bound to a Finished instance
 * whose event the test waits on, and the manager is disposed only after that wait.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords;
using Meldanix.Tests.Workflow;
using Xunit;

namespace Meldanix.Tests.Healthcare
{
    /// <summary>
    /// The queue that runs medical records processing tasks on worker threads and reports each
    /// finished task to its owner.
    /// </summary>
    public class ProcessingQueueManagerTests
    {
        private static readonly Assembly Core = typeof(ChartDeficiency).Assembly;

        [Fact]
        public void ATaskThatThrowsIsStillReportedAsFinished()
        {
            Type managerType = Core.GetType("Meldanix.Core.MedicalRecords.Scheduler.Processing.ProcessingQueueManager", true);
            Type taskType = Core.GetType("Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.BulkDocumentAttachmentTask", true);
            // The handler takes the first argument of any call on the runner as the work and
            // starts it with Task.Run, so processing runs on real worker threads.
            object runner = Fakes.Of(Core.GetType("Meldanix.Core.MedicalRecords.Scheduler.Processing.IProcessQueueRunner", true),
                (name, args) => Task.Run((Action)args[0]));
            object attachmentSession = Fakes.Of(Core.GetType("Meldanix.Core.MedicalRecords.Scheduler.IAttachmentSession", true));

            // Processing without a session throws.
            Array tasks = Array.CreateInstance(taskType, 1);
            tasks.SetValue(Activator.CreateInstance(taskType, BindingFlags.Instance | BindingFlags.NonPublic, null,
                new object[] { null, DocumentAttachmentJobAttachmentMode.Default, null, false, false }, null), 0);

            var finished = new Finished();
            // The nested callback delegate type is generic, so it is closed over the task type
            // before it is bound to Finished.OnFinished. OnFinished takes object, which the task
            // type converts to.
            Delegate callback = Delegate.CreateDelegate(managerType.GetNestedType("ItemFinishedProcessingCallbackDelegate`1").MakeGenericType(taskType),
                finished, typeof(Finished).GetMethod(nameof(Finished.OnFinished)));

            var manager = (IDisposable)Activator.CreateInstance(managerType, runner, attachmentSession);
            using (manager)
            {
                managerType.GetMethods().Single(m => m.Name == "AddItems" && m.GetParameters().Length == 2)
                    .MakeGenericMethod(taskType).Invoke(manager, new object[] { tasks, callback });

                // The ten-second limit keeps a missing callback from hanging the run: Wait gives
                // false on timeout and the assertion fails.
                Assert.True(finished.Signal.Wait(TimeSpan.FromSeconds(10)));
            }
        }

        public sealed class Finished
        {
            public readonly ManualResetEventSlim Signal = new ManualResetEventSlim(false);

            public void OnFinished(object task) => Signal.Set();
        }
    }
}
