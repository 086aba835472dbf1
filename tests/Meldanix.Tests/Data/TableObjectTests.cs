/*
 * Tests change tracking on generated table objects, and checks that every generated Columns class
 * can initialize. The first test works on one row of doctypexblockattr. The second finds each
 * nested Columns class by reflection and runs its static constructor.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using FenteLor;
using Xunit;

namespace Meldanix.Tests.Data
{
    public class TableObjectTests
    {
        [Fact]
        public void ChangedFieldIsTrackedByColumnNameAndCarriedIntoTheColumns()
        {
            // IsDirty is cleared after construction so that only the next assignment counts as a
            // change.
            var row = new doctypexblockattr { IsNew = false };
            row.IsDirty = false;

            row.keytypenum = 12;
            Assert.Equal(new[] { "keytypenum" }, row.GetDirtyColumns());

            // Reading the column values must carry the change into the columns and leave the dirty
            // list as it was. An untouched column reads 0.
            var columns = row.DatabaseColumns.ToDictionary(c => c.Name);
            Assert.Equal(12L, columns["keytypenum"].GetValue());
            Assert.Equal(0L, columns["itemtypenum"].GetValue());
            Assert.Equal(new[] { "keytypenum" }, row.GetDirtyColumns());
        }

        [Fact]
        public void EveryTableObjectsColumnsAgreeWithItsDefinition()
        {
            // A column declared as another class than its definition's data type fails the
            // table's Columns initializer, and with it every query on the table.
            var failed = Meldanix.Workflow.Shared.AssemblyExtensions.GetLoadableTypes(typeof(doctypexblockattr).Assembly)
                .Where(t => t.Namespace == "FenteLor" && t.IsNested && t.Name == "Columns" && t.DeclaringType.GetField("_tableDef", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic) != null)
                .Where(t => { try { RuntimeHelpers.RunClassConstructor(t.TypeHandle); return false; } catch (TypeInitializationException) { return true; } })
                .Select(t => t.DeclaringType.Name).ToList();
            Assert.Empty(failed);
        }
    }
}
