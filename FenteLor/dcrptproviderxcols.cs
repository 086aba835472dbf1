/*
 * Maps one row of the dcrptproviderxcols table onto a serializable object with six fields.
 * initTableDef builds a single TableDefinition at type load, the nested Columns class derives
 * typed handles from it, and InitializeColumns binds each backing field to its handle. The primary
 * key is the pair dctemplatefldnum and seqnum, and neither has a generated value, so SetMaxnumKey
 * leaves the object unchanged.
 */
namespace FenteLor
{
	using System;
	using Meldanix.Data;
	
	[Serializable]
	public sealed class dcrptproviderxcols : DataObject
	{
		/// <summary>
		/// Static and shared by all instances. The Columns initializers read it, which forces this
		/// class's static setup to run first.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// First half of the two-column key. It starts at 0 and nothing in this class generates it.
		/// </summary>
		private long _dctemplatefldnum;
		private string _rptcolumnid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _columnmode;
		/// <summary>
		/// Second half of the key; together with dctemplatefldnum it identifies one row.
		/// </summary>
		private long _seqnum;
		private string _columnalias = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;
		private static string _tableName;

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		// PUBLIC PROPERTIES
		public long dctemplatefldnum 
		{ 
			get { return _dctemplatefldnum; }
			// Setters give the base helper the column name as text, spelled the same as the
			// ColumnNames constants.
			set { setFieldIfDifferent<long>( ref _dctemplatefldnum, value, "dctemplatefldnum" ); }
		}
		public String rptcolumnid 
		{ 
			get { return _rptcolumnid; }
			set { setFieldIfDifferent<string>( ref _rptcolumnid, value, "rptcolumnid" ); }
		}
		public long columnmode 
		{ 
			get { return _columnmode; }
			set { setFieldIfDifferent<long>( ref _columnmode, value, "columnmode" ); }
		}
		public long seqnum 
		{ 
			get { return _seqnum; }
			set { setFieldIfDifferent<long>( ref _seqnum, value, "seqnum" ); }
		}
		public String columnalias 
		{ 
			get { return _columnalias; }
			set { setFieldIfDifferent<string>( ref _columnalias, value, "columnalias" ); }
		}
		public long flags 
		{ 
			get { return _flags; }
			set { setFieldIfDifferent<long>( ref _flags, value, "flags" ); }
		}

		/// <summary>
		/// Caches typeof(dcrptproviderxcols).Name on the first read, which is the same text
		/// initTableDef passes as the table name.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(dcrptproviderxcols).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Binds the six fields by ref in the order of initTableDef and Columns.All.
			builder.SetMapAction( objectMapper =>
				{
					objectMapper.MapColumn(ref _dctemplatefldnum, Columns.DCTEMPLATEFLDNUM);
					objectMapper.MapColumn(ref _rptcolumnid, Columns.RPTCOLUMNID);
					objectMapper.MapColumn(ref _columnmode, Columns.COLUMNMODE);
					objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
					objectMapper.MapColumn(ref _columnalias, Columns.COLUMNALIAS);
					objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				} );
		}

		/// <summary>
		/// Assigns nothing. The key is whatever dctemplatefldnum and seqnum hold when this runs,
		/// and a part that was never set stays 0.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		/// <summary>
		/// columns[0] and columns[3] are both marked primary, which gives a composite key of
		/// dctemplatefldnum and seqnum. Every MaxNumKey is 0.
		/// </summary>
		internal static TableDefinition initTableDef()
		{

			ColumnDefinition[] columns = new ColumnDefinition[6];
			columns[0] = new ColumnDefinition("dctemplatefldnum", DataType.INTEGER);
			columns[0].Property = "_dctemplatefldnum";
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 0;
			// rptcolumnid and columnalias are both CHAR columns with a size argument of 255.
			columns[1] = new ColumnDefinition("rptcolumnid", DataType.CHAR, 255);
			columns[1].Property = "_rptcolumnid";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition("columnmode", DataType.INTEGER);
			columns[2].Property = "_columnmode";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			columns[3] = new ColumnDefinition("seqnum", DataType.INTEGER);
			columns[3].Property = "_seqnum";
			columns[3].IsPrimary = true;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
			columns[4] = new ColumnDefinition("columnalias", DataType.CHAR, 255);
			columns[4].Property = "_columnalias";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;
			columns[5] = new ColumnDefinition("flags", DataType.INTEGER);
			columns[5].Property = "_flags";
			columns[5].IsPrimary = false;
			columns[5].IsIdentity = false;
			columns[5].MaxNumKey = 0;

			// The only index covers dctemplatefldnum alone and is not marked unique. Rows sharing
			// a dctemplatefldnum are told apart by seqnum.
			IndexDefinition[] indexes = new IndexDefinition[1];
			indexes[0] = new IndexDefinition("dcrptproviderxcols1", new ColumnDefinition[]{columns[0]}, DbSpace.BM);

			return new TableDefinition("dcrptproviderxcols", columns, indexes, DbSpace.BM, typeof(dcrptproviderxcols), "dranerel");
		}

		// default constructor
		public dcrptproviderxcols()
			: base() {}

		// PUBLIC STATIC COLUMNS
		public static class Columns
		{
			/// <summary>
			/// Handles are built from column names and _tableDef, and ColumnNames repeats the same
			/// names as constants.
			/// </summary>
			public static readonly IntegerColumn DCTEMPLATEFLDNUM = DatabaseColumn.Create<IntegerColumn>("dctemplatefldnum", _tableDef);
			public static readonly CharColumn RPTCOLUMNID = DatabaseColumn.Create<CharColumn>("rptcolumnid", _tableDef);
			public static readonly IntegerColumn COLUMNMODE = DatabaseColumn.Create<IntegerColumn>("columnmode", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly CharColumn COLUMNALIAS = DatabaseColumn.Create<CharColumn>("columnalias", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			/// <summary>
			/// Lists all six handles in table order.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(
				DCTEMPLATEFLDNUM,
				RPTCOLUMNID,
				COLUMNMODE,
				SEQNUM,
				COLUMNALIAS,
				FLAGS);
		}

		// PUBLIC STATIC COLUMN NAMES
		public static class ColumnNames 
		{
			public const string DCTEMPLATEFLDNUM = "dctemplatefldnum";
			public const string RPTCOLUMNID = "rptcolumnid";
			public const string COLUMNMODE = "columnmode";
			public const string SEQNUM = "seqnum";
			public const string COLUMNALIAS = "columnalias";
			public const string FLAGS = "flags";
		}
	}
}
