/*
 * Inserts three items for batch 9401, two with status 3 and one with status 4. It then counts the
 * status-3 items through a BatchDataAccess that is created by reflection, because its data-source
 * constructor is not public.
 */
using System;
using System.Reflection;
using FenteLor;
using Meldanix.Core.Data;
using Meldanix.Data;
using Meldanix.Tests.Data;
using Xunit;

namespace Meldanix.Tests.Capture
{
    /// <summary>
    /// The count of a batch's pending items of one status, against the created database.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class BatchItemCountTests
    {
        [Fact]
        public void TheItemsOfTheStatusAndBatchAreCounted()
        {
            using (var context = new DatabaseContext(CreatedDatabase.DataSourceName))
            {
                context.Insert(new blaqitems { blaqprocessnum = 1, batchnum = 9401, itemnum = 1, itemname = "a", status = 3 }, true);
                context.Insert(new blaqitems { blaqprocessnum = 1, batchnum = 9401, itemnum = 2, itemname = "b", status = 3 }, true);
                context.Insert(new blaqitems { blaqprocessnum = 1, batchnum = 9401, itemnum = 3, itemname = "c", status = 4 }, true);
            }
            // BindingFlags.NonPublic lets Activator reach the non-public constructor, and the
            // single argument must match its data source name parameter.
            var dataAccess = (BatchDataAccess)Activator.CreateInstance(typeof(BatchDataAccess), BindingFlags.Instance | BindingFlags.NonPublic, null,
                new object[] { CreatedDatabase.DataSourceName }, null);

            // Expected 2: items 1 and 2 have status 3, and item 3, with status 4, is left out.
            Assert.Equal(2L, dataAccess.GetBatchEISRecordCountByStatusBatchID(3, 9401));
        }
    }
}
