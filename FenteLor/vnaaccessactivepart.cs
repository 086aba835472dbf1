/*
 * Maps one row of the dranerel-owned vnaaccessactivepart table to a serializable DataObject with
 * eight fields: vnaaccessnum plus four string and three integer columns. It follows the same
 * pattern as vnaaccess. A static table definition is built when the type is initialized, and
 * Columns handles are created from it. A map action binds the backing fields by reference, and the
 * setters report changes by column name. Unlike vnaaccess, it declares no primary column and
 * generates no key, so vnaaccessnum keeps whatever value the caller assigns, or 0 if none. Its
 * only index covers vnaaccessnum, the column name it shares with the vnaaccess primary key.
 */
namespace FenteLor
{
	using System;
	using Meldanix.Data;
	/// <summary>
	/// Generated from dranerel.vnaaccessactivepart
	/// </summary>		
	[Serializable]
	public sealed class vnaaccessactivepart : DataObject
	{
		/// <summary>
		/// Built once when the type is initialized. The Columns handles are created from it, so
		/// touching any of them first builds this definition.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		/// <summary>
		/// This type never assigns vnaaccessnum itself, because SetMaxnumKey is empty; it stays 0
		/// until a caller or the mapper sets it.
		/// </summary>
		private long _vnaaccessnum;
		/// <summary>
		/// The string fields start at the shared Common.Default string rather than null, so a
		/// string that is never set holds that value. initTableDef declares their columns 64
		/// characters wide.
		/// </summary>
		private string _vnaactivepartaltuserid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _vnaactivepartnetptid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _vnaactivepartnetpttype;
		private string _vnaactivepartuserid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _vnaactivepartrequestor;
		private string _vnaactivepartusername = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _vnaactivepartrolenum;
		/// <summary>
		/// TableName fills this on its first read, and the one static value serves all instances.
		/// </summary>
		private static string _tableName;


		/// <summary>
		/// Each setter passes its backing field by ref to setFieldIfDifferent, together with a
		/// column name that matches the ColumnNames constant.
		/// </summary>
		public long vnaaccessnum
		{
			get { return _vnaaccessnum; }
			set { setFieldIfDifferent(ref _vnaaccessnum, value, "vnaaccessnum"); }
		}

		public string vnaactivepartaltuserid
		{
			get { return _vnaactivepartaltuserid; }
			set { setFieldIfDifferent(ref _vnaactivepartaltuserid, value, "vnaactivepartaltuserid"); }
		}

		public string vnaactivepartnetptid
		{
			get { return _vnaactivepartnetptid; }
			set { setFieldIfDifferent(ref _vnaactivepartnetptid, value, "vnaactivepartnetptid"); }
		}

		public long vnaactivepartnetpttype
		{
			get { return _vnaactivepartnetpttype; }
			set { setFieldIfDifferent(ref _vnaactivepartnetpttype, value, "vnaactivepartnetpttype"); }
		}

		public string vnaactivepartuserid
		{
			get { return _vnaactivepartuserid; }
			set { setFieldIfDifferent(ref _vnaactivepartuserid, value, "vnaactivepartuserid"); }
		}

		public long vnaactivepartrequestor
		{
			get { return _vnaactivepartrequestor; }
			set { setFieldIfDifferent(ref _vnaactivepartrequestor, value, "vnaactivepartrequestor"); }
		}

		public string vnaactivepartusername
		{
			get { return _vnaactivepartusername; }
			set { setFieldIfDifferent(ref _vnaactivepartusername, value, "vnaactivepartusername"); }
		}

		public long vnaactivepartrolenum
		{
			get { return _vnaactivepartrolenum; }
			set { setFieldIfDifferent(ref _vnaactivepartrolenum, value, "vnaactivepartrolenum"); }
		}

