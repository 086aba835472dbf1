/*
 * Maps the three-integer wfsrvrxlcstate table onto a serializable DataObject. initTableDef builds
 * one static TableDefinition, which GetTableDefinition and the Columns objects share. Properties
 * write through setFieldIfDifferent, and InitializeColumns binds the fields for the mapper.
 * registernum is both the primary column and the only indexed column, and the table and its index
 * use TableSpace8.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;

    [Serializable]
    public sealed class wfsrvrxlcstate : DataObject
    {
        private long _registernum;
        private long _statenum;
        private long _flags;
        private static string _tableName = null;

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public static class Columns
        {
            /// <summary>
            /// Creating these reads _tableDef, which runs the outer static initializer first, so
            /// the definition is ready before any column object is made.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn REGISTERNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("registernum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn STATENUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("statenum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);

            public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(
                REGISTERNUM,
                STATENUM,
                FLAGS
                );
        }

        /// <summary>
        /// These repeat the literals in Columns and initTableDef, so renaming a column means
        /// editing each copy.
        /// </summary>
        public static class ColumnNames
        {
            public const string REGISTERNUM = "registernum";
            public const string STATENUM = "statenum";
            public const string FLAGS = "flags";
        }

        public wfsrvrxlcstate()
        {
        }

        public long registernum
        {
            get { return _registernum; }
            set { setFieldIfDifferent<long>(ref _registernum, value, "registernum"); }
        }
        public long statenum
        {
            get { return _statenum; }
            set { setFieldIfDifferent<long>(ref _statenum, value, "statenum"); }
        }
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent<long>(ref _flags, value, "flags"); }
        }

        public static string TableName
        {
            get
            {
                // Caches the type name "wfsrvrxlcstate", which matches the table name passed in
                // initTableDef.
                if (null == _tableName)
                    _tableName = typeof(wfsrvrxlcstate).Name;
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds each backing field by ref to its column, so the mapper fills the fields
            // directly and bypasses the setters.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
                objectMapper.MapColumn(ref _statenum, Columns.STATENUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);

            });
        }

        /// <summary>
        /// Does nothing: every column here has MaxNumKey 0, and registernum is not an identity
        /// column.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// registernum is the only column with IsPrimary set to true. Each Property string has to
        /// equal its field's name, which nothing checks at compile time.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] colDefArray =
            {
                new ColumnDefinition("registernum", DataType.INTEGER)
                {
                    Property = "_registernum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("statenum", DataType.INTEGER)
                {
                    Property = "_statenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("flags", DataType.INTEGER)
                {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };
            // Indexes colDefArray[0], which is registernum only while it stays first in the array.
            IndexDefinition[] indexDefs =
            {
                new IndexDefinition("wfsrvrxlcstate1", new ColumnDefinition[] { colDefArray[0] }, DbSpace.TableSpace8)
            };
            return new TableDefinition(
                "wfsrvrxlcstate",
                colDefArray,
                indexDefs,
                DbSpace.TableSpace8,
                typeof(wfsrvrxlcstate),
                "dranerel"
            );
        }
    }
}
