using System;
using Meldanix.Data;
using FenteLor;

namespace FenteLor
{
	/// <summary>
	/// IMPORTANT: This class is auto-generated from database information.
	/// </summary>
	[Serializable]
	public sealed class rcmhostcptcodexref : DataObject
	{
		/// <summary>
		/// Stores the in-memory TableDefinition
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		private long _rcmhostcptxrefnum = new long();
		private long _rcmpayornum = new long();
		/// <summary>
		/// Strings start at the shared default string rather than null, so unset values are not
		/// written as null.
		/// </summary>
		private String _rcmhostcptcodexrefcode = Common.Default.ONBASE_DEFAULT_STRING;
		private String _rcmhostsptcodexrefalt1 = Common.Default.ONBASE_DEFAULT_STRING;
		private String _rcmhostsptcodexrefalt2 = Common.Default.ONBASE_DEFAULT_STRING;
		private String _rcmhostcptcodedesc = Common.Default.ONBASE_DEFAULT_STRING;
		private String _rcmhostcptcodegroup = Common.Default.ONBASE_DEFAULT_STRING;
		private static string _tableName = null;
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		/// <summary>
		/// rcmhostcptxrefnum is the primary key column for rcmhostcptcodexref.
		/// </summary>
		public long rcmhostcptxrefnum
		{
			get
			{
				return _rcmhostcptxrefnum;
			}
			set
			{
				setFieldIfDifferent(ref _rcmhostcptxrefnum, value, "rcmhostcptxrefnum");
			}
		}
		/// <summary>
		/// rcmpayornum
		/// </summary>
		public long rcmpayornum
		{
			get
			{
				return _rcmpayornum;
			}
			set
			{
				setFieldIfDifferent(ref _rcmpayornum, value, "rcmpayornum");
			}
		}
		/// <summary>
		/// rcmhostcptcodexrefcode
		/// </summary>
		public String rcmhostcptcodexrefcode
		{
			get
			{
				return _rcmhostcptcodexrefcode;
			}
			set
			{
				setFieldIfDifferent(ref _rcmhostcptcodexrefcode, value, "rcmhostcptcodexrefcode");
			}
		}
		/// <summary>
		/// rcmhostsptcodexrefalt1
		/// </summary>
		public String rcmhostsptcodexrefalt1
		{
			get
			{
				return _rcmhostsptcodexrefalt1;
			}
			set
			{
				setFieldIfDifferent(ref _rcmhostsptcodexrefalt1, value, "rcmhostsptcodexrefalt1");
			}
		}
		/// <summary>
		/// rcmhostsptcodexrefalt2
		/// </summary>
		public String rcmhostsptcodexrefalt2
		{
			get
			{
				return _rcmhostsptcodexrefalt2;
			}
			set
			{
				setFieldIfDifferent(ref _rcmhostsptcodexrefalt2, value, "rcmhostsptcodexrefalt2");
			}
		}
		/// <summary>
		/// rcmhostcptcodedesc
		/// </summary>
		public String rcmhostcptcodedesc
		{
			get
			{
				return _rcmhostcptcodedesc;
			}
			set
			{
				setFieldIfDifferent(ref _rcmhostcptcodedesc, value, "rcmhostcptcodedesc");
			}
		}
		/// <summary>
		/// rcmhostcptcodegroup
		/// </summary>
		public String rcmhostcptcodegroup
		{
			get
			{
				return _rcmhostcptcodegroup;
			}
			set
			{
				setFieldIfDifferent(ref _rcmhostcptcodegroup, value, "rcmhostcptcodegroup");
			}
		}
		/// <summary>
		/// Object's logical DataSource name.
		/// </summary>
		public static String TableName
		{
			get
			{
				if(_tableName == null)
				{
					_tableName = typeof(rcmhostcptcodexref).Name;
				}
				return _tableName;
			}
		}
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref this._rcmhostcptxrefnum, Columns.RCMHOSTCPTXREFNUM);
				objectMapper.MapColumn(ref this._rcmpayornum, Columns.RCMPAYORNUM);
				objectMapper.MapColumn(ref this._rcmhostcptcodexrefcode, Columns.RCMHOSTCPTCODEXREFCODE);
				objectMapper.MapColumn(ref this._rcmhostsptcodexrefalt1, Columns.RCMHOSTSPTCODEXREFALT1);
				objectMapper.MapColumn(ref this._rcmhostsptcodexrefalt2, Columns.RCMHOSTSPTCODEXREFALT2);
				objectMapper.MapColumn(ref this._rcmhostcptcodedesc, Columns.RCMHOSTCPTCODEDESC);
				objectMapper.MapColumn(ref this._rcmhostcptcodegroup, Columns.RCMHOSTCPTCODEGROUP);
			});
		}
		/// <summary>
		/// Assigns a legacy key only when the key is still zero, so a key set by the caller or
		/// loaded from the database is never replaced. Zero therefore means "not yet assigned" and
		/// cannot be used as a real key value.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (rcmhostcptxrefnum == 0)
			{
				// The legacy key name must match this table; using another table's key would hand
				// out numbers from the wrong counter and could collide with existing rows.
				// Goes through the property setter, so the change is recorded by
				// setFieldIfDifferent like any other edit.
				rcmhostcptxrefnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementHostCptCodeXRefNum);
			}
		}
		public override Boolean UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] cdef = new ColumnDefinition[] {
				new ColumnDefinition("rcmhostcptxrefnum", DataType.Integer)
				{
					// MaxNumKey 1211 ties this primary column to its legacy key counter; 0 on the
					// other columns means they have no counter.
					Property = "_rcmhostcptxrefnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 1211
				},
				new ColumnDefinition("rcmpayornum", DataType.Integer)
				{
					Property = "_rcmpayornum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("rcmhostcptcodexrefcode", DataType.StringFixedLength, 48)
				{
					Property = "_rcmhostcptcodexrefcode",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("rcmhostsptcodexrefalt1", DataType.StringFixedLength, 48)
				{
					Property = "_rcmhostsptcodexrefalt1",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("rcmhostsptcodexrefalt2", DataType.StringFixedLength, 48)
				{
					Property = "_rcmhostsptcodexrefalt2",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("rcmhostcptcodedesc", DataType.StringFixedLength, 128)
				{
					Property = "_rcmhostcptcodedesc",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("rcmhostcptcodegroup", DataType.StringFixedLength, 10)
				{
					Property = "_rcmhostcptcodegroup",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				} };
			// Unique index on cdef[0], the primary key; reordering cdef would silently move the
			// index to a different column.
			IndexDefinition[] idef = new IndexDefinition[] {
				new IndexDefinition("rcmhostcptcodexref1", new ColumnDefinition[] { cdef[0] }, DbSpace.AppTable)
				{
					IsUnique = true
				} };
			return new TableDefinition("rcmhostcptcodexref", cdef, idef, DbSpace.AppTable, typeof(rcmhostcptcodexref), "dranerel");
		}
		/// <summary>
		/// Constructor for the rcmhostcptcodexref object
		/// </summary>
		public rcmhostcptcodexref() : base()
		{
		}
		/// <summary>
		/// These names can be used to reference columns, in a type-safe manner, when
		/// building queries. When there is a concern that the underlying column name may change, use
		/// these variables, rather than hard coding the string value.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn RCMHOSTCPTXREFNUM = DatabaseColumn.Create<IntegerColumn>("rcmhostcptxrefnum", _tableDef);
			public static readonly IntegerColumn RCMPAYORNUM = DatabaseColumn.Create<IntegerColumn>("rcmpayornum", _tableDef);
			public static readonly CharColumn RCMHOSTCPTCODEXREFCODE = DatabaseColumn.Create<CharColumn>("rcmhostcptcodexrefcode", _tableDef);
			public static readonly CharColumn RCMHOSTSPTCODEXREFALT1 = DatabaseColumn.Create<CharColumn>("rcmhostsptcodexrefalt1", _tableDef);
			public static readonly CharColumn RCMHOSTSPTCODEXREFALT2 = DatabaseColumn.Create<CharColumn>("rcmhostsptcodexrefalt2", _tableDef);
			public static readonly CharColumn RCMHOSTCPTCODEDESC = DatabaseColumn.Create<CharColumn>("rcmhostcptcodedesc", _tableDef);
			public static readonly CharColumn RCMHOSTCPTCODEGROUP = DatabaseColumn.Create<CharColumn>("rcmhostcptcodegroup", _tableDef);
			/// <summary>
			/// All lists the columns in the same order as cdef; keep the two in step when adding or
			/// removing a column.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { RCMHOSTCPTXREFNUM, RCMPAYORNUM, RCMHOSTCPTCODEXREFCODE, RCMHOSTSPTCODEXREFALT1, RCMHOSTSPTCODEXREFALT2, RCMHOSTCPTCODEDESC, RCMHOSTCPTCODEGROUP });
		}
		/// <summary>
		/// These names can be used to reference columns, in a type-safe manner, when
		/// building queries. When there is a concern that the underlying column name may change, use
		/// these variables, rather than hard coding the string value.
		/// </summary>
		public static class ColumnNames
		{
			public const string RCMHOSTCPTXREFNUM = "rcmhostcptxrefnum";
			public const string RCMPAYORNUM = "rcmpayornum";
			public const string RCMHOSTCPTCODEXREFCODE = "rcmhostcptcodexrefcode";
			public const string RCMHOSTSPTCODEXREFALT1 = "rcmhostsptcodexrefalt1";
			public const string RCMHOSTSPTCODEXREFALT2 = "rcmhostsptcodexrefalt2";
			public const string RCMHOSTCPTCODEDESC = "rcmhostcptcodedesc";
			public const string RCMHOSTCPTCODEGROUP = "rcmhostcptcodegroup";
		}
	}
}
