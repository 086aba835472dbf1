namespace FenteLor
{
	using System;
	using Meldanix.Data;

	/// <summary>
	/// This table logs every run of a TPS script,
	/// </summary>
	[Serializable()]
	public sealed class tpsengineexecaudit : DataObject
	{
		private long _tpsengineexecnum;
		private long _usernum;
		private long _tpsscriptnum;
		private long _tpsstudioexecnum;
		/// <summary>
		/// Both dates start at the shared default date. A datestop still at the default therefore
		/// means the stop time was never set.
		/// </summary>
		private System.DateTime _datestart = Common.Default.ONBASE_DEFAULT_DATETIME;
		private System.DateTime _datestop = Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _tpsregnum;
		/// <summary>
		/// Starts at the shared default string, so it is never null on a new row. The column holds
		/// at most 255 characters.
		/// </summary>
		private string _lockvalue = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// The definition is rebuilt per process, so it is not serialized.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;

		public static class Columns
		{
			public static readonly IntegerColumn TPSENGINEEXECNUM = DatabaseColumn.Create<IntegerColumn>
				(ColumnNames.TPSENGINEEXECNUM, _tableDef);
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>
				(ColumnNames.USERNUM, _tableDef);
			public static readonly IntegerColumn TPSSCRIPTNUM = DatabaseColumn.Create<IntegerColumn>
				(ColumnNames.TPSSCRIPTNUM, _tableDef);
			public static readonly IntegerColumn TPSSTUDIOEXECNUM = DatabaseColumn.Create<IntegerColumn>
				(ColumnNames.TPSSTUDIOEXECNUM, _tableDef);
			public static readonly DateTimeColumn DATESTART = DatabaseColumn.Create<DateTimeColumn>
				(ColumnNames.DATESTART, _tableDef);
			public static readonly DateTimeColumn DATESTOP = DatabaseColumn.Create<DateTimeColumn>
				(ColumnNames.DATESTOP, _tableDef);
			public static readonly IntegerColumn TPSREGNUM = DatabaseColumn.Create<IntegerColumn>
				(ColumnNames.TPSREGNUM, _tableDef);
			public static readonly CharColumn LOCKVALUE = DatabaseColumn.Create<CharColumn>
				(ColumnNames.LOCKVALUE, _tableDef);

			/// <summary>Represents all columns in the tpsengineexecaudit table.</summary>
			public static readonly AllColumns All = DatabaseColumn.Create(TPSENGINEEXECNUM, USERNUM, TPSSCRIPTNUM, TPSSTUDIOEXECNUM, DATESTART, DATESTOP, TPSREGNUM, LOCKVALUE);
		}

		public static class ColumnNames
		{
			public const string TPSENGINEEXECNUM = "tpsengineexecnum";
			public const string USERNUM = "usernum";
			public const string TPSSCRIPTNUM = "tpsscriptnum";
			public const string TPSSTUDIOEXECNUM = "tpsstudioexecnum";
			public const string DATESTART = "datestart";
			public const string DATESTOP = "datestop";
			public const string TPSREGNUM = "tpsregnum";
			public const string LOCKVALUE = "lockvalue";
		}

		/// <summary>
		/// This method is part of the DataObject inheritance and should not be called.
		/// </summary>
		/// <returns>A TableDefinition containing the columns needed to persist this object to the database.</returns>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		public tpsengineexecaudit()
		{
		}
		/// <summary>
		/// An INTEGER value containing the unique identifier for each row of data.
		/// </summary>
		public Int64 tpsengineexecnum 
		{
			get
			{
				return _tpsengineexecnum; 
			}
			set
			{
				// Assigning a non-zero value before saving stops SetMaxnumKey from generating a
				// key. A duplicate would then be rejected by the unique index.
				setFieldIfDifferent(ref _tpsengineexecnum, value, "tpsengineexecnum");
			}
		}
		/// <summary>
		/// An INTEGER value containing the value of the primary key storable attribute on
		/// the USER data type, which represents the user who executed the script.
		/// </summary>
		public Int64 usernum 
		{
			get
			{
				return _usernum; 
			}
			set
			{
				setFieldIfDifferent(ref _usernum, value, "usernum");
			}
		}
		/// <summary>
		/// An INTEGER value containing the script number that was executed.
		/// </summary>
		public Int64 tpsscriptnum 
		{
			get
			{
				return _tpsscriptnum; 
			}
			set
			{
				setFieldIfDifferent(ref _tpsscriptnum, value, "tpsscriptnum");
			}
		}
		/// <summary>
		/// An INTEGER value containing the TPS Studio execution number.
		/// </summary>
		public Int64 tpsstudioexecnum 
		{
			get
			{
				return _tpsstudioexecnum; 
			}
			set
			{
				setFieldIfDifferent(ref _tpsstudioexecnum, value, "tpsstudioexecnum");
			}
		}
		/// <summary>
		/// A DATETIME value containing the date and time the
		/// engine execution started.
		/// </summary>
		public System.DateTime datestart 
		{
			get
			{
				return _datestart; 
			}
			set
			{
				setFieldIfDifferent(ref _datestart, value, "datestart");
			}
		}
		/// <summary>
		/// A DATETIME value containing the date and time the
		/// engine execution ended.
		/// </summary>
		public System.DateTime datestop 
		{
			get
			{
				return _datestop; 
			}
			set
			{
				setFieldIfDifferent(ref _datestop, value, "datestop");
			}
		}
		/// <summary>
		/// An INTEGER value containing the TPS registration number.
		/// </summary>
		public Int64 tpsregnum 
		{
			get
			{
				return _tpsregnum; 
			}
			set
			{
				setFieldIfDifferent(ref _tpsregnum, value, "tpsregnum");
			}
		}
		/// <summary>
		/// A CHAR value containing the lock value used to make this row unique.
		/// </summary>
		public string lockvalue 
		{
			get
			{
				return _lockvalue; 
			}
			set
			{
				setFieldIfDifferent(ref _lockvalue, value, "lockvalue");
			}
		}

		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(tpsengineexecaudit).Name;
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
					objectMapper.MapColumn(ref _tpsengineexecnum, Columns.TPSENGINEEXECNUM);
					objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
					objectMapper.MapColumn(ref _tpsscriptnum, Columns.TPSSCRIPTNUM);
					objectMapper.MapColumn(ref _tpsstudioexecnum, Columns.TPSSTUDIOEXECNUM);
					objectMapper.MapColumn(ref _datestart, Columns.DATESTART);
					objectMapper.MapColumn(ref _datestop, Columns.DATESTOP);
					objectMapper.MapColumn(ref _tpsregnum, Columns.TPSREGNUM);
					objectMapper.MapColumn(ref _lockvalue, Columns.LOCKVALUE);
				});
		}

		/// <summary>
		/// Gives the row a key from the legacy key source named for this table, keyed by data
		/// source. The column definition does not use an identity column.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			#region Non-standard key generation. DO NOT COPY THIS METHOD.
			// The key is generated only when none is set yet, so calling this twice, or on a
			// loaded row, keeps the existing number.
			if (tpsengineexecnum == 0)
			{
				// The key is assigned through the property rather than the field, so the base
				// class sees the change and persists it.
				tpsengineexecnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ThirdPartyScriptingEngineExecNum);
			}
			#endregion
		}

		/// <summary>
		/// This returns false even though SetMaxnumKey supplies its own key. How the two interact
		/// is decided by the base class.
		/// </summary>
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
				new ColumnDefinition[]{new ColumnDefinition("tpsengineexecnum", DataType.Int64)
											{ Property = "_tpsengineexecnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1127 }, 
									new ColumnDefinition("usernum", DataType.Int64)
											{ Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
									new ColumnDefinition("tpsscriptnum", DataType.Int64)
											{ Property = "_tpsscriptnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
									new ColumnDefinition("tpsstudioexecnum", DataType.Int64)
											{ Property = "_tpsstudioexecnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
									new ColumnDefinition("datestart", DataType.DateTime)
											{ Property = "_datestart", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
									new ColumnDefinition("datestop", DataType.DateTime)
											{ Property = "_datestop", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
									new ColumnDefinition("tpsregnum", DataType.Int64)
											{ Property = "_tpsregnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
									new ColumnDefinition("lockvalue", DataType.StringFixedLength, 255L)
											{ Property = "_lockvalue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }};
			IndexDefinition[] indexDefinitions =
				new IndexDefinition[]{new IndexDefinition("tpsengineexecaudit1", new ColumnDefinition[]{columnDefinitions[0]}, DbSpace.Data){IsUnique = true}};
			// The table and its unique index are both placed in the Data space.
			return new TableDefinition("tpsengineexecaudit", columnDefinitions, indexDefinitions /* Indexes */, DbSpace.Data /* Force to the Data Space, override for Index Space */, typeof(tpsengineexecaudit), "dranerel" /* Schema */);
		}
	}
}
