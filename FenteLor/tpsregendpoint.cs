/*
 * Describes one row of the tpsregendpoint table: a tpsregnum with an IP text value and a port
 * number. initTableDef builds the three column definitions and one index into the static
 * _tableDef. Columns, ColumnNames and the map action in InitializeColumns all refer to those
 * columns by the same names. No column is primary and SetMaxnumKey is empty, so nothing assigns
 * values on insert.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// C# source code representing a table.
	/// </summary>
	[Serializable]
	public sealed class tpsregendpoint : DataObject
	{
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columnDefs = new ColumnDefinition[3];
			columnDefs[0] = new ColumnDefinition("tpsregnum", DataType.INTEGER);
			columnDefs[0].Property = "_tpsregnum";
			columnDefs[0].IsPrimary = false;
			columnDefs[0].IsIdentity = false;
			columnDefs[0].MaxNumKey = 0;
			// tpsip is CHAR(40) and maps to a string field, while tpsport is an INTEGER held in a
			// long.
			columnDefs[1] = new ColumnDefinition("tpsip", DataType.CHAR, 40);
			columnDefs[1].Property = "_tpsip";
			columnDefs[1].IsPrimary = false;
			columnDefs[1].IsIdentity = false;
			columnDefs[1].MaxNumKey = 0;
			columnDefs[2] = new ColumnDefinition("tpsport", DataType.INTEGER);
			columnDefs[2].Property = "_tpsport";
			columnDefs[2].IsPrimary = false;
			columnDefs[2].IsIdentity = false;
			columnDefs[2].MaxNumKey = 0;
			// The unique index spans all three columns, so the whole row acts as the key. Storing
			// (7, "a", 80) twice collides, while (7, "a", 81) may sit alongside it.
			IndexDefinition[] indexDefs = new IndexDefinition[1];
			indexDefs[0] = new IndexDefinition("tpsregendpoint1", new ColumnDefinition[] {columnDefs[0]
			,columnDefs[1]
			,columnDefs[2]}, DbSpace.PRIMARY);
			indexDefs[0].IsUnique = true;
			return new TableDefinition("tpsregendpoint", columnDefs, indexDefs, DbSpace.PRIMARY, typeof(tpsregendpoint), "dranerel");
		}
		
		/// <summary>
		/// Built once when the class is first used. The index and the table are both placed in
		/// DbSpace.PRIMARY.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		private long _tpsregnum;
		public long tpsregnum
		{
			get { return this._tpsregnum; }
			set { setFieldIfDifferent<long>(ref this._tpsregnum, value, "tpsregnum"); }
		}
		
		private string _tpsip = Common.Default.ONBASE_DEFAULT_STRING;
		public string tpsip
		{
			get { return this._tpsip; }
			set { setFieldIfDifferent<string>(ref this._tpsip, value, "tpsip"); }
		}
		
		private long _tpsport;
		public long tpsport
		{
			get { return this._tpsport; }
			set { setFieldIfDifferent<long>(ref this._tpsport, value, "tpsport"); }
		}
		
		private static string _tableName;
		/// <summary>
		/// Caches typeof(tpsregendpoint).Name on first read, which is the same text as the defined
		/// table name.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(tpsregendpoint).Name;
				}
				
				return _tableName;
			}
		}

		public static class Columns
		{
			public static readonly IntegerColumn TPSREGNUM = DatabaseColumn.Create<IntegerColumn>("tpsregnum", _tableDef);
			public static readonly CharColumn TPSIP = DatabaseColumn.Create<CharColumn>("tpsip", _tableDef);
			public static readonly IntegerColumn TPSPORT = DatabaseColumn.Create<IntegerColumn>("tpsport", _tableDef);
	
			// The AllColumns object represents all the columns on this data object.
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {TPSREGNUM
									,TPSIP
									,TPSPORT});
		}

		public static class ColumnNames
		{
			public const string TPSREGNUM = "tpsregnum";
			public const string TPSIP = "tpsip";
			public const string TPSPORT = "tpsport";
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Binds fields in definition order. The mapper gets each backing field by ref, so it
			// reaches the fields directly rather than through the property setters.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
				objectMapper.MapColumn(ref _tpsregnum, Columns.TPSREGNUM);
				objectMapper.MapColumn(ref _tpsip, Columns.TPSIP);
				objectMapper.MapColumn(ref _tpsport, Columns.TPSPORT);
			});
		}

		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
	}
}
