/*
 * Maps one row of the wfgeneratorset table, a numbered record with a name, a description and
 * flags, onto a serializable DataObject. It follows the same pattern as wfgeneratordoc: a static
 * definition from initTableDef, typed Columns built against it, setters through
 * setFieldIfDifferent, and a map action binding fields to columns. Unlike that class, SetMaxnumKey
 * fills the key from KeyGenerator, but only while wfgeneratorsetnum is still 0. The table also
 * declares the set name unique, in addition to the key.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    
    [Serializable()]
    public sealed class wfgeneratorset : DataObject
    {

        private static System.String _tableName;

        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return wfgeneratorset._tableDef;
        }

        private long _wfgeneratorsetnum;
        /// <summary>
        /// Both text fields start from the shared default constant.
        /// </summary>
        private System.String _generatorsetname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private System.String _generatorsetdesc = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;

        #region COLUMNS(ENUM=Columns){
        public static class Columns
        {
            public static readonly IntegerColumn WFGENERATORSETNUM = DatabaseColumn.Create<IntegerColumn>("wfgeneratorsetnum", wfgeneratorset._tableDef);
            /// <summary>
            /// The name and description are fixed-length CHAR columns, so they use CharColumn
            /// handles where wfgeneratordoc's text column uses VarcharColumn.
            /// </summary>
            public static readonly CharColumn GENERATORSETNAME = DatabaseColumn.Create<CharColumn>("generatorsetname", wfgeneratorset._tableDef);
            public static readonly CharColumn GENERATORSETDESC = DatabaseColumn.Create<CharColumn>("generatorsetdesc", wfgeneratorset._tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", wfgeneratorset._tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(
                WFGENERATORSETNUM,
                GENERATORSETNAME,
                GENERATORSETDESC,
                FLAGS);
        }
        #endregion

        public static class ColumnNames
        {
            public const System.String WFGENERATORSETNUM = "wfgeneratorsetnum";
            public const System.String GENERATORSETNAME = "generatorsetname";
            public const System.String GENERATORSETDESC = "generatorsetdesc";
            public const System.String FLAGS = "flags";
        }

        public long wfgeneratorsetnum
        {
            get { return this._wfgeneratorsetnum; }
            set { setFieldIfDifferent(ref this._wfgeneratorsetnum, value, "wfgeneratorsetnum"); }
        }

        public System.String generatorsetname
        {
            get { return this._generatorsetname; }
            set { setFieldIfDifferent(ref this._generatorsetname, value, "generatorsetname"); }
        }

        public System.String generatorsetdesc
        {
            get { return this._generatorsetdesc; }
            set { setFieldIfDifferent(ref this._generatorsetdesc, value, "generatorsetdesc"); }
        }

        public long flags
        {
            get { return this._flags; }
            set { setFieldIfDifferent(ref this._flags, value, "flags"); }
        }

        public static System.String TableName
        {
            get
            {
                // Lazily caches the type name "wfgeneratorset", which matches the table name
                // passed in initTableDef.
                if (_tableName == null)
                {
                    _tableName = typeof(wfgeneratorset).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                // Binds each private field by reference to its column handle, in the order the
                // columns are defined.
                objectMapper.MapColumn(ref this._wfgeneratorsetnum, Columns.WFGENERATORSETNUM);
                objectMapper.MapColumn(ref this._generatorsetname, Columns.GENERATORSETNAME);
                objectMapper.MapColumn(ref this._generatorsetdesc, Columns.GENERATORSETDESC);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            });
        }

        public override void SetMaxnumKey(System.String dataSourceName)
        {
            // Treats 0 as no key yet. A new object with wfgeneratorsetnum 0 gets a value from
            // GenerateLegacyKey for the given data source, while one already set to, say, 42 keeps
            // 42.
            if (this.wfgeneratorsetnum == 0)
            {
                 // Assigns through the property rather than the field, so the generated key passes
                 // through setFieldIfDifferent like any other edit.
                 this.wfgeneratorsetnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.WFGeneratorSetNum);
            }
        }

        public override Boolean UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        internal static TableDefinition initTableDef()
        {
            /* Setup the columns */
            ColumnDefinition[] cols = new ColumnDefinition[4];
            cols[0] = new ColumnDefinition("wfgeneratorsetnum", DataType.INTEGER);
            cols[0].Property = "_wfgeneratorsetnum";
            cols[0].IsPrimary = true;
            cols[0].IsIdentity = false;
            // This key column is the only column in this class with a nonzero MaxNumKey; all the
            // others use 0.
            cols[0].MaxNumKey = 871;
            // generatorsetname is CHAR with length 80 and generatorsetdesc is CHAR with length
            // 255.
            cols[1] = new ColumnDefinition("generatorsetname", DataType.CHAR, 80);
            cols[1].Property = "_generatorsetname";
            cols[1].IsPrimary = false;
            cols[1].IsIdentity = false;
            cols[1].MaxNumKey = 0;
            cols[2] = new ColumnDefinition("generatorsetdesc", DataType.CHAR, 255);
            cols[2].Property = "_generatorsetdesc";
            cols[2].IsPrimary = false;
            cols[2].IsIdentity = false;
            cols[2].MaxNumKey = 0;
            cols[3] = new ColumnDefinition("flags", DataType.INTEGER);
            cols[3].Property = "_flags";
            cols[3].IsPrimary = false;
            cols[3].IsIdentity = false;
            cols[3].MaxNumKey = 0;

            /* Setup the indexes */
            IndexDefinition[] indexes = new IndexDefinition[2];
            indexes[0] = new IndexDefinition("wfgeneratorset1", new ColumnDefinition[] { cols[0] }, DbSpace.PRIMARY);
            indexes[0].IsUnique = true;
            // A second unique index sits on generatorsetname, so apart from the key, no two sets
            // may share a name.
            indexes[1] = new IndexDefinition("wfgeneratorset2", new ColumnDefinition[] { cols[1] }, DbSpace.PRIMARY);
            indexes[1].IsUnique = true;

            /* Table definition */
            return new TableDefinition("wfgeneratorset", cols, indexes, DbSpace.PRIMARY,
                typeof(wfgeneratorset), "dranerel");
        }


        public wfgeneratorset()
        {
        }    
    }
}
