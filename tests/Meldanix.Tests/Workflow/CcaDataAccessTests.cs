/*
 * Seeds three queues and the transitions 9411→9412 and 9412→9413 in life cycle 9410. It then
 * deletes the middle queue through the internal LifeCycleQueueDataAccess and checks that no
 * transition of that life cycle is left. Every seeded transition touches 9412, so an empty result
 * shows that both the incoming and the outgoing transition were removed.
 */
using System;
using System.Linq;
using FenteLor;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Tests.Data;
using Meldanix.Workflow.Services;
using Xunit;

namespace Meldanix.Tests.Workflow
{
    /// <summary>
    /// The workflow configuration's data access (CCA), against the created database.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class CcaDataAccessTests
    {
        private const string DataSource = CreatedDatabase.DataSourceName;

        public CcaDataAccessTests(CreatedDatabase database)
        {
            Assert.True(database.Created);
        }

        [Fact]
        public void DeletingAQueueDeletesTheTransitionsIntoAndOutOfIt()
        {
            using (var context = new DatabaseContext(DataSource))
            {
                foreach (long queue in new[] { 9411L, 9412L, 9413L })
                {
                    context.Insert(new lcstate { statenum = queue, statename = "Queue " + queue, scope = 9410 }, true);
                }
                context.Insert(new lctransition { transitnum = 9421, statenumfrom = 9411, statenumto = 9412, lcnum = 9410 }, true);
                context.Insert(new lctransition { transitnum = 9422, statenumfrom = 9412, statenumto = 9413, lcnum = 9410 }, true);
            }

            // What the configuration's queue deletion runs, for a user.
            object dataAccess = Activator.CreateInstance(typeof(ITaskManagerService).Assembly
                .GetType("Meldanix.Workflow.Cca.Infrastructure.DataAccess.LifeCycleQueueDataAccess", true), DataSource, 1L);
            // The long parameter list selects the Delete(long) overload by its signature.
            dataAccess.GetType().GetMethod("Delete", new[] { typeof(long) }).Invoke(dataAccess, new object[] { 9412L });

            using (var context = new DatabaseContext(DataSource))
            {
                // Filtering on LCNUM 9410 counts only the seeded transitions; the remaining queues
                // are not checked.
                Assert.Empty(context.Execute(Select.From<lctransition>()
                    .Where.Column(lctransition.Columns.LCNUM).Equals.Value.EndQuery, 9410L).ToList());
            }
        }
    }
}
