/*
 * Checks that resuming the print-batch action after the client reports a failed print sets the
 * task's last execution status to Error. The execution for the print-batch configuration comes
 * from the service provider and is resumed with a failed PrintSuspendedTask and fake args that
 * capture the status.
 */
using Meldanix.Common.Core;
using Meldanix.Workflow;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.Tasks;
using Xunit;
using PrintBatchConfiguration = Meldanix.Workflow.Tasks.Actions.PrintBatch.TaskConfiguration;

namespace Meldanix.Tests.Workflow
{
    /// <summary>
    /// The workflow action that prints a batch of documents, resumed after the client's print.
    /// </summary>
    public class PrintBatchTests
    {
        [Fact]
        public void AFailedPrintIsReportedAsAnError()
        {
            object status = null;
            var args = Fakes.Of<ITaskExecutionArgs>((name, a) =>
            {
                // Fakes.Of routes each member call by name, so the property setter arrives as
                // set_LastExecutionStatus with the new value as its first argument.
                if (name == "set_LastExecutionStatus") status = a[0];
                return null;
            });
            var printed = new PrintSuspendedTask(Fakes.Of<IWorkItem>()) { Result = SuspendedTaskResult.Failed };

            ServiceProvider.GetRequiredService<ITaskTypeExecution<PrintBatchConfiguration>>()
                .Resume(Fakes.Of<ISession>(), Fakes.Of<IWorkItemWithKeywords>(), null, new PrintBatchConfiguration(), args, printed);

            Assert.Equal(LastExecutionStatus.Error, status);
        }
    }
}
