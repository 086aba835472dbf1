/*
 * Maps rows of the sqlookupcolumns table onto a serializable data object whose eight columns are
 * all integers, held in long fields that default to 0. A static TableDefinition, built once by
 * initTableDef, describes the columns and two indexes but marks no column as primary. The Columns
 * descriptors are created against that definition, InitializeColumns binds each field by reference
 * to its descriptor, and setters pass changes to setFieldIfDifferent along with the column name.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// Table: sqlookupcolumns
	/// </summary>
	[Serializable]
	public sealed class sqlookupcolumns : DataObject
	{
		#region Column Definitions

		/// <summary>
		/// Each descriptor is created against _tableDef under the same name used in initTableDef.
		/// Reading any of them runs the outer class's static initializer first, so the definition
		/// exists before the descriptors use it.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn QUEUENUM =
				DatabaseColumn.Create<IntegerColumn>("queuenum", _tableDef);
			public static readonly IntegerColumn KEYSETNUM =
				DatabaseColumn.Create<IntegerColumn>("keysetnum", _tableDef);
			public static readonly IntegerColumn SEQNUM =
				DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly IntegerColumn KEYTYPENUM =
				DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
			public static readonly IntegerColumn COLUMNWIDTH =
				DatabaseColumn.Create<IntegerColumn>("columnwidth", _tableDef);
			public static readonly IntegerColumn PARENTSEQNUM =
				DatabaseColumn.Create<IntegerColumn>("parentseqnum", _tableDef);
			public static readonly IntegerColumn FLAGS =
				DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn SQLOOKUPNUM =
				DatabaseColumn.Create<IntegerColumn>("sqlookupnum", _tableDef);
			/// <summary>
			/// Lists the eight columns in the same order as the cols array and the mapping
			/// delegate. Adding a column means updating all three places.
			/// </summary>
			public static readonly AllColumns All =
				DatabaseColumn.Create(new DatabaseColumn[] {QUEUENUM, KEYSETNUM, SEQNUM, KEYTYPENUM, COLUMNWIDTH, PARENTSEQNUM, FLAGS, SQLOOKUPNUM});
		}

		#endregion

		#region COLUMN NAMES

		/// <summary>
		/// Constants with the same strings that the setters and initTableDef pass as literals. A
		/// renamed column has to be changed in every copy.
		/// </summary>
		public static class ColumnNames
		{
			public const string QUEUENUM = "queuenum";
			public const string KEYSETNUM = "keysetnum";
			public const string SEQNUM = "seqnum";
			public const string KEYTYPENUM = "keytypenum";
			public const string COLUMNWIDTH = "columnwidth";
			public const string PARENTSEQNUM = "parentseqnum";
			public const string FLAGS = "flags";
			public const string SQLOOKUPNUM = "sqlookupnum";
		}

		#endregion

		#region CONSTRUCTORS
		public sqlookupcolumns()
		{
		}
		#endregion

		#region MEMBERS

		/// <summary>
		/// No field has an initializer, so a new instance holds 0 in every column until it is
		/// assigned or mapped.
		/// </summary>
		private long _queuenum;
		private long _keysetnum;
		private long _seqnum;
		private long _keytypenum;
		private long _columnwidth;
		private long _parentseqnum;
		private long _flags;
		private long _sqlookupnum;

		#endregion MEMBERS

		/// <summary>
		/// Returns the shared static definition, the same instance for every object of this type.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		#region PROPERTIES

		#region queuenum Property

		public long queuenum
		{
			get
			{
				return _queuenum;
			}
			set
			{
				// Passes the field by reference and the literal column name, which must stay equal
				// to ColumnNames.QUEUENUM. Every other setter in this class has the same shape.
				setFieldIfDifferent(ref _queuenum, value, "queuenum");
			}
		}

		#endregion

		#region keysetnum Property

		/// <summary>
		/// keyset number
		/// </summary>
		public long keysetnum
		{
			get
			{
				return _keysetnum;
			}
			set
			{
				setFieldIfDifferent(ref _keysetnum, value, "keysetnum");
			}
		}

		#endregion

		#region seqnum Property

		public long seqnum
		{
			get
			{
				return _seqnum;
			}
			set
			{
				setFieldIfDifferent(ref _seqnum, value, "seqnum");
			}
		}

		#endregion

		#region keytypenum Property

		/// <summary>
		/// key type number of a keyset
		/// </summary>
		public long keytypenum
		{
			get
			{
				return _keytypenum;
			}
			set
			{
				setFieldIfDifferent(ref _keytypenum, value, "keytypenum");
			}
		}

		#endregion

		#region columnwidth Property

		/// <summary>
		/// Column width of a particular keyset in a queue.
		/// </summary>
		public long columnwidth
		{
			get
			{
				return _columnwidth;
			}
			set
			{
				setFieldIfDifferent(ref _columnwidth, value, "columnwidth");
			}
		}

		#endregion

		#region parentseqnum Property

		/// <summary>
		/// The parent key set's sequence number. If there are no parent keysets, this equals zero.
		/// </summary>
		public long parentseqnum
		{
			get
			{
				return _parentseqnum;
			}
			set
			{
				setFieldIfDifferent(ref _parentseqnum, value, "parentseqnum");
			}
		}

		#endregion

		#region flags Property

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

		#endregion

		#region sqlookupnum Property

		public long sqlookupnum
		{
			get
			{
				return _sqlookupnum;
			}
			set
			{
				setFieldIfDifferent(ref _sqlookupnum, value, "sqlookupnum");
			}
		}

		#endregion

		#endregion PROPERTIES

		#region STATIC METHODS

		private static string _tableName = null;
		/// <summary>
		/// Derived lazily from the type name, giving "sqlookupcolumns", which matches the literal
		/// table name in initTableDef only while the class keeps that name.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(sqlookupcolumns).Name;
				}
				return _tableName;
			}
		}

		#endregion

		/// <summary>
		/// Registers a delegate that captures this instance and gives the mapper each long field by
		/// reference, paired with its descriptor in column order.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction(delegate (IDataObjectMapper objectMapper) {
				objectMapper.MapColumn(ref _queuenum, Columns.QUEUENUM);
				objectMapper.MapColumn(ref _keysetnum, Columns.KEYSETNUM);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
				objectMapper.MapColumn(ref _columnwidth, Columns.COLUMNWIDTH);
				objectMapper.MapColumn(ref _parentseqnum, Columns.PARENTSEQNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _sqlookupnum, Columns.SQLOOKUPNUM);
			});
		}

		/// <summary>
		/// The body is empty, so no key value is set by this type.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			/* Non-standard maxnum key; not handled */
		}

		/// <summary>
		/// Always false, so this table stays on the standard key path.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// The initializer calls initTableDef once, when the type is initialised, and the result is
		/// shared by all instances.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Builds eight integer column definitions whose Property strings name the backing fields.
		/// None is primary or identity, and each has MaxNumKey 0.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] cols = new ColumnDefinition[8];
			cols[0] = new ColumnDefinition("queuenum", DataType.Integer);
			cols[0].Property = "_queuenum";
			// No column here is marked primary, unlike sqbatchcustom, so this definition declares
			// no key. Rows are reached through the two indexes below.
			cols[0].IsPrimary = false;
			cols[0].IsIdentity = false;
			cols[0].MaxNumKey = 0;
			cols[1] = new ColumnDefinition("keysetnum", DataType.Integer);
			cols[1].Property = "_keysetnum";
			cols[1].IsPrimary = false;
			cols[1].IsIdentity = false;
			cols[1].MaxNumKey = 0;
			cols[2] = new ColumnDefinition("seqnum", DataType.Integer);
			cols[2].Property = "_seqnum";
			cols[2].IsPrimary = false;
			cols[2].IsIdentity = false;
			cols[2].MaxNumKey = 0;
			cols[3] = new ColumnDefinition("keytypenum", DataType.Integer);
			cols[3].Property = "_keytypenum";
			cols[3].IsPrimary = false;
			cols[3].IsIdentity = false;
			cols[3].MaxNumKey = 0;
			cols[4] = new ColumnDefinition("columnwidth", DataType.Integer);
			cols[4].Property = "_columnwidth";
			cols[4].IsPrimary = false;
			cols[4].IsIdentity = false;
			cols[4].MaxNumKey = 0;
			cols[5] = new ColumnDefinition("parentseqnum", DataType.Integer);
			cols[5].Property = "_parentseqnum";
			cols[5].IsPrimary = false;
			cols[5].IsIdentity = false;
			cols[5].MaxNumKey = 0;
			cols[6] = new ColumnDefinition("flags", DataType.Integer);
			cols[6].Property = "_flags";
			cols[6].IsPrimary = false;
			cols[6].IsIdentity = false;
			cols[6].MaxNumKey = 0;
			cols[7] = new ColumnDefinition("sqlookupnum", DataType.Integer);
			cols[7].Property = "_sqlookupnum";
			cols[7].IsPrimary = false;
			cols[7].IsIdentity = false;
			cols[7].MaxNumKey = 0;
			// The array size must equal the number of indexes filled in below. Two are declared,
			// so adding a third means enlarging it.
			IndexDefinition[] indx = new IndexDefinition[2];
			// This index covers queuenum followed by keysetnum, so lookups by queue, or by queue
			// and keyset, can use it. It reuses the ColumnDefinition objects from cols.
			indx[0] = new IndexDefinition("sqlookupcolumns1", new ColumnDefinition[] {cols[0], cols[1]}, DbSpace.INDEXNAMES);
			// A separate single-column index on sqlookupnum, built on cols[7], so rows can also be
			// found by that number alone.
			indx[1] = new IndexDefinition("sqlookupcolumns2", new ColumnDefinition[] {cols[7]}, DbSpace.INDEXNAMES);
			// The literal table name and class type given here bind this definition to
			// sqlookupcolumns. The name should stay in step with TableName.
			return new TableDefinition("sqlookupcolumns", cols, indx, DbSpace.INDEXNAMES, typeof(FenteLor.sqlookupcolumns), "dranerel");
		}

	} // FenteLor.sqlookupcolumns
} // FenteLor
