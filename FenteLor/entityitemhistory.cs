/*
 * Maps the entityitemhistory table, with thirteen columns, to a serializable DataObject.
 * initTableDef builds the column and index definitions once, when the type is initialized. The
 * nested Columns class wraps those same definitions as typed column objects. InitializeColumns
 * binds each private backing field to its Columns entry, so the mapper can read and write the
 * fields directly, while the public setters send every change through setFieldIfDifferent with the
 * matching column name. SetMaxnumKey fills in the primary key from the legacy key generator, but
 * only while it is still zero.
 */
using System;

using Meldanix.Data;

namespace FenteLor
{
	[Serializable()]
	public sealed class entityitemhistory : DataObject
	{
		public entityitemhistory()
        {
        }

		/// <summary>
		/// Built by initTableDef during type initialization and shared by every instance and by the
		/// nested Columns class.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// Primary key of the table. A value of 0 marks it as unassigned, which is the only case in
		/// which SetMaxnumKey generates a new key.
		/// </summary>
		private long _ethistorynum;
		public long ethistorynum
		{
			get
			{
				return _ethistorynum;
			}
			set
			{
				// Every setter follows this pattern: it passes the backing field by reference with
				// the column name, which must equal the name used in ColumnNames, Columns and
				// initTableDef.
				setFieldIfDifferent(ref _ethistorynum, value, "ethistorynum");
			}
		}

		private long _ettransactionnum;
		public long ettransactionnum
		{
			get
			{
				return _ettransactionnum;
			}
			set
			{
				setFieldIfDifferent(ref _ettransactionnum, value, "ettransactionnum");
			}
		}

		private long _entitytypenum;
		public long entitytypenum
		{
			get
			{
				return _entitytypenum;
			}
			set
			{
				setFieldIfDifferent(ref _entitytypenum, value, "entitytypenum");
			}
		}

		private long _etitemid;
		public long etitemid
		{
			get
			{
				return _etitemid;
			}
			set
			{
				setFieldIfDifferent(ref _etitemid, value, "etitemid");
			}
		}

		/// <summary>
		/// Starts at the shared Common.Default date instead of default(DateTime), so an unset event
		/// date matches the value that other DataObjects use.
		/// </summary>
		private System.DateTime _eteventdate = Common.Default.ONBASE_DEFAULT_DATETIME;
		public System.DateTime eteventdate
		{
			get
			{
				return _eteventdate;
			}
			set
			{
				setFieldIfDifferent(ref _eteventdate, value, "eteventdate");
			}
		}

		/// <summary>
		/// The string fields start at the shared default string rather than null. The same holds
		/// for etendvalue, username, ettypename and etfieldname.
		/// </summary>
		private string _etstartvalue = Common.Default.ONBASE_DEFAULT_STRING;
		public string etstartvalue
		{
			get
			{
				return _etstartvalue;
			}
			set
			{
				setFieldIfDifferent(ref _etstartvalue, value, "etstartvalue");
			}
		}

		private string _etendvalue = Common.Default.ONBASE_DEFAULT_STRING;
		public string etendvalue
		{
			get
			{
				return _etendvalue;
			}
			set
			{
				setFieldIfDifferent(ref _etendvalue, value, "etendvalue");
			}
		}

		private string _username = Common.Default.ONBASE_DEFAULT_STRING;
		public string username
		{
			get
			{
				return _username;
			}
			set
			{
				setFieldIfDifferent(ref _username, value, "username");
			}
		}

		private long _etstarttextnum;
		public long etstarttextnum
		{
			get
			{
				return _etstarttextnum;
			}
			set
			{
				setFieldIfDifferent(ref _etstarttextnum, value, "etstarttextnum");
			}
		}

		private long _etendtextnum;
		public long etendtextnum
		{
			get
			{
				return _etendtextnum;
			}
			set
			{
				setFieldIfDifferent(ref _etendtextnum, value, "etendtextnum");
			}
		}

