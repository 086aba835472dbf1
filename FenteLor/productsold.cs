/*
 * dranerel_obType=5
 * dranerel_dbSpace=8
 * dranerel_indexes=productsold1:0:8:1:producttype:0:0:8
 */
using System;

using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;

namespace FenteLor
{
	/// <summary>
	/// Summary description for productsold
	/// </summary>
	[Serializable]
	public sealed class productsold : DataObject
	{
		/// <summary>
		/// producttype is the only key column, and it alone makes up the unique index productsold1.
		/// </summary>
		private long _producttype;
		private long _ccusers;
		private long _numcopieslic;
		/// <summary>
		/// New objects start with Common.Default.ONBASE_DEFAULT_STRING instead of null, so
		/// productname holds that value until it is set or mapped.
		/// </summary>
		private string _productname = Common.Default.ONBASE_DEFAULT_STRING;
		private long _regcopies;
		/// <summary>
		/// pilotdate is kept as a long and declared as an Int column, not as a DateTime.
		/// </summary>
		private long _pilotdate;
		private long _productenabled;
		private long _inuse;

		private static string _tableName;
        
		/// <summary>
		/// Every instance returns the single static _tableDef.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
        
		public long producttype {
			get { return _producttype; }
			set { setFieldIfDifferent( ref _producttype, value, "producttype" ); }
		}
    
		public long ccusers {
			get { return _ccusers; }
			set { setFieldIfDifferent( ref _ccusers, value, "ccusers" ); }
		}
    
		public long numcopieslic {
			get { return _numcopieslic; }
			set { setFieldIfDifferent( ref _numcopieslic, value, "numcopieslic" ); }
		}
    
		public string productname {
			get { return _productname; }
			// The 100-character width is declared only in initTableDef; this setter passes the
			// string through by reference with its column name.
			set { setFieldIfDifferent( ref _productname, value, "productname" ); }
		}
    
		public long regcopies {
			get { return _regcopies; }
			set { setFieldIfDifferent( ref _regcopies, value, "regcopies" ); }
		}
    
		public long pilotdate {
			get { return _pilotdate; }
			set { setFieldIfDifferent( ref _pilotdate, value, "pilotdate" ); }
		}
    
		public long productenabled {
			get { return _productenabled; }
			set { setFieldIfDifferent( ref _productenabled, value, "productenabled" ); }
		}
    
		public long inuse {
			get { return _inuse; }
			// Like the other setters, this one gives the base class the field, the new value and
			// the column name literal.
			set { setFieldIfDifferent( ref _inuse, value, "inuse" ); }
		}
    
		public static string TableName {
			// On first read the class name is cached in _tableName; it is a separate value from
			// the "productsold" literal passed to TableDefinition.
			get { if( _tableName == null ) _tableName = typeof( productsold ).Name; return _tableName; }
		}

		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			// All eight backing fields are handed to the mapper by reference, so values it stores
			// reach the fields without going through the setters.
			builder.SetMapAction( ( IDataObjectMapper objectMapper ) =>
			{
				objectMapper.MapColumn( ref _producttype, Columns.PRODUCTTYPE );
				objectMapper.MapColumn( ref _ccusers, Columns.CCUSERS );
				objectMapper.MapColumn( ref _numcopieslic, Columns.NUMCOPIESLIC );
				// The string field is paired with a CharColumn, while every other field here pairs
				// with an IntegerColumn.
				objectMapper.MapColumn( ref _productname, Columns.PRODUCTNAME );
				objectMapper.MapColumn( ref _regcopies, Columns.REGCOPIES );
				objectMapper.MapColumn( ref _pilotdate, Columns.PILOTDATE );
				objectMapper.MapColumn( ref _productenabled, Columns.PRODUCTENABLED );
				objectMapper.MapColumn( ref _inuse, Columns.INUSE );
			} );
		}

		public override void SetMaxnumKey( string dataSourceName )
		{
            // Nothing is done here for any dataSourceName.
            return;        	
		}

