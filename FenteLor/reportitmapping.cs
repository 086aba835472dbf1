namespace FenteLor
{
    using System;
    
	//-------------------------------------------------------
	/// <summary>
    /// reportitmapping: Data object class for mapping the 'reportitmapping' table in the database, column by column.
	/// </summary>
	//
	// CREATE TABLE reportitmapping (
	//      reportid BIGINT NOT NULL,
	//      reportname VARCHAR2(80) NOT NULL,
	//      itemtypenum BIGINT NOT NULL
	// );
	//-------------------------------------------------------

	[Serializable()]
	public sealed class reportitmapping : Meldanix.Data.DataObject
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
        /// typed references to columns.  For example, reportitmapping.Columns.REPORTID
        /// will return a Column object for the REPORTID column on the reportitmapping
        /// table.
        /// </summary>
        public static class Columns
		{
			/// <summary>
			/// Requires _tableDef to be set before Columns is first touched, which the outer static
			/// initializer ensures.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn REPORTID = 
				Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("reportid", _tableDef);
			public static readonly Meldanix.Data.CharColumn REPORTNAME = 
				Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("reportname", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ITEMTYPENUM = 
				Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemtypenum", _tableDef);
			public static readonly Meldanix.Data.AllColumns All = 
				Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { 
						REPORTID, 
						REPORTNAME, 
						ITEMTYPENUM });
		}
		/// <summary>
        /// This class exposes all the column names as a constant to allow weakly
        /// typed references to columns. For example, reportitmapping.ColumnNames.REPORTID
        /// will return the string "reportid".
        /// </summary>
        public static class ColumnNames
		{
			public const string REPORTID = "reportid";
			public const string REPORTNAME = "reportname";
			public const string ITEMTYPENUM = "itemtypenum";
		}
		/// <summary>
		/// No column is marked IsPrimary and no index is defined, so nothing here stops two rows
		/// with the same reportid.
		/// </summary>
		private long _reportid;
		private string _reportname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _itemtypenum;
		/// <summary>
        /// Gets or sets the value of the reportid column in the database.
		/// </summary>
		public long reportid
		{
			get
			{
				return this._reportid;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref this._reportid, value, "reportid");
			}
		}

		/// <summary>
        /// Gets or sets the value of the reportname column in the database.
		/// </summary>
		public string reportname
		{
			get
			{
				return this._reportname;
			}
			set
			{
				// Only a different value is recorded as a change; a null passed here replaces the
				// non-null default.
				base.setFieldIfDifferent<string>(ref this._reportname, value, "reportname");
			}
		}

		/// <summary>
        /// Gets or sets the value of the itemtypenum column in the database.
		/// </summary>
		public long itemtypenum
		{
			get
			{
				return this._itemtypenum;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref this._itemtypenum, value, "itemtypenum");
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
					_tableName = typeof(reportitmapping).Name;
				}
				return _tableName;
			}
		}
		/// <summary>
		/// Field and column pairs here must stay in step with the colDefs entries and their
		/// Property names.
		/// </summary>
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate (Meldanix.Data.IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _reportid, Columns.REPORTID);
				objectMapper.MapColumn(ref _reportname, Columns.REPORTNAME);
				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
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
						new Meldanix.Data.ColumnDefinition("reportid", Meldanix.Data.DataType.LONG) { Property="_reportid" },
						new Meldanix.Data.ColumnDefinition("reportname", Meldanix.Data.DataType.CHAR, 80L) { Property="_reportname" },
						new Meldanix.Data.ColumnDefinition("itemtypenum", Meldanix.Data.DataType.LONG) { Property="_itemtypenum" }
				};

			
			// An empty index array, not null, is passed, and this table is placed in DbSpace.INDEX
			// rather than DRANEREL like the other tables.
			return new Meldanix.Data.TableDefinition("reportitmapping", colDefs, new Meldanix.Data.IndexDefinition[0], Meldanix.Data.DbSpace.INDEX, typeof(reportitmapping), "dranerel");
		}
		
        /// <summary>
        /// A default constructor.
        /// </summary>
        public reportitmapping()
		{
		}
	}
}
