/*
 * Seeds one chartanalysis row in the shared created database and builds a Session through its
 * non-public constructor. It then checks that ChartAnalysis.AssignReanalyst writes the reanalyst
 * number to that row and leaves the analyst number unchanged. The row is read back through a new
 * DatabaseContext, so the assertion sees what was stored and not the in-memory ChartAnalysis.
 */
using System;
using System.Linq;
using System.Reflection;
using FenteLor;
using Meldanix.Core;
using Meldanix.Core.MedicalRecords;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Tests.Data;
using Xunit;

namespace Meldanix.Tests.Healthcare
{
    /// <summary>
    /// Chart analysis rows of the created database, claimed through the core's chart analysis.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class ChartAnalysisTests
    {
        public ChartAnalysisTests(CreatedDatabase database)
        {
            // The xUnit collection fixture shares this database across the collection, and every
            // test here needs it to have been created first.
            Assert.True(database.Created);
        }

        [Fact]
        public void AssigningAReanalystRecordsTheReanalystAndKeepsTheAnalyst()
        {
            const long chartID = 73001;
            using (var context = new DatabaseContext(CreatedDatabase.DataSourceName))
            {
                // The row starts in Reanalysis status with analyst 5. That is the value the final
                // check expects to survive the reassignment.
                context.Insert(new chartanalysis { chtnum = chartID, chtstatus = (long)ChartAnalysisStatus.Reanalysis, analystnum = 5 }, false);
            }
            var session = (Session)Activator.CreateInstance(typeof(Session), BindingFlags.Instance | BindingFlags.NonPublic, null,
                new object[] { CreatedDatabase.DataSourceName, 1L, Guid.NewGuid().ToString(), null }, null);
            var analysis = new ChartAnalysis(session, chartID, 0) { Status = ChartAnalysisStatus.Reanalysis };

            Assert.True(analysis.AssignReanalyst(77));

            using (var context = new DatabaseContext(CreatedDatabase.DataSourceName))
            {
                var row = context.Execute(Select.From<chartanalysis>().Where.Column(chartanalysis.Columns.CHTNUM).Equals.Value.EndQuery, chartID)
                    .Single().GetDataObject<chartanalysis>();
                // Comparing both columns as one array checks two things together: analyst 5 was
                // kept and reanalyst 77 was set.
                Assert.Equal(new[] { 5L, 77L }, new[] { row.analystnum, row.reanalystnum });
            }
        }
    }
}
