/*
 * Executes the registered compose-document action with an interactive configuration for template 5
 * against the created database. It checks that the returned suspended task is a
 * ComposeDocumentSuspendedTask marked interactive. The session, user, work item and execution
 * arguments are proxies, while the property bag is a real scoped bag created for the session.
 */
using Meldanix.Common.Core;
using Meldanix.Tests.Data;
using Meldanix.Workflow;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.Tasks;
using Xunit;
using ComposeConfiguration = Meldanix.Core.Workflow.Tasks.Configuration.DocumentComposition.Actions.ComposeDocument.Configuration;

namespace Meldanix.Tests.Workflow
{
    /// <summary>
    /// The workflow action that composes a document: an interactive composition suspends with a
    /// task that the client runs.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class ComposeDocumentTests
    {
        public ComposeDocumentTests(CreatedDatabase database)
        {
            Assert.True(database.Created);
        }

        [Fact]
        public void AnInteractiveCompositionHandsTheClientAnInteractiveTask()
        {
            // 11L is boxed so that the conditional expression has type object.
            var user = Fakes.Of<IUser>((name, a) => name == "get_ID" ? (object)11L : null);
            var session = Fakes.Of<ISession>((name, a) =>
                name == "get_DataSourceName" ? CreatedDatabase.DataSourceName : name == "get_ID" ? "compose" : name == "get_User" ? user : null);
            IScopedPropertyBag bag = ServiceProvider.GetRequiredService<IPropertyBagProvider>().CreateScopedPropertyBag(session);
            // Without the true answer for IsSuspendedTaskTypeSupportedByClient, the proxy would
            // return false, the default for bool.
            var args = Fakes.Of<ITaskExecutionArgs>((name, a) =>
                name == "get_ScopedPropertyBag" ? bag : name == "IsSuspendedTaskTypeSupportedByClient" ? (object)true : null);
            var configuration = new ComposeConfiguration { Interactive = true, DocumentTemplateID = 5 };

            ExecutionResult result = ServiceProvider.GetRequiredService<ITaskTypeExecution<ComposeConfiguration>>()
                .Execute(session, Fakes.Of<IWorkItem>(), null, configuration, args);

            // The cast throws if the action suspends with a different task type, and a null
            // SuspendedTask fails on reading Interactive.
            Assert.True(((ComposeDocumentSuspendedTask)result.SuspendedTask).Interactive);
        }
    }
}
