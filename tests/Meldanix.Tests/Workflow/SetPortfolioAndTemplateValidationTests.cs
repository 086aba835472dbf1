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
    /// Validation of the set-portfolio-and-template action in keyword mode.
    /// </summary>
    public class SetPortfolioAndTemplateValidationTests
    {
        [Fact]
        public void AKeywordTypeStoredUnderItsKeyPassesInKeywordMode()
        {
            var configuration = new TaskConfigurationImpl();
            configuration.Set("FromKeyword", true);
            configuration.Set("KeywordTypeID", new ItemID(RepositoryItemType.KeywordType, 101));

            Assert.Empty(Validate(configuration));
        }

        private static IValidationIssue[] Validate(TaskConfigurationImpl configuration)
        {
            var module = new ConfigurationModule(new Host());
            var service = (ITaskTypeValidationService)Activator.CreateInstance(
                typeof(ConfigurationModule).Assembly.GetType("Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetPortfolioAndTemplate.ValidationService"),
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { module }, null);
            IValidationResult result = service.ValidateAsync(new ValidationArgs(null, null, "Set Portfolio", configuration, null), CancellationToken.None).Result;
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
