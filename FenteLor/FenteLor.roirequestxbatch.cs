using System;
namespace FenteLor
{
	#pragma warning disable CS1591
	#region roirequestxbatch
	/// <summary>
	/// Schema table definition for OnBase_ROIRequestXBatch.
	/// </summary>
	[Serializable]
	public sealed class roirequestxbatch : Meldanix.Data.DataObject
	{
		#region Data Members
		// ROIRequestNum unsigned, 9 digits
		private long _roirequestnum = 0;

		// BatchNum unsigned, 9 digits
		private long _batchnum    = 0;

		// BatchType unsigned, 9 digits
		private long _batchtype   = 0;

		// BatchStatus unsigned, 9 digits
		private long _batchstatus = 0;

		// BatchState unsigned, 9 digits
		private long _batchstate  = 0;

		// UserNum unsigned, 9 digits
		private long _usernum     = 0;

		// Flags unsigned, 9 digits
		private long _flags       = 0;
		#endregion

		#region Class Constructors

		/// <summary>
		/// Standard 'void' constructor for this class.
		/// </summary>
		public roirequestxbatch()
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
			// All instances share the one static table definition.
			return _tableDef;
		}
		#endregion

		#region Properties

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
				// The change is recorded only when the value actually differs.
				base.setFieldIfDifferent<long>( ref _roirequestnum, value, "roirequestnum" );
			}
		}

		/// <summary>
		/// Gets or sets the value of this object's batchnum member.
		/// </summary>
		public long batchnum
		{
			get
			{
				return _batchnum;
			}

			set
			{
				base.setFieldIfDifferent<long>( ref _batchnum, value, "batchnum" );
			}
		}

		/// <summary>
		/// Gets or sets the value of this object's batchtype member.
		/// </summary>
		public long batchtype
		{
			get
			{
				return _batchtype;
			}

			set
			{
				base.setFieldIfDifferent<long>( ref _batchtype, value, "batchtype" );
			}
		}

		/// <summary>
		/// Gets or sets the value of this object's batchstatus member.
		/// </summary>
		public long batchstatus
		{
			get
			{
				return _batchstatus;
			}

			set
			{
				base.setFieldIfDifferent<long>( ref _batchstatus, value, "batchstatus" );
			}
		}

		/// <summary>
		/// Gets or sets the value of this object's batchstate member.
		/// </summary>
		public long batchstate
		{
			get
			{
				return _batchstate;
			}

			set
			{
				base.setFieldIfDifferent<long>( ref _batchstate, value, "batchstate" );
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
		/// Gets or sets the value of this object's flags member.
		/// </summary>
		public long flags
		{
			get
			{
				return _flags;
			}

			set
			{
				// The whole flag value is compared, so changing any single bit marks the field as
				// changed.
				base.setFieldIfDifferent<long>( ref _flags, value, "flags" );
			}
		}

		/// <summary>
		/// The static cached name is excluded from serialization.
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
				// The name is filled on first use from the class name.
				if( _tableName == null )
				{
					_tableName = typeof( roirequestxbatch ).Name;
				}

				return _tableName;
			}
		}
		#endregion

		#region Internal Table and Column Definitions

		/// <summary>
		/// Column definitions that can be used to query against roirequestxbatch.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// These are built from _tableDef, so they need it to be initialized first.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn ROIREQUESTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("roirequestnum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn BATCHNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("batchnum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn BATCHTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("batchtype", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn BATCHSTATUS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("batchstatus", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn BATCHSTATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("batchstate", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// The order here follows the column definitions and must be kept in step with them.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { ROIREQUESTNUM, BATCHNUM, BATCHTYPE, BATCHSTATUS, BATCHSTATE, USERNUM, FLAGS });
		}

		/// <summary>
		/// Raw column names that can be used to query against roirequestxbatch.
		/// </summary>
		public static class ColumnNames
		{
			public const string ROIREQUESTNUM = "roirequestnum";
			public const string BATCHNUM = "batchnum";
			public const string BATCHTYPE = "batchtype";
			public const string BATCHSTATUS = "batchstatus";
			public const string BATCHSTATE = "batchstate";
			public const string USERNUM = "usernum";
			public const string FLAGS = "flags";
		}

		/// <summary>
		/// Initializes the columns for this DataObject
		/// </summary>
		/// <param name="builder">The DataObject columns builder.</param>
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			// A field that is not mapped here never reaches the database.
			builder.SetMapAction(delegate(Meldanix.Data.IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _roirequestnum, Columns.ROIREQUESTNUM);
				objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
				objectMapper.MapColumn(ref _batchtype, Columns.BATCHTYPE);
				objectMapper.MapColumn(ref _batchstatus, Columns.BATCHSTATUS);
				objectMapper.MapColumn(ref _batchstate, Columns.BATCHSTATE);
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		#endregion

		/// <summary>
		/// Not used for this class. Triggered automatically if the InsertOnSubmit method is
		/// used when submitting to the database and there's no custom trigger creation
		/// performed.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

        /// <inheritdoc />
        public override bool UseNonStandardKeyGeneration {
            // False keeps the standard path, but SetMaxnumKey adds nothing, so these rows get no
            // generated key.
            get { return false; }
        }

		/// <summary>
		/// No column is marked primary, so the definition itself does not prevent the same request
		/// and batch pair from being stored twice.
		/// </summary>
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			Meldanix.Data.ColumnDefinition[] columnData = new Meldanix.Data.ColumnDefinition[]
			{
				new Meldanix.Data.ColumnDefinition("roirequestnum", Meldanix.Data.DataType.Integer) { Property = "_roirequestnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("batchnum", Meldanix.Data.DataType.Integer) { Property = "_batchnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("batchtype", Meldanix.Data.DataType.Integer) { Property = "_batchtype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("batchstatus", Meldanix.Data.DataType.Integer) { Property = "_batchstatus", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("batchstate", Meldanix.Data.DataType.Integer) { Property = "_batchstate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("usernum", Meldanix.Data.DataType.Integer) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			};
			// The single index on roirequestnum, position 0, supports finding all batches that
			// belong to one request.
			Meldanix.Data.IndexDefinition[] indexData = new Meldanix.Data.IndexDefinition[]
			{
				new Meldanix.Data.IndexDefinition("roirequestxbatch1", new Meldanix.Data.ColumnDefinition[]{ columnData[0] }, Meldanix.Data.DbSpace.USER_DEFAULT),
			};
			// Rows are placed in the user default space.
			return new Meldanix.Data.TableDefinition("roirequestxbatch", columnData, indexData, Meldanix.Data.DbSpace.USER_DEFAULT, typeof(roirequestxbatch), "dranerel");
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
