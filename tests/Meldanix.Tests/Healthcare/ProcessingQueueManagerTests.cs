using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords;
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
            object runner = Stub.Of(Core.GetType("Meldanix.Core.MedicalRecords.Scheduler.Processing.IProcessQueueRunner", true),
                call => Task.Run((Action)call.Args[0]));
            object attachmentSession = Stub.Of(Core.GetType("Meldanix.Core.MedicalRecords.Scheduler.IAttachmentSession", true), call => null);

            // Processing without a session throws.
            Array tasks = Array.CreateInstance(taskType, 1);
            tasks.SetValue(Activator.CreateInstance(taskType, BindingFlags.Instance | BindingFlags.NonPublic, null,
                new object[] { null, DocumentAttachmentJobAttachmentMode.Default, null, false, false }, null), 0);

            var finished = new Finished();
            Delegate callback = Delegate.CreateDelegate(managerType.GetNestedType("ItemFinishedProcessingCallbackDelegate`1").MakeGenericType(taskType),
                finished, typeof(Finished).GetMethod(nameof(Finished.OnFinished)));

            var manager = (IDisposable)Activator.CreateInstance(managerType, runner, attachmentSession);
            using (manager)
            {
                managerType.GetMethods().Single(m => m.Name == "AddItems" && m.GetParameters().Length == 2)
                    .MakeGenericMethod(taskType).Invoke(manager, new object[] { tasks, callback });

                Assert.True(finished.Signal.Wait(TimeSpan.FromSeconds(10)));
            }
        }

        public sealed class Finished
        {
            public readonly ManualResetEventSlim Signal = new ManualResetEventSlim(false);

            public void OnFinished(object task) => Signal.Set();
        }

        /// <summary>
        /// An object of an interface whose every call is answered by one function.
        /// </summary>
        private sealed class Stub : RealProxy
        {
            private readonly Func<IMethodCallMessage, object> _answer;

            private Stub(Type type, Func<IMethodCallMessage, object> answer) : base(type)
            {
                _answer = answer;
            }

            public static object Of(Type type, Func<IMethodCallMessage, object> answer) => new Stub(type, answer).GetTransparentProxy();

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                return new ReturnMessage(_answer(call), null, 0, call.LogicalCallContext, call);
            }
        }
    }
}
