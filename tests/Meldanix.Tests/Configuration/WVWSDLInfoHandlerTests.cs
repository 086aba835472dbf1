/*
 * Checks that saving a WorkView web service configuration whose password fields arrive blank keeps
 * the credentials already stored. A row is seeded, and CommandDataWith wraps the edited row in
 * item data and passes it through XML into ServerRepositoryCommandData. ExecuteCommand then runs
 * an UpdateData command on a handler built from its own RepositoryItemAttribute. Reading the row
 * back, the new location must be saved while the stored password, crypto type and initialization
 * vector stay as seeded.
 */
using System;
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
    /// The configuration repository's (017) WorkView web service (WSDL) configuration handler, run
    /// against the created database.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class WVWSDLInfoHandlerTests
    {
        public WVWSDLInfoHandlerTests(CreatedDatabase database)
        {
            Assert.True(database.Created);
        }

        // The command data as the server reads it from a saved command.
        private static ServerRepositoryCommandData CommandDataWith(DataObject dataObject)
        {
            // The row goes in as the item data's data object. Writing it out and reading it back
            // gives command data built by the constructor the server uses.
            var itemData = new RepositoryItemData();
            itemData.AddDataObject(dataObject);
            var text = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(text))
            {
                itemData.WriteXml(writer);
            }
            using (XmlReader reader = XmlReader.Create(new StringReader(text.ToString())))
            {
                // Puts the reader on the root element before the command data constructor reads
                // it.
                reader.MoveToContent();
                return new ServerRepositoryCommandData(reader, null);
            }
        }

        [Fact]
        public void AnUpdateThatLeavesThePasswordAloneKeepsTheStoredCredentials()
        {
            using (var database = new DatabaseContext(CreatedDatabase.DataSourceName))
            {
                // Seeded with crypto type 3 and stored password and vector values, which the
                // update below sends as empty strings and type 0.
                database.Insert(new rmwsdlinfo { wsdlconfigid = 9601, servicelocation = "http://claims/old", wsdlusername = "svc", wsdlpassword = "c2VjcmV0", cryptotype = 3, initvectordata = "aXY=" }, false);
            }
            var session = (Session)Activator.CreateInstance(typeof(Session), BindingFlags.Instance | BindingFlags.NonPublic, null,
                new object[] { CreatedDatabase.DataSourceName, 1L, Guid.NewGuid().ToString(), null }, null);
            // The save context the handler's command runs in, for version 1.0.
            var context = new SaveContext(session, new System.Version(1, 0));
            Type handlerType = typeof(SaveContext).Assembly.GetType("Meldanix.Core.Configuration.Repository.Items.WorkView.WVWSDLInfoHandler");
            object handler = Activator.CreateInstance(handlerType, handlerType.GetCustomAttributes(false).Single(a => a.GetType().Name == "RepositoryItemAttribute"));

            // The row as the console got it, password fields blanked, with a new location.
            handlerType.GetMethod("ExecuteCommand").Invoke(handler, new object[]
            {
                RepositoryItemType.WSDLInfo, RepositoryCommandType.UpdateData, context,
                CommandDataWith(new rmwsdlinfo { wsdlconfigid = 9601, servicelocation = "http://claims/new", wsdlusername = "svc", wsdlpassword = string.Empty, cryptotype = 0, initvectordata = string.Empty }),
                CancellationToken.None, null,
            });

            using (var database = new DatabaseContext(CreatedDatabase.DataSourceName))
            {
                // Single requires exactly one row with id 9601, so the update changed the row in
                // place rather than adding one.
                rmwsdlinfo stored = Assert.Single(database.Execute(Select.From<rmwsdlinfo>().Where.Column(rmwsdlinfo.Columns.WSDLCONFIGID).Equals.Value.EndQuery, 9601L)
                    .Select(row => row.GetDataObject<rmwsdlinfo>()));
                Assert.Equal("http://claims/new", stored.servicelocation);
                // The three credential fields must keep their seeded values even though the
                // command carried empty strings and crypto type 0.
                Assert.Equal("c2VjcmV0", stored.wsdlpassword);
                Assert.Equal(3L, stored.cryptotype);
                Assert.Equal("aXY=", stored.initvectordata);
            }
        }
    }
}
