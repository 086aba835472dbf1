using System;
using Meldanix.Data;

namespace FenteLor	// Namespace of this class.
{
    /// <summary>
	/// DataObject class for management of records in the table EMCITEMDATAPAGES.
	/// </summary>
	[Serializable]
	public sealed class emcitemdatapages : DataObject	// Class emcitemdatapages.
	{
		private long		_itemnum;
		private long		_filetypenum;
		private long		_docrevnum;
		private long		_itempagenum;
		/// <summary>
		/// Starts at the shared default so an unset identifier still writes a value.
		/// </summary>
		private string		_emcidentifier		= Common.Default.ONBASE_DEFAULT_STRING;
		private static string	_tableName;			// Generated name for the table if one was not set otherwise.

		protected internal override TableDefinition GetTableDefinition()
        {
			return _tableDef;
		}


        // Constructor.
		public emcitemdatapages()
        {
		}

		/// <summary>
		/// Member DataObject property ITEMNUM ( maps to the ITEMNUM database table column )
		/// </summary>
		public long itemnum
		{
			get { return _itemnum; }
			set { base.setFieldIfDifferent<long>(ref _itemnum, value, "itemnum" ); }
		}	

		/// <summary>
		/// Member DataObject property FILETYPENUM ( maps to the FILETYPENUM database table column )
		/// </summary>
		public long filetypenum
		{
			get { return _filetypenum; }
			set { base.setFieldIfDifferent<long>(ref _filetypenum, value, "filetypenum" ); }
		}	

		/// <summary>
		/// Member DataObject property DOCREVNUM ( maps to the DOCREVNUM database table column )
		/// </summary>
		public long docrevnum
		{
			get { return _docrevnum; }
			set { base.setFieldIfDifferent<long>(ref _docrevnum, value, "docrevnum" ); }
		}	

		/// <summary>
		/// Member DataObject property ITEMPAGENUM ( maps to the ITEMPAGENUM database table column )
		/// </summary>
		public long itempagenum
		{
			get { return _itempagenum; }
			set { base.setFieldIfDifferent<long>(ref _itempagenum, value, "itempagenum" ); }
		}	

		/// <summary>
		/// Member DataObject property EMCIDENTIFIER ( maps to the EMCIDENTIFIER database table column )
		/// </summary>
		public string emcidentifier
		{
			get { return _emcidentifier; }
			set { base.setFieldIfDifferent<string>(ref _emcidentifier, value, "emcidentifier" ); }
		}	

		/// <summary>
        /// The name of the table. If the _tableName member string is not set already, the name
        /// of this class will be used to guess the table name.
        /// </summary>
		public static string TableName
        {
			get
            {
				if( _tableName == null )
                {
					_tableName	= typeof( emcitemdatapages).Name;
                }
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				// Mapped by reference, so loaded values skip the setters and do not count as
				// changes.
				objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref _filetypenum, Columns.FILETYPENUM);
				objectMapper.MapColumn(ref _docrevnum, Columns.DOCREVNUM);
				objectMapper.MapColumn(ref _itempagenum, Columns.ITEMPAGENUM);
				objectMapper.MapColumn(ref _emcidentifier, Columns.EMCIDENTIFIER);
			});
		}

		/// <summary>
		/// Nothing is generated here: every key column is supplied by the caller, and none has a
		/// MaxNumKey.
		/// </summary>
		public override void SetMaxnumKey( string dataSourceName )
        {
		}

		/// <summary>
		/// Overrides access to UseNonStandardKeyGeneration property to always return false.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		/// <summary>
        /// TableDefinition is the definition of the table, columns, indexes, how it is organized and mapped.
        /// </summary>
        [NonSerialized]
		private static TableDefinition _tableDef = initTableDef();


        /// <summary>
        /// ColumnAccessors can be referenced to get the column metadata.
        /// This allows you to easily compare the value of a column to values in the database or other places.
        /// </summary>
        public static class Columns
        {
			public static readonly IntegerColumn    ITEMNUM	        = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef );
			public static readonly IntegerColumn    FILETYPENUM	        = DatabaseColumn.Create<IntegerColumn>("filetypenum", _tableDef );
			public static readonly IntegerColumn    DOCREVNUM	        = DatabaseColumn.Create<IntegerColumn>("docrevnum", _tableDef );
			public static readonly IntegerColumn    ITEMPAGENUM	        = DatabaseColumn.Create<IntegerColumn>("itempagenum", _tableDef );
			public static readonly CharColumn       EMCIDENTIFIER	        = DatabaseColumn.Create<CharColumn>("emcidentifier", _tableDef );

			public static readonly AllColumns               All                     = DatabaseColumn.Create(new DatabaseColumn[] {
				ITEMNUM,
				FILETYPENUM,
				DOCREVNUM,
				ITEMPAGENUM,
				EMCIDENTIFIER
			});
        }

        // These are the names of the columns only.
        public static class ColumnNames
        {
			public const string ITEMNUM	        = "itemnum";
			public const string FILETYPENUM	        = "filetypenum";
			public const string DOCREVNUM	        = "docrevnum";
			public const string ITEMPAGENUM	        = "itempagenum";
			public const string EMCIDENTIFIER	        = "emcidentifier";
		}	


		/// <summary>
        /// Initialize table definition.
        /// </summary>
        /// <returns>The created table definition</returns>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] _columnList = 
            {
				new ColumnDefinition( "itemnum", DataType.Integer ) { Property = "_itemnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 } ,
				new ColumnDefinition( "filetypenum", DataType.Integer ) { Property = "_filetypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 } ,
				new ColumnDefinition( "docrevnum", DataType.Integer ) { Property = "_docrevnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 } ,
				new ColumnDefinition( "itempagenum", DataType.Integer ) { Property = "_itempagenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 } ,
				new ColumnDefinition( "emcidentifier", DataType.Char, 65 ) { Property = "_emcidentifier", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 } 
            };

            IndexDefinition[] _indexList =
            {
				new IndexDefinition( "emcitemdatapages1", new ColumnDefinition[] { _columnList[0], _columnList[3] }, DbSpace.EMCData )  ,
				new IndexDefinition( "emcitemdatapages2", new ColumnDefinition[] { _columnList[4] }, DbSpace.EMCData )  
			};

			// Table and indexes all use DbSpace.EMCData, keeping this data apart from the Config
			// space of other tables.
			return new TableDefinition( "emcitemdatapages", _columnList, _indexList, DbSpace.EMCData, typeof( emcitemdatapages ), "dranerel" );
		}

    }	
}
