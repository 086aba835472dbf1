using System;
using System.Collections.Generic;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// Table Object that maps to the database table rsserviceclass.
	/// 
	/// This table now serves as a simple lookup list for the
	/// ValidateUI service assignment dropdown list.  The user
	/// will be able to add/change entries so no pre-population
	/// of values is required.
	/// </summary>
	[Serializable]
	public sealed class rsserviceclass: DataObject
	{
		/// <summary>
		/// Holder of all column definitions for objects of type rsserviceclass.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// The serviceclassnum field of rsserviceclass.
			/// </summary>
			public static readonly IntegerColumn SERVICECLASSNUM = 
				DatabaseColumn.Create<IntegerColumn>(FenteLor.rsserviceclass.ColumnNames.SERVICECLASSNUM,_tableDef );

			/// <summary>
			/// The serviceclassname field of rsserviceclass.
			/// </summary>
			public static readonly CharColumn SERVICECLASSNAME = 
				DatabaseColumn.Create<CharColumn>(FenteLor.rsserviceclass.ColumnNames.SERVICECLASSNAME,_tableDef );

			/// <summary>
			/// List of all columns of type rsserviceclass.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create( (IEnumerable<DatabaseColumn>)new DatabaseColumn[]
			{
				SERVICECLASSNUM,
				SERVICECLASSNAME
			} );
		}
		/// <summary>
		/// Names of columns from the table rsserviceclass.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// The serviceclassnum field of rsserviceclass.
			/// </summary>
			public const string SERVICECLASSNUM = "serviceclassnum";

			/// <summary>
			/// The serviceclassname field of rsserviceclass.
			/// </summary>
			public const string SERVICECLASSNAME = "serviceclassname";
		}
		/// <summary>
		/// The TableDefinition for table rsserviceclass.  This always has the default columns. Does not include custom fields.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Returns information about the rsserviceclass table
		/// </summary>
		/// <returns>Instance of this type's TableDefinition</returns>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		private long _serviceclassnum;

		/// <summary>
		/// serviceclassnum: int
		/// </summary>
		public long serviceclassnum
		{
			get { return _serviceclassnum; }
			set { setFieldIfDifferent(ref _serviceclassnum, value, "serviceclassnum"); }
		}

		/// <summary>
		/// A new class name starts at the shared default string until the user sets one.
		/// </summary>
		private string _serviceclassname = Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// serviceclassname: char(100)
		/// </summary>
		public string serviceclassname
		{
			get { return _serviceclassname; }
			set { setFieldIfDifferent(ref _serviceclassname, value, "serviceclassname"); }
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
					_tableName = typeof( rsserviceclass ).Name;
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
			builder.SetMapAction( delegate( IDataObjectMapper objectMapper )
			{
				objectMapper.MapColumn( ref _serviceclassnum, Columns.SERVICECLASSNUM );
				objectMapper.MapColumn( ref _serviceclassname, Columns.SERVICECLASSNAME );
			} );
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="rsserviceclass"/> class.
		/// This is used in mapping functions.
		/// </summary>
		public rsserviceclass() { }

		/// <summary>
		/// Builds the table definition for table rsserviceclass.
		/// </summary>
		/// <returns>Instance of <see cref="TableDefinition"/></returns>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] colDefs = new ColumnDefinition[]
			{
				new ColumnDefinition(ColumnNames.SERVICECLASSNUM, DataType.Integer)  	// -2147483647, 2147483647
				{
					Property = "_serviceclassnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 429
				},
				new ColumnDefinition(ColumnNames.SERVICECLASSNAME, DataType.Char,100)  	// , 100
				{
					Property = "_serviceclassname",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey=0
				},
			};
			// A unique index on the key rejects a second class with the same number; names have no
			// index, so duplicate names are allowed.
			IndexDefinition[] indDefs = new IndexDefinition[]
			{
				new IndexDefinition("rsserviceclass1",
					new ColumnDefinition[] { colDefs[0] }, DbSpace.DocumentStorageDBSpace )
				{

					IsUnique = true
				},
			};
			// Both the table and its index sit in the document storage space.
			return new TableDefinition( "rsserviceclass", colDefs, indDefs,
				DbSpace.DocumentStorageDBSpace, typeof( rsserviceclass ), "dranerel" );
		}

		/// <summary>
		/// Generates a MAXNUM key for serviceclassnum, the primary key of the table, when it is not yet set.
		/// </summary>
		/// <param name="dataSourceName">Data source name to be passed to the key generator</param>
		public override void SetMaxnumKey( string dataSourceName )
		{
			// Zero marks an unsaved class; only then is the next legacy number drawn, so an
			// existing entry keeps its key.
			if( this.serviceclassnum == default( long ) )
			{
				// The generator key matches MaxNumKey 429 on serviceclassnum.
				this.serviceclassnum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.ServiceClassNum );
			}
		}

		/// <summary>
		/// Indicates whether or not MAXNUM is used - false, unless specified otherwise in the project store
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			// False keeps this record on the standard legacy-key path.
			get { return false; }
		}
	}
}
