/*
 * Maps one row of rmotpsectionconstraint, a seven-column table, onto a DataObject using the same
 * pattern as the section type. That pattern is a static schema from initTableDef, typed column
 * handles looked up in it by name, properties that route writes through setFieldIfDifferent, and a
 * map action over the backing fields. Each row has its own sectionid column, but the schema
 * declares no index on it. The row's key, sectionconstraintid, is the only column in its unique
 * index and is not an identity column.
 */
namespace FenteLor {
    using System;
    using Meldanix.Data;
    using FenteLor.Common;

    [System.Serializable()]
    public sealed class rmotpsectionconstraint : DataObject {

        /// <summary>
        /// Each handle is created from _tableDef by name. Touching Columns runs the outer type's
        /// static initializer first, so the schema exists before these lookups.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn SECTIONCONSTRAINTID = DatabaseColumn.Create<IntegerColumn>("sectionconstraintid", _tableDef);
            public static readonly IntegerColumn CONNECTORFLAGS = DatabaseColumn.Create<IntegerColumn>("connectorflags", _tableDef);
            public static readonly CharColumn DATAADDRESS = DatabaseColumn.Create<CharColumn>("dataaddress", _tableDef);
            public static readonly IntegerColumn GROUPINGFLAGS = DatabaseColumn.Create<IntegerColumn>("groupingflags", _tableDef);
            public static readonly IntegerColumn MATCHTYPE = DatabaseColumn.Create<IntegerColumn>("matchtype", _tableDef);
            public static readonly IntegerColumn RMOPERATOR = DatabaseColumn.Create<IntegerColumn>("rmoperator", _tableDef);
            public static readonly IntegerColumn SECTIONID = DatabaseColumn.Create<IntegerColumn>("sectionid", _tableDef);
            /// <summary>
            /// Same order as the cols array and the map action; these lists and ColumnNames have to
            /// change together.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(SECTIONCONSTRAINTID, CONNECTORFLAGS, DATAADDRESS, GROUPINGFLAGS, MATCHTYPE, RMOPERATOR, SECTIONID);
        }

        public static class ColumnNames {
            public const string SECTIONCONSTRAINTID = "sectionconstraintid";
            public const string CONNECTORFLAGS = "connectorflags";
            public const string DATAADDRESS = "dataaddress";
            public const string GROUPINGFLAGS = "groupingflags";
            public const string MATCHTYPE = "matchtype";
            public const string RMOPERATOR = "rmoperator";
            public const string SECTIONID = "sectionid";
        }
        
        /// <summary>
        /// _dataaddress starts at the shared default string and the longs start at zero. The Int
        /// columns these fields map to are held here as long.
        /// </summary>
        private long _sectionconstraintid;
        private long _connectorflags;
        private string _dataaddress = Default.ONBASE_DEFAULT_STRING;
        private long _groupingflags;
        private long _matchtype;
        private long _rmoperator;
        private long _sectionid;
        private static string _tableName;

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        /// <summary>
        /// Primary key, and the only column in the unique index rmotpsectionconstraint1.
        /// </summary>
        public long sectionconstraintid
        {
            get
            {
                return this._sectionconstraintid;
            }
            set
            {
                // Writes go through the base class with the column name. Values the mapper stores
                // through the ref in InitializeColumns skip this path.
                base.setFieldIfDifferent<long>(ref this._sectionconstraintid, value, "sectionconstraintid");
            }
        }

