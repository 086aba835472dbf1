using System;
using System.Collections.Generic;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// Table Object that maps to the database table rsretiredidref.
	/// 
	/// This table will be used to allow the Office to unretire a
	/// retired index.  Since Retired index names cannot be reused,
	/// we must record what the retired index's original name was
	/// and if the retired index was associated to an instrument,
	/// then we would have to know what the instrument number is.
	/// </summary>
	[Serializable]
	public sealed class rsretiredidref: DataObject
	{
		/// <summary>
		/// Holder of all column definitions for objects of type rsretiredidref.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// The prioridschemenum field of rsretiredidref.
			/// </summary>
			public static readonly IntegerColumn PRIORIDSCHEMENUM = 
				DatabaseColumn.Create<IntegerColumn>(FenteLor.rsretiredidref.ColumnNames.PRIORIDSCHEMENUM,_tableDef );

			/// <summary>
			/// The effectivebegdate field of rsretiredidref.
			/// </summary>
			public static readonly DateTimeColumn EFFECTIVEBEGDATE = 
				DatabaseColumn.Create<DateTimeColumn>(FenteLor.rsretiredidref.ColumnNames.EFFECTIVEBEGDATE,_tableDef );

			/// <summary>
			/// The effectiveenddate field of rsretiredidref.
			/// </summary>
			public static readonly DateTimeColumn EFFECTIVEENDDATE = 
				DatabaseColumn.Create<DateTimeColumn>(FenteLor.rsretiredidref.ColumnNames.EFFECTIVEENDDATE,_tableDef );

			/// <summary>
			/// The numberschemename field of rsretiredidref.
			/// </summary>
			public static readonly CharColumn NUMBERSCHEMENAME = 
				DatabaseColumn.Create<CharColumn>(FenteLor.rsretiredidref.ColumnNames.NUMBERSCHEMENAME,_tableDef );

			/// <summary>
			/// The field1name field of rsretiredidref.
			/// </summary>
			public static readonly CharColumn FIELD1NAME = 
				DatabaseColumn.Create<CharColumn>(FenteLor.rsretiredidref.ColumnNames.FIELD1NAME,_tableDef );

			/// <summary>
			/// The field2name field of rsretiredidref.
			/// </summary>
			public static readonly CharColumn FIELD2NAME = 
				DatabaseColumn.Create<CharColumn>(FenteLor.rsretiredidref.ColumnNames.FIELD2NAME,_tableDef );

			/// <summary>
			/// List of all columns of type rsretiredidref.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create( (IEnumerable<DatabaseColumn>)new DatabaseColumn[]
			{
				PRIORIDSCHEMENUM,
				EFFECTIVEBEGDATE,
				EFFECTIVEENDDATE,
				NUMBERSCHEMENAME,
				FIELD1NAME,
				FIELD2NAME
			} );
		}
		/// <summary>
		/// Names of columns from the table rsretiredidref.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// The prioridschemenum field of rsretiredidref.
			/// </summary>
			public const string PRIORIDSCHEMENUM = "prioridschemenum";

			/// <summary>
			/// The effectivebegdate field of rsretiredidref.
			/// </summary>
			public const string EFFECTIVEBEGDATE = "effectivebegdate";

			/// <summary>
			/// The effectiveenddate field of rsretiredidref.
			/// </summary>
			public const string EFFECTIVEENDDATE = "effectiveenddate";

			/// <summary>
			/// The numberschemename field of rsretiredidref.
			/// </summary>
			public const string NUMBERSCHEMENAME = "numberschemename";

			/// <summary>
			/// The field1name field of rsretiredidref.
			/// </summary>
			public const string FIELD1NAME = "field1name";

			/// <summary>
			/// The field2name field of rsretiredidref.
			/// </summary>
			public const string FIELD2NAME = "field2name";
		}
		/// <summary>
		/// The TableDefinition for table rsretiredidref.  This always has the default columns. Does not include custom fields.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Returns information about the rsretiredidref table
		/// </summary>
		/// <returns>Instance of this type's TableDefinition</returns>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		private long _prioridschemenum;

		/// <summary>
		/// prioridschemenum: int
		/// </summary>
		public long prioridschemenum
		{
			get { return _prioridschemenum; }
			set { setFieldIfDifferent(ref _prioridschemenum, value, "prioridschemenum"); }
		}

		/// <summary>
		/// Both effective dates start at the shared default date, so a record saved before they are
		/// set stores that default rather than a null.
		/// </summary>
		private DateTime _effectivebegdate = Default.ONBASE_DEFAULT_DATETIME;

		/// <summary>
		/// effectivebegdate: date
		/// </summary>
		public DateTime effectivebegdate
		{
			get { return _effectivebegdate; }
			set { setFieldIfDifferent(ref _effectivebegdate, value, "effectivebegdate"); }
		}

		private DateTime _effectiveenddate = Default.ONBASE_DEFAULT_DATETIME;

		/// <summary>
		/// effectiveenddate: date
		/// </summary>
		public DateTime effectiveenddate
		{
			get { return _effectiveenddate; }
			set { setFieldIfDifferent(ref _effectiveenddate, value, "effectiveenddate"); }
		}

		/// <summary>
		/// Name fields default to the shared default string, so an unset name is saved as that
		/// default rather than null.
		/// </summary>
		private string _numberschemename = Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// numberschemename: char(100)
		/// </summary>
		public string numberschemename
		{
			get { return _numberschemename; }
			set { setFieldIfDifferent(ref _numberschemename, value, "numberschemename"); }
		}

		private string _field1name = Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// field1name: char(50)
		/// </summary>
		public string field1name
		{
			get { return _field1name; }
			set { setFieldIfDifferent(ref _field1name, value, "field1name"); }
		}

		private string _field2name = Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// field2name: char(50)
		/// </summary>
		public string field2name
		{
			get { return _field2name; }
			set { setFieldIfDifferent(ref _field2name, value, "field2name"); }
		}

		/// <summary>
		/// Returns the table name.  This is primarily used in data mapping operations.
		/// </summary>
		public static string TableName
		{
			get
			{
				if( _tableName == null )
				{
					_tableName = typeof( rsretiredidref ).Name;
				}
				return _tableName;
			}
		}
		private static string _tableName;

		/// <summary>
		/// Initializer function, which allows setting properties in base classes after they're initialized
		/// </summary>
		/// <param name="builder">Builder object to allow inheritors to set up columns</param>
		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			// Field order here follows Columns.All; each backing field is bound to its column by
			// reference.
			builder.SetMapAction( delegate( IDataObjectMapper objectMapper )
			{
				objectMapper.MapColumn( ref _prioridschemenum, Columns.PRIORIDSCHEMENUM );
				objectMapper.MapColumn( ref _effectivebegdate, Columns.EFFECTIVEBEGDATE );
				objectMapper.MapColumn( ref _effectiveenddate, Columns.EFFECTIVEENDDATE );
				objectMapper.MapColumn( ref _numberschemename, Columns.NUMBERSCHEMENAME );
				objectMapper.MapColumn( ref _field1name, Columns.FIELD1NAME );
				objectMapper.MapColumn( ref _field2name, Columns.FIELD2NAME );
			} );
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="rsretiredidref"/> class.
		/// This is used in mapping functions.
		/// </summary>
		public rsretiredidref() { }

		/// <summary>
		/// Builds the table definition for table rsretiredidref.
		/// </summary>
		/// <returns>Instance of <see cref="TableDefinition"/></returns>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] colDefs = new ColumnDefinition[]
			{
				new ColumnDefinition(ColumnNames.PRIORIDSCHEMENUM, DataType.Integer)  	// -2147483647, 2147483647
				{
					// The comment ranges below suggest stored dates fall between 1900 and 2100;
					// values outside that span may be rejected by the column.
					Property = "_prioridschemenum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 432
				},
				new ColumnDefinition(ColumnNames.EFFECTIVEBEGDATE, DataType.DateTime)  	// 1900-01-01T00:00:00.000, 2100-12-31T23:59:59.998
				{
					Property = "_effectivebegdate",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey=0
				},
				new ColumnDefinition(ColumnNames.EFFECTIVEENDDATE, DataType.DateTime)  	// 1900-01-01T00:00:00.000, 2100-12-31T23:59:59.998
				{
					Property = "_effectiveenddate",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey=0
				},
				new ColumnDefinition(ColumnNames.NUMBERSCHEMENAME, DataType.Char,100)  	// , 100
				{
					Property = "_numberschemename",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey=0
				},
				new ColumnDefinition(ColumnNames.FIELD1NAME, DataType.Char,50)  	// , 50
				{
					Property = "_field1name",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey=0
				},
				new ColumnDefinition(ColumnNames.FIELD2NAME, DataType.Char,50)  	// , 50
				{
					Property = "_field2name",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey=0
				},
			};
			// Unlike the other tables' key indexes, this one is not marked unique, so the index
			// itself does not stop a repeated scheme number.
			IndexDefinition[] indDefs = new IndexDefinition[]
			{
				new IndexDefinition("rsretiredidref1",
					new ColumnDefinition[] { colDefs[0] }, DbSpace.DocumentStorageDBSpace ),
			};
			// This table and its index are placed in the document storage space rather than the
			// data space.
			return new TableDefinition( "rsretiredidref", colDefs, indDefs,
				DbSpace.DocumentStorageDBSpace, typeof( rsretiredidref ), "dranerel" );
		}

		/// <summary>
		/// Generates a MAXNUM key for prioridschemenum, the primary key of the table, when it is not yet set.
		/// </summary>
		/// <param name="dataSourceName">Data source name to be passed to the key generator</param>
		public override void SetMaxnumKey( string dataSourceName )
		{
			// Zero means the key has not been set; only then is a new scheme number drawn, so a
			// loaded record keeps its own number.
			if( this.prioridschemenum == default( long ) )
			{
				// Key 432 in the column definition and this legacy key both belong to
				// prioridschemenum; the other tables that hold prioridschemenum point to this
				// number.
				this.prioridschemenum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.PriorIDSchemeNum );
			}
		}

		/// <summary>
		/// Indicates whether or not MAXNUM is used - false, unless specified otherwise in the project store
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			// False keeps this record on the standard legacy-key path handled by SetMaxnumKey.
			get { return false; }
		}
	}
}
