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
	/// emailxfolder - ONBASE_DBA_SCHEMA
	/// </summary>
	[Serializable]
	public sealed class emailxfolder : DataObject
	{
		// ReSharper disable once InconsistentNaming
		private System.Int64 _emailfoldernum;
		// ReSharper disable once InconsistentNaming
		private System.Int64 _emailnum;
		// ReSharper disable once InconsistentNaming
		private System.Int64 _emailarchivenum;
		/// <summary>
		/// Cached after the first read; it always holds the class name, so concurrent first reads
		/// write the same value.
		/// </summary>
		private static string _tableName;
		/// <summary>
		/// Initializes a new instance of the <see cref="emailxfolder" /> class.
		/// </summary>
		public emailxfolder()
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
		/// Gets or sets value for the 'emailfoldernum' column in the database.
		/// </summary>
		public System.Int64 emailfoldernum
		{
			get { return _emailfoldernum; }
			// An unchanged value does not mark the column dirty, so writing the same folder number
			// back changes nothing.
			set { setFieldIfDifferent(ref _emailfoldernum, value, ColumnNames.EMAILFOLDERNUM); }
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
			set { setFieldIfDifferent(ref _emailarchivenum, value, ColumnNames.EMAILARCHIVENUM); }
		}
		/// <summary>
		/// Gets the name of the underlying database table
		/// </summary>
		public static string TableName
		{
			get { return _tableName ?? (_tableName = nameof(emailxfolder)); }
		}

		/// <summary>
		/// Initialize column mapping
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Every field must be mapped here to take part in reads and writes; the three numeric
			// fields default to 0 until mapped or set.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _emailfoldernum, Columns.EMAILFOLDERNUM);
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
			// No column is marked primary, so nothing in this definition stops the same email and
			// folder pair from being stored twice.
			var columnDefinitions = new ColumnDefinition[]
			{
				new ColumnDefinition
				(
					"emailfoldernum"	// Column Nme
					,DataType.Integer		// Data Type
					
				)
				{
					// Position 0 is what the emailxfolder1 index refers to; moving this entry
					// would point the index at another column.
					Property = "_emailfoldernum"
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
			
			// Only emailfoldernum is indexed, so finding the folders of one email by emailnum has
			// no index to use.
			var indices = new IndexDefinition[]
			{
				new IndexDefinition
				(
					"emailxfolder1"	// index Nme
					,new ColumnDefinition[] {
						columnDefinitions[0] // emailfoldernum
					}
					,DbSpace.Index		// DbSpace for index
				)
			};
			
			// Both the table and its index live in the Index space.
			var tableDef = new TableDefinition
			(
				"emailxfolder"	// Table Name
				,columnDefinitions
				,indices
				,DbSpace.Index	// DbSpace for table
				,typeof (emailxfolder)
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
			/// Column definition for 'emailfoldernum' column
			/// </summary>
			public static readonly IntegerColumn EMAILFOLDERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EMAILFOLDERNUM, _tableDef);
			/// <summary>
			/// Column definition for 'emailnum' column
			/// </summary>
			public static readonly IntegerColumn EMAILNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EMAILNUM, _tableDef);
			/// <summary>
			/// Column definition for 'emailarchivenum' column
			/// </summary>
			public static readonly IntegerColumn EMAILARCHIVENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EMAILARCHIVENUM, _tableDef);
			/// <summary>
			/// All available columns from the 'emailxfolder' table
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EMAILFOLDERNUM, EMAILNUM, EMAILARCHIVENUM });
		}
		/// <summary>
		/// Generated class to map property names to column names
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// The column "EMAILFOLDERNUM" string mapping
			/// </summary>
			public const string EMAILFOLDERNUM = "emailfoldernum";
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