		/// <summary>
		/// Yields the class name "vnaaccessactivepart", which equals the table name given to
		/// TableDefinition. A race on the first read only stores the same string twice.
		/// </summary>
		public static string TableName
		{
			get 
			{
				if (_tableName == null)
				{
					_tableName = typeof(vnaaccessactivepart).Name;
				}
				return _tableName; 
			}
		}

		/// <summary>
		/// Contains the list of statically named columns for this table
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn VNAACCESSNUM = DatabaseColumn.Create<IntegerColumn>("vnaaccessnum", _tableDef);
			/// <summary>
			/// The string columns use CharColumn handles, matching DataType.Char in initTableDef,
			/// while the integer columns use IntegerColumn.
			/// </summary>
			public static readonly CharColumn VNAACTIVEPARTALTUSERID = DatabaseColumn.Create<CharColumn>("vnaactivepartaltuserid", _tableDef);
			public static readonly CharColumn VNAACTIVEPARTNETPTID = DatabaseColumn.Create<CharColumn>("vnaactivepartnetptid", _tableDef);
			public static readonly IntegerColumn VNAACTIVEPARTNETPTTYPE = DatabaseColumn.Create<IntegerColumn>("vnaactivepartnetpttype", _tableDef);
			public static readonly CharColumn VNAACTIVEPARTUSERID = DatabaseColumn.Create<CharColumn>("vnaactivepartuserid", _tableDef);
			public static readonly IntegerColumn VNAACTIVEPARTREQUESTOR = DatabaseColumn.Create<IntegerColumn>("vnaactivepartrequestor", _tableDef);
			public static readonly CharColumn VNAACTIVEPARTUSERNAME = DatabaseColumn.Create<CharColumn>("vnaactivepartusername", _tableDef);
			public static readonly IntegerColumn VNAACTIVEPARTROLENUM = DatabaseColumn.Create<IntegerColumn>("vnaactivepartrolenum", _tableDef);
			/// <summary>
			/// All keeps the eight handles in colDefs order.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { VNAACCESSNUM, VNAACTIVEPARTALTUSERID, VNAACTIVEPARTNETPTID, VNAACTIVEPARTNETPTTYPE, VNAACTIVEPARTUSERID, VNAACTIVEPARTREQUESTOR, VNAACTIVEPARTUSERNAME, VNAACTIVEPARTROLENUM });
		}

		/// <summary>
		/// Contains the list of named column names as constants of the generated DataObject instance
		/// </summary>
		public static class ColumnNames
		{
			public const string VNAACCESSNUM = "vnaaccessnum";
			public const string VNAACTIVEPARTALTUSERID = "vnaactivepartaltuserid";
			public const string VNAACTIVEPARTNETPTID = "vnaactivepartnetptid";
			public const string VNAACTIVEPARTNETPTTYPE = "vnaactivepartnetpttype";
			public const string VNAACTIVEPARTUSERID = "vnaactivepartuserid";
			public const string VNAACTIVEPARTREQUESTOR = "vnaactivepartrequestor";
			public const string VNAACTIVEPARTUSERNAME = "vnaactivepartusername";
			public const string VNAACTIVEPARTROLENUM = "vnaactivepartrolenum";
		}

