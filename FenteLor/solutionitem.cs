/*
 * Maps one solutionitem row onto a record of six fields, which a single map action registered in
 * InitializeColumns both reads and writes. The static table definition is built when the outer
 * class initializes, and the nested Columns handles are created from it afterwards, so queries and
 * the mapper share one description of the table. The key is the three columns solutionvernum,
 * objecttype and objectnum, and this class generates none of them, so every key value must be
 * filled in before the record is stored.
 */
using System;
using Meldanix;
using Meldanix.Data;
using FenteLor.Common;
using static Meldanix.Data.DatabaseColumn;
using static FenteLor.Common.Default;

namespace FenteLor
{
    /// <summary>
    /// Record mapping the solutionitem table: one row per configuration object placed in a solution
    /// version.
    /// </summary>
    [Serializable]
    public sealed class solutionitem : DataObject
    {
        public static class Columns
        {
            /// <summary>
            /// Creating this first handle triggers the outer class's static initializer, which runs
            /// initTableDef; initTableDef must not reach into Columns, or these handles would read
            /// a _tableDef that is still null.
            /// </summary>
            public static readonly IntegerColumn SOLUTIONVERNUM = Create<IntegerColumn>(ColumnNames.SOLUTIONVERNUM, _tableDef);
            public static readonly IntegerColumn OBJECTTYPE = Create<IntegerColumn>(ColumnNames.OBJECTTYPE, _tableDef);
            public static readonly IntegerColumn OBJECTNUM = Create<IntegerColumn>(ColumnNames.OBJECTNUM, _tableDef);
            public static readonly IntegerColumn SEQNUM = Create<IntegerColumn>(ColumnNames.SEQNUM, _tableDef);
            public static readonly IntegerColumn FLAGS = Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            public static readonly CharColumn CFGOBJECTNAME = Create<CharColumn>(ColumnNames.CFGOBJECTNAME, _tableDef);
			
            /// <summary>
            /// Column order here matches the map action and initTableDef; keep all three lists in
            /// step when adding a column.
            /// </summary>
            public static readonly AllColumns All = Create(SOLUTIONVERNUM, OBJECTTYPE, OBJECTNUM, SEQNUM, FLAGS, CFGOBJECTNAME);
        }

        public static class ColumnNames
        {
            /// <summary>
            /// These names are typed again as literals in initTableDef, so a rename has to be made
            /// in both places to keep them identical.
            /// </summary>
            public const string SOLUTIONVERNUM = "solutionvernum";
            public const string OBJECTTYPE = "objecttype";
            public const string OBJECTNUM = "objectnum";
            public const string SEQNUM = "seqnum";
            public const string FLAGS = "flags";
            public const string CFGOBJECTNAME = "cfgobjectname";
        }

        /// <summary>
        /// Together with _objecttype and _objectnum this forms the composite key: version 7, type
        /// 3, object 42 can occur once, while the same object under version 8 is a separate row.
        /// </summary>
        private long _solutionvernum;
        private long _objecttype;
        private long _objectnum;
        /// <summary>
        /// seqnum is not part of the key, so two items in one version may share a value.
        /// </summary>
        private long _seqnum;
        private long _flags;
        /// <summary>
        /// Starts at the shared default string so an unset name still has a value to store.
        /// </summary>
        private string _cfgobjectname = ONBASE_DEFAULT_STRING;

        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();

        static string _tableName;

        /// <summary>
        /// Every instance returns the same static definition, built once for the type.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long solutionvernum
        {
            get
            {
                return _solutionvernum;
            }
            set
            {
                // Goes through setFieldIfDifferent with the column name instead of assigning the
                // field directly, as every setter in this class does.
                setFieldIfDifferent(ref _solutionvernum, value, "solutionvernum");
            }
        }

        public long objecttype
        {
            get
            {
                return _objecttype;
            }
            set
            {
                setFieldIfDifferent(ref _objecttype, value, "objecttype");
            }
        }

        public long objectnum
        {
            get
            {
                return _objectnum;
            }
            set
            {
                setFieldIfDifferent(ref _objectnum, value, "objectnum");
            }
        }

        public long seqnum
        {
            get
            {
                return _seqnum;
            }
            set
            {
                setFieldIfDifferent(ref _seqnum, value, "seqnum");
            }
        }

        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent(ref _flags, value, "flags");
            }
        }

        public string cfgobjectname
        {
            get
            {
                return _cfgobjectname;
            }
            set
            {
                setFieldIfDifferent(ref _cfgobjectname, value, "cfgobjectname");
            }
        }

        /// <summary>
        /// typeof(solutionitem).Name yields "solutionitem", the same text passed to TableDefinition
        /// in initTableDef, but the two strings are written separately.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                    _tableName = typeof(solutionitem).Name;

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The delegate closes over this instance, so each record registers its own fields with
            // the mapper.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _solutionvernum, Columns.SOLUTIONVERNUM);
                objectMapper.MapColumn(ref _objecttype, Columns.OBJECTTYPE);
                objectMapper.MapColumn(ref _objectnum, Columns.OBJECTNUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _cfgobjectname, Columns.CFGOBJECTNAME);
            });
        }

        /// <summary>
        /// Left empty on purpose: no column draws a legacy key, so the caller must fill every key
        /// column before saving.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        internal static TableDefinition initTableDef()
        {
            // Each Property value is the private field's name rather than the public property's;
            // the first three columns are marked primary, and none has a nonzero MaxNumKey, which
            // matches the empty SetMaxnumKey.
            ColumnDefinition[] columnDefs = new ColumnDefinition[]
            {
		new ColumnDefinition("solutionvernum", DataType.Integer) {Property="_solutionvernum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
		new ColumnDefinition("objecttype", DataType.Integer) {Property="_objecttype", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
		new ColumnDefinition("objectnum", DataType.Integer) {Property="_objectnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
		new ColumnDefinition("seqnum", DataType.Integer) {Property="_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		new ColumnDefinition("flags", DataType.Integer) {Property="_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		new ColumnDefinition("cfgobjectname", DataType.Char, 255) {Property="_cfgobjectname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };

            // No index is declared, not even on the composite key; lookups by version rely on
            // whatever the database builds for the primary key.
            IndexDefinition[] indexes = new IndexDefinition[]
            {
            };

            // The type argument ties this definition back to solutionitem, so the definition names
            // the record class that maps it.
            return new TableDefinition("solutionitem", columnDefs, indexes, DbSpace.Default, typeof(solutionitem), "dranerel");
        }
    } // end class solutionitem
}