		public override bool UseNonStandardKeyGeneration
		{
		    get { return false; }
		}

		/// <summary>
		/// initTableDef must not touch Columns. Columns builds its fields from _tableDef, which is
		/// still null while this initializer runs.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
    	
		internal static TableDefinition initTableDef() {
			// Only producttype is IsPrimary. productname is the one Char column, with length 100;
			// the other seven are Int.
			ColumnDefinition[] columns = new ColumnDefinition[] {
			  new ColumnDefinition( "producttype", DataType.Int ) { Property = "_producttype", IsPrimary = true }, 
			  new ColumnDefinition( "ccusers", DataType.Int ) { Property = "_ccusers" }, 
			  new ColumnDefinition( "numcopieslic", DataType.Int ) { Property = "_numcopieslic" }, 
			  new ColumnDefinition( "productname", DataType.Char, 100 ) { Property = "_productname" }, 
			  new ColumnDefinition( "regcopies", DataType.Int ) { Property = "_regcopies" }, 
			  new ColumnDefinition( "pilotdate", DataType.Int ) { Property = "_pilotdate" }, 
			  new ColumnDefinition( "productenabled", DataType.Int ) { Property = "_productenabled" }, 
			  new ColumnDefinition( "inuse", DataType.Int ) { Property = "_inuse" }, 
			};
			// The index holds only columns[0], so moving producttype away from the first array
			// position changes the indexed column. The header lists productsold1 on producttype.
			IndexDefinition[] indexes = new [] {
				new IndexDefinition( "productsold1", new ColumnDefinition[] { columns[0], }, DbSpace.Dranerel ) { IsUnique = true },
			};
			return new TableDefinition( "productsold", columns, indexes, DbSpace.Dranerel, typeof( productsold ), "dranerel" );
		}

		public static class Columns
		{
			public static readonly IntegerColumn PRODUCTTYPE = DatabaseColumn.Create<IntegerColumn>( "producttype", _tableDef );
			public static readonly IntegerColumn CCUSERS = DatabaseColumn.Create<IntegerColumn>( "ccusers", _tableDef );
			public static readonly IntegerColumn NUMCOPIESLIC = DatabaseColumn.Create<IntegerColumn>( "numcopieslic", _tableDef );
			/// <summary>
			/// Each column object's class follows the DataType given for that column in
			/// initTableDef.
			/// </summary>
			public static readonly CharColumn PRODUCTNAME = DatabaseColumn.Create<CharColumn>( "productname", _tableDef );
			public static readonly IntegerColumn REGCOPIES = DatabaseColumn.Create<IntegerColumn>( "regcopies", _tableDef );
			public static readonly IntegerColumn PILOTDATE = DatabaseColumn.Create<IntegerColumn>( "pilotdate", _tableDef );
			public static readonly IntegerColumn PRODUCTENABLED = DatabaseColumn.Create<IntegerColumn>( "productenabled", _tableDef );
			public static readonly IntegerColumn INUSE = DatabaseColumn.Create<IntegerColumn>( "inuse", _tableDef );
			/// <summary>
			/// All follows the same eight-column order as the array in initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create( PRODUCTTYPE, CCUSERS, NUMCOPIESLIC, PRODUCTNAME, REGCOPIES, PILOTDATE, PRODUCTENABLED, INUSE );
		}
    	
		public static class ColumnNames
		{
			public const string PRODUCTTYPE = "producttype";
			public const string CCUSERS = "ccusers";
			public const string NUMCOPIESLIC = "numcopieslic";
			public const string PRODUCTNAME = "productname";
			public const string REGCOPIES = "regcopies";
			public const string PILOTDATE = "pilotdate";
			public const string PRODUCTENABLED = "productenabled";
			/// <summary>
			/// Const values are compiled into callers, so a change needs those callers rebuilt.
			/// </summary>
			public const string INUSE = "inuse";
		}
	}
}
