using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;
using System;

namespace FenteLor
{
    /// <summary>
    /// Contains the mapping of the WFLOG table columns to the corresponding object properties.
    /// </summary>
    [Serializable]
    public sealed class wflog : DataObject
    {
        /// <summary>
        /// statenum, lcnum and itemnum together form the composite primary key, so all three must
        /// be set before a row can be addressed.
        /// </summary>
        private long _statenum;
        private long _lcnum;
        private long _itemnum;
        private long _usernum;
        /// <summary>
        /// Both times start at the shared default DateTime rather than DateTime.MinValue, so an
        /// unset exit time is stored as that default.
        /// </summary>
        private System.DateTime _entrytime = Common.Default.ONBASE_DEFAULT_DATETIME;
        private System.DateTime _exittime = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _flags;
        private long _exitusernum;
        private long _statenumto;
        private long _wfcontenttype;
        private long _contentclassnum;
        /// <summary>
        /// The shared static definition is never serialized with a log row.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Provides the column names for the WFLOG table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Holds the WFLOG.STATENUM column.
            /// </summary>
            public static readonly IntegerColumn STATENUM = DatabaseColumn.Create<IntegerColumn>("statenum", _tableDef);
            /// <summary>
            /// Holds the WFLOG.LCNUM column.
            /// </summary>
            public static readonly IntegerColumn LCNUM = DatabaseColumn.Create<IntegerColumn>("lcnum", _tableDef);
            /// <summary>
            /// Holds the WFLOG.ITEMNUM column.
            /// </summary>
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            /// <summary>
            /// Holds the WFLOG.USERNUM column.
            /// </summary>
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            /// <summary>
            /// Holds the WFLOG.ENTRYTIME column.
            /// </summary>
            public static readonly DateTimeColumn ENTRYTIME = DatabaseColumn.Create<DateTimeColumn>("entrytime", _tableDef);
            /// <summary>
            /// Holds the WFLOG.EXITTIME column.
            /// </summary>
            public static readonly DateTimeColumn EXITTIME = DatabaseColumn.Create<DateTimeColumn>("exittime", _tableDef);
            /// <summary>
            /// Holds the WFLOG.FLAGS column.
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Holds the WFLOG.EXITUSERNUM column.
            /// </summary>
            public static readonly IntegerColumn EXITUSERNUM = DatabaseColumn.Create<IntegerColumn>("exitusernum", _tableDef);
            /// <summary>
            /// Holds the WFLOG.STATENUMTO column.
            /// </summary>
            public static readonly IntegerColumn STATENUMTO = DatabaseColumn.Create<IntegerColumn>("statenumto", _tableDef);
            /// <summary>
            /// Holds the WFLOG.WFCONTENTTYPE column.
            /// </summary>
            public static readonly IntegerColumn WFCONTENTTYPE = DatabaseColumn.Create<IntegerColumn>("wfcontenttype", _tableDef);
            /// <summary>
            /// Holds the WFLOG.CONTENTCLASSNUM column.
            /// </summary>
            public static readonly IntegerColumn CONTENTCLASSNUM = DatabaseColumn.Create<IntegerColumn>("contentclassnum", _tableDef);

            /// <summary>
            /// Holds all columns used by the table.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { STATENUM, LCNUM, ITEMNUM, USERNUM, ENTRYTIME, EXITTIME, FLAGS, EXITUSERNUM, STATENUMTO, WFCONTENTTYPE, CONTENTCLASSNUM });
        }

