/*
 * Maps one row of the autokeys table in the dranerel database to an object with eight long fields
 * and one string field. Each property setter passes its backing field and column name to
 * setFieldIfDifferent. initTableDef builds the schema once into the static _tableDef.
 * GetTableDefinition returns that schema, and the Columns descriptors are created against it.
 * InitializeColumns binds each backing field to its Columns descriptor, which is how mapped values
 * reach the fields. A row is keyed by keytypenum, foldertypenum and itemtypenum together, and no
 * column has a generated key.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable()]
    public sealed class autokeys : DataObject
    {
        /// <summary>
        /// Typed descriptors, one per table column, each looked up by name in _tableDef. The first
        /// read of any of them reads autokeys._tableDef, which makes C# run autokeys' static
        /// initializer first, so the schema already exists when these are created.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
            public static readonly IntegerColumn FOLDERTYPENUM = DatabaseColumn.Create<IntegerColumn>("foldertypenum", _tableDef);
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly IntegerColumn KEYTYPESETFLAGS = DatabaseColumn.Create<IntegerColumn>("keytypesetflags", _tableDef);
            public static readonly IntegerColumn PARENTFLAG = DatabaseColumn.Create<IntegerColumn>("parentflag", _tableDef);
            public static readonly IntegerColumn SEQUENCE = DatabaseColumn.Create<IntegerColumn>("sequence", _tableDef);
            public static readonly IntegerColumn ITIFLAG = DatabaseColumn.Create<IntegerColumn>("itiflag", _tableDef);
            public static readonly CharColumn KEYVALUECHAR = DatabaseColumn.Create<CharColumn>("keyvaluechar", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// All lists the nine columns in the same order as the ColumnDefinition array in
            /// initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(KEYTYPENUM, FOLDERTYPENUM, ITEMTYPENUM, KEYTYPESETFLAGS, PARENTFLAG, SEQUENCE, ITIFLAG, KEYVALUECHAR, FLAGS);
        }

        /// <summary>
        /// The same names as compile-time constants, usable where a constant string is required,
        /// such as switch cases or attribute arguments. They have to be kept equal by hand to the
        /// strings in Columns and initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string KEYTYPENUM = "keytypenum";
            public const string FOLDERTYPENUM = "foldertypenum";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string KEYTYPESETFLAGS = "keytypesetflags";
            public const string PARENTFLAG = "parentflag";
            public const string SEQUENCE = "sequence";
            public const string ITIFLAG = "itiflag";
            public const string KEYVALUECHAR = "keyvaluechar";
            public const string FLAGS = "flags";
        }

        #region members

        /// <summary>
        /// Backing fields for the integer columns. They are long although the columns are declared
        /// DataType.Integer, and they stay 0 until mapped or set.
        /// </summary>
        private long _keytypenum;
        private long _foldertypenum;
        private long _itemtypenum;
        private long _keytypesetflags;
        private long _parentflag;
        private long _sequence;
        private long _itiflag;
        private long _flags;
        /// <summary>
        /// Holds the table name once TableName has been read; null before that.
        /// </summary>
        private static string _tableName;

        #endregion

        #region static methods

        /// <summary>
        /// Every instance returns the same static _tableDef, so all autokeys objects share one
        /// schema.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return autokeys._tableDef;
        }

        #endregion

        #region properties

        /// <summary>
        /// As in every property below, the string passed to setFieldIfDifferent is the column name,
        /// and it must match the name used in initTableDef.
        /// </summary>
        public long keytypenum
        {
            get
            {
                return _keytypenum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _keytypenum, value, "keytypenum");
            }
        }

        public long foldertypenum
        {
            get
            {
                return _foldertypenum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _foldertypenum, value, "foldertypenum");
            }
        }

        public long itemtypenum
        {
            get
            {
                return _itemtypenum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _itemtypenum, value, "itemtypenum");
            }
        }

        public long keytypesetflags
        {
            get
            {
                return _keytypesetflags;
            }
            set
            {
                setFieldIfDifferent<long>(ref _keytypesetflags, value, "keytypesetflags");
            }
        }

        public long parentflag
        {
            get
            {
                return _parentflag;
            }
            set
            {
                setFieldIfDifferent<long>(ref _parentflag, value, "parentflag");
            }
        }

        public long sequence
        {
            get
            {
                return _sequence;
            }
            set
            {
                setFieldIfDifferent<long>(ref _sequence, value, "sequence");
            }
        }

        public long itiflag
        {
            get
            {
                return _itiflag;
            }
            set
            {
                setFieldIfDifferent<long>(ref _itiflag, value, "itiflag");
            }
        }

        public string keyvaluechar
        {
            get
            {
                return _keyvaluechar;
            }
            set
            {
                setFieldIfDifferent<string>(ref _keyvaluechar, value, "keyvaluechar");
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
                setFieldIfDifferent<long>(ref _flags, value, "flags");
            }
        }

        /// <summary>
        /// The first read stores typeof(autokeys).Name, which is "autokeys", the same string passed
        /// as the table name in initTableDef. Later reads return the stored value.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (null == _tableName)
                {
                    _tableName = typeof(autokeys).Name;
                }

                return _tableName;
            }
        }

        #endregion

        #region constructors

        public autokeys()
        {
        }

        #endregion

        #region subroutines

        /// <summary>
        /// Registers a map action instead of copying values now. The lambda reaches this instance's
        /// fields through the captured object, so each run of the action by the mapper ties every
        /// field by reference to its descriptor. A new column needs a field, a property, a Columns
        /// entry, a line here and a definition in initTableDef.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref _foldertypenum, Columns.FOLDERTYPENUM);
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _keytypesetflags, Columns.KEYTYPESETFLAGS);
                objectMapper.MapColumn(ref _parentflag, Columns.PARENTFLAG);
                objectMapper.MapColumn(ref _sequence, Columns.SEQUENCE);
                objectMapper.MapColumn(ref _itiflag, Columns.ITIFLAG);
                objectMapper.MapColumn(ref _keyvaluechar, Columns.KEYVALUECHAR);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Does nothing for this table, which matches MaxNumKey being 0 on every column definition.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Reports false, and none of the three primary-key columns is an identity column, so
        /// nothing in this class produces their values.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region Object definitions

        /// <summary>
        /// Runs once, from the static initializer of _tableDef. Columns 0 to 2 form the composite
        /// primary key, and keyvaluechar is the only character column, sized 250. Each Property
        /// string spells the backing field's name, so renaming a field leaves its string stale
        /// unless it is edited too.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] oCols = new ColumnDefinition[9];

            oCols[0] = new ColumnDefinition("keytypenum", DataType.Integer);
            oCols[0].Property = "_keytypenum";
            oCols[0].IsPrimary = true;
            oCols[0].IsIdentity = false;
            oCols[0].MaxNumKey = 0;

            oCols[1] = new ColumnDefinition("foldertypenum", DataType.Integer);
            oCols[1].Property = "_foldertypenum";
            oCols[1].IsPrimary = true;
            oCols[1].IsIdentity = false;
            oCols[1].MaxNumKey = 0;

            oCols[2] = new ColumnDefinition("itemtypenum", DataType.Integer);
            oCols[2].Property = "_itemtypenum";
            oCols[2].IsPrimary = true;
            oCols[2].IsIdentity = false;
            oCols[2].MaxNumKey = 0;

            oCols[3] = new ColumnDefinition("keytypesetflags", DataType.Integer);
            oCols[3].Property = "_keytypesetflags";
            oCols[3].IsPrimary = false;
            oCols[3].IsIdentity = false;
            oCols[3].MaxNumKey = 0;

            oCols[4] = new ColumnDefinition("parentflag", DataType.Integer);
            oCols[4].Property = "_parentflag";
            oCols[4].IsPrimary = false;
            oCols[4].IsIdentity = false;
            oCols[4].MaxNumKey = 0;

            oCols[5] = new ColumnDefinition("sequence", DataType.Integer);
            oCols[5].Property = "_sequence";
            oCols[5].IsPrimary = false;
            oCols[5].IsIdentity = false;
            oCols[5].MaxNumKey = 0;

            oCols[6] = new ColumnDefinition("itiflag", DataType.Integer);
            oCols[6].Property = "_itiflag";
            oCols[6].IsPrimary = false;
            oCols[6].IsIdentity = false;
            oCols[6].MaxNumKey = 0;

            oCols[7] = new ColumnDefinition("keyvaluechar", DataType.Char, 250);
            oCols[7].Property = "_keyvaluechar";
            oCols[7].IsPrimary = false;
            oCols[7].IsIdentity = false;
            oCols[7].MaxNumKey = 0;

            oCols[8] = new ColumnDefinition("flags", DataType.Integer);
            oCols[8].Property = "_flags";
            oCols[8].IsPrimary = false;
            oCols[8].IsIdentity = false;
            oCols[8].MaxNumKey = 0;

            IndexDefinition[] oIndexes = new IndexDefinition[2];

            // autokeys1 lists itemtypenum before foldertypenum, the reverse of their order in the
            // primary key, so a lookup filtered on itemtypenum alone can use its leading column.
            // autokeys2 covers parentflag only.
            oIndexes[0] = new IndexDefinition("autokeys1", new ColumnDefinition[] {oCols[2], 
                                                                             oCols[1]}, DbSpace.DRANERELIndexSpace);

            oIndexes[1] = new IndexDefinition("autokeys2", new ColumnDefinition[] {oCols[4]}, DbSpace.DRANERELIndexSpace);

            // Passes the table name, columns, indexes, storage space, mapped type and the dranerel
            // database name; autopublabeltext uses the same database name.
            return new TableDefinition("autokeys", oCols, oIndexes, DbSpace.DRANERELIndexSpace, typeof(autokeys), "dranerel");
        }

        /// <summary>
        /// Its initializer calls initTableDef when autokeys is first used, before Columns can read
        /// it.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Starts as the shared default string rather than null, while the long fields start at 0.
        /// </summary>
        private string _keyvaluechar = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        #endregion
    }

}
