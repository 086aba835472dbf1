using Meldanix.PlatterManagement;
using Meldanix.PlatterManagement.DataAccess;
using Meldanix.Tests.Data;
using Xunit;

namespace Meldanix.Tests.Infrastructure
{
    /// <summary>
    /// The data encryption keys of encrypted disk groups, stored and read back by platter
    /// management's disk group data access against the created database.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class EncryptionKeyDataAccessTests
    {
        public EncryptionKeyDataAccessTests(CreatedDatabase database)
        {
            Assert.True(database.Created);
        }

        [Fact]
        public void AFileKeyThatIsNotStoredIsNotReportedAsStored()
        {
            var dataAccess = new DiskgroupDataAccess(CreatedDatabase.DataSourceName);
            string first = "AAAAAAAAAAAAAAAAAAAAAAAA";
            Assert.True(dataAccess.InsertDEK(EncryptDataType.DOCUMENTPAGE, 9301, 77, 0, ref first));

            // The file already has a key, so this one is not stored.
            string second = "BBBBBBBBBBBBBBBBBBBBBBBB";
            Assert.False(dataAccess.InsertDEK(EncryptDataType.DOCUMENTPAGE, 9301, 77, 0, ref second));
        }
    }
}
