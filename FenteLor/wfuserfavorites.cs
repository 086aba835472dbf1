/*
 * Maps a row of the wfuserfavorites table onto a DataObject with one private field per column: a
 * favorite name, member type and number, icon, sequence, flags and cqnum. As in wfuserevents,
 * initTableDef builds the shared static definition once and the Columns class derives its query
 * columns from it. Setters pass changes to setFieldIfDifferent, InitializeColumns binds fields to
 * columns, and SetMaxnumKey fills a zero key from KeyGenerator. Here the key column is not an
 * identity column, and both indexes are unique.
 */
using Meldanix.Data;
using FenteLor;
using System;
using System.Collections.Generic;

namespace FenteLor
{
[System.Serializable]
public sealed class wfuserfavorites : DataObject
{
	private long _wffavoritenum;

	/// <summary>
	/// Starts at the shared default string from Common.Default; initTableDef gives this column a
	/// fixed length of 255.
	/// </summary>
	private string _favoritename = Common.Default.ONBASE_DEFAULT_STRING;

	private long _membertype;

	private long _membernum;

	private long _iconnum;

	private long _seqnum;

	private long _flags;

	private long _cqnum;

	private static string _tableName;

	[NonSerialized]
	private static TableDefinition _tableDef = initTableDef();

	protected internal override TableDefinition GetTableDefinition()
	{
		return _tableDef;
	}

	/// <summary>
	/// Wfuserfavorite Number.
	/// </summary>
	public long wffavoritenum
	{
		get
		{
			return _wffavoritenum;
		}
		// Setting a nonzero value here keeps SetMaxnumKey from replacing it, and the unique index
		// wfuserfavorites1 then rejects a value already present in the table.
		set
		{
			setFieldIfDifferent(ref _wffavoritenum, value, "wffavoritenum");
		}
	}

	/// <summary>
	/// Name of the Favorite.
	/// </summary>
	public string favoritename
	{
		get
		{
			return _favoritename;
		}
		set
		{
			setFieldIfDifferent(ref _favoritename, value, "favoritename");
		}
	}

	/// <summary>
	/// Type of Item.
	/// </summary>
	public long membertype
	{
		get
		{
			return _membertype;
		}
		set
		{
			setFieldIfDifferent(ref _membertype, value, "membertype");
		}
	}

	/// <summary>
	/// Member Number.
	/// </summary>
	public long membernum
	{
		get
		{
			return _membernum;
		}
		set
		{
			setFieldIfDifferent(ref _membernum, value, "membernum");
		}
	}

	/// <summary>
	/// Icon Number.
	/// </summary>
	public long iconnum
	{
		get
		{
			return _iconnum;
		}
		set
		{
			setFieldIfDifferent(ref _iconnum, value, "iconnum");
		}
	}

	/// <summary>
	/// Sequence Number.
	/// </summary>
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

	/// <summary>
	/// Flags.
	/// </summary>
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
	/// Custom Query Number.
	/// </summary>
	public long cqnum
	{
		get
		{
			return _cqnum;
		}
		set
		{
			setFieldIfDifferent(ref _cqnum, value, "cqnum");
		}
	}

	/// <summary>
	/// Gets the underlying database table name.
	/// </summary>
	public static string TableName
	{
		get
		{
			// Cached from the class name on first read; it matches the table name in initTableDef
			// only while the class keeps its name.
			if (_tableName == null)
			{
				_tableName = typeof(wfuserfavorites).Name;
			}
			return _tableName;
		}
	}

	/// <summary>
	/// Binds each of the 8 fields by reference to its Columns entry, in the same order as
	/// initTableDef.
	/// </summary>
	protected override void InitializeColumns(DatabaseColumnBuilder builder)
	{
		builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
		{
			objectMapper.MapColumn(ref _wffavoritenum, Columns.WFFAVORITENUM);
			objectMapper.MapColumn(ref _favoritename, Columns.FAVORITENAME);
			objectMapper.MapColumn(ref _membertype, Columns.MEMBERTYPE);
			objectMapper.MapColumn(ref _membernum, Columns.MEMBERNUM);
			objectMapper.MapColumn(ref _iconnum, Columns.ICONNUM);
			objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
			objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			objectMapper.MapColumn(ref _cqnum, Columns.CQNUM);
		});
	}

