/*
 * Runs three query contexts against the shared created database: each test seeds rows through a
 * DatabaseContext, calls one context method with only the data source name, then checks the
 * method's result or the row it changed. The seeded keys sit in the 94xx range, apart from the
 * 91xx and 93xx rows that other classes in the same collection insert.
 */
using System;
using System.Linq;
using FenteLor;
using Meldanix.Core.Infrastructure;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Tests.Data;
using Xunit;

namespace Meldanix.Tests.Infrastructure
{
    /// <summary>
    /// The core infrastructure contexts' queries, run against the created database.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class InfrastructureContextTests
    {
        private const string DataSource = CreatedDatabase.DataSourceName;

        /// <summary>
        /// xUnit injects the collection's CreatedDatabase fixture, and asserting Created makes
        /// every test in the class fail at once if the database was not built.
        /// </summary>
        public InfrastructureContextTests(CreatedDatabase database)
        {
            Assert.True(database.Created);
        }

        [Fact]
        public void TheMaxRevisionIsSetOnTheDocumentsMarkups()
        {
            using (var context = new DatabaseContext(DataSource))
            {
                // The markup starts with maxdocrev 0, so reading 3 afterwards shows that the call
                // for document 9400 with revision 3 wrote it.
                context.Insert(new markupitem { markupitemnum = 9401, itemnum = 9400, mindocrev = 1, maxdocrev = 0 }, true);

                MarkupContext.Create(DataSource).UpdateMaxDocRevisionForMarkup(9400, 3);

                var query = Select.From<markupitem>().Where.Column(markupitem.Columns.ITEMNUM).Equals.Value.EndQuery;
                // The query binds 9400L to ITEMNUM, and Single also fails the test unless exactly
                // one markup row belongs to that document.
                Assert.Equal(3, context.Execute(query, 9400L).Single().GetDataObject<markupitem>().maxdocrev);
            }
        }

        [Fact]
        public void CompletedPackagesAreThoseOfTheInstitutionOnly()
        {
            using (var context = new DatabaseContext(DataSource))
            {
                // Package 9411 is user 41's with status 3, and 9412 is user 42's with status 7.
                context.Insert(new cicpackagehist { cicpkghistnum = 9411, cicpackageid = "own", usernum = 41, cicpackagestatus = 3, versionid = 2, uploaddate = DateTime.Now, downloaddate = DateTime.Now, expdate = DateTime.Now, datemodified = DateTime.Now }, true);
                context.Insert(new cicpackagehist { cicpkghistnum = 9412, cicpackageid = "other", usernum = 42, cicpackagestatus = 7, versionid = 2, uploaddate = DateTime.Now, downloaddate = DateTime.Now, expdate = DateTime.Now, datemodified = DateTime.Now }, true);
            }

            // Both statuses 3 and 7 are passed, so user 42's package is left out only because of
            // its user. Trim makes the comparison ignore padding in the stored id.
            Assert.Equal(new[] { "own" }, CICContext.Create(DataSource).GetCompletedPackages(41, 3, 7).Select(p => p.cicpackageid.Trim()));
        }

        [Fact]
        public void AUserInNoGroupGetsNoGroupCertificates()
        {
            using (var context = new DatabaseContext(DataSource))
            {
                // A certificate row exists for group 9421, but an empty group list must still give
                // an empty result rather than any group's certificates.
                context.Insert(new usergroupcertificates { usergroupnum = 9421, certificatethumbprint = "ab12" }, false);
            }

            Assert.Empty(UserDataAccessContext.Create(DataSource).GetUserGroupCerts(new long[0]));
        }
    }
}
