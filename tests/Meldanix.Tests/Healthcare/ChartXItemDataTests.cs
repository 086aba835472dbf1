/*
 * Checks that assigning a MedicalRecordsDocument to ChartXItemData exposes that document's ID (42,
 * set by reflection) and its document type (7), and keeps the same instance.
 */
using Meldanix.Core.MedicalRecords;
using Xunit;

namespace Meldanix.Tests.Healthcare
{
    public class ChartXItemDataTests
    {
        [Fact]
        public void AnAssignedDocumentGivesItsIDAndDocumentType()
        {
            var document = new MedicalRecordsDocument { DocumentTypeID = 7 };
            typeof(MedicalRecordsDocument).GetProperty(nameof(MedicalRecordsDocument.ID)).SetValue(document, 42L);

            var item = new ChartXItemData { Document = document };

            Assert.Equal(42, item.DocumentID);
            Assert.Equal(7, item.DocumentTypeID);
            Assert.Same(document, item.Document);
        }
    }
}