        /// <summary>
        /// Provides the string names of the columns in the WFLOG table.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// The name of the WFLOG.STATENUM column.
            /// </summary>
            public const string STATENUM = "statenum";
            /// <summary>
            /// The name of the WFLOG.LCNUM column.
            /// </summary>
            public const string LCNUM = "lcnum";
            /// <summary>
            /// The name of the WFLOG.ITEMNUM column.
            /// </summary>
            public const string ITEMNUM = "itemnum";
            /// <summary>
            /// The name of the WFLOG.USERNUM column.
            /// </summary>
            public const string USERNUM = "usernum";
            /// <summary>
            /// The name of the WFLOG.ENTRYTIME column.
            /// </summary>
            public const string ENTRYTIME = "entrytime";
            /// <summary>
            /// The name of the WFLOG.EXITTIME column.
            /// </summary>
            public const string EXITTIME = "exittime";
            /// <summary>
            /// The name of the WFLOG.FLAGS column.
            /// </summary>
            public const string FLAGS = "flags";
            /// <summary>
            /// The name of the WFLOG.EXITUSERNUM column.
            /// </summary>
            public const string EXITUSERNUM = "exitusernum";
            /// <summary>
            /// The name of the WFLOG.STATENUMTO column.
            /// </summary>
            public const string STATENUMTO = "statenumto";
            /// <summary>
            /// The name of the WFLOG.WFCONTENTTYPE column.
            /// </summary>
            public const string WFCONTENTTYPE = "wfcontenttype";
            /// <summary>
            /// The name of the WFLOG.CONTENTCLASSNUM column.
            /// </summary>
            public const string CONTENTCLASSNUM = "contentclassnum";
        }

        /// <summary>
        /// Gets or sets the value of the WFLOG table's statenum column.
        /// </summary>
		public long statenum
		{
			get 
			{
				return _statenum;
			}
			set 
			{
                setFieldIfDifferent(ref _statenum, value, ColumnNames.STATENUM);
            }
		}

        /// <summary>
        /// Gets or sets the value of the WFLOG table's lcnum column.
        /// </summary>
		public long lcnum
		{
			get 
			{
				return _lcnum;
			}
			set 
			{
                setFieldIfDifferent(ref _lcnum, value, ColumnNames.LCNUM);
            }
		}

        /// <summary>
        /// Gets or sets the value of the WFLOG table's itemnum column.
        /// </summary>
		public long itemnum
		{
			get 
			{
				return _itemnum;
			}
			set 
			{
                setFieldIfDifferent(ref _itemnum, value, ColumnNames.ITEMNUM);
            }
		}

        /// <summary>
        /// Gets or sets the value of the WFLOG table's usernum column.
        /// </summary>
		public long usernum
		{
			get 
			{
				return _usernum;
			}
			set 
			{
                setFieldIfDifferent(ref _usernum, value, ColumnNames.USERNUM);
            }
		}

        /// <summary>
        /// Gets or sets the value of the WFLOG table's entrytime column.
        /// </summary>
		public System.DateTime entrytime
		{
			get 
			{
				return _entrytime;
			}
			set 
			{
                setFieldIfDifferent(ref _entrytime, value, ColumnNames.ENTRYTIME);
            }
		}

        /// <summary>
        /// Gets or sets the value of the WFLOG table's exittime column.
        /// </summary>
		public System.DateTime exittime
		{
			get 
			{
				return _exittime;
			}
			set 
			{
                // Unless this is set, exittime keeps its default value, and the log9 and wflog10
                // indexes will include that default.
                setFieldIfDifferent(ref _exittime, value, ColumnNames.EXITTIME);
            }
		}

        /// <summary>
        /// Gets or sets the value of the WFLOG table's flags column.
        /// </summary>
		public long flags
		{
			get 
			{
				return _flags;
			}
			set 
			{
                setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS);
            }
		}

        /// <summary>
        /// Gets or sets the value of the WFLOG table's exitusernum column.
        /// </summary>
		public long exitusernum
		{
			get 
			{
				return _exitusernum;
			}
			set 
			{
                setFieldIfDifferent(ref _exitusernum, value, ColumnNames.EXITUSERNUM);
            }
		}

        /// <summary>
        /// Gets or sets the value of the WFLOG table's statenumto column.
        /// </summary>
		public long statenumto
		{
			get 
			{
				return _statenumto;
			}
			set 
			{
                setFieldIfDifferent(ref _statenumto, value, ColumnNames.STATENUMTO);
            }
		}

        /// <summary>
        /// Gets or sets the value of the WFLOG table's wfcontenttype column.
        /// </summary>
		public long wfcontenttype
		{
			get 
			{
				return _wfcontenttype;
			}
			set 
			{
                setFieldIfDifferent(ref _wfcontenttype, value, ColumnNames.WFCONTENTTYPE);
            }
		}

        /// <summary>
        /// Gets or sets the value of the WFLOG table's contentclassnum column.
        /// </summary>
		public long contentclassnum
		{
			get 
			{
				return _contentclassnum;
			}
			set 
			{
                setFieldIfDifferent(ref _contentclassnum, value, ColumnNames.CONTENTCLASSNUM);
            }
		}
		
		public static string TableName
		{
			get
			{
				// The name is computed once from the class name and must match the "wflog" table
				// name used in initTableDef.
				if (_tableName == null)
				{
					_tableName = typeof(wflog).Name;
				}
				return _tableName;
			}
		}

		private static string _tableName;	
		
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
		    // The mapping order follows the colDef array; adding a column means adding it to the
		    // fields, Columns, ColumnNames, this list and initTableDef.
		    builder.SetMapAction(objectMapper =>
		    {
				objectMapper.MapColumn(ref _statenum, Columns.STATENUM);
                objectMapper.MapColumn(ref _lcnum, Columns.LCNUM);
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _entrytime, Columns.ENTRYTIME);
                objectMapper.MapColumn(ref _exittime, Columns.EXITTIME);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _exitusernum, Columns.EXITUSERNUM);
                objectMapper.MapColumn(ref _statenumto, Columns.STATENUMTO);
                objectMapper.MapColumn(ref _wfcontenttype, Columns.WFCONTENTTYPE);
                objectMapper.MapColumn(ref _contentclassnum, Columns.CONTENTCLASSNUM);
            });
		}

        /// <summary>
        /// Empty because no column sets MaxNumKey; the caller supplies every key value, including
        /// all three key parts.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration { get { return false; } }		

        /// <summary>
        /// Defines properties, types and the index information in memory for table WFLOG.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The array size must equal the number of colDef entries filled in below; eleven
            // columns fill indexes 0 through 10.
            ColumnDefinition[] colDef = new ColumnDefinition[11];
            colDef[0] = new ColumnDefinition("statenum", DataType.NumberInt32);
            colDef[0].Property = "_statenum";
            // This is the first of three IsPrimary columns; the rows are keyed by state, lc and
            // item together.
            colDef[0].IsPrimary = true;
            colDef[0].IsIdentity = false;
            colDef[0].MaxNumKey = 0;
            colDef[1] = new ColumnDefinition("lcnum", DataType.NumberInt32);
            colDef[1].Property = "_lcnum";
            colDef[1].IsPrimary = true;
            colDef[1].IsIdentity = false;
            colDef[1].MaxNumKey = 0;
            colDef[2] = new ColumnDefinition("itemnum", DataType.NumberInt32);
            colDef[2].Property = "_itemnum";
            colDef[2].IsPrimary = true;
            colDef[2].IsIdentity = false;
            colDef[2].MaxNumKey = 0;
            colDef[3] = new ColumnDefinition("usernum", DataType.NumberInt32);
            colDef[3].Property = "_usernum";
            colDef[3].IsPrimary = false;
            colDef[3].IsIdentity = false;
            colDef[3].MaxNumKey = 0;
            colDef[4] = new ColumnDefinition("entrytime", DataType.DateTime);
            colDef[4].Property = "_entrytime";
            colDef[4].IsPrimary = false;
            colDef[4].IsIdentity = false;
            colDef[4].MaxNumKey = 0;
            colDef[5] = new ColumnDefinition("exittime", DataType.DateTime);
            colDef[5].Property = "_exittime";
            colDef[5].IsPrimary = false;
            colDef[5].IsIdentity = false;
            colDef[5].MaxNumKey = 0;
            colDef[6] = new ColumnDefinition("flags", DataType.NumberInt32);
            colDef[6].Property = "_flags";
            colDef[6].IsPrimary = false;
            colDef[6].IsIdentity = false;
            colDef[6].MaxNumKey = 0;
            colDef[7] = new ColumnDefinition("exitusernum", DataType.NumberInt32);
            colDef[7].Property = "_exitusernum";
            colDef[7].IsPrimary = false;
            colDef[7].IsIdentity = false;
            colDef[7].MaxNumKey = 0;
            colDef[8] = new ColumnDefinition("statenumto", DataType.NumberInt32);
            colDef[8].Property = "_statenumto";
            colDef[8].IsPrimary = false;
            colDef[8].IsIdentity = false;
            colDef[8].MaxNumKey = 0;
            colDef[9] = new ColumnDefinition("wfcontenttype", DataType.NumberInt32);
            colDef[9].Property = "_wfcontenttype";
            colDef[9].IsPrimary = false;
            colDef[9].IsIdentity = false;
            colDef[9].MaxNumKey = 0;
            colDef[10] = new ColumnDefinition("contentclassnum", DataType.NumberInt32);
            colDef[10].Property = "_contentclassnum";
            colDef[10].IsPrimary = false;
            colDef[10].IsIdentity = false;
            colDef[10].MaxNumKey = 0;
            // Every index and the table itself are placed in log space, which keeps history data
            // apart from the workflow tables in white space.
            var indDef = new IndexDefinition[3];
            // Leads with statenum and then the entry and exit times, which suits lookups of the
            // rows in one state ordered by time.
            indDef[0] = new IndexDefinition("wflog8", new ColumnDefinition[] { colDef[0], colDef[4], colDef[5] }, DbSpace.LogSpace);
            // Leads with item and content class, then lcnum, entry time, state and content type.
            // The column order is deliberate and differs from the colDef order.
            indDef[1] = new IndexDefinition("wflog9", new ColumnDefinition[] { colDef[2], colDef[10], colDef[1], colDef[4], colDef[0], colDef[9] }, DbSpace.LogSpace);
            // Shares the item and content-class prefix with wflog9 but carries exittime, which
            // suits lookups of the exit times for one item.
            indDef[2] = new IndexDefinition("wflog10", new ColumnDefinition[] { colDef[2], colDef[10], colDef[5], colDef[9] }, DbSpace.LogSpace);
            return new TableDefinition("wflog", colDef, indDef, DbSpace.LogSpace, typeof(wflog), "dranerel");
        }
    } // Schema.wflog
} // FenteLor
