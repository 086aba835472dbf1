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
	/// emailxrecipient - ONBASE_DBA_SCHEMA
	/// </summary>
	[Serializable]
	public sealed class emailxrecipient : DataObject
	{
		// ReSharper disable once InconsistentNaming
		private System.Int64 _emailrecipnum;
		// ReSharper disable once InconsistentNaming
		private System.Int64 _emailnum;
		/// <summary>
		/// Cached after the first read; the value is always the class name.
		/// </summary>
		private static string _tableName;
		/// <summary>
		/// Initializes a new instance of the <see cref="emailxrecipient" /> class.
		/// </summary>
		public emailxrecipient()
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
			// One definition shared by all instances, built once when the class is first used.
			return _tableDef;
		}
		/// <summary>
		/// Gets or sets value for the 'emailrecipnum' column in the database.
		/// </summary>
		public System.Int64 emailrecipnum
		{
			get { return _emailrecipnum; }
			set { setFieldIfDifferent(ref _emailrecipnum, value, ColumnNames.EMAILRECIPNUM); }
		}
		/// <summary>
		/// Gets or sets value for the 'emailnum' column in the database.
		/// </summary>
		public System.Int64 emailnum
		{
			get { return _emailnum; }
			// Setting the same value again does not mark the column dirty.
			set { setFieldIfDifferent(ref _emailnum, value, ColumnNames.EMAILNUM); }
		}
		/// <summary>
		/// Gets the name of the underlying database table
		/// </summary>
		public static string TableName
		{
			get { return _tableName ?? (_tableName = nameof(emailxrecipient)); }
		}

		/// <summary>
		/// Initialize column mapping
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each field needs a line here to be loaded or saved; an unmapped field stays 0.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _emailrecipnum, Columns.EMAILRECIPNUM);
				objectMapper.MapColumn(ref _emailnum, Columns.EMAILNUM);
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
			// Neither column is primary, so duplicate recipient and email pairs are not rejected
			// by this definition.
			var columnDefinitions = new ColumnDefinition[]
			{
				new ColumnDefinition
				(
					"emailrecipnum"	// Column Nme
					,DataType.Integer		// Data Type
					
				)
				{
					Property = "_emailrecipnum"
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
				}
			};
			
			// The indexes pick columns by array position: emailxrecipient1 uses position 1
			// (emailnum) and emailxrecipient2 uses position 0 (emailrecipnum), so reordering the
			// columns above would swap what they cover.
			var indices = new IndexDefinition[]
			{
				new IndexDefinition
				(
					"emailxrecipient1"	// index Nme
					,new ColumnDefinition[] {
						columnDefinitions[1] // emailnum
					}
					,DbSpace.Index		// DbSpace for index
				),
				new IndexDefinition
				(
					"emailxrecipient2"	// index Nme
					,new ColumnDefinition[] {
						columnDefinitions[0] // emailrecipnum
					}
					,DbSpace.Index		// DbSpace for index
				)
			};
			
			// Kept in the Index space together with its indexes.
			var tableDef = new TableDefinition
			(
				"emailxrecipient"	// Table Name
				,columnDefinitions
				,indices
				,DbSpace.Index	// DbSpace for table
				,typeof (emailxrecipient)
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
			/// Column definition for 'emailrecipnum' column
			/// </summary>
			public static readonly IntegerColumn EMAILRECIPNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EMAILRECIPNUM, _tableDef);
			/// <summary>
			/// Column definition for 'emailnum' column
			/// </summary>
			public static readonly IntegerColumn EMAILNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EMAILNUM, _tableDef);
			/// <summary>
			/// All available columns from the 'emailxrecipient' table
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EMAILRECIPNUM, EMAILNUM });
		}
		/// <summary>
		/// Generated class to map property names to column names
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// The column "EMAILRECIPNUM" string mapping
			/// </summary>
			public const string EMAILRECIPNUM = "emailrecipnum";
			/// <summary>
			/// The column "EMAILNUM" string mapping
			/// </summary>
			public const string EMAILNUM = "emailnum";
		}
	}
}
