/*
 * Maps one row of the rcmtpsscriptparammap table, whose two integer columns together form the
 * primary key, to an object holding both values as long fields. initTableDef builds the static
 * table definition when the type initializes, and the nested Columns class creates its column
 * objects against that definition. InitializeColumns binds each field by reference to its column.
 * No index is declared and SetMaxnumKey assigns nothing, so a row's identity is exactly the pair
 * of values set through the two properties.
 */
using System;

using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class rcmtpsscriptparammap : DataObject
	{
		private static TableDefinition _tableDef = initTableDef();
		
		private long _rcmdatatype;
		private long _tpsparameternum;
		
		private static string _tableName;
		
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		public long rcmdatatype
		{
			get
			{
				return _rcmdatatype;
			}
			set
			{
        setFieldIfDifferent(ref _rcmdatatype, value);
			}
		}
		
		public long tpsparameternum
		{
			get
			{
				return _tpsparameternum;
			}
			set
			{
        setFieldIfDifferent(ref _tpsparameternum, value);
			}
		}
		
		public static string TableName
		{
			get
			{
				if (_tableName == null)
					_tableName = typeof(rcmtpsscriptparammap).Name;
				return _tableName;
			}
		}
		
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(
				(IDataObjectMapper objectMapper) =>
				{
					objectMapper.MapColumn(ref _rcmdatatype, Columns.RCMDATATYPE);
					objectMapper.MapColumn(ref _tpsparameternum, Columns.TPSPARAMETERNUM);
				});
		}
		
		/// <summary>
		/// Assigns nothing, so both parts of the composite key come from the property setters: for
		/// example, rcmdatatype 3 with tpsparameternum 7 names one row.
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
		
		public static class Columns
		{
      public static readonly IntegerColumn RCMDATATYPE = DatabaseColumn.Create<IntegerColumn>(
        "rcmdatatype", _tableDef);
      public static readonly IntegerColumn TPSPARAMETERNUM = DatabaseColumn.Create<IntegerColumn>(
        "tpsparameternum", _tableDef);

      public static readonly AllColumns All = DatabaseColumn.Create(
        RCMDATATYPE,
        TPSPARAMETERNUM
        );
		}
		
		public static class ColumnNames
		{
			public const string RCMDATATYPE = "rcmdatatype";
			public const string TPSPARAMETERNUM = "tpsparameternum";
		}

		internal static TableDefinition initTableDef()
		{
				var columnDefs = new ColumnDefinition[2];
				columnDefs[0] = new ColumnDefinition("rcmdatatype", DataType.Integer);
				columnDefs[0].Property = "_rcmdatatype";
				// Both columns are marked primary, so rows collide only when the whole pair
				// repeats. The same rcmdatatype may appear with different tpsparameternum values.
				columnDefs[0].IsPrimary = true;
				columnDefs[0].IsIdentity = false;
				columnDefs[0].MaxNumKey = 0;
				columnDefs[1] = new ColumnDefinition("tpsparameternum", DataType.Integer);
				columnDefs[1].Property = "_tpsparameternum";
				columnDefs[1].IsPrimary = true;
				columnDefs[1].IsIdentity = false;
				columnDefs[1].MaxNumKey = 0;
				var indexDefs = new IndexDefinition[0];
				return new TableDefinition(
			    "rcmtpsscriptparammap",
			    columnDefs,
			    indexDefs,
			    DbSpace.Data,
					typeof(rcmtpsscriptparammap),
					"dranerel");
		}
	}
}
