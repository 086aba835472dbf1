/*
 * Maps one row of the wfsessionpropertybag table onto a serializable DataObject with eleven
 * columns. initTableDef builds one static TableDefinition that records each column's type, size
 * and backing field. GetTableDefinition and the Columns objects both use that same instance.
 * Property setters pass their writes to setFieldIfDifferent, while InitializeColumns binds the raw
 * fields to the Columns objects so the mapper can fill them without going through the setters. No
 * column is marked primary, and the only index is on the first column.
 */
namespace FenteLor
{
	using System;
	using Meldanix.Data;

	[Serializable]
	public sealed class wfsessionpropertybag : DataObject
	{
		private long _sessionid;
		/// <summary>
		/// The string and DateTime fields start from the shared Common.Default values rather than
		/// the CLR defaults for their types, while the long fields start at 0.
		/// </summary>
		private string _propertyname = Common.Default.ONBASE_DEFAULT_STRING;
		private string _wfpropertyvalue = Common.Default.ONBASE_DEFAULT_STRING;
		private long _wfpropertyvaluelen;
		private long _propertytype;
		private long _elementloc;
		private long _seqnum;
		private long _flags;
		private long _maxseqnum;
		private DateTime _proptimestamp = Common.Default.ONBASE_DEFAULT_DATETIME;
		private string _propertynameuc = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Stays null until TableName is first read, so the type name is looked up at most once per
		/// racing first read.
		/// </summary>
		private static string _tableName = null;

		/// <summary>
		/// Built by the static initializer before any instance exists and shared by every instance;
		/// being static it is never part of a serialized instance.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// Each column object is created against _tableDef. Reading that field forces the outer
		/// type's static initializer to run first, so the definition already exists when the
		/// columns are built. initTableDef never touches Columns, so the two initializers cannot
		/// form a cycle.
		/// </summary>
		public static class Columns
		{
			public static readonly Meldanix.Data.IntegerColumn SESSIONID = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("sessionid", _tableDef);
			public static readonly Meldanix.Data.CharColumn PROPERTYNAME = DatabaseColumn.Create<Meldanix.Data.CharColumn>("propertyname", _tableDef);
			public static readonly Meldanix.Data.VarcharColumn WFPROPERTYVALUE = DatabaseColumn.Create<Meldanix.Data.VarcharColumn>("wfpropertyvalue", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn WFPROPERTYVALUELEN = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("wfpropertyvaluelen", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn PROPERTYTYPE = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("propertytype", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ELEMENTLOC = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("elementloc", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn SEQNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seqnum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn FLAGS = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn MAXSEQNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("maxseqnum", _tableDef);
			public static readonly Meldanix.Data.DateTimeColumn PROPTIMESTAMP = DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("proptimestamp", _tableDef);
			public static readonly Meldanix.Data.CharColumn PROPERTYNAMEUC = DatabaseColumn.Create<Meldanix.Data.CharColumn>("propertynameuc", _tableDef);

			/// <summary>
			/// Nothing derives this list, so a new column has to be added here as well as in
			/// initTableDef, ColumnNames and InitializeColumns.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(
				SESSIONID,
				PROPERTYNAME,
				WFPROPERTYVALUE,
				WFPROPERTYVALUELEN,
				PROPERTYTYPE,
				ELEMENTLOC,
				SEQNUM,
				FLAGS,
				MAXSEQNUM,
				PROPTIMESTAMP,
				PROPERTYNAMEUC
				);
		}

		/// <summary>
		/// These are plain copies of the literals used in Columns and initTableDef, and nothing
		/// ties them together, so renaming a column means editing every copy.
		/// </summary>
		public static class ColumnNames
		{
			public const string SESSIONID = "sessionid";
			public const string PROPERTYNAME = "propertyname";
			public const string WFPROPERTYVALUE = "wfpropertyvalue";
			public const string WFPROPERTYVALUELEN = "wfpropertyvaluelen";
			public const string PROPERTYTYPE = "propertytype";
			public const string ELEMENTLOC = "elementloc";
			public const string SEQNUM = "seqnum";
			public const string FLAGS = "flags";
			public const string MAXSEQNUM = "maxseqnum";
			public const string PROPTIMESTAMP = "proptimestamp";
			public const string PROPERTYNAMEUC = "propertynameuc";
		}

		public wfsessionpropertybag()
		{
		}

		/// <summary>
		/// Each setter passes the field by ref with a column-name literal, and that literal is the
		/// same text used for the column in initTableDef.
		/// </summary>
		public long sessionid
		{
			get { return _sessionid; }
			set { setFieldIfDifferent<long>(ref _sessionid, value, "sessionid"); }
		}
		public string propertyname
		{
			get { return _propertyname; }
			set { setFieldIfDifferent<string>(ref _propertyname, value, "propertyname"); }
		}
		public string wfpropertyvalue
		{
			get { return _wfpropertyvalue; }
			set { setFieldIfDifferent<string>(ref _wfpropertyvalue, value, "wfpropertyvalue"); }
		}
		/// <summary>
		/// Stored as its own column; nothing in this class computes it from wfpropertyvalue, so it
		/// changes only when set directly.
		/// </summary>
		public long wfpropertyvaluelen
		{
			get { return _wfpropertyvaluelen; }
			set { setFieldIfDifferent<long>(ref _wfpropertyvaluelen, value, "wfpropertyvaluelen"); }
		}
		public long propertytype
		{
			get { return _propertytype; }
			set { setFieldIfDifferent<long>(ref _propertytype, value, "propertytype"); }
		}
		public long elementloc
		{
			get { return _elementloc; }
			set { setFieldIfDifferent<long>(ref _elementloc, value, "elementloc"); }
		}
		public long seqnum
		{
			get { return _seqnum; }
			set { setFieldIfDifferent<long>(ref _seqnum, value, "seqnum"); }
		}
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent<long>(ref _flags, value, "flags"); }
		}
		public long maxseqnum
		{
			get { return _maxseqnum; }
			set { setFieldIfDifferent<long>(ref _maxseqnum, value, "maxseqnum"); }
		}
		public DateTime proptimestamp
		{
			get { return _proptimestamp; }
			set { setFieldIfDifferent<DateTime>(ref _proptimestamp, value, "proptimestamp"); }
		}
		/// <summary>
		/// Kept as a separate column; nothing here derives it from propertyname, so assigning
		/// propertyname leaves this value unchanged.
		/// </summary>
		public string propertynameuc
		{
			get { return _propertynameuc; }
			set { setFieldIfDifferent<string>(ref _propertynameuc, value, "propertynameuc"); }
		}

