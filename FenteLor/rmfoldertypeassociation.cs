namespace FenteLor
{
	using System;
	using Meldanix.Data;
	using Meldanix.Data.SqlServer;

	/// <summary>
	/// A persistent representation of a row in the rmfoldertypeassociation table.
	/// </summary>
	/// <remarks>
	/// Table Definition:
	/// 
	/// [rmfoldertypeassociation]
	///  [foldertypeassocid][int](0)
	///  [foldertypenum][int](0)
	///  [rmobjectkey][int](0)
	///  [keymapid][int](0)
	///  [rmname][char](255)
	///  [sequenceid][int](0)
	///  [flags][int](0)
	///  [rmobjecttype][int](0)
	///  
	/// Indexes
	///	 [rmfoldertypeassociation1] (unique: False, name: dranerel) on (foldertypeassocid)
	/// 
	/// </remarks>
	[Serializable]
	public sealed class rmfoldertypeassociation : DataObject
	{
		/// <summary>
		/// All the integer fields start at zero, and rmname starts at the default string.
		/// </summary>
		private long _foldertypeassocid;
		private long _foldertypenum;
		private long _rmobjectkey;
		private long _keymapid;
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// rmname starts at the shared default instead of null.
		/// </summary>
		private string _rmname = Common.Default.ONBASE_DEFAULT_STRING;
		private long _sequenceid;
		private long _flags;
		private long _rmobjecttype;
		private static string _tableName;

		/// <summary>
		/// Provides access to the definition of the database table this class represents.
		/// </summary>
		/// <returns>Returns the table definition.</returns>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// Table column name constants for Object Schema Query usage.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// These names must match those in initTableDef, or the lookup will not find the
			/// column.
			/// </summary>
			public static readonly IntegerColumn FOLDERTYPEASSOCID = DatabaseColumn.Create<IntegerColumn>("foldertypeassocid", _tableDef);
			public static readonly IntegerColumn FOLDERTYPENUM = DatabaseColumn.Create<IntegerColumn>("foldertypenum", _tableDef);
			public static readonly IntegerColumn RMOBJECTKEY = DatabaseColumn.Create<IntegerColumn>("rmobjectkey", _tableDef);
			public static readonly IntegerColumn KEYMAPID = DatabaseColumn.Create<IntegerColumn>("keymapid", _tableDef);
			public static readonly CharColumn RMNAME = DatabaseColumn.Create<CharColumn>("rmname", _tableDef);
			public static readonly IntegerColumn SEQUENCEID = DatabaseColumn.Create<IntegerColumn>("sequenceid", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn RMOBJECTTYPE = DatabaseColumn.Create<IntegerColumn>("rmobjecttype", _tableDef);
			/// <summary>
			/// Keep the order the same as the column array in initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { 
				FOLDERTYPEASSOCID, 
				FOLDERTYPENUM, 
				RMOBJECTKEY, 
				KEYMAPID, 
				RMNAME, 
				SEQUENCEID, 
				FLAGS, 
				RMOBJECTTYPE 
			} );
		}
		/// <summary>
		/// These plain constants serve code that needs column names as strings.
		/// </summary>
		public static class ColumnNames
		{
			public const string FOLDERTYPEASSOCID = "foldertypeassocid";
			public const string FOLDERTYPENUM = "foldertypenum";
			public const string RMOBJECTKEY = "rmobjectkey";
			public const string KEYMAPID = "keymapid";
			public const string RMNAME = "rmname";
			public const string SEQUENCEID = "sequenceid";
			public const string FLAGS = "flags";
			public const string RMOBJECTTYPE = "rmobjecttype";
		}

		/// <summary>
		/// Gets or sets the value for the foldertypeassocid column.
		/// 
		/// Column [foldertypeassocid] is of type Int (Long) and is required. 
		/// </summary>
		public Int64 foldertypeassocid
		{
			get
			{
				return this._foldertypeassocid;
			}
			set
			{
				this.setFieldIfDifferent<Int64>(ref _foldertypeassocid, value, "foldertypeassocid");
			}
		}
		/// <summary>
		/// Gets or sets the value for the foldertypenum column.
		/// 
		/// Column [foldertypenum] is of type Int (Long) and is required. 
		/// </summary>
		public Int64 foldertypenum
		{
			get
			{
				return this._foldertypenum;
			}
			set
			{
				this.setFieldIfDifferent<Int64>(ref _foldertypenum, value, "foldertypenum");
			}
		}
		/// <summary>
		/// Gets or sets the value for the rmobjectkey column.
		/// 
		/// Column [rmobjectkey] is of type Int (Long) and is required. 
		/// </summary>
		public Int64 rmobjectkey
		{
			get
			{
				return this._rmobjectkey;
			}
			set
			{
				this.setFieldIfDifferent<Int64>(ref _rmobjectkey, value, "rmobjectkey");
			}
		}
		/// <summary>
		/// Gets or sets the value for the keymapid column.
		/// 
		/// Column [keymapid] is of type Int (Long) and is required. 
		/// </summary>
		public Int64 keymapid
		{
			get
			{
				return this._keymapid;
			}
			set
			{
				this.setFieldIfDifferent<Int64>(ref _keymapid, value, "keymapid");
			}
		}
		/// <summary>
		/// Gets or sets the value for the rmname column.
		/// </summary>
		public String rmname
		{
			get
			{
				return this._rmname;
			}
			set
			{
				// The value is stored only on change. It is meant to fit the 255-character rmname
				// column.
				this.setFieldIfDifferent<String>(ref _rmname, value, "rmname");
			}
		}
		/// <summary>
		/// Gets or sets the value for the sequenceid column.
		/// 
		/// Column [sequenceid] is of type Int (Long) and is required. 
		/// </summary>
		public Int64 sequenceid
		{
			get
			{
				return this._sequenceid;
			}
			set
			{
				this.setFieldIfDifferent<Int64>(ref _sequenceid, value, "sequenceid");
			}
		}
		/// <summary>
		/// Gets or sets the value for the flags column.
		/// 
		/// Column [flags] is of type Int (Long) and is required. 
		/// </summary>
		public Int64 flags
		{
			get
			{
				return this._flags;
			}
			set
			{
				this.setFieldIfDifferent<Int64>(ref _flags, value, "flags");
			}
		}
		/// <summary>
		/// Gets or sets the value for the rmobjecttype column.
		/// 
		/// Column [rmobjecttype] is of type Int (Long) and is required. 
		/// </summary>
		public Int64 rmobjecttype
		{
			get
			{
				return this._rmobjecttype;
			}
			set
			{
				this.setFieldIfDifferent<Int64>(ref _rmobjecttype, value, "rmobjecttype");
			}
		}

		/// <summary>
		/// This class's backing table name.
		/// </summary>
		public static string TableName
		{
			get
			{
				// The name is cached after the first call. It is taken from the class name, not
				// from the literal in initTableDef.
				if (_tableName == null)
				{
					_tableName = typeof(rmfoldertypeassociation).Name;
				}

				return _tableName;
			}
		}

		/// <summary>
		/// Internal support method for use by the object framework.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each of the eight fields is bound by reference. A field left out here is not
			// persisted.
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref _foldertypeassocid, Columns.FOLDERTYPEASSOCID);
				objectMapper.MapColumn(ref _foldertypenum, Columns.FOLDERTYPENUM);
				objectMapper.MapColumn(ref _rmobjectkey, Columns.RMOBJECTKEY);
				objectMapper.MapColumn(ref _keymapid, Columns.KEYMAPID);
				objectMapper.MapColumn(ref _rmname, Columns.RMNAME);
				objectMapper.MapColumn(ref _sequenceid, Columns.SEQUENCEID);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _rmobjecttype, Columns.RMOBJECTTYPE);
			});
		}

		/// <summary>
		/// Left empty, so foldertypeassocid gets no maxnum key here and must be supplied by the
		/// caller.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		/// <summary>
		/// True marks this type as using key generation outside the standard path.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return true;
			}
		}
		// <summary>
		// Static method to initialize the Table Definition information.
		// </summary>
		internal static TableDefinition initTableDef()
		{
			// There are eight columns here, one fewer than the other two tables. The size must
			// equal the number of entries filled in below.
			ColumnDefinition[] ca = new ColumnDefinition[8];
			ca[0] = new ColumnDefinition("foldertypeassocid", DataType.Integer);
			ca[0].Property = "_foldertypeassocid";
			ca[0].IsPrimary = true;
			ca[0].IsIdentity = false;
			ca[0].MaxNumKey = 0;
			ca[1] = new ColumnDefinition("foldertypenum", DataType.Integer);
			ca[1].Property = "_foldertypenum";
			ca[1].IsPrimary = false;
			ca[1].IsIdentity = false;
			ca[1].MaxNumKey = 0;
			ca[2] = new ColumnDefinition("rmobjectkey", DataType.Integer);
			ca[2].Property = "_rmobjectkey";
			ca[2].IsPrimary = false;
			ca[2].IsIdentity = false;
			ca[2].MaxNumKey = 0;
			ca[3] = new ColumnDefinition("keymapid", DataType.Integer);
			ca[3].Property = "_keymapid";
			ca[3].IsPrimary = false;
			ca[3].IsIdentity = false;
			ca[3].MaxNumKey = 0;
			// rmname is the only text column, with a width of 255.
			ca[4] = new ColumnDefinition("rmname", DataType.Char, 255);
			ca[4].Property = "_rmname";
			ca[4].IsPrimary = false;
			ca[4].IsIdentity = false;
			ca[4].MaxNumKey = 0;
			ca[5] = new ColumnDefinition("sequenceid", DataType.Integer);
			ca[5].Property = "_sequenceid";
			ca[5].IsPrimary = false;
			ca[5].IsIdentity = false;
			ca[5].MaxNumKey = 0;
			ca[6] = new ColumnDefinition("flags", DataType.Integer);
			ca[6].Property = "_flags";
			ca[6].IsPrimary = false;
			ca[6].IsIdentity = false;
			ca[6].MaxNumKey = 0;
			ca[7] = new ColumnDefinition("rmobjecttype", DataType.Integer);
			ca[7].Property = "_rmobjecttype";
			ca[7].IsPrimary = false;
			ca[7].IsIdentity = false;
			ca[7].MaxNumKey = 0;
			IndexDefinition[] ia = new IndexDefinition[1];
			// This index is on the primary column alone but is not marked unique, so it does not
			// reject a repeated foldertypeassocid.
			ia[0] = new IndexDefinition("rmfoldertypeassociation1", new ColumnDefinition[] { ca[0] }, DbSpace.dranerel);
			// This name agrees with TableName only while the class keeps its current name.
			return new TableDefinition("rmfoldertypeassociation", ca, ia, DbSpace.dranerel,
			typeof(rmfoldertypeassociation), "dranerel");
		}
		public rmfoldertypeassociation()
		{
		}
	}
}
