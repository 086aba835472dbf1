/*
 * Maps one row of the repcapbatch table onto a serializable DataObject, pairing each column with a
 * private backing field. The static _tableDef is built once by initTableDef and describes column
 * types, widths, the primary key and two indexes. GetTableDefinition hands that definition to the
 * base class, and the nested Columns fields are created against it. InitializeColumns binds each
 * backing field by reference to its Columns entry, and every property setter writes through
 * setFieldIfDifferent with the matching column name. SetMaxnumKey fills in the rcbatchnum key from
 * KeyGenerator only while it is still zero.
 */
using System;
using System.Collections.Generic;
using Meldanix.ADCU;
using Meldanix.ADCU.Common;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// The per-row values are instance fields, while the table definition and column objects are
    /// static, so they are not part of an instance's serialized state.
    /// </summary>
    [Serializable]
    public sealed class repcapbatch : DataObject
    {
        /// <summary>
        /// Numeric fields start at the C# default of 0. For rcbatchnum, 0 is the value SetMaxnumKey
        /// treats as no key assigned yet.
        /// </summary>
        private long _rcbatchnum;
        private long _rcstate;
        private long _status;
        private long _usernum;
        private long _availabilityid;
        private long _useractionid;
        private long _lastmodifiedusernum;
        private long _donotpurgercbatch;
        private long _rcdeleted;

        /// <summary>
        /// Returns the shared static definition rather than building a new one, so every instance
        /// reports the same layout, column order and indexes.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Each property reads its backing field directly and writes through setFieldIfDifferent,
        /// passing the field by ref plus the column name. That name string is the same text as the
        /// ColumnNames constant and the initTableDef column name, so keep all three spellings
        /// aligned when renaming.
        /// </summary>
        public long rcbatchnum
        {
            get { return _rcbatchnum; }
            set {  setFieldIfDifferent<long>(ref _rcbatchnum, value, "rcbatchnum");}
        }public string extbatchid
        {
            get { return _extbatchid; }
            set {  setFieldIfDifferent<string>(ref _extbatchid, value, "extbatchid");}
        }public string rcsourcename
        {
            get { return _rcsourcename; }
            set {  setFieldIfDifferent<string>(ref _rcsourcename, value, "rcsourcename");}
        }public long rcstate
        {
            get { return _rcstate; }
            set {  setFieldIfDifferent<long>(ref _rcstate, value, "rcstate");}
        }public long status
        {
            get { return _status; }
            set {  setFieldIfDifferent<long>(ref _status, value, "status");}
        }public DateTime datecreated
        {
            get { return _datecreated; }
            set {  setFieldIfDifferent<DateTime>(ref _datecreated, value, "datecreated");}
        }public DateTime datemodified
        {
            get { return _datemodified; }
            set {  setFieldIfDifferent<DateTime>(ref _datemodified, value, "datemodified");}
        }public string rcextuser
        {
            get { return _rcextuser; }
            set {  setFieldIfDifferent<string>(ref _rcextuser, value, "rcextuser");}
        }public long usernum
        {
            get { return _usernum; }
            set {  setFieldIfDifferent<long>(ref _usernum, value, "usernum");}
        }public long availabilityid
        {
            get { return _availabilityid; }
            set {  setFieldIfDifferent<long>(ref _availabilityid, value, "availabilityid");}
        }public long useractionid
        {
            get { return _useractionid; }
            set {  setFieldIfDifferent<long>(ref _useractionid, value, "useractionid");}
        }public long lastmodifiedusernum
        {
            get { return _lastmodifiedusernum; }
            set {  setFieldIfDifferent<long>(ref _lastmodifiedusernum, value, "lastmodifiedusernum");}
        }public string changereason
        {
            get { return _changereason; }
            set {  setFieldIfDifferent<string>(ref _changereason, value, "changereason");}
        }public long donotpurgercbatch
        {
            get { return _donotpurgercbatch; }
            set {  setFieldIfDifferent<long>(ref _donotpurgercbatch, value, "donotpurgercbatch");}
        }public long rcdeleted
        {
            get { return _rcdeleted; }
            set {  setFieldIfDifferent<long>(ref _rcdeleted, value, "rcdeleted");}
        }private string _extbatchid = Common.Default.ONBASE_DEFAULT_STRING;
        private string _rcsourcename = Common.Default.ONBASE_DEFAULT_STRING;
        private System.DateTime _datecreated = Common.Default.ONBASE_DEFAULT_DATETIME;
        private System.DateTime _datemodified = Common.Default.ONBASE_DEFAULT_DATETIME;
        private string _rcextuser = Common.Default.ONBASE_DEFAULT_STRING;
        private string _changereason = Common.Default.ONBASE_DEFAULT_STRING;

        private static string _tableName = null;
        /// <summary>
        /// Lazily caches the class name, which matches the table name given to TableDefinition:
        /// typeof(repcapbatch).Name yields "repcapbatch". Renaming the class would change this
        /// value but not the literal in initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = (typeof(repcapbatch)).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Hands the builder a lambda instead of mapping here. Each MapColumn call inside it passes
        /// a backing field by ref together with its typed Columns entry, in the same order as
        /// initTableDef. A new column needs a line here as well as entries in Columns, ColumnNames
        /// and colDefObjs.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _rcbatchnum, Columns.RCBATCHNUM);
                objectMapper.MapColumn(ref _extbatchid, Columns.EXTBATCHID);
                objectMapper.MapColumn(ref _rcsourcename, Columns.RCSOURCENAME);
                objectMapper.MapColumn(ref _rcstate, Columns.RCSTATE);
                objectMapper.MapColumn(ref _status, Columns.STATUS);
                objectMapper.MapColumn(ref _datecreated, Columns.DATECREATED);
                objectMapper.MapColumn(ref _datemodified, Columns.DATEMODIFIED);
                objectMapper.MapColumn(ref _rcextuser, Columns.RCEXTUSER);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _availabilityid, Columns.AVAILABILITYID);
                objectMapper.MapColumn(ref _useractionid, Columns.USERACTIONID);
                objectMapper.MapColumn(ref _lastmodifiedusernum, Columns.LASTMODIFIEDUSERNUM);
                objectMapper.MapColumn(ref _changereason, Columns.CHANGEREASON);
                objectMapper.MapColumn(ref _donotpurgercbatch, Columns.DONOTPURGERCBATCH);
                objectMapper.MapColumn(ref _rcdeleted, Columns.RCDELETED);
            });
        }

        /// <summary>
        /// Assigns a primary key only when none is set. A new object with rcbatchnum 0 gets a value
        /// from GenerateLegacyKey for the given data source and the RCBatchNum legacy key. A row
        /// already holding rcbatchnum 12 keeps 12, so calling this again never replaces an existing
        /// key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (rcbatchnum == 0)
            {
                // Assigning through the property rather than the field sends the generated key
                // through setFieldIfDifferent like any other edit.
                this.rcbatchnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RCBatchNum);
            }
        }

        /// <summary>
        /// Returns false in every case, so this table does not opt into non-standard key
        /// generation.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// These typed column objects are created against _tableDef. Reading a static field of
        /// repcapbatch from here runs repcapbatch's static initialization first, so _tableDef is
        /// already built. initTableDef must not touch Columns, or these fields would be created
        /// while _tableDef is still unassigned.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn RCBATCHNUM = DatabaseColumn.Create<IntegerColumn>("rcbatchnum", _tableDef);
            public static readonly CharColumn EXTBATCHID = DatabaseColumn.Create<CharColumn>("extbatchid", _tableDef);
            public static readonly CharColumn RCSOURCENAME = DatabaseColumn.Create<CharColumn>("rcsourcename", _tableDef);
            public static readonly IntegerColumn RCSTATE = DatabaseColumn.Create<IntegerColumn>("rcstate", _tableDef);
            public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
            public static readonly DateTimeColumn DATECREATED = DatabaseColumn.Create<DateTimeColumn>("datecreated", _tableDef);
            public static readonly DateTimeColumn DATEMODIFIED = DatabaseColumn.Create<DateTimeColumn>("datemodified", _tableDef);
            public static readonly CharColumn RCEXTUSER = DatabaseColumn.Create<CharColumn>("rcextuser", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly IntegerColumn AVAILABILITYID = DatabaseColumn.Create<IntegerColumn>("availabilityid", _tableDef);
            public static readonly IntegerColumn USERACTIONID = DatabaseColumn.Create<IntegerColumn>("useractionid", _tableDef);
            public static readonly IntegerColumn LASTMODIFIEDUSERNUM = DatabaseColumn.Create<IntegerColumn>("lastmodifiedusernum", _tableDef);
            public static readonly CharColumn CHANGEREASON = DatabaseColumn.Create<CharColumn>("changereason", _tableDef);
            public static readonly IntegerColumn DONOTPURGERCBATCH = DatabaseColumn.Create<IntegerColumn>("donotpurgercbatch", _tableDef);
            public static readonly IntegerColumn RCDELETED = DatabaseColumn.Create<IntegerColumn>("rcdeleted", _tableDef);
            /// <summary>
            /// All lists the fifteen columns in table order. It has to be kept in step by hand when
            /// a column is added or removed.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { RCBATCHNUM, EXTBATCHID, RCSOURCENAME, RCSTATE, STATUS, DATECREATED, DATEMODIFIED, RCEXTUSER, USERNUM, AVAILABILITYID, USERACTIONID, LASTMODIFIEDUSERNUM, CHANGEREASON, DONOTPURGERCBATCH, RCDELETED });
        }

        /// <summary>
        /// Compile-time string constants for the same names, usable in attribute arguments or
        /// switch cases without touching _tableDef or Columns.
        /// </summary>
        public static class ColumnNames
        {
            public const string RCBATCHNUM = "rcbatchnum";
            public const string EXTBATCHID = "extbatchid";
            public const string RCSOURCENAME = "rcsourcename";
            public const string RCSTATE = "rcstate";
            public const string STATUS = "status";
            public const string DATECREATED = "datecreated";
            public const string DATEMODIFIED = "datemodified";
            public const string RCEXTUSER = "rcextuser";
            public const string USERNUM = "usernum";
            public const string AVAILABILITYID = "availabilityid";
            public const string USERACTIONID = "useractionid";
            public const string LASTMODIFIEDUSERNUM = "lastmodifiedusernum";
            public const string CHANGEREASON = "changereason";
            public const string DONOTPURGERCBATCH = "donotpurgercbatch";
            public const string RCDELETED = "rcdeleted";
        }

        /// <summary>
        /// Built once during static initialization and shared by GetTableDefinition and every
        /// Columns entry.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Builds the definition from three parts: the column array, an index array that refers to
        /// those columns by position, and the table-level space and refFrom settings.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Each entry ties a column name and DataType to its backing field through the Property
            // string, which spells the private field's name. Char columns also carry a width: 36
            // for extbatchid, 20 for rcsourcename and rcextuser, and 250 for changereason.
            ColumnDefinition[] colDefObjs = new ColumnDefinition[] { 
                                   new ColumnDefinition("rcbatchnum", DataType.Int) {
                                  // rcbatchnum is the only primary column and the only one with a
                                  // nonzero MaxNumKey. Every other column is non-primary and
                                  // non-identity.
                                  Property = "_rcbatchnum", IsPrimary  = true, IsIdentity = false, MaxNumKey = 747 },
                        new ColumnDefinition("extbatchid", DataType.Char,36) {
                                  Property = "_extbatchid", IsPrimary  = false, IsIdentity = false, MaxNumKey = 0 },
                        new ColumnDefinition("rcsourcename", DataType.Char,20) {
                                  Property = "_rcsourcename", IsPrimary  = false, IsIdentity = false, MaxNumKey = 0 },
                        new ColumnDefinition("rcstate", DataType.Int) {
                                  Property = "_rcstate", IsPrimary  = false, IsIdentity = false, MaxNumKey = 0 },
                        new ColumnDefinition("status", DataType.Int) {
                                  Property = "_status", IsPrimary  = false, IsIdentity = false, MaxNumKey = 0 },
                        new ColumnDefinition("datecreated", DataType.DateTime) {
                                  Property = "_datecreated", IsPrimary  = false, IsIdentity = false, MaxNumKey = 0 },
                        new ColumnDefinition("datemodified", DataType.DateTime) {
                                  Property = "_datemodified", IsPrimary  = false, IsIdentity = false, MaxNumKey = 0 },
                        new ColumnDefinition("rcextuser", DataType.Char,20) {
                                  Property = "_rcextuser", IsPrimary  = false, IsIdentity = false, MaxNumKey = 0 },
                        new ColumnDefinition("usernum", DataType.Int) {
                                  Property = "_usernum", IsPrimary  = false, IsIdentity = false, MaxNumKey = 0 },
                        new ColumnDefinition("availabilityid", DataType.Int) {
                                  Property = "_availabilityid", IsPrimary  = false, IsIdentity = false, MaxNumKey = 0 },
                        new ColumnDefinition("useractionid", DataType.Int) {
                                  Property = "_useractionid", IsPrimary  = false, IsIdentity = false, MaxNumKey = 0 },
                        new ColumnDefinition("lastmodifiedusernum", DataType.Int) {
                                  Property = "_lastmodifiedusernum", IsPrimary  = false, IsIdentity = false, MaxNumKey = 0 },
                        new ColumnDefinition("changereason", DataType.Char,250) {
                                  Property = "_changereason", IsPrimary  = false, IsIdentity = false, MaxNumKey = 0 },
                        new ColumnDefinition("donotpurgercbatch", DataType.Int) {
                                  Property = "_donotpurgercbatch", IsPrimary  = false, IsIdentity = false, MaxNumKey = 0 },
                        new ColumnDefinition("rcdeleted", DataType.Int) {
                                  Property = "_rcdeleted", IsPrimary  = false, IsIdentity = false, MaxNumKey = 0 }
                    };
            // Indexes pick columns by array position, so reordering colDefObjs would silently move
            // them. repcapbatch1 is unique on position 0 (rcbatchnum), and repcapbatch2 spans
            // position 3 (rcstate) then position 5 (datecreated).
            IndexDefinition[] indexDefs = new IndexDefinition[] { 
                                   new IndexDefinition("repcapbatch1", new ColumnDefinition[] { colDefObjs[0] }, DbSpace.Small) { IsUnique = true },
                        new IndexDefinition("repcapbatch2", new ColumnDefinition[] { colDefObjs[3],colDefObjs[5] }, DbSpace.Small) { }
                    };
            // The table uses DbSpace.Small, the same space given to both indexes.
            DbSpace tableDbSpace = DbSpace.Small;
            string refFrom = "dranerel";
            // The table name literal matches TableName's class-derived value, and
            // typeof(repcapbatch) links the definition back to this class.
            return new TableDefinition("repcapbatch", colDefObjs, indexDefs, tableDbSpace, typeof(repcapbatch), refFrom);
        }

    }

}
