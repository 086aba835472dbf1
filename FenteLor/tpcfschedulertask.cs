namespace FenteLor
{
	using System;
	using Meldanix.Data;

	/// <summary>
	/// Maps one row of tpcfschedulertask. Each scheduled task appears at most once, because
	/// schedtasknum is covered by a unique index.
	/// </summary>
	[Serializable()]
	public sealed class tpcfschedulertask : DataObject
	{
		private long _schedtasknum;
		private long _flags;
		/// <summary>
		/// The definition is rebuilt per process, so it is not serialized.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;

		public static class Columns
		{
			public static readonly IntegerColumn SCHEDTASKNUM = DatabaseColumn.Create<IntegerColumn>
				(ColumnNames.SCHEDTASKNUM, _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>
				(ColumnNames.FLAGS, _tableDef);

			/// <summary>Represents all columns in the tpcfschedulertask table.</summary>
			public static readonly AllColumns All = DatabaseColumn.Create(SCHEDTASKNUM, FLAGS);
		}

		public static class ColumnNames
		{
			public const string SCHEDTASKNUM = "schedtasknum";
			public const string FLAGS = "flags";
		}

		/// <summary>
		/// This method is part of the DataObject inheritance and should not be called.
		/// </summary>
		/// <returns>A TableDefinition containing the columns needed to persist this object to the database.</returns>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		public tpcfschedulertask()
		{
		}
		/// <summary>
		/// An INTEGER value containing a unique identifier for the scheduled task.
		/// </summary>
		public Int64 schedtasknum 
		{
			get
			{
				return _schedtasknum; 
			}
			set
			{
				// schedtasknum is not a primary key and gets no generated value, so callers must
				// supply it. A duplicate is rejected by the unique index.
				setFieldIfDifferent(ref _schedtasknum, value, "schedtasknum");
			}
		}
		/// <summary>
		/// An INTEGER value containing the value for processing flag options for this job.
		/// Values include TPCFSCHEDULERTASK::CFTASK_DISABLED
		/// </summary>
		public Int64 flags 
		{
			get
			{
				return _flags; 
			}
			set
			{
				setFieldIfDifferent(ref _flags, value, "flags");
			}
		}

		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(tpcfschedulertask).Name;
				}
				return _tableName;
			}
		}
		/// <summary>
		/// This method is called as part of the object's constructor and should not be called by users of this object.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
				{
					objectMapper.MapColumn(ref _schedtasknum, Columns.SCHEDTASKNUM);
					objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				});
		}

		/// <summary>
		/// Left empty because no key is generated for this table.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		/// <summary>
		/// This method exists as part of the DataObject contract but should not be called by consumers of the object.
		/// This method builds the TableDefinition object needed when persisting a DataObject.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// Create a new TableDefinition and return the object.
			ColumnDefinition[] columnDefinitions = 
				new ColumnDefinition[]{new ColumnDefinition("schedtasknum", DataType.Int64)
											{ Property = "_schedtasknum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
									new ColumnDefinition("flags", DataType.Int64)
											{ Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }};
			IndexDefinition[] indexDefinitions =
				new IndexDefinition[]{new IndexDefinition("tpcfschedulertask1", new ColumnDefinition[]{columnDefinitions[0]}, DbSpace.Index){IsUnique = true}};
			// Both the table and its index are placed in the Index space.
			return new TableDefinition("tpcfschedulertask", columnDefinitions, indexDefinitions /* Indexes */, DbSpace.Index /* Force to the Index Space, override for Index Space */, typeof(tpcfschedulertask), "dranerel" /* Schema */);
		}
	}
}
