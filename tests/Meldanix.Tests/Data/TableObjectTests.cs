using System.Linq;
using FenteLor;
using Xunit;

namespace Meldanix.Tests.Data
{
    public class TableObjectTests
    {
        [Fact]
        public void ChangedFieldIsTrackedByColumnNameAndCarriedIntoTheColumns()
        {
            var row = new doctypexblockattr { IsNew = false };
            row.IsDirty = false;

            row.keytypenum = 12;
            Assert.Equal(new[] { "keytypenum" }, row.GetDirtyColumns());

            var columns = row.DatabaseColumns.ToDictionary(c => c.Name);
            Assert.Equal(12L, columns["keytypenum"].GetValue());
            Assert.Equal(0L, columns["itemtypenum"].GetValue());
            Assert.Equal(new[] { "keytypenum" }, row.GetDirtyColumns());
        }
    }
}
