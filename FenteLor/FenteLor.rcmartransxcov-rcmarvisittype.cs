/*
 * Defines four row types that can be saved to the database. Each is a sealed DataObject that
 * describes one table and holds one row's values in private fields. Each type builds a static
 * TableDefinition once, when the type is first used, and its nested Columns class creates typed
 * column handles from that same definition. InitializeColumns registers a delegate that binds each
 * field by reference to its column handle, and every property setter goes through the base helper
 * setFieldIfDifferent. Key generation differs: three types leave SetMaxnumKey empty, while
 * rcmarvisittype fills its key column from the legacy key generator when the key is still zero.
 */
using System;
using Meldanix.ADCU;
using Meldanix.Data;

#pragma warning disable 1591

namespace FenteLor
{
	[System.Serializable]
	public sealed class rcmartransxcov : DataObject
	{
		public rcmartransxcov() {}

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		private long _rcmartransactnum;

		private long _rcmarcoveragenum;

		private long _seqnum;

		private decimal _rcmfinalinsbalance;

		/// <summary>
		/// Starts at the shared default date instead of the language default for DateTime, so an
		/// unset pay date holds that default until it is mapped or assigned.
		/// </summary>
		private DateTime _rcmpaydate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

		private static string _tableName;		

		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long rcmartransactnum
		{	
			get 
			{ 
				return _rcmartransactnum; 
			}

			set
			{
				// Hands the new value and the property name to the base helper instead of
				// assigning the field; code that writes _rcmartransactnum directly skips that
				// helper, and every other setter in this file follows the same pattern.
				setFieldIfDifferent(ref _rcmartransactnum, value, nameof(rcmartransactnum));
			}
		}

		public long rcmarcoveragenum
		{	
			get 
			{ 
				return _rcmarcoveragenum; 
			}

			set
			{
				setFieldIfDifferent(ref _rcmarcoveragenum, value, nameof(rcmarcoveragenum));
			}
		}

		public long seqnum
		{	
			get 
			{ 
				return _seqnum; 
			}

			set
			{
				setFieldIfDifferent(ref _seqnum, value, nameof(seqnum));
			}
		}

		public decimal rcmfinalinsbalance
		{	
			get 
			{ 
				return _rcmfinalinsbalance; 
			}

			set
			{
				// The decimal field pairs with a CURRENCY column in initTableDef and a
				// CurrencyColumn handle in Columns.
				setFieldIfDifferent(ref _rcmfinalinsbalance, value, nameof(rcmfinalinsbalance));
			}
		}

		public DateTime rcmpaydate
		{	
			get 
			{ 
				return _rcmpaydate; 
			}

			set
			{
				setFieldIfDifferent(ref _rcmpaydate, value, nameof(rcmpaydate));
			}
		}

