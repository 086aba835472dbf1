using System;
namespace FenteLor
{
	#pragma warning disable CS1591
	#region roirequesttxlog
	/// <summary>
	/// Schema table definition for OnBase_ROIReqTxLog.
	/// </summary>
	[Serializable]
	public sealed class roirequesttxlog : Meldanix.Data.DataObject
	{
		#region Data Members
		// ROIReqTxLogNum (PK) unsigned, 9 digits
		private long      _roireqtxlognum   = 0;

		// ROIRequestNum unsigned, 9 digits
		private long      _roirequestnum    = 0;

		// PriorStatus unsigned, 9 digits
		private long      _priorstatus      = 0;

		// NewStatus unsigned, 9 digits
		private long      _newstatus        = 0;

		// LogDate
		private DateTime  _logdate          = Common.Default.ONBASE_DEFAULT_DATETIME;

		// UserNum unsigned, 9 digits
		private long      _usernum          = 0;

		// ExtraInfo1 unsigned, 9 digits
		private long      _extrainfo1       = 0;

		// ExtraInfo2 unsigned, 9 digits
		private long      _extrainfo2       = 0;
		#endregion

		#region Class Constructors

		/// <summary>
		/// Standard 'void' constructor for this class.
		/// </summary>
		public roirequesttxlog()
			: base()
		{
		}
		#endregion

		#region Abstract Members Resolution
		/// <summary>
		/// Gets the table definition for this object.
		/// </summary>
		/// <returns>The table definition for this object.</returns>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			// The same static definition is returned for every instance, so all rows of this type
			// share one column and index layout.
			return _tableDef;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the value of this object's roireqtxlognum member.
		/// </summary>
		public long roireqtxlognum
		{
			get
			{
				return _roireqtxlognum;
			}

			set
			{
				// Only a changed value is written and recorded under this name, so assigning the
				// current value leaves the object unmarked.
				base.setFieldIfDifferent<long>( ref _roireqtxlognum, value, "roireqtxlognum" );
			}
		}

		/// <summary>
		/// Gets or sets the value of this object's roirequestnum member.
		/// </summary>
		public long roirequestnum
		{
			get
			{
				return _roirequestnum;
			}

			set
			{
				base.setFieldIfDifferent<long>( ref _roirequestnum, value, "roirequestnum" );
			}
		}

		/// <summary>
		/// Gets or sets the value of this object's priorstatus member.
		/// </summary>
		public long priorstatus
		{
			get
			{
				return _priorstatus;
			}

			set
			{
				base.setFieldIfDifferent<long>( ref _priorstatus, value, "priorstatus" );
			}
		}

		/// <summary>
		/// Gets or sets the value of this object's newstatus member.
		/// </summary>
		public long newstatus
		{
			get
			{
				return _newstatus;
			}

			set
			{
				base.setFieldIfDifferent<long>( ref _newstatus, value, "newstatus" );
			}
		}

		/// <summary>
		/// Gets or sets the value of this object's logdate member.
		/// </summary>
		public DateTime logdate
		{
			get
			{
				return _logdate;
			}

			set
			{
				// A log row that never sets this keeps the shared default date rather than a null,
				// so queries by date will match that default.
				base.setFieldIfDifferent<DateTime>( ref _logdate, value, "logdate" );
			}
		}

		/// <summary>
		/// Gets or sets the value of this object's usernum member.
		/// </summary>
		public long usernum
		{
			get
			{
				return _usernum;
			}

			set
			{
				base.setFieldIfDifferent<long>( ref _usernum, value, "usernum" );
			}
		}

		/// <summary>
		/// Gets or sets the value of this object's extrainfo1 member.
		/// </summary>
		public long extrainfo1
		{
			get
			{
				return _extrainfo1;
			}

			set
			{
				base.setFieldIfDifferent<long>( ref _extrainfo1, value, "extrainfo1" );
			}
		}

		/// <summary>
		/// Gets or sets the value of this object's extrainfo2 member.
		/// </summary>
		public long extrainfo2
		{
			get
			{
				return _extrainfo2;
			}

			set
			{
				base.setFieldIfDifferent<long>( ref _extrainfo2, value, "extrainfo2" );
			}
		}

		/// <summary>
		/// The cached name is static, so it is never part of the serialized instance state.
		/// </summary>
		[NonSerialized]
		private static string _tableName = null;

		/// <summary>
		/// Gets the name of the table.
		/// </summary>
		public static string TableName
		{
			get
			{
				// The name is computed once on first use; a race only assigns the same type name
				// twice.
				if( _tableName == null )
				{
					_tableName = typeof( roirequesttxlog ).Name;
				}

				return _tableName;
			}
		}
		#endregion

		#region Internal Table and Column Definitions

