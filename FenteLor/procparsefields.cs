/*
 * dranerel_obType=5
 * dranerel_dbSpace=8
 * dranerel_indexes=procparsefields1:0:8:0:parsingmethod:0:1:8:0:fieldnum:0:1:8
 */
using System;

using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;

namespace FenteLor
{
	/// <summary>
	/// Summary description for procparsefields
	/// </summary>
	[Serializable]
	public sealed class procparsefields : DataObject
	{
		/// <summary>
		/// parsingmethod, fieldnum and keytypenum together make up the three-column primary key.
		/// </summary>
		private long _parsingmethod;
		private long _fieldnum;
		private long _keytypenum;
		/// <summary>
		/// flags is the only column outside the primary key and the index.
		/// </summary>
		private long _flags;

		private static string _tableName;
        
		/// <summary>
		/// The same static _tableDef serves every instance.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
        
		public long parsingmethod {
			get { return _parsingmethod; }
			set { setFieldIfDifferent( ref _parsingmethod, value, "parsingmethod" ); }
		}
    
		public long fieldnum {
			get { return _fieldnum; }
			set { setFieldIfDifferent( ref _fieldnum, value, "fieldnum" ); }
		}
    
		public long keytypenum {
			get { return _keytypenum; }
			set { setFieldIfDifferent( ref _keytypenum, value, "keytypenum" ); }
		}
    
		public long flags {
			get { return _flags; }
			// Each setter hands the base class the field by reference and the same name literal
			// used for the column.
			set { setFieldIfDifferent( ref _flags, value, "flags" ); }
		}
    
		public static string TableName {
			// The name is built lazily from the class name on first read, then cached in
			// _tableName.
			get { if( _tableName == null ) _tableName = typeof( procparsefields ).Name; return _tableName; }
		}

		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			// The mapper receives references to all four backing fields, so values it writes skip
			// the property setters.
			builder.SetMapAction( ( IDataObjectMapper objectMapper ) =>
			{
				objectMapper.MapColumn( ref _parsingmethod, Columns.PARSINGMETHOD );
				objectMapper.MapColumn( ref _fieldnum, Columns.FIELDNUM );
				objectMapper.MapColumn( ref _keytypenum, Columns.KEYTYPENUM );
				objectMapper.MapColumn( ref _flags, Columns.FLAGS );
			} );
		}

		public override void SetMaxnumKey( string dataSourceName )
		{
            // Returns at once for every dataSourceName.
            return;        	
		}

		public override bool UseNonStandardKeyGeneration
		{
		    get { return false; }
		}

		/// <summary>
		/// initTableDef must not read Columns. The Columns fields are created from _tableDef and
		/// would see null while this initializer is still running.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
    	
		internal static TableDefinition initTableDef() {
			// With three key columns, rows (1, 2, 3) and (1, 2, 4) have different keys yet the
			// same parsingmethod and fieldnum, so both fall under the same procparsefields1 entry
			// pair.
			ColumnDefinition[] columns = new ColumnDefinition[] {
			  new ColumnDefinition( "parsingmethod", DataType.Int ) { Property = "_parsingmethod", IsPrimary = true }, 
			  new ColumnDefinition( "fieldnum", DataType.Int ) { Property = "_fieldnum", IsPrimary = true }, 
			  new ColumnDefinition( "keytypenum", DataType.Int ) { Property = "_keytypenum", IsPrimary = true }, 
			  new ColumnDefinition( "flags", DataType.Int ) { Property = "_flags" }, 
			};
			// procparsefields1 covers only parsingmethod and fieldnum, by array position, and sets
			// no IsUnique flag. In the header, dranerel_indexes lists the same two columns.
			IndexDefinition[] indexes = new [] {
				new IndexDefinition( "procparsefields1", new ColumnDefinition[] { columns[0], columns[1], }, DbSpace.Dranerel ),
			};
			return new TableDefinition( "procparsefields", columns, indexes, DbSpace.Dranerel, typeof( procparsefields ), "dranerel" );
		}

		public static class Columns
		{
			public static readonly IntegerColumn PARSINGMETHOD = DatabaseColumn.Create<IntegerColumn>( "parsingmethod", _tableDef );
			public static readonly IntegerColumn FIELDNUM = DatabaseColumn.Create<IntegerColumn>( "fieldnum", _tableDef );
			public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>( "keytypenum", _tableDef );
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>( "flags", _tableDef );
			/// <summary>
			/// All keeps the column order of the array in initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create( PARSINGMETHOD, FIELDNUM, KEYTYPENUM, FLAGS );
		}
    	
		public static class ColumnNames
		{
			public const string PARSINGMETHOD = "parsingmethod";
			public const string FIELDNUM = "fieldnum";
			public const string KEYTYPENUM = "keytypenum";
			/// <summary>
			/// Const strings are inlined into callers, so a change here reaches other assemblies
			/// only once they are rebuilt.
			/// </summary>
			public const string FLAGS = "flags";
		}
	}
}
