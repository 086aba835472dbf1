/*
 * Executes the SendHL7Message task through the execution registered with the service provider. It
 * uses a fake WorkView work item with ID 74711 and a configuration naming HL7 message 3,
 * destination 4 and empty parameters. It then counts the hl7eventlog rows for that item, expecting
 * exactly one with item number 74711 and send method 9.
 */
using System;
using System.Reflection;
using FenteLor;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Tests.Data;
using Meldanix.Tests.Workflow;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Xunit;
using HL7Configuration = Meldanix.Core.Workflow.Tasks.Configuration.HL7.Actions.SendHL7Message.Configuration;

namespace Meldanix.Tests.Healthcare
{
    /// <summary>
    /// The workflow action that queues an outbound HL7 message for the work item.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class SendHL7MessageTests
    {
        public SendHL7MessageTests(CreatedDatabase database)
        {
            Assert.True(database.Created);
        }

        [Fact]
        public void AWorkViewItemIsQueuedWithItsObjectID()
        {
            var taskConfiguration = new TaskConfigurationImpl();
            taskConfiguration.Set("HL7MessageID", new ItemID(RepositoryItemType.None, 3));
            taskConfiguration.Set("HL7DestinationID", new ItemID(RepositoryItemType.None, 4));
            taskConfiguration.Set("HL7Parameters", "<HL7Parameters/>");
            var session = (ISession)Activator.CreateInstance(typeof(Meldanix.Core.Session), BindingFlags.Instance | BindingFlags.NonPublic, null,
                new object[] { CreatedDatabase.DataSourceName, 1L, Guid.NewGuid().ToString(), null }, null);
            // The fake answers only WorkItemType and ID; for every other member it is asked about,
            // the handler gives null.
            var item = Fakes.Of<IWorkItem>((name, a) => name == "get_WorkItemType" ? (object)WorkItemType.WorkView : name == "get_ID" ? (object)74711L : null);

            // The execution is resolved by its configuration type, so the test runs whatever
            // implementation is registered for HL7Configuration.
            ServiceProvider.GetRequiredService<ITaskTypeExecution<HL7Configuration>>()
                .Execute(session, item, null, new HL7Configuration { TaskConfiguration = taskConfiguration }, Fakes.Of<ITaskExecutionArgs>());

            using (var context = new DatabaseContext(CreatedDatabase.DataSourceName))
            {
                // The two Value placeholders take 74711 and 9 in order: the first for ITEMNUM, the
                // second for SENDMETHOD.
                Assert.Equal(1L, context.ExecuteCount(Select.From<hl7eventlog>().Where.Column(hl7eventlog.Columns.ITEMNUM).Equals.Value
                    .And.Column(hl7eventlog.Columns.SENDMETHOD).Equals.Value.EndQuery, 74711L, 9L));
            }
        }
    }
}
