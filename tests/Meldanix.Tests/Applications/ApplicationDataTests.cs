/*
 * Runs the application's data access classes against the created database that the xUnit
 * collection shares. The database is shared, so each test works under its own department ids,
 * device GUID or table and reads back only what it wrote. The constructor fails every test at once
 * when the database was not made.
 */
using System;
using System.Linq;
using FenteLor;
using Meldanix.Applications.PlanReview.Data;
using Meldanix.Common.Core.HealthcareFormManager;
using Meldanix.Core.Applications.PaperlessRegistrationForms;
using Meldanix.Core.Mobile.Connect;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Tests.Data;
using Xunit;

namespace Meldanix.Tests.Applications
{
    /// <summary>
    /// Jobs of the paperless registration forms, the mobile service's connect call and the plan
    /// review configuration, run against the created database by its data source name.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class ApplicationDataTests
    {
        private const string DataSource = CreatedDatabase.DataSourceName;

        public ApplicationDataTests(CreatedDatabase database)
        {
            Assert.True(database.Created);
        }

        /// <summary>
        /// Returns the value from PrfPendingSet.Save, which the tests compare with the sets' ID.
        /// The medical record id is derived from the patient name, for example MRN-Ada.
        /// </summary>
        private static long SavePendingSet(long department, string patient, PrfPendingSetStatus status) =>
            PrfPendingSet.Save(DataSource, new PrfPendingSet
            {
                DepartmentID = department,
                PatientName = patient,
                MedicalRecordID = "MRN-" + patient,
                RequestDate = DateTime.Now,
                DateOfBirth = DateTime.Today,
                Status = (long)status,
            });

        [Fact]
        public void TheIncompleteSetsOfADepartmentAreItsActiveAndPurgedOnesOnly()
        {
            long active = SavePendingSet(7, "Ada", PrfPendingSetStatus.Active);
            long purged = SavePendingSet(7, "Ben", PrfPendingSetStatus.SomeDocumentsPurged);
            // The complete set of department 7 and both sets of department 8 must not come back.
            SavePendingSet(7, "Cy", PrfPendingSetStatus.Complete);
            SavePendingSet(8, "Di", PrfPendingSetStatus.Active);
            SavePendingSet(8, "Ed", PrfPendingSetStatus.SomeDocumentsPurged);

            // Only department 7's active and partly purged sets are expected. Department 8's sets
            // have the same statuses but are filtered out by department. The ids are sorted
            // because the query's order is not asserted.
            Assert.Equal(new[] { active, purged }, PrfQuery.GetIncompletePrfPendingSetsForDeptID(DataSource, 7).Select(s => s.ID).OrderBy(id => id));
        }

        [Fact]
        public void AMobileDeviceIsRegisteredOncePerUserAndKeepsItsFirstSize()
        {
            const string guid = "0b6c9d2e-1f3a-4b5c-8d7e-9f0a1b2c3d4e";
            var connect = new ConnectDataAccess(DataSource);
            connect.PersistDevice(guid, 1080, 1920, 41, 0);
            // The same GUID and fourth argument (41) are sent a second time with a new size. The
            // test expects the first size, 1080 by 1920, to stay.
            connect.PersistDevice(guid, 720, 1280, 41, 0);
            // A different fourth argument (42) gives a separate registration with its own size and
            // id.
            connect.PersistDevice(guid, 720, 1280, 42, 0);

            var first = connect.GetDeviceRegistration(connect.GetDeviceId(guid, 41));
            var second = connect.GetDeviceRegistration(connect.GetDeviceId(guid, 42));
            Assert.Equal(new[] { 1080L, 1920L }, new[] { first.DesiredWidth, first.DesiredHeight });
            Assert.Equal(new[] { 720L, 1280L }, new[] { second.DesiredWidth, second.DesiredHeight });
            Assert.NotEqual(first.ID, second.ID);
        }

        [Fact]
        public void DeletingStandardCommentsRemovesExactlyTheOnesNamed()
        {
            var comments = new PlanPredefinedCommentList();
            foreach (string tag in new[] { "SETBACK", "EGRESS", "FIRE", "ZONING" })
            {
                comments.Add(new PlanPredefinedComment { Tag = tag, Text = tag + " comment", DateCreated = DateTime.Now });
            }
            var planReview = new PlanReviewDataAccess(DataSource);
            planReview.AddPredefinedComments(comments);
            // Deletes EGRESS and ZONING. The test relies on AddPredefinedComments having filled
            // each list item's ID.
            planReview.DeletePredefinedComments(new[] { comments[1].ID, comments[3].ID });

            using (var context = new DatabaseContext(DataSource))
            {
                // Reads every row of the table, so the assertion also demands that no other test
                // left predefined comments there.
                var left = context.Execute(Select.From<eplandefcomment>().EndQuery).Select(r => r.GetDataObject<eplandefcomment>().epdefcommentnum);
                Assert.Equal(new[] { comments[0].ID, comments[2].ID }, left.OrderBy(id => id));
            }
        }
    }
}
