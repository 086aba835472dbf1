/*
 * Checks that converting a compose-document pause into the generic suspended task stores its
 * Interactive flag as the integer 1 or 0. The session and the converter are reached by reflection.
 * A Session is built through its non-public constructor, and the static
 * ConvertFromTypedSuspendedTask is looked up by name and parameter types, then invoked with a null
 * target.
 */
using System;
using System.Reflection;
using Meldanix.Workflow;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.Tasks;
using Xunit;

namespace Meldanix.Tests.Workflow
{
    /// <summary>
    /// The typed pauses a task returns, turned into the generic suspended task the client reads.
    /// </summary>
    public class SuspendedTaskConverterTests
    {
        [Theory]
        [InlineData(true, 1)]
        [InlineData(false, 0)]
        public void AComposeDocumentPauseTellsTheClientWhetherItIsInteractive(bool interactive, int expected)
        {
            var session = (ISession)Activator.CreateInstance(typeof(Meldanix.Core.Session), BindingFlags.Instance | BindingFlags.NonPublic, null,
                new object[] { "TestDataSource", 7L, Guid.NewGuid().ToString(), null }, null);
            MethodInfo convert = typeof(Meldanix.Workflow.Core.TaskExecution.SuspendedTasks.SuspendedTask).Assembly
                .GetType("Meldanix.Workflow.Core.TaskExecution.SuspendedTasks.SuspendedTaskConverter", true)
                .GetMethod("ConvertFromTypedSuspendedTask", new[] { typeof(ISession), typeof(ISuspendedTask) });

            var converted = (Meldanix.Workflow.Core.TaskExecution.SuspendedTasks.SuspendedTask)convert.Invoke(null,
                new object[] { session, new ComposeDocumentSuspendedTask(Fakes.Of<IWorkItem>()) { Interactive = interactive } });

            // Equal compares against a boxed int, so a bool or a long stored under Interactive
            // would fail even with the same meaning.
            Assert.Equal(expected, converted.Properties["Interactive"]);
        }
    }
}
