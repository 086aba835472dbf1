/*
 * Maps one row of the notification table, a seven-column record keyed by four integer columns,
 * onto a serializable DataObject. A static TableDefinition from initTableDef feeds
 * GetTableDefinition and the nested Columns handles. InitializeColumns binds the backing fields to
 * those handles, and the setters write through setFieldIfDifferent. Unlike notetype, SetMaxnumKey
 * does nothing, so no key part is generated by this class.
 */
using System;
using Meldanix.Data;

/// <summary>
/// Hyperdata persistence object for table notification
/// </summary>
namespace FenteLor
{
    [Serializable]
    public sealed class notification : DataObject
    {
        #region members
        /// <summary>
        /// email is the only string field and starts at the shared ONBASE default string; the
        /// numeric fields start at zero.
        /// </summary>
        private string _email = Common.Default.ONBASE_DEFAULT_STRING;
        private long _keytypenum = default(long);
        private long _usernum = default(long);
        private long _usergroupnum = default(long);
        private long _notilistnum = default(long);
        private long _flags = default(long);
        private long _processingflag = default(long);

        /// <summary>
        /// Built once by the static initializer; the Columns handles and GetTableDefinition both
        /// read this same instance.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        #endregion

        #region Table Definition

        //returns the TableDefinition for this table
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion

        #region Constructor(s)
        public notification() : base()
        {
        }
        #endregion

        #region accessors

        /// <summary>
        /// keytypenum, usernum, usergroupnum and notilistnum together form the primary key in
        /// initTableDef. All four are plain settable fields that receive no generated values.
        /// </summary>
        public long keytypenum
        {
            get { return _keytypenum; }
            set { base.setFieldIfDifferent(ref _keytypenum, value, "keytypenum"); }
        }

        public long usernum
        {
            get { return _usernum; }
            set { base.setFieldIfDifferent(ref _usernum, value, "usernum"); }
        }

        public long usergroupnum
        {
            get { return _usergroupnum; }
            set { base.setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum"); }
        }

        public long notilistnum
        {
            get { return _notilistnum; }
            set { base.setFieldIfDifferent(ref _notilistnum, value, "notilistnum"); }
        }

        /// <summary>
        /// flags and processingflag are ordinary Int32 columns outside the key.
        /// </summary>
        public long flags
        {
            get { return _flags; }
            set { base.setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        /// <summary>
        /// Defined as a Char column of length 80 in initTableDef; no length check happens here.
        /// </summary>
        public string email
        {
            get { return _email; }
            set { base.setFieldIfDifferent(ref _email, value, "email"); }
        }

        public long processingflag
        {
            get { return _processingflag; }
            set { base.setFieldIfDifferent(ref _processingflag, value, "processingflag"); }
        }
        
        #endregion

        /// <summary>
        /// Table name
        /// </summary>
        public static string TableName
        {
            // Lazily taken from the CLR type name, which matches the "notification" string in
            // initTableDef only as long as the class keeps that name.
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(notification).Name;
                }
                return _tableName;
            }
        }
        private static string _tableName = null;

        #region Table Structure static class

        /// <summary>
        /// Defines the table's schema
        /// Used to generate SQL statements (e.g., queries, parameter binding)
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Handles are created by name against the shared _tableDef; integer columns use
            /// IntegerColumn and the one Char column uses CharColumn.
            /// </summary>
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
            public static readonly IntegerColumn NOTILISTNUM = DatabaseColumn.Create<IntegerColumn>("notilistnum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly CharColumn EMAIL = DatabaseColumn.Create<CharColumn>("email", _tableDef);
            public static readonly IntegerColumn PROCESSINGFLAG = DatabaseColumn.Create<IntegerColumn>("processingflag", _tableDef);

            /// <summary>
            /// Collects all seven handles in table order; update it together with the individual
            /// fields.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                KEYTYPENUM,
                USERNUM,
                USERGROUPNUM,
                NOTILISTNUM,
                FLAGS,
                EMAIL,
                PROCESSINGFLAG
            );
        }
        #endregion

        #region Column Name static class

        /// <summary>
        /// Defines a string constant for each column's name
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These are const, so their values are copied into calling assemblies at compile time.
            /// </summary>
            public const string KEYTYPENUM = "keytypenum";
            public const string USERNUM = "usernum";
            public const string USERGROUPNUM = "usergroupnum";
            public const string NOTILISTNUM = "notilistnum";
            public const string FLAGS = "flags";
            public const string EMAIL = "email";
            public const string PROCESSINGFLAG = "processingflag";
        }
        #endregion

        /// <summary>
        /// Initialize column properties
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Registers a map action that binds each backing field by ref to its column handle,
            // bypassing the property setters.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref this._keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref this._usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref this._usergroupnum, Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref this._notilistnum, Columns.NOTILISTNUM);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                objectMapper.MapColumn(ref this._email, Columns.EMAIL);
                objectMapper.MapColumn(ref this._processingflag, Columns.PROCESSINGFLAG);
            });
        }

        /// <summary>
        /// Left empty because no column here has a nonzero MaxNumKey. Each key part keeps whatever
        /// value a caller set, or zero if none was set.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Table definition for notification
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The first four entries are marked IsPrimary, giving a composite key. Their positions
            // matter, because the index below takes columnDefinitions[3].
            ColumnDefinition[] columnDefinitions = new ColumnDefinition[]
			{
new ColumnDefinition("keytypenum",Meldanix.Data.DataType.Int32){
			        Property="_keytypenum",
			        IsPrimary=true,
			        IsIdentity = false,
			        MaxNumKey=0},
new ColumnDefinition("usernum",Meldanix.Data.DataType.Int32){
			        Property="_usernum",
			        IsPrimary=true,
			        IsIdentity = false,
			        MaxNumKey=0},
new ColumnDefinition("usergroupnum",Meldanix.Data.DataType.Int32){
			        Property="_usergroupnum",
			        IsPrimary=true,
			        IsIdentity = false,
			        MaxNumKey=0},
new ColumnDefinition("notilistnum",Meldanix.Data.DataType.Int32){
			        Property="_notilistnum",
			        IsPrimary=true,
			        IsIdentity = false,
			        MaxNumKey=0},
new ColumnDefinition("flags",Meldanix.Data.DataType.Int32){
			        Property="_flags",
			        IsPrimary=false,
			        IsIdentity = false,
			        MaxNumKey=0},
new ColumnDefinition("email",Meldanix.Data.DataType.Char,80){
			        Property="_email",
			        IsPrimary=false,
			        IsIdentity = false,
			        MaxNumKey=0},
new ColumnDefinition("processingflag",Meldanix.Data.DataType.Int32){
			        Property="_processingflag",
			        IsPrimary=false,
			        IsIdentity = false,
			        MaxNumKey=0}
			};

            // notification1 indexes notilistnum alone, the fourth key column, and sets no
            // IsUnique, unlike notetype1.
            IndexDefinition[] indexDefinitions = new IndexDefinition[]
            {
new IndexDefinition
                    (
                        "notification1",
                        new ColumnDefinition[] { 
                            columnDefinitions[3]},
                        Meldanix.Data.DbSpace.TableSpace)
            };

            // The table is stored in TableSpace, under "dranerel".
            return new TableDefinition("notification", columnDefinitions, indexDefinitions, Meldanix.Data.DbSpace.TableSpace, typeof(notification), "dranerel");
        }
    }

}
