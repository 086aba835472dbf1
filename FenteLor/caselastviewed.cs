using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
	#region caselastviewed class

	/// <summary>
	/// Tracks when users have viewed cases, and when they exited them
	/// </summary>
	[Serializable]
	public sealed class caselastviewed : DataObject
	{
		#region private fields
		/// <summary>
		/// Zero means no key has been assigned yet. SetMaxnumKey checks for this.
		/// </summary>
		private long _caselastviewednum;
		private long _caseinstancenum;
		private long _casetabnum;
		private long _usernum;
		private long _itemnum;
		private long _pagenum;
		/// <summary>
		/// Dates start at the shared default, not DateTime.MinValue. A record read back with this
		/// value has had no view time set.
		/// </summary>
		private DateTime _dateviewed = Common.Default.ONBASE_DEFAULT_DATETIME;
		/// <summary>
		/// The exit time keeps the default until it is set, so a row can record a view that has not
		/// yet been left.
		/// </summary>
		private DateTime _dateexited = Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _caseusertabnum;
		private long _flags;
		#endregion

		#region DataObject abstract methods
		
		/// <summary>
		/// obtains the table definition for this class
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			// Every instance returns the same static definition.
			return _tableDef;
		}

		#endregion

		#region public properties
		/// <summary>
		/// Gets or sets the caselastviewednum property value
		/// </summary>
		public long caselastviewednum 
		{ 
			get{return this._caselastviewednum;}
			set{ base.setFieldIfDifferent(ref this._caselastviewednum, 
					value, "caselastviewednum");}
		}
		/// <summary>
		/// Gets or sets the caseinstancenum property value
		/// </summary>
		public long caseinstancenum 
		{ 
			get{return this._caseinstancenum;}
			set{ base.setFieldIfDifferent(ref this._caseinstancenum, 
					value, "caseinstancenum");}
		}
		/// <summary>
		/// Gets or sets the casetabnum property value
		/// </summary>
		public long casetabnum 
		{ 
			get{return this._casetabnum;}
			set{ base.setFieldIfDifferent(ref this._casetabnum, 
					value, "casetabnum");}
		}
		/// <summary>
		/// Gets or sets the usernum property value
		/// </summary>
		public long usernum 
		{ 
			get{return this._usernum;}
			set{ base.setFieldIfDifferent(ref this._usernum, 
					value, "usernum");}
		}
		/// <summary>
		/// Gets or sets the itemnum property value
		/// </summary>
		public long itemnum 
		{ 
			get{return this._itemnum;}
			set{ base.setFieldIfDifferent(ref this._itemnum, 
					value, "itemnum");}
		}
		/// <summary>
		/// Gets or sets the pagenum property value
		/// </summary>
		public long pagenum 
		{ 
			get{return this._pagenum;}
			set{ base.setFieldIfDifferent(ref this._pagenum, 
					value, "pagenum");}
		}
		/// <summary>
		/// Gets or sets the dateviewed property value
		/// </summary>
		public DateTime dateviewed 
		{ 
			get{return this._dateviewed;}
			set{ base.setFieldIfDifferent(ref this._dateviewed, 
					value, "dateviewed");}
		}
		/// <summary>
		/// Gets or sets the dateexited property value
		/// </summary>
		public DateTime dateexited 
		{ 
			get{return this._dateexited;}
			set{ base.setFieldIfDifferent(ref this._dateexited, 
					value, "dateexited");}
		}
		/// <summary>
		/// Gets or sets the caseusertabnum property value
		/// </summary>
		public long caseusertabnum 
		{ 
			get{return this._caseusertabnum;}
			set{ base.setFieldIfDifferent(ref this._caseusertabnum, 
					value, "caseusertabnum");}
		}
		/// <summary>
		/// Gets or sets the flags property value
		/// </summary>
		public long flags 
		{ 
			get{return this._flags;}
			set{ base.setFieldIfDifferent(ref this._flags, 
					value, "flags");}
		}
		
		#endregion

		#region TableName static property
		private static string _tableName;
		/// <summary>
		/// Gets the name of the datatable that contains the
		/// columns that this object reads and writes
		/// </summary>
		public static string TableName
		{
			get
			{	
				if (_tableName == null)
				{ 
					// The table name follows the class name, so renaming the class changes the
					// table it uses.
					_tableName = typeof(caselastviewed).Name; 
				} 
				return _tableName;
			}
		}
		#endregion
		#region InitializeColumns method

		/// <summary>
		/// Setup object relationships
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// All ten fields are mapped in the same order as initTableDef and Columns.All. Adding
			// a column means updating all three places.
			builder.SetMapAction(objectMapper => {
				objectMapper.MapColumn(ref _caselastviewednum, Columns.CASELASTVIEWEDNUM);
				objectMapper.MapColumn(ref _caseinstancenum, Columns.CASEINSTANCENUM);
				objectMapper.MapColumn(ref _casetabnum, Columns.CASETABNUM);
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref _pagenum, Columns.PAGENUM);
				objectMapper.MapColumn(ref _dateviewed, Columns.DATEVIEWED);
				objectMapper.MapColumn(ref _dateexited, Columns.DATEEXITED);
				objectMapper.MapColumn(ref _caseusertabnum, Columns.CASEUSERTABNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		#endregion
		
		#region SetMaxnumKey method

		/// <summary>
		/// Generate a new max num key for this record
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// A key is generated only while the record still has none. An existing key is kept,
			// and a repeated call does not generate a second one.
			if(caselastviewednum == 0)
			{
				// Keys come from the legacy counter for this table, because the key column is not
				// an identity column.
				caselastviewednum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.CaseLastViewedNum);
			}
		}
		#endregion

		#region UseNonStandardKeyGeneration property
		/// <summary>
		/// Gets whether generating keys on this object use the
		/// new key generation
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			// False keeps this table on the legacy key path in SetMaxnumKey.
			get { return false; }
		}
		#endregion

		#region class factory method

		/// <summary>
		/// Build a TableDefinition describing the table 'caselastviewed'
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// create column definitions
			ColumnDefinition[] cols = new ColumnDefinition[10];
			cols[0]=new ColumnDefinition("caselastviewednum", DataType.Integer);
			cols[0].Property="_caselastviewednum";
			cols[0].IsPrimary=true;
			cols[0].IsIdentity=false;
			// Only the primary key has a nonzero MaxNumKey. It is the one column filled by key
			// generation.
			cols[0].MaxNumKey=1285;
			cols[1]=new ColumnDefinition("caseinstancenum", DataType.Integer);
			cols[1].Property="_caseinstancenum";
			cols[1].IsPrimary=false;
			cols[1].IsIdentity=false;
			cols[1].MaxNumKey=0;
			cols[2]=new ColumnDefinition("casetabnum", DataType.Integer);
			cols[2].Property="_casetabnum";
			cols[2].IsPrimary=false;
			cols[2].IsIdentity=false;
			cols[2].MaxNumKey=0;
			cols[3]=new ColumnDefinition("usernum", DataType.Integer);
			cols[3].Property="_usernum";
			cols[3].IsPrimary=false;
			cols[3].IsIdentity=false;
			cols[3].MaxNumKey=0;
			cols[4]=new ColumnDefinition("itemnum", DataType.Integer);
			cols[4].Property="_itemnum";
			cols[4].IsPrimary=false;
			cols[4].IsIdentity=false;
			cols[4].MaxNumKey=0;
			cols[5]=new ColumnDefinition("pagenum", DataType.Integer);
			cols[5].Property="_pagenum";
			cols[5].IsPrimary=false;
			cols[5].IsIdentity=false;
			cols[5].MaxNumKey=0;
			// Both date columns hold date and time values, so the view and exit times keep their
			// time of day.
			cols[6]=new ColumnDefinition("dateviewed", DataType.DateAndTime);
			cols[6].Property="_dateviewed";
			cols[6].IsPrimary=false;
			cols[6].IsIdentity=false;
			cols[6].MaxNumKey=0;
			cols[7]=new ColumnDefinition("dateexited", DataType.DateAndTime);
			cols[7].Property="_dateexited";
			cols[7].IsPrimary=false;
			cols[7].IsIdentity=false;
			cols[7].MaxNumKey=0;
			cols[8]=new ColumnDefinition("caseusertabnum", DataType.Integer);
			cols[8].Property="_caseusertabnum";
			cols[8].IsPrimary=false;
			cols[8].IsIdentity=false;
			cols[8].MaxNumKey=0;
			// flags is stored as a plain integer. Nothing in this mapping gives meaning to its
			// bits.
			cols[9]=new ColumnDefinition("flags", DataType.Integer);
			cols[9].Property="_flags";
			cols[9].IsPrimary=false;
			cols[9].IsIdentity=false;
			cols[9].MaxNumKey=0;
			// create index definitions
			IndexDefinition[] indexes = new IndexDefinition[2];
			indexes[0]=new IndexDefinition("caselastviewed1", // name
				new ColumnDefinition[]{	// columns
						cols[0],}, DbSpace.Index);
			// The unique index on the primary key rejects two rows with the same
			// caselastviewednum.
			indexes[0].IsUnique=true;
			// This index covers caseinstancenum and usernum, which are cols[1] and cols[3],
			// skipping casetabnum. It is not unique, so one user may have many rows for the same
			// case.
			indexes[1]=new IndexDefinition("caselastviewed2", // name
				new ColumnDefinition[]{	// columns
						cols[1],
						cols[3],}, DbSpace.Index);
			// Lookups by case and user are served by caselastviewed2. Queries by tab or item have
			// no index here.
			return new TableDefinition
				("caselastviewed", cols, indexes, DbSpace.Index, typeof(caselastviewed), "dranerel");
		}
		/// <summary>
		/// Obtains a singleton TableDefinition for this object
		/// </summary>
		[NonSerialized] 
		private static readonly TableDefinition _tableDef = initTableDef();
		#endregion

		#region class Columns

		/// <summary>
		/// Provides access to the column names for table caselastviewed
		/// </summary>
		public static class Columns
		{
			/// <summary>
			///  Columns for caselastviewed.caselastviewednum
			/// </summary>
			public static readonly IntegerColumn CASELASTVIEWEDNUM = 
				DatabaseColumn.Create<IntegerColumn>("caselastviewednum", _tableDef);
			/// <summary>
			///  Columns for caselastviewed.caseinstancenum
			/// </summary>
			public static readonly IntegerColumn CASEINSTANCENUM = 
				DatabaseColumn.Create<IntegerColumn>("caseinstancenum", _tableDef);
			/// <summary>
			///  Columns for caselastviewed.casetabnum
			/// </summary>
			public static readonly IntegerColumn CASETABNUM = 
				DatabaseColumn.Create<IntegerColumn>("casetabnum", _tableDef);
			/// <summary>
			///  Columns for caselastviewed.usernum
			/// </summary>
			public static readonly IntegerColumn USERNUM = 
				DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			/// <summary>
			///  Columns for caselastviewed.itemnum
			/// </summary>
			public static readonly IntegerColumn ITEMNUM = 
				DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			/// <summary>
			///  Columns for caselastviewed.pagenum
			/// </summary>
			public static readonly IntegerColumn PAGENUM = 
				DatabaseColumn.Create<IntegerColumn>("pagenum", _tableDef);
			/// <summary>
			///  Columns for caselastviewed.dateviewed
			/// </summary>
			public static readonly DateTimeColumn DATEVIEWED = 
				DatabaseColumn.Create<DateTimeColumn>("dateviewed", _tableDef);
			/// <summary>
			///  Columns for caselastviewed.dateexited
			/// </summary>
			public static readonly DateTimeColumn DATEEXITED = 
				DatabaseColumn.Create<DateTimeColumn>("dateexited", _tableDef);
			/// <summary>
			///  Columns for caselastviewed.caseusertabnum
			/// </summary>
			public static readonly IntegerColumn CASEUSERTABNUM = 
				DatabaseColumn.Create<IntegerColumn>("caseusertabnum", _tableDef);
			/// <summary>
			///  Columns for caselastviewed.flags
			/// </summary>
			public static readonly IntegerColumn FLAGS = 
				DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			
			/// <summary>
			/// Pseudo-column that represents all columns in the table
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[]{ CASELASTVIEWEDNUM,CASEINSTANCENUM,CASETABNUM,USERNUM,ITEMNUM,PAGENUM,DATEVIEWED,DATEEXITED,CASEUSERTABNUM,FLAGS});
		}
		
		#endregion
		
		#region class ColumnNames

		/// <summary>
		/// Provides access to the column names for table caselastviewed as string literals
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// Column name for caselastviewed.caselastviewednum
			/// </summary>
			public const string CASELASTVIEWEDNUM = "caselastviewednum";
			/// <summary>
			/// Column name for caselastviewed.caseinstancenum
			/// </summary>
			public const string CASEINSTANCENUM = "caseinstancenum";
			/// <summary>
			/// Column name for caselastviewed.casetabnum
			/// </summary>
			public const string CASETABNUM = "casetabnum";
			/// <summary>
			/// Column name for caselastviewed.usernum
			/// </summary>
			public const string USERNUM = "usernum";
			/// <summary>
			/// Column name for caselastviewed.itemnum
			/// </summary>
			public const string ITEMNUM = "itemnum";
			/// <summary>
			/// Column name for caselastviewed.pagenum
			/// </summary>
			public const string PAGENUM = "pagenum";
			/// <summary>
			/// Column name for caselastviewed.dateviewed
			/// </summary>
			public const string DATEVIEWED = "dateviewed";
			/// <summary>
			/// Column name for caselastviewed.dateexited
			/// </summary>
			public const string DATEEXITED = "dateexited";
			/// <summary>
			/// Column name for caselastviewed.caseusertabnum
			/// </summary>
			public const string CASEUSERTABNUM = "caseusertabnum";
			/// <summary>
			/// Column name for caselastviewed.flags
			/// </summary>
			public const string FLAGS = "flags";
		}
		
		#endregion
	}
	#endregion
}
