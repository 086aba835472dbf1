/*
 * Inserts ERP system 9301 in the Unlocked vendor-update state, then checks that LockERPSystem
 * succeeds once and reports false when the row is already locked.
 */
using FenteLor;
using Meldanix.Common.DataCapture;
using Meldanix.Core.Data;
using Meldanix.Data;
using Meldanix.Tests.Data;
using Xunit;

namespace Meldanix.Tests.Capture
{
    /// <summary>
    /// The lock an ERP system's vendor update takes, against the created database.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class ErpSystemLockTests
    {
        [Fact]
        public void AnUnlockedErpSystemIsLockedOnce()
        {
            using (var context = new DatabaseContext(CreatedDatabase.DataSourceName))
            {
                context.Insert(new aierpsystems { aierpnum = 9301, aierpname = "ERP9301", aggregateguid = "{ERP9301}", ailayoutupdate = (long)ERPVendorUpdateStatus.Unlocked }, true);
            }
            var dataAccess = new DataCaptureDataAccess(CreatedDatabase.DataSourceName);

            // The first call moves the row out of Unlocked and returns true; the second call finds
            // it locked and returns false.
            Assert.True(dataAccess.LockERPSystem(9301));
            Assert.False(dataAccess.LockERPSystem(9301));
        }
    }
}
