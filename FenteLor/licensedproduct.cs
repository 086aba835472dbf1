/*
 * Maps one row of the licensedproduct table: a record number, a product type, a license count,
 * lpexpirationdate, a license id, a mode and flags, all held as longs. initTableDef builds one
 * static table definition on first use of the type, and every instance shares it. That definition
 * feeds both the Columns helpers and GetTableDefinition. InitializeColumns binds each private
 * field to its column, and property setters forward changes to the base class by column name. No
 * key is generated here, and only the unique index keeps licensedproductnum distinct.
 */
namespace FenteLor
{
	using System;
	using Meldanix.Data;

	[Serializable]
	public sealed class licensedproduct : DataObject
	{

		/// <summary>
		/// Every column object reads _tableDef, so it relies on the outer type initializer having
		/// already run initTableDef. Any use of Columns inside initTableDef would make these reads
		/// see null.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn LICENSEDPRODUCTNUM = DatabaseColumn.Create<IntegerColumn>("licensedproductnum", _tableDef);
			public static readonly IntegerColumn PRODUCTTYPE = DatabaseColumn.Create<IntegerColumn>("producttype", _tableDef);
			public static readonly IntegerColumn LICENSECOUNT = DatabaseColumn.Create<IntegerColumn>("licensecount", _tableDef);
			public static readonly IntegerColumn LPEXPIRATIONDATE = DatabaseColumn.Create<IntegerColumn>("lpexpirationdate", _tableDef);
			public static readonly IntegerColumn LICENSEID = DatabaseColumn.Create<IntegerColumn>("licenseid", _tableDef);
			public static readonly IntegerColumn LICENSEMODE = DatabaseColumn.Create<IntegerColumn>("licensemode", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			/// <summary>
			/// This order matches the ColumnDefinition array and the MapColumn calls. A new column
			/// needs an entry in all three places and in ColumnNames.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
			{
				LICENSEDPRODUCTNUM,
				PRODUCTTYPE,
				LICENSECOUNT,
				LPEXPIRATIONDATE,
				LICENSEID,
				LICENSEMODE,
				FLAGS
			});
		}

		public static class ColumnNames
		{
			public const string LICENSEDPRODUCTNUM = "licensedproductnum";
			public const string PRODUCTTYPE = "producttype";
			public const string LICENSECOUNT = "licensecount";
			public const string LPEXPIRATIONDATE = "lpexpirationdate";
			public const string LICENSEID = "licenseid";
			public const string LICENSEMODE = "licensemode";
			public const string FLAGS = "flags";
		}
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		[NonSerialized]
		static TableDefinition _tableDef = initTableDef();

		private long _licensedproductnum;
		public long licensedproductnum
		{
			get { return _licensedproductnum; }
			set { base.setFieldIfDifferent(ref _licensedproductnum, value, "licensedproductnum"); }
		}


		private long _producttype;
		public long producttype
		{
			get { return _producttype; }
			set { base.setFieldIfDifferent(ref _producttype, value, "producttype"); }
		}


		private long _licensecount;
		public long licensecount
		{
			get { return _licensecount; }
			set { base.setFieldIfDifferent(ref _licensecount, value, "licensecount"); }
		}


		/// <summary>
		/// lpexpirationdate is a plain long. Nothing here converts it to or from a date, so its
		/// meaning depends on the code that sets it.
		/// </summary>
		private long _lpexpirationdate;
		public long lpexpirationdate
		{
			get { return _lpexpirationdate; }
			set { base.setFieldIfDifferent(ref _lpexpirationdate, value, "lpexpirationdate"); }
		}


		private long _licenseid;
		public long licenseid
		{
			get { return _licenseid; }
			set { base.setFieldIfDifferent(ref _licenseid, value, "licenseid"); }
		}


		private long _licensemode;
		public long licensemode
		{
			get { return _licensemode; }
			set { base.setFieldIfDifferent(ref _licensemode, value, "licensemode"); }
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
				// Lazily caches typeof(licensedproduct).Name, which is the same string as the
				// table name passed to TableDefinition below.
				if ( _tableName == null )
				{
					_tableName = typeof(licensedproduct).Name;
				}
				return _tableName;
			}
		}
		

		/// <summary>
		/// Each field is passed by reference so the mapper can read or fill all seven in place, in
		/// the listed order, without going through the property setters.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _licensedproductnum, Columns.LICENSEDPRODUCTNUM);
				objectMapper.MapColumn(ref _producttype, Columns.PRODUCTTYPE);
				objectMapper.MapColumn(ref _licensecount, Columns.LICENSECOUNT);
				objectMapper.MapColumn(ref _lpexpirationdate, Columns.LPEXPIRATIONDATE);
				objectMapper.MapColumn(ref _licenseid, Columns.LICENSEID);
				objectMapper.MapColumn(ref _licensemode, Columns.LICENSEMODE);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		
		/// <summary>
		/// Left empty because licensedproductnum is not marked primary and no generated key is
		/// requested. A new row keeps whatever number the caller set, which is zero by default.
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
		

		/// <summary>
		/// Every Property string equals the name of the private field it describes, so rename them
		/// together.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
		  var columns = new ColumnDefinition[] {
		    new ColumnDefinition("licensedproductnum",DataType.Long) { Property = "_licensedproductnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		    new ColumnDefinition("producttype",DataType.Long) { Property = "_producttype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		    new ColumnDefinition("licensecount",DataType.Long) { Property = "_licensecount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		    new ColumnDefinition("lpexpirationdate",DataType.Long) { Property = "_lpexpirationdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		    new ColumnDefinition("licenseid",DataType.Long) { Property = "_licenseid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		    new ColumnDefinition("licensemode",DataType.Long) { Property = "_licensemode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		    new ColumnDefinition("flags",DataType.Long) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
		  };
		  // licensedproduct1 is unique on licensedproductnum, so two rows both left at the default
		  // 0 would clash. licensedproduct2 on producttype is not unique, so many rows may share a
		  // type.
		  var indexes = new IndexDefinition[] {
		    new IndexDefinition("licensedproduct1", 
            new ColumnDefinition[] {
			    columns[0]
			    },
			   DbSpace.Data) { IsUnique = true },
		    new IndexDefinition("licensedproduct2", 
            new ColumnDefinition[] {
			    columns[1]
			    },
			   DbSpace.Data)
		  };
		  var tableDef = new TableDefinition("licensedproduct", 
				  columns,
				  indexes,
				  DbSpace.Data,
				  typeof(licensedproduct),
				  "dranerel");
		  return tableDef;
		}

	}
}
