//NOTE: This code was automatically generated - update will be lost if changes are made
using System;
using System.ComponentModel;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;
// ReSharper disable once CheckNamespace
namespace FenteLor
{
	/// <summary>
	/// emailserver - ONBASE_DBA_SCHEMA
	/// </summary>
	[Serializable]
	public sealed class emailserver : DataObject
	{
		// ReSharper disable once InconsistentNaming
		private string _emailservername = Default.ONBASE_DEFAULT_STRING;
		// ReSharper disable once InconsistentNaming
		private System.DateTime _laststarttime = Default.ONBASE_DEFAULT_DATETIME;
		// ReSharper disable once InconsistentNaming
		private System.DateTime _lastshutdown = Default.ONBASE_DEFAULT_DATETIME;
		// ReSharper disable once InconsistentNaming
		private string _profileusername = Default.ONBASE_DEFAULT_STRING;
		// ReSharper disable once InconsistentNaming
		private string _profilepassword = Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Cached after the first read of TableName; the value is always the class name, so a race
		/// between threads can only write the same string twice.
		/// </summary>
		private static string _tableName;
		/// <summary>
		/// Initializes a new instance of the <see cref="emailserver" /> class.
		/// </summary>
		public emailserver()
		{
		}
		// ReSharper disable once InconsistentNaming
		[NonSerialized]
		private static readonly TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Gets the basic table definition
		/// </summary>
		/// <returns>
		/// The basic table definition
		/// </returns>
		/// <remarks>Used Internally</remarks>
		protected internal override TableDefinition GetTableDefinition()
		{
			// Every instance shares one definition built once by the static initializer, so
			// changing it affects all emailserver rows.
			return _tableDef;
		}
		/// <summary>
		/// Gets or sets value for the 'emailservername' column in the database.
		/// </summary>
		public string emailservername
		{
			get { return _emailservername; }
			// The column name passed here must match the ColumnNames constant so that only this
			// column is marked dirty; an unchanged value leaves the row untouched.
			set { setFieldIfDifferent(ref _emailservername, value, ColumnNames.EMAILSERVERNAME); }
		}
		/// <summary>
		/// Gets or sets value for the 'laststarttime' column in the database.
		/// </summary>
		public System.DateTime laststarttime
		{
			get { return _laststarttime; }
			// A row never loaded or set keeps Default.ONBASE_DEFAULT_DATETIME, which is what gets
			// written if the caller never assigns a start time.
			set { setFieldIfDifferent(ref _laststarttime, value, ColumnNames.LASTSTARTTIME); }
		}
		/// <summary>
		/// Gets or sets value for the 'lastshutdown' column in the database.
		/// </summary>
		public System.DateTime lastshutdown
		{
			get { return _lastshutdown; }
			set { setFieldIfDifferent(ref _lastshutdown, value, ColumnNames.LASTSHUTDOWN); }
		}
		/// <summary>
		/// Gets or sets value for the 'profileusername' column in the database.
		/// </summary>
		public string profileusername
		{
			get { return _profileusername; }
			set { setFieldIfDifferent(ref _profileusername, value, ColumnNames.PROFILEUSERNAME); }
		}
		/// <summary>
		/// Gets or sets value for the 'profilepassword' column in the database.
		/// </summary>
		public string profilepassword
		{
			get { return _profilepassword; }
			// Stored as given into a 255-wide Char column; nothing on this path checks the length
			// or transforms the value.
			set { setFieldIfDifferent(ref _profilepassword, value, ColumnNames.PROFILEPASSWORD); }
		}
		/// <summary>
		/// Gets the name of the underlying database table
		/// </summary>
		public static string TableName
		{
			// Relies on nameof matching the "emailserver" table name in initTableDef; renaming the
			// class would split the two apart.
			get { return _tableName ?? (_tableName = nameof(emailserver)); }
		}

