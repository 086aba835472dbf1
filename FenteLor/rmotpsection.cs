/*
 * Maps one row of the rmotpsection table onto a serializable DataObject with fourteen fields.
 * initTableDef builds the table's schema once into the static _tableDef, and the nested Columns
 * class then looks up typed column objects by name in that schema, so its names must match the
 * ColumnDefinition names. Properties read the private fields directly and route writes through the
 * base setFieldIfDifferent along with the column name. InitializeColumns hands the mapper a ref to
 * each field so values can move between row and object. The key column sectionid is not an
 * identity column and has MaxNumKey 0, and the class opts into non-standard key generation.
 */
namespace FenteLor {
    using System;
    using Meldanix.Data;
    using FenteLor.Common;

    [System.Serializable()]
    public sealed class rmotpsection : DataObject {

        /// <summary>
        /// Typed handles for queries and mapping, each created from _tableDef by column name.
        /// Reading any of them first runs rmotpsection's static initializer, so _tableDef is built
        /// before these lookups. Each name here must be one of the fourteen names declared in
        /// initTableDef.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn SECTIONID = DatabaseColumn.Create<IntegerColumn>("sectionid", _tableDef);
            public static readonly IntegerColumn APPLICATIONID = DatabaseColumn.Create<IntegerColumn>("applicationid", _tableDef);
            public static readonly IntegerColumn CHANGEDFLAGS = DatabaseColumn.Create<IntegerColumn>("changedflags", _tableDef);
            public static readonly IntegerColumn CREATEDFROMID = DatabaseColumn.Create<IntegerColumn>("createdfromid", _tableDef);
            public static readonly IntegerColumn ENABLED = DatabaseColumn.Create<IntegerColumn>("enabled", _tableDef);
            public static readonly IntegerColumn FILTERID = DatabaseColumn.Create<IntegerColumn>("filterid", _tableDef);
            public static readonly DateTimeColumn LASTSYNCH = DatabaseColumn.Create<DateTimeColumn>("lastsynch", _tableDef);
            public static readonly DateTimeColumn LASTUPDATED = DatabaseColumn.Create<DateTimeColumn>("lastupdated", _tableDef);
            public static readonly IntegerColumn NOSYNCHCHECKS = DatabaseColumn.Create<IntegerColumn>("nosynchchecks", _tableDef);
            public static readonly IntegerColumn SECTIONTYPE = DatabaseColumn.Create<IntegerColumn>("sectiontype", _tableDef);
            public static readonly IntegerColumn SEQUENCEID = DatabaseColumn.Create<IntegerColumn>("sequenceid", _tableDef);
            public static readonly CharColumn RMTITLE = DatabaseColumn.Create<CharColumn>("rmtitle", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All lists the fourteen columns in the same order as the cols array and the map
            /// action, so adding a column means updating all three places plus ColumnNames.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(SECTIONID, APPLICATIONID, CHANGEDFLAGS, CREATEDFROMID, ENABLED, FILTERID, LASTSYNCH, LASTUPDATED, NOSYNCHCHECKS, SECTIONTYPE, SEQUENCEID, RMTITLE, USERNUM, FLAGS);
        }

        /// <summary>
        /// Plain string copies of the column names for code that needs compile-time constants, such
        /// as attribute arguments or switch labels. They are not tied to _tableDef, so a renamed
        /// column has to be changed here by hand.
        /// </summary>
        public static class ColumnNames {
            public const string SECTIONID = "sectionid";
            public const string APPLICATIONID = "applicationid";
            public const string CHANGEDFLAGS = "changedflags";
            public const string CREATEDFROMID = "createdfromid";
            public const string ENABLED = "enabled";
            public const string FILTERID = "filterid";
            public const string LASTSYNCH = "lastsynch";
            public const string LASTUPDATED = "lastupdated";
            public const string NOSYNCHCHECKS = "nosynchchecks";
            public const string SECTIONTYPE = "sectiontype";
            public const string SEQUENCEID = "sequenceid";
            public const string RMTITLE = "rmtitle";
            public const string USERNUM = "usernum";
            public const string FLAGS = "flags";
        }
        