		private string _ettypename = Common.Default.ONBASE_DEFAULT_STRING;
		public string ettypename
		{
			get
			{
				return _ettypename;
			}
			set
			{
				setFieldIfDifferent(ref _ettypename, value, "ettypename");
			}
		}

		private string _etfieldname = Common.Default.ONBASE_DEFAULT_STRING;
		public string etfieldname
		{
			get
			{
				return _etfieldname;
			}
			set
			{
				setFieldIfDifferent(ref _etfieldname, value, "etfieldname");
			}
		}

		private long _etdatatype;
		public long etdatatype
		{
			get
			{
				return _etdatatype;
			}
			set
			{
				setFieldIfDifferent(ref _etdatatype, value, "etdatatype");
			}
		}

		private static string _tableName;
		public static string TableName
		{
			get
			{
				// Computed on first use and cached. typeof(...).Name gives the bare class name
				// without the namespace, which is the same text as the table name passed to
				// TableDefinition in initTableDef.
				if (null == _tableName) _tableName = typeof(entityitemhistory).Name;
				return _tableName;
			}
		}

		/// <summary>
		/// Plain string constants for the thirteen column names, for code that needs a name rather
		/// than a typed column. A renamed column must be changed here, in Columns, in
		/// InitializeColumns and in initTableDef together.
		/// </summary>
		public static class ColumnNames
		{
			public const string ETHISTORYNUM = "ethistorynum";

			public const string ETTRANSACTIONNUM = "ettransactionnum";

			public const string ENTITYTYPENUM = "entitytypenum";

			public const string ETITEMID = "etitemid";

			public const string ETEVENTDATE = "eteventdate";

			public const string ETSTARTVALUE = "etstartvalue";

			public const string ETENDVALUE = "etendvalue";

			public const string USERNAME = "username";

			public const string ETSTARTTEXTNUM = "etstarttextnum";

			public const string ETENDTEXTNUM = "etendtextnum";

			public const string ETTYPENAME = "ettypename";

			public const string ETFIELDNAME = "etfieldname";

			public const string ETDATATYPE = "etdatatype";

		}

		/// <summary>
		/// Reading entityitemhistory._tableDef here starts the outer type's static initialization
		/// first, so each column is created against the finished table definition.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn ETHISTORYNUM = DatabaseColumn.Create<IntegerColumn>("ethistorynum", entityitemhistory._tableDef);

			public static readonly IntegerColumn ETTRANSACTIONNUM = DatabaseColumn.Create<IntegerColumn>("ettransactionnum", entityitemhistory._tableDef);

			public static readonly IntegerColumn ENTITYTYPENUM = DatabaseColumn.Create<IntegerColumn>("entitytypenum", entityitemhistory._tableDef);

			public static readonly IntegerColumn ETITEMID = DatabaseColumn.Create<IntegerColumn>("etitemid", entityitemhistory._tableDef);

			public static readonly DateTimeColumn ETEVENTDATE = DatabaseColumn.Create<DateTimeColumn>("eteventdate", entityitemhistory._tableDef);

			public static readonly CharColumn ETSTARTVALUE = DatabaseColumn.Create<CharColumn>("etstartvalue", entityitemhistory._tableDef);

			public static readonly CharColumn ETENDVALUE = DatabaseColumn.Create<CharColumn>("etendvalue", entityitemhistory._tableDef);

			public static readonly CharColumn USERNAME = DatabaseColumn.Create<CharColumn>("username", entityitemhistory._tableDef);

			public static readonly IntegerColumn ETSTARTTEXTNUM = DatabaseColumn.Create<IntegerColumn>("etstarttextnum", entityitemhistory._tableDef);

			public static readonly IntegerColumn ETENDTEXTNUM = DatabaseColumn.Create<IntegerColumn>("etendtextnum", entityitemhistory._tableDef);

