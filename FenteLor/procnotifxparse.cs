/*
 * dranerel_obType=5
 * dranerel_dbSpace=8
 * dranerel_indexes=procnotifxparse2:0:8:1:procnotifnum:0:0:8:0:parsefilenum:0:0:8:0:queuetype:0:0:8
 */
using System;

using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;

namespace FenteLor
{
	/// <summary>
	/// Summary description for procnotifxparse
	/// </summary>
	[Serializable]
	public sealed class procnotifxparse : DataObject
	{
		private long _procnotifnum;
		private long _parsefilenum;
		/// <summary>
		/// queuetype is not marked IsPrimary, so it belongs only to the unique index
		/// procnotifxparse2 and not to the key.
		/// </summary>
		private long _queuetype;

		private static string _tableName;
        
		/// <summary>
		/// All instances share one static _tableDef, built when the class is first initialized.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
        
		public long procnotifnum {
			get { return _procnotifnum; }
			set { setFieldIfDifferent( ref _procnotifnum, value, "procnotifnum" ); }
		}
    
		public long parsefilenum {
			get { return _parsefilenum; }
			set { setFieldIfDifferent( ref _parsefilenum, value, "parsefilenum" ); }
		}
    
		public long queuetype {
			get { return _queuetype; }
			// Changing queuetype leaves both key columns, procnotifnum and parsefilenum,
			// untouched.
			set { setFieldIfDifferent( ref _queuetype, value, "queuetype" ); }
		}
    
		public static string TableName {
			// The cached name is the class name, so renaming the class changes it, while the
			// "procnotifxparse" literal passed to TableDefinition stays the same.
			get { if( _tableName == null ) _tableName = typeof( procnotifxparse ).Name; return _tableName; }
		}

		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			// Each MapColumn call pairs a backing field, passed by reference, with its static
			// column from Columns. Stores through the mapper therefore bypass the setters.
			builder.SetMapAction( ( IDataObjectMapper objectMapper ) =>
			{
				objectMapper.MapColumn( ref _procnotifnum, Columns.PROCNOTIFNUM );
				objectMapper.MapColumn( ref _parsefilenum, Columns.PARSEFILENUM );
				objectMapper.MapColumn( ref _queuetype, Columns.QUEUETYPE );
			} );
		}

		public override void SetMaxnumKey( string dataSourceName )
		{
            // The method does nothing for any data source name.
            return;        	
		}

		public override bool UseNonStandardKeyGeneration
		{
		    get { return false; }
		}

		/// <summary>
		/// Columns reads _tableDef in its own initializers, so initTableDef must not touch Columns,
		/// or those fields would be created while _tableDef is still null.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
    	
		internal static TableDefinition initTableDef() {
			// Property holds each backing field's name as a string; it is the only tie here
			// between a column and its field.
			ColumnDefinition[] columns = new ColumnDefinition[] {
			  new ColumnDefinition( "procnotifnum", DataType.Int ) { Property = "_procnotifnum", IsPrimary = true }, 
			  new ColumnDefinition( "parsefilenum", DataType.Int ) { Property = "_parsefilenum", IsPrimary = true }, 
			  new ColumnDefinition( "queuetype", DataType.Int ) { Property = "_queuetype" }, 
			};
			// The unique index spans the two key columns plus queuetype, by array position 0 to 2.
			// The same order appears in dranerel_indexes in the file header.
			IndexDefinition[] indexes = new [] {
				new IndexDefinition( "procnotifxparse2", new ColumnDefinition[] { columns[0], columns[1], columns[2], }, DbSpace.Dranerel ) { IsUnique = true },
			};
			return new TableDefinition( "procnotifxparse", columns, indexes, DbSpace.Dranerel, typeof( procnotifxparse ), "dranerel" );
		}

		public static class Columns
		{
			public static readonly IntegerColumn PROCNOTIFNUM = DatabaseColumn.Create<IntegerColumn>( "procnotifnum", _tableDef );
			public static readonly IntegerColumn PARSEFILENUM = DatabaseColumn.Create<IntegerColumn>( "parsefilenum", _tableDef );
			public static readonly IntegerColumn QUEUETYPE = DatabaseColumn.Create<IntegerColumn>( "queuetype", _tableDef );
			/// <summary>
			/// All lists the three columns in the same order as the array in initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create( PROCNOTIFNUM, PARSEFILENUM, QUEUETYPE );
		}
    	
		public static class ColumnNames
		{
			public const string PROCNOTIFNUM = "procnotifnum";
			public const string PARSEFILENUM = "parsefilenum";
			/// <summary>
			/// Being const, these values are copied into callers at compile time.
			/// </summary>
			public const string QUEUETYPE = "queuetype";
		}
	}
}
