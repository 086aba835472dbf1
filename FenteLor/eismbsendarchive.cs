/*
 * Maps one row of the eismbsendarchive table to an object with nine integer columns, five
 * timestamps and a flags value. The table definition is built once into the static _tableDef by
 * initTableDef, and the Columns objects are then created against it. InitializeColumns ties each
 * private field to its Columns entry so the mapper can read and write it, and every property
 * setter goes through setFieldIfDifferent. The class numbers no rows itself: eismsgnum must be set
 * before insert, and a unique index is what stops it from repeating.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	[Serializable]
	public sealed class eismbsendarchive : DataObject
	{
		/// <summary>
		/// These fields read the outer _tableDef, and reading a static field of eismbsendarchive
		/// runs its static initializer first, so initTableDef has finished before any column object
		/// is created. Each string here must equal a column name in initTableDef.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn EISMSGNUM = DatabaseColumn.Create<IntegerColumn>("eismsgnum", _tableDef);
			public static readonly IntegerColumn EISMSGTYPENUM = DatabaseColumn.Create<IntegerColumn>("eismsgtypenum", _tableDef);
			public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
			public static readonly IntegerColumn OBOBJECTTYPE = DatabaseColumn.Create<IntegerColumn>("obobjecttype", _tableDef);
			public static readonly IntegerColumn OBOBJECTID = DatabaseColumn.Create<IntegerColumn>("obobjectid", _tableDef);
			public static readonly IntegerColumn REQUESTBLOBNUM = DatabaseColumn.Create<IntegerColumn>("requestblobnum", _tableDef);
			public static readonly IntegerColumn RESPONSEBLOBNUM = DatabaseColumn.Create<IntegerColumn>("responseblobnum", _tableDef);
			public static readonly IntegerColumn EISCLIENTNUM = DatabaseColumn.Create<IntegerColumn>("eisclientnum", _tableDef);
			public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
			public static readonly DateTimeColumn QUEUEDTS = DatabaseColumn.Create<DateTimeColumn>("queuedts", _tableDef);
			public static readonly DateTimeColumn CHECKEDTS = DatabaseColumn.Create<DateTimeColumn>("checkedts", _tableDef);
			public static readonly DateTimeColumn SENTTS = DatabaseColumn.Create<DateTimeColumn>("sentts", _tableDef);
			public static readonly DateTimeColumn RESPONSETS = DatabaseColumn.Create<DateTimeColumn>("responsets", _tableDef);
			public static readonly DateTimeColumn COMPLETEDTS = DatabaseColumn.Create<DateTimeColumn>("completedts", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// All lists the fifteen columns in the same order as the column array in initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(EISMSGNUM, EISMSGTYPENUM, STATUS, OBOBJECTTYPE, OBOBJECTID, REQUESTBLOBNUM, RESPONSEBLOBNUM, EISCLIENTNUM, BATCHNUM, QUEUEDTS, CHECKEDTS, SENTTS, RESPONSETS, COMPLETEDTS, FLAGS);
		}

		/// <summary>
		/// Plain string constants with no link to the table definition, so renaming a column means
		/// changing it here, in Columns and in initTableDef.
		/// </summary>
		public static class ColumnNames
		{
			public const string EISMSGNUM = "eismsgnum";
			public const string EISMSGTYPENUM = "eismsgtypenum";
			public const string STATUS = "status";
			public const string OBOBJECTTYPE = "obobjecttype";
			public const string OBOBJECTID = "obobjectid";
			public const string REQUESTBLOBNUM = "requestblobnum";
			public const string RESPONSEBLOBNUM = "responseblobnum";
			public const string EISCLIENTNUM = "eisclientnum";
			public const string BATCHNUM = "batchnum";
			public const string QUEUEDTS = "queuedts";
			public const string CHECKEDTS = "checkedts";
			public const string SENTTS = "sentts";
			public const string RESPONSETS = "responsets";
			public const string COMPLETEDTS = "completedts";
			public const string FLAGS = "flags";
		}

		/// <summary>
		/// One static definition serves every instance and is built once when the type initializes.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Every instance returns this same shared object, so any change made to it through one
		/// instance is seen by all of them.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// Each setter passes the field by reference along with a name string that matches the
		/// property and column name, and that string must be changed if either is renamed.
		/// </summary>
		private long _eismsgnum;
		public long eismsgnum
		{
			get
			{
				return _eismsgnum;
			}
			set
			{
				setFieldIfDifferent(ref _eismsgnum, value, "eismsgnum");
			}
		}
		private long _eismsgtypenum;
		public long eismsgtypenum
		{
			get
			{
				return _eismsgtypenum;
			}
			set
			{
				setFieldIfDifferent(ref _eismsgtypenum, value, "eismsgtypenum");
			}
		}
		/// <summary>
		/// Stored as a bare number with no range set in this class, and the index eismbsendarchive2
		/// pairs it with eismsgtypenum.
		/// </summary>
		private long _status;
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
		private long _obobjecttype;
		public long obobjecttype
		{
			get
			{
				return _obobjecttype;
			}
			set
			{
				setFieldIfDifferent(ref _obobjecttype, value, "obobjecttype");
			}
		}
		private long _obobjectid;
		public long obobjectid
		{
			get
			{
				return _obobjectid;
			}
			set
			{
				setFieldIfDifferent(ref _obobjectid, value, "obobjectid");
			}
		}
		/// <summary>
		/// The blob numbers are plain integers, and the table definition declares no link between
		/// them and any other table.
		/// </summary>
		private long _requestblobnum;
		public long requestblobnum
		{
			get
			{
				return _requestblobnum;
			}
			set
			{
				setFieldIfDifferent(ref _requestblobnum, value, "requestblobnum");
			}
		}
		private long _responseblobnum;
		public long responseblobnum
		{
			get
			{
				return _responseblobnum;
			}
			set
			{
				setFieldIfDifferent(ref _responseblobnum, value, "responseblobnum");
			}
		}
		private long _eisclientnum;
		public long eisclientnum
		{
			get
			{
				return _eisclientnum;
			}
			set
			{
				setFieldIfDifferent(ref _eisclientnum, value, "eisclientnum");
			}
		}
		private long _batchnum;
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
		/// Unset timestamps start at Default.ONBASE_DEFAULT_DATETIME rather than the DateTime
		/// default. Code checking whether a stage has happened must compare against that value, not
		/// DateTime.MinValue.
		/// </summary>
		private DateTime _queuedts = Default.ONBASE_DEFAULT_DATETIME;
		public DateTime queuedts
		{
			get
			{
				return _queuedts;
			}
			set
			{
				setFieldIfDifferent(ref _queuedts, value, "queuedts");
			}
		}
		/// <summary>
		/// Like queuedts, these timestamps start at Default.ONBASE_DEFAULT_DATETIME. A new object
		/// therefore shows every stage as not yet reached until a value is set or mapped in.
		/// </summary>
		private DateTime _checkedts = Default.ONBASE_DEFAULT_DATETIME;
		public DateTime checkedts
		{
			get
			{
				return _checkedts;
			}
			set
			{
				setFieldIfDifferent(ref _checkedts, value, "checkedts");
			}
		}
		private DateTime _sentts = Default.ONBASE_DEFAULT_DATETIME;
		public DateTime sentts
		{
			get
			{
				return _sentts;
			}
			set
			{
				setFieldIfDifferent(ref _sentts, value, "sentts");
			}
		}
		private DateTime _responsets = Default.ONBASE_DEFAULT_DATETIME;
		public DateTime responsets
		{
			get
			{
				return _responsets;
			}
			set
			{
				setFieldIfDifferent(ref _responsets, value, "responsets");
			}
		}
		private DateTime _completedts = Default.ONBASE_DEFAULT_DATETIME;
		public DateTime completedts
		{
			get
			{
				return _completedts;
			}
			set
			{
				setFieldIfDifferent(ref _completedts, value, "completedts");
			}
		}
		private long _flags;
		public long flags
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
		/// <summary>
		/// Filled on first read from the class name. That name currently matches the table name
		/// passed to TableDefinition in initTableDef, so renaming the class would make the two
		/// differ.
		/// </summary>
		private static string _tableName;
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(eismbsendarchive).Name;
				}
				return _tableName;
			}
		}
		/// <summary>
		/// The delegate captures this instance, and that is how the mapper reaches the private
		/// fields through ref parameters instead of through the public properties.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each field is mapped to its own column object. A new column needs an entry here, in
			// Columns.All and in initTableDef, or it is never read or written.
			builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _eismsgnum, Columns.EISMSGNUM);
				objectMapper.MapColumn(ref _eismsgtypenum, Columns.EISMSGTYPENUM);
				objectMapper.MapColumn(ref _status, Columns.STATUS);
				objectMapper.MapColumn(ref _obobjecttype, Columns.OBOBJECTTYPE);
				objectMapper.MapColumn(ref _obobjectid, Columns.OBOBJECTID);
				objectMapper.MapColumn(ref _requestblobnum, Columns.REQUESTBLOBNUM);
				objectMapper.MapColumn(ref _responseblobnum, Columns.RESPONSEBLOBNUM);
				objectMapper.MapColumn(ref _eisclientnum, Columns.EISCLIENTNUM);
				objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
				objectMapper.MapColumn(ref _queuedts, Columns.QUEUEDTS);
				objectMapper.MapColumn(ref _checkedts, Columns.CHECKEDTS);
				objectMapper.MapColumn(ref _sentts, Columns.SENTTS);
				objectMapper.MapColumn(ref _responsets, Columns.RESPONSETS);
				objectMapper.MapColumn(ref _completedts, Columns.COMPLETEDTS);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		/// <summary>
		/// Does nothing because no column draws a generated key. eismsgnum has to arrive already
		/// filled in.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			return;
		}

		/// <summary>
		/// Returning false puts this type on the standard key path. Together with the empty
		/// SetMaxnumKey, no key value is produced for the row here.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Every column has MaxNumKey 0 and no identity, so the archive never numbers its own rows.
		/// eismsgnum must already be set by the caller, typically to the number the message had
		/// before archiving.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// Property names the private backing field, not the public property, so each string
			// must match a field declared above. Array order sets the column order and also the
			// positions the indexes use.
			ColumnDefinition[] columns = new ColumnDefinition[]
			{
				new ColumnDefinition("eismsgnum", DataType.Integer) {
					Property = "_eismsgnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("eismsgtypenum", DataType.Integer) {
					Property = "_eismsgtypenum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("status", DataType.Integer) {
					Property = "_status",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("obobjecttype", DataType.Integer) {
					Property = "_obobjecttype",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("obobjectid", DataType.Integer) {
					Property = "_obobjectid",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("requestblobnum", DataType.Integer) {
					Property = "_requestblobnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("responseblobnum", DataType.Integer) {
					Property = "_responseblobnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("eisclientnum", DataType.Integer) {
					Property = "_eisclientnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("batchnum", DataType.Integer) {
					Property = "_batchnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("queuedts", DataType.DateTime) {
					Property = "_queuedts",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("checkedts", DataType.DateTime) {
					Property = "_checkedts",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("sentts", DataType.DateTime) {
					Property = "_sentts",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("responsets", DataType.DateTime) {
					Property = "_responsets",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("completedts", DataType.DateTime) {
					Property = "_completedts",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("flags", DataType.Integer) {
					Property = "_flags",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};
			// Indexes refer to columns by array position: eismbsendarchive1 is eismsgnum and
			// eismbsendarchive2 is eismsgtypenum then status. Reordering the column array silently
			// changes both.
			TableDefinition tableDef = new TableDefinition("eismbsendarchive", columns, new IndexDefinition[]
			{
				new IndexDefinition("eismbsendarchive1", new ColumnDefinition[]
				{
					columns[0]
				}, DbSpace.Transaction) {
					// No column is marked primary, so this unique index is the only thing that
					// keeps eismsgnum from repeating. Inserting a second row with the same
					// eismsgnum fails here.
					IsUnique = true
				},
				new IndexDefinition("eismbsendarchive2", new ColumnDefinition[]
				{
					columns[1],
					columns[2]
				}, DbSpace.Transaction)
			}, DbSpace.Transaction, typeof(eismbsendarchive),
				"dranerel");
			// The table and both indexes are placed in DbSpace.Transaction, and the definition
			// carries typeof(eismbsendarchive) so it points back to this class.
			return tableDef;
		}

		/// <summary>
		/// A new object starts with every integer field at 0 and every timestamp at
		/// Default.ONBASE_DEFAULT_DATETIME, as set by the field initializers.
		/// </summary>
		public eismbsendarchive()
		: base()
		{}
	}
}
