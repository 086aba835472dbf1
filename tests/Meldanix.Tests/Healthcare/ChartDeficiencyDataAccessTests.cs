/*
 * Runs the core's internal ChartDeficiencyDataAccess by reflection against the shared created
 * database. It checks that UpdateDeficiencyMessageAndDictationJobID stores both the message and
 * the dictation job ID on the given deficiency. The row is inserted with message "old" and no job
 * ID, updated through the non-public method, then read back through a new context.
 */
using System;
using System.Linq;
using FenteLor;
using Meldanix.Core.MedicalRecords;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Tests.Data;
using Xunit;

namespace Meldanix.Tests.Healthcare
{
    /// <summary>
    /// The chart deficiency data access against the created database.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class ChartDeficiencyDataAccessTests
    {
        public ChartDeficiencyDataAccessTests(CreatedDatabase database)
        {
            Assert.True(database.Created);
        }

        [Fact]
        public void UpdatingTheMessageAndDictationJobIDSavesBothOnTheGivenDeficiency()
        {
            const long deficiencyID = 74101;
            using (var context = new DatabaseContext(CreatedDatabase.DataSourceName))
            {
                context.Insert(new chartdeficiency { dfcynum = deficiencyID, chtnum = 74100, dfcymessage = "old" }, false);
            }

            // GetType with throwOnError true raises TypeLoadException when the name does not
            // resolve, so the failure is clear rather than a later null reference. The constructor
            // takes the data source name.
            object dataAccess = Activator.CreateInstance(typeof(ChartDeficiency).Assembly
                .GetType("Meldanix.Core.MedicalRecords.Data.ChartDeficiencyDataAccess", true), CreatedDatabase.DataSourceName);
            dataAccess.GetType().GetMethod("UpdateDeficiencyMessageAndDictationJobID", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(dataAccess, new object[] { deficiencyID, "new message", "JOB42" });

            using (var context = new DatabaseContext(CreatedDatabase.DataSourceName))
            {
                var row = context.Execute(Select.From<chartdeficiency>().Where.Column(chartdeficiency.Columns.DFCYNUM).Equals.Value.EndQuery, deficiencyID)
                    .Single().GetDataObject<chartdeficiency>();
                // Trimming the job ID means surrounding spaces in the stored value do not fail the
                // comparison. The ?. keeps a missing job ID null, and a null job ID fails the
                // check instead of throwing.
                Assert.Equal(new[] { "new message", "JOB42" }, new[] { row.dfcymessage, row.dictationjobid?.Trim() });
            }
        }
    }
}
