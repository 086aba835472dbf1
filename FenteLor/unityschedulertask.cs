#pragma warning disable 109
#pragma warning disable 108
using System;

using System.Collections.Generic;

using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// Links a scheduled task to one scripted operation. The task number is the primary key, so
	/// each task maps to at most one operation.
	/// </summary>
	[Serializable]
	public sealed class unityschedulertask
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
		/// Has a unique index, so a second row for the same task is rejected rather than adding a
		/// second operation.
		/// </summary>
		private long	_schedtasknum;
		public long	schedtasknum
		{
			get { return _schedtasknum; }
			set { setFieldIfDifferent( ref _schedtasknum, value, ColumnNames.SCHEDTASKNUM); }
		}

		#endregion

		#region Properties

		/// <summary>
		/// This column has no index, so finding every task that uses a given operation scans the
		/// table.
		/// </summary>
		private long	_unityopernum;
		public long	unityopernum
		{
			get { return _unityopernum; }
			set { setFieldIfDifferent( ref _unityopernum, value, ColumnNames.UNITYOPERNUM); }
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
			/// <summary>A unique integer identifier assigned to this scheduled task. Also see FenteLor.schedulertask.</summary>
			public static readonly IntegerColumn SCHEDTASKNUM	 = DatabaseColumn.Create<IntegerColumn>("schedtasknum", _tableDef);
			/// <summary>A unique integer identifier assigned to the Unity operation associated with this scheduled task. Also see FenteLor.unityscriptedoper.</summary>
			public static readonly IntegerColumn UNITYOPERNUM	 = DatabaseColumn.Create<IntegerColumn>("unityopernum", _tableDef);
			/// <summary>All table columns.</summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { SCHEDTASKNUM, UNITYOPERNUM });
		}

		/// <summary>
		/// Table-specific column names
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>A unique integer identifier assigned to this scheduled task. Also see FenteLor.schedulertask.</summary>
			public const string SCHEDTASKNUM = "schedtasknum";
			/// <summary>A unique integer identifier assigned to the Unity operation associated with this scheduled task. Also see FenteLor.unityscriptedoper.</summary>
			public const string UNITYOPERNUM = "unityopernum";
		}

		/// <summary>
		/// The table name.
		/// </summary>
		private static string _tableName;

		/// <summary>
		/// Lazily returns the class name, which matches the table name given to TableDefinition.
		/// </summary>
		public  static string	TableName
		{
			get
			{
				if(_tableName == null)
				{
					_tableName = typeof(unityschedulertask).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Initializes all columns for this data object
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Both fields must be mapped here for the link row to load and save.
			builder
				.SetMapAction(
				delegate(IDataObjectMapper objectMapper)
				{
					objectMapper.MapColumn(ref _schedtasknum, Columns.SCHEDTASKNUM);
					objectMapper.MapColumn(ref _unityopernum, Columns.UNITYOPERNUM);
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
		/// False means keys follow the standard path. The task number is supplied by the caller, so
		/// SetMaxnumKey does nothing.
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
		/// The index at position 0 refers to schedtasknum. Keep the array order if columns change.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[2] {
				new ColumnDefinition("schedtasknum", DataType.Integer)
					{
						Property = "_schedtasknum",
						IsPrimary = true,
						IsIdentity = false,
						MaxNumKey = 0
					},
				new ColumnDefinition("unityopernum", DataType.Integer)
					{
						Property = "_unityopernum",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					}
			};

			IndexDefinition[] indexes = new IndexDefinition[]
			{
				new IndexDefinition("unityschedulertask1", new ColumnDefinition[] { columns[0] }, DbSpace.Content )
					{
						IsUnique = true,
					}
			};

			return new TableDefinition(
				"unityschedulertask",
				columns,
				indexes,
				DbSpace.Content,
				typeof ( unityschedulertask),
				"dranerel" );
		}
		#endregion
	}
}
#pragma warning restore 109
#pragma warning restore 108