        /// <summary>
        /// Backing fields are what the mapper reads and writes by ref. The integer columns are
        /// declared DataType.Int in the schema but held here as long.
        /// </summary>
        private long _sectionid;
        private long _applicationid;
        private long _changedflags;
        private long _createdfromid;
        private long _enabled;
        private long _filterid;
        /// <summary>
        /// The two DateTime fields and _rmtitle start at the shared values in Default rather than
        /// at DateTime.MinValue or null, so a new object that was never loaded already holds those
        /// values.
        /// </summary>
        private DateTime _lastsynch = Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _lastupdated = Default.ONBASE_DEFAULT_DATETIME;
        private long _nosynchchecks;
        private long _sectiontype;
        private long _sequenceid;
        private string _rmtitle = Default.ONBASE_DEFAULT_STRING;
        private long _usernum;
        private long _flags;
        /// <summary>
        /// Cache for TableName; it stays null until the first read.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Gives the base class the schema built once by initTableDef, so every instance returns
        /// the same static object.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        /// <summary>
        /// Primary key of the row, and the only column in the unique index rmotpsection1.
        /// </summary>
        public long sectionid
        {
            get
            {
                return this._sectionid;
            }
            set
            {
                // Each setter in this class passes the field by ref and the column name to the
                // base class. Values the mapper stores through the refs registered in
                // InitializeColumns do not pass through here.
                base.setFieldIfDifferent<long>(ref this._sectionid, value, "sectionid");
            }
        }

        public long applicationid
        {
            get
            {
                return this._applicationid;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._applicationid, value, "applicationid");
            }
        }

