/*
 * Maps a row of the wfgenwvobjbatch table, which holds rmapplicationid, classid and objectid
 * values together with a batch number and flags. It follows the same pattern as the other row
 * types. A static initTableDef builds five integer column definitions and one index, Columns binds
 * typed columns to that definition, InitializeColumns links each backing field to its column, and
 * setters report changes by column name. Unlike those types, the table and its index are placed in
 * the HSIVARDATA space, and nothing marks a column as a key or enforces uniqueness, so identical
 * rows may be stored side by side.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    
    /// <summary>
    /// Row type for wfgenwvobjbatch. No column is primary, so rows have no key that identifies them
    /// on their own.
    /// </summary>
    [Serializable()]
    public sealed class wfgenwvobjbatch : DataObject
    {

        /// <summary>
        /// Cached table name; null until TableName is first read.
        /// </summary>
        private static System.String _tableName;

        /// <summary>
        /// The static initialiser builds this before Columns can read it. NonSerialized keeps it
        /// out of a serialized row, which carries only its field values.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Every instance returns this same shared definition.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return wfgenwvobjbatch._tableDef;
        }

        /// <summary>
        /// wfgenbatchnum groups rows into a batch; many rows may share one value.
        /// </summary>
        private long _wfgenbatchnum;
        private long _rmapplicationid;
        private long _classid;
        private long _objectid;
        private long _flags;

        #region COLUMNS(ENUM=Columns){
        /// <summary>
        /// Each typed column is bound to _tableDef by name; a name that differs from initTableDef's
        /// will not match a defined column.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn WFGENBATCHNUM = DatabaseColumn.Create<IntegerColumn>("wfgenbatchnum", wfgenwvobjbatch._tableDef);
            public static readonly IntegerColumn RMAPPLICATIONID = DatabaseColumn.Create<IntegerColumn>("rmapplicationid", wfgenwvobjbatch._tableDef);
            public static readonly IntegerColumn CLASSID = DatabaseColumn.Create<IntegerColumn>("classid", wfgenwvobjbatch._tableDef);
            public static readonly IntegerColumn OBJECTID = DatabaseColumn.Create<IntegerColumn>("objectid", wfgenwvobjbatch._tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", wfgenwvobjbatch._tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(
                WFGENBATCHNUM,
                RMAPPLICATIONID,
                CLASSID,
                OBJECTID,
                FLAGS);
        }
        #endregion

        /// <summary>
        /// Plain string names that must stay equal to those in Columns and initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const System.String WFGENBATCHNUM = "wfgenbatchnum";
            public const System.String RMAPPLICATIONID = "rmapplicationid";
            public const System.String CLASSID = "classid";
            public const System.String OBJECTID = "objectid";
            public const System.String FLAGS = "flags";
        }

        public long wfgenbatchnum
        {
            get { return this._wfgenbatchnum; }
            // setFieldIfDifferent receives the column name, so the string must match the column's
            // name.
            set { setFieldIfDifferent(ref this._wfgenbatchnum, value, "wfgenbatchnum"); }
        }

        public long rmapplicationid
        {
            get { return this._rmapplicationid; }
            set { setFieldIfDifferent(ref this._rmapplicationid, value, "rmapplicationid"); }
        }

        public long classid
        {
            get { return this._classid; }
            set { setFieldIfDifferent(ref this._classid, value, "classid"); }
        }

        public long objectid
        {
            get { return this._objectid; }
            set { setFieldIfDifferent(ref this._objectid, value, "objectid"); }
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
                // Filled from the type name on first use, giving "wfgenwvobjbatch", which matches
                // the name passed to TableDefinition.
                if (_tableName == null)
                {
                    _tableName = typeof(wfgenwvobjbatch).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Fields are mapped in initTableDef's column order; adding a column needs an entry here as
        /// well as in Columns, ColumnNames and initTableDef.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref this._wfgenbatchnum, Columns.WFGENBATCHNUM);
                objectMapper.MapColumn(ref this._rmapplicationid, Columns.RMAPPLICATIONID);
                objectMapper.MapColumn(ref this._classid, Columns.CLASSID);
                objectMapper.MapColumn(ref this._objectid, Columns.OBJECTID);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Empty: no column is a generated key.
        /// </summary>
        public override void SetMaxnumKey(System.String dataSourceName)
        {
            
        }

        /// <summary>
        /// Returns false, the same as the other row types here.
        /// </summary>
        public override Boolean UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// With no primary column and a non-unique index, inserting the row (wfgenbatchnum 7,
        /// rmapplicationid 1, classid 2, objectid 3, flags 0) twice leaves two identical rows. The
        /// single index covers only wfgenbatchnum, so it supports lookups by batch number but not
        /// by object.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            /* Setup the columns */
            ColumnDefinition[] cols = new ColumnDefinition[5];
            cols[0] = new ColumnDefinition("wfgenbatchnum", DataType.INTEGER);
            cols[0].Property = "_wfgenbatchnum";
            // Not primary, unlike the key columns of the other tables here.
            cols[0].IsPrimary = false;
            cols[0].IsIdentity = false;
            cols[0].MaxNumKey = 0;
            cols[1] = new ColumnDefinition("rmapplicationid", DataType.INTEGER);
            cols[1].Property = "_rmapplicationid";
            cols[1].IsPrimary = false;
            cols[1].IsIdentity = false;
            cols[1].MaxNumKey = 0;
            cols[2] = new ColumnDefinition("classid", DataType.INTEGER);
            cols[2].Property = "_classid";
            cols[2].IsPrimary = false;
            cols[2].IsIdentity = false;
            cols[2].MaxNumKey = 0;
            // objectid, like wfgenbatchnum, has no counterpart column in wfgeneratorwvobj; the
            // other three names are shared with it.
            cols[3] = new ColumnDefinition("objectid", DataType.INTEGER);
            cols[3].Property = "_objectid";
            cols[3].IsPrimary = false;
            cols[3].IsIdentity = false;
            cols[3].MaxNumKey = 0;
            cols[4] = new ColumnDefinition("flags", DataType.INTEGER);
            cols[4].Property = "_flags";
            cols[4].IsPrimary = false;
            cols[4].IsIdentity = false;
            // MaxNumKey is 0 on all five columns, consistent with SetMaxnumKey doing nothing.
            cols[4].MaxNumKey = 0;

            /* Setup the indexes */
            IndexDefinition[] indexes = new IndexDefinition[1];
            // The only index is not marked unique, so duplicate batch numbers are allowed; it sits
            // with the table in HSIVARDATA rather than PRIMARY.
            indexes[0] = new IndexDefinition("wfgenwvobjbatch1", new ColumnDefinition[] { cols[0] }, DbSpace.HSIVARDATA);

            /* Table definition */
            return new TableDefinition("wfgenwvobjbatch", cols, indexes, DbSpace.HSIVARDATA,
                typeof(wfgenwvobjbatch), "dranerel");
        }


        /// <summary>
        /// All five fields keep their default of 0 until they are set or loaded.
        /// </summary>
        public wfgenwvobjbatch()
        {
        }    
    }
}
