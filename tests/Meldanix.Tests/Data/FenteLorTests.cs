/*
 * Checks the generated table objects: each data object's setters must record changes under real
 * column names, and each key table must name its indexes after itself. The first test finds the
 * classes and properties to check by reflection over the assembly, so any table class added to the
 * namespace is covered without editing the test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FenteLor;
using Meldanix.Data;
using Xunit;

namespace Meldanix.Tests.Data
{
    public class FenteLorTests
    {
        [Fact]
        public void EveryTableObjectsSetterRecordsItsChangeUnderOneOfItsColumns()
        {
            // An update sets only the columns whose names the setters record, so a change recorded
            // under another name is lost.
            var values = new Dictionary<Type, object> { [typeof(long)] = 7L, [typeof(string)] = "x", [typeof(DateTime)] = new DateTime(2001, 2, 3), [typeof(decimal)] = 7m, [typeof(double)] = 7d };
            // Takes the concrete data objects in the FenteLor namespace that can be built with no
            // arguments. From each it takes the public read-write properties declared on that
            // class whose type has a sample value in the dictionary.
            var failed = Meldanix.Workflow.Shared.AssemblyExtensions.GetLoadableTypes(typeof(doctypexblockattr).Assembly)
                .Where(t => t.Namespace == "FenteLor" && typeof(DataObject).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                .SelectMany(t => t.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Where(p => p.CanRead && p.CanWrite && values.ContainsKey(p.PropertyType)))
                .Where(p =>
                {
                    // The row is a fresh instance, and the next two lines clear its new and dirty
                    // marks, so afterwards the only recorded change is the one this setter makes.
                    var row = (DataObject)Activator.CreateInstance(p.DeclaringType);
                    row.IsNew = false;
                    row.IsDirty = false;
                    p.SetValue(row, values[p.PropertyType]);
                    // Any dirty name that is not among the table definition's columns (compared
                    // without case) counts as a failure.
                    return row.GetDirtyColumns().Except(TableDefinitionManager.GetTableDefinition(row).Columns.Select(c => c.ColumnName), StringComparer.OrdinalIgnoreCase).Any();
                })
                .Select(p => p.DeclaringType.Name + "." + p.Name).ToList();
            // A failure is reported as "Class.Property", so the assertion message names each bad
            // setter.
            Assert.Empty(failed);
        }

        [Fact]
        public void CaseSensitiveSynonymKeyTableNamesItsIndexesAfterItself()
        {
            // The indexes of all key tables share the schema, so two keywords' tables cannot share
            // an index name.
            var keyTable = new dyn_keytable(new KeyType { DataObject = new keytypetable { keytypenum = 7, datatype = 12, keytypeflags2 = 0x100 } });

            // For keyword number 7, the two indexes are named keytable71 and keytable72.
            Assert.Equal(new[] { "keytable71", "keytable72" }, keyTable.TableDefinition.Indexes.Select(i => i.IndexName));
        }

        /// <summary>
        /// A minimal container that passes the prepared keytypetable row to dyn_keytable.
        /// </summary>
        private sealed class KeyType : IDataObjectContainer<keytypetable>
        {
            public keytypetable DataObject { get; set; }
        }
    }
}
