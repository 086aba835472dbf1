#pragma warning disable 109
#pragma warning disable 108
using System;

using System.Collections.Generic;

using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// Maps one statistics row per project version. It has no primary-key columns, so the
	/// unityprojectstats1 index on project number and version number is the only thing grouping a
	/// version's figures.
	/// </summary>
	[Serializable]
	public sealed class unityprojectstats
		: DataObject
	{
		/// <summary>
		/// Returns the definition shared by every instance, which is built once when the type is
		/// first used.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

	#region Properties

		/// <summary>
		/// Together with projectversionnum, this identifies the version whose statistics the row
		/// holds. Neither column is marked primary, and the index on the pair is not marked unique.
		/// </summary>
		private long	_unityprojectnum;
		public long	unityprojectnum
		{
			get { return _unityprojectnum; }
			set { setFieldIfDifferent( ref _unityprojectnum, value, ColumnNames.UNITYPROJECTNUM); }
		}

		#endregion

		#region Properties

		private long	_projectversionnum;
		public long	projectversionnum
		{
			get { return _projectversionnum; }
			set { setFieldIfDifferent( ref _projectversionnum, value, ColumnNames.PROJECTVERSIONNUM); }
		}

		#endregion

		#region Properties

		/// <summary>
		/// Starts at the shared default date rather than DateTime.MinValue, so an unsaved row
		/// carries the same default as the rest of the schema.
		/// </summary>
		private DateTime _updatetime = Common.Default.ONBASE_DEFAULT_DATETIME;
		public DateTime updatetime
		{
			get { return _updatetime; }
			set { setFieldIfDifferent( ref _updatetime, value, ColumnNames.UPDATETIME); }
		}

		#endregion

		#region Properties

		/// <summary>
		/// The counters start at zero for a new row, which stands for a version that has never run.
		/// </summary>
		private long	_executioncount;
		public long	executioncount
		{
			get { return _executioncount; }
			set { setFieldIfDifferent( ref _executioncount, value, ColumnNames.EXECUTIONCOUNT); }
		}

		#endregion

		#region Properties

		private long	_exceptioncount;
		public long	exceptioncount
		{
			get { return _exceptioncount; }
			set { setFieldIfDifferent( ref _exceptioncount, value, ColumnNames.EXCEPTIONCOUNT); }
		}

		#endregion

		#region Properties

		/// <summary>
		/// Despite the column name, the column comment describes a running total of execution time.
		/// Check which meaning callers use before deriving an average from it.
		/// </summary>
		private long	_avgexecutiontime;
		public long	avgexecutiontime
		{
			get { return _avgexecutiontime; }
			set { setFieldIfDifferent( ref _avgexecutiontime, value, ColumnNames.AVGEXECUTIONTIME); }
		}

		#endregion

		#region Table Information

		/// <summary>
		/// Must be declared before the Columns class is used, because each column there is created
		/// against this definition. Marked NonSerialized so the shared definition is not copied
		/// with each serialized row.
		/// </summary>
		[NonSerialized] private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Table-specific columns
		/// </summary>
		public static class Columns
		{
			/// <summary>A unique integer identifier assigned to this Unity project.</summary>
			public static readonly IntegerColumn UNITYPROJECTNUM	 = DatabaseColumn.Create<IntegerColumn>("unityprojectnum", _tableDef);
			/// <summary>A unique integer identifier assigned to this build version of the Unity project.</summary>
			public static readonly IntegerColumn PROJECTVERSIONNUM	 = DatabaseColumn.Create<IntegerColumn>("projectversionnum", _tableDef);
			/// <summary>The date and time at which the statistics where last updated.</summary>
			public static readonly DateTimeColumn UPDATETIME	 = DatabaseColumn.Create<DateTimeColumn>("updatetime", _tableDef);
			/// <summary>The number of times a successful execution of the Unity project has been performed.</summary>
			public static readonly IntegerColumn EXECUTIONCOUNT	 = DatabaseColumn.Create<IntegerColumn>("executioncount", _tableDef);
			/// <summary>The number of times an execution of the Unity project has resulted in an exception.</summary>
			public static readonly IntegerColumn EXCEPTIONCOUNT	 = DatabaseColumn.Create<IntegerColumn>("exceptioncount", _tableDef);
			/// <summary>A tally of the total time required to generated all successfully execution of this project.</summary>
			public static readonly IntegerColumn AVGEXECUTIONTIME	 = DatabaseColumn.Create<IntegerColumn>("avgexecutiontime", _tableDef);
			/// <summary>All table columns.</summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { UNITYPROJECTNUM, PROJECTVERSIONNUM, UPDATETIME, EXECUTIONCOUNT, EXCEPTIONCOUNT, AVGEXECUTIONTIME });
		}

		/// <summary>
		/// Table-specific column names
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>A unique integer identifier assigned to this Unity project.</summary>
			public const string UNITYPROJECTNUM = "unityprojectnum";
			/// <summary>A unique integer identifier assigned to this build version of the Unity project.</summary>
			public const string PROJECTVERSIONNUM = "projectversionnum";
			/// <summary>The date and time at which the statistics where last updated.</summary>
			public const string UPDATETIME = "updatetime";
			/// <summary>The number of times a successful execution of the Unity project has been performed.</summary>
			public const string EXECUTIONCOUNT = "executioncount";
			/// <summary>The number of times an execution of the Unity project has resulted in an exception.</summary>
			public const string EXCEPTIONCOUNT = "exceptioncount";
			/// <summary>A tally of the total time required to generated all successfully execution of this project.</summary>
			public const string AVGEXECUTIONTIME = "avgexecutiontime";
		}

		/// <summary>
		/// The table name.
		/// </summary>
		private static string _tableName;

		/// <summary>
		/// Lazily returns the class name, which matches the table name passed to TableDefinition.
		/// Renaming the class would change this value but not the table name.
		/// </summary>
		public  static string	TableName
		{
			get
			{
				if(_tableName == null)
				{
					_tableName = typeof(unityprojectstats).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Initializes all columns for this data object
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The map action binds each backing field to its column by reference. Every column
			// listed in Columns.All needs a matching line here, or that field is never read or
			// written.
			builder
				.SetMapAction(
				delegate(IDataObjectMapper objectMapper)
				{
					objectMapper.MapColumn(ref _unityprojectnum, Columns.UNITYPROJECTNUM);
					objectMapper.MapColumn(ref _projectversionnum, Columns.PROJECTVERSIONNUM);
					objectMapper.MapColumn(ref _updatetime, Columns.UPDATETIME);
					objectMapper.MapColumn(ref _executioncount, Columns.EXECUTIONCOUNT);
					objectMapper.MapColumn(ref _exceptioncount, Columns.EXCEPTIONCOUNT);
					objectMapper.MapColumn(ref _avgexecutiontime, Columns.AVGEXECUTIONTIME);
				});
		}
		#endregion

		#region Migration Helper
		/// <summary>
		/// Sets the maximum numeric value for the primary key for this data object, if needed.
		/// </summary>
		/// <param name="dataSourceName">The data source name</param>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		/// <summary>
		/// False means keys follow the standard path. This table declares no primary key to
		/// generate.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		#endregion

		#region Constructor
		/// <summary>
		/// Column order matters: the index below refers to columns by array position, with 0 and 1
		/// as the project and version numbers. Reordering the array would silently re-point the
		/// index.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[6] {
				new ColumnDefinition("unityprojectnum", DataType.Integer)
					{
						Property = "_unityprojectnum",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					},
				new ColumnDefinition("projectversionnum", DataType.Integer)
					{
						Property = "_projectversionnum",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					},
				new ColumnDefinition("updatetime", DataType.DateTime)
					{
						Property = "_updatetime",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					},
				new ColumnDefinition("executioncount", DataType.Integer)
					{
						Property = "_executioncount",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					},
				new ColumnDefinition("exceptioncount", DataType.Integer)
					{
						Property = "_exceptioncount",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					},
				new ColumnDefinition("avgexecutiontime", DataType.Integer)
					{
						Property = "_avgexecutiontime",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					}
			};

			// Stored in the Primary space, whereas the other tables here use Content.
			IndexDefinition[] indexes = new IndexDefinition[]
			{
				new IndexDefinition("unityprojectstats1", new ColumnDefinition[] { columns[0], columns[1] }, DbSpace.Primary )
			};

			return new TableDefinition(
				"unityprojectstats",
				columns,
				indexes,
				DbSpace.Primary,
				typeof ( unityprojectstats),
				"dranerel" );
		}
		#endregion
	}
}
#pragma warning restore 109
#pragma warning restore 108
