/*
 * Checks, against the created database, which queued document requests BatchDataAccess.GetRequests
 * hands to a workstation.
 */
using System.Linq;
using Meldanix.DocumentComposition.Core.Data;
using Meldanix.DocumentComposition.Shared.Data;
using Meldanix.Tests.Data;
using Meldanix.Tests.Workflow;
using Xunit;

namespace Meldanix.Tests.Core
{
    /// <summary>
    /// The queued document composition requests a workstation claims, run against the created
    /// database.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class DocumentCompositionBatchTests
    {
        public DocumentCompositionBatchTests(CreatedDatabase database)
        {
            Assert.True(database.Created);
        }

        [Fact]
        public void AWorkstationClaimsNeitherFailedNorForeignRequests()
        {
            // The fake session answers only DataSourceName, which points data access at the
            // created database; the lambda gives null for any other member.
            var dataAccess = new BatchDataAccess(Fakes.Of<ISession>((name, a) => name == "get_DataSourceName" ? CreatedDatabase.DataSourceName : null));
            dataAccess.InsertRequest(new DocumentRequestData { TemplateID = 9801, ErrorCount = 6 });
            dataAccess.InsertRequest(new DocumentRequestData { TemplateID = 9802 });
            dataAccess.InsertRequest(new DocumentRequestData { TemplateID = 9803, Owner = 9502 });

            // Workstation 9501 asks for up to 10 requests. 9801 carries six errors and 9803 is
            // owned by 9502, so only 9802 is expected back.
            Assert.Equal(new[] { 9802L }, dataAccess.GetRequests(9501, 10).Select(r => r.TemplateID));
        }
    }
}
