/*
 * Maps one row of the rcmspltrulesetxspltrule table, a pair of integer columns, to an object whose
 * two long fields serve as storage for both the properties and the column mapper. initTableDef
 * builds the static table definition once, when the type initializes, and the nested Columns class
 * builds its column objects against that definition. InitializeColumns then binds each field by
 * reference to its column. Neither column is primary, no index is defined and SetMaxnumKey assigns
 * nothing, so every value comes from the property setters or from the mapper.
 */
using System;

using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class rcmspltrulesetxspltrule : DataObject
	{
		/// <summary>
		/// This field is built before any Columns member can be read, because touching Columns
		/// forces this type's initializer to run first. For the same reason initTableDef must not
		/// read Columns, or Columns would see a null definition.
		/// </summary>
		private static TableDefinition _tableDef = initTableDef();
		
		private long _splitrulesetnum;
		private long _splitrulenum;
		
		private static string _tableName;
		
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		public long splitrulesetnum
		{
			get
			{
				return _splitrulesetnum;
			}
			set
			{
        setFieldIfDifferent(ref _splitrulesetnum, value);
			}
		}
		
		public long splitrulenum
		{
			get
			{
				return _splitrulenum;
			}
			set
			{
        setFieldIfDifferent(ref _splitrulenum, value);
			}
		}
		
		public static string TableName
		{
			get
			{
				if (_tableName == null)
					_tableName = typeof(rcmspltrulesetxspltrule).Name;
				return _tableName;
			}
		}
		
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(
				(IDataObjectMapper objectMapper) =>
				{
					objectMapper.MapColumn(ref _splitrulesetnum, Columns.SPLITRULESETNUM);
					objectMapper.MapColumn(ref _splitrulenum, Columns.SPLITRULENUM);
				});
		}
		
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
      public static readonly IntegerColumn SPLITRULESETNUM = DatabaseColumn.Create<IntegerColumn>(
        "splitrulesetnum", _tableDef);
      public static readonly IntegerColumn SPLITRULENUM = DatabaseColumn.Create<IntegerColumn>(
        "splitrulenum", _tableDef);

      public static readonly AllColumns All = DatabaseColumn.Create(
        SPLITRULESETNUM,
        SPLITRULENUM
        );
		}
		
		public static class ColumnNames
		{
			public const string SPLITRULESETNUM = "splitrulesetnum";
			public const string SPLITRULENUM = "splitrulenum";
		}

		internal static TableDefinition initTableDef()
		{
				var columnDefs = new ColumnDefinition[2];
				columnDefs[0] = new ColumnDefinition("splitrulesetnum", DataType.Integer);
				columnDefs[0].Property = "_splitrulesetnum";
				columnDefs[0].IsPrimary = false;
				columnDefs[0].IsIdentity = false;
				columnDefs[0].MaxNumKey = 0;
				columnDefs[1] = new ColumnDefinition("splitrulenum", DataType.Integer);
				columnDefs[1].Property = "_splitrulenum";
				columnDefs[1].IsPrimary = false;
				columnDefs[1].IsIdentity = false;
				columnDefs[1].MaxNumKey = 0;
				var indexDefs = new IndexDefinition[0];
				return new TableDefinition(
			    "rcmspltrulesetxspltrule",
			    columnDefs,
			    indexDefs,
			    DbSpace.Data,
					typeof(rcmspltrulesetxspltrule),
					"dranerel");
		}
	}
}