		/// <summary>
		/// typeof(...).Name yields "wfsessionpropertybag", the same text passed to TableDefinition
		/// in initTableDef. If two threads make the first read at once, both may assign, but they
		/// store the same string.
		/// </summary>
		public static string TableName
		{
			get
			{
				if( null == _tableName )
					_tableName = typeof(wfsessionpropertybag).Name;
				return _tableName;
			}
		}

		/// <summary>
		/// The lambda captures this instance and hands each backing field by ref together with its
		/// Columns entry. The mapper therefore reads and writes the fields directly, and the
		/// property setters are not called.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _sessionid, Columns.SESSIONID);
				objectMapper.MapColumn(ref _propertyname, Columns.PROPERTYNAME);
				objectMapper.MapColumn(ref _wfpropertyvalue, Columns.WFPROPERTYVALUE);
				objectMapper.MapColumn(ref _wfpropertyvaluelen, Columns.WFPROPERTYVALUELEN);
				objectMapper.MapColumn(ref _propertytype, Columns.PROPERTYTYPE);
				objectMapper.MapColumn(ref _elementloc, Columns.ELEMENTLOC);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _maxseqnum, Columns.MAXSEQNUM);
				objectMapper.MapColumn(ref _proptimestamp, Columns.PROPTIMESTAMP);
				objectMapper.MapColumn(ref _propertynameuc, Columns.PROPERTYNAMEUC);

			});
		}

		/// <summary>
		/// The empty body means calls do nothing; every column in initTableDef declares MaxNumKey
		/// 0.
		/// </summary>
		public override void SetMaxnumKey( string dataSourceName )
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		/// <summary>
		/// Sizes are fixed here: propertyname and propertynameuc are CHAR 64, and wfpropertyvalue
		/// is VARCHAR 64000. Each Property string has to equal its field's name, which the compiler
		/// does not check.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] colDefArray =
			{
				new ColumnDefinition("sessionid", DataType.INTEGER)
				{
					Property = "_sessionid",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("propertyname", DataType.CHAR, 64)
				{
					Property = "_propertyname",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("wfpropertyvalue", DataType.VARCHAR, 64000)
				{
					Property = "_wfpropertyvalue",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("wfpropertyvaluelen", DataType.INTEGER)
				{
					Property = "_wfpropertyvaluelen",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("propertytype", DataType.INTEGER)
				{
					Property = "_propertytype",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("elementloc", DataType.INTEGER)
				{
					Property = "_elementloc",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("seqnum", DataType.INTEGER)
				{
					Property = "_seqnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("flags", DataType.INTEGER)
				{
					Property = "_flags",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("maxseqnum", DataType.INTEGER)
				{
					Property = "_maxseqnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("proptimestamp", DataType.DATETIME)
				{
					Property = "_proptimestamp",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("propertynameuc", DataType.CHAR, 64)
				{
					Property = "_propertynameuc",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};
			// The single index takes colDefArray[0], so it covers sessionid only while sessionid
			// stays first in the array; reordering the columns changes what gets indexed.
			IndexDefinition[] indexDefs =
			{
				new IndexDefinition("wfsessionpropertybag1", new ColumnDefinition[] { colDefArray[0] }, DbSpace.TableSpace1)
			};
			// Table and its index both live in TableSpace1, under the "dranerel" owner.
			return new TableDefinition(
				"wfsessionpropertybag",
				colDefArray,
				indexDefs,
				DbSpace.TableSpace1,
				typeof(wfsessionpropertybag),
                "dranerel"
			);
		}
	}
}
