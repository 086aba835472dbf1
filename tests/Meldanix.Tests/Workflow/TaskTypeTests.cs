using System;
using Meldanix.Common.Core;
using Meldanix.Workflow.Services;
using Xunit;

namespace Meldanix.Tests.Workflow
{
    public class TaskTypeTests
    {
        [Fact]
        public void TheTaskManagerFromTheServiceProviderKnowsTheConfiguredTaskTypes()
        {
            // What the configuration repository asks before it saves a workflow action or rule.
            var taskManager = ServiceProvider.GetRequiredService<ITaskManagerService>();
            Assert.True(taskManager.IsTaskTypeIDSupported(new Guid("840D431C-57D0-464C-ACE3-E5615B1D8646"))); // Call REST API
            Assert.False(taskManager.IsTaskTypeIDSupported(Guid.NewGuid()));
        }
    }
}
