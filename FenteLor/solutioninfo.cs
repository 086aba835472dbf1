/*
 * Maps one row of the solutioninfo table onto an object. Four private fields hold the column
 * values, and the typed descriptors and name constants identify those columns. InitializeColumns
 * binds each field to its descriptor so the mapper can work on the fields by reference. The table
 * definition is built once by initTableDef during static initialization and returned to the base
 * class through GetTableDefinition. Setters go through setFieldIfDifferent, and SetMaxnumKey
 * assigns the primary key only while it is still zero.
 */
using System;
using Meldanix;
using Meldanix.Data;
using FenteLor.Common;
using static Meldanix.Data.DatabaseColumn;
using static FenteLor.Common.Default;

namespace FenteLor
{
    [Serializable]
    public sealed class solutioninfo : DataObject
    {
        public static class Columns
        {
            /// <summary>
            /// Each descriptor is created against _tableDef, so touching Columns first runs the
            /// outer type's static initializer, which builds the definition.
            /// </summary>
            public static readonly IntegerColumn SOLUTIONINFONUM = Create<IntegerColumn>(ColumnNames.SOLUTIONINFONUM, _tableDef);
            public static readonly CharColumn SOLUTIONGUID = Create<CharColumn>(ColumnNames.SOLUTIONGUID, _tableDef);
            public static readonly IntegerColumn SOLUTIONVERNUM = Create<IntegerColumn>(ColumnNames.SOLUTIONVERNUM, _tableDef);
            public static readonly IntegerColumn SOLUTIONPURPOSE = Create<IntegerColumn>(ColumnNames.SOLUTIONPURPOSE, _tableDef);
			
            /// <summary>
            /// All lists the four descriptors in the same order as the column definitions in
            /// initTableDef.
            /// </summary>
            public static readonly AllColumns All = Create(SOLUTIONINFONUM, SOLUTIONGUID, SOLUTIONVERNUM, SOLUTIONPURPOSE);
        }

        public static class ColumnNames
        {
            public const string SOLUTIONINFONUM = "solutioninfonum";
            public const string SOLUTIONGUID = "solutionguid";
            public const string SOLUTIONVERNUM = "solutionvernum";
            public const string SOLUTIONPURPOSE = "solutionpurpose";
        }

        private long _solutioninfonum;
        /// <summary>
        /// Only the string field gets an explicit default, and the long fields start at zero. A
        /// zero _solutioninfonum is what SetMaxnumKey reads as "no key yet".
        /// </summary>
        private string _solutionguid = ONBASE_DEFAULT_STRING;
        private long _solutionvernum;
        private long _solutionpurpose;

        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();

        static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long solutioninfonum
        {
            get
            {
                return _solutioninfonum;
            }
            set
            {
                setFieldIfDifferent(ref _solutioninfonum, value, "solutioninfonum");
            }
        }

        public string solutionguid
        {
            get
            {
                return _solutionguid;
            }
            set
            {
                setFieldIfDifferent(ref _solutionguid, value, "solutionguid");
            }
        }

        public long solutionvernum
        {
            get
            {
                return _solutionvernum;
            }
            set
            {
                setFieldIfDifferent(ref _solutionvernum, value, "solutionvernum");
            }
        }

        public long solutionpurpose
        {
            get
            {
                return _solutionpurpose;
            }
            set
            {
                setFieldIfDifferent(ref _solutionpurpose, value, "solutionpurpose");
            }
        }

        public static string TableName
        {
            get
            {
                // The name is computed on first read and cached. It is the class name, which
                // matches the table name passed to TableDefinition in initTableDef.
                if (_tableName == null)
                    _tableName = typeof(solutioninfo).Name;

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The delegate captures this instance's fields by ref, so the mapper reads and writes
            // the live fields rather than copies.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _solutioninfonum, Columns.SOLUTIONINFONUM);
                objectMapper.MapColumn(ref _solutionguid, Columns.SOLUTIONGUID);
                objectMapper.MapColumn(ref _solutionvernum, Columns.SOLUTIONVERNUM);
                objectMapper.MapColumn(ref _solutionpurpose, Columns.SOLUTIONPURPOSE);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced: a key of 42 stays 42, while 0 becomes a generated
            // value. Assigning through the property lets setFieldIfDifferent record the change.
            if (this.solutioninfonum == 0)
            {
                this.solutioninfonum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SolutionInformationNum);
            }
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
            // Each Property string must match a private field name above. Only the primary-key
            // column carries a nonzero MaxNumKey, and solutionguid is fixed at width 36.
            ColumnDefinition[] columnDefs = new ColumnDefinition[]
            {
		new ColumnDefinition("solutioninfonum", DataType.Integer) {Property="_solutioninfonum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1299 },
		new ColumnDefinition("solutionguid", DataType.Char, 36) {Property="_solutionguid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		new ColumnDefinition("solutionvernum", DataType.Integer) {Property="_solutionvernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		new ColumnDefinition("solutionpurpose", DataType.Integer) {Property="_solutionpurpose", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };

            // The unique index covers only columnDefs[0], so reordering the array would change
            // which column it applies to.
            IndexDefinition[] indexes = new IndexDefinition[]
            {
            new IndexDefinition("solutioninfo1", new ColumnDefinition[] { columnDefs[0] }, DbSpace.Default) { IsUnique = true }
            };

            // Ties the table name, its columns, its index and the solutioninfo type into the
            // single definition that every instance shares.
            return new TableDefinition("solutioninfo", columnDefs, indexes, DbSpace.Default, typeof(solutioninfo), "dranerel");
        }
    } // end class solutioninfo
}
