/*
 * Seeds one document with a retention row and two legal hold rows in the created database through
 * a DatabaseContext. It then reads them back through a separate SAPILMDataAccess on the same data
 * source name. The context is closed before any read, so the inserted rows are in place when the
 * access object queries. The two hold rows differ only in case and status, and the assertions
 * expect only the one with status 1 to be reported, both by the resource lookup and by the check
 * before deletion.
 */
using System;
using FenteLor;
using Meldanix.Data;
using Meldanix.SAPIntegration.Common.Data.ILM;
using Meldanix.Tests.Data;
using Xunit;

namespace Meldanix.Tests.Integrations
{
    /// <summary>
    /// The SAP ILM retention data (part 142) that the ArchiveLink content server reads for a
    /// resource's properties and before a deletion, against the created database.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class SapIlmDataAccessTests
    {
        [Fact]
        public void AHoldRemovedAndAnotherAddedLeavesOnlyTheActiveHoldInForce()
        {
            using (var context = new DatabaseContext(CreatedDatabase.DataSourceName))
            {
                context.Insert(new sapdocument { archivelinkdocnum = 9201, sapdocid = "ILMDOC9201", retentionactive = 1 }, true);
                context.Insert(new sapilmretention { archivelinkdocnum = 9201, sapdocid = "ILMDOC9201", emptybinresource = "ilmres9201", ilmstatus = 1, ilmexpirationdate = new DateTime(2000, 1, 1) }, true);
                context.Insert(new sapilmlegalhold { archivelinkdocnum = 9201, sapdocid = "ILMDOC9201", legalcase = "CASE-A", legalholdstatus = 0 }, true);
                context.Insert(new sapilmlegalhold { archivelinkdocnum = 9201, sapdocid = "ILMDOC9201", legalcase = "CASE-B", legalholdstatus = 1 }, true);
            }
            var ilm = new SAPILMDataAccess(CreatedDatabase.DataSourceName);

            // The lookup goes by the emptybinresource value inserted above, and Trim keeps the
            // comparison free of any trailing blanks in the stored case id.
            Assert.Equal("CASE-B", ilm.GetArchiveLinkReference("ilmres9201").legalHoldCaseId.Trim());
            // The check returns the constraint as an int and names the blocking case in its out
            // message.
            Assert.Equal((int)ILMConstraint.LEGALHOLD, ilm.CheckConstraintBeforeDeletion("ILMDOC9201", out string message));
            Assert.Contains("CASE-B", message);
        }
    }
}
