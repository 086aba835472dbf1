using System;
using System.Collections.Generic;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// Table Object that maps to the database table rsrtrdidxinstrnum.
	/// 
	/// This table will be used to contain all previously used index
	/// values along with a reference to the instrument record in
	/// the event that one of these retired index values is used on
	/// an instrument.  This will help if we need to unretire an 
	/// index that was used in multiple retired indexing schemes.
	/// </summary>
	[Serializable]
	public sealed class rsrtrdidxinstrnum: DataObject
	{
		/// <summary>
		/// Holder of all column definitions for objects of type rsrtrdidxinstrnum.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// The prioridschemenum field of rsrtrdidxinstrnum.
			/// </summary>
			public static readonly IntegerColumn PRIORIDSCHEMENUM = 
				DatabaseColumn.Create<IntegerColumn>(FenteLor.rsrtrdidxinstrnum.ColumnNames.PRIORIDSCHEMENUM,_tableDef );

			/// <summary>
			/// The field1value field of rsrtrdidxinstrnum.
			/// </summary>
			public static readonly CharColumn FIELD1VALUE = 
				DatabaseColumn.Create<CharColumn>(FenteLor.rsrtrdidxinstrnum.ColumnNames.FIELD1VALUE,_tableDef );

			/// <summary>
			/// The field2value field of rsrtrdidxinstrnum.
			/// </summary>
			public static readonly CharColumn FIELD2VALUE = 
				DatabaseColumn.Create<CharColumn>(FenteLor.rsrtrdidxinstrnum.ColumnNames.FIELD2VALUE,_tableDef );

			/// <summary>
			/// The instrumentnum field of rsrtrdidxinstrnum.
			/// </summary>
			public static readonly IntegerColumn INSTRUMENTNUM = 
				DatabaseColumn.Create<IntegerColumn>(FenteLor.rsrtrdidxinstrnum.ColumnNames.INSTRUMENTNUM,_tableDef );

			/// <summary>
			/// The retinstrnumui field of rsrtrdidxinstrnum.
			/// </summary>
			public static readonly CharColumn RETINSTRNUMUI = 
				DatabaseColumn.Create<CharColumn>(FenteLor.rsrtrdidxinstrnum.ColumnNames.RETINSTRNUMUI,_tableDef );

			/// <summary>
			/// The rtrdinstrnum field of rsrtrdidxinstrnum.
			/// </summary>
			public static readonly IntegerColumn RTRDINSTRNUM = 
				DatabaseColumn.Create<IntegerColumn>(FenteLor.rsrtrdidxinstrnum.ColumnNames.RTRDINSTRNUM,_tableDef );

			/// <summary>
			/// List of all columns of type rsrtrdidxinstrnum.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create( (IEnumerable<DatabaseColumn>)new DatabaseColumn[]
			{
				PRIORIDSCHEMENUM,
				FIELD1VALUE,
				FIELD2VALUE,
				INSTRUMENTNUM,
				RETINSTRNUMUI,
				RTRDINSTRNUM
			} );
		}
		/// <summary>
		/// Names of columns from the table rsrtrdidxinstrnum.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// The prioridschemenum field of rsrtrdidxinstrnum.
			/// </summary>
			public const string PRIORIDSCHEMENUM = "prioridschemenum";

			/// <summary>
			/// The field1value field of rsrtrdidxinstrnum.
			/// </summary>
			public const string FIELD1VALUE = "field1value";

			/// <summary>
			/// The field2value field of rsrtrdidxinstrnum.
			/// </summary>
			public const string FIELD2VALUE = "field2value";

			/// <summary>
			/// The instrumentnum field of rsrtrdidxinstrnum.
			/// </summary>
			public const string INSTRUMENTNUM = "instrumentnum";

			/// <summary>
			/// The retinstrnumui field of rsrtrdidxinstrnum.
			/// </summary>
			public const string RETINSTRNUMUI = "retinstrnumui";

			/// <summary>
			/// The rtrdinstrnum field of rsrtrdidxinstrnum.
			/// </summary>
			public const string RTRDINSTRNUM = "rtrdinstrnum";
		}
		/// <summary>
		/// The TableDefinition for table rsrtrdidxinstrnum.  This always has the default columns. Does not include custom fields.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Returns information about the rsrtrdidxinstrnum table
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

		private string _field1value = Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// field1value: char(50)
		/// </summary>
		public string field1value
		{
			get { return _field1value; }
			set { setFieldIfDifferent(ref _field1value, value, "field1value"); }
		}

		private string _field2value = Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// field2value: char(50)
		/// </summary>
		public string field2value
		{
			get { return _field2value; }
			set { setFieldIfDifferent(ref _field2value, value, "field2value"); }
		}

		/// <summary>
		/// instrumentnum starts at zero, which is also what a record not yet tied to an instrument
		/// holds.
		/// </summary>
		private long _instrumentnum;

		/// <summary>
		/// instrumentnum: int
		/// </summary>
		public long instrumentnum
		{
			get { return _instrumentnum; }
			set { setFieldIfDifferent(ref _instrumentnum, value, "instrumentnum"); }
		}

		private string _retinstrnumui = Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// retinstrnumui: char(50)
		/// </summary>
		public string retinstrnumui
		{
			get { return _retinstrnumui; }
			set { setFieldIfDifferent(ref _retinstrnumui, value, "retinstrnumui"); }
		}

		private long _rtrdinstrnum;

		/// <summary>
		/// rtrdinstrnum: int
		/// </summary>
		public long rtrdinstrnum
		{
			get { return _rtrdinstrnum; }
			set { setFieldIfDifferent(ref _rtrdinstrnum, value, "rtrdinstrnum"); }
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
					_tableName = typeof( rsrtrdidxinstrnum ).Name;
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
			// The mapper binds the backing fields directly, so loading a row does not count as a
			// change.
			builder.SetMapAction( delegate( IDataObjectMapper objectMapper )
			{
				objectMapper.MapColumn( ref _prioridschemenum, Columns.PRIORIDSCHEMENUM );
				objectMapper.MapColumn( ref _field1value, Columns.FIELD1VALUE );
				objectMapper.MapColumn( ref _field2value, Columns.FIELD2VALUE );
				objectMapper.MapColumn( ref _instrumentnum, Columns.INSTRUMENTNUM );
				objectMapper.MapColumn( ref _retinstrnumui, Columns.RETINSTRNUMUI );
				objectMapper.MapColumn( ref _rtrdinstrnum, Columns.RTRDINSTRNUM );
			} );
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="rsrtrdidxinstrnum"/> class.
		/// This is used in mapping functions.
		/// </summary>
		public rsrtrdidxinstrnum() { }

		/// <summary>
		/// Builds the table definition for table rsrtrdidxinstrnum.
		/// </summary>
		/// <returns>Instance of <see cref="TableDefinition"/></returns>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] colDefs = new ColumnDefinition[]
			{
				new ColumnDefinition(ColumnNames.PRIORIDSCHEMENUM, DataType.Integer)  	// -2147483647, 2147483647
				{
					// prioridschemenum here is a plain column, not the key: several retired values
					// can point to the same scheme number.
					Property = "_prioridschemenum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey=0
				},
				new ColumnDefinition(ColumnNames.FIELD1VALUE, DataType.Char,50)  	// , 50
				{
					Property = "_field1value",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey=0
				},
				new ColumnDefinition(ColumnNames.FIELD2VALUE, DataType.Char,50)  	// , 50
				{
					Property = "_field2value",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey=0
				},
				new ColumnDefinition(ColumnNames.INSTRUMENTNUM, DataType.Integer)  	// -2147483647, 2147483647
				{
					Property = "_instrumentnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey=0
				},
				new ColumnDefinition(ColumnNames.RETINSTRNUMUI, DataType.Char,50)  	// , 50
				{
					Property = "_retinstrnumui",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey=0
				},
				new ColumnDefinition(ColumnNames.RTRDINSTRNUM, DataType.Integer)  	// -2147483647, 2147483647
				{
					Property = "_rtrdinstrnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 464
				},
			};
			// The only index is on prioridschemenum (colDefs[0]), not on the primary key, and it
			// is not unique, so many rows may share one scheme number.
			IndexDefinition[] indDefs = new IndexDefinition[]
			{
				new IndexDefinition("rsrtrdidxinstrnum1",
					new ColumnDefinition[] { colDefs[0] }, DbSpace.DataDBSpace ),
			};
			// Table and index are both in the data space.
			return new TableDefinition( "rsrtrdidxinstrnum", colDefs, indDefs,
				DbSpace.DataDBSpace, typeof( rsrtrdidxinstrnum ), "dranerel" );
		}

		/// <summary>
		/// Generates a MAXNUM key for rtrdinstrnum, the primary key of the table, when it is not yet set.
		/// </summary>
		/// <param name="dataSourceName">Data source name to be passed to the key generator</param>
		public override void SetMaxnumKey( string dataSourceName )
		{
			// The key is rtrdinstrnum, the last column, so only that field is tested; a zero value
			// marks a new record that still needs a key.
			if( this.rtrdinstrnum == default( long ) )
			{
				// Key 464 is drawn for rtrdinstrnum only; prioridschemenum and instrumentnum must
				// be set by the caller.
				this.rtrdinstrnum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.RTrdInstrNum );
			}
		}

		/// <summary>
		/// Indicates whether or not MAXNUM is used - false, unless specified otherwise in the project store
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			// False keeps this record on the standard MAXNUM path served by SetMaxnumKey.
			get { return false; }
		}
	}
}
