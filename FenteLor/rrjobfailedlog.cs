namespace FenteLor
{
    using System;
    
	//-------------------------------------------------------
	/// <summary>
    /// rrjobfailedlog: Data object class for mapping the 'rrjobfailedlog' table in the database, column by column.
	/// </summary>
	//
	// CREATE TABLE rrjobfailedlog (
	//      jobnum BIGINT NOT NULL,
	//      rrjoblogdata TEXT NOT NULL,
	//      PRIMARY KEY (jobnum)
	// );
	//
	// CREATE UNIQUE INDEX rrjobfailedlog1 ON rrjobfailedlog (jobnum);
	//-------------------------------------------------------

	[Serializable()]
	public sealed class rrjobfailedlog : Meldanix.Data.DataObject
	{
		/// <summary>
		/// Returns the table definition for this object
		/// </summary>
		[NonSerialized()]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Returns the table definition for this object
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return ((Meldanix.Data.TableDefinition)(_tableDef));
		}
        /// <summary>
        /// This class exposes all the column names as constants to allow strongly
        /// typed references to columns.  For example, rrjobfailedlog.Columns.JOBNUM
        /// will return a Column object for the JOBNUM column on the rrjobfailedlog
        /// table.
        /// </summary>
        public static class Columns
		{
			public static readonly Meldanix.Data.IntegerColumn JOBNUM = 
				Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("jobnum", _tableDef);
			/// <summary>
			/// A VarcharColumn rather than a CharColumn, matching the TEXT type and the very large
			/// length given in initTableDef.
			/// </summary>
			public static readonly Meldanix.Data.VarcharColumn RRJOBLOGDATA = 
				Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.VarcharColumn>("rrjoblogdata", _tableDef);
			public static readonly Meldanix.Data.AllColumns All = 
				Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { 
						JOBNUM, 
						RRJOBLOGDATA });
		}
		/// <summary>
        /// This class exposes all the column names as a constant to allow weakly
        /// typed references to columns. For example, rrjobfailedlog.ColumnNames.JOBNUM
        /// will return the string "jobnum".
        /// </summary>
        public static class ColumnNames
		{
			public const string JOBNUM = "jobnum";
			public const string RRJOBLOGDATA = "rrjoblogdata";
		}
		/// <summary>
		/// jobnum is the primary key, so zero, its default, is a real key value if the row is saved
		/// without setting it.
		/// </summary>
		private long _jobnum;
		private string _rrjoblogdata = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
        /// Gets or sets the value of the jobnum column in the database.
		/// </summary>
		public long jobnum
		{
			get
			{
				return this._jobnum;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref this._jobnum, value, "jobnum");
			}
		}

		/// <summary>
        /// Gets or sets the value of the rrjoblogdata column in the database.
		/// </summary>
		public string rrjoblogdata
		{
			get
			{
				return this._rrjoblogdata;
			}
			set
			{
				base.setFieldIfDifferent<string>(ref this._rrjoblogdata, value, "rrjoblogdata");
			}
		}

		private static string _tableName;
		/// <summary>
        /// Returns the name of the table in the database used to store these objects.
		/// </summary>
		public static string TableName
		{
			get
			{
				if ((_tableName == null))
				{
					_tableName = typeof(rrjobfailedlog).Name;
				}
				return _tableName;
			}
		}
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate (Meldanix.Data.IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _jobnum, Columns.JOBNUM);
				objectMapper.MapColumn(ref _rrjoblogdata, Columns.RRJOBLOGDATA);
			});
		}
		/// <summary>
		/// Overridden method. Not used.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			Meldanix.Data.ColumnDefinition[] colDefs = new Meldanix.Data.ColumnDefinition[]
				{
						new Meldanix.Data.ColumnDefinition("jobnum", Meldanix.Data.DataType.LONG) { Property="_jobnum", IsPrimary=true },
						new Meldanix.Data.ColumnDefinition("rrjoblogdata", Meldanix.Data.DataType.VARCHAR, 2147483647L) { Property="_rrjoblogdata" }
				};

				// The unique index on jobnum duplicates the primary key constraint; a second row
				// with the same jobnum is rejected.
				Meldanix.Data.IndexDefinition[] idxDefs = new Meldanix.Data.IndexDefinition[]
				{
						new Meldanix.Data.IndexDefinition("rrjobfailedlog1", new Meldanix.Data.ColumnDefinition[] 
                        {
                            colDefs[0]
                        }, Meldanix.Data.DbSpace.DRANEREL) { IsUnique=true }
				};

			return new Meldanix.Data.TableDefinition("rrjobfailedlog", colDefs, idxDefs, Meldanix.Data.DbSpace.DRANEREL, typeof(rrjobfailedlog), "dranerel");
		}
		
        /// <summary>
        /// A default constructor.
        /// </summary>
        public rrjobfailedlog()
		{
		}
	}
}
