/*
 * Maps one row of the wfuserevents table onto a DataObject from Meldanix.Data, with one long,
 * DateTime or string field for each column. When the type is first used, initTableDef builds a
 * single static table definition listing 17 columns and four indexes. GetTableDefinition hands
 * that definition to the base class, and the nested Columns class builds its query column objects
 * from the same definition. Each property setter passes its change, with the column name, to
 * setFieldIfDifferent, and InitializeColumns binds each private field to its column object.
 * SetMaxnumKey fills the primary key from KeyGenerator only while it is still zero.
 */
using Meldanix.Data;
using FenteLor;
using System;
using System.Collections.Generic;

namespace FenteLor
{
/// <summary>
/// Instances are serializable, so the private column fields below travel with the object; the
/// static table name and definition belong to the type, not to any instance.
/// </summary>
[System.Serializable]
public sealed class wfuserevents : DataObject
{
	/// <summary>
	/// Primary key of the row; the value 0 is what SetMaxnumKey takes to mean that no key has been
	/// assigned yet.
	/// </summary>
	private long _wfusereventsnum;

	private long _lcnum;

	private long _statenum;

	private long _itemnum;

	private long _usernum;

	private long _registernum;

	private long _objectnum;

	private long _objecttype;

	/// <summary>
	/// Starts at the shared default date from Common.Default rather than the DateTime default, and
	/// keeps it unless logdate is set.
	/// </summary>
	private DateTime _logdate = Common.Default.ONBASE_DEFAULT_DATETIME;

	/// <summary>
	/// Starts at the shared default string from Common.Default; initTableDef declares this column
	/// as fixed-length text of 200.
	/// </summary>
	private string _messagetext = Common.Default.ONBASE_DEFAULT_STRING;

	private long _actionnum;

	private long _subactionnum;

	private long _severityflag;

	private long _tracelvl;

	private long _extrainfo1;

	private long _extrainfo2;

	private long _flags;

	/// <summary>
	/// Filled lazily by the TableName getter and then reused.
	/// </summary>
	private static string _tableName;

	/// <summary>
	/// Built by initTableDef during static initialization of the type, so it already exists before
	/// GetTableDefinition or any Columns field reads it.
	/// </summary>
	[NonSerialized]
	private static TableDefinition _tableDef = initTableDef();

	/// <summary>
	/// Returns the one shared definition, so every instance reports the same columns and indexes.
	/// </summary>
	protected internal override TableDefinition GetTableDefinition()
	{
		return _tableDef;
	}

	/// <summary>
	/// Wfuserevents Number.
	/// </summary>
	public long wfusereventsnum
	{
		get
		{
			return _wfusereventsnum;
		}
		// Every setter in this class follows this pattern: it passes the field by reference, the
		// new value and the column name to setFieldIfDifferent rather than assigning the field
		// itself. The name string is the same one used in initTableDef and ColumnNames.
		set
		{
			setFieldIfDifferent(ref _wfusereventsnum, value, "wfusereventsnum");
		}
	}

	/// <summary>
	/// Lifecycle number.
	/// </summary>
	public long lcnum
	{
		get
		{
			return _lcnum;
		}
		set
		{
			setFieldIfDifferent(ref _lcnum, value, "lcnum");
		}
	}

	/// <summary>
	/// StateNum.
	/// </summary>
	public long statenum
	{
		get
		{
			return _statenum;
		}
		set
		{
			setFieldIfDifferent(ref _statenum, value, "statenum");
		}
	}

	/// <summary>
	/// Item Number.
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
	/// Usernum.
	/// </summary>
	public long usernum
	{
		get
		{
			return _usernum;
		}
		set
		{
			setFieldIfDifferent(ref _usernum, value, "usernum");
		}
	}

	/// <summary>
	/// RegisterNum.
	/// </summary>
	public long registernum
	{
		get
		{
			return _registernum;
		}
		set
		{
			setFieldIfDifferent(ref _registernum, value, "registernum");
		}
	}

	/// <summary>
	/// Workflow Object ID.
	/// </summary>
	public long objectnum
	{
		get
		{
			return _objectnum;
		}
		set
		{
			setFieldIfDifferent(ref _objectnum, value, "objectnum");
		}
	}

	/// <summary>
	/// Workflow Object Type.
	/// </summary>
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

	/// <summary>
	/// Timestamp.
	/// </summary>
	public DateTime logdate
	{
		get
		{
			return _logdate;
		}
		set
		{
			setFieldIfDifferent(ref _logdate, value, "logdate");
		}
	}

