using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// A class that represents a record in the vnaduplicatestudy table.
	/// </summary>
	[Serializable()]
	public sealed class vnaduplicatestudy : DataObject
	{
		#region Fields

		/// <summary>
		/// Fields default to zero or the shared default string.
		/// </summary>
		private long _vnastudynum;
		private string _generateduid = Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;

		/// <summary>
		/// Built once, before the nested Columns class reads it.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		#endregion //Fields

		#region Constructors

		public vnaduplicatestudy()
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
			// The definition is shared by all instances.
			return _tableDef;
		}

		/// <summary>
		/// Indicates whether keys are generated in a non-standard way.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				// Keys are not generated in a non-standard way, and SetMaxnumKey below assigns
				// nothing either.
				return false;
			}
		}

		#endregion //DataObject Overrides

		#region Table Definition

		/// <summary>
		/// Builds the definition of the vnaduplicatestudy table.
		/// </summary>
		/// <returns>The table definition</returns>
		internal static TableDefinition initTableDef()
		{
			// No column is marked primary. The index below picks its column by array position, so
			// the order of entries matters.
			ColumnDefinition[] columns = new ColumnDefinition[]
			{
				new ColumnDefinition(ColumnNames.VNASTUDYNUM, DataType.Integer) { Property = nameof(_vnastudynum), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.GENERATEDUID, DataType.Char, 80) { Property = nameof(_generateduid), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.FLAGS, DataType.Integer) { Property = nameof(_flags), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
			};

			// This index is not unique, so several rows may carry the same vnastudynum.
			IndexDefinition[] indexes = new IndexDefinition[]
			{
				new IndexDefinition("vnaduplicatestudy1", new ColumnDefinition[] { columns[0] }, DbSpace.Data)
			};

			// The table is placed in the data space.
			return new TableDefinition("vnaduplicatestudy", columns, indexes, DbSpace.Data, typeof(vnaduplicatestudy), "dranerel");
		}

		#endregion //Table Definition

		#region Properties

		/// <summary>
		/// The value of the vnastudynum column.
		/// </summary>
		/// <value>A long representing the vnastudynum value.</value>
		public long vnastudynum
		{
			get
			{
				return _vnastudynum;
			}
			set
			{
				// A change is recorded against its column name.
				setFieldIfDifferent(ref _vnastudynum, value, ColumnNames.VNASTUDYNUM);
			}
		}
		
		/// <summary>
		/// The value of the generateduid column.
		/// </summary>
		/// <value>A string representing the generateduid value.</value>
		public string generateduid
		{
			get
			{
				return _generateduid;
			}
			set
			{
				setFieldIfDifferent(ref _generateduid, value, ColumnNames.GENERATEDUID);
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
				// The class name is used as the table name, which matches the name given in
				// initTableDef.
				if( _tableName == null )
					_tableName = typeof(vnaduplicatestudy).Name;
					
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
				objectMapper.MapColumn(ref _vnastudynum, Columns.VNASTUDYNUM);
				// Every field is mapped. A field omitted here is not copied between the record and
				// its row.
				objectMapper.MapColumn(ref _generateduid, Columns.GENERATEDUID);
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
		/// The columns of the vnaduplicatestudy table.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Column names must match the definitions in initTableDef.
			/// </summary>
			public static readonly IntegerColumn VNASTUDYNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.VNASTUDYNUM, _tableDef);
			public static readonly CharColumn GENERATEDUID = DatabaseColumn.Create<CharColumn>(ColumnNames.GENERATEDUID, _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
			/// <summary>
			/// All must name every column so that whole-row operations cover them.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { VNASTUDYNUM, GENERATEDUID, FLAGS });
		}

		/// <summary>
		/// The column names of the vnaduplicatestudy table.
		/// </summary>
		public static class ColumnNames
		{
			public const string VNASTUDYNUM = "vnastudynum";
			public const string GENERATEDUID = "generateduid";
			public const string FLAGS = "flags";
		}

		#endregion // Columns
	}
}
