/*
 * Saves a new user group through its non-public Save, then reads back the non-public
 * UserPrivilege6 and checks the exact value that saving leaves in that column.
 */
using System.Reflection;
using Meldanix.Core;
using Meldanix.Tests.Data;
using Xunit;

namespace Meldanix.Tests.Core
{
    /// <summary>
    /// The control bits that saving a user group sets on its privilege columns.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class UserGroupControlBitTests
    {
        public UserGroupControlBitTests(CreatedDatabase database)
        {
            Assert.True(database.Created);
        }

        [Fact]
        public void SavingAGroupLeavesTheUpperHalfOfColumnSixClear()
        {
            var group = new UserGroup(CreatedDatabase.DataSourceName) { Name = "CONTROL BITS" };
            typeof(UserGroup).GetMethod("Save", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(group, null);

            long column6 = (long)typeof(UserGroup).GetProperty("UserPrivilege6", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(group);
            // The expected value has only bits 31 and 1 set, so any bit from 32 upward would fail
            // this comparison.
            Assert.Equal(0x80000002L, column6);
        }
    }
}
