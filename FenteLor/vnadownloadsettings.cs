using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// A class that represents a record in the vnadownloadsettings table.
	/// </summary>
	[Serializable()]
	public sealed class vnadownloadsettings : DataObject
	{
		#region Fields

		/// <summary>
		/// Both fields default to zero, which is stored as is, because no column here is a
		/// generated key.
		/// </summary>
		private long _defviewtemplate;
		private long _flags;

		/// <summary>
		/// Built once per type, before the nested Columns class reads it.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		#endregion //Fields

		#region Constructors

		public vnadownloadsettings()
		{
		}

		#endregion //Constructors

		#region DataObject Overrides

		/// <summary>
		/// Returns the the table definition
		/// </summary>
		/// <returns>The table definition</returns>
		protected internal override TableDefinition GetTableDefinition()
		{
			// The same definition is returned for every instance.
			return _tableDef;
		}

		/// <summary>
		/// Indicates whether keys are generated in a non-standard way.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				// False here does not make this table generate keys: SetMaxnumKey below does
				// nothing.
				return false;
			}
		}

		#endregion //DataObject Overrides

		#region Table Definition

		/// <summary>
		/// Builds the definition of the vnadownloadsettings table.
		/// </summary>
		/// <returns>The table definition</returns>
		internal static TableDefinition initTableDef()
		{
			// Neither column is a primary key, so a row cannot be singled out by a key column from
			// this definition.
			ColumnDefinition[] columns = new ColumnDefinition[]
			{
				new ColumnDefinition(ColumnNames.DEFVIEWTEMPLATE, DataType.Integer) { Property = nameof(_defviewtemplate), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.FLAGS, DataType.Integer) { Property = nameof(_flags), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
			};

			// No indexes are defined, and the table lives in the configuration space rather than
			// the data space.
			return new TableDefinition("vnadownloadsettings", columns, new IndexDefinition[0], DbSpace.Configuration, typeof(vnadownloadsettings), "dranerel");
		}

		#endregion //Table Definition

		#region Properties

		/// <summary>
		/// The value of the defviewtemplate column.
		/// </summary>
		/// <value>A long representing the defviewtemplate value.</value>
		public long defviewtemplate
		{
			get
			{
				return _defviewtemplate;
			}
			set
			{
				// A change is recorded against the named column.
				setFieldIfDifferent(ref _defviewtemplate, value, ColumnNames.DEFVIEWTEMPLATE);
			}
		}
		
		/// <summary>
		/// The value of the flags column.
		/// </summary>
		/// <value>A long representing the flags value.</value>
		public long flags
		{
			get
			{
				return _flags;
			}
			set
			{
				setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS);
			}
		}
		

		/// <summary>
		/// Filled on first read of TableName.
		/// </summary>
		private static string _tableName;
		
		/// <summary>
		/// The name of the table in the database to which this type is mapped.
		/// </summary>
		/// <value>A string containing the name of the table in the database.</value>
		public static string TableName
		{
			get
			{
				// The class name doubles as the table name passed in initTableDef.
				if( _tableName == null )
					_tableName = typeof(vnadownloadsettings).Name;
					
				return _tableName;

			}
		}
		

		#endregion // Properties

		#region Key Generation

		/// <summary>
		/// Initializes the properties that represent columns
		/// </summary>
		/// <param name="builder">The builder in use.</param>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Create the map to map between database columns and object properties
			builder.SetMapAction(objectMapper =>
			{
				// Map each column in the table to the corresponding object property
				objectMapper.MapColumn(ref _defviewtemplate, Columns.DEFVIEWTEMPLATE);
				// Both columns are mapped. A field missing here would not be copied to or from a
				// row.
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		/// <summary>
		/// Generates a legacy maxnum key.
		/// </summary>
		/// <param name="dataSourceName">The datasource name.</param>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		#endregion // Key Generation

		#region Columns

		/// <summary>
		/// The columns of the vnadownloadsettings table.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Column names must match the entries in initTableDef.
			/// </summary>
			public static readonly IntegerColumn DEFVIEWTEMPLATE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DEFVIEWTEMPLATE, _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
			/// <summary>
			/// All must list every column so that whole-row operations include them.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { DEFVIEWTEMPLATE, FLAGS });
		}

		/// <summary>
		/// The column names of the vnadownloadsettings table.
		/// </summary>
		public static class ColumnNames
		{
			public const string DEFVIEWTEMPLATE = "defviewtemplate";
			public const string FLAGS = "flags";
		}

		#endregion // Columns
	}
}
