/*
 * Exercises the legacy data layer's in-memory objects: a generic row holding various column types,
 * and a typed list whose ID and name lookups and clones must follow its own items.
 */
using System;
using Meldanix.Data.Legacy;
using Xunit;

namespace Meldanix.Tests.Data
{
    /// <summary>
    /// The legacy data layer's row objects and lists, as its loader and its callers fill them.
    /// </summary>
    public class LegacyDataObjectTests
    {
        /// <summary>
        /// Item implements both lookup interfaces, so the list can find it by ID and by name.
        /// </summary>
        private sealed class Item : ICoreObjectIndexedById, ICoreObjectIndexedByName
        {
            public long ID { get; set; }
            public string Name { get; set; }
        }

        private sealed class ItemList : DataObjectListBase<Item>
        {
            /// <summary>
            /// The list calls this factory to make each row it fills.
            /// </summary>
            protected override Item createObject(object tag) => new Item();
        }

        [Fact]
        public void AGenericRowTakesTheColumnTypesAReaderGives()
        {
            var row = new GenericDataObject();
            var id = Guid.NewGuid();
            // These are column types a data reader can return, and each must come back unchanged
            // with the same type.
            row["small"] = (short)7;
            row["single"] = 1.5f;
            row["tiny"] = (byte)3;
            row["guid"] = id;
            row["raw"] = new byte[] { 1, 2 };

            Assert.Equal((short)7, row["small"]);
            Assert.Equal(1.5f, row["single"]);
            Assert.Equal((byte)3, row["tiny"]);
            Assert.Equal(id, row["guid"]);
            Assert.Equal(new byte[] { 1, 2 }, row["raw"]);
        }

        [Fact]
        public void AListsIndexesAndStorageFollowItsOwnItems()
        {
            var list = new ItemList { new Item { ID = 1, Name = "One" }, new Item { ID = 2, Name = "Two" } };
            // Replacing position 0 must also remove item 1 from the ID lookup.
            list[0] = new Item { ID = 3, Name = "Three" };
            Assert.Null(list.Find(1));

            // The clone's sort must leave the original in its order of 3, 2. The clone's lookups
            // must point at the clone's own items, and the name lookup ignores case.
            var clone = (ItemList)list.Clone();
            clone.SortByID();
            Assert.Equal(new long[] { 3, 2 }, new[] { list[0].ID, list[1].ID });
            Assert.Same(clone[1], clone.Find("THREE"));

            // After Clear, the lookups must no longer find the old items.
            list.Clear();
            Assert.False(list.ContainsID(2));
            Assert.Null(list.Find("Two"));
        }
    }
}
