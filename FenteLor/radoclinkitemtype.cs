using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Maps one row of the radoclinkitemtype table. The table has no primary key column, so rows
    /// are told apart only by their column values.
    /// </summary>
    [global::System.Serializable]
    public sealed class radoclinkitemtype : DataObject
    {
        public static class Columns
        {
            /// <summary>
            /// Reference Id of the RIS link keyword type object
            /// </summary>
            public static readonly IntegerColumn RADOCTYPEID = DatabaseColumn.Create<IntegerColumn>("radoctypeid", _tableDef);
            /// <summary>
            /// Foriegn key to hygtype.typenum
            /// </summary>
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            /// <summary>
            /// Stores the SOP Class UID of the either a study or series
            /// </summary>
            public static readonly CharColumn ITEMTYPENAME = DatabaseColumn.Create<CharColumn>("itemtypename", _tableDef);
            /// <summary>
            /// Workflow RIS option flags. (see Model Objects code for bit values)
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All Columns for radoclinkitemtype table
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                                                                         RADOCTYPEID,
                                                                         ITEMTYPENUM,
                                                                         ITEMTYPENAME,
                                                                         FLAGS);
        }
        public static class ColumnNames
        {
            public const string RADOCTYPEID = "radoctypeid";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string ITEMTYPENAME = "itemtypename";
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// The table definition is shared by every instance and is left out of serialization. A
        /// deserialized object therefore relies on the static field that is already set in the
        /// receiving process.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// This runs from the static field initializer. The Columns fields read _tableDef, so the
        /// definition has to exist before any column is used.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition[] cols = new ColumnDefinition[] {
                new ColumnDefinition("radoctypeid", DataType.Integer)
                {
                    Property = "_radoctypeid",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("itemtypenum", DataType.Integer)
                {
                    Property = "_itemtypenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("itemtypename", DataType.Char, 66L)
                {
                    Property = "_itemtypename",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("flags", DataType.Integer)
                {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }};
            // The single index, radoclinkitemtype1, is on radoctypeid and is not marked unique.
            // Several rows can share one radoctypeid.
            IndexDefinition[] idxs = new IndexDefinition[] {
                new IndexDefinition("radoclinkitemtype1", new ColumnDefinition[] { cols[0] }, DbSpace.DATA)
            };
            // The TableDefinition is built with the physical table name, its columns and indexes,
            // the data space, the mapped CLR type and the string "dranerel".
            return new TableDefinition("radoclinkitemtype", cols, idxs, DbSpace.DATA, typeof(radoclinkitemtype), "dranerel");
        }
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        /// <summary>
        /// Reference Id of the RIS link keyword type object
        /// </summary>
        public long radoctypeid {
            get {
                return _radoctypeid;
            }
            set {
                setFieldIfDifferent(ref _radoctypeid, value, "radoctypeid");
            }
        }

        /// <summary>
        /// Foriegn key to hygtype.typenum
        /// </summary>
        public long itemtypenum {
            get {
                return _itemtypenum;
            }
            set {
                setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");
            }
        }

        /// <summary>
        /// Stores the SOP Class UID of the either a study or series
        /// </summary>
        public string itemtypename {
            get {
                return _itemtypename;
            }
            set {
                setFieldIfDifferent(ref _itemtypename, value, "itemtypename");
            }
        }

        /// <summary>
        /// Workflow RIS option flags. (see Model Objects code for bit values)
        /// </summary>
        public long flags {
            get {
                return _flags;
            }
            set {
                setFieldIfDifferent(ref _flags, value, "flags");
            }
        }
        /// <summary>
        /// Numeric fields start at 0. Only the string column gets Default.ONBASE_DEFAULT_STRING, so
        /// a new row never starts with a null name.
        /// </summary>
        private long _radoctypeid;
        private long _itemtypenum;
        private string _itemtypename = Default.ONBASE_DEFAULT_STRING;
        private long _flags;

        private static string _tableName;
        /// <summary>
        /// The name is taken from the class name, so renaming the class changes the value returned
        /// here. The lazy fill has no lock, but concurrent callers all compute the same string.
        /// </summary>
        public static string TableName {
            get {
                if (_tableName == null)
                    _tableName = typeof(radoclinkitemtype).Name;
                return _tableName;
            }
        }

        /// <summary>
        /// The map action pairs each backing field with its Columns entry by reference. Adding a
        /// column means adding it here, in Columns, ColumnNames and initTableDef together.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _radoctypeid, Columns.RADOCTYPEID);
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _itemtypename, Columns.ITEMTYPENAME);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// This is left empty because no column has a generated key. Callers must set every value
        /// themselves before saving.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
    }
}
