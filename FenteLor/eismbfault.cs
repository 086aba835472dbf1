/*
 * Maps one row of the eismbfault table: a fault record holding an eismsgnum value, a log date, an
 * error message of up to 255 characters, obblobnum and flags. It follows the same pattern as its
 * sibling table classes. Properties write through setFieldIfDifferent so changes are tracked by
 * column name, and a map action binds the private fields to their columns by reference. One static
 * table definition, built by initTableDef, supplies the column layout and indexes. SetMaxnumKey
 * draws the primary key eisfaultnum from a legacy counter only while it is zero.
 */
using Meldanix.Data;
using System;

namespace FenteLor 
{
	/// <summary>
	/// Contains all information about the 'eismbfault' table.
	/// </summary>
	[Serializable]
	public sealed class eismbfault : DataObject
	{
		#region Properties
		
		/// <summary>
		/// Primary key; the 0 it starts with is what SetMaxnumKey treats as unassigned.
		/// </summary>
		private long _eisfaultnum;
		public long eisfaultnum
		{
			get { return _eisfaultnum; }
			set { setFieldIfDifferent<long>(ref _eisfaultnum, value, "eisfaultnum"); }
		}
		
		/// <summary>
		/// Not unique: the eismbfault2 index allows several rows with the same value here.
		/// </summary>
		private long _eismsgnum;
		public long eismsgnum
		{
			get { return _eismsgnum; }
			set { setFieldIfDifferent<long>(ref _eismsgnum, value, "eismsgnum"); }
		}
		
		private System.DateTime _logdate = Common.Default.ONBASE_DEFAULT_DATETIME;
		public System.DateTime logdate
		{
			get { return _logdate; }
			set { setFieldIfDifferent<System.DateTime>(ref _logdate, value, "logdate"); }
		}
		
		/// <summary>
		/// Defined as a 255-character column in initTableDef.
		/// </summary>
		private string _errormsg = Common.Default.ONBASE_DEFAULT_STRING;
		public string errormsg
		{
			get { return _errormsg; }
			set { setFieldIfDifferent<string>(ref _errormsg, value, "errormsg"); }
		}
		
		private long _obblobnum;
		public long obblobnum
		{
			get { return _obblobnum; }
			set { setFieldIfDifferent<long>(ref _obblobnum, value, "obblobnum"); }
		}
		
		private long _flags;
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent<long>(ref _flags, value, "flags"); }
		}
		
		private static string _tableName;
		public static string TableName
		{
			get
			{
				// The name is cached on first read from the class name, so it is "eismbfault" and
				// matches the literal passed to TableDefinition.
				if (_tableName == null)
					_tableName = typeof(eismbfault).Name;
				return _tableName;
			}
		}
		
		/// <summary>
		/// All instances share this one static definition.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
		
		#endregion
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each field is passed by ref, so the mapper sets the field directly and bypasses the
			// property setters. The order matches the column definitions.
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{      objectMapper.MapColumn(ref _eisfaultnum, Columns.EISFAULTNUM);
				 objectMapper.MapColumn(ref _eismsgnum, Columns.EISMSGNUM);
				 objectMapper.MapColumn(ref _logdate, Columns.LOGDATE);
				 objectMapper.MapColumn(ref _errormsg, Columns.ERRORMSG);
				 objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
				 objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero marks an unassigned key; a draw from the legacy counter happens only then, so a
			// stored key is never overwritten.
			if (eisfaultnum == 0) 
			{
				// Going through the property makes the new key a tracked change named eisfaultnum.
				eisfaultnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EISFaultNum);
			}
		}
		
		public override bool UseNonStandardKeyGeneration { get { return false; } }
	
		#region Columns
		
		/// <summary>
		/// Reading _tableDef here runs eismbfault's static initializers first if needed, so every
		/// column object is built against an existing definition.
		/// </summary>
		public static class Columns
		{
			public readonly static IntegerColumn EISFAULTNUM = DatabaseColumn.Create<IntegerColumn>("eisfaultnum", _tableDef);
			public readonly static IntegerColumn EISMSGNUM = DatabaseColumn.Create<IntegerColumn>("eismsgnum", _tableDef);
			public readonly static DateTimeColumn LOGDATE = DatabaseColumn.Create<DateTimeColumn>("logdate", _tableDef);
			public readonly static CharColumn ERRORMSG = DatabaseColumn.Create<CharColumn>("errormsg", _tableDef);
			public readonly static IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef);
			public readonly static IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// All lists the columns in the same order as the column definitions and the map
			/// action; keep the three in step when adding a column.
			/// </summary>
			public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EISFAULTNUM,EISMSGNUM,LOGDATE,ERRORMSG,OBBLOBNUM,FLAGS });
			
		}
		/// <summary>
		/// Constant copies of the names used in Columns and initTableDef; a rename must be made in
		/// all three places.
		/// </summary>
		public static class ColumnNames
		{
			public const string EISFAULTNUM = "eisfaultnum";
			public const string EISMSGNUM = "eismsgnum";
			public const string LOGDATE = "logdate";
			public const string ERRORMSG = "errormsg";
			public const string OBBLOBNUM = "obblobnum";
			public const string FLAGS = "flags";
		}
		
		#endregion
		
		internal static TableDefinition initTableDef()
		{ 
			// Only eisfaultnum has a nonzero MaxNumKey, and each Property string names its backing
			// field. The indexes below refer to entries by position, with colArr[1] being
			// eismsgnum, so reordering this array changes which columns they cover.
			var colArr = new ColumnDefinition[] {
				new ColumnDefinition("eisfaultnum", DataType.INT) { Property = "_eisfaultnum", IsPrimary =  true, IsIdentity =  false, MaxNumKey = 1089},
				new ColumnDefinition("eismsgnum", DataType.INT) { Property = "_eismsgnum", IsPrimary =  false, IsIdentity =  false, MaxNumKey = 0},
				new ColumnDefinition("logdate", DataType.DATETIME) { Property = "_logdate", IsPrimary =  false, IsIdentity =  false, MaxNumKey = 0},
				new ColumnDefinition("errormsg", DataType.CHAR, 255) { Property = "_errormsg", IsPrimary =  false, IsIdentity =  false, MaxNumKey = 0},
				new ColumnDefinition("obblobnum", DataType.INT) { Property = "_obblobnum", IsPrimary =  false, IsIdentity =  false, MaxNumKey = 0},
				new ColumnDefinition("flags", DataType.INT) { Property = "_flags", IsPrimary =  false, IsIdentity =  false, MaxNumKey = 0}
			};
			
			// Index eismbfault1 is unique on the fault key; eismbfault2 allows several faults per
			// eismsgnum value.
			var indexArr = new IndexDefinition[] {
				new IndexDefinition("eismbfault1", new ColumnDefinition[] { colArr[0] }, DbSpace.Data_Space) { IsUnique = true }, 
				new IndexDefinition("eismbfault2", new ColumnDefinition[] { colArr[1] }, DbSpace.Data_Space)
			};
			// The table name literal must stay equal to the class name if TableName and the
			// definition are to agree.
			return new TableDefinition("eismbfault", colArr, indexArr, DbSpace.Data_Space, typeof(eismbfault), "dranerel");
		}
		[NonSerialized] 
		static TableDefinition _tableDef = initTableDef();
	}
}
