/*
 * dranerel_obType=5
 * dranerel_dbSpace=8
 * dranerel_indexes=procnotifxnotilist1:0:8:1:procnotifnum:0:0:8:0:notilistnum:0:0:8
 */
using System;

using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;

namespace FenteLor
{
	/// <summary>
	/// Summary description for procnotifxnotilist
	/// </summary>
	[Serializable]
	public sealed class procnotifxnotilist : DataObject
	{
		/// <summary>
		/// Together with _notilistnum, this field forms the two-column primary key set in
		/// initTableDef. Both stay 0 until they are set or mapped.
		/// </summary>
		private long _procnotifnum;
		private long _notilistnum;

		private static string _tableName;
        
		/// <summary>
		/// Every instance returns the same static _tableDef, which is built once during static
		/// initialization.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
        
		public long procnotifnum {
			get { return _procnotifnum; }
			// The setter passes the field by reference along with the same column-name literal
			// used in initTableDef and ColumnNames.
			set { setFieldIfDifferent( ref _procnotifnum, value, "procnotifnum" ); }
		}
    
		public long notilistnum {
			get { return _notilistnum; }
			set { setFieldIfDifferent( ref _notilistnum, value, "notilistnum" ); }
		}
    
		public static string TableName {
			// The name comes from the class itself, not from the "procnotifxnotilist" literal
			// given to TableDefinition, so the two agree only while the class keeps that name.
			get { if( _tableName == null ) _tableName = typeof( procnotifxnotilist ).Name; return _tableName; }
		}

		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			// The lambda captures this instance, and MapColumn receives each backing field by
			// reference. Values the mapper stores land in the fields without running the property
			// setters.
			builder.SetMapAction( ( IDataObjectMapper objectMapper ) =>
			{
				objectMapper.MapColumn( ref _procnotifnum, Columns.PROCNOTIFNUM );
				objectMapper.MapColumn( ref _notilistnum, Columns.NOTILISTNUM );
			} );
		}

		public override void SetMaxnumKey( string dataSourceName )
		{
            // Nothing happens here, whatever dataSourceName is.
            return;        	
		}

		public override bool UseNonStandardKeyGeneration
		{
		    get { return false; }
		}

		/// <summary>
		/// initTableDef must not read Columns. Columns builds its fields from _tableDef, which
		/// would still be null while this initializer runs.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
    	
		internal static TableDefinition initTableDef() {
			ColumnDefinition[] columns = new ColumnDefinition[] {
			  new ColumnDefinition( "procnotifnum", DataType.Int ) { Property = "_procnotifnum", IsPrimary = true }, 
			  new ColumnDefinition( "notilistnum", DataType.Int ) { Property = "_notilistnum", IsPrimary = true }, 
			};
			// The unique index takes its columns by array position, so reordering the array above
			// changes the index. Keep it in step with dranerel_indexes in the file header.
			IndexDefinition[] indexes = new [] {
				new IndexDefinition( "procnotifxnotilist1", new ColumnDefinition[] { columns[0], columns[1], }, DbSpace.Dranerel ) { IsUnique = true },
			};
			return new TableDefinition( "procnotifxnotilist", columns, indexes, DbSpace.Dranerel, typeof( procnotifxnotilist ), "dranerel" );
		}

		public static class Columns
		{
			public static readonly IntegerColumn PROCNOTIFNUM = DatabaseColumn.Create<IntegerColumn>( "procnotifnum", _tableDef );
			public static readonly IntegerColumn NOTILISTNUM = DatabaseColumn.Create<IntegerColumn>( "notilistnum", _tableDef );
			public static readonly AllColumns All = DatabaseColumn.Create( PROCNOTIFNUM, NOTILISTNUM );
		}
    	
		public static class ColumnNames
		{
			/// <summary>
			/// These are compile-time constants, so other assemblies keep the copied text until
			/// they are rebuilt.
			/// </summary>
			public const string PROCNOTIFNUM = "procnotifnum";
			public const string NOTILISTNUM = "notilistnum";
		}
	}
}
