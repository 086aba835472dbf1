/*
 * Maps a row of the dcfragment table: two integer key columns, a 64-character name and an integer
 * bindtype. initTableDef builds the schema once into the static _tableDef. The nested Columns
 * handles are created from it, and InitializeColumns binds each private field to its handle for
 * the data layer. SetMaxnumKey is empty here, so both key values come from the caller rather than
 * from a key generator.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;
    using FenteLor.Common;

    [Serializable()]
    public sealed class dcfragment : DataObject
    {
        /// <summary>
        /// First half of the two-column primary key.
        /// </summary>
        private long _dctemplatenum;
        /// <summary>
        /// Second half of the primary key. Only the pair has to be unique, so the same fragmentid
        /// can appear under different dctemplatenum values.
        /// </summary>
        private long _fragmentid;
        private long _bindtype;

        private static String _tableName = null;

        /// <summary>
        /// Returns the schema shared by all instances, built once by initTableDef.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region Public Properties

        public long dctemplatenum
        {
            get
            {
                return _dctemplatenum;
            }
            set
            {
                // Passes the value and column name to the base helper, as every setter in this
                // class does, instead of writing the field directly.
                setFieldIfDifferent<long>(ref _dctemplatenum, value, "dctemplatenum");
            }
        }

        public long fragmentid
        {
            get
            {
                return _fragmentid;
            }
            set
            {
                setFieldIfDifferent<long>(ref _fragmentid, value, "fragmentid");
            }
        }

        public String fragmentname
        {
            get
            {
                return _fragmentname;
            }
            set
            {
                setFieldIfDifferent<String>(ref _fragmentname, value, "fragmentname");
            }
        }

        public long bindtype
        {
            get
            {
                return _bindtype;
            }
            set
            {
                setFieldIfDifferent<long>(ref _bindtype, value, "bindtype");
            }
        }

        /// <summary>
        /// Returns "dcfragment", the class name, which equals the table name in the schema; the two
        /// would diverge if the class were renamed.
        /// </summary>
        public static String TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(dcfragment).Name;
                }
                return _tableName;
            }
        }

        #endregion

        /// <summary>
        /// Binds each field by reference to its column handle, in schema order. The lambda captures
        /// this instance, so loads and saves touch this object's fields.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _dctemplatenum, Columns.DCTEMPLATENUM);
                objectMapper.MapColumn(ref _fragmentid, Columns.FRAGMENTID);
                objectMapper.MapColumn(ref _fragmentname, Columns.FRAGMENTNAME);
                objectMapper.MapColumn(ref _bindtype, Columns.BINDTYPE);
            });
        }

        #region Constructors

        public dcfragment()
        {
        }
        #endregion

        /// <summary>
        /// No key is generated for this table. dctemplatenum and fragmentid keep whatever the
        /// caller assigned, including 0.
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
        #region Static Schema methods

        static internal TableDefinition initTableDef()
        {
            ColumnDefinition dctemplatenumColumn = new ColumnDefinition("dctemplatenum", DataType.Integer);
            dctemplatenumColumn.Property = "_dctemplatenum";
            // Both dctemplatenum and fragmentid are marked primary, which makes the key composite.
            dctemplatenumColumn.IsPrimary = true;
            dctemplatenumColumn.IsIdentity = false;
            // A MaxNumKey of 0 on both key columns matches the empty SetMaxnumKey: neither key is
            // generated.
            dctemplatenumColumn.MaxNumKey = 0;
            ColumnDefinition fragmentidColumn = new ColumnDefinition("fragmentid", DataType.Integer);
            fragmentidColumn.Property = "_fragmentid";
            fragmentidColumn.IsPrimary = true;
            fragmentidColumn.IsIdentity = false;
            fragmentidColumn.MaxNumKey = 0;
            // Fragment names are text of width 64; Property must spell the backing field's name
            // exactly.
            ColumnDefinition fragmentnameColumn = new ColumnDefinition("fragmentname", DataType.Char, 64);
            fragmentnameColumn.Property = "_fragmentname";
            fragmentnameColumn.IsPrimary = false;
            fragmentnameColumn.IsIdentity = false;
            fragmentnameColumn.MaxNumKey = 0;
            ColumnDefinition bindtypeColumn = new ColumnDefinition("bindtype", DataType.Integer);
            bindtypeColumn.Property = "_bindtype";
            bindtypeColumn.IsPrimary = false;
            bindtypeColumn.IsIdentity = false;
            bindtypeColumn.MaxNumKey = 0;
            // This index covers only dctemplatenum, the leading key column, not the full key pair.
            IndexDefinition indexDef0 = new IndexDefinition("dcfragment1", new ColumnDefinition[] { dctemplatenumColumn }, DbSpace.Table);
            return new TableDefinition("dcfragment", new ColumnDefinition[] {
                    dctemplatenumColumn, 
                    fragmentidColumn, 
                    fragmentnameColumn, 
                    bindtypeColumn }, new IndexDefinition[] { indexDef0 }, DbSpace.Table, typeof(dcfragment), "dranerel");
        }
        #endregion Static Schema methods
        #region default members

        /// <summary>
        /// Starts at the shared default string rather than null, so a new fragment has a name value
        /// before one is assigned.
        /// </summary>
        private String _fragmentname = Default.ONBASE_DEFAULT_STRING;
        #endregion
        #region tableDef

        /// <summary>
        /// Initialized when the type is first used. Columns reads this field, so initTableDef must
        /// not refer to Columns, or the handles would see a null definition.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        #endregion
        #region ColumnObjects
        #region Columns

        /// <summary>
        /// Typed column handles, each found by name in _tableDef.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn DCTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("dctemplatenum", _tableDef);

            public static readonly IntegerColumn FRAGMENTID = DatabaseColumn.Create<IntegerColumn>("fragmentid", _tableDef);

            public static readonly CharColumn FRAGMENTNAME = DatabaseColumn.Create<CharColumn>("fragmentname", _tableDef);

            public static readonly IntegerColumn BINDTYPE = DatabaseColumn.Create<IntegerColumn>("bindtype", _tableDef);

            /// <summary>
            /// All four handles, in schema order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                DCTEMPLATENUM,
                FRAGMENTID,
                FRAGMENTNAME,
                BINDTYPE });
        }
        #endregion
        #region ColumnNames

        /// <summary>
        /// Compile-time constants matching the column names; callers embed the values at build
        /// time, so a change needs them rebuilt.
        /// </summary>
        public static class ColumnNames
        {
            public const string DCTEMPLATENUM = "dctemplatenum";

            public const string FRAGMENTID = "fragmentid";

            public const string FRAGMENTNAME = "fragmentname";

            public const string BINDTYPE = "bindtype";

        }
        #endregion
        #endregion
    }
}
