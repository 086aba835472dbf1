using System;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Workflow;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.WAM.Services;
using Xunit;

namespace Meldanix.Tests.Workflow
{
    /// <summary>
    /// The workflow services that the listeners, the engine, the queues and the web and Unity
    /// callers take from the program's service provider.
    /// </summary>
    public class WorkflowServicesTests
    {
        [Theory]
        [InlineData(typeof(IWorkflowService))]
        [InlineData(typeof(IWorkItemService))]
        [InlineData(typeof(IQueueFacade))]
        [InlineData(typeof(ITaskExecutionService))]
        [InlineData(typeof(IWorkflowApprovalService))]
        [InlineData(typeof(IQueueLoadBalanceService))]
        [InlineData(typeof(ITimerProvider))]
        [InlineData(typeof(ILifeCycleService))]
        public void TheServiceProviderGivesTheWorkflowService(Type service)
        {
            Assert.NotNull(ServiceProvider.Provider.GetService(service));
        }

        [Fact]
        public void TheFilterRuleServiceKeepsTheListsThatNeedNoRuleRun()
        {
            // What Queue.GetAdHocUserTasks and WorkItemService hand their ad hoc lists to: a list
            // that is not filterable is kept, and so is a filterable one for an empty selection.
            var filter = ServiceProvider.Provider.GetService(typeof(IFilterRuleService)) as IFilterRuleService;
            Assert.NotNull(filter);
            var lists = new[] { Fakes.TaskList(1, false), Fakes.TaskList(2, true) };
            var kept = filter.Filter(Fakes.Of<ISession>(), Fakes.Of<IQueue>(), lists, new IWorkItem[0]);
            Assert.Equal(new long[] { 1, 2 }, kept.Select(t => t.ID));
        }
    }
}
