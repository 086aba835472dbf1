/*
 * Describes the eismsgitemblob table's schema. initTableDef builds three column definitions, one
 * index and the table definition, and stores them once in a static field. Columns creates typed
 * column handles tied to that definition, which InitializeColumns in eismsgitemblob.cs maps the
 * fields to. ColumnNames repeats the same names as constants.
 */
using System;
using Meldanix.Data;
using Meldanix.Types;

namespace FenteLor
{
    // tableName: eismsgitemblob
    public sealed partial class eismsgitemblob : DataObject
    {
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        public static class Columns
        {
            /// <summary>
            /// Referencing _tableDef here runs eismsgitemblob's static initializer first, so the
            /// definition exists before these columns are created.
            /// </summary>
            public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            public static readonly VarcharColumn OBBLOBDATA = DatabaseColumn.Create<VarcharColumn>("obblobdata", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(
                OBBLOBNUM,
                SEQNUM,
                OBBLOBDATA);
        }

        public static class ColumnNames
        {
            /// <summary>
            /// These strings must stay equal to the names used in initTableDef and Columns, because
            /// nothing ties them together.
            /// </summary>
            public const string OBBLOBNUM = "obblobnum";
            public const string SEQNUM = "seqnum";
            public const string OBBLOBDATA = "obblobdata";
        }

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        internal static TableDefinition initTableDef()
        {
            // Each Property value matches a private field in eismsgitemblob.cs. No column is
            // primary or identity, and MaxNumKey is 0 for each one.
            ColumnDefinition _obblobnum = new ColumnDefinition("obblobnum", DataType.Integer) { Property = "_obblobnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition _seqnum = new ColumnDefinition("seqnum", DataType.Integer) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition _obblobdata = new ColumnDefinition("obblobdata", DataType.Varchar, 64000) { Property = "_obblobdata", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

            // The only index covers obblobnum alone, not seqnum.
            var indices = new IndexDefinition[] {
                new IndexDefinition("eismsgitemblob1", new[] { _obblobnum }, DbSpace.EVOLVE),
            };

            return new TableDefinition("eismsgitemblob", new[] { _obblobnum, _seqnum, _obblobdata }, indices, DbSpace.EVOLVE, typeof(eismsgitemblob), "dranerel");
        }
    }
}
