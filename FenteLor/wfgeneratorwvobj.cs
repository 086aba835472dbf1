/*
 * Maps one row of the wfgeneratorwvobj table to a DataObject with four long columns: the generator
 * number as key, then rmapplicationid, classid and flags. initTableDef builds the column and index
 * definitions once, in a static initialiser. Columns binds typed column objects to that definition
 * by name. InitializeColumns ties each backing field to its column so the mapper can read and
 * write the fields by reference. Setters pass changes through setFieldIfDifferent with the column
 * name, and SetMaxnumKey does nothing, so the key a caller assigns is the one kept.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    
    /// <summary>
    /// Row type for wfgeneratorwvobj, keyed by wfgeneratornum alone.
    /// </summary>
    [Serializable()]
    public sealed class wfgeneratorwvobj : DataObject
    {

        /// <summary>
        /// Cached table name; stays null until TableName is first read.
        /// </summary>
        private static System.String _tableName;

        /// <summary>
        /// Built once when the type is first used. Columns reads this field during its own static
        /// initialisation, and touching it runs this class's initialisers first, so the definition
        /// already exists by then.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Hands the base class the one shared definition, so every instance reports the same
        /// columns and index.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return wfgeneratorwvobj._tableDef;
        }

        private long _wfgeneratornum;
        /// <summary>
        /// rmapplicationid and classid are plain integers with no index or key of their own.
        /// </summary>
        private long _rmapplicationid;
        private long _classid;
        private long _flags;

        #region COLUMNS(ENUM=Columns){
        /// <summary>
        /// Typed column objects looked up in _tableDef by the same names used in initTableDef; All
        /// lists them in table order.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn WFGENERATORNUM = DatabaseColumn.Create<IntegerColumn>("wfgeneratornum", wfgeneratorwvobj._tableDef);
            public static readonly IntegerColumn RMAPPLICATIONID = DatabaseColumn.Create<IntegerColumn>("rmapplicationid", wfgeneratorwvobj._tableDef);
            public static readonly IntegerColumn CLASSID = DatabaseColumn.Create<IntegerColumn>("classid", wfgeneratorwvobj._tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", wfgeneratorwvobj._tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(
                WFGENERATORNUM,
                RMAPPLICATIONID,
                CLASSID,
                FLAGS);
        }
        #endregion

        /// <summary>
        /// Plain string constants for the same four names; they must stay equal to the strings in
        /// Columns and initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const System.String WFGENERATORNUM = "wfgeneratornum";
            public const System.String RMAPPLICATIONID = "rmapplicationid";
            public const System.String CLASSID = "classid";
            public const System.String FLAGS = "flags";
        }

        public long wfgeneratornum
        {
            get { return this._wfgeneratornum; }
            // The string passed with each setter names the changed column and must match that
            // column's name.
            set { setFieldIfDifferent(ref this._wfgeneratornum, value, "wfgeneratornum"); }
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

        public long flags
        {
            get { return this._flags; }
            set { setFieldIfDifferent(ref this._flags, value, "flags"); }
        }

        public static System.String TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // typeof(...).Name yields "wfgeneratorwvobj", the same string given to the
                    // TableDefinition, but only while the class name is kept.
                    _tableName = typeof(wfgeneratorwvobj).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                // Field order here follows the column order in initTableDef.
                objectMapper.MapColumn(ref this._wfgeneratornum, Columns.WFGENERATORNUM);
                objectMapper.MapColumn(ref this._rmapplicationid, Columns.RMAPPLICATIONID);
                objectMapper.MapColumn(ref this._classid, Columns.CLASSID);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Empty: the key is not generated and must be supplied by the caller.
        /// </summary>
        public override void SetMaxnumKey(System.String dataSourceName)
        {
            
        }

        /// <summary>
        /// Returns false, as the other row types here do.
        /// </summary>
        public override Boolean UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Every column has MaxNumKey 0 and none is an identity column, so no key value is produced
        /// for this table. A new row left with wfgeneratornum 0 keeps 0 through SetMaxnumKey, and a
        /// second such row would collide on the unique index wfgeneratorwvobj1.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            /* Setup the columns */
            ColumnDefinition[] cols = new ColumnDefinition[4];
            cols[0] = new ColumnDefinition("wfgeneratornum", DataType.INTEGER);
            // Property names the backing field by its exact identifier, so renaming a field needs
            // the same change here.
            cols[0].Property = "_wfgeneratornum";
            cols[0].IsPrimary = true;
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
            cols[3] = new ColumnDefinition("flags", DataType.INTEGER);
            cols[3].Property = "_flags";
            cols[3].IsPrimary = false;
            cols[3].IsIdentity = false;
            cols[3].MaxNumKey = 0;

            /* Setup the indexes */
            IndexDefinition[] indexes = new IndexDefinition[1];
            // Unique index on wfgeneratornum alone, so each generator has at most one row here.
            indexes[0] = new IndexDefinition("wfgeneratorwvobj1", new ColumnDefinition[] { cols[0] }, DbSpace.PRIMARY);
            indexes[0].IsUnique = true;

            /* Table definition */
            return new TableDefinition("wfgeneratorwvobj", cols, indexes, DbSpace.PRIMARY,
                typeof(wfgeneratorwvobj), "dranerel");
        }


        /// <summary>
        /// All fields keep their default of 0 until they are set or loaded.
        /// </summary>
        public wfgeneratorwvobj()
        {
        }    
    }
}
