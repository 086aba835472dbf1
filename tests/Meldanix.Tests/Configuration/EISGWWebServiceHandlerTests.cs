/*
 * Saves an existing web service through EISGWWebServiceHandler with a project number that is a
 * placeholder allocated earlier in the same save. It checks that the stored row gets the real
 * project number. The SaveContext is built on a reflectively created Session with user MANAGER,
 * and its private placeholder map is filled by hand. The command data makes an XML round trip, and
 * the row is read back through a static query.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml;
using FenteLor;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core;
using Meldanix.Core.Configuration.Repository;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Tests.Data;
using Xunit;

namespace Meldanix.Tests.Configuration
{
    /// <summary>
    /// The configuration repository's (017) gateway web service handler, run against the created
    /// database.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class EISGWWebServiceHandlerTests
    {
        public EISGWWebServiceHandlerTests(CreatedDatabase database)
        {
            Assert.True(database.Created);
        }

        private static SaveContext NewContext()
        {
            // Session's constructor is non-public, and a new Guid string gives each context a
            // distinct session identifier.
            var session = (Session)Activator.CreateInstance(typeof(Session), BindingFlags.Instance | BindingFlags.NonPublic, null,
                new object[] { CreatedDatabase.DataSourceName, 1L, Guid.NewGuid().ToString(), null }, null);
            // Saves in this context are made as user 1, MANAGER.
            typeof(Session).GetProperty("User").SetValue(session, new User(CreatedDatabase.DataSourceName, new useraccount { usernum = 1, username = "MANAGER" }));
            return new SaveContext(session, new System.Version(1, 0));
        }

        // The command data as the server reads it from a saved command.
        private static ServerRepositoryCommandData CommandDataWith(DataObject dataObject)
        {
            // The data object is written to XML and read back, so ServerRepositoryCommandData
            // parses it the same way as a saved command.
            var itemData = new RepositoryItemData();
            itemData.AddDataObject(dataObject);
            var text = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(text))
            {
                itemData.WriteXml(writer);
            }
            using (XmlReader reader = XmlReader.Create(new StringReader(text.ToString())))
            {
                // MoveToContent skips the XML declaration, so the constructor starts reading at
                // the root element.
                reader.MoveToContent();
                return new ServerRepositoryCommandData(reader, null);
            }
        }

        [Fact]
        public void AWebServiceMovedToAProjectMadeInTheSameSaveLinksToThatProject()
        {
            using (var database = new DatabaseContext(CreatedDatabase.DataSourceName))
            {
                // The existing row points at project 9310, and the update must replace that with
                // the new project's real number.
                database.Insert(new eisgwwebservice { eiswebservicenum = 9301, webserviceprojnum = 9310, webservicename = "Claims" }, false);
            }
            SaveContext context = NewContext();
            // The new project's placeholder number, as the project's own command in this save
            // allocated it.
            var allocated = (Dictionary<KeyValuePair<RepositoryItemType, long>, long>)typeof(SaveContext)
                .GetField("_dbid2AllocatedDatabaseID", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(context);
            // The key is (item type, placeholder id): placeholder -1000001 for a web project maps
            // to the allocated id 9311.
            allocated.Add(new KeyValuePair<RepositoryItemType, long>(RepositoryItemType.EISGWWebProject, -1000001L), 9311L);
            Type handlerType = typeof(SaveContext).Assembly.GetType("Meldanix.Core.Configuration.Repository.Items.EISGateway.EISGWWebServiceHandler");
            // The handler's constructor takes its own RepositoryItemAttribute, found among the
            // class's attributes by type name.
            object handler = Activator.CreateInstance(handlerType, handlerType.GetCustomAttributes(false).Single(a => a.GetType().Name == "RepositoryItemAttribute"));

            // The arguments are item type, command type, save context, command data, cancellation
            // token and null for the last parameter.
            handlerType.GetMethod("ExecuteCommand").Invoke(handler, new object[]
            {
                RepositoryItemType.EISGWWebService, RepositoryCommandType.UpdateEISGWWebService, context,
                CommandDataWith(new eisgwwebservice { eiswebservicenum = 9301, webserviceprojnum = -1000001L, webservicename = "Claims" }),
                CancellationToken.None, null,
            });

            using (var database = new DatabaseContext(CreatedDatabase.DataSourceName))
            {
                var services = database.Execute(Select.From<eisgwwebservice>().Where.Column(eisgwwebservice.Columns.EISWEBSERVICENUM).Equals.Value.EndQuery, 9301L)
                    .Select(row => row.GetDataObject<eisgwwebservice>()).ToList();
                // 9311 rather than -1000001 shows the handler replaced the placeholder through the
                // save context's map, and Assert.Single also checks that exactly one row has
                // number 9301.
                Assert.Equal(9311L, Assert.Single(services).webserviceprojnum);
            }
        }
    }
}
