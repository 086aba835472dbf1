using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// Record for one row of the allitems table; a row is identified by institution, tracenum and
	/// postingdate together.
	/// </summary>
	[Serializable]
	public sealed class allitems : DataObject
	{
		#region Table definition methods

		private const string INTERNAL_TABLE_NAME = "allitems";
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#endregion Table definition methods

		private long _institution;
		private long _batchnum;
		private long _itemnum;
		private long _status;

		// Schema Property Defaults
		private string _tracenum = Default.ONBASE_DEFAULT_STRING;
		private string _postingdate = Default.ONBASE_DEFAULT_STRING;
		private string _transcode = Default.ONBASE_DEFAULT_STRING;
		private string _accountnum = Default.ONBASE_DEFAULT_STRING;
		private string _checknumber = Default.ONBASE_DEFAULT_STRING;
		private string _routingnum = Default.ONBASE_DEFAULT_STRING;
		private string _tranamount = Default.ONBASE_DEFAULT_STRING;

		public allitems()
		{
		}

		#region Column definitions
		public static class Columns
		{
			public static readonly Meldanix.Data.IntegerColumn INSTITUTION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("institution", _tableDef);
			public static readonly Meldanix.Data.CharColumn TRACENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("tracenum", _tableDef);
			public static readonly Meldanix.Data.CharColumn POSTINGDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("postingdate", _tableDef);
			public static readonly Meldanix.Data.CharColumn TRANSCODE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("transcode", _tableDef);
			public static readonly Meldanix.Data.CharColumn ACCOUNTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("accountnum", _tableDef);
			public static readonly Meldanix.Data.CharColumn CHECKNUMBER = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("checknumber", _tableDef);
			public static readonly Meldanix.Data.CharColumn ROUTINGNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("routingnum", _tableDef);
			public static readonly Meldanix.Data.CharColumn TRANAMOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("tranamount", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn BATCHNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("batchnum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemnum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn STATUS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("status", _tableDef);
			/// <summary>
			/// Keep this list in step with the eleven definitions in initTableDef.
			/// </summary>
			public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {INSTITUTION, TRACENUM, POSTINGDATE, TRANSCODE, ACCOUNTNUM, CHECKNUMBER, ROUTINGNUM, TRANAMOUNT, BATCHNUM, ITEMNUM, STATUS});
		}
		#endregion Column definitions

		#region Column constant names
		public static class ColumnNames
		{
			/// <summary>
			/// The database column name for the <see cref="institution"/> column.
			/// </summary>
			public const string INSTITUTION = "institution";
			/// <summary>
			/// The database column name for the <see cref="tracenum"/> column.
			/// </summary>
			public const string TRACENUM = "tracenum";
			/// <summary>
			/// The database column name for the <see cref="postingdate"/> column.
			/// </summary>
			public const string POSTINGDATE = "postingdate";
			/// <summary>
			/// The database column name for the <see cref="transcode"/> column.
			/// </summary>
			public const string TRANSCODE = "transcode";
			/// <summary>
			/// The database column name for the <see cref="accountnum"/> column.
			/// </summary>
			public const string ACCOUNTNUM = "accountnum";
			/// <summary>
			/// The database column name for the <see cref="checknumber"/> column.
			/// </summary>
			public const string CHECKNUMBER = "checknumber";
			/// <summary>
			/// The database column name for the <see cref="routingnum"/> column.
			/// </summary>
			public const string ROUTINGNUM = "routingnum";
			/// <summary>
			/// The database column name for the <see cref="tranamount"/> column.
			/// </summary>
			public const string TRANAMOUNT = "tranamount";
			/// <summary>
			/// The database column name for the <see cref="batchnum"/> column.
			/// </summary>
			public const string BATCHNUM = "batchnum";
			/// <summary>
			/// The database column name for the <see cref="itemnum"/> column.
			/// </summary>
			public const string ITEMNUM = "itemnum";
			/// <summary>
			/// The database column name for the <see cref="status"/> column.
			/// </summary>
			public const string STATUS = "status";
		}
		#endregion Column constant names

		#region Property setters and getters

		/// <summary>
		/// Corresponds to the institution database column.
		/// 
		/// Primary key column: 'institution', type: DataType.integer
		/// </summary>
		public long institution
		{
			get
			{
				return _institution;
			}
			set
			{
				setFieldIfDifferent(ref _institution, value, "institution");
			}
		}

		/// <summary>
		/// Corresponds to the tracenum database column.
		/// 
		/// Primary key column: 'tracenum', type: DataType.char(20)
		/// </summary>
		public string tracenum
		{
			get
			{
				return _tracenum;
			}
			set
			{
				setFieldIfDifferent(ref _tracenum, value, "tracenum");
			}
		}

		/// <summary>
		/// Corresponds to the postingdate database column.
		/// 
		/// Primary key column: 'postingdate', type: DataType.char(20)
		/// </summary>
		public string postingdate
		{
			get
			{
				return _postingdate;
			}
			set
			{
				setFieldIfDifferent(ref _postingdate, value, "postingdate");
			}
		}

		/// <summary>
		/// Corresponds to the transcode database column.
		/// type: DataType.char(20)
		/// </summary>
		public string transcode
		{
			get
			{
				return _transcode;
			}
			set
			{
				setFieldIfDifferent(ref _transcode, value, "transcode");
			}
		}

		/// <summary>
		/// Corresponds to the accountnum database column.
		/// type: DataType.char(20)
		/// </summary>
		public string accountnum
		{
			get
			{
				return _accountnum;
			}
			set
			{
				setFieldIfDifferent(ref _accountnum, value, "accountnum");
			}
		}

		/// <summary>
		/// Corresponds to the checknumber database column.
		/// type: DataType.char(50)
		/// </summary>
		public string checknumber
		{
			get
			{
				return _checknumber;
			}
			set
			{
				setFieldIfDifferent(ref _checknumber, value, "checknumber");
			}
		}

		/// <summary>
		/// Corresponds to the routingnum database column.
		/// type: DataType.char(20)
		/// </summary>
		public string routingnum
		{
			get
			{
				return _routingnum;
			}
			set
			{
				setFieldIfDifferent(ref _routingnum, value, "routingnum");
			}
		}

		/// <summary>
		/// Corresponds to the tranamount database column.
		/// type: DataType.char(20)
		/// </summary>
		public string tranamount
		{
			get
			{
				return _tranamount;
			}
			set
			{
				setFieldIfDifferent(ref _tranamount, value, "tranamount");
			}
		}

		/// <summary>
		/// Corresponds to the batchnum database column.
		/// type: DataType.integer
		/// </summary>
		public long batchnum
		{
			get
			{
				return _batchnum;
			}
			set
			{
				setFieldIfDifferent(ref _batchnum, value, "batchnum");
			}
		}

		/// <summary>
		/// Corresponds to the itemnum database column.
		/// type: DataType.integer
		/// </summary>
		public long itemnum
		{
			get
			{
				return _itemnum;
			}
			set
			{
				setFieldIfDifferent(ref _itemnum, value, "itemnum");
			}
		}

		/// <summary>
		/// Corresponds to the status database column.
		/// type: DataType.integer
		/// </summary>
		public long status
		{
			get
			{
				return _status;
			}
			set
			{
				setFieldIfDifferent(ref _status, value, "status");
			}
		}
		#endregion Property setters and getters

		#region Sequence methods

		/// <summary>
		/// Empty because keys are supplied by the caller and no column has a generated number.
		/// </summary>
		public override void SetMaxnumKey( string dataSourceName )
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		#endregion Sequence methods

		#region Table definition

		public static string TableName
		{
			get
			{
				if( _tableName == null )
					_tableName = typeof( allitems ).Name;
				return _tableName;
			}
		}
		private static string _tableName;

		protected override void InitializeColumns( DatabaseColumnBuilder builder)
		{
			// Every field must be mapped here for loads and saves to carry its value; order
			// follows the column declarations.
			builder.SetMapAction(delegate(Meldanix.Data.IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn( ref _institution, Columns.INSTITUTION );
				objectMapper.MapColumn( ref _tracenum, Columns.TRACENUM );
				objectMapper.MapColumn( ref _postingdate, Columns.POSTINGDATE );
				objectMapper.MapColumn( ref _transcode, Columns.TRANSCODE );
				objectMapper.MapColumn( ref _accountnum, Columns.ACCOUNTNUM );
				objectMapper.MapColumn( ref _checknumber, Columns.CHECKNUMBER );
				objectMapper.MapColumn( ref _routingnum, Columns.ROUTINGNUM );
				objectMapper.MapColumn( ref _tranamount, Columns.TRANAMOUNT );
				objectMapper.MapColumn( ref _batchnum, Columns.BATCHNUM );
				objectMapper.MapColumn( ref _itemnum, Columns.ITEMNUM );
				objectMapper.MapColumn( ref _status, Columns.STATUS );
			});
		}

		internal static TableDefinition initTableDef()
		{
  			// Sized for exactly eleven columns; a twelfth definition needs a larger array or type
  			// initialization fails.
  			ColumnDefinition[] columns = new ColumnDefinition[11];
            columns[0] = new ColumnDefinition( "institution", DataType.integer );
        	columns[0].Property = "_institution";
        	// Columns 0 to 2 make up the composite primary key; postingdate and tracenum are
        	// stored as text of up to 20 characters, not as a date or number.
        	columns[0].IsPrimary = true;
        	columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition( "tracenum", DataType.@char, 20 );
        	columns[1].Property = "_tracenum";
        	columns[1].IsPrimary = true;
        	columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition( "postingdate", DataType.@char, 20 );
        	columns[2].Property = "_postingdate";
        	columns[2].IsPrimary = true;
        	columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition( "transcode", DataType.@char, 20 );
        	columns[3].Property = "_transcode";
        	columns[3].IsPrimary = false;
        	columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
            columns[4] = new ColumnDefinition( "accountnum", DataType.@char, 20 );
        	columns[4].Property = "_accountnum";
        	columns[4].IsPrimary = false;
        	columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;
            // checknumber is the only wide text column here at 50 characters; the other text
            // columns, including tranamount, allow 20.
            columns[5] = new ColumnDefinition( "checknumber", DataType.@char, 50 );
        	columns[5].Property = "_checknumber";
        	columns[5].IsPrimary = false;
        	columns[5].IsIdentity = false;
			columns[5].MaxNumKey = 0;
            columns[6] = new ColumnDefinition( "routingnum", DataType.@char, 20 );
        	columns[6].Property = "_routingnum";
        	columns[6].IsPrimary = false;
        	columns[6].IsIdentity = false;
			columns[6].MaxNumKey = 0;
            columns[7] = new ColumnDefinition( "tranamount", DataType.@char, 20 );
        	columns[7].Property = "_tranamount";
        	columns[7].IsPrimary = false;
        	columns[7].IsIdentity = false;
			columns[7].MaxNumKey = 0;
            columns[8] = new ColumnDefinition( "batchnum", DataType.integer );
        	columns[8].Property = "_batchnum";
        	columns[8].IsPrimary = false;
        	columns[8].IsIdentity = false;
			columns[8].MaxNumKey = 0;
            columns[9] = new ColumnDefinition( "itemnum", DataType.integer );
        	columns[9].Property = "_itemnum";
        	columns[9].IsPrimary = false;
        	columns[9].IsIdentity = false;
			columns[9].MaxNumKey = 0;
            columns[10] = new ColumnDefinition( "status", DataType.integer );
        	columns[10].Property = "_status";
        	columns[10].IsPrimary = false;
        	columns[10].IsIdentity = false;
			columns[10].MaxNumKey = 0;

        	IndexDefinition[] indices = new IndexDefinition[1];

			// The index lists institution, then postingdate, then tracenum, which is not the
			// declaration order; queries that filter by institution and posting date can use it,
			// while filtering by trace number alone cannot use its leading column.
			indices[0] = new IndexDefinition( "allitems1",
				new ColumnDefinition[] { columns[0], columns[2], columns[1] }, DbSpace.DranerelSmall );
			// This table and its index are placed in DbSpace.DranerelSmall, unlike afpparsefields,
			// which uses DranerelLong.
			return new TableDefinition( INTERNAL_TABLE_NAME, columns,
						indices, DbSpace.DranerelSmall, typeof( allitems ), "dranerel" );
		}
		#endregion Table definition
	}
}
