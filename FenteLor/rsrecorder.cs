using System;
using System.Collections.Generic;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// Table Object that maps to the database table rsrecorder.
	/// This record contains records for the recorder office.
	/// </summary>
	[Serializable]
	public sealed class rsrecorder: DataObject
	{
		/// <summary>
		/// Holder of all column definitions for objects of type rsrecorder.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// The recordernum field of rsrecorder.
			/// </summary>
			public static readonly IntegerColumn RECORDERNUM = 
				DatabaseColumn.Create<IntegerColumn>(FenteLor.rsrecorder.ColumnNames.RECORDERNUM,_tableDef );

			/// <summary>
			/// The recofficename field of rsrecorder.
			/// </summary>
			public static readonly CharColumn RECOFFICENAME = 
				DatabaseColumn.Create<CharColumn>(FenteLor.rsrecorder.ColumnNames.RECOFFICENAME,_tableDef );

			/// <summary>
			/// The recofficeloc field of rsrecorder.
			/// </summary>
			public static readonly CharColumn RECOFFICELOC = 
				DatabaseColumn.Create<CharColumn>(FenteLor.rsrecorder.ColumnNames.RECOFFICELOC,_tableDef );

			/// <summary>
			/// The rsaddress1 field of rsrecorder.
			/// </summary>
			public static readonly CharColumn RSADDRESS1 = 
				DatabaseColumn.Create<CharColumn>(FenteLor.rsrecorder.ColumnNames.RSADDRESS1,_tableDef );

			/// <summary>
			/// The rsaddress2 field of rsrecorder.
			/// </summary>
			public static readonly CharColumn RSADDRESS2 = 
				DatabaseColumn.Create<CharColumn>(FenteLor.rsrecorder.ColumnNames.RSADDRESS2,_tableDef );

			/// <summary>
			/// The rscity field of rsrecorder.
			/// </summary>
			public static readonly CharColumn RSCITY = 
				DatabaseColumn.Create<CharColumn>(FenteLor.rsrecorder.ColumnNames.RSCITY,_tableDef );

			/// <summary>
			/// The rsstate field of rsrecorder.
			/// </summary>
			public static readonly CharColumn RSSTATE = 
				DatabaseColumn.Create<CharColumn>(FenteLor.rsrecorder.ColumnNames.RSSTATE,_tableDef );

			/// <summary>
			/// The rszipcode field of rsrecorder.
			/// </summary>
			public static readonly CharColumn RSZIPCODE = 
				DatabaseColumn.Create<CharColumn>(FenteLor.rsrecorder.ColumnNames.RSZIPCODE,_tableDef );

			/// <summary>
			/// The reccounty field of rsrecorder.
			/// </summary>
			public static readonly CharColumn RECCOUNTY = 
				DatabaseColumn.Create<CharColumn>(FenteLor.rsrecorder.ColumnNames.RECCOUNTY,_tableDef );

			/// <summary>
			/// List of all columns of type rsrecorder.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create( (IEnumerable<DatabaseColumn>)new DatabaseColumn[]
			{
				RECORDERNUM,
				RECOFFICENAME,
				RECOFFICELOC,
				RSADDRESS1,
				RSADDRESS2,
				RSCITY,
				RSSTATE,
				RSZIPCODE,
				RECCOUNTY
			} );
		}
		/// <summary>
		/// Names of columns from the table rsrecorder.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// The recordernum field of rsrecorder.
			/// </summary>
			public const string RECORDERNUM = "recordernum";

			/// <summary>
			/// The recofficename field of rsrecorder.
			/// </summary>
			public const string RECOFFICENAME = "recofficename";

			/// <summary>
			/// The recofficeloc field of rsrecorder.
			/// </summary>
			public const string RECOFFICELOC = "recofficeloc";

			/// <summary>
			/// The rsaddress1 field of rsrecorder.
			/// </summary>
			public const string RSADDRESS1 = "rsaddress1";

			/// <summary>
			/// The rsaddress2 field of rsrecorder.
			/// </summary>
			public const string RSADDRESS2 = "rsaddress2";

			/// <summary>
			/// The rscity field of rsrecorder.
			/// </summary>
			public const string RSCITY = "rscity";

			/// <summary>
			/// The rsstate field of rsrecorder.
			/// </summary>
			public const string RSSTATE = "rsstate";

			/// <summary>
			/// The rszipcode field of rsrecorder.
			/// </summary>
			public const string RSZIPCODE = "rszipcode";

			/// <summary>
			/// The reccounty field of rsrecorder.
			/// </summary>
			public const string RECCOUNTY = "reccounty";
		}
		/// <summary>
		/// The TableDefinition for table rsrecorder.  This always has the default columns. Does not include custom fields.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Returns information about the rsrecorder table
		/// </summary>
		/// <returns>Instance of this type's TableDefinition</returns>
		protected internal override TableDefinition GetTableDefinition()
		{
			// The definition is built once per type by the static initializer and shared by every
			// instance, so it must not be altered per record.
			return _tableDef;
		}

		private long _recordernum;

		/// <summary>
		/// recordernum: int
		/// </summary>
		public long recordernum
		{
			get { return _recordernum; }
			// setFieldIfDifferent only records a change when the value differs, so setting the
			// same value twice leaves the record unchanged.
			set { setFieldIfDifferent(ref _recordernum, value, "recordernum"); }
		}

		/// <summary>
		/// Text fields start at the shared default string rather than null, so a new record can be
		/// saved without setting every column.
		/// </summary>
		private string _recofficename = Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// recofficename: char(100)
		/// </summary>
		public string recofficename
		{
			get { return _recofficename; }
			set { setFieldIfDifferent(ref _recofficename, value, "recofficename"); }
		}

		private string _recofficeloc = Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// recofficeloc: char(100)
		/// </summary>
		public string recofficeloc
		{
			get { return _recofficeloc; }
			set { setFieldIfDifferent(ref _recofficeloc, value, "recofficeloc"); }
		}

		private string _rsaddress1 = Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// rsaddress1: char(100)
		/// </summary>
		public string rsaddress1
		{
			get { return _rsaddress1; }
			set { setFieldIfDifferent(ref _rsaddress1, value, "rsaddress1"); }
		}

		private string _rsaddress2 = Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// rsaddress2: char(100)
		/// </summary>
		public string rsaddress2
		{
			get { return _rsaddress2; }
			set { setFieldIfDifferent(ref _rsaddress2, value, "rsaddress2"); }
		}

		private string _rscity = Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// rscity: char(100)
		/// </summary>
		public string rscity
		{
			get { return _rscity; }
			set { setFieldIfDifferent(ref _rscity, value, "rscity"); }
		}

		private string _rsstate = Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// rsstate: char(25)
		/// </summary>
		public string rsstate
		{
			get { return _rsstate; }
			set { setFieldIfDifferent(ref _rsstate, value, "rsstate"); }
		}

		private string _rszipcode = Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// rszipcode: char(10)
		/// </summary>
		public string rszipcode
		{
			get { return _rszipcode; }
			set { setFieldIfDifferent(ref _rszipcode, value, "rszipcode"); }
		}

		private string _reccounty = Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// reccounty: char(50)
		/// </summary>
		public string reccounty
		{
			get { return _reccounty; }
			set { setFieldIfDifferent(ref _reccounty, value, "reccounty"); }
		}

		/// <summary>
		/// Returns the table name.  This is primarily used in data mapping operations.
		/// </summary>
		public static string TableName
		{
			get
			{
				// The name is built lazily from the type name, so renaming the class renames what
				// mapping code sees as the table.
				if( _tableName == null )
				{
					_tableName = typeof( rsrecorder ).Name;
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
			// The mapper reads and writes the backing fields by reference, so loading bypasses
			// setFieldIfDifferent and does not mark the record changed. The column list must cover
			// every field in Columns.All.
			builder.SetMapAction( delegate( IDataObjectMapper objectMapper )
			{
				objectMapper.MapColumn( ref _recordernum, Columns.RECORDERNUM );
				objectMapper.MapColumn( ref _recofficename, Columns.RECOFFICENAME );
				objectMapper.MapColumn( ref _recofficeloc, Columns.RECOFFICELOC );
				objectMapper.MapColumn( ref _rsaddress1, Columns.RSADDRESS1 );
				objectMapper.MapColumn( ref _rsaddress2, Columns.RSADDRESS2 );
				objectMapper.MapColumn( ref _rscity, Columns.RSCITY );
				objectMapper.MapColumn( ref _rsstate, Columns.RSSTATE );
				objectMapper.MapColumn( ref _rszipcode, Columns.RSZIPCODE );
				objectMapper.MapColumn( ref _reccounty, Columns.RECCOUNTY );
			} );
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="rsrecorder"/> class.
		/// This is used in mapping functions.
		/// </summary>
		public rsrecorder() { }

		/// <summary>
		/// Builds the table definition for table rsrecorder.
		/// </summary>
		/// <returns>Instance of <see cref="TableDefinition"/></returns>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] colDefs = new ColumnDefinition[]
			{
				new ColumnDefinition(ColumnNames.RECORDERNUM, DataType.Integer)  	// -2147483647, 2147483647
				{
					// Property must match the backing field name exactly; MaxNumKey 418 ties this
					// column to the legacy key counter, and only the primary key column carries a
					// nonzero value.
					Property = "_recordernum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 418
				},
				new ColumnDefinition(ColumnNames.RECOFFICENAME, DataType.Char,100)  	// , 100
				{
					Property = "_recofficename",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey=0
				},
				new ColumnDefinition(ColumnNames.RECOFFICELOC, DataType.Char,100)  	// , 100
				{
					Property = "_recofficeloc",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey=0
				},
				new ColumnDefinition(ColumnNames.RSADDRESS1, DataType.Char,100)  	// , 100
				{
					Property = "_rsaddress1",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey=0
				},
				new ColumnDefinition(ColumnNames.RSADDRESS2, DataType.Char,100)  	// , 100
				{
					Property = "_rsaddress2",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey=0
				},
				new ColumnDefinition(ColumnNames.RSCITY, DataType.Char,100)  	// , 100
				{
					Property = "_rscity",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey=0
				},
				new ColumnDefinition(ColumnNames.RSSTATE, DataType.Char,25)  	// , 25
				{
					Property = "_rsstate",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey=0
				},
				new ColumnDefinition(ColumnNames.RSZIPCODE, DataType.Char,10)  	// , 10
				{
					Property = "_rszipcode",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey=0
				},
				new ColumnDefinition(ColumnNames.RECCOUNTY, DataType.Char,50)  	// , 50
				{
					Property = "_reccounty",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey=0
				},
			};
			// A unique index on the key alone means a duplicate recordernum fails at insert
			// instead of producing two offices with the same number.
			IndexDefinition[] indDefs = new IndexDefinition[]
			{
				new IndexDefinition("rsrecorder1",
					new ColumnDefinition[] { colDefs[0] }, DbSpace.DataDBSpace )
				{

					IsUnique = true
				},
			};
			// Table and index both live in the data space, and the table name passed here must
			// match ColumnNames and the record's mapped table.
			return new TableDefinition( "rsrecorder", colDefs, indDefs,
				DbSpace.DataDBSpace, typeof( rsrecorder ), "dranerel" );
		}

		/// <summary>
		/// Generates a MAXNUM key for recordernum, the primary key of the table, when it is not yet set.
		/// </summary>
		/// <param name="dataSourceName">Data source name to be passed to the key generator</param>
		public override void SetMaxnumKey( string dataSourceName )
		{
			// Zero is the "not yet set" marker: a record whose key was loaded or assigned keeps
			// it, and only a fresh record draws a new key. A real key of 0 would therefore be
			// replaced on the next call.
			if( this.recordernum == default( long ) )
			{
				// The key comes from the legacy generator for this table rather than from the
				// database, because the key column is defined with IsIdentity false and the
				// database will not fill it in.
				// Going through the property rather than the field lets setFieldIfDifferent record
				// the change, so the new key is saved along with the other fields.
				this.recordernum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.RecorderNum );
			}
		}

		/// <summary>
		/// Indicates whether or not MAXNUM is used - false, unless specified otherwise in the project store
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			// Returning false keeps this record on the standard MAXNUM path that SetMaxnumKey
			// serves.
			get { return false; }
		}
	}
}
