/*
 * Exports item generator sets through the workflow handler and checks that a row seeded into the
 * shared database comes back under the ItemGeneratorSet type. The session comes from its
 * non-public constructor and the handler from its own RepositoryItemAttribute. The handler's
 * Serialize overload is picked by parameter types and invoked with the serialization context's
 * repository data access.
 */
using System;
using System.Linq;
using System.Reflection;
using FenteLor;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core;
using Meldanix.Core.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Data;
using Meldanix.Tests.Data;
using Xunit;

namespace Meldanix.Tests.Configuration
{
    /// <summary>
    /// The configuration repository's (017) item generator set handler, as the repository makes it
    /// from its own item attribute, run against the created database.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class ItemGeneratorSetHandlerTests
    {
        public ItemGeneratorSetHandlerTests(CreatedDatabase database)
        {
            Assert.True(database.Created);
        }

        [Fact]
        public void AnExportListsTheGeneratorSetsUnderTheirItemType()
        {
            using (var database = new DatabaseContext(CreatedDatabase.DataSourceName))
            {
                // Seeds number 9801 so the export can be checked for it. Other rows may already
                // exist, hence Contains below rather than an exact list.
                database.Insert(new wfgeneratorset { wfgeneratorsetnum = 9801, generatorsetname = "Nightly load" }, false);
            }
            var session = (Session)Activator.CreateInstance(typeof(Session), BindingFlags.Instance | BindingFlags.NonPublic, null,
                new object[] { CreatedDatabase.DataSourceName, 1L, Guid.NewGuid().ToString(), null }, null);
            var context = new SerializationContext(CreatedDatabase.DataSourceName);
            Type handlerType = typeof(SaveContext).Assembly.GetType("Meldanix.Core.Configuration.Repository.Items.Workflow.ItemGeneratorSetHandler");
            // Single throws if the handler type carries no attribute of that name or more than
            // one, failing the test before any export.
            object handler = Activator.CreateInstance(handlerType, handlerType.GetCustomAttributes(false).Single(a => a.GetType().Name == "RepositoryItemAttribute"));

            // Matching the exact parameter types picks this overload. GetMethod returns null if
            // none matches, which fails the Invoke below.
            MethodInfo serialize = handlerType.GetMethod("Serialize", new[] { typeof(Session), typeof(RepositoryDataAccess), typeof(SerializationContext) });

            var exported = (RepositoryItemDataList)serialize.Invoke(handler, new object[] { session, context.GetDataAccess<RepositoryDataAccess>(), context });

            Assert.Equal(RepositoryItemType.ItemGeneratorSet, exported.Type);
            Assert.Contains(9801L, exported.Items.Select(item => item.GetDataObject<wfgeneratorset>().wfgeneratorsetnum));
        }
    }
}
