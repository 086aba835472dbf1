/*
 * Builds each action's ValidationService by reflection from the configuration assembly, by
 * appending the action name to the Meldanix.Core.Workflow.Tasks.Configuration namespace. It runs
 * the service on a TaskConfigurationImpl filled with the keys and values the action's writer
 * stores. The nested Host serves as both the workflow module and the factory that hands out
 * ValidationResultImpl, so the service can build its result without a container. Issues are read
 * back for NullConfigurationContext and matched by DoctorHightlightContext, the configuration key
 * each issue is tied to.
 */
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
    /// The validation services of workflow actions, each run on a configuration as its writer stores it.
    /// </summary>
    public class ActionValidationTests
    {
        /// <summary>
        /// The serialize-object-to-XML-message action fails at run time without a lifecycle once a
        /// message data type is chosen.
        /// </summary>
        [Fact]
        public void AMessageDataTypeWithTheDefaultNoLifecycleIsReported()
        {
            var configuration = new TaskConfigurationImpl();
            // Choosing a message data type is what makes the missing lifecycle matter.
            configuration.Set("eismsgitemtypenum", 5L);
            // ItemID.None is the value stored when no lifecycle is picked.
            configuration.Set("lifecycleID", ItemID.None);

            Assert.Contains(Validate("EISWorkflowMessaging.Actions.SerializeObjectToXmlMessage", configuration), issue => "lifecycleID".Equals(issue.DoctorHightlightContext));
        }

        /// <summary>
        /// The transition-container-item action's writer stores a destination lifecycle of 0 when
        /// none is chosen.
        /// </summary>
        [Fact]
        public void ADestinationLifecycleOfZeroIsReported()
        {
            var configuration = new TaskConfigurationImpl();
            // A LifeCycle ItemID with number 0 is how the writer stores "none chosen"; the issue
            // must be tied to this key.
            configuration.Set("eistransitionlifecyclenum", new ItemID(RepositoryItemType.LifeCycle, 0));

            Assert.Contains(Validate("EISWorkflowMessaging.Actions.TransitionContainerItem", configuration), issue => "eistransitionlifecyclenum".Equals(issue.DoctorHightlightContext));
        }

        /// <summary>
        /// The set-portfolio-and-template action in keyword mode.
        /// </summary>
        [Fact]
        public void AKeywordTypeStoredUnderItsKeyPassesInKeywordMode()
        {
            var configuration = new TaskConfigurationImpl();
            // With FromKeyword set, the keyword type has to be found under KeywordTypeID. A check
            // that looked under another key would report it missing, and the result would not be
            // empty.
            configuration.Set("FromKeyword", true);
            configuration.Set("KeywordTypeID", new ItemID(RepositoryItemType.KeywordType, 101));

            Assert.Empty(Validate("Foundation.Actions.SetPortfolioAndTemplate", configuration));
        }

        /// <summary>
        /// ValidationArgs carries only the action name and the configuration, with the other
        /// arguments null, and .Result blocks until ValidateAsync finishes.
        /// </summary>
        private static IValidationIssue[] Validate(string action, TaskConfigurationImpl configuration)
        {
            var module = new ConfigurationModule(new Host());
            // Public and non-public flags together find the constructor whatever its visibility;
            // if the type name is wrong, GetType returns null and Activator throws.
            var service = (ITaskTypeValidationService)Activator.CreateInstance(
                typeof(ConfigurationModule).Assembly.GetType("Meldanix.Core.Workflow.Tasks.Configuration." + action + ".ValidationService"),
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { module }, null);
            IValidationResult result = service.ValidateAsync(new ValidationArgs(null, null, action, configuration, null), CancellationToken.None).Result;
            return result.GetIssuesForContext(NullConfigurationContext.Instance).ToArray();
        }

        /// <summary>
        /// TryResolve succeeds only for a type Host itself implements, so the service can obtain
        /// IWorkflowModule or IFactoryService and nothing else. Create returns a new
        /// ValidationResultImpl, or null if T is not a type it implements.
        /// </summary>
        private sealed class Host : IWorkflowModule, IFactoryService
        {
            public bool IsConfigurationMode => true;

            public bool TryResolve<T>(out T service) where T : class => (service = this as T) != null;

            public T Create<T>() where T : class => new ValidationResultImpl() as T;
        }
    }
}
