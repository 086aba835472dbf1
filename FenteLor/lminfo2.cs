/*
 * Maps one row of the lminfo2 table, which holds a license type, a shut-off DateTime, a hash
 * string, flags and a crypto type. initTableDef builds the static table definition, and Columns
 * creates column objects against it. GetTableDefinition returns that definition, and
 * InitializeColumns binds each private field to its column. Unlike lmevrecorder, this class
 * generates no key. Unlike lminfo, its unique index covers licensetype alone, so the table holds
 * at most one row per license type.
 */
using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;


namespace FenteLor
{
	    [Serializable]
	public sealed class lminfo2 : DataObject
	{
		/// <summary>
		/// Shared by all instances and built in the static initializer, before the Columns fields
		/// that depend on it are created.
		/// </summary>
		[NonSerialized]
		new private static TableDefinition _tableDef = initTableDef();
		
		public static class Columns
		{
			public readonly static IntegerColumn LICENSETYPE = DatabaseColumn.Create<IntegerColumn>("licensetype", _tableDef);
			public readonly static DateTimeColumn SHUTOFFTIME = DatabaseColumn.Create<DateTimeColumn>("shutofftime", _tableDef);
			public readonly static CharColumn HASHCODE = DatabaseColumn.Create<CharColumn>("hashcode", _tableDef);
			public readonly static IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public readonly static IntegerColumn CRYPTOTYPE = DatabaseColumn.Create<IntegerColumn>("cryptotype", _tableDef);
			/// <summary>
			/// Five columns in the same order as initTableDef and the map action; these lists must
			/// change together.
			/// </summary>
			public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				LICENSETYPE,
				SHUTOFFTIME,
				HASHCODE,
				FLAGS,
				CRYPTOTYPE
			});
		}
		public static class ColumnNames
		{
			public const string LICENSETYPE = "licensetype";
			public const string SHUTOFFTIME = "shutofftime";
			public const string HASHCODE = "hashcode";
			public const string FLAGS = "flags";
			public const string CRYPTOTYPE = "cryptotype";
		}
		private long _licensetype;
		/// <summary>
		/// The DateTime and string fields start at library default values rather than
		/// default(DateTime) or null; the long fields start at zero.
		/// </summary>
		private DateTime _shutofftime = Default.ONBASE_DEFAULT_DATETIME;
		private string _hashcode = Default.ONBASE_DEFAULT_STRING;
		private long _flags;
		private long _cryptotype;
		
		static private string _tableName;
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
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
		public DateTime shutofftime
		{
			get
			{
				return _shutofftime;
			}
			set
			{
				setFieldIfDifferent(ref _shutofftime, value, "shutofftime");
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
				// Caches the type name on first read; "lminfo2" matches the table name given to
				// TableDefinition.
				if (null == _tableName)
				{
					_tableName = typeof(lminfo2).Name;
				}
				return _tableName;
			}
		}
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The five MapColumn calls bind fields by reference in column order, so loaded values
			// are written directly into the fields without passing through the setters.
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref _licensetype, Columns.LICENSETYPE);
				objectMapper.MapColumn(ref _shutofftime, Columns.SHUTOFFTIME);
				objectMapper.MapColumn(ref _hashcode, Columns.HASHCODE);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _cryptotype, Columns.CRYPTOTYPE);
			});
		}
		
		/// <summary>
		/// Left empty because no column here is primary or has a MaxNumKey; licensetype comes from
		/// the caller and must not repeat across rows.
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
			ColumnDefinition[] columnDefinitions = new ColumnDefinition[5];
			// licensetype is not a primary key, but it is the only column of the unique index
			// below.
			columnDefinitions[0] = new ColumnDefinition("licensetype", DataType.INTEGER);
			columnDefinitions[0].Property = "_licensetype";
			columnDefinitions[0].IsPrimary = false;
			columnDefinitions[0].IsIdentity = false;
			columnDefinitions[0].MaxNumKey = 0;
			// The only DATETIME column in these tables; it maps to the DateTime field shutofftime.
			columnDefinitions[1] = new ColumnDefinition("shutofftime", DataType.DATETIME);
			columnDefinitions[1].Property = "_shutofftime";
			columnDefinitions[1].IsPrimary = false;
			columnDefinitions[1].IsIdentity = false;
			columnDefinitions[1].MaxNumKey = 0;
			// CHAR with length 100, the same size as hashcode in lminfo.
			columnDefinitions[2] = new ColumnDefinition("hashcode", DataType.CHAR, 100);
			columnDefinitions[2].Property = "_hashcode";
			columnDefinitions[2].IsPrimary = false;
			columnDefinitions[2].IsIdentity = false;
			columnDefinitions[2].MaxNumKey = 0;
			columnDefinitions[3] = new ColumnDefinition("flags", DataType.INTEGER);
			columnDefinitions[3].Property = "_flags";
			columnDefinitions[3].IsPrimary = false;
			columnDefinitions[3].IsIdentity = false;
			columnDefinitions[3].MaxNumKey = 0;
			columnDefinitions[4] = new ColumnDefinition("cryptotype", DataType.INTEGER);
			columnDefinitions[4].Property = "_cryptotype";
			columnDefinitions[4].IsPrimary = false;
			columnDefinitions[4].IsIdentity = false;
			columnDefinitions[4].MaxNumKey = 0;
			IndexDefinition[] indexes = new IndexDefinition[1];
			// The index name is the table name followed by 1, as in the sibling tables. Because
			// IsUnique is set, saving a second row with an existing licensetype, say 3, conflicts
			// with the first row.
			indexes[0] = new IndexDefinition("lminfo21", new ColumnDefinition[] {
				columnDefinitions[0]
			}, DbSpace.Subscription);
			indexes[0].IsUnique = true;
			return new TableDefinition("lminfo2", columnDefinitions, indexes, DbSpace.Subscription, typeof(lminfo2), "dranerel");
		}
	}
}