        public long changedflags
        {
            get
            {
                return this._changedflags;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._changedflags, value, "changedflags");
            }
        }

        public long createdfromid
        {
            get
            {
                return this._createdfromid;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._createdfromid, value, "createdfromid");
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

        public long filterid
        {
            get
            {
                return this._filterid;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._filterid, value, "filterid");
            }
        }

        /// <summary>
        /// Starts at the shared default DateTime until it is set or loaded; the column type is
        /// DataType.DateTime.
        /// </summary>
        public DateTime lastsynch
        {
            get
            {
                return this._lastsynch;
            }
            set
            {
                base.setFieldIfDifferent<DateTime>(ref this._lastsynch, value, "lastsynch");
            }
        }

        public DateTime lastupdated
        {
            get
            {
                return this._lastupdated;
            }
            set
            {
                base.setFieldIfDifferent<DateTime>(ref this._lastupdated, value, "lastupdated");
            }
        }

        public long nosynchchecks
        {
            get
            {
                return this._nosynchchecks;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._nosynchchecks, value, "nosynchchecks");
            }
        }

        public long sectiontype
        {
            get
            {
                return this._sectiontype;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._sectiontype, value, "sectiontype");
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

        /// <summary>
        /// Stored in a VarChar column of length 255; the setter does no length check of its own.
        /// </summary>
        public string rmtitle
        {
            get
            {
                return this._rmtitle;
            }
            set
            {
                base.setFieldIfDifferent<string>(ref this._rmtitle, value, "rmtitle");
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

        public long flags
        {
            get
            {
                return this._flags;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._flags, value, "flags");
            }
        }

        /// <summary>
        /// Derives the name from the class name, so it yields "rmotpsection", the same string
        /// passed to TableDefinition in initTableDef. Renaming the class would change this value
        /// but not the schema's table name. Two threads reading it for the first time may both
        /// assign the cache, each with the same string.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(rmotpsection).Name;
                }
                return _tableName;
            }
        }
        
        /// <summary>
        /// Registers the map action rather than running it. The lambda captures this, so whenever
        /// the mapper invokes it, the refs point at this instance's fields. Each field is paired
        /// with its typed column from Columns, in the same order as the schema.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction((IDataObjectMapper objectMapper) => {
                        objectMapper.MapColumn(ref this._sectionid, Columns.SECTIONID);
                        objectMapper.MapColumn(ref this._applicationid, Columns.APPLICATIONID);
                        objectMapper.MapColumn(ref this._changedflags, Columns.CHANGEDFLAGS);
                        objectMapper.MapColumn(ref this._createdfromid, Columns.CREATEDFROMID);
                        objectMapper.MapColumn(ref this._enabled, Columns.ENABLED);
                        objectMapper.MapColumn(ref this._filterid, Columns.FILTERID);
                        objectMapper.MapColumn(ref this._lastsynch, Columns.LASTSYNCH);
                        objectMapper.MapColumn(ref this._lastupdated, Columns.LASTUPDATED);
                        objectMapper.MapColumn(ref this._nosynchchecks, Columns.NOSYNCHCHECKS);
                        objectMapper.MapColumn(ref this._sectiontype, Columns.SECTIONTYPE);
                        objectMapper.MapColumn(ref this._sequenceid, Columns.SEQUENCEID);
                        objectMapper.MapColumn(ref this._rmtitle, Columns.RMTITLE);
                        objectMapper.MapColumn(ref this._usernum, Columns.USERNUM);
                        objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                    });
        }

        /// <summary>
        /// Built once per type when the static initializer runs, and shared by all instances and by
        /// the nested Columns class.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        
        /// <summary>
        /// Leaves every field at its initializer value: zero for the longs and the Default values
        /// for the two dates and the title.
        /// </summary>
        public rmotpsection() {
        }
        
        /// <summary>
        /// The body is empty, so no key is assigned here for any dataSourceName. With IsIdentity
        /// false on sectionid, nothing in this class gives sectionid a value except its setter and
        /// the mapper.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }

        /// <summary>
        /// Always true for this type. Together with MaxNumKey 0 on every column and the empty
        /// SetMaxnumKey, this class supplies no key counter of its own.
        /// </summary>
        public override Boolean UseNonStandardKeyGeneration {
            get { return true; }
        }
        
        /// <summary>
        /// Builds the schema: fourteen column definitions whose Property strings name the private
        /// backing fields, one unique index on the key, and the table itself in DbSpace.Permanent.
        /// Only sectionid is primary, no column is an identity, and every MaxNumKey is 0. It runs
        /// once, from the static _tableDef initializer.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition[] cols = new ColumnDefinition[14];
            // Position 0 matters because the index below is built from cols[0].
            cols[0]= new ColumnDefinition("sectionid", DataType.Int);
            cols[0].Property = "_sectionid";
            cols[0].IsPrimary = true;
            cols[0].IsIdentity = false;
            cols[0].MaxNumKey = 0;
            cols[1]= new ColumnDefinition("applicationid", DataType.Int);
            cols[1].Property = "_applicationid";
            cols[1].IsPrimary = false;
            cols[1].IsIdentity = false;
            cols[1].MaxNumKey = 0;
            cols[2]= new ColumnDefinition("changedflags", DataType.Int);
            cols[2].Property = "_changedflags";
            cols[2].IsPrimary = false;
            cols[2].IsIdentity = false;
            cols[2].MaxNumKey = 0;
            cols[3]= new ColumnDefinition("createdfromid", DataType.Int);
            cols[3].Property = "_createdfromid";
            cols[3].IsPrimary = false;
            cols[3].IsIdentity = false;
            cols[3].MaxNumKey = 0;
            cols[4]= new ColumnDefinition("enabled", DataType.Int);
            cols[4].Property = "_enabled";
            cols[4].IsPrimary = false;
            cols[4].IsIdentity = false;
            cols[4].MaxNumKey = 0;
            cols[5]= new ColumnDefinition("filterid", DataType.Int);
            cols[5].Property = "_filterid";
            cols[5].IsPrimary = false;
            cols[5].IsIdentity = false;
            cols[5].MaxNumKey = 0;
            cols[6]= new ColumnDefinition("lastsynch", DataType.DateTime);
            cols[6].Property = "_lastsynch";
            cols[6].IsPrimary = false;
            cols[6].IsIdentity = false;
            cols[6].MaxNumKey = 0;
            cols[7]= new ColumnDefinition("lastupdated", DataType.DateTime);
            cols[7].Property = "_lastupdated";
            cols[7].IsPrimary = false;
            cols[7].IsIdentity = false;
            cols[7].MaxNumKey = 0;
            cols[8]= new ColumnDefinition("nosynchchecks", DataType.Int);
            cols[8].Property = "_nosynchchecks";
            cols[8].IsPrimary = false;
            cols[8].IsIdentity = false;
            cols[8].MaxNumKey = 0;
            cols[9]= new ColumnDefinition("sectiontype", DataType.Int);
            cols[9].Property = "_sectiontype";
            cols[9].IsPrimary = false;
            cols[9].IsIdentity = false;
            cols[9].MaxNumKey = 0;
            cols[10]= new ColumnDefinition("sequenceid", DataType.Int);
            cols[10].Property = "_sequenceid";
            cols[10].IsPrimary = false;
            cols[10].IsIdentity = false;
            cols[10].MaxNumKey = 0;
            // rmtitle is the only text column: VarChar with length 255.
            cols[11]= new ColumnDefinition("rmtitle", DataType.VarChar, 255);
            cols[11].Property = "_rmtitle";
            cols[11].IsPrimary = false;
            cols[11].IsIdentity = false;
            cols[11].MaxNumKey = 0;
            cols[12]= new ColumnDefinition("usernum", DataType.Int);
            cols[12].Property = "_usernum";
            cols[12].IsPrimary = false;
            cols[12].IsIdentity = false;
            cols[12].MaxNumKey = 0;
            cols[13]= new ColumnDefinition("flags", DataType.Int);
            cols[13].Property = "_flags";
            cols[13].IsPrimary = false;
            cols[13].IsIdentity = false;
            cols[13].MaxNumKey = 0;
            // One unique index over sectionid alone, so the table cannot hold two rows with the
            // same sectionid.
            IndexDefinition[] indexes = new IndexDefinition[1];
            indexes[0]= new IndexDefinition("rmotpsection1", new ColumnDefinition[] {
                        cols[0]}, DbSpace.Permanent);
            indexes[0].IsUnique = true;
            // The table name string matches TableName, and the type argument ties the schema back
            // to this class.
            return new TableDefinition("rmotpsection", cols, indexes, DbSpace.Permanent, typeof(rmotpsection), "dranerel");
        }
    }
}
