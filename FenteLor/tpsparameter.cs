/*
 * Describes one row of the tpsparameter table, with eight columns keyed by tpsparameternum, and
 * moves those values between the database and code. initTableDef builds the definitions once into
 * the static _tableDef, and GetTableDefinition hands that shared definition to the base class.
 * Columns and ColumnNames expose typed columns and raw names, and the map action binds each
 * backing field to its column. Unlike the other tables in this set, this one draws its own key.
 * SetMaxnumKey fills tpsparameternum from the legacy key generator while it is still 0, so a new
 * row keeps key 0 unless SetMaxnumKey runs before it is saved.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// C# source code representing a table.
	/// </summary>
	[Serializable]
	public sealed class tpsparameter : DataObject
	{
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columnDefs = new ColumnDefinition[8];
			columnDefs[0] = new ColumnDefinition("tpsparameternum", DataType.INTEGER);
			columnDefs[0].Property = "_tpsparameternum";
			// The only primary column. It is not an identity column, so SetMaxnumKey supplies its
			// value rather than the database.
			columnDefs[0].IsPrimary = true;
			columnDefs[0].IsIdentity = false;
			columnDefs[0].MaxNumKey = 957;
			columnDefs[1] = new ColumnDefinition("tpsscriptnum", DataType.INTEGER);
			columnDefs[1].Property = "_tpsscriptnum";
			columnDefs[1].IsPrimary = false;
			columnDefs[1].IsIdentity = false;
			columnDefs[1].MaxNumKey = 0;
			columnDefs[2] = new ColumnDefinition("sequence", DataType.INTEGER);
			columnDefs[2].Property = "_sequence";
			columnDefs[2].IsPrimary = false;
			columnDefs[2].IsIdentity = false;
			columnDefs[2].MaxNumKey = 0;
			columnDefs[3] = new ColumnDefinition("paramdirection", DataType.INTEGER);
			columnDefs[3].Property = "_paramdirection";
			columnDefs[3].IsPrimary = false;
			columnDefs[3].IsIdentity = false;
			columnDefs[3].MaxNumKey = 0;
			columnDefs[4] = new ColumnDefinition("parametername", DataType.CHAR, 64);
			columnDefs[4].Property = "_parametername";
			columnDefs[4].IsPrimary = false;
			columnDefs[4].IsIdentity = false;
			columnDefs[4].MaxNumKey = 0;
			columnDefs[5] = new ColumnDefinition("datatype", DataType.INTEGER);
			columnDefs[5].Property = "_datatype";
			columnDefs[5].IsPrimary = false;
			columnDefs[5].IsIdentity = false;
			columnDefs[5].MaxNumKey = 0;
			columnDefs[6] = new ColumnDefinition("description", DataType.CHAR, 255);
			columnDefs[6].Property = "_description";
			columnDefs[6].IsPrimary = false;
			columnDefs[6].IsIdentity = false;
			columnDefs[6].MaxNumKey = 0;
			columnDefs[7] = new ColumnDefinition("parentparameternum", DataType.INTEGER);
			columnDefs[7].Property = "_parentparameternum";
			columnDefs[7].IsPrimary = false;
			columnDefs[7].IsIdentity = false;
			columnDefs[7].MaxNumKey = 0;
			// A single unique index on the key column alone, so two rows with the same
			// tpsparameternum are rejected whatever their script or sequence values are.
			IndexDefinition[] indexDefs = new IndexDefinition[1];
			indexDefs[0] = new IndexDefinition("tpsparameter1", new ColumnDefinition[] {columnDefs[0]}, DbSpace.DEFAULT);
			indexDefs[0].IsUnique = true;
			return new TableDefinition("tpsparameter", columnDefs, indexDefs, DbSpace.DEFAULT, typeof(tpsparameter), "dranerel");
		}
		
		/// <summary>
		/// Built once when the class is first used and shared by every instance through
		/// GetTableDefinition.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		/// <summary>
		/// Starts at 0 for a new object, which is the value SetMaxnumKey treats as meaning no key
		/// has been assigned yet.
		/// </summary>
		private long _tpsparameternum;
		public long tpsparameternum
		{
			get { return this._tpsparameternum; }
			set { setFieldIfDifferent<long>(ref this._tpsparameternum, value, "tpsparameternum"); }
		}
		
		/// <summary>
		/// Each setter hands its backing field by ref, the new value and the column name to
		/// setFieldIfDifferent rather than assigning directly. The map action reaches the same
		/// fields by ref without going through these setters.
		/// </summary>
		private long _tpsscriptnum;
		public long tpsscriptnum
		{
			get { return this._tpsscriptnum; }
			set { setFieldIfDifferent<long>(ref this._tpsscriptnum, value, "tpsscriptnum"); }
		}
		
		private long _sequence;
		public long sequence
		{
			get { return this._sequence; }
			set { setFieldIfDifferent<long>(ref this._sequence, value, "sequence"); }
		}
		
		private long _paramdirection;
		public long paramdirection
		{
			get { return this._paramdirection; }
			set { setFieldIfDifferent<long>(ref this._paramdirection, value, "paramdirection"); }
		}
		
		/// <summary>
		/// String fields start at Common.Default.ONBASE_DEFAULT_STRING, while long fields start at
		/// 0.
		/// </summary>
		private string _parametername = Common.Default.ONBASE_DEFAULT_STRING;
		public string parametername
		{
			get { return this._parametername; }
			set { setFieldIfDifferent<string>(ref this._parametername, value, "parametername"); }
		}
		
		private long _datatype;
		public long datatype
		{
			get { return this._datatype; }
			set { setFieldIfDifferent<long>(ref this._datatype, value, "datatype"); }
		}
		
		private string _description = Common.Default.ONBASE_DEFAULT_STRING;
		public string description
		{
			get { return this._description; }
			set { setFieldIfDifferent<string>(ref this._description, value, "description"); }
		}
		
		private long _parentparameternum;
		public long parentparameternum
		{
			get { return this._parentparameternum; }
			set { setFieldIfDifferent<long>(ref this._parentparameternum, value, "parentparameternum"); }
		}
		
		private static string _tableName;
		/// <summary>
		/// Caches typeof(tpsparameter).Name on first read, which equals the table name passed to
		/// TableDefinition.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(tpsparameter).Name;
				}
				
				return _tableName;
			}
		}

		/// <summary>
		/// These static fields reference _tableDef. Touching any of them runs the outer static
		/// initializer first, so the definition exists before each column is created.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn TPSPARAMETERNUM = DatabaseColumn.Create<IntegerColumn>("tpsparameternum", _tableDef);
			public static readonly IntegerColumn TPSSCRIPTNUM = DatabaseColumn.Create<IntegerColumn>("tpsscriptnum", _tableDef);
			public static readonly IntegerColumn SEQUENCE = DatabaseColumn.Create<IntegerColumn>("sequence", _tableDef);
			public static readonly IntegerColumn PARAMDIRECTION = DatabaseColumn.Create<IntegerColumn>("paramdirection", _tableDef);
			public static readonly CharColumn PARAMETERNAME = DatabaseColumn.Create<CharColumn>("parametername", _tableDef);
			public static readonly IntegerColumn DATATYPE = DatabaseColumn.Create<IntegerColumn>("datatype", _tableDef);
			public static readonly CharColumn DESCRIPTION = DatabaseColumn.Create<CharColumn>("description", _tableDef);
			public static readonly IntegerColumn PARENTPARAMETERNUM = DatabaseColumn.Create<IntegerColumn>("parentparameternum", _tableDef);
	
			// The AllColumns object represents all the columns on this data object.
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {TPSPARAMETERNUM
									,TPSSCRIPTNUM
									,SEQUENCE
									,PARAMDIRECTION
									,PARAMETERNAME
									,DATATYPE
									,DESCRIPTION
									,PARENTPARAMETERNUM});
		}

		public static class ColumnNames
		{
			public const string TPSPARAMETERNUM = "tpsparameternum";
			public const string TPSSCRIPTNUM = "tpsscriptnum";
			public const string SEQUENCE = "sequence";
			public const string PARAMDIRECTION = "paramdirection";
			public const string PARAMETERNAME = "parametername";
			public const string DATATYPE = "datatype";
			public const string DESCRIPTION = "description";
			public const string PARENTPARAMETERNUM = "parentparameternum";
		}

		/// <summary>
		/// The mapper receives each backing field by ref in the same order as the eight column
		/// definitions, from tpsparameternum through parentparameternum.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
				objectMapper.MapColumn(ref _tpsparameternum, Columns.TPSPARAMETERNUM);
				objectMapper.MapColumn(ref _tpsscriptnum, Columns.TPSSCRIPTNUM);
				objectMapper.MapColumn(ref _sequence, Columns.SEQUENCE);
				objectMapper.MapColumn(ref _paramdirection, Columns.PARAMDIRECTION);
				objectMapper.MapColumn(ref _parametername, Columns.PARAMETERNAME);
				objectMapper.MapColumn(ref _datatype, Columns.DATATYPE);
				objectMapper.MapColumn(ref _description, Columns.DESCRIPTION);
				objectMapper.MapColumn(ref _parentparameternum, Columns.PARENTPARAMETERNUM);
			});
		}

		/// <summary>
		/// Example: a new object has tpsparameternum 0, so the first call stores a generated key
		/// such as 42. A second call then sees 42 and leaves it alone, and a caller that set the
		/// key itself keeps its own value.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (tpsparameternum == 0L)
			{
				// The key comes from the legacy key counter for the given data source rather than
				// from a database identity column, matching IsIdentity = false on the key column.
				// Going through the property marks the key as changed so it is written with the
				// insert.
				tpsparameternum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.TPSParameterNum);
			}
		}

		/// <summary>
		/// Returns false even though this class generates keys; that generation goes through
		/// SetMaxnumKey and the legacy key generator.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
	}
}
