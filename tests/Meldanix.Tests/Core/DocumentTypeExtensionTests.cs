/*
 * Checks that DocumentTypeProperties, for a DocumentType built from only a data source name with
 * nothing read from the database, reports keyset ID 0.
 */
using Meldanix.Core;
using Meldanix.Tests.Data;
using Xunit;

namespace Meldanix.Tests.Core
{
    [Collection(CreatedDatabaseCollection.Name)]
    public class DocumentTypeExtensionTests
    {
        public DocumentTypeExtensionTests(CreatedDatabase database)
        {
            Assert.True(database.Created);
        }

        [Fact]
        public void ADocumentTypeNotReadYetHasNoKeyset()
        {
            var properties = DocumentTypeProperties.GetDocumentTypeProperties(new DocumentType(CreatedDatabase.DataSourceName));

            Assert.Equal(0, properties.KeysetID);
        }
    }
}
