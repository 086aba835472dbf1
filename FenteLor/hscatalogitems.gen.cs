using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// Contains data related to the catalogitems table
	/// </summary>
	[Serializable]
    
	public sealed class hscatalogitems : DataObject
	{
		/// <summary>
		/// Holds the catalog number; it is the first column of the hscatalogitems2 index, so
		/// together with objectid and providertype it forms that index's key.
		/// </summary>
		private long _hscatalognum;
		private long _objectid;
		private long _providertype;
		/// <summary>
		/// Starts at the shared default date rather than DateTime.MinValue, so a record that was
		/// never loaded or set still carries the same placeholder as other tables.
		/// </summary>
		private System.DateTime _lastupdate = Common.Default.ONBASE_DEFAULT_DATETIME;
		private static string _tableName;
		
		/// <summary>
		///  Get the list of columns for the hscatalogitems table
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// The column objects are built from _tableDef, so they depend on the outer class's
			/// static initializer having already run; the names passed here must match the names in
			/// initTableDef.
			/// </summary>
			public static readonly IntegerColumn HSCATALOGNUM = HSCATALOGNUM = DatabaseColumn.Create<IntegerColumn>("hscatalognum", _tableDef);
			public static readonly IntegerColumn OBJECTID = OBJECTID = DatabaseColumn.Create<IntegerColumn>("objectid", _tableDef);
			public static readonly IntegerColumn PROVIDERTYPE = PROVIDERTYPE = DatabaseColumn.Create<IntegerColumn>("providertype", _tableDef);
			public static readonly DateTimeColumn LASTUPDATE = LASTUPDATE = DatabaseColumn.Create<DateTimeColumn>("lastupdate", _tableDef);

			/// <summary>
			/// Column order here follows the field order and initTableDef; a column added elsewhere
			/// but left out of this list is missing from All.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(HSCATALOGNUM, OBJECTID, PROVIDERTYPE, LASTUPDATE); 
		}

		/// <summary>
		/// Contains the list of column names as string constants
		/// </summary>
		public static class ColumnNames
		{
			public const string HSCATALOGNUM = "hscatalognum";
			public const string OBJECTID = "objectid";
			public const string PROVIDERTYPE = "providertype";
			public const string LASTUPDATE = "lastupdate";
		}
		
		
        /// <summary>
		///  Get the table's definition
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }


#region Properties

        /// <summary>
		/// Gets or sets the value for the HSCATALOGNUM column
		/// </summary>
		public System.Int64 hscatalognum
        {
            get { return _hscatalognum; }
            set { setFieldIfDifferent(ref _hscatalognum, value, "hscatalognum"); }
        }
        /// <summary>
		/// Gets or sets the value for the OBJECTID column
		/// </summary>
		public System.Int64 objectid
        {
            get { return _objectid; }
            set { setFieldIfDifferent(ref _objectid, value, "objectid"); }
        }
        /// <summary>
		/// Gets or sets the value for the PROVIDERTYPE column
		/// </summary>
		public System.Int64 providertype
        {
            get { return _providertype; }
            set { setFieldIfDifferent(ref _providertype, value, "providertype"); }
        }
        /// <summary>
		/// Gets or sets the value for the LASTUPDATE column
		/// </summary>
		public System.DateTime lastupdate
        {
            get { return _lastupdate; }
            set { setFieldIfDifferent(ref _lastupdate, value, "lastupdate"); }
        }
#endregion

        /// <summary>
		///  Gets the corresponding table name for the object
		/// </summary>
		public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // The table name is taken from the class name, so renaming the class changes
                    // the name this property reports.
                    _tableName = typeof(hscatalogitems).Name;
                }
                return _tableName;
            }
        }

        //Set local attributes into a mapper
		/// <summary>
		/// Initialize the columns
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
		    // The map action binds each backing field by reference to its column; a field that is
		    // not mapped here is never filled from or written to the database.
		    builder.SetMapAction((objectMapper) =>
		    {
		         objectMapper.MapColumn(ref this._hscatalognum, Columns.HSCATALOGNUM);
		         objectMapper.MapColumn(ref this._objectid, Columns.OBJECTID);
		         objectMapper.MapColumn(ref this._providertype, Columns.PROVIDERTYPE);
		         objectMapper.MapColumn(ref this._lastupdate, Columns.LASTUPDATE);
		    });
		}
		
		/// <summary>
		/// Callback for custom primary key generation
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		/// <summary>
		/// Gets a flag determining whether to use the non-standard key generation
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

        [NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Each column's Property is set to the underscore-prefixed column name, so every backing
		/// field must be named "_" plus its column name exactly, or the mapping by name fails.
		/// </summary>
		internal static TableDefinition initTableDef()
        {
            var columnDefinitions = new ColumnDefinition[]
            {
				new ColumnDefinition("hscatalognum", DataType.Integer),
				new ColumnDefinition("objectid", DataType.Integer),
				new ColumnDefinition("providertype", DataType.Integer),
				new ColumnDefinition("lastupdate", DataType.DateTime),
            };
            
            for (var i = 0; i < columnDefinitions.Length; i++)
            {
                columnDefinitions[i].Property = $"_{columnDefinitions[i].ColumnName}";
			};
            
            // The index refers to columns by array position, 0 to 2, so reordering
            // columnDefinitions changes which columns the index covers.
            var indexDefinitions = new IndexDefinition[]
            {
				new IndexDefinition("hscatalogitems2", new[]
				{	
					columnDefinitions[0],	
					columnDefinitions[1],	
					columnDefinitions[2],	
				}, DbSpace.Table),
			};
            
			// No column is flagged IsPrimary, and SetMaxnumKey is empty, so this table never
			// generates a key of its own.
			return new TableDefinition("hscatalogitems", columnDefinitions, indexDefinitions, DbSpace.Table, typeof(hscatalogitems), "dranerel");
        }

        // Default constructor
		public hscatalogitems()
		{
			
		}

    }
}
