/*
 * Runs the custom trace message action's import service, created by reflection with a
 * ConfigurationModule over a Host that resolves nothing, on a message holding two keyword tokens.
 * The mapping chains 1→2 and 2→3. Replacing tokens one after another would turn %K00001 into
 * %K00002 and then into %K00003. The expected "%K00002 %K00003" shows that each original token is
 * rewritten exactly once.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Core.Workflow.Tasks.Configuration;
using Xunit;

namespace Meldanix.Tests.Workflow
{
    /// <summary>
    /// How an import rewrites the keyword type tokens in the custom trace message action's text.
    /// </summary>
    public class CustomWFTraceMessageImportExportTests
    {
        [Fact]
        public void EachTokenIsMappedOnceEvenWhenItsNewNumberIsAnotherOldOne()
        {
            var configuration = new TaskConfigurationImpl();
            configuration.Set("Message", "%K00001 %K00002");
            var mappings = new Dictionary<ImportId, long>
            {
                [new ImportId(RepositoryItemType.Keyword, 1)] = 2,
                [new ImportId(RepositoryItemType.Keyword, 2)] = 3,
            };
            var updated = new TaskConfigurationImpl();

            var service = (ITaskTypeImportExportService)Activator.CreateInstance(
                typeof(ConfigurationModule).Assembly.GetType("Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CustomWFTraceMessage.ImportExportService"),
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { new ConfigurationModule(new Host()) }, null);
            // The rewritten message is written into updated, not back into configuration.
            service.GetUpdatedConfiguration("Data Source", mappings, configuration, updated);

            // If the key is absent, message stays null and the assertion fails.
            updated.TryGetValue("Message", out string message);
            Assert.Equal("%K00002 %K00003", message);
        }

        private sealed class Host : IWorkflowModule
        {
            public bool IsConfigurationMode => true;

            /// <summary>
            /// Always sets service to null and returns false, so the service can resolve nothing
            /// through its module.
            /// </summary>
            public bool TryResolve<T>(out T service) where T : class => (service = null) != null;
        }
    }
}
