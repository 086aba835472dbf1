/*
 * dranerel_obType=5
 * dranerel_dbSpace=8
 * dranerel_indexes=productusagecount1:0:8:1:obproductid:0:0:8
 */
using System;

using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;

namespace FenteLor
{
	/// <summary>
	/// Summary description for productusagecount
	/// </summary>
	[Serializable]
	public sealed class productusagecount : DataObject
	{
		/// <summary>
		/// obproductid is not marked IsPrimary; uniqueness for it comes only from the unique index
		/// productusagecount1.
		/// </summary>
		private long _obproductid;
		/// <summary>
		/// New objects start at Common.Default.ONBASE_DEFAULT_DATETIME instead of
		/// default(DateTime).
		/// </summary>
		private DateTime _lastlogon = Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _usagecount;

		private static string _tableName;
        
		/// <summary>
		/// All instances share the static _tableDef built at class initialization.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
        
		public long obproductid {
			get { return _obproductid; }
			set { setFieldIfDifferent( ref _obproductid, value, "obproductid" ); }
		}
    
		public DateTime lastlogon {
			get { return _lastlogon; }
			// The DateTime field goes to the base setter by reference, together with its column
			// name literal.
			set { setFieldIfDifferent( ref _lastlogon, value, "lastlogon" ); }
		}
    
		public long usagecount {
			get { return _usagecount; }
			set { setFieldIfDifferent( ref _usagecount, value, "usagecount" ); }
		}
    
		public static string TableName {
			// The cached value is the class name, not the "productusagecount" literal given to
			// TableDefinition.
			get { if( _tableName == null ) _tableName = typeof( productusagecount ).Name; return _tableName; }
		}

		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			// MapColumn receives each field by reference, so mapped values reach the fields
			// without running the setters.
			builder.SetMapAction( ( IDataObjectMapper objectMapper ) =>
			{
				objectMapper.MapColumn( ref _obproductid, Columns.OBPRODUCTID );
				objectMapper.MapColumn( ref _lastlogon, Columns.LASTLOGON );
				objectMapper.MapColumn( ref _usagecount, Columns.USAGECOUNT );
			} );
		}

		public override void SetMaxnumKey( string dataSourceName )
		{
            // The method returns at once, whatever dataSourceName is.
            return;        	
		}

		public override bool UseNonStandardKeyGeneration
		{
		    get { return false; }
		}

		/// <summary>
		/// initTableDef must not read Columns, because the Columns fields are created from
		/// _tableDef and would see null during this initializer.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
    	
		internal static TableDefinition initTableDef() {
			// No column here is IsPrimary, unlike the other tables in this namespace.
			ColumnDefinition[] columns = new ColumnDefinition[] {
			  new ColumnDefinition( "obproductid", DataType.Int ) { Property = "_obproductid" }, 
			  new ColumnDefinition( "lastlogon", DataType.DateTime ) { Property = "_lastlogon" }, 
			  new ColumnDefinition( "usagecount", DataType.Int ) { Property = "_usagecount" }, 
			};
			// columns[0] is obproductid; the header also lists productusagecount1 on that column
			// alone.
			IndexDefinition[] indexes = new [] {
				new IndexDefinition( "productusagecount1", new ColumnDefinition[] { columns[0], }, DbSpace.Dranerel ) { IsUnique = true },
			};
			return new TableDefinition( "productusagecount", columns, indexes, DbSpace.Dranerel, typeof( productusagecount ), "dranerel" );
		}

		public static class Columns
		{
			public static readonly IntegerColumn OBPRODUCTID = DatabaseColumn.Create<IntegerColumn>( "obproductid", _tableDef );
			/// <summary>
			/// lastlogon gets a DateTimeColumn to match its DataType.DateTime definition.
			/// </summary>
			public static readonly DateTimeColumn LASTLOGON = DatabaseColumn.Create<DateTimeColumn>( "lastlogon", _tableDef );
			public static readonly IntegerColumn USAGECOUNT = DatabaseColumn.Create<IntegerColumn>( "usagecount", _tableDef );
			public static readonly AllColumns All = DatabaseColumn.Create( OBPRODUCTID, LASTLOGON, USAGECOUNT );
		}
    	
		public static class ColumnNames
		{
			public const string OBPRODUCTID = "obproductid";
			public const string LASTLOGON = "lastlogon";
			/// <summary>
			/// These consts are inlined into callers, so changing one needs those callers rebuilt.
			/// </summary>
			public const string USAGECOUNT = "usagecount";
		}
	}
}