		/// <summary>
		/// Initialize column mapping
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each MapColumn binds a field by reference to its column, so a field added without a
			// line here is neither read from nor written to the database.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _emailservername, Columns.EMAILSERVERNAME);
				objectMapper.MapColumn(ref _laststarttime, Columns.LASTSTARTTIME);
				objectMapper.MapColumn(ref _lastshutdown, Columns.LASTSHUTDOWN);
				objectMapper.MapColumn(ref _profileusername, Columns.PROFILEUSERNAME);
				objectMapper.MapColumn(ref _profilepassword, Columns.PROFILEPASSWORD);
			});
		}

		/// <summary>
		/// Update or insert the MAXNUM_KEY column.
		/// </summary>
		/// <param name="dataSourceName">the data source on which to update</param>
		public override void SetMaxnumKey(string dataSourceName)
		{
			//Intentionally do nothing
		}

		/// <summary>
		/// Use non standard key generation.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		
		/// <summary>
		/// Internal use only.  This method initializes the table definition.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// The order of this array matters: indexes elsewhere pick columns by position, and the
			// Property strings must match the private field names exactly.
			var columnDefinitions = new ColumnDefinition[]
			{
				new ColumnDefinition
				(
					"emailservername"	// Column Nme
					,DataType.Char		// Data Type
					,100	// Column Size
				)
				{
					// emailservername is the only key column, so two servers cannot share a name
					// and renaming a server changes its key; MaxNumKey 0 means no generated number
					// is used for it.
					Property = "_emailservername"
					,IsPrimary = true
					,IsIdentity = false
					,MaxNumKey = 0
				},
				new ColumnDefinition
				(
					"laststarttime"	// Column Nme
					,DataType.DateTime		// Data Type
					
				)
				{
					Property = "_laststarttime"
					,IsPrimary = false
					,IsIdentity = false
					,MaxNumKey = 0
				},
				new ColumnDefinition
				(
					"lastshutdown"	// Column Nme
					,DataType.DateTime		// Data Type
					
				)
				{
					Property = "_lastshutdown"
					,IsPrimary = false
					,IsIdentity = false
					,MaxNumKey = 0
				},
				new ColumnDefinition
				(
					"profileusername"	// Column Nme
					,DataType.Char		// Data Type
					,255	// Column Size
				)
				{
					Property = "_profileusername"
					,IsPrimary = false
					,IsIdentity = false
					,MaxNumKey = 0
				},
				new ColumnDefinition
				(
					"profilepassword"	// Column Nme
					,DataType.Char		// Data Type
					,255	// Column Size
				)
				{
					Property = "_profilepassword"
					,IsPrimary = false
					,IsIdentity = false
					,MaxNumKey = 0
				}
			};
			
			// No indexes beyond the primary key; lookups by anything other than the server name
			// scan the table.
			var indices = new IndexDefinition[]
			{

			};
			
			// Unlike the link tables, this one is placed in the Data space.
			var tableDef = new TableDefinition
			(
				"emailserver"	// Table Name
				,columnDefinitions
				,indices
				,DbSpace.Data	// DbSpace for table
				,typeof (emailserver)
				,"dranerel"	// Owner namespace
			);
			
			return tableDef;
		}
		/// <summary>
		/// Generated class to define the columns in this table
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Column definition for 'emailservername' column
			/// </summary>
			public static readonly CharColumn EMAILSERVERNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.EMAILSERVERNAME, _tableDef);
			/// <summary>
			/// Column definition for 'laststarttime' column
			/// </summary>
			public static readonly DateTimeColumn LASTSTARTTIME = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.LASTSTARTTIME, _tableDef);
			/// <summary>
			/// Column definition for 'lastshutdown' column
			/// </summary>
			public static readonly DateTimeColumn LASTSHUTDOWN = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.LASTSHUTDOWN, _tableDef);
			/// <summary>
			/// Column definition for 'profileusername' column
			/// </summary>
			public static readonly CharColumn PROFILEUSERNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.PROFILEUSERNAME, _tableDef);
			/// <summary>
			/// Column definition for 'profilepassword' column
			/// </summary>
			public static readonly CharColumn PROFILEPASSWORD = DatabaseColumn.Create<CharColumn>(ColumnNames.PROFILEPASSWORD, _tableDef);
			/// <summary>
			/// All available columns from the 'emailserver' table
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EMAILSERVERNAME, LASTSTARTTIME, LASTSHUTDOWN, PROFILEUSERNAME, PROFILEPASSWORD });
		}
		/// <summary>
		/// Generated class to map property names to column names
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// The column "EMAILSERVERNAME" string mapping
			/// </summary>
			public const string EMAILSERVERNAME = "emailservername";
			/// <summary>
			/// The column "LASTSTARTTIME" string mapping
			/// </summary>
			public const string LASTSTARTTIME = "laststarttime";
			/// <summary>
			/// The column "LASTSHUTDOWN" string mapping
			/// </summary>
			public const string LASTSHUTDOWN = "lastshutdown";
			/// <summary>
			/// The column "PROFILEUSERNAME" string mapping
			/// </summary>
			public const string PROFILEUSERNAME = "profileusername";
			/// <summary>
			/// The column "PROFILEPASSWORD" string mapping
			/// </summary>
			public const string PROFILEPASSWORD = "profilepassword";
		}
	}
}
