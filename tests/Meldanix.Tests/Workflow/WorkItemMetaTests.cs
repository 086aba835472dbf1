using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Workflow.WorkItemMeta;
using Xunit;

namespace Meldanix.Tests.Workflow
{
    public class WorkItemMetaTests
    {
        [Fact]
        public void TheWorkflowKnowsTheWorkItemTypesOfTheAddOnsBuiltIntoTheProgram()
        {
            // The work item types workflow routes: its own, then those of the WorkView, EIS messaging
            // and medical records add-ons, which are no files of their own here.
            var registration = ServiceProvider.GetRequiredService<IWorkItemMetaRegistration>();
            var names = registration.WorkItemMetas.Select(m => m.GetType().Name).ToList();
            Assert.Equal("DocumentWorkItemMeta", names.First());
            Assert.Contains("WorkviewWorkItemMeta", names);
            Assert.Contains("MessageItemTypeWorkItemMeta", names);
            Assert.Contains("ChartWorkItemMeta", names);
        }
    }
}
