/*
 * Maps rows of the aiconfigxitem table onto an object with eleven backing fields, one per column:
 * ten longs and the fixed-length aggregateguid string. The pieces work as in the other table
 * classes. initTableDef builds the column and index definitions once into the static _tableDef,
 * and GetTableDefinition returns it. The Columns entries are created against it, and the delegate
 * registered in InitializeColumns binds each field by reference to its column. The table has no
 * primary column and no generated key, so every value, aiconfignum included, comes from whoever
 * fills the object.
 */
using Meldanix.Data;
using System;
using FenteLor.Common;

namespace FenteLor
{
	[Serializable]
	public sealed partial class aiconfigxitem : DataObject
	{
		/// <summary>
		/// Returns the shared static definition, so every instance reports the same layout.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef; 
		}
		
		private long _configtype;
		public long configtype { 
			get { 
				return _configtype; 
			}
			set 
			{ 
				// Each setter passes its column name as a literal, spelled as in initTableDef and
				// ColumnNames.
				setFieldIfDifferent<long>(ref _configtype, value, @"configtype");
			}
		}
		/// <summary>
		/// Shares its name with the primary key of aiconfigdata. No key, index or constraint
		/// defined here links the two, so any such link rests on the values callers store.
		/// </summary>
		private long _aiconfignum;
		public long aiconfignum { 
			get { 
				return _aiconfignum; 
			}
			set 
			{ 
				setFieldIfDifferent<long>(ref _aiconfignum, value, @"aiconfignum");
			}
		}
		private long _seqnum;
		public long seqnum { 
			get { 
				return _seqnum; 
			}
			set 
			{ 
				setFieldIfDifferent<long>(ref _seqnum, value, @"seqnum");
			}
		}
		/// <summary>
		/// Second column of the aiconfigxitem1 index after configtype; its Columns entry is an
		/// IntegerColumn like the other numeric fields.
		/// </summary>
		private long _productflag;
		public long productflag { 
			get { 
				return _productflag; 
			}
			set 
			{ 
				setFieldIfDifferent<long>(ref _productflag, value, @"productflag");
			}
		}
		private long _queuenum;
		public long queuenum { 
			get { 
				return _queuenum; 
			}
			set 
			{ 
				setFieldIfDifferent<long>(ref _queuenum, value, @"queuenum");
			}
		}
		private long _ailayoutnum;
		public long ailayoutnum { 
			get { 
				return _ailayoutnum; 
			}
			set 
			{ 
				setFieldIfDifferent<long>(ref _ailayoutnum, value, @"ailayoutnum");
			}
		}
		private long _itemtypenum;
		public long itemtypenum { 
			get { 
				return _itemtypenum; 
			}
			set 
			{ 
				setFieldIfDifferent<long>(ref _itemtypenum, value, @"itemtypenum");
			}
		}
		private long _keytypenum;
		public long keytypenum { 
			get { 
				return _keytypenum; 
			}
			set 
			{ 
				setFieldIfDifferent<long>(ref _keytypenum, value, @"keytypenum");
			}
		}
		/// <summary>
		/// Starts from Default.ONBASE_DEFAULT_STRING and is declared below as fixed length 50, the
		/// same size aiconfigdata uses for its aggregateguid.
		/// </summary>
		private string _aggregateguid = Default.ONBASE_DEFAULT_STRING;
		public string aggregateguid { 
			get { 
				return _aggregateguid; 
			}
			set 
			{ 
				setFieldIfDifferent<string>(ref _aggregateguid, value, @"aggregateguid");
			}
		}
		private long _recordnum;
		public long recordnum { 
			get { 
				return _recordnum; 
			}
			set 
			{ 
				setFieldIfDifferent<long>(ref _recordnum, value, @"recordnum");
			}
		}
		private long _capturetypenum;
		public long capturetypenum { 
			get { 
				return _capturetypenum; 
			}
			set 
			{ 
				setFieldIfDifferent<long>(ref _capturetypenum, value, @"capturetypenum");
			}
		}
		/// <summary>
		/// Derived lazily from the class name, which equals the table name given to TableDefinition
		/// below.
		/// </summary>
		private static string _tableName; 
		public static string TableName { 
			get { 
				if (_tableName == null) 
					_tableName = typeof(aiconfigxitem).Name; 
				return _tableName; 
			} 
		} 

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The eleven MapColumn calls follow the column definition order. Adding a column needs
			// matching changes in several places: a backing field and property, a definition with
			// its Property string in initTableDef, a Columns entry plus its place in All, a
			// ColumnNames constant, and a MapColumn call here.
			builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref this._configtype, Columns.CONFIGTYPE);
				objectMapper.MapColumn(ref this._aiconfignum, Columns.AICONFIGNUM);
				objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref this._productflag, Columns.PRODUCTFLAG);
				objectMapper.MapColumn(ref this._queuenum, Columns.QUEUENUM);
				objectMapper.MapColumn(ref this._ailayoutnum, Columns.AILAYOUTNUM);
				objectMapper.MapColumn(ref this._itemtypenum, Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref this._keytypenum, Columns.KEYTYPENUM);
				objectMapper.MapColumn(ref this._aggregateguid, Columns.AGGREGATEGUID);
				objectMapper.MapColumn(ref this._recordnum, Columns.RECORDNUM);
				objectMapper.MapColumn(ref this._capturetypenum, Columns.CAPTURETYPENUM);
			});
		}

		/// <summary>
		/// This is a data object for accessing the aiconfigxitem table.
		/// </summary>
		public aiconfigxitem() 
		{ 
		} 

        #region Table Definition
        internal static TableDefinition initTableDef() 
		{ 
			// The array length of 11 must equal the number of definitions filled in below, and the
			// index further down picks its columns by position in this array.
			ColumnDefinition[] columnDefinitions = new ColumnDefinition[11];
			columnDefinitions[0] = new ColumnDefinition(@"configtype", Meldanix.Data.DataType.Integer);
			columnDefinitions[0].Property = "_configtype";
			columnDefinitions[0].IsPrimary = false;
			columnDefinitions[0].IsIdentity = false;
			columnDefinitions[0].MaxNumKey = 0;
			columnDefinitions[1] = new ColumnDefinition(@"aiconfignum", Meldanix.Data.DataType.Integer);
			columnDefinitions[1].Property = "_aiconfignum";
			columnDefinitions[1].IsPrimary = false;
			columnDefinitions[1].IsIdentity = false;
			columnDefinitions[1].MaxNumKey = 0;
			columnDefinitions[2] = new ColumnDefinition(@"seqnum", Meldanix.Data.DataType.Integer);
			columnDefinitions[2].Property = "_seqnum";
			columnDefinitions[2].IsPrimary = false;
			columnDefinitions[2].IsIdentity = false;
			columnDefinitions[2].MaxNumKey = 0;
			columnDefinitions[3] = new ColumnDefinition(@"productflag", (Meldanix.Data.DataType)1);
			columnDefinitions[3].Property = "_productflag";
			columnDefinitions[3].IsPrimary = false;
			columnDefinitions[3].IsIdentity = false;
			columnDefinitions[3].MaxNumKey = 0;
			columnDefinitions[4] = new ColumnDefinition(@"queuenum", Meldanix.Data.DataType.Integer);
			columnDefinitions[4].Property = "_queuenum";
			columnDefinitions[4].IsPrimary = false;
			columnDefinitions[4].IsIdentity = false;
			columnDefinitions[4].MaxNumKey = 0;
			columnDefinitions[5] = new ColumnDefinition(@"ailayoutnum", Meldanix.Data.DataType.Integer);
			columnDefinitions[5].Property = "_ailayoutnum";
			columnDefinitions[5].IsPrimary = false;
			columnDefinitions[5].IsIdentity = false;
			columnDefinitions[5].MaxNumKey = 0;
			columnDefinitions[6] = new ColumnDefinition(@"itemtypenum", Meldanix.Data.DataType.Integer);
			columnDefinitions[6].Property = "_itemtypenum";
			columnDefinitions[6].IsPrimary = false;
			columnDefinitions[6].IsIdentity = false;
			columnDefinitions[6].MaxNumKey = 0;
			columnDefinitions[7] = new ColumnDefinition(@"keytypenum", Meldanix.Data.DataType.Integer);
			columnDefinitions[7].Property = "_keytypenum";
			columnDefinitions[7].IsPrimary = false;
			columnDefinitions[7].IsIdentity = false;
			columnDefinitions[7].MaxNumKey = 0;
			columnDefinitions[8] = new ColumnDefinition(@"aggregateguid", Meldanix.Data.DataType.StringFixedLength, 50);
			columnDefinitions[8].Property = "_aggregateguid";
			columnDefinitions[8].IsPrimary = false;
			columnDefinitions[8].IsIdentity = false;
			columnDefinitions[8].MaxNumKey = 0;
			columnDefinitions[9] = new ColumnDefinition(@"recordnum", Meldanix.Data.DataType.Integer);
			columnDefinitions[9].Property = "_recordnum";
			columnDefinitions[9].IsPrimary = false;
			columnDefinitions[9].IsIdentity = false;
			columnDefinitions[9].MaxNumKey = 0;
			columnDefinitions[10] = new ColumnDefinition(@"capturetypenum", Meldanix.Data.DataType.Integer);
			columnDefinitions[10].Property = "_capturetypenum";
			columnDefinitions[10].IsPrimary = false;
			columnDefinitions[10].IsIdentity = false;
			columnDefinitions[10].MaxNumKey = 0;
			IndexDefinition[] indexDefinitions = new IndexDefinition[1];
			// The index takes columns by array position: [0] is configtype and [3] is productflag.
			// If a new column were inserted at position 1, productflag would move to 4, and [3]
			// would silently pick seqnum instead, so these positions must follow any reordering.
			// IsUnique is not set on this index.
			indexDefinitions[0] = new IndexDefinition(@"aiconfigxitem1", new ColumnDefinition[] {
				columnDefinitions[0],
				columnDefinitions[3]}, Meldanix.Data.DbSpace.Schedule);
			return new TableDefinition(@"aiconfigxitem", columnDefinitions, indexDefinitions, Meldanix.Data.DbSpace.Schedule, typeof(FenteLor.aiconfigxitem), @"dranerel");
        }

		/// <summary>
		/// Built by initTableDef when the type's static fields are initialized, and shared by
		/// GetTableDefinition and the Columns entries below.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Each entry is looked up by column name in _tableDef, so the names must match those in
		/// initTableDef. All lists the eleven columns in definition order.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn CONFIGTYPE = DatabaseColumn.Create<IntegerColumn>("configtype", _tableDef);
			public static readonly IntegerColumn AICONFIGNUM = DatabaseColumn.Create<IntegerColumn>("aiconfignum", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly IntegerColumn PRODUCTFLAG = DatabaseColumn.Create<IntegerColumn>("productflag", _tableDef);
			public static readonly IntegerColumn QUEUENUM = DatabaseColumn.Create<IntegerColumn>("queuenum", _tableDef);
			public static readonly IntegerColumn AILAYOUTNUM = DatabaseColumn.Create<IntegerColumn>("ailayoutnum", _tableDef);
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
			public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
			public static readonly CharColumn AGGREGATEGUID = DatabaseColumn.Create<CharColumn>("aggregateguid", _tableDef);
			public static readonly IntegerColumn RECORDNUM = DatabaseColumn.Create<IntegerColumn>("recordnum", _tableDef);
			public static readonly IntegerColumn CAPTURETYPENUM = DatabaseColumn.Create<IntegerColumn>("capturetypenum", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(CONFIGTYPE, AICONFIGNUM, SEQNUM, PRODUCTFLAG, QUEUENUM, AILAYOUTNUM, ITEMTYPENUM, KEYTYPENUM, AGGREGATEGUID, RECORDNUM, CAPTURETYPENUM);
		}
        /// <summary>
        /// Literal copies of the column names as compile-time constants; nothing ties them to the
        /// strings in initTableDef or Columns, so they must be kept equal by hand.
        /// </summary>
        public static class ColumnNames
        {
			public const string CONFIGTYPE = "configtype";
			public const string AICONFIGNUM = "aiconfignum";
			public const string SEQNUM = "seqnum";
			public const string PRODUCTFLAG = "productflag";
			public const string QUEUENUM = "queuenum";
			public const string AILAYOUTNUM = "ailayoutnum";
			public const string ITEMTYPENUM = "itemtypenum";
			public const string KEYTYPENUM = "keytypenum";
			public const string AGGREGATEGUID = "aggregateguid";
			public const string RECORDNUM = "recordnum";
			public const string CAPTURETYPENUM = "capturetypenum";
		}
		#endregion Table Definition
		
		#region Non Standard Key Generation
		public override bool UseNonStandardKeyGeneration { get { return false; } } 
		/// <summary>
		/// Does nothing, since no column carries a nonzero MaxNumKey; every field, recordnum
		/// included, keeps the value it was given, or zero if never set.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)  { } 
		#endregion
	}
}
