/*
 * Exercises task execution through the service provider. The first theory asks the task manager
 * for each task type ID's configuration service. It closes ITaskTypeExecution<> over that
 * service's configuration type and checks the full type name of the registered execution. The
 * other tests run an unsigned property decrement through a scoped bag and build a REST call URL
 * with no base URL.
 */
using System;
using Meldanix.Common.Core;
using Meldanix.Workflow;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CallRestAPI;
using Xunit;
using ITaskTypeConfigurationService = Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationService;

namespace Meldanix.Tests.Workflow
{
    /// <summary>
    /// How the engine runs a configured action or rule (ActionAndRuleBase.EnsureInitialized and
    /// the task configuration provider): the task manager gives the task type's configuration
    /// type, and the service provider the ITaskTypeExecution of that configuration type, which
    /// WorkflowStartup registered from the assembly's execution classes.
    /// </summary>
    public class TaskExecutionTests
    {
        [Theory]
        [InlineData("00000071-0000-0000-0000-000000000001", "Meldanix.Workflow.Core.Tasks.Actions.SetPropertyValue.Execution")]
        [InlineData("00000049-0000-0000-0000-000000000002", "Meldanix.Workflow.Core.Tasks.Rules.CheckPropertyValue.Execution")]
        [InlineData("94308261-ADB2-4E47-B374-34BCBC3E1FBF", "Meldanix.Workflow.Core.Tasks.WAM.Actions.ApproveRejectItem.Execution")]
        [InlineData("1AF44CC9-6BC7-4B22-A5D8-2B5D9740E7C4", "Meldanix.Workflow.Core.Tasks.WAM.Rules.CheckItemApprovalStatus.Execution")]
        [InlineData("C903D63B-0373-4D24-8F90-A0EAF9911E71", "Meldanix.Core.Workflow.Tasks.ShareBase.Actions.CreateShareBaseFolder.Execution")]
        [InlineData("2228FF0A-4AAA-4A27-950D-F32029290C34", "Meldanix.Core.Workflow.Tasks.WorkView.Rules.CheckAttributeValue.Execution")]
        [InlineData("00000004-0000-0000-0000-000000000001", "Meldanix.Core.Workflow.Tasks.Notifications.Actions.SendNotification.Execution")]
        [InlineData("46091DAE-4E8D-4412-AD73-1AE14BA84A98", "Meldanix.Core.Workflow.Tasks.EISWorkflowMessaging.Actions.ApplyXPath.Execution")]
        public void TheEngineFindsTheExecutionOfAConfiguredTask(string taskTypeId, string execution)
        {
            var taskManager = ServiceProvider.GetRequiredService<ITaskManagerService>();
            // TryGetServiceForTaskType must find the ID; if it does not, configuration is unusable
            // and the test stops here.
            Assert.True(taskManager.TryGetServiceForTaskType(new Guid(taskTypeId), out ITaskTypeConfigurationService configuration));

            Type executionInterface = typeof(ITaskTypeExecution<>).MakeGenericType(configuration.ConfigurationType);
            // GetService returns null for an unregistered type, so the ?. turns a missing
            // registration into a name mismatch against null rather than a NullReferenceException.
            Assert.Equal(execution, ServiceProvider.Provider.GetService(executionInterface)?.GetType().FullName);
        }

        [Fact]
        public void DecrementingAnUnsignedPropertyPastZeroStopsAtZero()
        {
            IScopedPropertyBag bag = ServiceProvider.GetRequiredService<IPropertyBagProvider>().CreateScopedPropertyBag(Fakes.Of<ISession>());
            // The value is stored as ulong, so the decrement runs in unsigned arithmetic: 3 minus
            // 5 would wrap to a huge number, but the test expects it to stop at 0.
            bag.Set("Counter", 3UL);
            // The fake args answer get_ScopedPropertyBag with the real bag, which
            // PropertyBagType.Scoped in the configuration points the action at; other members
            // return null.
            var args = Fakes.Of<ITaskExecutionArgs>((name, a) => name == "get_ScopedPropertyBag" ? bag : null);
            var configuration = new Meldanix.Workflow.Tasks.Actions.IncrementDecrementPropertyValue.TaskConfiguration
            {
                PropertyName = "Counter", Amount = 5, DecrementValue = true, PropertyBagType = PropertyBagType.Scoped
            };

            var action = ServiceProvider.GetRequiredService<ITaskTypeExecution<Meldanix.Workflow.Tasks.Actions.IncrementDecrementPropertyValue.TaskConfiguration>>();
            action.Execute(Fakes.Of<ISession>(), Fakes.Of<IWorkItem>(), null, configuration, args);

            // Reading the value back as ulong also checks that the stored type stayed unsigned.
            Assert.True(bag.TryGetValue("Counter", out ulong counter));
            Assert.Equal(0UL, counter);
        }

        [Fact]
        public void ARestCallWithoutABaseUrlReportsItInsteadOfThrowing()
        {
            // The fake configuration supplies only a Path, so the base URL getter returns null.
            var configuration = Fakes.Of<ICallRestApiTaskConfiguration>((name, a) => name == "get_Path" ? "items" : null);

            bool built = ServiceProvider.GetRequiredService<ICallRestApiHttpRequestMessageBuilder>()
                .TryBuildUrl(configuration, Fakes.Of<ICallRestApiValueProvider>(), null, out Uri _, out var issues);

            // A missing base URL must come back as a false result with a validation issue, not as
            // an exception.
            Assert.False(built);
            Assert.Contains(issues, o => o is Meldanix.Workflow.Tasks.Actions.CallRestAPI.ValidationIssues.RestApiBaseUrlNotConfiguredValidationIssue);
        }
    }
}
