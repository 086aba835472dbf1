namespace FenteLor
{
    using System;
    
	//-------------------------------------------------------
	/// <summary>
    /// ptlinkhistory: Data object class for mapping the 'ptlinkhistory' table in the database, column by column.
	/// </summary>
	//
	// CREATE TABLE ptlinkhistory (
	//      mpinum BIGINT NOT NULL,
	//      mrnum BIGINT NOT NULL,
	//      delmpinumber VARCHAR2(20) NOT NULL,
	//      delmedrecnumber VARCHAR2(20) NOT NULL,
	//      delptfirstname VARCHAR2(40) NOT NULL,
	//      delptlastname VARCHAR2(100) NOT NULL,
	//      delptdob DATE NOT NULL,
	//      delptssn VARCHAR2(11) NOT NULL,
	//      delptsex BIGINT NOT NULL,
	//      changedate DATE NOT NULL,
	//      changeusernum BIGINT NOT NULL
	// );
	//-------------------------------------------------------

	[Serializable()]
	public sealed class ptlinkhistory : Meldanix.Data.DataObject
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
        /// typed references to columns.  For example, ptlinkhistory.Columns.MPINUM
        /// will return a Column object for the MPINUM column on the ptlinkhistory
        /// table.
        /// </summary>
        public static class Columns
		{
			/// <summary>
			/// These statics read _tableDef, so the outer class's static initializer must have run
			/// first; it has, since the field initializer calls initTableDef before anything else
			/// in the class.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn MPINUM = 
				Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("mpinum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn MRNUM = 
				Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("mrnum", _tableDef);
			public static readonly Meldanix.Data.CharColumn DELMPINUMBER = 
				Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("delmpinumber", _tableDef);
			public static readonly Meldanix.Data.CharColumn DELMEDRECNUMBER = 
				Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("delmedrecnumber", _tableDef);
			public static readonly Meldanix.Data.CharColumn DELPTFIRSTNAME = 
				Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("delptfirstname", _tableDef);
			public static readonly Meldanix.Data.CharColumn DELPTLASTNAME = 
				Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("delptlastname", _tableDef);
			public static readonly Meldanix.Data.DateTimeColumn DELPTDOB = 
				Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("delptdob", _tableDef);
			public static readonly Meldanix.Data.CharColumn DELPTSSN = 
				Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("delptssn", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn DELPTSEX = 
				Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("delptsex", _tableDef);
			public static readonly Meldanix.Data.DateTimeColumn CHANGEDATE = 
				Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("changedate", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn CHANGEUSERNUM = 
				Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("changeusernum", _tableDef);
			/// <summary>
			/// The order here matches the CREATE TABLE and the colDefs array; keep all three
			/// aligned when adding a column.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = 
				Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { 
						MPINUM, 
						MRNUM, 
						DELMPINUMBER, 
						DELMEDRECNUMBER, 
						DELPTFIRSTNAME, 
						DELPTLASTNAME, 
						DELPTDOB, 
						DELPTSSN, 
						DELPTSEX, 
						CHANGEDATE, 
						CHANGEUSERNUM });
		}
		/// <summary>
        /// This class exposes all the column names as a constant to allow weakly
        /// typed references to columns. For example, ptlinkhistory.ColumnNames.MPINUM
        /// will return the string "mpinum".
        /// </summary>
        public static class ColumnNames
		{
			/// <summary>
			/// Each string must match the name passed to ColumnDefinition and
			/// DatabaseColumn.Create, or weakly typed lookups will find no column.
			/// </summary>
			public const string MPINUM = "mpinum";
			public const string MRNUM = "mrnum";
			public const string DELMPINUMBER = "delmpinumber";
			public const string DELMEDRECNUMBER = "delmedrecnumber";
			public const string DELPTFIRSTNAME = "delptfirstname";
			public const string DELPTLASTNAME = "delptlastname";
			public const string DELPTDOB = "delptdob";
			public const string DELPTSSN = "delptssn";
			public const string DELPTSEX = "delptsex";
			public const string CHANGEDATE = "changedate";
			public const string CHANGEUSERNUM = "changeusernum";
		}
		private long _mpinum;
		private long _mrnum;
		/// <summary>
		/// String and date fields start at the shared defaults, not null, because every column is
		/// NOT NULL; the long fields start at zero.
		/// </summary>
		private string _delmpinumber = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _delmedrecnumber = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _delptfirstname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _delptlastname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private System.DateTime _delptdob = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private string _delptssn = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _delptsex;
		private System.DateTime _changedate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _changeusernum;
		/// <summary>
        /// Gets or sets the value of the mpinum column in the database.
		/// </summary>
		public long mpinum
		{
			get
			{
				return this._mpinum;
			}
			set
			{
				// Assigning the current value again changes nothing through this call, so an
				// unchanged row is not marked for update.
				base.setFieldIfDifferent<long>(ref this._mpinum, value, "mpinum");
			}
		}

		/// <summary>
        /// Gets or sets the value of the mrnum column in the database.
		/// </summary>
		public long mrnum
		{
			get
			{
				return this._mrnum;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref this._mrnum, value, "mrnum");
			}
		}

		/// <summary>
        /// Gets or sets the value of the delmpinumber column in the database.
		/// </summary>
		public string delmpinumber
		{
			get
			{
				return this._delmpinumber;
			}
			set
			{
				base.setFieldIfDifferent<string>(ref this._delmpinumber, value, "delmpinumber");
			}
		}

		/// <summary>
        /// Gets or sets the value of the delmedrecnumber column in the database.
		/// </summary>
		public string delmedrecnumber
		{
			get
			{
				return this._delmedrecnumber;
			}
			set
			{
				base.setFieldIfDifferent<string>(ref this._delmedrecnumber, value, "delmedrecnumber");
			}
		}

		/// <summary>
        /// Gets or sets the value of the delptfirstname column in the database.
		/// </summary>
		public string delptfirstname
		{
			get
			{
				return this._delptfirstname;
			}
			set
			{
				base.setFieldIfDifferent<string>(ref this._delptfirstname, value, "delptfirstname");
			}
		}

		/// <summary>
        /// Gets or sets the value of the delptlastname column in the database.
		/// </summary>
		public string delptlastname
		{
			get
			{
				return this._delptlastname;
			}
			set
			{
				base.setFieldIfDifferent<string>(ref this._delptlastname, value, "delptlastname");
			}
		}

		/// <summary>
        /// Gets or sets the value of the delptdob column in the database.
		/// </summary>
		public System.DateTime delptdob
		{
			get
			{
				return this._delptdob;
			}
			set
			{
				base.setFieldIfDifferent<System.DateTime>(ref this._delptdob, value, "delptdob");
			}
		}

		/// <summary>
        /// Gets or sets the value of the delptssn column in the database.
		/// </summary>
		public string delptssn
		{
			get
			{
				return this._delptssn;
			}
			set
			{
				base.setFieldIfDifferent<string>(ref this._delptssn, value, "delptssn");
			}
		}

		/// <summary>
        /// Gets or sets the value of the delptsex column in the database.
		/// </summary>
		public long delptsex
		{
			get
			{
				return this._delptsex;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref this._delptsex, value, "delptsex");
			}
		}

		/// <summary>
        /// Gets or sets the value of the changedate column in the database.
		/// </summary>
		public System.DateTime changedate
		{
			get
			{
				return this._changedate;
			}
			set
			{
				base.setFieldIfDifferent<System.DateTime>(ref this._changedate, value, "changedate");
			}
		}

		/// <summary>
        /// Gets or sets the value of the changeusernum column in the database.
		/// </summary>
		public long changeusernum
		{
			get
			{
				return this._changeusernum;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref this._changeusernum, value, "changeusernum");
			}
		}

		/// <summary>
		/// Computed lazily from the class name, so renaming the class renames the table it reports.
		/// </summary>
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
					// Two threads may both see null and assign; both write the same string, so the
					// result is the same.
					_tableName = typeof(ptlinkhistory).Name;
				}
				return _tableName;
			}
		}
		/// <summary>
		/// Each MapColumn pairs a backing field with its column, so every field listed in colDefs
		/// needs a line here too.
		/// </summary>
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate (Meldanix.Data.IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _mpinum, Columns.MPINUM);
				objectMapper.MapColumn(ref _mrnum, Columns.MRNUM);
				objectMapper.MapColumn(ref _delmpinumber, Columns.DELMPINUMBER);
				objectMapper.MapColumn(ref _delmedrecnumber, Columns.DELMEDRECNUMBER);
				objectMapper.MapColumn(ref _delptfirstname, Columns.DELPTFIRSTNAME);
				objectMapper.MapColumn(ref _delptlastname, Columns.DELPTLASTNAME);
				objectMapper.MapColumn(ref _delptdob, Columns.DELPTDOB);
				objectMapper.MapColumn(ref _delptssn, Columns.DELPTSSN);
				objectMapper.MapColumn(ref _delptsex, Columns.DELPTSEX);
				objectMapper.MapColumn(ref _changedate, Columns.CHANGEDATE);
				objectMapper.MapColumn(ref _changeusernum, Columns.CHANGEUSERNUM);
			});
		}
		/// <summary>
		/// Overridden method. Not used.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		/// <summary>
		/// False means keys come from the standard scheme; SetMaxnumKey is left empty to match.
		/// </summary>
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
						new Meldanix.Data.ColumnDefinition("mpinum", Meldanix.Data.DataType.LONG) { Property="_mpinum" },
						new Meldanix.Data.ColumnDefinition("mrnum", Meldanix.Data.DataType.LONG) { Property="_mrnum" },
						new Meldanix.Data.ColumnDefinition("delmpinumber", Meldanix.Data.DataType.CHAR, 20L) { Property="_delmpinumber" },
						new Meldanix.Data.ColumnDefinition("delmedrecnumber", Meldanix.Data.DataType.CHAR, 20L) { Property="_delmedrecnumber" },
						new Meldanix.Data.ColumnDefinition("delptfirstname", Meldanix.Data.DataType.CHAR, 40L) { Property="_delptfirstname" },
						new Meldanix.Data.ColumnDefinition("delptlastname", Meldanix.Data.DataType.CHAR, 100L) { Property="_delptlastname" },
						new Meldanix.Data.ColumnDefinition("delptdob", Meldanix.Data.DataType.DATETIME) { Property="_delptdob" },
						new Meldanix.Data.ColumnDefinition("delptssn", Meldanix.Data.DataType.CHAR, 11L) { Property="_delptssn" },
						new Meldanix.Data.ColumnDefinition("delptsex", Meldanix.Data.DataType.LONG) { Property="_delptsex" },
						new Meldanix.Data.ColumnDefinition("changedate", Meldanix.Data.DataType.DATETIME) { Property="_changedate" },
						new Meldanix.Data.ColumnDefinition("changeusernum", Meldanix.Data.DataType.LONG) { Property="_changeusernum" }
				};

				// The only index covers colDefs[0], mpinum, and is not marked unique, so several
				// history rows may share one mpinum.
				Meldanix.Data.IndexDefinition[] idxDefs = new Meldanix.Data.IndexDefinition[]
				{
						new Meldanix.Data.IndexDefinition("ptlinkhistory1", new Meldanix.Data.ColumnDefinition[] 
                        {
                            colDefs[0]
                        }, Meldanix.Data.DbSpace.DRANEREL)
				};

			// The lengths given above (20, 40, 100, 11) mirror the VARCHAR2 sizes in the CREATE
			// TABLE; strings longer than these would not fit the column.
			return new Meldanix.Data.TableDefinition("ptlinkhistory", colDefs, idxDefs, Meldanix.Data.DbSpace.DRANEREL, typeof(ptlinkhistory), "dranerel");
		}
		
        /// <summary>
        /// A default constructor.
        /// </summary>
        public ptlinkhistory()
		{
		}
	}
}
