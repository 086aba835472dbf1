/*
 * Maps one row of rmotpsectionuseroverrides onto a DataObject with six fields, following the same
 * pattern as the other section tables. initTableDef builds the static schema, Columns looks up
 * typed handles in it by name, setters go through setFieldIfDifferent, and InitializeColumns
 * registers a map action over the backing fields. Each row pairs a usernum with a sectionid, a
 * sectionname and a sequenceid under its own key, overrideid, which is the only indexed column. No
 * index covers usernum or sectionid, so the schema does not stop two rows with the same pair.
 */
namespace FenteLor {
    using System;
    using Meldanix.Data;
    using FenteLor.Common;

    [System.Serializable()]
    public sealed class rmotpsectionuseroverrides : DataObject {

        /// <summary>
        /// Handles come from _tableDef by name. First access to Columns triggers the outer static
        /// initializer, so _tableDef is ready before the lookups.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn OVERRIDEID = DatabaseColumn.Create<IntegerColumn>("overrideid", _tableDef);
            public static readonly IntegerColumn ENABLED = DatabaseColumn.Create<IntegerColumn>("enabled", _tableDef);
            public static readonly IntegerColumn SECTIONID = DatabaseColumn.Create<IntegerColumn>("sectionid", _tableDef);
            public static readonly CharColumn SECTIONNAME = DatabaseColumn.Create<CharColumn>("sectionname", _tableDef);
            public static readonly IntegerColumn SEQUENCEID = DatabaseColumn.Create<IntegerColumn>("sequenceid", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            /// <summary>
            /// Same order as the cols array and the map action.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(OVERRIDEID, ENABLED, SECTIONID, SECTIONNAME, SEQUENCEID, USERNUM);
        }

        public static class ColumnNames {
            public const string OVERRIDEID = "overrideid";
            public const string ENABLED = "enabled";
            public const string SECTIONID = "sectionid";
            public const string SECTIONNAME = "sectionname";
            public const string SEQUENCEID = "sequenceid";
            public const string USERNUM = "usernum";
        }
        
        /// <summary>
        /// The longs start at zero and _sectionname starts at the shared default string.
        /// </summary>
        private long _overrideid;
        private long _enabled;
        private long _sectionid;
        private string _sectionname = Default.ONBASE_DEFAULT_STRING;
        private long _sequenceid;
        private long _usernum;
        private static string _tableName;

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        /// <summary>
        /// Primary key and sole column of the unique index rmotpsectionuseroverrides1; it is not an
        /// identity column.
        /// </summary>
        public long overrideid
        {
            get
            {
                return this._overrideid;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._overrideid, value, "overrideid");
            }
        }

        public long enabled
        {
            get
            {
                return this._enabled;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._enabled, value, "enabled");
            }
        }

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
        /// Declared VarChar 255 in the schema; the setter does no length check.
        /// </summary>
        public string sectionname
        {
            get
            {
                return this._sectionname;
            }
            set
            {
                base.setFieldIfDifferent<string>(ref this._sectionname, value, "sectionname");
            }
        }

        public long sequenceid
        {
            get
            {
                return this._sequenceid;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._sequenceid, value, "sequenceid");
            }
        }

        public long usernum
        {
            get
            {
                return this._usernum;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._usernum, value, "usernum");
            }
        }

        /// <summary>
        /// Yields "rmotpsectionuseroverrides", the same name given to TableDefinition; it is
        /// computed on the first read and then cached.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(rmotpsectionuseroverrides).Name;
                }
                return _tableName;
            }
        }
        
        /// <summary>
        /// The lambda captures this, so the mapper's refs reach this instance's fields, paired with
        /// the columns in schema order.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction((IDataObjectMapper objectMapper) => {
                        objectMapper.MapColumn(ref this._overrideid, Columns.OVERRIDEID);
                        objectMapper.MapColumn(ref this._enabled, Columns.ENABLED);
                        objectMapper.MapColumn(ref this._sectionid, Columns.SECTIONID);
                        objectMapper.MapColumn(ref this._sectionname, Columns.SECTIONNAME);
                        objectMapper.MapColumn(ref this._sequenceid, Columns.SEQUENCEID);
                        objectMapper.MapColumn(ref this._usernum, Columns.USERNUM);
                    });
        }

        /// <summary>
        /// Static and built once for the type, so it is shared by every instance and by Columns.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        
        public rmotpsectionuseroverrides() {
        }
        
        /// <summary>
        /// The body is empty, so no key is produced here for any dataSourceName. With
        /// UseNonStandardKeyGeneration true and MaxNumKey 0 on every column, overrideid gets its
        /// value only through its setter or the mapper.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }

        public override Boolean UseNonStandardKeyGeneration {
            get { return true; }
        }
        
        /// <summary>
        /// Builds six columns, one unique index over cols[0], and the table in DbSpace.Permanent.
        /// It is called once by the _tableDef initializer.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition[] cols = new ColumnDefinition[6];
            cols[0]= new ColumnDefinition("overrideid", DataType.Int);
            cols[0].Property = "_overrideid";
            cols[0].IsPrimary = true;
            cols[0].IsIdentity = false;
            cols[0].MaxNumKey = 0;
            cols[1]= new ColumnDefinition("enabled", DataType.Int);
            cols[1].Property = "_enabled";
            cols[1].IsPrimary = false;
            cols[1].IsIdentity = false;
            cols[1].MaxNumKey = 0;
            cols[2]= new ColumnDefinition("sectionid", DataType.Int);
            cols[2].Property = "_sectionid";
            cols[2].IsPrimary = false;
            cols[2].IsIdentity = false;
            cols[2].MaxNumKey = 0;
            cols[3]= new ColumnDefinition("sectionname", DataType.VarChar, 255);
            cols[3].Property = "_sectionname";
            cols[3].IsPrimary = false;
            cols[3].IsIdentity = false;
            cols[3].MaxNumKey = 0;
            cols[4]= new ColumnDefinition("sequenceid", DataType.Int);
            cols[4].Property = "_sequenceid";
            cols[4].IsPrimary = false;
            cols[4].IsIdentity = false;
            cols[4].MaxNumKey = 0;
            cols[5]= new ColumnDefinition("usernum", DataType.Int);
            cols[5].Property = "_usernum";
            cols[5].IsPrimary = false;
            cols[5].IsIdentity = false;
            cols[5].MaxNumKey = 0;
            IndexDefinition[] indexes = new IndexDefinition[1];
            indexes[0]= new IndexDefinition("rmotpsectionuseroverrides1", new ColumnDefinition[] {
                        cols[0]}, DbSpace.Permanent);
            indexes[0].IsUnique = true;
            return new TableDefinition("rmotpsectionuseroverrides", cols, indexes, DbSpace.Permanent, typeof(rmotpsectionuseroverrides), "dranerel");
        }
    }
}
