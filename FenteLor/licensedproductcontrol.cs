/*
 * Maps the licensedproductcontrol table. It holds two hash strings, a last-update timestamp, a
 * version string and update type, an enctype value, a license count and flags. One static table
 * definition from initTableDef backs the Columns helpers and GetTableDefinition. InitializeColumns
 * binds the fields to their columns, and setters pass changes to the base class by column name.
 * Unlike the other row classes, this table declares no index and no primary or generated key, so
 * nothing here limits how many rows exist or tells one row from another.
 */
namespace FenteLor
{
	using System;
	using Meldanix.Data;

	[Serializable]
	public sealed class licensedproductcontrol : DataObject
	{

		/// <summary>
		/// The column objects read _tableDef while this nested class initializes. That read makes
		/// the outer type initializer run first, as long as initTableDef does not itself reach into
		/// Columns.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// The hash and lastupdatever columns are CharColumn and lastupdate is DateTimeColumn,
			/// matching the Char and DateTime types in initTableDef. A type change must be made in
			/// both places.
			/// </summary>
			public static readonly CharColumn LICENSEHASH = DatabaseColumn.Create<CharColumn>("licensehash", _tableDef);
			public static readonly CharColumn COMBINEDHASH = DatabaseColumn.Create<CharColumn>("combinedhash", _tableDef);
			public static readonly DateTimeColumn LASTUPDATE = DatabaseColumn.Create<DateTimeColumn>("lastupdate", _tableDef);
			public static readonly CharColumn LASTUPDATEVER = DatabaseColumn.Create<CharColumn>("lastupdatever", _tableDef);
			public static readonly IntegerColumn LASTUPDATETYPE = DatabaseColumn.Create<IntegerColumn>("lastupdatetype", _tableDef);
			public static readonly IntegerColumn ENCTYPE = DatabaseColumn.Create<IntegerColumn>("enctype", _tableDef);
			public static readonly IntegerColumn LICENSECOUNT = DatabaseColumn.Create<IntegerColumn>("licensecount", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
			{
				LICENSEHASH,
				COMBINEDHASH,
				LASTUPDATE,
				LASTUPDATEVER,
				LASTUPDATETYPE,
				ENCTYPE,
				LICENSECOUNT,
				FLAGS
			});
		}

		public static class ColumnNames
		{
			public const string LICENSEHASH = "licensehash";
			public const string COMBINEDHASH = "combinedhash";
			public const string LASTUPDATE = "lastupdate";
			public const string LASTUPDATEVER = "lastupdatever";
			public const string LASTUPDATETYPE = "lastupdatetype";
			public const string ENCTYPE = "enctype";
			public const string LICENSECOUNT = "licensecount";
			public const string FLAGS = "flags";
		}
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		[NonSerialized]
		static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// The string fields start from the shared default string in Common.Default rather than
		/// null. A fresh object holds that value until it is set or mapped.
		/// </summary>
		private string _licensehash = Common.Default.ONBASE_DEFAULT_STRING;
		public string licensehash
		{
			get { return _licensehash; }
			set { base.setFieldIfDifferent(ref _licensehash, value, "licensehash"); }
		}


		private string _combinedhash = Common.Default.ONBASE_DEFAULT_STRING;
		public string combinedhash
		{
			get { return _combinedhash; }
			set { base.setFieldIfDifferent(ref _combinedhash, value, "combinedhash"); }
		}


		/// <summary>
		/// The timestamp is initialized from Common.Default like the string fields, so an unset
		/// timestamp carries that shared value.
		/// </summary>
		private DateTime _lastupdate = Common.Default.ONBASE_DEFAULT_DATETIME;
		public DateTime lastupdate
		{
			get { return _lastupdate; }
			set { base.setFieldIfDifferent(ref _lastupdate, value, "lastupdate"); }
		}


		private string _lastupdatever = Common.Default.ONBASE_DEFAULT_STRING;
		public string lastupdatever
		{
			get { return _lastupdatever; }
			set { base.setFieldIfDifferent(ref _lastupdatever, value, "lastupdatever"); }
		}


		/// <summary>
		/// The long fields have no initializer and start at 0.
		/// </summary>
		private long _lastupdatetype;
		public long lastupdatetype
		{
			get { return _lastupdatetype; }
			set { base.setFieldIfDifferent(ref _lastupdatetype, value, "lastupdatetype"); }
		}


		private long _enctype;
		public long enctype
		{
			get { return _enctype; }
			set { base.setFieldIfDifferent(ref _enctype, value, "enctype"); }
		}


		private long _licensecount;
		public long licensecount
		{
			get { return _licensecount; }
			set { base.setFieldIfDifferent(ref _licensecount, value, "licensecount"); }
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
				// Caches the type name on first read; it equals the table name given to
				// TableDefinition.
				if ( _tableName == null )
				{
					_tableName = typeof(licensedproductcontrol).Name;
				}
				return _tableName;
			}
		}
		

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each field is passed by reference, so the mapper reads or fills it in place and
			// bypasses the property setters and their base-class call.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _licensehash, Columns.LICENSEHASH);
				objectMapper.MapColumn(ref _combinedhash, Columns.COMBINEDHASH);
				objectMapper.MapColumn(ref _lastupdate, Columns.LASTUPDATE);
				objectMapper.MapColumn(ref _lastupdatever, Columns.LASTUPDATEVER);
				objectMapper.MapColumn(ref _lastupdatetype, Columns.LASTUPDATETYPE);
				objectMapper.MapColumn(ref _enctype, Columns.ENCTYPE);
				objectMapper.MapColumn(ref _licensecount, Columns.LICENSECOUNT);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		
		/// <summary>
		/// Left empty because no column here is primary or draws a generated key.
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
		  // The Char lengths cap the stored text: each hash column holds at most 255 characters
		  // and lastupdatever at most 20.
		  var columns = new ColumnDefinition[] {
		    new ColumnDefinition("licensehash",DataType.Char,255) { Property = "_licensehash", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		    new ColumnDefinition("combinedhash",DataType.Char,255) { Property = "_combinedhash", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		    new ColumnDefinition("lastupdate",DataType.DateTime) { Property = "_lastupdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		    new ColumnDefinition("lastupdatever",DataType.Char,20) { Property = "_lastupdatever", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		    new ColumnDefinition("lastupdatetype",DataType.Long) { Property = "_lastupdatetype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		    new ColumnDefinition("enctype",DataType.Long) { Property = "_enctype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		    new ColumnDefinition("licensecount",DataType.Long) { Property = "_licensecount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		    new ColumnDefinition("flags",DataType.Long) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
		  };
		  // The index list is empty, so this definition declares no lookup index and no uniqueness
		  // rule for any column.
		  var indexes = new IndexDefinition[] {
		  };
		  var tableDef = new TableDefinition("licensedproductcontrol", 
				  columns,
				  indexes,
				  DbSpace.Data,
				  typeof(licensedproductcontrol),
				  "dranerel");
		  return tableDef;
		}

	}
}
