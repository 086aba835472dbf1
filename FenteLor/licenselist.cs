/*
 * Maps the licenselist table, a named list identified by licenselistnum with a flags word. One
 * static table definition from initTableDef backs the Columns helpers and GetTableDefinition, and
 * InitializeColumns binds each field to its column. Unlike the sibling row classes, this one has a
 * primary key. SetMaxnumKey fills licenselistnum from a legacy key generator when it is still
 * zero, and the unique index licenselist1 keeps the numbers distinct.
 */
namespace FenteLor
{
	using System;
	using Meldanix.Data;

	[Serializable]
	public sealed class licenselist : DataObject
	{

		/// <summary>
		/// The column objects read _tableDef during their own initialization, which forces the
		/// outer type initializer to run initTableDef first.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn LICENSELISTNUM = DatabaseColumn.Create<IntegerColumn>("licenselistnum", _tableDef);
			public static readonly CharColumn LICENSELISTNAME = DatabaseColumn.Create<CharColumn>("licenselistname", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
			{
				LICENSELISTNUM,
				LICENSELISTNAME,
				FLAGS
			});
		}

		public static class ColumnNames
		{
			public const string LICENSELISTNUM = "licenselistnum";
			public const string LICENSELISTNAME = "licenselistname";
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
			set { base.setFieldIfDifferent(ref _licenselistnum, value, "licenselistnum"); }
		}


		/// <summary>
		/// Starts from the shared default string rather than null. The column holds at most 50
		/// characters.
		/// </summary>
		private string _licenselistname = Common.Default.ONBASE_DEFAULT_STRING;
		public string licenselistname
		{
			get { return _licenselistname; }
			set { base.setFieldIfDifferent(ref _licenselistname, value, "licenselistname"); }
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
				if ( _tableName == null )
				{
					_tableName = typeof(licenselist).Name;
				}
				return _tableName;
			}
		}
		

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _licenselistnum, Columns.LICENSELISTNUM);
				objectMapper.MapColumn(ref _licenselistname, Columns.LICENSELISTNAME);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		
		/// <summary>
		/// Zero means no key yet. A new list with licenselistnum 0 gets the next legacy key for
		/// LegacyKeys.LicenselistNum from dataSourceName, while a list already numbered 7 keeps 7.
		/// The key is set through the property, so the change reaches the base class like any other
		/// edit.
		/// </summary>
		public override void SetMaxnumKey( string dataSourceName )
		{
			if( licenselistnum == 0 )
			{
				long keyVal = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.LicenselistNum );
				licenselistnum = keyVal;
			}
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
		  // licenselistnum is the only column marked primary. Each Property string must stay equal
		  // to its private field name.
		  var columns = new ColumnDefinition[] {
		    new ColumnDefinition("licenselistnum",DataType.Long) { Property = "_licenselistnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1218 },
		    new ColumnDefinition("licenselistname",DataType.Char,50) { Property = "_licenselistname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		    new ColumnDefinition("flags",DataType.Long) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
		  };
		  var indexes = new IndexDefinition[] {
		    new IndexDefinition("licenselist1", 
            new ColumnDefinition[] {
			    columns[0]
			    },
			   DbSpace.Data) { IsUnique = true }
		  };
		  var tableDef = new TableDefinition("licenselist", 
				  columns,
				  indexes,
				  DbSpace.Data,
				  typeof(licenselist),
				  "dranerel");
		  return tableDef;
		}

	}
}
