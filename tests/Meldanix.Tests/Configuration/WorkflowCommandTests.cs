using Meldanix.Configuration.Repository.Commands.Workflow;
using Xunit;

namespace Meldanix.Tests.Configuration
{
    /// <summary>
    /// The configuration repository's workflow commands, as the repository keeps them until a save.
    /// </summary>
    public class WorkflowCommandTests
    {
        [Fact]
        public void ATaskReorderAndAFilterRuleReorderOfOneTaskListAreKeptApart()
        {
            var taskOrder = new UpdateTaskListTasksSequenceCommand(null, null, 0);
            var filterRuleOrder = new UpdateTaskListTasksSequenceCommand(null, null, 0, true);

            Assert.False(filterRuleOrder.IsEqualTo(taskOrder));
        }
    }
}
