/*
 * Describes one row of the tpsexecvalueaudit table and moves its four values between the database
 * and code. initTableDef builds the column and index definitions once into the static _tableDef.
 * The Columns and ColumnNames classes expose those columns for queries. The map action set in
 * InitializeColumns ties each backing field to its column. No column is primary and SetMaxnumKey
 * is empty, so no key is generated here and every value comes from the caller or from a loaded
 * row.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// C# source code representing a table.
	/// </summary>
	[Serializable]
	public sealed class tpsexecvalueaudit : DataObject
	{
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columnDefs = new ColumnDefinition[4];
			columnDefs[0] = new ColumnDefinition("tpsengineexecnum", DataType.INTEGER);
			columnDefs[0].Property = "_tpsengineexecnum";
			columnDefs[0].IsPrimary = false;
			columnDefs[0].IsIdentity = false;
			columnDefs[0].MaxNumKey = 0;
			columnDefs[1] = new ColumnDefinition("tpsexecdir", DataType.INTEGER);
			columnDefs[1].Property = "_tpsexecdir";
			columnDefs[1].IsPrimary = false;
			columnDefs[1].IsIdentity = false;
			columnDefs[1].MaxNumKey = 0;
			columnDefs[2] = new ColumnDefinition("parametername", DataType.CHAR, 64);
			columnDefs[2].Property = "_parametername";
			columnDefs[2].IsPrimary = false;
			columnDefs[2].IsIdentity = false;
			columnDefs[2].MaxNumKey = 0;
			columnDefs[3] = new ColumnDefinition("tpsparametervalue", DataType.VARCHAR, 64000);
			columnDefs[3].Property = "_tpsparametervalue";
			columnDefs[3].IsPrimary = false;
			columnDefs[3].IsIdentity = false;
			columnDefs[3].MaxNumKey = 0;
			// One unique index covers execnum, exec dir and parameter name. Rows (5, 1, "x") and
			// (5, 1, "x") collide, while (5, 2, "x") may sit beside them. tpsparametervalue stays
			// out of the index.
			IndexDefinition[] indexDefs = new IndexDefinition[1];
			indexDefs[0] = new IndexDefinition("tpsexecvalueaudit1", new ColumnDefinition[] {columnDefs[0]
			,columnDefs[1]
			,columnDefs[2]}, DbSpace.DEFAULT);
			indexDefs[0].IsUnique = true;
			// The table lives in the DEFAULT db space under owner "dranerel"; the four column
			// definitions above are passed in array order, which must match the Columns and
			// map-action order below.
			return new TableDefinition("tpsexecvalueaudit", columnDefs, indexDefs, DbSpace.DEFAULT, typeof(tpsexecvalueaudit), "dranerel");
		}
		
		/// <summary>
		/// Built once by the static initializer, and every instance returns this same object from
		/// GetTableDefinition.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		/// <summary>
		/// Backing fields are long even for INTEGER columns. Each setter passes its field by ref,
		/// with the column name, to setFieldIfDifferent instead of assigning the field directly.
		/// </summary>
		private long _tpsengineexecnum;
		public long tpsengineexecnum
		{
			get { return this._tpsengineexecnum; }
			set { setFieldIfDifferent<long>(ref this._tpsengineexecnum, value, "tpsengineexecnum"); }
		}
		
		private long _tpsexecdir;
		public long tpsexecdir
		{
			get { return this._tpsexecdir; }
			set { setFieldIfDifferent<long>(ref this._tpsexecdir, value, "tpsexecdir"); }
		}
		
		private string _parametername = Common.Default.ONBASE_DEFAULT_STRING;
		public string parametername
		{
			get { return this._parametername; }
			set { setFieldIfDifferent<string>(ref this._parametername, value, "parametername"); }
		}
		
		private string _tpsparametervalue = Common.Default.ONBASE_DEFAULT_STRING;
		public string tpsparametervalue
		{
			get { return this._tpsparametervalue; }
			set { setFieldIfDifferent<string>(ref this._tpsparametervalue, value, "tpsparametervalue"); }
		}
		
		private static string _tableName;
		/// <summary>
		/// Caches typeof(tpsexecvalueaudit).Name on first read, which is the same text as the name
		/// given to TableDefinition; later reads return the cached string.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(tpsexecvalueaudit).Name;
				}
				
				return _tableName;
			}
		}

		/// <summary>
		/// Reading any field here first runs the outer class's static initializer, so _tableDef is
		/// already built when DatabaseColumn.Create receives it.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn TPSENGINEEXECNUM = DatabaseColumn.Create<IntegerColumn>("tpsengineexecnum", _tableDef);
			public static readonly IntegerColumn TPSEXECDIR = DatabaseColumn.Create<IntegerColumn>("tpsexecdir", _tableDef);
			public static readonly CharColumn PARAMETERNAME = DatabaseColumn.Create<CharColumn>("parametername", _tableDef);
			public static readonly VarcharColumn TPSPARAMETERVALUE = DatabaseColumn.Create<VarcharColumn>("tpsparametervalue", _tableDef);
	
			// The AllColumns object represents all the columns on this data object.
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {TPSENGINEEXECNUM
									,TPSEXECDIR
									,PARAMETERNAME
									,TPSPARAMETERVALUE});
		}

		public static class ColumnNames
		{
			public const string TPSENGINEEXECNUM = "tpsengineexecnum";
			public const string TPSEXECDIR = "tpsexecdir";
			public const string PARAMETERNAME = "parametername";
			public const string TPSPARAMETERVALUE = "tpsparametervalue";
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
				objectMapper.MapColumn(ref _tpsengineexecnum, Columns.TPSENGINEEXECNUM);
				objectMapper.MapColumn(ref _tpsexecdir, Columns.TPSEXECDIR);
				objectMapper.MapColumn(ref _parametername, Columns.PARAMETERNAME);
				objectMapper.MapColumn(ref _tpsparametervalue, Columns.TPSPARAMETERVALUE);
			});
		}

		/// <summary>
		/// Empty because the table has no primary or generated key column;
		/// UseNonStandardKeyGeneration below also returns false.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
	}
}
