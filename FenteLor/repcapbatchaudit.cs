/*
 * Maps rows of the repcapbatchaudit table, which has the same fifteen columns, types and widths as
 * repcapbatch, onto a serializable DataObject. The static _tableDef from initTableDef declares no
 * primary key and a single non-unique index on rcbatchnum followed by datemodified. As a result,
 * several rows may share one batch number. Property setters write through setFieldIfDifferent, and
 * InitializeColumns binds each backing field by reference to its Columns entry. SetMaxnumKey does
 * nothing, so rcbatchnum keeps whatever value the caller sets.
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
    /// Row values are instance fields, while the table definition and column objects are static, so
    /// they are not part of an instance's serialized state.
    /// </summary>
    [Serializable]
    public sealed class repcapbatchaudit : DataObject
    {
        /// <summary>
        /// Numeric fields start at 0. Nothing in this class assigns rcbatchnum, so a row that is
        /// never given one keeps 0.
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
        /// Returns the shared static definition, so every instance reports the same layout and the
        /// single audit index.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Each setter passes the backing field by ref with a column name string that matches the
        /// ColumnNames constant and the initTableDef column name. Keep those spellings aligned when
        /// renaming.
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
        /// typeof(repcapbatchaudit).Name yields "repcapbatchaudit". A class rename would change
        /// this value but not the literal in initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = (typeof(repcapbatchaudit)).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Hands the builder a lambda that pairs each backing field, by ref, with its typed Columns
        /// entry, following initTableDef's column order. A column added to the table needs a line
        /// here as well as entries in Columns, ColumnNames and colDefObjs.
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
        /// Empty, so unlike repcapbatch no key is generated here. An audit row keeps whatever
        /// rcbatchnum it was given, including 0 if none was set, and a row given 12 keeps 12.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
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
        /// These column objects are created against _tableDef. Touching them runs
        /// repcapbatchaudit's static initialization first, so _tableDef is already built.
        /// initTableDef must not reference Columns, or these fields would be created while
        /// _tableDef is still unassigned.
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
            /// All lists the fifteen columns in table order and has to be edited by hand alongside
            /// any column change.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { RCBATCHNUM, EXTBATCHID, RCSOURCENAME, RCSTATE, STATUS, DATECREATED, DATEMODIFIED, RCEXTUSER, USERNUM, AVAILABILITYID, USERACTIONID, LASTMODIFIEDUSERNUM, CHANGEREASON, DONOTPURGERCBATCH, RCDELETED });
        }

        /// <summary>
        /// Compile-time string constants for the column names, usable where a constant is required,
        /// without triggering _tableDef or Columns initialization.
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
        /// Builds the audit table definition from three parts: the column array, an index array
        /// that picks columns by position, and the table-level space and refFrom settings.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The column names, DataTypes and Char widths match repcapbatch: 36 for extbatchid, 20
            // for rcsourcename and rcextuser, and 250 for changereason. The Property strings spell
            // the private field names.
            ColumnDefinition[] colDefObjs = new ColumnDefinition[] { 
                                   new ColumnDefinition("rcbatchnum", DataType.Int) {
                                  // Unlike repcapbatch, no column here is primary and every
                                  // MaxNumKey is 0, including rcbatchnum. This is consistent with
                                  // SetMaxnumKey having nothing to do.
                                  Property = "_rcbatchnum", IsPrimary  = false, IsIdentity = false, MaxNumKey = 0 },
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
            // The only index picks position 0 (rcbatchnum) then position 6 (datemodified) and is
            // not unique, so duplicate batch numbers are allowed. Reordering colDefObjs would
            // silently change which columns it covers.
            IndexDefinition[] indexDefs = new IndexDefinition[] { 
                                   new IndexDefinition("repcapbatchaudit1", new ColumnDefinition[] { colDefObjs[0],colDefObjs[6] }, DbSpace.Small) { }
                    };
            // The table uses DbSpace.Small, the same space given to its index.
            DbSpace tableDbSpace = DbSpace.Small;
            string refFrom = "dranerel";
            // The table name literal matches TableName's class-derived value, and
            // typeof(repcapbatchaudit) links the definition back to this class.
            return new TableDefinition("repcapbatchaudit", colDefObjs, indexDefs, tableDbSpace, typeof(repcapbatchaudit), refFrom);
        }

    }

}
