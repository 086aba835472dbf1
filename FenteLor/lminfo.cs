/*
 * Maps one row of the lminfo table, which has ten columns: lmevrecordernum, licensetype,
 * objecttype, transactionkey, usagecount, lastaddlognum, lastsublognum, hashcode, flags and
 * cryptotype. It follows the same pattern as its sibling classes. initTableDef builds the static
 * definition, Columns creates column objects against it, GetTableDefinition exposes it, and
 * InitializeColumns binds each private field to its column. No column is primary and no key is
 * generated here; instead, a unique index over the first four columns keeps rows apart. Every
 * column name is written in several places, and all of them must stay in step.
 */
using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;


namespace FenteLor
{
	    [Serializable]
	public sealed class lminfo : DataObject
	{
		[NonSerialized]
		new private static TableDefinition _tableDef = initTableDef();
		
		public static class Columns
		{
			public readonly static IntegerColumn LMEVRECORDERNUM = DatabaseColumn.Create<IntegerColumn>("lmevrecordernum", _tableDef);
			public readonly static IntegerColumn LICENSETYPE = DatabaseColumn.Create<IntegerColumn>("licensetype", _tableDef);
			public readonly static IntegerColumn OBJECTTYPE = DatabaseColumn.Create<IntegerColumn>("objecttype", _tableDef);
			public readonly static IntegerColumn TRANSACTIONKEY = DatabaseColumn.Create<IntegerColumn>("transactionkey", _tableDef);
			public readonly static IntegerColumn USAGECOUNT = DatabaseColumn.Create<IntegerColumn>("usagecount", _tableDef);
			public readonly static IntegerColumn LASTADDLOGNUM = DatabaseColumn.Create<IntegerColumn>("lastaddlognum", _tableDef);
			public readonly static IntegerColumn LASTSUBLOGNUM = DatabaseColumn.Create<IntegerColumn>("lastsublognum", _tableDef);
			public readonly static CharColumn HASHCODE = DatabaseColumn.Create<CharColumn>("hashcode", _tableDef);
			public readonly static IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public readonly static IntegerColumn CRYPTOTYPE = DatabaseColumn.Create<IntegerColumn>("cryptotype", _tableDef);
			/// <summary>
			/// Ten columns in the same order as initTableDef and the map action; adding or removing
			/// a column means editing all three lists, ColumnNames and the fields.
			/// </summary>
			public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				LMEVRECORDERNUM,
				LICENSETYPE,
				OBJECTTYPE,
				TRANSACTIONKEY,
				USAGECOUNT,
				LASTADDLOGNUM,
				LASTSUBLOGNUM,
				HASHCODE,
				FLAGS,
				CRYPTOTYPE
			});
		}
		public static class ColumnNames
		{
			public const string LMEVRECORDERNUM = "lmevrecordernum";
			public const string LICENSETYPE = "licensetype";
			public const string OBJECTTYPE = "objecttype";
			public const string TRANSACTIONKEY = "transactionkey";
			public const string USAGECOUNT = "usagecount";
			public const string LASTADDLOGNUM = "lastaddlognum";
			public const string LASTSUBLOGNUM = "lastsublognum";
			public const string HASHCODE = "hashcode";
			public const string FLAGS = "flags";
			public const string CRYPTOTYPE = "cryptotype";
		}
		/// <summary>
		/// lmevrecordernum is an ordinary column here, not a key. It keeps whatever value the
		/// caller or the mapper gives it and is zero by default.
		/// </summary>
		private long _lmevrecordernum;
		private long _licensetype;
		private long _objecttype;
		private long _transactionkey;
		private long _usagecount;
		private long _lastaddlognum;
		private long _lastsublognum;
		/// <summary>
		/// Only hashcode starts at the library default string; every other field is a long that
		/// starts at zero.
		/// </summary>
		private string _hashcode = Default.ONBASE_DEFAULT_STRING;
		private long _flags;
		private long _cryptotype;
		
		static private string _tableName;
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		public long lmevrecordernum
		{
			get
			{
				return _lmevrecordernum;
			}
			set
			{
				// Each setter passes its own column name, which matches the constant in
				// ColumnNames.
				setFieldIfDifferent(ref _lmevrecordernum, value, "lmevrecordernum");
			}
		}
		public long licensetype
		{
			get
			{
				return _licensetype;
			}
			set
			{
				setFieldIfDifferent(ref _licensetype, value, "licensetype");
			}
		}
		public long objecttype
		{
			get
			{
				return _objecttype;
			}
			set
			{
				setFieldIfDifferent(ref _objecttype, value, "objecttype");
			}
		}
		public long transactionkey
		{
			get
			{
				return _transactionkey;
			}
			set
			{
				setFieldIfDifferent(ref _transactionkey, value, "transactionkey");
			}
		}
		public long usagecount
		{
			get
			{
				return _usagecount;
			}
			set
			{
				setFieldIfDifferent(ref _usagecount, value, "usagecount");
			}
		}
		public long lastaddlognum
		{
			get
			{
				return _lastaddlognum;
			}
			set
			{
				setFieldIfDifferent(ref _lastaddlognum, value, "lastaddlognum");
			}
		}
		public long lastsublognum
		{
			get
			{
				return _lastsublognum;
			}
			set
			{
				setFieldIfDifferent(ref _lastsublognum, value, "lastsublognum");
			}
		}
		public string hashcode
		{
			get
			{
				return _hashcode;
			}
			set
			{
				setFieldIfDifferent(ref _hashcode, value, "hashcode");
			}
		}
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
		public long cryptotype
		{
			get
			{
				return _cryptotype;
			}
			set
			{
				setFieldIfDifferent(ref _cryptotype, value, "cryptotype");
			}
		}
		/// <summary>
		/// The name to use for this table in SQL queries.
		/// </summary>
		static public new string TableName
		{
			get
			{
				// Caches the type name on first read; it equals the "lminfo" table name passed to
				// TableDefinition, so queries built from TableName address the same table.
				if (null == _tableName)
				{
					_tableName = typeof(lminfo).Name;
				}
				return _tableName;
			}
		}
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The ten MapColumn calls bind fields by reference in column order, so loaded values
			// land directly in the fields and bypass the setters.
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref _lmevrecordernum, Columns.LMEVRECORDERNUM);
				objectMapper.MapColumn(ref _licensetype, Columns.LICENSETYPE);
				objectMapper.MapColumn(ref _objecttype, Columns.OBJECTTYPE);
				objectMapper.MapColumn(ref _transactionkey, Columns.TRANSACTIONKEY);
				objectMapper.MapColumn(ref _usagecount, Columns.USAGECOUNT);
				objectMapper.MapColumn(ref _lastaddlognum, Columns.LASTADDLOGNUM);
				objectMapper.MapColumn(ref _lastsublognum, Columns.LASTSUBLOGNUM);
				objectMapper.MapColumn(ref _hashcode, Columns.HASHCODE);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _cryptotype, Columns.CRYPTOTYPE);
			});
		}
		
		/// <summary>
		/// Left empty because no column here is primary or carries a MaxNumKey, so there is no key
		/// to generate and lmevrecordernum keeps the value already assigned.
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
		
		
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columnDefinitions = new ColumnDefinition[10];
			// The four integer columns lmevrecordernum, licensetype, objecttype and transactionkey
			// form the unique index below; every column in this table has IsPrimary false and
			// MaxNumKey zero.
			columnDefinitions[0] = new ColumnDefinition("lmevrecordernum", DataType.INTEGER);
			columnDefinitions[0].Property = "_lmevrecordernum";
			columnDefinitions[0].IsPrimary = false;
			columnDefinitions[0].IsIdentity = false;
			columnDefinitions[0].MaxNumKey = 0;
			columnDefinitions[1] = new ColumnDefinition("licensetype", DataType.INTEGER);
			columnDefinitions[1].Property = "_licensetype";
			columnDefinitions[1].IsPrimary = false;
			columnDefinitions[1].IsIdentity = false;
			columnDefinitions[1].MaxNumKey = 0;
			columnDefinitions[2] = new ColumnDefinition("objecttype", DataType.INTEGER);
			columnDefinitions[2].Property = "_objecttype";
			columnDefinitions[2].IsPrimary = false;
			columnDefinitions[2].IsIdentity = false;
			columnDefinitions[2].MaxNumKey = 0;
			columnDefinitions[3] = new ColumnDefinition("transactionkey", DataType.INTEGER);
			columnDefinitions[3].Property = "_transactionkey";
			columnDefinitions[3].IsPrimary = false;
			columnDefinitions[3].IsIdentity = false;
			columnDefinitions[3].MaxNumKey = 0;
			columnDefinitions[4] = new ColumnDefinition("usagecount", DataType.INTEGER);
			columnDefinitions[4].Property = "_usagecount";
			columnDefinitions[4].IsPrimary = false;
			columnDefinitions[4].IsIdentity = false;
			columnDefinitions[4].MaxNumKey = 0;
			columnDefinitions[5] = new ColumnDefinition("lastaddlognum", DataType.INTEGER);
			columnDefinitions[5].Property = "_lastaddlognum";
			columnDefinitions[5].IsPrimary = false;
			columnDefinitions[5].IsIdentity = false;
			columnDefinitions[5].MaxNumKey = 0;
			columnDefinitions[6] = new ColumnDefinition("lastsublognum", DataType.INTEGER);
			columnDefinitions[6].Property = "_lastsublognum";
			columnDefinitions[6].IsPrimary = false;
			columnDefinitions[6].IsIdentity = false;
			columnDefinitions[6].MaxNumKey = 0;
			// hashcode is CHAR with length 100, the only non-integer column in the table.
			columnDefinitions[7] = new ColumnDefinition("hashcode", DataType.CHAR, 100);
			columnDefinitions[7].Property = "_hashcode";
			columnDefinitions[7].IsPrimary = false;
			columnDefinitions[7].IsIdentity = false;
			columnDefinitions[7].MaxNumKey = 0;
			columnDefinitions[8] = new ColumnDefinition("flags", DataType.INTEGER);
			columnDefinitions[8].Property = "_flags";
			columnDefinitions[8].IsPrimary = false;
			columnDefinitions[8].IsIdentity = false;
			columnDefinitions[8].MaxNumKey = 0;
			columnDefinitions[9] = new ColumnDefinition("cryptotype", DataType.INTEGER);
			columnDefinitions[9].Property = "_cryptotype";
			columnDefinitions[9].IsPrimary = false;
			columnDefinitions[9].IsIdentity = false;
			columnDefinitions[9].MaxNumKey = 0;
			IndexDefinition[] indexes = new IndexDefinition[1];
			// The index is unique over all four columns together. Two rows may share
			// lmevrecordernum if they differ in licensetype, objecttype or transactionkey. For
			// example, (5, 1, 2, 3) and (5, 1, 2, 4) can coexist, but a second (5, 1, 2, 3)
			// violates the index.
			indexes[0] = new IndexDefinition("lminfo1", new ColumnDefinition[] {
				columnDefinitions[0],
				columnDefinitions[1],
				columnDefinitions[2],
				columnDefinitions[3]
			}, DbSpace.Subscription);
			indexes[0].IsUnique = true;
			// The table name must equal TableName, which is the class name, so that queries and
			// this definition agree.
			return new TableDefinition("lminfo", columnDefinitions, indexes, DbSpace.Subscription, typeof(lminfo), "dranerel");
		}
	}
}
