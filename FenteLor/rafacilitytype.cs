/*
 * Maps a facility type row to an object: an integer key, a name of up to 100 characters, and four
 * integer settings. The schema marks rafacilitytypenum as primary and gives it a unique index.
 * Columns builds handles against that schema, and InitializeColumns binds the six fields in the
 * order of Columns.All. SetMaxnumKey fills a zero rafacilitytypenum from the data source's legacy
 * counter. It names LegacyKeys.RAFacilityTypeNum rather than the counter rafacility uses.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using FenteLor.Common;
    using System;

    [global::System.Serializable]
    public sealed class rafacilitytype : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Each handle reads _tableDef, which forces the outer static initializer to finish first.
        /// initTableDef must therefore never reach back into Columns.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Primary key
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn RAFACILITYTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rafacilitytypenum", _tableDef);
            /// <summary>
            /// Facility type name
            /// </summary>
            public static readonly Meldanix.Data.CharColumn FACILITYTYPENAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("facilitytypename", _tableDef);
            /// <summary>
            /// Related Activity / Treatment
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn RACTRAC = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ractrac", _tableDef);
            /// <summary>
            /// Parent Type Identifier for treatment type (_PROFFESIONAL only)
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn PARENTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("parentnum", _tableDef);
            /// <summary>
            /// Default Visibility for Worklist Results
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn VISIBILITY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("visibility", _tableDef);
            /// <summary>
            /// Flags (for pre-existing facility types)
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All Columns for rafacilitytype table
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(
                                                                         RAFACILITYTYPENUM, 
                                                                         FACILITYTYPENAME, 
                                                                         RACTRAC, 
                                                                         PARENTNUM, 
                                                                         VISIBILITY, 
                                                                         FLAGS);
        }
        /// <summary>
        /// These are hand-kept copies of the column names from initTableDef, available as constants
        /// where a compile-time string is needed.
        /// </summary>
        public static class ColumnNames
        {
            public const string RAFACILITYTYPENUM = "rafacilitytypenum";
            public const string FACILITYTYPENAME = "facilitytypename";
            public const string RACTRAC = "ractrac";
            public const string PARENTNUM = "parentnum";
            public const string VISIBILITY = "visibility";
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// Shared by every instance and built once, when the type is first used.
        /// </summary>
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        internal static Meldanix.Data.TableDefinition initTableDef() {
            // The unique index below takes cols[0] by position, so the key column must stay first
            // in this array.
            Meldanix.Data.ColumnDefinition[] cols = new Meldanix.Data.ColumnDefinition[] {
                new Meldanix.Data.ColumnDefinition("rafacilitytypenum", Meldanix.Data.DataType.Integer)
                {
                    // This is the only primary column in the table. MaxNumKey is 518 here, while
                    // every other column has 0.
                    Property = "_rafacilitytypenum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 518
                },
                new Meldanix.Data.ColumnDefinition("facilitytypename", Meldanix.Data.DataType.Char, 100L)
                {
                    Property = "_facilitytypename",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("ractrac", Meldanix.Data.DataType.Integer)
                {
                    Property = "_ractrac",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("parentnum", Meldanix.Data.DataType.Integer)
                {
                    Property = "_parentnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("visibility", Meldanix.Data.DataType.Integer)
                {
                    Property = "_visibility",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer)
                {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }};
            // The only index is on the key. No index covers parentnum, visibility or flags.
            Meldanix.Data.IndexDefinition[] idxs = new Meldanix.Data.IndexDefinition[] {
                new Meldanix.Data.IndexDefinition("rafacilitytype1", new Meldanix.Data.ColumnDefinition[] { cols[0] }, Meldanix.Data.DbSpace.DATA)
                {
                    // Uniqueness is declared on the index as well as through IsPrimary on the
                    // column.
                    IsUnique = true
                }
            };
            // The table name literal matches the text TableName builds from the class name;
            // renaming the class changes only the latter.
            return new Meldanix.Data.TableDefinition("rafacilitytype", cols, idxs, Meldanix.Data.DbSpace.DATA, typeof(rafacilitytype), "dranerel");
        }
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        /// <summary>
        /// Primary key
        /// </summary>
        public long rafacilitytypenum {
            get {
                return _rafacilitytypenum;
            }
            set {
                // A nonzero value set here before SetMaxnumKey runs is kept, because the generator
                // acts only when the key is 0.
                setFieldIfDifferent(ref _rafacilitytypenum, value, "rafacilitytypenum");
            }
        }

        /// <summary>
        /// Facility type name
        /// </summary>
        public string facilitytypename {
            get {
                return _facilitytypename;
            }
            set {
                // Like every setter in this class, this one passes the field by reference with its
                // column name to setFieldIfDifferent.
                setFieldIfDifferent(ref _facilitytypename, value, "facilitytypename");
            }
        }

        /// <summary>
        /// Related Activity / Treatment
        /// </summary>
        public long ractrac {
            get {
                return _ractrac;
            }
            set {
                setFieldIfDifferent(ref _ractrac, value, "ractrac");
            }
        }
        /// <summary>
        /// Parent Type Identifier for treatment type (_PROFFESIONAL only)
        /// </summary>
        public long parentnum {
            get {
                return _parentnum;
            }
            set {
                // Stored exactly as given. This class does no lookup against other
                // rafacilitytypenum values, so it never checks whether the parent exists or points
                // back to this row.
                setFieldIfDifferent(ref _parentnum, value, "parentnum");
            }
        }
        /// <summary>
        /// Default Visibility for Worklist Results
        /// </summary>
        public long visibility {
            get {
                return _visibility;
            }
            set {
                // Kept as a plain long; this class defines no named values for it.
                setFieldIfDifferent(ref _visibility, value, "visibility");
            }
        }
        /// <summary>
        /// Flags (for pre-existing facility types)
        /// </summary>
        public long flags {
            get {
                return _flags;
            }
            set {
                // The whole integer is stored and mapped as one column. No bit within it is read
                // or set in this class.
                setFieldIfDifferent(ref _flags, value, "flags");
            }
        }
        private long _rafacilitytypenum;
        /// <summary>
        /// The name starts from the shared default string in Default, and the four integer settings
        /// start at 0 like the key.
        /// </summary>
        private string _facilitytypename = Default.ONBASE_DEFAULT_STRING;
        private long _ractrac;
        private long _parentnum;
        private long _visibility;
        private long _flags;

        private static string _tableName;
        public static string TableName { 
            get {
                // Computed on first read from typeof(rafacilitytype).Name. Without a lock,
                // concurrent readers may each compute it, but they get the same string.
                if (_tableName == null)
                    _tableName = typeof(rafacilitytype).Name;
                return _tableName; 
            }
        }
         
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // Each MapColumn call binds this object's field by reference to the handle of the same
            // name. The six calls follow the order of Columns.All.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _rafacilitytypenum, Columns.RAFACILITYTYPENUM);
                objectMapper.MapColumn(ref _facilitytypename, Columns.FACILITYTYPENAME);
                objectMapper.MapColumn(ref _ractrac, Columns.RACTRAC);
                objectMapper.MapColumn(ref _parentnum, Columns.PARENTNUM);
                objectMapper.MapColumn(ref _visibility, Columns.VISIBILITY);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        public override void SetMaxnumKey(string dataSourceName) {
            // For example, a new type with rafacilitytypenum 0 gets a generated key; one loaded
            // with 7 keeps 7. The assignment goes through the property rather than the field, so
            // setFieldIfDifferent sees the new key with its column name.
            if ((rafacilitytypenum == 0)) {
                this.rafacilitytypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RAFacilityTypeNum);
            }
        }
        /// <summary>
        /// Fixed false, the same as for rafacility. Key assignment for this type is the zero check
        /// in SetMaxnumKey.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
    }
}
