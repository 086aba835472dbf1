/*
 * Exports WorkView filters through their handler and checks that a filter with user number 0 is
 * included while one owned by user 7 is left out. The handler is built from its own
 * RepositoryItemAttribute, its Serialize overload is found by parameter types, and the session
 * comes from its non-public constructor.
 */
using System;
using System.Linq;
using System.Reflection;
using FenteLor;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Configuration.Repository;
using Meldanix.Core;
using Meldanix.Core.Configuration.Repository;
using Meldanix.Data;
using Meldanix.Tests.Data;
using Xunit;

namespace Meldanix.Tests.Configuration
{
    /// <summary>
    /// The configuration repository's (017) WorkView filter handler, run against the created
    /// database.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class WVFilterHandlerTests
    {
        public WVFilterHandlerTests(CreatedDatabase database)
        {
            Assert.True(database.Created);
        }

        [Fact]
        public void AnExportHoldsTheSharedFiltersAndLeavesOutAUsersOwn()
        {
            using (var database = new DatabaseContext(CreatedDatabase.DataSourceName))
            {
                // User number 0 marks the shared filter the export should hold; 9702 belongs to
                // user 7 and should not appear.
                database.Insert(new rmfilter { filterid = 9701, rmfiltername = "Open claims", usernum = 0 }, false);
                database.Insert(new rmfilter { filterid = 9702, rmfiltername = "My claims", usernum = 7 }, false);
            }
            var session = (Session)Activator.CreateInstance(typeof(Session), BindingFlags.Instance | BindingFlags.NonPublic, null,
                new object[] { CreatedDatabase.DataSourceName, 1L, Guid.NewGuid().ToString(), null }, null);
            var context = new SerializationContext(CreatedDatabase.DataSourceName);
            Type handlerType = typeof(SaveContext).Assembly.GetType("Meldanix.Core.Configuration.Repository.Items.WorkView.WVFilterHandler");
            // Single fails the test if the attribute is missing from the handler type or appears
            // more than once.
            object handler = Activator.CreateInstance(handlerType, handlerType.GetCustomAttributes(false).Single(a => a.GetType().Name == "RepositoryItemAttribute"));

            MethodInfo serialize = handlerType.GetMethod("Serialize", new[] { typeof(Session), typeof(RepositoryDataAccess), typeof(SerializationContext) });

            var exported = (RepositoryItemDataList)serialize.Invoke(handler, new object[] { session, context.GetDataAccess<RepositoryDataAccess>(), context });

            // Contains and DoesNotContain are used rather than an exact list, since the shared
            // database may hold other filters.
            var filterIDs = exported.Items.Select(item => item.GetDataObject<rmfilter>().filterid).ToList();
            Assert.Contains(9701L, filterIDs);
            Assert.DoesNotContain(9702L, filterIDs);
        }
    }
}