		/// <summary>
		/// Initializes overrides for the map action to this objects local values
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Binds each of the eight backing fields by reference to its handle, in the same order
			// as colDefs.
			builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _vnaaccessnum, Columns.VNAACCESSNUM);
				objectMapper.MapColumn(ref _vnaactivepartaltuserid, Columns.VNAACTIVEPARTALTUSERID);
				objectMapper.MapColumn(ref _vnaactivepartnetptid, Columns.VNAACTIVEPARTNETPTID);
				objectMapper.MapColumn(ref _vnaactivepartnetpttype, Columns.VNAACTIVEPARTNETPTTYPE);
				objectMapper.MapColumn(ref _vnaactivepartuserid, Columns.VNAACTIVEPARTUSERID);
				objectMapper.MapColumn(ref _vnaactivepartrequestor, Columns.VNAACTIVEPARTREQUESTOR);
				objectMapper.MapColumn(ref _vnaactivepartusername, Columns.VNAACTIVEPARTUSERNAME);
				objectMapper.MapColumn(ref _vnaactivepartrolenum, Columns.VNAACTIVEPARTROLENUM);
			});
		}

		/// <summary>
		/// No-op for this DataObject.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		/// <summary>
		/// Gets whether or not the vnaaccessactivepart DataObject uses non-standard key generation.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get 
			{
				return false;
			}
		}

		/// <summary>
		/// This is used to create the base table definition, which defines how the 
		/// dataobject gets transformed to an actual table in the database.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// Entry order matters because the single index below refers to colDefs[0] by position.
			ColumnDefinition[] colDefs = new ColumnDefinition[8];
			colDefs[0] = new ColumnDefinition("vnaaccessnum", DataType.Integer);
			colDefs[0].Property = "_vnaaccessnum";
			// Unlike in vnaaccess, vnaaccessnum is not primary here and has MaxNumKey 0; no column
			// in this table is primary.
			colDefs[0].IsPrimary = false;
			colDefs[0].IsIdentity = false;
			colDefs[0].MaxNumKey = 0;
			// The third constructor argument sets the column width to 64, as it does for every
			// Char column in this table.
			colDefs[1] = new ColumnDefinition("vnaactivepartaltuserid", DataType.Char, 64);
			colDefs[1].Property = "_vnaactivepartaltuserid";
			colDefs[1].IsPrimary = false;
			colDefs[1].IsIdentity = false;
			colDefs[1].MaxNumKey = 0;
			colDefs[2] = new ColumnDefinition("vnaactivepartnetptid", DataType.Char, 64);
			colDefs[2].Property = "_vnaactivepartnetptid";
			colDefs[2].IsPrimary = false;
			colDefs[2].IsIdentity = false;
			colDefs[2].MaxNumKey = 0;
			colDefs[3] = new ColumnDefinition("vnaactivepartnetpttype", DataType.Integer);
			colDefs[3].Property = "_vnaactivepartnetpttype";
			colDefs[3].IsPrimary = false;
			colDefs[3].IsIdentity = false;
			colDefs[3].MaxNumKey = 0;
			colDefs[4] = new ColumnDefinition("vnaactivepartuserid", DataType.Char, 64);
			colDefs[4].Property = "_vnaactivepartuserid";
			colDefs[4].IsPrimary = false;
			colDefs[4].IsIdentity = false;
			colDefs[4].MaxNumKey = 0;
			colDefs[5] = new ColumnDefinition("vnaactivepartrequestor", DataType.Integer);
			colDefs[5].Property = "_vnaactivepartrequestor";
			colDefs[5].IsPrimary = false;
			colDefs[5].IsIdentity = false;
			colDefs[5].MaxNumKey = 0;
			colDefs[6] = new ColumnDefinition("vnaactivepartusername", DataType.Char, 64);
			colDefs[6].Property = "_vnaactivepartusername";
			colDefs[6].IsPrimary = false;
			colDefs[6].IsIdentity = false;
			colDefs[6].MaxNumKey = 0;
			colDefs[7] = new ColumnDefinition("vnaactivepartrolenum", DataType.Integer);
			colDefs[7].Property = "_vnaactivepartrolenum";
			colDefs[7].IsPrimary = false;
			colDefs[7].IsIdentity = false;
			colDefs[7].MaxNumKey = 0;

			IndexDefinition[] indDefs = new IndexDefinition[1];
			// IsUnique is not set here, whereas vnaaccess1 sets it to true.
			indDefs[0] = new IndexDefinition("vnaaccessactivepart1", new ColumnDefinition[] { colDefs[0] }, DbSpace.Index);

			// Uses the same data space and "dranerel" owner as the access table.
			return new TableDefinition("vnaaccessactivepart", colDefs, indDefs, DbSpace.Data, typeof(vnaaccessactivepart), "dranerel");
		}


	}
}
