/*
 * Maps one row of the chartcolhist table onto a serializable DataObject made of three long key
 * columns (chtnum, fieldnum, charthistsetnum) plus oldfkeyval, oldstrval and datechanged. The
 * schema, column objects, field mapping and setters work as in chartcodeflow. initTableDef builds
 * the definition once into the static _tableDef, Columns creates its typed columns from it, and
 * InitializeColumns ties each field to its column by reference.
 */
using System;
using Meldanix.Data;
namespace FenteLor
{
	
	[Serializable]
	public sealed class chartcolhist : DataObject
	{
		
		private long _chtnum;
		
		private long _fieldnum;
		
		private long _charthistsetnum;
		
		private long _oldfkeyval;
		
		/// <summary>
		/// This field and _datechanged start from the shared defaults in FenteLor.Common.Default,
		/// not from the values bare fields would get.
		/// </summary>
		private string _oldstrval = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		
		private System.DateTime _datechanged = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		
		private static string _tableName;
		
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		public long chtnum
		{
			get
			{
				return this._chtnum;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref this._chtnum, value, "chtnum");
			}
		}
		
		public long fieldnum
		{
			get
			{
				return this._fieldnum;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref this._fieldnum, value, "fieldnum");
			}
		}
		
		public long charthistsetnum
		{
			get
			{
				return this._charthistsetnum;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref this._charthistsetnum, value, "charthistsetnum");
			}
		}
		
		public long oldfkeyval
		{
			get
			{
				return this._oldfkeyval;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref this._oldfkeyval, value, "oldfkeyval");
			}
		}
		
		public string oldstrval
		{
			get
			{
				return this._oldstrval;
			}
			set
			{
				// The string is passed on as given. Its 100-character length from initTableDef is
				// not checked in this setter.
				base.setFieldIfDifferent<string>(ref this._oldstrval, value, "oldstrval");
			}
		}
		
		public System.DateTime datechanged
		{
			get
			{
				return this._datechanged;
			}
			set
			{
				base.setFieldIfDifferent<System.DateTime>(ref this._datechanged, value, "datechanged");
			}
		}
		
		/// <summary>
		/// Filled in on first read as "chartcolhist", which matches the table name passed in
		/// initTableDef.
		/// </summary>
		public static string TableName
		{
			get
			{
				if ((_tableName == null))
				{
					_tableName = typeof(chartcolhist).Name;
				}
				return _tableName;
			}
		}
		
		/// <summary>
		/// The delegate captures this instance and maps its six fields in the same order as
		/// Columns.All.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref this._chtnum, Columns.CHTNUM);
				objectMapper.MapColumn(ref this._fieldnum, Columns.FIELDNUM);
				objectMapper.MapColumn(ref this._charthistsetnum, Columns.CHARTHISTSETNUM);
				objectMapper.MapColumn(ref this._oldfkeyval, Columns.OLDFKEYVAL);
				objectMapper.MapColumn(ref this._oldstrval, Columns.OLDSTRVAL);
				objectMapper.MapColumn(ref this._datechanged, Columns.DATECHANGED);
			}
			);
		}
		
		/// <summary>
		/// No key value is assigned here, and every column also has MaxNumKey 0.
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
		
		public chartcolhist()
		{
		}
		
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		
		/// <summary>
		/// Each column reads _tableDef, so touching any of them first initializes chartcolhist and
		/// runs initTableDef.
		/// </summary>
		public static class Columns
		{
			
			public static readonly IntegerColumn CHTNUM = DatabaseColumn.Create<IntegerColumn>("chtnum", _tableDef);
			
			public static readonly IntegerColumn FIELDNUM = DatabaseColumn.Create<IntegerColumn>("fieldnum", _tableDef);
			
			public static readonly IntegerColumn CHARTHISTSETNUM = DatabaseColumn.Create<IntegerColumn>("charthistsetnum", _tableDef);
			
			public static readonly IntegerColumn OLDFKEYVAL = DatabaseColumn.Create<IntegerColumn>("oldfkeyval", _tableDef);
			
			/// <summary>
			/// A CharColumn, matching the DataType.Char definition with length 100 in initTableDef.
			/// </summary>
			public static readonly CharColumn OLDSTRVAL = DatabaseColumn.Create<CharColumn>("oldstrval", _tableDef);
			
			public static readonly DateTimeColumn DATECHANGED = DatabaseColumn.Create<DateTimeColumn>("datechanged", _tableDef);
			
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
					CHTNUM,
					FIELDNUM,
					CHARTHISTSETNUM,
					OLDFKEYVAL,
					OLDSTRVAL,
					DATECHANGED});
		}
		
		public static class ColumnNames
		{
			public const string CHTNUM = "chtnum";
			public const string FIELDNUM = "fieldnum";
			public const string CHARTHISTSETNUM = "charthistsetnum";
			public const string OLDFKEYVAL = "oldfkeyval";
			public const string OLDSTRVAL = "oldstrval";
			public const string DATECHANGED = "datechanged";
		}
		
		/// <summary>
		/// chtnum, fieldnum and charthistsetnum are all marked primary and form a composite key.
		/// For example, the combination chart 5, field 2, set 9 may appear in only one row, because
		/// chartcolhist1 below is unique over these three columns.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] datatypes = new ColumnDefinition[] {
					new ColumnDefinition("chtnum", DataType.Integer) { Property = "_chtnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition("fieldnum", DataType.Integer) { Property = "_fieldnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition("charthistsetnum", DataType.Integer) { Property = "_charthistsetnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition("oldfkeyval", DataType.Integer) { Property = "_oldfkeyval", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition("oldstrval", DataType.Char, 100L) { Property = "_oldstrval", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition("datechanged", DataType.DateTime) { Property = "_datechanged", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }};
			// Positions 0, 1 and 2 are the three primary columns, in key order. Reordering
			// datatypes would change what this unique index covers.
			IndexDefinition[] indexList = new IndexDefinition[] {
					new IndexDefinition("chartcolhist1", new ColumnDefinition[] {
								datatypes[0],
								datatypes[1],
								datatypes[2]}, DbSpace.Data) { IsUnique = true }};
			return new TableDefinition("chartcolhist", datatypes, indexList, DbSpace.Data, typeof(chartcolhist), "dranerel");
		}
	}
}
