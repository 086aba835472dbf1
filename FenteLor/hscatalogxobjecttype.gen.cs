using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// Contains data related to the catalogxobjecttype table
	/// </summary>
	[Serializable]
    
	public sealed class hscatalogxobjecttype : DataObject
	{
		/// <summary>
		/// Holds the catalog number that this link row ties to an object type; it is the only
		/// column in the hscatalogxobjecttype1 index.
		/// </summary>
		private long _hscatalognum;
		private long _objecttypeid;
		private long _flags;
		private static string _tableName;
		
		/// <summary>
		///  Get the list of columns for the hscatalogxobjecttype table
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Built from _tableDef during static initialization; the column name must match the
			/// one in initTableDef.
			/// </summary>
			public static readonly IntegerColumn HSCATALOGNUM = HSCATALOGNUM = DatabaseColumn.Create<IntegerColumn>("hscatalognum", _tableDef);
			public static readonly IntegerColumn OBJECTTYPEID = OBJECTTYPEID = DatabaseColumn.Create<IntegerColumn>("objecttypeid", _tableDef);
			public static readonly IntegerColumn FLAGS = FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			/// <summary>
			/// All lists the three columns in definition order; a new column must also be added
			/// here to be included.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(HSCATALOGNUM, OBJECTTYPEID, FLAGS); 
		}

		/// <summary>
		/// Contains the list of column names as string constants
		/// </summary>
		public static class ColumnNames
		{
			public const string HSCATALOGNUM = "hscatalognum";
			public const string OBJECTTYPEID = "objecttypeid";
			public const string FLAGS = "flags";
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
		/// Gets or sets the value for the OBJECTTYPEID column
		/// </summary>
		public System.Int64 objecttypeid
        {
            get { return _objecttypeid; }
            set { setFieldIfDifferent(ref _objecttypeid, value, "objecttypeid"); }
        }
        /// <summary>
		/// Gets or sets the value for the FLAGS column
		/// </summary>
		public System.Int64 flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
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
                    // The name comes from the class name, so a rename of the class changes the
                    // reported table name.
                    _tableName = typeof(hscatalogxobjecttype).Name;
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
		    // Every backing field is mapped by reference; an unmapped field would keep its
		    // in-memory value and never round-trip to the database.
		    builder.SetMapAction((objectMapper) =>
		    {
		         objectMapper.MapColumn(ref this._hscatalognum, Columns.HSCATALOGNUM);
		         objectMapper.MapColumn(ref this._objecttypeid, Columns.OBJECTTYPEID);
		         objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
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
		/// The Property loop depends on fields being named "_" plus the column name; renaming a
		/// field without renaming its column breaks the mapping.
		/// </summary>
		internal static TableDefinition initTableDef()
        {
            var columnDefinitions = new ColumnDefinition[]
            {
				new ColumnDefinition("hscatalognum", DataType.Integer),
				new ColumnDefinition("objecttypeid", DataType.Integer),
				new ColumnDefinition("flags", DataType.Integer),
            };
            
            for (var i = 0; i < columnDefinitions.Length; i++)
            {
                columnDefinitions[i].Property = $"_{columnDefinitions[i].ColumnName}";
			};
            
            // The index holds only position 0, hscatalognum, so lookups by object type alone are
            // not covered by it; reordering the array moves the index to another column.
            var indexDefinitions = new IndexDefinition[]
            {
				new IndexDefinition("hscatalogxobjecttype1", new[]
				{	
					columnDefinitions[0],	
				}, DbSpace.Table),
			};
            
			// No column is primary and key generation does nothing, so callers must supply every
			// value.
			return new TableDefinition("hscatalogxobjecttype", columnDefinitions, indexDefinitions, DbSpace.Table, typeof(hscatalogxobjecttype), "dranerel");
        }

        // Default constructor
		public hscatalogxobjecttype()
		{
			
		}

    }
}