		public static string TableName
		{
			get
			{
				// Caches the class name on first read, which matches the table name passed to
				// TableDefinition; if two threads get here together, both store the same string.
				if(_tableName == null)
				{
					_tableName = nameof(rcmartransxcov);
				}
				return _tableName;
			}
		}		

		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			// The delegate receives each field by ref, so the mapper can both read and fill it.
			// Each field's C# type must fit its handle: long to IntegerColumn, decimal to
			// CurrencyColumn, DateTime to DateTimeColumn.
			builder.SetMapAction( delegate( IDataObjectMapper objectMapper )
			{
				objectMapper.MapColumn(ref _rcmartransactnum, Columns.RCMARTRANSACTNUM);
				objectMapper.MapColumn(ref _rcmarcoveragenum, Columns.RCMARCOVERAGENUM);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _rcmfinalinsbalance, Columns.RCMFINALINSBALANCE);
				objectMapper.MapColumn(ref _rcmpaydate, Columns.RCMPAYDATE);
			}
			);
		}

		/// <summary>
		/// Does nothing, so no key is generated for this table and the number columns keep whatever
		/// values the caller assigned.
		/// </summary>
		public override void SetMaxnumKey( string dataSourceName )
		{ }

		public override bool UseNonStandardKeyGeneration
		{
			get{ return false; }
		}

		internal static TableDefinition initTableDef()
		{
			var colDef0 = new ColumnDefinition( "rcmartransactnum", DataType.INTEGER);
			// Property must spell the private field name exactly, so renaming a field also means
			// updating this string.
			colDef0.Property = "_rcmartransactnum";
			colDef0.IsPrimary = false;
			colDef0.IsIdentity = false;
			// A MaxNumKey of 0, as on every column of the first three types, goes with the empty
			// SetMaxnumKey; only rcmarvisittype gives its key column a nonzero value.
			colDef0.MaxNumKey = 0;
			var colDef1 = new ColumnDefinition( "rcmarcoveragenum", DataType.INTEGER);
			colDef1.Property = "_rcmarcoveragenum";
			colDef1.IsPrimary = false;
			colDef1.IsIdentity = false;
			colDef1.MaxNumKey = 0;
			var colDef2 = new ColumnDefinition( "seqnum", DataType.INTEGER);
			colDef2.Property = "_seqnum";
			colDef2.IsPrimary = false;
			colDef2.IsIdentity = false;
			colDef2.MaxNumKey = 0;
			var colDef3 = new ColumnDefinition( "rcmfinalinsbalance", DataType.CURRENCY);
			colDef3.Property = "_rcmfinalinsbalance";
			colDef3.IsPrimary = false;
			colDef3.IsIdentity = false;
			colDef3.MaxNumKey = 0;
			var colDef4 = new ColumnDefinition( "rcmpaydate", DataType.DATETIME);
			colDef4.Property = "_rcmpaydate";
			colDef4.IsPrimary = false;
			colDef4.IsIdentity = false;
			colDef4.MaxNumKey = 0;
			// The two indexes cover the same columns in opposite order, so a lookup led by either
			// the transaction number or the coverage number has an index whose first column
			// matches.
			var indDef0 = new IndexDefinition("rcmartransxcov1", new ColumnDefinition[] {colDef0, colDef1}, DbSpace.INDEX);
			var indDef1 = new IndexDefinition("rcmartransxcov2", new ColumnDefinition[] {colDef1, colDef0}, DbSpace.INDEX);
			// The table name here must match TableName, which comes from the class name through
			// nameof, and the column array order is the order of the table's columns.
			return new TableDefinition("rcmartransxcov", new ColumnDefinition[] {colDef0, colDef1, colDef2, colDef3, colDef4}, new IndexDefinition[] {indDef0, indDef1}, DbSpace.INDEX, typeof(rcmartransxcov), "dranerel");
		}		

		public static class Columns
		{
			/// <summary>
			/// Each handle is created by column name against _tableDef, so these names must match
			/// the ColumnDefinition names. Reading _tableDef here runs the outer type's static
			/// initializer first if it has not yet run.
			/// </summary>
			public readonly static IntegerColumn RCMARTRANSACTNUM = DatabaseColumn.Create<IntegerColumn>("rcmartransactnum", _tableDef);
			public readonly static IntegerColumn RCMARCOVERAGENUM = DatabaseColumn.Create<IntegerColumn>("rcmarcoveragenum", _tableDef);
			public readonly static IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public readonly static CurrencyColumn RCMFINALINSBALANCE = DatabaseColumn.Create<CurrencyColumn>("rcmfinalinsbalance", _tableDef);
			public readonly static DateTimeColumn RCMPAYDATE = DatabaseColumn.Create<DateTimeColumn>("rcmpaydate", _tableDef);
			/// <summary>
			/// All lists every handle in the same order as the column array in the table
			/// definition.
			/// </summary>
			public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {RCMARTRANSACTNUM, RCMARCOVERAGENUM, SEQNUM, RCMFINALINSBALANCE, RCMPAYDATE});
		}

		/// <summary>
		/// Plain string constants for the same column names, usable where a compile-time constant
		/// is needed; they are not tied to _tableDef, so they must be kept in step by hand.
		/// </summary>
		public static class ColumnNames
		{
			public const string RCMARTRANSACTNUM = "rcmartransactnum";
			public const string RCMARCOVERAGENUM = "rcmarcoveragenum";
			public const string SEQNUM = "seqnum";
			public const string RCMFINALINSBALANCE = "rcmfinalinsbalance";
			public const string RCMPAYDATE = "rcmpaydate";
		}
	}

	[System.Serializable]
	public sealed class rcmartransxdiag : DataObject
	{
		public rcmartransxdiag() {}

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		private long _rcmartransactnum;

		/// <summary>
		/// Starts at the shared default string instead of the language default for a string field.
		/// </summary>
		private string _rcmardiagnosis = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		private long _seqnum;

		private static string _tableName;		

		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long rcmartransactnum
		{	
			get 
			{ 
				return _rcmartransactnum; 
			}

			set
			{
				setFieldIfDifferent(ref _rcmartransactnum, value, nameof(rcmartransactnum));
			}
		}

		public string rcmardiagnosis
		{	
			get 
			{ 
				return _rcmardiagnosis; 
			}

			set
			{
				setFieldIfDifferent(ref _rcmardiagnosis, value, nameof(rcmardiagnosis));
			}
		}

		public long seqnum
		{	
			get 
			{ 
				return _seqnum; 
			}

			set
			{
				setFieldIfDifferent(ref _seqnum, value, nameof(seqnum));
			}
		}

		public static string TableName
		{
			get
			{
				if(_tableName == null)
				{
					_tableName = nameof(rcmartransxdiag);
				}
				return _tableName;
			}
		}		

		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			// Maps the three fields in the same order as the table definition; a column added to
			// initTableDef also needs a MapColumn line here, a handle in Columns and a constant in
			// ColumnNames.
			builder.SetMapAction( delegate( IDataObjectMapper objectMapper )
			{
				objectMapper.MapColumn(ref _rcmartransactnum, Columns.RCMARTRANSACTNUM);
				objectMapper.MapColumn(ref _rcmardiagnosis, Columns.RCMARDIAGNOSIS);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
			}
			);
		}

		/// <summary>
		/// Empty, as in rcmartransxcov, so all three values come from the caller when a row is
		/// saved.
		/// </summary>
		public override void SetMaxnumKey( string dataSourceName )
		{ }

		public override bool UseNonStandardKeyGeneration
		{
			get{ return false; }
		}

		internal static TableDefinition initTableDef()
		{
			var colDef0 = new ColumnDefinition( "rcmartransactnum", DataType.INTEGER);
			colDef0.Property = "_rcmartransactnum";
			colDef0.IsPrimary = false;
			colDef0.IsIdentity = false;
			colDef0.MaxNumKey = 0;
			// CHAR with length 10 sets the stored width of the diagnosis code; the matching handle
			// in Columns is a CharColumn.
			var colDef1 = new ColumnDefinition( "rcmardiagnosis", DataType.CHAR, 10);
			colDef1.Property = "_rcmardiagnosis";
			colDef1.IsPrimary = false;
			colDef1.IsIdentity = false;
			colDef1.MaxNumKey = 0;
			var colDef2 = new ColumnDefinition( "seqnum", DataType.INTEGER);
			colDef2.Property = "_seqnum";
			colDef2.IsPrimary = false;
			colDef2.IsIdentity = false;
			colDef2.MaxNumKey = 0;
			// Only the transaction number is indexed, and this index is not marked unique, so
			// several rows may share one transaction number.
			var indDef0 = new IndexDefinition("rcmartransxdiag1", new ColumnDefinition[] {colDef0}, DbSpace.INDEX);
			return new TableDefinition("rcmartransxdiag", new ColumnDefinition[] {colDef0, colDef1, colDef2}, new IndexDefinition[] {indDef0}, DbSpace.INDEX, typeof(rcmartransxdiag), "dranerel");
		}		

		public static class Columns
		{
			public readonly static IntegerColumn RCMARTRANSACTNUM = DatabaseColumn.Create<IntegerColumn>("rcmartransactnum", _tableDef);
			public readonly static CharColumn RCMARDIAGNOSIS = DatabaseColumn.Create<CharColumn>("rcmardiagnosis", _tableDef);
			public readonly static IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {RCMARTRANSACTNUM, RCMARDIAGNOSIS, SEQNUM});
		}

		public static class ColumnNames
		{
			public const string RCMARTRANSACTNUM = "rcmartransactnum";
			public const string RCMARDIAGNOSIS = "rcmardiagnosis";
			public const string SEQNUM = "seqnum";
		}
	}

	[System.Serializable]
	public sealed class rcmartransxproc : DataObject
	{
		public rcmartransxproc() {}

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		private long _rcmartransactnum;

		private string _rcmproccode = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		private long _seqnum;

		private static string _tableName;		

		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long rcmartransactnum
		{	
			get 
			{ 
				return _rcmartransactnum; 
			}

			set
			{
				setFieldIfDifferent(ref _rcmartransactnum, value, nameof(rcmartransactnum));
			}
		}

		public string rcmproccode
		{	
			get 
			{ 
				return _rcmproccode; 
			}

			set
			{
				setFieldIfDifferent(ref _rcmproccode, value, nameof(rcmproccode));
			}
		}

		public long seqnum
		{	
			get 
			{ 
				return _seqnum; 
			}

			set
			{
				setFieldIfDifferent(ref _seqnum, value, nameof(seqnum));
			}
		}

		public static string TableName
		{
			get
			{
				if(_tableName == null)
				{
					_tableName = nameof(rcmartransxproc);
				}
				return _tableName;
			}
		}		

		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			// Binds the transaction number, procedure code and sequence number fields in the order
			// they appear in the table definition.
			builder.SetMapAction( delegate( IDataObjectMapper objectMapper )
			{
				objectMapper.MapColumn(ref _rcmartransactnum, Columns.RCMARTRANSACTNUM);
				objectMapper.MapColumn(ref _rcmproccode, Columns.RCMPROCCODE);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
			}
			);
		}

		/// <summary>
		/// No key is generated for this table either; the transaction number and sequence number
		/// are left as the caller set them.
		/// </summary>
		public override void SetMaxnumKey( string dataSourceName )
		{ }

		public override bool UseNonStandardKeyGeneration
		{
			get{ return false; }
		}

		internal static TableDefinition initTableDef()
		{
			var colDef0 = new ColumnDefinition( "rcmartransactnum", DataType.INTEGER);
			colDef0.Property = "_rcmartransactnum";
			colDef0.IsPrimary = false;
			colDef0.IsIdentity = false;
			colDef0.MaxNumKey = 0;
			// The procedure code is a CHAR column of length 48, paired with a CharColumn handle
			// and a string field.
			var colDef1 = new ColumnDefinition( "rcmproccode", DataType.CHAR, 48);
			colDef1.Property = "_rcmproccode";
			colDef1.IsPrimary = false;
			colDef1.IsIdentity = false;
			colDef1.MaxNumKey = 0;
			var colDef2 = new ColumnDefinition( "seqnum", DataType.INTEGER);
			colDef2.Property = "_seqnum";
			colDef2.IsPrimary = false;
			colDef2.IsIdentity = false;
			colDef2.MaxNumKey = 0;
			// A single index on the transaction number, not marked unique, as in rcmartransxdiag.
			var indDef0 = new IndexDefinition("rcmartransxproc1", new ColumnDefinition[] {colDef0}, DbSpace.INDEX);
			return new TableDefinition("rcmartransxproc", new ColumnDefinition[] {colDef0, colDef1, colDef2}, new IndexDefinition[] {indDef0}, DbSpace.INDEX, typeof(rcmartransxproc), "dranerel");
		}		

		public static class Columns
		{
			public readonly static IntegerColumn RCMARTRANSACTNUM = DatabaseColumn.Create<IntegerColumn>("rcmartransactnum", _tableDef);
			public readonly static CharColumn RCMPROCCODE = DatabaseColumn.Create<CharColumn>("rcmproccode", _tableDef);
			public readonly static IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {RCMARTRANSACTNUM, RCMPROCCODE, SEQNUM});
		}

		public static class ColumnNames
		{
			public const string RCMARTRANSACTNUM = "rcmartransactnum";
			public const string RCMPROCCODE = "rcmproccode";
			public const string SEQNUM = "seqnum";
		}
	}

	[System.Serializable]
	public sealed class rcmarvisittype : DataObject
	{
		public rcmarvisittype() {}

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		private long _rcmarvisittypenum;

		private string _rcmvisittype = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		private static string _tableName;		

		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long rcmarvisittypenum
		{	
			get 
			{ 
				return _rcmarvisittypenum; 
			}

			set
			{
				setFieldIfDifferent(ref _rcmarvisittypenum, value, nameof(rcmarvisittypenum));
			}
		}

		public string rcmvisittype
		{	
			get 
			{ 
				return _rcmvisittype; 
			}

			set
			{
				setFieldIfDifferent(ref _rcmvisittype, value, nameof(rcmvisittype));
			}
		}

		public static string TableName
		{
			get
			{
				if(_tableName == null)
				{
					_tableName = nameof(rcmarvisittype);
				}
				return _tableName;
			}
		}		

		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			builder.SetMapAction( delegate( IDataObjectMapper objectMapper )
			{
				objectMapper.MapColumn(ref _rcmarvisittypenum, Columns.RCMARVISITTYPENUM);
				objectMapper.MapColumn(ref _rcmvisittype, Columns.RCMVISITTYPE);
			}
			);
		}

		/// <summary>
		/// Assigns a key only when the number is still 0, the long default for a new object. For
		/// example, a new row with rcmarvisittypenum 0 gets the value GenerateLegacyKey returns for
		/// the given data source, while a row already holding 7 is left as it is.
		/// </summary>
		public override void SetMaxnumKey( string dataSourceName )
		{
			if ( this.rcmarvisittypenum == 0 )
			{
				Int64 maxNumKey = 0;
				maxNumKey = FenteLor.KeyGenerator.GenerateLegacyKey( dataSourceName, FenteLor.LegacyKeys.RCMARVisitTypeNum );
				// Assigning through the property instead of the field sends the new key through
				// setFieldIfDifferent like any other edit.
				this.rcmarvisittypenum = maxNumKey;
			}
		}

		public override bool UseNonStandardKeyGeneration
		{
			get{ return false; }
		}

		internal static TableDefinition initTableDef()
		{
			var colDef0 = new ColumnDefinition( "rcmarvisittypenum", DataType.INTEGER);
			colDef0.Property = "_rcmarvisittypenum";
			colDef0.IsPrimary = true;
			colDef0.IsIdentity = false;
			// The nonzero MaxNumKey is what sets this key column apart from the zero entries
			// elsewhere in this file; keep the value as given.
			colDef0.MaxNumKey = 1302;
			var colDef1 = new ColumnDefinition( "rcmvisittype", DataType.CHAR, 5);
			colDef1.Property = "_rcmvisittype";
			colDef1.IsPrimary = false;
			colDef1.IsIdentity = false;
			colDef1.MaxNumKey = 0;
			var indDef0 = new IndexDefinition("rcmarvisittype1", new ColumnDefinition[] {colDef0}, DbSpace.INDEX);
			// Unique index on the primary key column, so two rows cannot share a visit type
			// number.
			indDef0.IsUnique = true;
			return new TableDefinition("rcmarvisittype", new ColumnDefinition[] {colDef0, colDef1}, new IndexDefinition[] {indDef0}, DbSpace.INDEX, typeof(rcmarvisittype), "dranerel");
		}		

		public static class Columns
		{
			public readonly static IntegerColumn RCMARVISITTYPENUM = DatabaseColumn.Create<IntegerColumn>("rcmarvisittypenum", _tableDef);
			public readonly static CharColumn RCMVISITTYPE = DatabaseColumn.Create<CharColumn>("rcmvisittype", _tableDef);
			/// <summary>
			/// All lists both handles in table definition order.
			/// </summary>
			public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {RCMARVISITTYPENUM, RCMVISITTYPE});
		}

		public static class ColumnNames
		{
			public const string RCMARVISITTYPENUM = "rcmarvisittypenum";
			public const string RCMVISITTYPE = "rcmvisittype";
		}
	}

}