	/// <summary>
	/// Generates a key from the WFFavoriteNum legacy key only while wffavoritenum is 0; a favorite
	/// created with key 12 keeps 12.
	/// </summary>
	public override void SetMaxnumKey(string dataSourceName)
	{
		if (wffavoritenum == 0)
		{
			wffavoritenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.WFFavoriteNum);
		}
	}

	public override bool UseNonStandardKeyGeneration => false;

	internal static TableDefinition initTableDef()
	{
		ColumnDefinition[] columns = new ColumnDefinition[8]
		{
			new ColumnDefinition("wffavoritenum", DataType.Integer)
			{
				// Primary key, but unlike wfusereventsnum not an identity column; the only
				// assignment of it in this class is in SetMaxnumKey. It is the only column with a
				// nonzero MaxNumKey.
				Property = "_wffavoritenum",
				IsPrimary = true,
				IsIdentity = false,
				MaxNumKey = 706
			},
			new ColumnDefinition("favoritename", DataType.StringFixedLength, 255L)
			{
				Property = "_favoritename",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition("membertype", DataType.Integer)
			{
				Property = "_membertype",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition("membernum", DataType.Integer)
			{
				Property = "_membernum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition("iconnum", DataType.Integer)
			{
				Property = "_iconnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition("seqnum", DataType.Integer)
			{
				Property = "_seqnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition("flags", DataType.Integer)
			{
				Property = "_flags",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition("cqnum", DataType.Integer)
			{
				Property = "_cqnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			}
		};
		// Position 0 is wffavoritenum, 2 is membertype and 3 is membernum. Both indexes are
		// unique. Because the second one adds the key to member type and number, the same member,
		// for example type 2 number 40, may appear under favorites 12 and 13, but not twice under
		// 12.
		IndexDefinition[] indexes = new IndexDefinition[2]
		{
			new IndexDefinition("wfuserfavorites1", new ColumnDefinition[1]
			{
				columns[0]
			}, DbSpace.Data)
			{
				IsUnique = true
			},
			new IndexDefinition("wfuserfavorites2", new ColumnDefinition[3]
			{
				columns[2],
				columns[3],
				columns[0]
			}, DbSpace.Data)
			{
				IsUnique = true
			}
		};
		// The name string here must read as TableName and the index prefixes do, since nothing
		// derives one from the other.
		return new TableDefinition("wfuserfavorites", columns, indexes, DbSpace.Data, typeof(wfuserfavorites), "dranerel");
	}

	/// <summary>
	/// Leaves the key at 0 so that SetMaxnumKey will assign one.
	/// </summary>
	public wfuserfavorites()
	{
	}

	/// <summary>
	/// Contains references to database table columns for concise use in queries.
	/// </summary>
	public static class Columns
	{
		/// <summary>
		/// Reading this class first runs the outer type's static initialization, so _tableDef is
		/// built before these lookups by name.
		/// </summary>
		public static readonly IntegerColumn WFFAVORITENUM = DatabaseColumn.Create<IntegerColumn>("wffavoritenum", _tableDef);

		public static readonly CharColumn FAVORITENAME = DatabaseColumn.Create<CharColumn>("favoritename", _tableDef);

		public static readonly IntegerColumn MEMBERTYPE = DatabaseColumn.Create<IntegerColumn>("membertype", _tableDef);

		public static readonly IntegerColumn MEMBERNUM = DatabaseColumn.Create<IntegerColumn>("membernum", _tableDef);

		public static readonly IntegerColumn ICONNUM = DatabaseColumn.Create<IntegerColumn>("iconnum", _tableDef);

		public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);

		public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

		public static readonly IntegerColumn CQNUM = DatabaseColumn.Create<IntegerColumn>("cqnum", _tableDef);

		/// <summary>
		/// Declared after the eight column fields so their values are already set when this array
		/// is built.
		/// </summary>
		public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { WFFAVORITENUM, FAVORITENAME, MEMBERTYPE, MEMBERNUM, ICONNUM, SEQNUM, FLAGS, CQNUM });
	}

	/// <summary>
	/// Contains string representations of the database table column names, for use by frameworks such as
	/// ASP.NET.
	/// </summary>
	public static class ColumnNames
	{
		/// <summary>
		/// Wfuserfavorite Number.
		/// </summary>
		public const string WFFAVORITENUM = "wffavoritenum";

		/// <summary>
		/// Name of the Favorite.
		/// </summary>
		public const string FAVORITENAME = "favoritename";

		/// <summary>
		/// Type of Item.
		/// </summary>
		public const string MEMBERTYPE = "membertype";

		/// <summary>
		/// Member Number.
		/// </summary>
		public const string MEMBERNUM = "membernum";

		/// <summary>
		/// Icon Number.
		/// </summary>
		public const string ICONNUM = "iconnum";

		/// <summary>
		/// Sequence Number.
		/// </summary>
		public const string SEQNUM = "seqnum";

		/// <summary>
		/// Flags.
		/// </summary>
		public const string FLAGS = "flags";

		/// <summary>
		/// Custom Query Number.
		/// </summary>
		public const string CQNUM = "cqnum";
	}
}
}
