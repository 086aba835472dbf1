/*
 * Maps one row of the cryptoschedrotation table onto an object with ten columns of integers,
 * 32-character text and date-time values. As in the types above, a static TableDefinition from
 * initTableDef backs GetTableDefinition and the nested Columns objects. The map delegate binds
 * each private field to its column by ref. SetMaxnumKey fills keyrotationnum from the legacy
 * generator only while it is 0. Unlike the other two tables, both this table and its indexes are
 * placed in DbSpace.Indexes, and a second index covers rotationdate together with status.
 */
#region Namespaces

using System;
using System.ComponentModel;    // Do not take this out, even if it is not being used, as we may not know if we need it during a release.
using Meldanix.Data;
using FenteLor.Common;

#endregion

namespace FenteLor
{
    [Serializable()]
    public sealed class cryptoschedrotation: DataObject
    {
    
        #region Attributes

        /// <summary>
        /// Primary key; 0 means unassigned until SetMaxnumKey runs.
        /// </summary>
        private long _keyrotationnum;
        private long _rotationtype;
        private long _keyprovidernum;
        private long _isolationid;
        /// <summary>
        /// Text and date fields start at the shared default constants instead of null or the
        /// DateTime default.
        /// </summary>
        private string _cryptokeyguid = Default.ONBASE_DEFAULT_STRING;
        private DateTime _rotationdate = Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _lastmodifieddate = Default.ONBASE_DEFAULT_DATETIME;
        private long _status;
        private long _schedtasknum;
        private long _flags;

        /// <summary>
        /// Created on first use of the type; Columns depends on it and initTableDef does not depend
        /// on Columns, so the order is safe to rely on.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Lazily set to the class name, which equals the table name in initTableDef.
        /// </summary>
        private static string _tableName;

        #endregion

        #region Methods
        
		protected internal override TableDefinition GetTableDefinition()
		{
            return _tableDef;
		}        
    
        #endregion
    
        #region Properties   

        public long keyrotationnum
        {
            get { return _keyrotationnum; }
            set { base.setFieldIfDifferent(ref _keyrotationnum, value, "keyrotationnum"); }
        }

        public long rotationtype
        {
            get { return _rotationtype; }
            set { base.setFieldIfDifferent(ref _rotationtype, value, "rotationtype"); }
        }

        public long keyprovidernum
        {
            get { return _keyprovidernum; }
            set { base.setFieldIfDifferent(ref _keyprovidernum, value, "keyprovidernum"); }
        }

        public long isolationid
        {
            get { return _isolationid; }
            set { base.setFieldIfDifferent(ref _isolationid, value, "isolationid"); }
        }

        public string cryptokeyguid
        {
            get { return _cryptokeyguid; }
            set { base.setFieldIfDifferent(ref _cryptokeyguid, value, "cryptokeyguid"); }
        }

        public DateTime rotationdate
        {
            get { return _rotationdate; }
            // The DateTime setters use the same base call as the integer and text ones, keyed by
            // the column name.
            set { base.setFieldIfDifferent(ref _rotationdate, value, "rotationdate"); }
        }

        public DateTime lastmodifieddate
        {
            get { return _lastmodifieddate; }
            set { base.setFieldIfDifferent(ref _lastmodifieddate, value, "lastmodifieddate"); }
        }

        public long status
        {
            get { return _status; }
            set { base.setFieldIfDifferent(ref _status, value, "status"); }
        }

        public long schedtasknum
        {
            get { return _schedtasknum; }
            set { base.setFieldIfDifferent(ref _schedtasknum, value, "schedtasknum"); }
        }

        public long flags
        {
            get { return _flags; }
            set { base.setFieldIfDifferent(ref _flags, value, "flags"); }
        }
        
        public static string TableName
        {
            get
            {
                if(_tableName == null)
                {
                    _tableName = typeof(cryptoschedrotation).Name;
                }
                return _tableName;
            }
        }

        #endregion

