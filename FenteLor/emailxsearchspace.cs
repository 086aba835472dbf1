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
	/// emailxsearchspace - ONBASE_DBA_SCHEMA
	/// </summary>
	[Serializable]
	public sealed class emailxsearchspace : DataObject
	{
		// ReSharper disable once InconsistentNaming
		private System.Int64 _searchspacenum;
		// ReSharper disable once InconsistentNaming
		private System.Int64 _emailnum;
		// ReSharper disable once InconsistentNaming
		private System.Int64 _emailarchivenum;
		/// <summary>
		/// Cached after the first read; the value is always the class name.
		/// </summary>
		private static string _tableName;
		/// <summary>
		/// Initializes a new instance of the <see cref="emailxsearchspace" /> class.
		/// </summary>
		public emailxsearchspace()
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
			// One shared definition for all instances, built once when the class is first used.
			return _tableDef;
		}
		/// <summary>
		/// Gets or sets value for the 'searchspacenum' column in the database.
		/// </summary>
		public System.Int64 searchspacenum
		{
			get { return _searchspacenum; }
			set { setFieldIfDifferent(ref _searchspacenum, value, ColumnNames.SEARCHSPACENUM); }
		}
		/// <summary>
		/// Gets or sets value for the 'emailnum' column in the database.
		/// </summary>
		public System.Int64 emailnum
		{
			get { return _emailnum; }
			set { setFieldIfDifferent(ref _emailnum, value, ColumnNames.EMAILNUM); }
		}
		/// <summary>
		/// Gets or sets value for the 'emailarchivenum' column in the database.
		/// </summary>
		public System.Int64 emailarchivenum
		{
			get { return _emailarchivenum; }
			// An unchanged value leaves the column clean.
			set { setFieldIfDifferent(ref _emailarchivenum, value, ColumnNames.EMAILARCHIVENUM); }
		}
		/// <summary>
		/// Gets the name of the underlying database table
		/// </summary>
		public static string TableName
		{
			get { return _tableName ?? (_tableName = nameof(emailxsearchspace)); }
		}

		/// <summary>
		/// Initialize column mapping
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Every field must be mapped here to be read or written; unmapped fields keep 0.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _searchspacenum, Columns.SEARCHSPACENUM);
				objectMapper.MapColumn(ref _emailnum, Columns.EMAILNUM);
				objectMapper.MapColumn(ref _emailarchivenum, Columns.EMAILARCHIVENUM);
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
			// No primary key is declared, so duplicate rows are possible as far as this definition
			// goes.
			var columnDefinitions = new ColumnDefinition[]
			{
				new ColumnDefinition
				(
					"searchspacenum"	// Column Nme
					,DataType.Integer		// Data Type
					
				)
				{
					Property = "_searchspacenum"
					,IsPrimary = false
					,IsIdentity = false
					,MaxNumKey = 0
				},
				new ColumnDefinition
				(
					"emailnum"	// Column Nme
					,DataType.Integer		// Data Type
					
				)
				{
					Property = "_emailnum"
					,IsPrimary = false
					,IsIdentity = false
					,MaxNumKey = 0
				},
				new ColumnDefinition
				(
					"emailarchivenum"	// Column Nme
					,DataType.Integer		// Data Type
					
				)
				{
					Property = "_emailarchivenum"
					,IsPrimary = false
					,IsIdentity = false
					,MaxNumKey = 0
				}
			};
			
			// One composite index in column order searchspacenum, emailnum, emailarchivenum, so it
			// helps lookups that start with searchspacenum, not ones filtering only on emailnum or
			// emailarchivenum. The positions 0, 1 and 2 must stay in step with the array above.
			var indices = new IndexDefinition[]
			{
				new IndexDefinition
				(
					"emailxsearchspace1"	// index Nme
					,new ColumnDefinition[] {
						columnDefinitions[0] // searchspacenum
						,columnDefinitions[1] // emailnum
						,columnDefinitions[2] // emailarchivenum
					}
					,DbSpace.Index		// DbSpace for index
				)
			};
			
			// Kept in the Index space like the other link tables.
			var tableDef = new TableDefinition
			(
				"emailxsearchspace"	// Table Name
				,columnDefinitions
				,indices
				,DbSpace.Index	// DbSpace for table
				,typeof (emailxsearchspace)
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
			/// Column definition for 'searchspacenum' column
			/// </summary>
			public static readonly IntegerColumn SEARCHSPACENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEARCHSPACENUM, _tableDef);
			/// <summary>
			/// Column definition for 'emailnum' column
			/// </summary>
			public static readonly IntegerColumn EMAILNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EMAILNUM, _tableDef);
			/// <summary>
			/// Column definition for 'emailarchivenum' column
			/// </summary>
			public static readonly IntegerColumn EMAILARCHIVENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EMAILARCHIVENUM, _tableDef);
			/// <summary>
			/// All available columns from the 'emailxsearchspace' table
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { SEARCHSPACENUM, EMAILNUM, EMAILARCHIVENUM });
		}
		/// <summary>
		/// Generated class to map property names to column names
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// The column "SEARCHSPACENUM" string mapping
			/// </summary>
			public const string SEARCHSPACENUM = "searchspacenum";
			/// <summary>
			/// The column "EMAILNUM" string mapping
			/// </summary>
			public const string EMAILNUM = "emailnum";
			/// <summary>
			/// The column "EMAILARCHIVENUM" string mapping
			/// </summary>
			public const string EMAILARCHIVENUM = "emailarchivenum";
		}
	}
}