			public static readonly CharColumn ETTYPENAME = DatabaseColumn.Create<CharColumn>("ettypename", entityitemhistory._tableDef);

			public static readonly CharColumn ETFIELDNAME = DatabaseColumn.Create<CharColumn>("etfieldname", entityitemhistory._tableDef);

			public static readonly IntegerColumn ETDATATYPE = DatabaseColumn.Create<IntegerColumn>("etdatatype", entityitemhistory._tableDef);

			/// <summary>
			/// Static initializers run in textual order, so All must stay below the thirteen fields
			/// it lists, or it would capture nulls. Its order follows the column order in
			/// initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {entityitemhistory.Columns.ETHISTORYNUM, entityitemhistory.Columns.ETTRANSACTIONNUM, entityitemhistory.Columns.ENTITYTYPENUM, entityitemhistory.Columns.ETITEMID, entityitemhistory.Columns.ETEVENTDATE, entityitemhistory.Columns.ETSTARTVALUE, entityitemhistory.Columns.ETENDVALUE, entityitemhistory.Columns.USERNAME, entityitemhistory.Columns.ETSTARTTEXTNUM, entityitemhistory.Columns.ETENDTEXTNUM, entityitemhistory.Columns.ETTYPENAME, entityitemhistory.Columns.ETFIELDNAME, entityitemhistory.Columns.ETDATATYPE});

		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The delegate captures this instance and passes each backing field by reference, so
			// the mapper reads and writes the private fields directly without going through the
			// setters. A new column needs a line here as well as a field, a property and a
			// definition.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _ethistorynum, entityitemhistory.Columns.ETHISTORYNUM);
				objectMapper.MapColumn(ref _ettransactionnum, entityitemhistory.Columns.ETTRANSACTIONNUM);
				objectMapper.MapColumn(ref _entitytypenum, entityitemhistory.Columns.ENTITYTYPENUM);
				objectMapper.MapColumn(ref _etitemid, entityitemhistory.Columns.ETITEMID);
				objectMapper.MapColumn(ref _eteventdate, entityitemhistory.Columns.ETEVENTDATE);
				objectMapper.MapColumn(ref _etstartvalue, entityitemhistory.Columns.ETSTARTVALUE);
				objectMapper.MapColumn(ref _etendvalue, entityitemhistory.Columns.ETENDVALUE);
				objectMapper.MapColumn(ref _username, entityitemhistory.Columns.USERNAME);
				objectMapper.MapColumn(ref _etstarttextnum, entityitemhistory.Columns.ETSTARTTEXTNUM);
				objectMapper.MapColumn(ref _etendtextnum, entityitemhistory.Columns.ETENDTEXTNUM);
				objectMapper.MapColumn(ref _ettypename, entityitemhistory.Columns.ETTYPENAME);
				objectMapper.MapColumn(ref _etfieldname, entityitemhistory.Columns.ETFIELDNAME);
				objectMapper.MapColumn(ref _etdatatype, entityitemhistory.Columns.ETDATATYPE);
			});
		}

		public override void SetMaxnumKey(string dataSourceName)
		{
			// A key that is already set, whether loaded or assigned by the caller, is kept. Only
			// zero counts as missing.
			if (ethistorynum == 0)
            {
                // Going through the property setter rather than the field lets setFieldIfDifferent
                // record the new key like any other change.
                ethistorynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EtHistoryNum);
            }
		}

		/// <summary>
		/// Returns false, so this type does not ask for non-standard key generation. Its key comes
		/// from SetMaxnumKey.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		internal static TableDefinition initTableDef()
		{
			// Property names the private backing field, so renaming a field such as _ethistorynum
			// also requires changing this string.
			var p1 = new ColumnDefinition("ethistorynum", DataType.Integer);
			p1.Property = "_ethistorynum";
			p1.IsPrimary = true;
			p1.IsIdentity = false;
			// This is the only column with a nonzero MaxNumKey; all the others use 0.
			p1.MaxNumKey = 556;
			var p2 = new ColumnDefinition("ettransactionnum", DataType.Integer);
			p2.Property = "_ettransactionnum";
			p2.IsPrimary = false;
			p2.IsIdentity = false;
			p2.MaxNumKey = 0;
			var p3 = new ColumnDefinition("entitytypenum", DataType.Integer);
			p3.Property = "_entitytypenum";
			p3.IsPrimary = false;
			p3.IsIdentity = false;
			p3.MaxNumKey = 0;
			var p4 = new ColumnDefinition("etitemid", DataType.Integer);
			p4.Property = "_etitemid";
			p4.IsPrimary = false;
			p4.IsIdentity = false;
			p4.MaxNumKey = 0;
			var p5 = new ColumnDefinition("eteventdate", DataType.DateTime);
			p5.Property = "_eteventdate";
			p5.IsPrimary = false;
			p5.IsIdentity = false;
			p5.MaxNumKey = 0;
			// The Char lengths here are 255 for both value columns, 75 for username, 60 for
			// ettypename and 23 for etfieldname. The string properties don't enforce these limits.
			var p6 = new ColumnDefinition("etstartvalue", DataType.Char, 255);
			p6.Property = "_etstartvalue";
			p6.IsPrimary = false;
			p6.IsIdentity = false;
			p6.MaxNumKey = 0;
			var p7 = new ColumnDefinition("etendvalue", DataType.Char, 255);
			p7.Property = "_etendvalue";
			p7.IsPrimary = false;
			p7.IsIdentity = false;
			p7.MaxNumKey = 0;
			var p8 = new ColumnDefinition("username", DataType.Char, 75);
			p8.Property = "_username";
			p8.IsPrimary = false;
			p8.IsIdentity = false;
			p8.MaxNumKey = 0;
			var p9 = new ColumnDefinition("etstarttextnum", DataType.Integer);
			p9.Property = "_etstarttextnum";
			p9.IsPrimary = false;
			p9.IsIdentity = false;
			p9.MaxNumKey = 0;
			var p10 = new ColumnDefinition("etendtextnum", DataType.Integer);
			p10.Property = "_etendtextnum";
			p10.IsPrimary = false;
			p10.IsIdentity = false;
			p10.MaxNumKey = 0;
			var p11 = new ColumnDefinition("ettypename", DataType.Char, 60);
			p11.Property = "_ettypename";
			p11.IsPrimary = false;
			p11.IsIdentity = false;
			p11.MaxNumKey = 0;
			var p12 = new ColumnDefinition("etfieldname", DataType.Char, 23);
			p12.Property = "_etfieldname";
			p12.IsPrimary = false;
			p12.IsIdentity = false;
			p12.MaxNumKey = 0;
			var p13 = new ColumnDefinition("etdatatype", DataType.Integer);
			p13.Property = "_etdatatype";
			p13.IsPrimary = false;
			p13.IsIdentity = false;
			p13.MaxNumKey = 0;
			// Three indexes: a unique one on the primary key, a composite one on entitytypenum
			// followed by etitemid, and one on eteventdate.
			var i1 = new IndexDefinition("entityitemhistory1", new[] { p1 }, DbSpace.IndexPart);
			i1.IsUnique = true;
			var i2 = new IndexDefinition("entityitemhistory2", new[] { p3, p4 }, DbSpace.IndexPart);
			var i3 = new IndexDefinition("entityitemhistory3", new[] { p5 }, DbSpace.IndexPart);
			// The column array order, p1 to p13, matches the order of Columns.All.
			return new TableDefinition("entityitemhistory", new[] { p1, p2, p3, p4, p5, p6, p7, p8, p9, p10, p11, p12, p13 }, new[] { i1, i2, i3 }, DbSpace.IndexPart, typeof(entityitemhistory), "dranerel");
		}

	}
}
