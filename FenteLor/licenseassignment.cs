/*
 * Maps one row of the licenseassignment table, which pairs a licenselistnum with a producttype and
 * adds a unit count and a flags word, all held as longs. initTableDef builds one static table
 * definition per type, and every instance shares it. Both the Columns helpers and
 * GetTableDefinition read that definition. InitializeColumns binds each private field to its
 * column, and property setters pass changes to the base class under the column name. No column is
 * primary and no key is generated, so the two-column unique index is the only uniqueness rule.
 */
namespace FenteLor
{
	using System;
	using Meldanix.Data;

	[Serializable]
	public sealed class licenseassignment : DataObject
	{

		/// <summary>
		/// Each column object is built from _tableDef. Reading _tableDef here makes the outer
		/// type's initializer run initTableDef first. That order holds only while initTableDef
		/// itself never touches Columns; otherwise these reads would see null.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn LICENSELISTNUM = DatabaseColumn.Create<IntegerColumn>("licenselistnum", _tableDef);
			public static readonly IntegerColumn PRODUCTTYPE = DatabaseColumn.Create<IntegerColumn>("producttype", _tableDef);
			public static readonly IntegerColumn NUMUNITS = DatabaseColumn.Create<IntegerColumn>("numunits", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			/// <summary>
			/// All lists the columns in the same order as initTableDef and InitializeColumns. Keep
			/// all three in step when adding or removing a column.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
			{
				LICENSELISTNUM,
				PRODUCTTYPE,
				NUMUNITS,
				FLAGS
			});
		}

		/// <summary>
		/// These plain constants must stay equal to the names passed to Columns and to
		/// initTableDef.
		/// </summary>
		public static class ColumnNames
		{
			public const string LICENSELISTNUM = "licenselistnum";
			public const string PRODUCTTYPE = "producttype";
			public const string NUMUNITS = "numunits";
			public const string FLAGS = "flags";
		}
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		[NonSerialized]
		static TableDefinition _tableDef = initTableDef();

		private long _licenselistnum;
		public long licenselistnum
		{
			get { return _licenselistnum; }
			// The new value goes to the base class together with the column name instead of being
			// written straight to the field, so every edit through the property reaches the base
			// class.
			set { base.setFieldIfDifferent(ref _licenselistnum, value, "licenselistnum"); }
		}


		private long _producttype;
		public long producttype
		{
			get { return _producttype; }
			set { base.setFieldIfDifferent(ref _producttype, value, "producttype"); }
		}


		private long _numunits;
		public long numunits
		{
			get { return _numunits; }
			set { base.setFieldIfDifferent(ref _numunits, value, "numunits"); }
		}


		private long _flags;
		public long flags
		{
			get { return _flags; }
			set { base.setFieldIfDifferent(ref _flags, value, "flags"); }
		}
		
		private static string _tableName = null;
		public static string TableName
		{
			get 
			{
				// The first read caches the type name, which is the same string as the table name
				// given in initTableDef. Two racing first reads both compute that same string.
				if ( _tableName == null )
				{
					_tableName = typeof(licenseassignment).Name;
				}
				return _tableName;
			}
		}
		

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _licenselistnum, Columns.LICENSELISTNUM);
				objectMapper.MapColumn(ref _producttype, Columns.PRODUCTTYPE);
				objectMapper.MapColumn(ref _numunits, Columns.NUMUNITS);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		
		/// <summary>
		/// Left empty because no column in this table is primary or draws a generated key.
		/// </summary>
		public override void SetMaxnumKey( string dataSourceName )
		{
		}
		
		/// <summary>
		/// Does this DataObject class have any key fields configured to not use standard key generation?
    	///
    	/// Non-standard key generation includes user-defined key generation and not using key generation to 
    	/// manually assign a key value.
    	///
    	/// Whether override is sometimes used when saving a DataObject.
		/// </summary>
		/// <returns> true if any key field uses non-standard key generation, 
		///         false if no key field uses non-standard key generation.</returns>
		public override bool UseNonStandardKeyGeneration 
		{
			get { return false;	}
		}
		

		internal static TableDefinition initTableDef()
		{
		  var columns = new ColumnDefinition[] {
		    new ColumnDefinition("licenselistnum",DataType.Long) { Property = "_licenselistnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		    new ColumnDefinition("producttype",DataType.Long) { Property = "_producttype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		    new ColumnDefinition("numunits",DataType.Long) { Property = "_numunits", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		    new ColumnDefinition("flags",DataType.Long) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
		  };
		  // The unique index on licenselistnum plus producttype lets a product type appear only
		  // once per list. For example, (5, 3) saved twice collides, but (5, 3) and (5, 4) do not.
		  var indexes = new IndexDefinition[] {
		    new IndexDefinition("licenseassignment2", 
            new ColumnDefinition[] {
			    columns[0],
			    columns[1]
			    },
			   DbSpace.Data) { IsUnique = true }
		  };
		  var tableDef = new TableDefinition("licenseassignment", 
				  columns,
				  indexes,
				  DbSpace.Data,
				  typeof(licenseassignment),
				  "dranerel");
		  return tableDef;
		}

	}
}
