/*
 * Maps rows of the wfuserfavoritesxitems table onto a DataObject. Each row pairs a wffavoritenum
 * with a favorite item type and number, plus flags. Its static definition, Columns class, setters
 * and field mapping follow the same pattern as wfuserfavorites. Here, though, no column is
 * primary, SetMaxnumKey assigns nothing, and rows are told apart only by a unique index over the
 * first three columns.
 */
using Meldanix.Data;
using System;
using System.Collections.Generic;

namespace FenteLor
{
[System.Serializable]
public sealed class wfuserfavoritesxitems : DataObject
{
	/// <summary>
	/// Uses the same column name as the key of wfuserfavorites; nothing in this class generates it,
	/// so it stays 0 unless set.
	/// </summary>
	private long _wffavoritenum;

	private long _favoriteitemtype;

	private long _favoriteitemnum;

	private long _flags;

	private static string _tableName;

	[NonSerialized]
	private static TableDefinition _tableDef = initTableDef();

	protected internal override TableDefinition GetTableDefinition()
	{
		return _tableDef;
	}

	/// <summary>
	/// WFFavorite Number.
	/// </summary>
	public long wffavoritenum
	{
		get
		{
			return _wffavoritenum;
		}
		set
		{
			setFieldIfDifferent(ref _wffavoritenum, value, "wffavoritenum");
		}
	}

	/// <summary>
	/// Favorite Item Type.
	/// </summary>
	public long favoriteitemtype
	{
		get
		{
			return _favoriteitemtype;
		}
		set
		{
			setFieldIfDifferent(ref _favoriteitemtype, value, "favoriteitemtype");
		}
	}

	/// <summary>
	/// Favorite Item Number.
	/// </summary>
	public long favoriteitemnum
	{
		get
		{
			return _favoriteitemnum;
		}
		set
		{
			setFieldIfDifferent(ref _favoriteitemnum, value, "favoriteitemnum");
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
	/// Gets the underlying database table name.
	/// </summary>
	public static string TableName
	{
		get
		{
			// Cached from the class name on first read, matching the table name in initTableDef
			// only while the class keeps its name.
			if (_tableName == null)
			{
				_tableName = typeof(wfuserfavoritesxitems).Name;
			}
			return _tableName;
		}
	}

	/// <summary>
	/// Binds the four fields by reference to their Columns entries, in definition order.
	/// </summary>
	protected override void InitializeColumns(DatabaseColumnBuilder builder)
	{
		builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
		{
			objectMapper.MapColumn(ref _wffavoritenum, Columns.WFFAVORITENUM);
			objectMapper.MapColumn(ref _favoriteitemtype, Columns.FAVORITEITEMTYPE);
			objectMapper.MapColumn(ref _favoriteitemnum, Columns.FAVORITEITEMNUM);
			objectMapper.MapColumn(ref _flags, Columns.FLAGS);
		});
	}

	/// <summary>
	/// The table declares no primary key column, and this override assigns nothing, so every value
	/// stays as the caller set it.
	/// </summary>
	public override void SetMaxnumKey(string dataSourceName)
	{
	}

	public override bool UseNonStandardKeyGeneration => false;

	internal static TableDefinition initTableDef()
	{
		ColumnDefinition[] columns = new ColumnDefinition[4]
		{
			new ColumnDefinition("wffavoritenum", DataType.Integer)
			{
				// No column here is primary or identity, and every MaxNumKey is 0.
				Property = "_wffavoritenum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition("favoriteitemtype", DataType.Integer)
			{
				Property = "_favoriteitemtype",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition("favoriteitemnum", DataType.Integer)
			{
				Property = "_favoriteitemnum",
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
			}
		};
		// The one unique index spans wffavoritenum, favoriteitemtype and favoriteitemnum. Adding
		// item type 3, number 40 twice to favorite 12 breaks it, while the same item under
		// favorite 13 is allowed. Flags is outside the index, so two rows differing only in flags
		// still collide.
		IndexDefinition[] indexes = new IndexDefinition[1]
		{
			new IndexDefinition("wfuserfavoritesxitems1", new ColumnDefinition[3]
			{
				columns[0],
				columns[1],
				columns[2]
			}, DbSpace.Data)
			{
				IsUnique = true
			}
		};
		return new TableDefinition("wfuserfavoritesxitems", columns, indexes, DbSpace.Data, typeof(wfuserfavoritesxitems), "dranerel");
	}

	public wfuserfavoritesxitems()
	{
	}

	/// <summary>
	/// Contains references to database table columns for concise use in queries.
	/// </summary>
	public static class Columns
	{
		public static readonly IntegerColumn WFFAVORITENUM = DatabaseColumn.Create<IntegerColumn>("wffavoritenum", _tableDef);

		public static readonly IntegerColumn FAVORITEITEMTYPE = DatabaseColumn.Create<IntegerColumn>("favoriteitemtype", _tableDef);

		public static readonly IntegerColumn FAVORITEITEMNUM = DatabaseColumn.Create<IntegerColumn>("favoriteitemnum", _tableDef);

		public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

		/// <summary>
		/// Declared last so the four column fields above are already set when the array is built.
		/// </summary>
		public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { WFFAVORITENUM, FAVORITEITEMTYPE, FAVORITEITEMNUM, FLAGS });
	}

	/// <summary>
	/// Contains string representations of the database table column names, for use by frameworks such as
	/// ASP.NET.
	/// </summary>
	public static class ColumnNames
	{
		/// <summary>
		/// WFFavorite Number.
		/// </summary>
		public const string WFFAVORITENUM = "wffavoritenum";

		/// <summary>
		/// Favorite Item Type.
		/// </summary>
		public const string FAVORITEITEMTYPE = "favoriteitemtype";

		/// <summary>
		/// Favorite Item Number.
		/// </summary>
		public const string FAVORITEITEMNUM = "favoriteitemnum";

		/// <summary>
		/// Flags.
		/// </summary>
		public const string FLAGS = "flags";
	}
}
}
