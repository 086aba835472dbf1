using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration;
using Xunit;

namespace Meldanix.Tests.Workflow
{
    /// <summary>
    /// Validation of the transition-container-item action, whose writer stores a destination
    /// lifecycle of 0 when none is chosen.
    /// </summary>
    public class TransitionContainerItemValidationTests
    {
        [Fact]
        public void ADestinationLifecycleOfZeroIsReported()
        {
            var configuration = new TaskConfigurationImpl();
            configuration.Set("eistransitionlifecyclenum", new ItemID(RepositoryItemType.LifeCycle, 0));

            Assert.Contains(Validate(configuration), issue => "eistransitionlifecyclenum".Equals(issue.DoctorHightlightContext));
        }

        private static IValidationIssue[] Validate(TaskConfigurationImpl configuration)
        {
            var module = new ConfigurationModule(new Host());
            var service = (ITaskTypeValidationService)Activator.CreateInstance(
                typeof(ConfigurationModule).Assembly.GetType("Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.TransitionContainerItem.ValidationService"),
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { module }, null);
            IValidationResult result = service.ValidateAsync(new ValidationArgs(null, null, "Transition", configuration, null), CancellationToken.None).Result;
            return result.GetIssuesForContext(NullConfigurationContext.Instance).ToArray();
        }

        private sealed class Host : IWorkflowModule, IFactoryService
        {
            public bool IsConfigurationMode => true;

            public bool TryResolve<T>(out T service) where T : class => (service = this as T) != null;

            public T Create<T>() where T : class => new ValidationResultImpl() as T;
        }
    }
}
