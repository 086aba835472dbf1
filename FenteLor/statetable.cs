/*
 * Maps rows of the statetable database table onto an object holding a numeric id, a name and an
 * abbreviation. initTableDef builds the table schema once into a static field. The nested Columns
 * class creates typed column objects from that schema, and InitializeColumns binds those columns
 * to the private backing fields. The property setters send each change through setFieldIfDifferent
 * together with the matching ColumnNames constant.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class statetable : DataObject
    {
        private long _stateid;
        /// <summary>
        /// The string fields start from the shared ONBASE_DEFAULT_STRING rather than from null.
        /// </summary>
        private string _statename = Common.Default.ONBASE_DEFAULT_STRING;
        private string _stateabbr = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Assigned from initTableDef during type initialization. Columns reads this static field,
        /// and that access runs statetable's initializer first, so Columns never sees it unset.
        /// </summary>
        [NonSerialized()] private static TableDefinition _tableDef = initTableDef();

        public static class Columns 
        {
            /// <summary>
            /// Each column object is looked up by name in _tableDef, so these names must match the
            /// ColumnDefinition names in initTableDef and the ColumnNames constants.
            /// </summary>
            public static readonly IntegerColumn STATEID = DatabaseColumn.Create<IntegerColumn>("stateid", _tableDef);
            public static readonly CharColumn STATENAME = DatabaseColumn.Create<CharColumn>("statename", _tableDef);
            public static readonly CharColumn STATEABBR = DatabaseColumn.Create<CharColumn>("stateabbr", _tableDef);
            /// <summary>
            /// All lists the three columns in the same order as the schema.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                STATEID,
                STATENAME,
                STATEABBR
            });
        }

        public static class ColumnNames 
        {
            /// <summary>
            /// These are compile-time string constants, so they can appear in switch cases and
            /// attributes where the column objects cannot. The setters also pass them to
            /// setFieldIfDifferent.
            /// </summary>
            public const string STATEID = "stateid";
            public const string STATENAME = "statename";
            public const string STATEABBR = "stateabbr";
        }

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long stateid {
            get {
                return _stateid;
            }
            set {
                // The backing field is passed by ref so the helper can assign it, and the column
                // name identifies which column the value belongs to.
                setFieldIfDifferent(ref _stateid, value, ColumnNames.STATEID);
            }
        }

        public string statename {
            get {
                return _statename;
            }
            set {
                setFieldIfDifferent(ref _statename, value, ColumnNames.STATENAME);
            }
        }

        public string stateabbr {
            get {
                return _stateabbr;
            }
            set {
                setFieldIfDifferent(ref _stateabbr, value, ColumnNames.STATEABBR);
            }
        }

        private static string _tableName;

        public static string TableName {
            get {
                // The first call caches typeof(statetable).Name, which is "statetable" and the
                // same text given to TableDefinition.
                if ((_tableName == null)) {
                    _tableName = typeof(statetable).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda captures this instance and passes each backing field by ref. The mapper
            // can therefore read or write the fields directly, without going through the property
            // setters.
            builder.SetMapAction((IDataObjectMapper objectMapper) => {
                objectMapper.MapColumn(ref _stateid, Columns.STATEID);
                objectMapper.MapColumn(ref _statename, Columns.STATENAME);
                objectMapper.MapColumn(ref _stateabbr, Columns.STATEABBR);
                });
        }

        /// <summary>
        /// The body is empty and UseNonStandardKeyGeneration returns false. Every column also
        /// declares MaxNumKey 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        internal static TableDefinition initTableDef()
        {
            // stateid is the only primary key and is not an identity column, so its value comes
            // from the caller. statename is sized at 50 characters and stateabbr at 2. No indexes
            // are declared, and the table is placed in DbSpace.STATIC.
            TableDefinition retVal = new TableDefinition("statetable", new ColumnDefinition[] {
                new ColumnDefinition("stateid", DataType.Long) {
                    // Property holds the backing field's name as text, mirroring _stateid.
                    Property = "_stateid",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0},
                new ColumnDefinition("statename", DataType.Char, 50) {
                    Property = "_statename",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0},
                new ColumnDefinition("stateabbr", DataType.Char, 2) {
                    Property = "_stateabbr",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0}},
            new IndexDefinition[] {},
            DbSpace.STATIC,
            typeof(statetable),
            "dranerel");
            return retVal;
        }
    }
}