		/// <summary>
		/// Column definitions that can be used to query against roirequesttxlog.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// These columns are built from _tableDef during static initialization, which only
			/// works because _tableDef is assigned before any Columns member is first read.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn ROIREQTXLOGNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("roireqtxlognum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ROIREQUESTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("roirequestnum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn PRIORSTATUS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("priorstatus", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn NEWSTATUS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("newstatus", _tableDef);
			public static readonly Meldanix.Data.DateTimeColumn LOGDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("logdate", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn EXTRAINFO1 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("extrainfo1", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn EXTRAINFO2 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("extrainfo2", _tableDef);
			/// <summary>
			/// This list follows the order of the column definitions, so a new column has to be
			/// added here as well as in initTableDef.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { ROIREQTXLOGNUM, ROIREQUESTNUM, PRIORSTATUS, NEWSTATUS, LOGDATE, USERNUM, EXTRAINFO1, EXTRAINFO2 });
		}

		/// <summary>
		/// Raw column names that can be used to query against roirequesttxlog.
		/// </summary>
		public static class ColumnNames
		{
			public const string ROIREQTXLOGNUM = "roireqtxlognum";
			public const string ROIREQUESTNUM = "roirequestnum";
			public const string PRIORSTATUS = "priorstatus";
			public const string NEWSTATUS = "newstatus";
			public const string LOGDATE = "logdate";
			public const string USERNUM = "usernum";
			public const string EXTRAINFO1 = "extrainfo1";
			public const string EXTRAINFO2 = "extrainfo2";
		}

		/// <summary>
		/// Initializes the columns for this DataObject
		/// </summary>
		/// <param name="builder">The DataObject columns builder.</param>
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			// Each MapColumn binds a field by reference to its column; a field left out of this
			// action is never read from or written to the row.
			builder.SetMapAction(delegate(Meldanix.Data.IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _roireqtxlognum, Columns.ROIREQTXLOGNUM);
				objectMapper.MapColumn(ref _roirequestnum, Columns.ROIREQUESTNUM);
				objectMapper.MapColumn(ref _priorstatus, Columns.PRIORSTATUS);
				objectMapper.MapColumn(ref _newstatus, Columns.NEWSTATUS);
				objectMapper.MapColumn(ref _logdate, Columns.LOGDATE);
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _extrainfo1, Columns.EXTRAINFO1);
				objectMapper.MapColumn(ref _extrainfo2, Columns.EXTRAINFO2);
			});
		}
		#endregion

		/// <summary>
		/// Legacy stored procedure based key generation.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero means no key has been assigned yet, so a key set by the caller or loaded from
			// the row is kept and never replaced.
			if( roireqtxlognum == 0)
			{
				// The key comes from the shared legacy counter for this table rather than from the
				// database, which matches IsIdentity being false on the key column.
				roireqtxlognum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ROIReqTxLogNum);
			}
		}

        /// <inheritdoc />
        public override bool UseNonStandardKeyGeneration {
            // Returning false keeps this table on the standard path, where SetMaxnumKey supplies
            // the key.
            get { return false; }
        }

		/// <summary>
		/// Column order matters here, because the index definitions below pick columns by their
		/// position in this array.
		/// </summary>
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			Meldanix.Data.ColumnDefinition[] columnData = new Meldanix.Data.ColumnDefinition[]
			{
				new Meldanix.Data.ColumnDefinition("roireqtxlognum", Meldanix.Data.DataType.Integer) { Property = "_roireqtxlognum", IsPrimary = true, IsIdentity = false, MaxNumKey = 265 },
				new Meldanix.Data.ColumnDefinition("roirequestnum", Meldanix.Data.DataType.Integer) { Property = "_roirequestnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("priorstatus", Meldanix.Data.DataType.Integer) { Property = "_priorstatus", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("newstatus", Meldanix.Data.DataType.Integer) { Property = "_newstatus", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("logdate", Meldanix.Data.DataType.DateTime) { Property = "_logdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("usernum", Meldanix.Data.DataType.Integer) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("extrainfo1", Meldanix.Data.DataType.Integer) { Property = "_extrainfo1", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("extrainfo2", Meldanix.Data.DataType.Integer) { Property = "_extrainfo2", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			};
			// Index 1 covers roirequestnum then logdate, for one request's history in date order;
			// index 2 covers usernum, logdate and priorstatus.
			Meldanix.Data.IndexDefinition[] indexData = new Meldanix.Data.IndexDefinition[]
			{
				new Meldanix.Data.IndexDefinition("roirequesttxlog1", new Meldanix.Data.ColumnDefinition[]{ columnData[1], columnData[4] }, Meldanix.Data.DbSpace.USER_DEFAULT),
				new Meldanix.Data.IndexDefinition("roirequesttxlog2", new Meldanix.Data.ColumnDefinition[]{ columnData[5], columnData[4], columnData[2] }, Meldanix.Data.DbSpace.USER_DEFAULT),
			};
			// The table name passed here has to match the class name, since TableName is derived
			// from the type name.
			return new Meldanix.Data.TableDefinition("roirequesttxlog", columnData, indexData, Meldanix.Data.DbSpace.USER_DEFAULT, typeof(roirequesttxlog), "dranerel");
		}

		/// <summary>
		/// Internal table definition.
		/// </summary>
		[NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef(); 
	}
	#endregion
}
#pragma warning restore CS1591