        #region Mapping

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Only stores the delegate. The ten MapColumn calls pair each field with the
            // same-named Columns entry, in table order.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
    			objectMapper.MapColumn(ref _keyrotationnum, cryptoschedrotation.Columns.KEYROTATIONNUM);
    			objectMapper.MapColumn(ref _rotationtype, cryptoschedrotation.Columns.ROTATIONTYPE);
    			objectMapper.MapColumn(ref _keyprovidernum, cryptoschedrotation.Columns.KEYPROVIDERNUM);
    			objectMapper.MapColumn(ref _isolationid, cryptoschedrotation.Columns.ISOLATIONID);
    			objectMapper.MapColumn(ref _cryptokeyguid, cryptoschedrotation.Columns.CRYPTOKEYGUID);
    			objectMapper.MapColumn(ref _rotationdate, cryptoschedrotation.Columns.ROTATIONDATE);
    			objectMapper.MapColumn(ref _lastmodifieddate, cryptoschedrotation.Columns.LASTMODIFIEDDATE);
    			objectMapper.MapColumn(ref _status, cryptoschedrotation.Columns.STATUS);
    			objectMapper.MapColumn(ref _schedtasknum, cryptoschedrotation.Columns.SCHEDTASKNUM);
    			objectMapper.MapColumn(ref _flags, cryptoschedrotation.Columns.FLAGS);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
			if(keyrotationnum == 0)
			{
				// Goes through the keyrotationnum setter. Example: a new object with
				// keyrotationnum 0 gets the generated key, while one loaded with 812 keeps 812.
				keyrotationnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.KeyRotationNum);
			}
        }        
        
        #endregion

        #region Key Generation
        
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region Table Definition 

        public static class Columns
        {
    		public static readonly IntegerColumn KEYROTATIONNUM = DatabaseColumn.Create<IntegerColumn>("keyrotationnum", _tableDef);
    		public static readonly IntegerColumn ROTATIONTYPE = DatabaseColumn.Create<IntegerColumn>("rotationtype", _tableDef);
    		public static readonly IntegerColumn KEYPROVIDERNUM = DatabaseColumn.Create<IntegerColumn>("keyprovidernum", _tableDef);
    		public static readonly IntegerColumn ISOLATIONID = DatabaseColumn.Create<IntegerColumn>("isolationid", _tableDef);
    		public static readonly CharColumn CRYPTOKEYGUID = DatabaseColumn.Create<CharColumn>("cryptokeyguid", _tableDef);
    		public static readonly DateTimeColumn ROTATIONDATE = DatabaseColumn.Create<DateTimeColumn>("rotationdate", _tableDef);
    		public static readonly DateTimeColumn LASTMODIFIEDDATE = DatabaseColumn.Create<DateTimeColumn>("lastmodifieddate", _tableDef);
    		public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
    		public static readonly IntegerColumn SCHEDTASKNUM = DatabaseColumn.Create<IntegerColumn>("schedtasknum", _tableDef);
    		public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Same column order as the cols array in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(KEYROTATIONNUM, ROTATIONTYPE, KEYPROVIDERNUM, ISOLATIONID, CRYPTOKEYGUID, ROTATIONDATE, LASTMODIFIEDDATE, STATUS, SCHEDTASKNUM, FLAGS);
        }

        public static class ColumnNames
        {
			public const string KEYROTATIONNUM = "keyrotationnum";
			public const string ROTATIONTYPE = "rotationtype";
			public const string KEYPROVIDERNUM = "keyprovidernum";
			public const string ISOLATIONID = "isolationid";
			public const string CRYPTOKEYGUID = "cryptokeyguid";
			public const string ROTATIONDATE = "rotationdate";
			public const string LASTMODIFIEDDATE = "lastmodifieddate";
			public const string STATUS = "status";
			public const string SCHEDTASKNUM = "schedtasknum";
			public const string FLAGS = "flags";
        }

        internal static TableDefinition initTableDef()
        {
            // The only column marked IsPrimary and given a MaxNumKey.
            ColumnDefinition col0 = new ColumnDefinition("keyrotationnum", DataType.Integer);
            col0.IsPrimary = true;
            col0.MaxNumKey = 1423;
            col0.Property = "_keyrotationnum";
            ColumnDefinition col1 = new ColumnDefinition("rotationtype", DataType.Integer);
            col1.Property = "_rotationtype";
            ColumnDefinition col2 = new ColumnDefinition("keyprovidernum", DataType.Integer);
            col2.Property = "_keyprovidernum";
            ColumnDefinition col3 = new ColumnDefinition("isolationid", DataType.Integer);
            col3.Property = "_isolationid";
            // 32 characters fits a GUID written as bare hex digits, as Guid.ToString("N")
            // produces; the hyphenated 36-character form would not fit.
            ColumnDefinition col4 = new ColumnDefinition("cryptokeyguid", DataType.Char, 32);
            col4.Property = "_cryptokeyguid";
            ColumnDefinition col5 = new ColumnDefinition("rotationdate", DataType.DateTime);
            col5.Property = "_rotationdate";
            ColumnDefinition col6 = new ColumnDefinition("lastmodifieddate", DataType.DateTime);
            col6.Property = "_lastmodifieddate";
            ColumnDefinition col7 = new ColumnDefinition("status", DataType.Integer);
            col7.Property = "_status";
            ColumnDefinition col8 = new ColumnDefinition("schedtasknum", DataType.Integer);
            col8.Property = "_schedtasknum";
            ColumnDefinition col9 = new ColumnDefinition("flags", DataType.Integer);
            col9.Property = "_flags";

            ColumnDefinition[] cols = new ColumnDefinition[] {
                col0,
                col1,
                col2,
                col3,
                col4,
                col5,
                col6,
                col7,
                col8,
                col9};

            // The first index makes keyrotationnum unique. The second leads with rotationdate and
            // then status, so it serves lookups by date or by date and status, but not by status
            // alone.
            IndexDefinition[] indxs = new IndexDefinition[] { 
                new IndexDefinition("cryptoschedrotation1", new ColumnDefinition[] { col0}, DbSpace.Indexes) { IsUnique = true },
                new IndexDefinition("cryptoschedrotation2", new ColumnDefinition[] { col5, col7}, DbSpace.Indexes)
			};

            // The table space here is DbSpace.Indexes, matching its two indexes, where the other
            // two tables use DbSpace.Primary.
            return new TableDefinition("cryptoschedrotation", cols, indxs, DbSpace.Indexes, typeof(cryptoschedrotation), "dranerel");
        }

        #endregion
    }
}
