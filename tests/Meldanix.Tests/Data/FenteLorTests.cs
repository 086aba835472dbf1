using System.Linq;
using FenteLor;
using Meldanix.Data;
using Xunit;

namespace Meldanix.Tests.Data
{
    public class FenteLorTests
    {
        [Fact]
        public void CaseSensitiveSynonymKeyTableNamesItsIndexesAfterItself()
        {
            // The indexes of all key tables share the schema, so two keywords' tables cannot share
            // an index name.
            var keyTable = new dyn_keytable(new KeyType { DataObject = new keytypetable { keytypenum = 7, datatype = 12, keytypeflags2 = 0x100 } });

            Assert.Equal(new[] { "keytable71", "keytable72" }, keyTable.TableDefinition.Indexes.Select(i => i.IndexName));
        }

        private sealed class KeyType : IDataObjectContainer<keytypetable>
        {
            public keytypetable DataObject { get; set; }
        }
    }
}
