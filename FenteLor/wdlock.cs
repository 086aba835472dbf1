/*
 * Maps one row of the wdlock table to an object with seven fields: an item number, a 36-character
 * token, lockshared, deep, an expiry date, a user number and a 100-character handler name. Each
 * public setter hands its field and column name to the base DataObject. InitializeColumns gives
 * the base mapper direct references to the same fields. The static TableDefinition is built once
 * by initTableDef and describes the columns and two indexes, and the typed Columns objects are
 * created against it. No column is primary and SetMaxnumKey does nothing, so the class assigns no
 * key of its own.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Static members such as _tableDef are not part of the serialized state; only the seven
    /// instance fields are.
    /// </summary>
    [Serializable()]
    public sealed class wdlock : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Returns the single definition built when the type is first initialized, so every
        /// instance returns the same object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        private long _itemnum;

        public long itemnum
        {
            // The setter goes through the base helper instead of assigning the field, passing the
            // matching ColumnNames constant; that constant must name the same column that
            // InitializeColumns maps this field to, and the other setters follow the same pattern.
            set {base.setFieldIfDifferent(ref _itemnum, value, ColumnNames.ITEMNUM);}
            get {return _itemnum;}
        }

        /// <summary>
        /// String fields start at the shared default string rather than null; the long fields start
        /// at 0.
        /// </summary>
        private string _wdtoken = Common.Default.ONBASE_DEFAULT_STRING;

        public string wdtoken
        {
            set {base.setFieldIfDifferent(ref _wdtoken, value, ColumnNames.WDTOKEN);}
            get {return _wdtoken;}
        }

        private long _lockshared;

        public long lockshared
        {
            set {base.setFieldIfDifferent(ref _lockshared, value, ColumnNames.LOCKSHARED);}
            get {return _lockshared;}
        }

        private long _deep;

        public long deep
        {
            set {base.setFieldIfDifferent(ref _deep, value, ColumnNames.DEEP);}
            get {return _deep;}
        }

        /// <summary>
        /// Starts at the shared default date, not at default(DateTime).
        /// </summary>
        private DateTime _expiredate = Common.Default.ONBASE_DEFAULT_DATETIME;

        public DateTime expiredate
        {
            set {base.setFieldIfDifferent(ref _expiredate, value, ColumnNames.EXPIREDATE);}
            get {return _expiredate;}
        }

        private long _usernum;

        public long usernum
        {
            set {base.setFieldIfDifferent(ref _usernum, value, ColumnNames.USERNUM);}
            get {return _usernum;}
        }

        private string _wdhandlername = Common.Default.ONBASE_DEFAULT_STRING;

        public string wdhandlername
        {
            set {base.setFieldIfDifferent(ref _wdhandlername, value, ColumnNames.WDHANDLERNAME);}
            get {return _wdhandlername;}
        }

        /// <summary>
        /// Static initializers run in textual order, so this null assignment happens before
        /// _tableDef's initializer calls initTableDef, which reads TableName.
        /// </summary>
        private static string _tableName = null;

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // The name is taken from the class itself, giving "wdlock", so renaming the
                    // class renames the table.
                    _tableName = typeof(wdlock).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// These are compile-time constants, so initTableDef can use them during static setup
        /// without triggering any other initializer.
        /// </summary>
        public static class ColumnNames
        {
            public const string ITEMNUM = "itemnum";
            public const string WDTOKEN = "wdtoken";
            public const string LOCKSHARED = "lockshared";
            public const string DEEP = "deep";
            public const string EXPIREDATE = "expiredate";
            public const string USERNUM = "usernum";
            public const string WDHANDLERNAME = "wdhandlername";
        }

        /// <summary>
        /// Each field here is created from _tableDef, so this nested class's initializer first
        /// forces wdlock's own static setup to finish. initTableDef must therefore never read
        /// Columns, or these objects would be built while _tableDef is still null.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMNUM, _tableDef);
            public static readonly CharColumn WDTOKEN = DatabaseColumn.Create<CharColumn>(ColumnNames.WDTOKEN, _tableDef);
            public static readonly IntegerColumn LOCKSHARED = DatabaseColumn.Create<IntegerColumn>(ColumnNames.LOCKSHARED, _tableDef);
            public static readonly IntegerColumn DEEP = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DEEP, _tableDef);
            public static readonly DateTimeColumn EXPIREDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.EXPIREDATE, _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERNUM, _tableDef);
            public static readonly CharColumn WDHANDLERNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.WDHANDLERNAME, _tableDef);
            /// <summary>
            /// Lists the columns in the same order as columnDefinitions. A new column has to be
            /// added here, to ColumnNames, to the fields, to the map action and to initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ITEMNUM, WDTOKEN, LOCKSHARED, DEEP, EXPIREDATE, USERNUM, WDHANDLERNAME });
        }

        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda passes the instance fields by reference, so the mapper reads and writes
            // them directly without going through the property setters.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _wdtoken, Columns.WDTOKEN);
                objectMapper.MapColumn(ref _lockshared, Columns.LOCKSHARED);
                objectMapper.MapColumn(ref _deep, Columns.DEEP);
                objectMapper.MapColumn(ref _expiredate, Columns.EXPIREDATE);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _wdhandlername, Columns.WDHANDLERNAME);
            });
        }
        /// <summary>
        /// Left empty, so no key is assigned. No column in initTableDef is primary or has a nonzero
        /// MaxNumKey.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columnDefinitions = new ColumnDefinition[] {
                          			new ColumnDefinition(ColumnNames.ITEMNUM,
                            Meldanix.Data.DataType.Integer)
                        	{
                            // Each Property string spells the private field its column belongs to,
                            // so renaming a field means changing this string too.
                            Property = "_itemnum",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = (long)0,
                        	},
                          			new ColumnDefinition(ColumnNames.WDTOKEN,
                            Meldanix.Data.DataType.StringFixedLength, 36)
                        	{
                            Property = "_wdtoken",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = (long)0,
                        	},
                          			new ColumnDefinition(ColumnNames.LOCKSHARED,
                            Meldanix.Data.DataType.Integer)
                        	{
                            Property = "_lockshared",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = (long)0,
                        	},
                          			new ColumnDefinition(ColumnNames.DEEP,
                            Meldanix.Data.DataType.Integer)
                        	{
                            Property = "_deep",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = (long)0,
                        	},
                          			new ColumnDefinition(ColumnNames.EXPIREDATE,
                            (Meldanix.Data.DataType)5)
                        	{
                            Property = "_expiredate",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = (long)0,
                        	},
                          			new ColumnDefinition(ColumnNames.USERNUM,
                            Meldanix.Data.DataType.Integer)
                        	{
                            Property = "_usernum",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = (long)0,
                        	},
                          			new ColumnDefinition(ColumnNames.WDHANDLERNAME,
                            Meldanix.Data.DataType.StringFixedLength, 100)
                        	{
                            Property = "_wdhandlername",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = (long)0,
                        	},
                        };
            // Indexes pick columns by array position: wdlock1 uses positions 0 and 6, which are
            // itemnum and wdhandlername, and wdlock2 uses position 1, which is wdtoken. Inserting
            // a column earlier in columnDefinitions would shift these without any error.
            IndexDefinition[] indexDefinitions = new IndexDefinition[] {
                          				new IndexDefinition("wdlock1", new ColumnDefinition[]
                                                    { 
                                                      columnDefinitions[0],columnDefinitions[6], 
                                                    }, DbSpace.DbSpace1),
                          				new IndexDefinition("wdlock2", new ColumnDefinition[]
                                                    { 
                                                      columnDefinitions[1], 
                                                    }, DbSpace.DbSpace1),
                        };
            // Through TableName the table is named "wdlock", and the table and both its indexes
            // are placed in DbSpace1.
            return new TableDefinition(TableName,
                            columnDefinitions, indexDefinitions,	Meldanix.Data.DbSpace.DbSpace1, typeof(wdlock), "dranerel");
        }
    }
}