	/// <summary>
	/// Event Message.
	/// </summary>
	public string messagetext
	{
		get
		{
			return _messagetext;
		}
		set
		{
			setFieldIfDifferent(ref _messagetext, value, "messagetext");
		}
	}

	/// <summary>
	/// ActionNum.
	/// </summary>
	public long actionnum
	{
		get
		{
			return _actionnum;
		}
		set
		{
			setFieldIfDifferent(ref _actionnum, value, "actionnum");
		}
	}

	/// <summary>
	/// SubactionNum.
	/// </summary>
	public long subactionnum
	{
		get
		{
			return _subactionnum;
		}
		set
		{
			setFieldIfDifferent(ref _subactionnum, value, "subactionnum");
		}
	}

	/// <summary>
	/// SeverityFlag.
	/// </summary>
	public long severityflag
	{
		get
		{
			return _severityflag;
		}
		set
		{
			setFieldIfDifferent(ref _severityflag, value, "severityflag");
		}
	}

	/// <summary>
	/// Trace Level.
	/// </summary>
	public long tracelvl
	{
		get
		{
			return _tracelvl;
		}
		set
		{
			setFieldIfDifferent(ref _tracelvl, value, "tracelvl");
		}
	}

	/// <summary>
	/// ExtraInfo1.
	/// </summary>
	public long extrainfo1
	{
		get
		{
			return _extrainfo1;
		}
		set
		{
			setFieldIfDifferent(ref _extrainfo1, value, "extrainfo1");
		}
	}

	/// <summary>
	/// ExtraInfo2.
	/// </summary>
	public long extrainfo2
	{
		get
		{
			return _extrainfo2;
		}
		set
		{
			setFieldIfDifferent(ref _extrainfo2, value, "extrainfo2");
		}
	}