        public long connectorflags
        {
            get
            {
                return this._connectorflags;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._connectorflags, value, "connectorflags");
            }
        }

        /// <summary>
        /// Text column declared VarChar 255; the setter applies no length limit itself.
        /// </summary>
        public string dataaddress
        {
            get
            {
                return this._dataaddress;
            }
            set
            {
                base.setFieldIfDifferent<string>(ref this._dataaddress, value, "dataaddress");
            }
        }

        public long groupingflags
        {
            get
            {
                return this._groupingflags;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._groupingflags, value, "groupingflags");
            }
        }

        public long matchtype
        {
            get
            {
                return this._matchtype;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._matchtype, value, "matchtype");
            }
        }

        public long rmoperator
        {
            get
            {
                return this._rmoperator;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._rmoperator, value, "rmoperator");
            }
        }

        /// <summary>
        /// A plain Int column that no index in this schema covers.
        /// </summary>
        public long sectionid
        {
            get
            {
                return this._sectionid;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._sectionid, value, "sectionid");
            }
        }

        /// <summary>
        /// Returns the class name "rmotpsectionconstraint", which equals the table name given in
        /// initTableDef; it is cached after the first read.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(rmotpsectionconstraint).Name;
                }
                return _tableName;
            }
        }
        
        /// <summary>
        /// Registers a lambda bound to this instance that pairs each field ref with its column, in
        /// schema order.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction((IDataObjectMapper objectMapper) => {
                        objectMapper.MapColumn(ref this._sectionconstraintid, Columns.SECTIONCONSTRAINTID);
                        objectMapper.MapColumn(ref this._connectorflags, Columns.CONNECTORFLAGS);
                        objectMapper.MapColumn(ref this._dataaddress, Columns.DATAADDRESS);
                        objectMapper.MapColumn(ref this._groupingflags, Columns.GROUPINGFLAGS);
                        objectMapper.MapColumn(ref this._matchtype, Columns.MATCHTYPE);
                        objectMapper.MapColumn(ref this._rmoperator, Columns.RMOPERATOR);
                        objectMapper.MapColumn(ref this._sectionid, Columns.SECTIONID);
                    });
        }

        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        
        public rmotpsectionconstraint() {
        }
        
        /// <summary>
        /// Does nothing for any argument. With MaxNumKey 0 on every column and
        /// UseNonStandardKeyGeneration true, this class supplies no key value, so
        /// sectionconstraintid gets its value only from its setter or the mapper.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }

        public override Boolean UseNonStandardKeyGeneration {
            get { return true; }
        }
        
        /// <summary>
        /// Builds the seven column definitions, one unique index over cols[0], and the permanent
        /// table. It runs once, through the static _tableDef initializer.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition[] cols = new ColumnDefinition[7];
            cols[0]= new ColumnDefinition("sectionconstraintid", DataType.Int);
            cols[0].Property = "_sectionconstraintid";
            cols[0].IsPrimary = true;
            cols[0].IsIdentity = false;
            cols[0].MaxNumKey = 0;
            cols[1]= new ColumnDefinition("connectorflags", DataType.Int);
            cols[1].Property = "_connectorflags";
            cols[1].IsPrimary = false;
            cols[1].IsIdentity = false;
            cols[1].MaxNumKey = 0;
            cols[2]= new ColumnDefinition("dataaddress", DataType.VarChar, 255);
            cols[2].Property = "_dataaddress";
            cols[2].IsPrimary = false;
            cols[2].IsIdentity = false;
            cols[2].MaxNumKey = 0;
            cols[3]= new ColumnDefinition("groupingflags", DataType.Int);
            cols[3].Property = "_groupingflags";
            cols[3].IsPrimary = false;
            cols[3].IsIdentity = false;
            cols[3].MaxNumKey = 0;
            cols[4]= new ColumnDefinition("matchtype", DataType.Int);
            cols[4].Property = "_matchtype";
            cols[4].IsPrimary = false;
            cols[4].IsIdentity = false;
            cols[4].MaxNumKey = 0;
            cols[5]= new ColumnDefinition("rmoperator", DataType.Int);
            cols[5].Property = "_rmoperator";
            cols[5].IsPrimary = false;
            cols[5].IsIdentity = false;
            cols[5].MaxNumKey = 0;
            // sectionid is an ordinary, non-primary column here, unlike in rmotpsection, where it
            // is the key.
            cols[6]= new ColumnDefinition("sectionid", DataType.Int);
            cols[6].Property = "_sectionid";
            cols[6].IsPrimary = false;
            cols[6].IsIdentity = false;
            cols[6].MaxNumKey = 0;
            IndexDefinition[] indexes = new IndexDefinition[1];
            indexes[0]= new IndexDefinition("rmotpsectionconstraint1", new ColumnDefinition[] {
                        cols[0]}, DbSpace.Permanent);
            indexes[0].IsUnique = true;
            return new TableDefinition("rmotpsectionconstraint", cols, indexes, DbSpace.Permanent, typeof(rmotpsectionconstraint), "dranerel");
        }
    }
}
