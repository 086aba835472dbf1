/*
 * Maps one row of the radoclinkkeytype table to an object with five fields: four integers and one
 * fixed-width character column. initTableDef builds the schema once into the static _tableDef. The
 * Columns class creates typed column handles against that definition, and InitializeColumns binds
 * each private field by reference to its handle. Property setters pass every change through
 * setFieldIfDifferent along with the column's name. No column is marked primary and SetMaxnumKey
 * is empty, so this class never assigns a key to a new object.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <remarks>
    /// Lookup table for keywords
    /// used in ris linking
    /// for imaging
    /// </remarks>
    [global::System.Serializable]
    public sealed class radoclinkkeytype : DataObject
    {
        /// <summary>
        /// Each handle reads _tableDef while this nested class initializes. That first read runs
        /// the outer class's static initializer, so initTableDef has finished before any handle is
        /// created. initTableDef must not touch Columns; if it did, the handles would be built
        /// while _tableDef is still null.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// references link option foreign key
            /// from the radoclinkitemtype table.
            /// Ex. 1=Study Level Configuration,
            /// 2 = Series Level configuration,
            /// 3 = Hide/display Study Level Keywords,
            /// 4 = Hide/display Series Level Keywords
            /// </summary>
            public static readonly IntegerColumn RADOCTYPEID = DatabaseColumn.Create<IntegerColumn>("radoctypeid", _tableDef);
            /// <summary>
            /// unique key
            /// </summary>
            public static readonly IntegerColumn RAKEYTYPEID = DatabaseColumn.Create<IntegerColumn>("rakeytypeid", _tableDef);
            /// <summary>
            /// foreign key to hygkeytype table
            /// </summary>
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
            /// <summary>
            /// key type name ex. Patient Age
            /// </summary>
            public static readonly CharColumn KEYTYPE = DatabaseColumn.Create<CharColumn>("keytype", _tableDef);
            /// <summary>
            /// reserved bit values for flags
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All Columns for radoclinkkeytype table
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                                                                         RADOCTYPEID,
                                                                         RAKEYTYPEID,
                                                                         KEYTYPENUM,
                                                                         KEYTYPE,
                                                                         FLAGS);
        }
        /// <summary>
        /// These are compile-time copies of the names used in initTableDef and Columns. The three
        /// spellings are not linked, so renaming a column means editing all of them.
        /// </summary>
        public static class ColumnNames
        {
            public const string RADOCTYPEID = "radoctypeid";
            public const string RAKEYTYPEID = "rakeytypeid";
            public const string KEYTYPENUM = "keytypenum";
            public const string KEYTYPE = "keytype";
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// Shared by all instances; its initializer runs once, when the type is first used.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        internal static TableDefinition initTableDef() {
            // Array order matters, because the index below picks radoctypeid as cols[0]. Inserting
            // a column ahead of it would index a different column without any error.
            ColumnDefinition[] cols = new ColumnDefinition[] {
                new ColumnDefinition("radoctypeid", DataType.Integer)
                {
                    // Each Property string spells the name of the private field declared further
                    // down, so the string and the field are renamed together.
                    Property = "_radoctypeid",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("rakeytypeid", DataType.Integer)
                {
                    Property = "_rakeytypeid",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("keytypenum", DataType.Integer)
                {
                    Property = "_keytypenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("keytype", DataType.Char, 51L)
                {
                    Property = "_keytype",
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
            // The single index, radoclinkkeytype1, covers radoctypeid only. IsUnique is not set
            // here, unlike the facility key indexes.
            IndexDefinition[] idxs = new IndexDefinition[] {
                new IndexDefinition("radoclinkkeytype1", new ColumnDefinition[] { cols[0] }, DbSpace.DATA)
            };
            // The table name literal matches the text TableName derives from the class name.
            // Renaming the class would change TableName but not this string.
            return new TableDefinition("radoclinkkeytype", cols, idxs, DbSpace.DATA, typeof(radoclinkkeytype), "dranerel");
        }
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        /// <summary>
        /// references link option foreign key
        /// from the radoclinkitemtype table.
        /// Ex. 1=Study Level Configuration,
        /// 2 = Series Level configuration,
        /// 3 = Hide/display Study Level Keywords,
        /// 4 = Hide/display Series Level Keywords
        /// </summary>
        public long radoctypeid {
            get {
                return _radoctypeid;
            }
            set {
                // The setter passes the field by reference together with its column name, the same
                // pattern used by every property in this class.
                setFieldIfDifferent(ref _radoctypeid, value, "radoctypeid");
            }
        }

        /// <summary>
        /// unique key
        /// </summary>
        public long rakeytypeid {
            get {
                return _rakeytypeid;
            }
            set {
                setFieldIfDifferent(ref _rakeytypeid, value, "rakeytypeid");
            }
        }

        /// <summary>
        /// foreign key to hygkeytype table
        /// </summary>
        public long keytypenum {
            get {
                return _keytypenum;
            }
            set {
                setFieldIfDifferent(ref _keytypenum, value, "keytypenum");
            }
        }

        /// <summary>
        /// key type name ex. Patient Age
        /// </summary>
        public string keytype {
            get {
                return _keytype;
            }
            set {
                setFieldIfDifferent(ref _keytype, value, "keytype");
            }
        }

        /// <summary>
        /// reserved bit values for flags
        /// </summary>
        public long flags {
            get {
                return _flags;
            }
            set {
                setFieldIfDifferent(ref _flags, value, "flags");
            }
        }
        private long _radoctypeid;
        private long _rakeytypeid;
        private long _keytypenum;
        /// <summary>
        /// The string field starts from the shared default string in Default rather than null; the
        /// long fields start at 0.
        /// </summary>
        private string _keytype = Default.ONBASE_DEFAULT_STRING;
        private long _flags;

        private static string _tableName;
        /// <summary>
        /// Built lazily from typeof(radoclinkkeytype).Name, which gives "radoclinkkeytype". There
        /// is no lock, so two threads may both compute it, but they store the same string.
        /// </summary>
        public static string TableName {
            get {
                if (_tableName == null)
                    _tableName = typeof(radoclinkkeytype).Name;
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // The lambda captures this instance, so each MapColumn call binds this object's own
            // field by reference to the matching handle from Columns. The order follows
            // Columns.All.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _radoctypeid, Columns.RADOCTYPEID);
                objectMapper.MapColumn(ref _rakeytypeid, Columns.RAKEYTYPEID);
                objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref _keytype, Columns.KEYTYPE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Empty because no column here is primary or has a nonzero MaxNumKey. Every field
        /// therefore keeps whatever the caller set, which is 0 or the default string for a new
        /// object.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }
        /// <summary>
        /// Returns a fixed false. Together with the empty SetMaxnumKey, this class supplies no key
        /// value of its own.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
    }
}
