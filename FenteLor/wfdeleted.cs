/*
 * Maps rows of the wfdeleted table, kept in the Security space, with columns for an item id, a
 * name, an item type, a scope, a date, a user number and flags. The primary key is composite, made
 * of wfitemid and usernum. A separate unique index over wfitemtype and wfitemid limits each type
 * and id pair to one row, whatever the user. As in the other table classes, one static
 * TableDefinition feeds both the Columns helpers and GetTableDefinition, the setters go through
 * setFieldIfDifferent, and the map delegate binds fields directly. Both key columns are supplied
 * by the caller, since SetMaxnumKey is empty and every MaxNumKey is 0.
 */
using System;
using Meldanix.Data;
using Meldanix.Types;

namespace FenteLor
{
    ///<summary>
    ///<para> Default values for the wfdeleted database object may be found in the FenteLor.Common.Default class. </para>
    ///</summary>
    [Serializable]
    public sealed class wfdeleted: DataObject
    {
        private long                           _wfitemid                   ;
        /// <summary>
        /// Starts from the shared default string rather than null. The column definition caps this
        /// value at 50 characters.
        /// </summary>
        private string                         _wfitemname                 = Common.Default.ONBASE_DEFAULT_STRING;
        private long                           _wfitemtype                 ;
        private long                           _scope                      ;
        /// <summary>
        /// Starts from Common.Default.ONBASE_DEFAULT_DATETIME rather than default(DateTime), which
        /// would be DateTime.MinValue.
        /// </summary>
        private DateTime                       _deleteddate                = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long                           _usernum                    ;
        private long                           _flags                      ;
        private static string                  _tableName                  ;
        [NonSerialized]
        private static TableDefinition         _tableDef                   =   initTableDef();
        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
        public static class Columns
        {
            public static readonly IntegerColumn WFITEMID = DatabaseColumn.Create<IntegerColumn>("wfitemid",_tableDef);
            /// <summary>
            /// The name column uses CharColumn, matching DataType.Char in initTableDef, while the
            /// integer columns use IntegerColumn and the date uses DateTimeColumn.
            /// </summary>
            public static readonly CharColumn WFITEMNAME = DatabaseColumn.Create<CharColumn>("wfitemname",_tableDef);
            public static readonly IntegerColumn WFITEMTYPE = DatabaseColumn.Create<IntegerColumn>("wfitemtype",_tableDef);
            public static readonly IntegerColumn SCOPE = DatabaseColumn.Create<IntegerColumn>("scope",_tableDef);
            public static readonly DateTimeColumn DELETEDDATE = DatabaseColumn.Create<DateTimeColumn>("deleteddate",_tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum",_tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags",_tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{WFITEMID, WFITEMNAME, WFITEMTYPE, SCOPE, DELETEDDATE, USERNUM, FLAGS});
        }
        public static class ColumnNames
        {
            /// <summary>
            /// These must stay identical to the names passed in Columns and initTableDef, since
            /// nothing ties the constants to them.
            /// </summary>
            public const string WFITEMID = "wfitemid";
            public const string WFITEMNAME = "wfitemname";
            public const string WFITEMTYPE = "wfitemtype";
            public const string SCOPE = "scope";
            public const string DELETEDDATE = "deleteddate";
            public const string USERNUM = "usernum";
            public const string FLAGS = "flags";
        }
        public long wfitemid
        {
            get { return _wfitemid; }
            set { setFieldIfDifferent(ref _wfitemid, value, "wfitemid" ); }
        }
        public string wfitemname
        {
            get { return _wfitemname; }
            set { setFieldIfDifferent(ref _wfitemname, value, "wfitemname" ); }
        }
        public long wfitemtype
        {
            get { return _wfitemtype; }
            set { setFieldIfDifferent(ref _wfitemtype, value, "wfitemtype" ); }
        }
        public long scope
        {
            get { return _scope; }
            set { setFieldIfDifferent(ref _scope, value, "scope" ); }
        }
        public DateTime deleteddate
        {
            get { return _deleteddate; }
            set { setFieldIfDifferent(ref _deleteddate, value, "deleteddate" ); }
        }
        public long usernum
        {
            get { return _usernum; }
            set { setFieldIfDifferent(ref _usernum, value, "usernum" ); }
        }
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags" ); }
        }
        /// <summary> Convenience helper for referring to the table’s name in string format. </summary>
        public static string TableName
        {
            get {
                // Caches typeof(wfdeleted).Name, which equals the table name "wfdeleted". Renaming
                // the class would make the two differ.
                if (_tableName == null)
                {
                    _tableName = typeof(wfdeleted).Name;
                }
                return _tableName;
            }
        }
        
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                // Every field is passed by ref in the same order as the column definitions, so
                // mapped values skip setFieldIfDifferent.
                objectMapper.MapColumn(ref this._wfitemid, Columns.WFITEMID);
                objectMapper.MapColumn(ref this._wfitemname, Columns.WFITEMNAME);
                objectMapper.MapColumn(ref this._wfitemtype, Columns.WFITEMTYPE);
                objectMapper.MapColumn(ref this._scope, Columns.SCOPE);
                objectMapper.MapColumn(ref this._deleteddate, Columns.DELETEDDATE);
                objectMapper.MapColumn(ref this._usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Nothing in this class assigns wfitemid or usernum. Both key parts keep whatever the
        /// caller set, or 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        
        internal static TableDefinition initTableDef()
        {
            var wfitemidDef = new ColumnDefinition("wfitemid", DataType.Integer);
            wfitemidDef.Property = "_wfitemid";
            // wfitemid is one of two primary columns, and usernum below is the other. Together
            // they form the key, for example item 7 with user 5.
            wfitemidDef.IsPrimary = true;
            wfitemidDef.IsIdentity = false;
            wfitemidDef.MaxNumKey = 0;
            // The Char length of 50 lives only in this definition; the wfitemname setter does not
            // shorten longer values.
            var wfitemnameDef = new ColumnDefinition("wfitemname", DataType.Char, 50);
            wfitemnameDef.Property = "_wfitemname";
            wfitemnameDef.IsPrimary = false;
            wfitemnameDef.IsIdentity = false;
            wfitemnameDef.MaxNumKey = 0;
            var wfitemtypeDef = new ColumnDefinition("wfitemtype", DataType.Integer);
            wfitemtypeDef.Property = "_wfitemtype";
            wfitemtypeDef.IsPrimary = false;
            wfitemtypeDef.IsIdentity = false;
            wfitemtypeDef.MaxNumKey = 0;
            var scopeDef = new ColumnDefinition("scope", DataType.Integer);
            scopeDef.Property = "_scope";
            scopeDef.IsPrimary = false;
            scopeDef.IsIdentity = false;
            scopeDef.MaxNumKey = 0;
            var deleteddateDef = new ColumnDefinition("deleteddate", DataType.DateTime);
            deleteddateDef.Property = "_deleteddate";
            deleteddateDef.IsPrimary = false;
            deleteddateDef.IsIdentity = false;
            deleteddateDef.MaxNumKey = 0;
            var usernumDef = new ColumnDefinition("usernum", DataType.Integer);
            usernumDef.Property = "_usernum";
            // As the second primary column, usernum makes keys (7, 5) and (7, 9) distinct.
            usernumDef.IsPrimary = true;
            usernumDef.IsIdentity = false;
            usernumDef.MaxNumKey = 0;
            var flagsDef = new ColumnDefinition("flags", DataType.Integer);
            flagsDef.Property = "_flags";
            flagsDef.IsPrimary = false;
            flagsDef.IsIdentity = false;
            flagsDef.MaxNumKey = 0;
            // The unique wfdeleted1 index lists wfitemtype before wfitemid and leaves out usernum.
            // Rows (type 2, item 7, user 5) and (type 2, item 7, user 9) have different primary
            // keys but the same index pair, so only one of them can be stored. The table and its
            // index are placed in DbSpace.Security.
            return new TableDefinition("wfdeleted", new ColumnDefinition[]{wfitemidDef,wfitemnameDef,wfitemtypeDef,scopeDef,deleteddateDef,usernumDef,flagsDef}, new IndexDefinition[]{
                            new IndexDefinition("wfdeleted1", new ColumnDefinition[] {wfitemtypeDef,wfitemidDef}, DbSpace.Security){IsUnique = true}}, DbSpace.Security, typeof(wfdeleted), "dranerel");
        }
    }
}
