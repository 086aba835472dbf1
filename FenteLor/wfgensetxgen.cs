/*
 * Maps one row of the wfgensetxgen table, which pairs a wfgeneratorsetnum with a wfgeneratornum
 * and carries flags. These are the same column names that key wfgeneratorset and wfgeneratordoc.
 * It is built like those classes, with a static definition, typed Columns, setters through
 * setFieldIfDifferent and a field-to-column map action. Both number columns form the key, and
 * SetMaxnumKey does nothing, so both values come from whatever fills the object.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    
    [Serializable()]
    public sealed class wfgensetxgen : DataObject
    {

        private static System.String _tableName;

        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return wfgensetxgen._tableDef;
        }

        /// <summary>
        /// Together with _wfgeneratornum, this forms the row's key; neither field alone identifies
        /// a row.
        /// </summary>
        private long _wfgeneratorsetnum;
        private long _wfgeneratornum;
        private long _flags;

        #region COLUMNS(ENUM=Columns){
        public static class Columns
        {
            public static readonly IntegerColumn WFGENERATORSETNUM = DatabaseColumn.Create<IntegerColumn>("wfgeneratorsetnum", wfgensetxgen._tableDef);
            public static readonly IntegerColumn WFGENERATORNUM = DatabaseColumn.Create<IntegerColumn>("wfgeneratornum", wfgensetxgen._tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", wfgensetxgen._tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(
                WFGENERATORSETNUM,
                WFGENERATORNUM,
                FLAGS);
        }
        #endregion

        public static class ColumnNames
        {
            public const System.String WFGENERATORSETNUM = "wfgeneratorsetnum";
            public const System.String WFGENERATORNUM = "wfgeneratornum";
            public const System.String FLAGS = "flags";
        }

        public long wfgeneratorsetnum
        {
            get { return this._wfgeneratorsetnum; }
            set { setFieldIfDifferent(ref this._wfgeneratorsetnum, value, "wfgeneratorsetnum"); }
        }

        public long wfgeneratornum
        {
            get { return this._wfgeneratornum; }
            set { setFieldIfDifferent(ref this._wfgeneratornum, value, "wfgeneratornum"); }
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
                // Returns the type name "wfgensetxgen" on first read and the cached copy
                // afterwards.
                if (_tableName == null)
                {
                    _tableName = typeof(wfgensetxgen).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                // Both key fields are mapped first, in the same order as the key columns in
                // initTableDef.
                objectMapper.MapColumn(ref this._wfgeneratorsetnum, Columns.WFGENERATORSETNUM);
                objectMapper.MapColumn(ref this._wfgeneratornum, Columns.WFGENERATORNUM);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Empty because neither key column is generated here.
        /// </summary>
        public override void SetMaxnumKey(System.String dataSourceName)
        {
            
        }

        public override Boolean UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Both wfgeneratorsetnum and wfgeneratornum are flagged IsPrimary, which gives the table a
        /// two-column key.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            /* Setup the columns */
            ColumnDefinition[] cols = new ColumnDefinition[3];
            cols[0] = new ColumnDefinition("wfgeneratorsetnum", DataType.INTEGER);
            cols[0].Property = "_wfgeneratorsetnum";
            cols[0].IsPrimary = true;
            cols[0].IsIdentity = false;
            cols[0].MaxNumKey = 0;
            cols[1] = new ColumnDefinition("wfgeneratornum", DataType.INTEGER);
            cols[1].Property = "_wfgeneratornum";
            cols[1].IsPrimary = true;
            cols[1].IsIdentity = false;
            cols[1].MaxNumKey = 0;
            cols[2] = new ColumnDefinition("flags", DataType.INTEGER);
            cols[2].Property = "_flags";
            cols[2].IsPrimary = false;
            cols[2].IsIdentity = false;
            cols[2].MaxNumKey = 0;

            /* Setup the indexes */
            IndexDefinition[] indexes = new IndexDefinition[1];
            // The unique index spans both key columns, so a set number or a generator number may
            // each repeat across rows, but a given pair may appear only once. For example, rows
            // (1, 5) and (1, 6) are both allowed, while a second (1, 5) is not.
            indexes[0] = new IndexDefinition("wfgensetxgen1", new ColumnDefinition[] { cols[0], cols[1] }, DbSpace.PRIMARY);
            indexes[0].IsUnique = true;

            /* Table definition */
            return new TableDefinition("wfgensetxgen", cols, indexes, DbSpace.PRIMARY,
                typeof(wfgensetxgen), "dranerel");
        }

        public wfgensetxgen()
        {
        }    
    }
}
