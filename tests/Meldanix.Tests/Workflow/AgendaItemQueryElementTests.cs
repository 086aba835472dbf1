/*
 * Writes an amsettings row to the created database, then builds an internal Session and the agenda
 * item query element's nested column visibility data access by reflection. It checks the agenda
 * flags that data access reads. The row is deleted by its agenda flags value in a finally block,
 * so other tests sharing the database collection do not see it.
 */
using System;
using System.Reflection;
using FenteLor;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Tests.Data;
using Xunit;

namespace Meldanix.Tests.Workflow
{
    /// <summary>
    /// The agenda item query element, whose optional columns follow the agenda settings' flags.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class AgendaItemQueryElementTests
    {
        public AgendaItemQueryElementTests(CreatedDatabase database)
        {
            // Stops every test in the class at once if the shared database was not created.
            Assert.True(database.Created);
        }

        [Fact]
        public void TheAgendaColumnFlagsAreReadFromTheSettings()
        {
            using (var context = new DatabaseContext(CreatedDatabase.DataSourceName))
            {
                // The minutes flags are -1 (all bits set), so reading the wrong column would give
                // -1 instead of 6.
                context.Insert(new amsettings { amagendaflags = 6, amminutesflags = -1 });
                try
                {
                    // The session constructor is non-public; it gets the data source, 7, a new
                    // GUID string and null.
                    object session = Activator.CreateInstance(typeof(Meldanix.Core.Session), BindingFlags.Instance | BindingFlags.NonPublic, null,
                        new object[] { CreatedDatabase.DataSourceName, 7L, Guid.NewGuid().ToString(), null }, null);
                    object dataAccess = Activator.CreateInstance(typeof(Meldanix.Core.Session).Assembly.GetType(
                        "Meldanix.Workflow.Core.WorkItemQuery.Entity.CoreQuery.AgendaItemQueryElement+AgendaItemQueryColumnVisibilityDataAccess", true),
                        BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { session }, null);

                    Assert.Equal(6L, dataAccess.GetType().GetMethod("GetColumnDisplayFlags").Invoke(dataAccess, null));
                }
                finally
                {
                    // Deletes every row whose AMAGENDAFLAGS equals 6, including the one inserted
                    // above.
                    context.Execute(Delete<amsettings>.Where.Column(amsettings.Columns.AMAGENDAFLAGS).Equals.Value.EndQuery, 6L);
                }
            }
        }
    }
}