	/// <summary>
	/// Processing Flags.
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
			// Computed from the class name on first read and cached. It yields the same text that
			// initTableDef passes to TableDefinition, but the two are written separately, so
			// renaming the class changes this value and not the definition. Two first reads at the
			// same moment both store the same string.
			if (_tableName == null)
			{
				_tableName = typeof(wfuserevents).Name;
			}
			return _tableName;
		}
	}

	/// <summary>
	/// Registers a delegate that the base class later runs with a mapper. Adding a column therefore
	/// takes a field, a ColumnDefinition, a Columns entry, a ColumnNames constant and a MapColumn
	/// line here.
	/// </summary>
	protected override void InitializeColumns(DatabaseColumnBuilder builder)
	{
		builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
		{
			// MapColumn calls follow the column order of initTableDef and take each field by
			// reference, so the mapper reads and writes the private field itself, bypassing the
			// property setter.
			objectMapper.MapColumn(ref _wfusereventsnum, Columns.WFUSEREVENTSNUM);
			objectMapper.MapColumn(ref _lcnum, Columns.LCNUM);
			objectMapper.MapColumn(ref _statenum, Columns.STATENUM);
			objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
			objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
			objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
			objectMapper.MapColumn(ref _objectnum, Columns.OBJECTNUM);
			objectMapper.MapColumn(ref _objecttype, Columns.OBJECTTYPE);
			objectMapper.MapColumn(ref _logdate, Columns.LOGDATE);
			objectMapper.MapColumn(ref _messagetext, Columns.MESSAGETEXT);
			objectMapper.MapColumn(ref _actionnum, Columns.ACTIONNUM);
			objectMapper.MapColumn(ref _subactionnum, Columns.SUBACTIONNUM);
			objectMapper.MapColumn(ref _severityflag, Columns.SEVERITYFLAG);
			objectMapper.MapColumn(ref _tracelvl, Columns.TRACELVL);
			objectMapper.MapColumn(ref _extrainfo1, Columns.EXTRAINFO1);
			objectMapper.MapColumn(ref _extrainfo2, Columns.EXTRAINFO2);
			objectMapper.MapColumn(ref _flags, Columns.FLAGS);
		});
	}

	/// <summary>
	/// Assigns a key only while wfusereventsnum is 0. An object with key 0 gets the value from
	/// KeyGenerator.GenerateLegacyKey for the given data source and the WFUserEventsNum legacy key.
	/// An object already holding 57 keeps 57. The assignment goes through the property, so it
	/// reaches setFieldIfDifferent like any other change.
	/// </summary>
	public override void SetMaxnumKey(string dataSourceName)
	{
		if (wfusereventsnum == 0)
		{
			wfusereventsnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.WFUserEventsNum);
		}
	}

	/// <summary>
	/// Fixed at false for this type; the only key assignment in this class is in SetMaxnumKey
	/// above.
	/// </summary>
	public override bool UseNonStandardKeyGeneration => false;

	/// <summary>
	/// Builds the definition once, with 17 columns in the same order as the fields, the mapping and
	/// Columns.All, plus four indexes that pick columns by array position.
	/// </summary>
	internal static TableDefinition initTableDef()
	{
		ColumnDefinition[] columns = new ColumnDefinition[17]
		{
			new ColumnDefinition("wfusereventsnum", DataType.Integer)
			{
				// Property names the private field behind the column. Only this primary key column
				// is marked primary and identity and carries a nonzero MaxNumKey; every other
				// column sets false, false and 0.
				Property = "_wfusereventsnum",
				IsPrimary = true,
				IsIdentity = true,
				MaxNumKey = 236
			},
			new ColumnDefinition("lcnum", DataType.Integer)
			{
				Property = "_lcnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition("statenum", DataType.Integer)
			{
				Property = "_statenum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition("itemnum", DataType.Integer)
			{
				Property = "_itemnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition("usernum", DataType.Integer)
			{
				Property = "_usernum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition("registernum", DataType.Integer)
			{
				Property = "_registernum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition("objectnum", DataType.Integer)
			{
				Property = "_objectnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition("objecttype", DataType.Integer)
			{
				Property = "_objecttype",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition("logdate", DataType.DateTime)
			{
				Property = "_logdate",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition("messagetext", DataType.StringFixedLength, 200L)
			{
				Property = "_messagetext",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition("actionnum", DataType.Integer)
			{
				Property = "_actionnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition("subactionnum", DataType.Integer)
			{
				Property = "_subactionnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition("severityflag", DataType.Integer)
			{
				Property = "_severityflag",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition("tracelvl", DataType.Integer)
			{
				Property = "_tracelvl",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition("extrainfo1", DataType.Integer)
			{
				Property = "_extrainfo1",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition("extrainfo2", DataType.Integer)
			{
				Property = "_extrainfo2",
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
		// Position 8 is logdate, 4 is usernum, 10 is actionnum and 2 is statenum. So wfuserevents1
		// covers logdate alone, and wfuserevents2 to 4 lead with user, action or state followed by
		// logdate. Inserting or reordering a column above would shift these picks. None of the
		// four sets IsUnique.
		IndexDefinition[] indexes = new IndexDefinition[4]
		{
			new IndexDefinition("wfuserevents1", new ColumnDefinition[1]
			{
				columns[8]
			}, DbSpace.Data),
			new IndexDefinition("wfuserevents2", new ColumnDefinition[2]
			{
				columns[4],
				columns[8]
			}, DbSpace.Data),
			new IndexDefinition("wfuserevents3", new ColumnDefinition[2]
			{
				columns[10],
				columns[8]
			}, DbSpace.Data),
			new IndexDefinition("wfuserevents4", new ColumnDefinition[2]
			{
				columns[2],
				columns[8]
			}, DbSpace.Data)
		};
		// The table name here, the class name behind TableName and the prefix of each index name
		// all read wfuserevents and are kept alike by hand.
		return new TableDefinition("wfuserevents", columns, indexes, DbSpace.Data, typeof(wfuserevents), "dranerel");
	}

	/// <summary>
	/// Leaves every field at its declared default, so the key starts at 0 and SetMaxnumKey will
	/// generate one.
	/// </summary>
	public wfuserevents()
	{
	}

	/// <summary>
	/// Contains references to database table columns for concise use in queries.
	/// </summary>
	public static class Columns
	{
		/// <summary>
		/// Each column object is created by name from the shared _tableDef. Reading it here first
		/// runs the outer type's static initialization, so the definition is already built.
		/// </summary>
		public static readonly IntegerColumn WFUSEREVENTSNUM = DatabaseColumn.Create<IntegerColumn>("wfusereventsnum", _tableDef);

		public static readonly IntegerColumn LCNUM = DatabaseColumn.Create<IntegerColumn>("lcnum", _tableDef);

		public static readonly IntegerColumn STATENUM = DatabaseColumn.Create<IntegerColumn>("statenum", _tableDef);

		public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);

		public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);

		public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>("registernum", _tableDef);

		public static readonly IntegerColumn OBJECTNUM = DatabaseColumn.Create<IntegerColumn>("objectnum", _tableDef);

		public static readonly IntegerColumn OBJECTTYPE = DatabaseColumn.Create<IntegerColumn>("objecttype", _tableDef);

		/// <summary>
		/// DateTimeColumn, CharColumn and IntegerColumn mirror the DataType of each
		/// ColumnDefinition: DateTime for logdate, fixed-length string for messagetext, and Integer
		/// for the rest.
		/// </summary>
		public static readonly DateTimeColumn LOGDATE = DatabaseColumn.Create<DateTimeColumn>("logdate", _tableDef);

		public static readonly CharColumn MESSAGETEXT = DatabaseColumn.Create<CharColumn>("messagetext", _tableDef);

		public static readonly IntegerColumn ACTIONNUM = DatabaseColumn.Create<IntegerColumn>("actionnum", _tableDef);

		public static readonly IntegerColumn SUBACTIONNUM = DatabaseColumn.Create<IntegerColumn>("subactionnum", _tableDef);

		public static readonly IntegerColumn SEVERITYFLAG = DatabaseColumn.Create<IntegerColumn>("severityflag", _tableDef);

		public static readonly IntegerColumn TRACELVL = DatabaseColumn.Create<IntegerColumn>("tracelvl", _tableDef);

		public static readonly IntegerColumn EXTRAINFO1 = DatabaseColumn.Create<IntegerColumn>("extrainfo1", _tableDef);

		public static readonly IntegerColumn EXTRAINFO2 = DatabaseColumn.Create<IntegerColumn>("extrainfo2", _tableDef);

		public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

		/// <summary>
		/// Declared last because static fields initialize in textual order; placed above the column
		/// fields, this array would collect nulls. It lists all 17 columns in definition order.
		/// </summary>
		public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { WFUSEREVENTSNUM, LCNUM, STATENUM, ITEMNUM, USERNUM, REGISTERNUM, OBJECTNUM, OBJECTTYPE, LOGDATE, MESSAGETEXT, ACTIONNUM, SUBACTIONNUM, SEVERITYFLAG, TRACELVL, EXTRAINFO1, EXTRAINFO2, FLAGS });
	}

	/// <summary>
	/// Contains string representations of the database table column names, for use by frameworks such as
	/// ASP.NET.
	/// </summary>
	public static class ColumnNames
	{
		/// <summary>
		/// Wfuserevents Number.
		/// </summary>
		public const string WFUSEREVENTSNUM = "wfusereventsnum";

		/// <summary>
		/// Lifecycle number.
		/// </summary>
		public const string LCNUM = "lcnum";

		/// <summary>
		/// StateNum.
		/// </summary>
		public const string STATENUM = "statenum";

		/// <summary>
		/// Item Number.
		/// </summary>
		public const string ITEMNUM = "itemnum";

		/// <summary>
		/// Usernum.
		/// </summary>
		public const string USERNUM = "usernum";

		/// <summary>
		/// RegisterNum.
		/// </summary>
		public const string REGISTERNUM = "registernum";

		/// <summary>
		/// Workflow Object ID.
		/// </summary>
		public const string OBJECTNUM = "objectnum";

		/// <summary>
		/// Workflow Object Type.
		/// </summary>
		public const string OBJECTTYPE = "objecttype";

		/// <summary>
		/// Timestamp.
		/// </summary>
		public const string LOGDATE = "logdate";

		/// <summary>
		/// Event Message.
		/// </summary>
		public const string MESSAGETEXT = "messagetext";

		/// <summary>
		/// ActionNum.
		/// </summary>
		public const string ACTIONNUM = "actionnum";

		/// <summary>
		/// SubactionNum.
		/// </summary>
		public const string SUBACTIONNUM = "subactionnum";

		/// <summary>
		/// SeverityFlag.
		/// </summary>
		public const string SEVERITYFLAG = "severityflag";

		/// <summary>
		/// Trace Level.
		/// </summary>
		public const string TRACELVL = "tracelvl";

		/// <summary>
		/// ExtraInfo1.
		/// </summary>
		public const string EXTRAINFO1 = "extrainfo1";

		/// <summary>
		/// ExtraInfo2.
		/// </summary>
		public const string EXTRAINFO2 = "extrainfo2";

		/// <summary>
		/// Processing Flags.
		/// </summary>
		public const string FLAGS = "flags";
	}
}
}
