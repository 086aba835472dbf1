/*
 * Maps one row of the olisobservation table onto a serializable DataObject whose fifteen private
 * fields are each exposed through a property that reports changes by column name. The static table
 * definition is built once by initTableDef when the type is first used, and the nested Columns
 * class derives its typed column handles from that definition. InitializeColumns binds each field
 * by reference to its Columns handle, so the field list, property names, definitions and handles
 * must stay in step. A new row gets its key from SetMaxnumKey, which asks the legacy key generator
 * only while the key is still zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	[System.Serializable]
	public sealed class olisobservation : DataObject
	{
		#region Private Fields

		/// <summary>
		/// Primary key of the row; zero means no key has been assigned yet, which is the condition
		/// SetMaxnumKey tests.
		/// </summary>
		private long _olisobservenum;
		private long _olisordernum;
		private long _olissessionnum;
		/// <summary>
		/// String fields start at the shared default string constant rather than at the language
		/// default, so an untouched object already holds that value in every string column.
		/// </summary>
		private string _obsvaluetype = Common.Default.ONBASE_DEFAULT_STRING;
		private string _obsidentifier = Common.Default.ONBASE_DEFAULT_STRING;
		private string _obstext = Common.Default.ONBASE_DEFAULT_STRING;
		private string _obscodingsys = Common.Default.ONBASE_DEFAULT_STRING;
		private string _obsvalue = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Held as a plain long, matching the LongInteger definition of its column, not as a .NET
		/// enum type.
		/// </summary>
		private long _obsvaluetypeenum;
		private string _obsunit = Common.Default.ONBASE_DEFAULT_STRING;
		private string _obsreferencerange = Common.Default.ONBASE_DEFAULT_STRING;
		private string _obsabnormal = Common.Default.ONBASE_DEFAULT_STRING;
		private string _obsresultstatus = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Starts at the shared default DateTime constant instead of DateTime.MinValue.
		/// </summary>
		private DateTime _observationtime = Common.Default.ONBASE_DEFAULT_DATETIME;
		private string _obsmethodtext = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Filled lazily by TableName on first read.
		/// </summary>
		private static string _tableName;

		#endregion

		#region Constructors

		public olisobservation() { }

		#endregion

		#region DataObject Overrides

		/// <summary>
		/// Built once during type initialization and shared by every instance; GetTableDefinition
		/// returns this same object rather than building a new one.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

		/// <summary>
		/// Assigns a key only when olisobservenum is zero: a new object holding 0 gets a value from
		/// KeyGenerator for LegacyKeys.OLISObserveNum, while a row already holding 42 keeps 42, so
		/// repeated calls never replace a key. The assignment goes through the property setter, so
		/// the new key is passed to setFieldIfDifferent like any other edit.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if ( olisobservenum == 0L )
			{
				olisobservenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.OLISObserveNum);
			}
		}

		/// <summary>
		/// Always reports false for this type.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
 		#endregion

		#region Public Properties


		/// <summary>
		/// Every setter passes the backing field by reference together with a column name string,
		/// so that string must match the name used in initTableDef and ColumnNames.
		/// </summary>
		public long olisobservenum
		{
			get { return this._olisobservenum; }
			set	{ this.setFieldIfDifferent(ref this._olisobservenum, value, "olisobservenum"); }
		}

		public long olisordernum
		{
			get { return this._olisordernum; }
			set	{ this.setFieldIfDifferent(ref this._olisordernum, value, "olisordernum"); }
		}

		public long olissessionnum
		{
			get { return this._olissessionnum; }
			set	{ this.setFieldIfDifferent(ref this._olissessionnum, value, "olissessionnum"); }
		}

		public string obsvaluetype
		{
			get { return this._obsvaluetype; }
			set	{ this.setFieldIfDifferent(ref this._obsvaluetype, value, "obsvaluetype"); }
		}

		public string obsidentifier
		{
			get { return this._obsidentifier; }
			set	{ this.setFieldIfDifferent(ref this._obsidentifier, value, "obsidentifier"); }
		}

		public string obstext
		{
			get { return this._obstext; }
			set	{ this.setFieldIfDifferent(ref this._obstext, value, "obstext"); }
		}

		public string obscodingsys
		{
			get { return this._obscodingsys; }
			set	{ this.setFieldIfDifferent(ref this._obscodingsys, value, "obscodingsys"); }
		}

		public string obsvalue
		{
			get { return this._obsvalue; }
			set	{ this.setFieldIfDifferent(ref this._obsvalue, value, "obsvalue"); }
		}

		/// <summary>
		/// Setting this property stores the number as given; no range check is made here.
		/// </summary>
		public long obsvaluetypeenum
		{
			get { return this._obsvaluetypeenum; }
			set	{ this.setFieldIfDifferent(ref this._obsvaluetypeenum, value, "obsvaluetypeenum"); }
		}

		public string obsunit
		{
			get { return this._obsunit; }
			set	{ this.setFieldIfDifferent(ref this._obsunit, value, "obsunit"); }
		}

		public string obsreferencerange
		{
			get { return this._obsreferencerange; }
			set	{ this.setFieldIfDifferent(ref this._obsreferencerange, value, "obsreferencerange"); }
		}

		public string obsabnormal
		{
			get { return this._obsabnormal; }
			set	{ this.setFieldIfDifferent(ref this._obsabnormal, value, "obsabnormal"); }
		}

		public string obsresultstatus
		{
			get { return this._obsresultstatus; }
			set	{ this.setFieldIfDifferent(ref this._obsresultstatus, value, "obsresultstatus"); }
		}

		/// <summary>
		/// Passed through setFieldIfDifferent like the other fields; no time zone conversion
		/// happens in this class.
		/// </summary>
		public DateTime observationtime
		{
			get { return this._observationtime; }
			set	{ this.setFieldIfDifferent(ref this._observationtime, value, "observationtime"); }
		}

		public string obsmethodtext
		{
			get { return this._obsmethodtext; }
			set	{ this.setFieldIfDifferent(ref this._obsmethodtext, value, "obsmethodtext"); }
		}


		#endregion

		#region Public Static Properties

		/// <summary>
		/// Returns the class name, which matches the table name literal in initTableDef only while
		/// the two are spelled the same; renaming the class would change this value but not the
		/// definition.
		/// </summary>
		public static string TableName
		{
			get
			{
				// Concurrent first reads each assign the same string, so the cached value is the
				// same whichever assignment lands last.
				if ( _tableName == null )
					_tableName = typeof( olisobservation ).Name;

				return _tableName;
			}
		}
		#endregion

		#region Static Helper Functions

		/// <summary>
		/// Binds each private field by reference to its typed handle in Columns, in the same order
		/// as the definitions in initTableDef; adding a column means adding a field, a property, a
		/// definition, a handle, a name constant and a line here.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _olisobservenum, Columns.OLISOBSERVENUM);
				objectMapper.MapColumn(ref _olisordernum, Columns.OLISORDERNUM);
				objectMapper.MapColumn(ref _olissessionnum, Columns.OLISSESSIONNUM);
				objectMapper.MapColumn(ref _obsvaluetype, Columns.OBSVALUETYPE);
				objectMapper.MapColumn(ref _obsidentifier, Columns.OBSIDENTIFIER);
				objectMapper.MapColumn(ref _obstext, Columns.OBSTEXT);
				objectMapper.MapColumn(ref _obscodingsys, Columns.OBSCODINGSYS);
				objectMapper.MapColumn(ref _obsvalue, Columns.OBSVALUE);
				objectMapper.MapColumn(ref _obsvaluetypeenum, Columns.OBSVALUETYPEENUM);
				objectMapper.MapColumn(ref _obsunit, Columns.OBSUNIT);
				objectMapper.MapColumn(ref _obsreferencerange, Columns.OBSREFERENCERANGE);
				objectMapper.MapColumn(ref _obsabnormal, Columns.OBSABNORMAL);
				objectMapper.MapColumn(ref _obsresultstatus, Columns.OBSRESULTSTATUS);
				objectMapper.MapColumn(ref _observationtime, Columns.OBSERVATIONTIME);
				objectMapper.MapColumn(ref _obsmethodtext, Columns.OBSMETHODTEXT);

			});
		}


		/// <summary>
		/// Builds fifteen column definitions in which only olisobservenum is primary and none is an
		/// identity, so keys come from SetMaxnumKey rather than from the database. String columns
		/// have fixed lengths, for example 1 for obsresultstatus and 200 for obstext and obsvalue,
		/// and each Property value names the private field that holds the column's data.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[]{
				new ColumnDefinition("olisobservenum", DataType.LongInteger)
				{
					Property = "_olisobservenum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 525
				},
				new ColumnDefinition("olisordernum", DataType.LongInteger)
				{
					Property = "_olisordernum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("olissessionnum", DataType.LongInteger)
				{
					Property = "_olissessionnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("obsvaluetype", DataType.StringFixedLength, 4)
				{
					Property = "_obsvaluetype",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("obsidentifier", DataType.StringFixedLength, 20)
				{
					Property = "_obsidentifier",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("obstext", DataType.StringFixedLength, 200)
				{
					Property = "_obstext",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("obscodingsys", DataType.StringFixedLength, 20)
				{
					Property = "_obscodingsys",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("obsvalue", DataType.StringFixedLength, 200)
				{
					Property = "_obsvalue",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("obsvaluetypeenum", DataType.LongInteger)
				{
					Property = "_obsvaluetypeenum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("obsunit", DataType.StringFixedLength, 60)
				{
					Property = "_obsunit",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("obsreferencerange", DataType.StringFixedLength, 60)
				{
					Property = "_obsreferencerange",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("obsabnormal", DataType.StringFixedLength, 5)
				{
					Property = "_obsabnormal",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("obsresultstatus", DataType.StringFixedLength, 1)
				{
					Property = "_obsresultstatus",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("observationtime", DataType.DateTime)
				{
					Property = "_observationtime",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("obsmethodtext", DataType.StringFixedLength, 60)
				{
					Property = "_obsmethodtext",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};

			// Indexes refer to columns by array position: olisobservation1 covers columns[0], the
			// key, and olisobservation2 covers columns[1] and columns[2], the order and session
			// numbers; reordering the array above silently changes what these indexes cover.
			IndexDefinition[] indexes = new IndexDefinition[]
			{
				new IndexDefinition("olisobservation1", new ColumnDefinition[]{ columns[0] }, DbSpace.Index)
				{
					// Only the key index is marked unique; the order and session index sets no
					// IsUnique value.
					IsUnique = true
				},
				new IndexDefinition("olisobservation2", new ColumnDefinition[]{ columns[1], columns[2] }, DbSpace.Index)
			};

			// The table, its indexes and the defined storage space are all placed in the index
			// space, and the schema is tagged "dranerel".
			return new TableDefinition("olisobservation", columns, indexes, DbSpace.Index, typeof(olisobservation), "dranerel");
		}
		#endregion

		/// <summary>
		/// Each handle is looked up by name in _tableDef, so reading any member of this class first
		/// runs the outer type's static setup that builds that definition.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn OLISOBSERVENUM = DatabaseColumn.Create<IntegerColumn>("olisobservenum", _tableDef);
			public static readonly IntegerColumn OLISORDERNUM = DatabaseColumn.Create<IntegerColumn>("olisordernum", _tableDef);
			public static readonly IntegerColumn OLISSESSIONNUM = DatabaseColumn.Create<IntegerColumn>("olissessionnum", _tableDef);
			public static readonly CharColumn OBSVALUETYPE = DatabaseColumn.Create<CharColumn>("obsvaluetype", _tableDef);
			public static readonly CharColumn OBSIDENTIFIER = DatabaseColumn.Create<CharColumn>("obsidentifier", _tableDef);
			public static readonly CharColumn OBSTEXT = DatabaseColumn.Create<CharColumn>("obstext", _tableDef);
			public static readonly CharColumn OBSCODINGSYS = DatabaseColumn.Create<CharColumn>("obscodingsys", _tableDef);
			public static readonly CharColumn OBSVALUE = DatabaseColumn.Create<CharColumn>("obsvalue", _tableDef);
			public static readonly IntegerColumn OBSVALUETYPEENUM = DatabaseColumn.Create<IntegerColumn>("obsvaluetypeenum", _tableDef);
			public static readonly CharColumn OBSUNIT = DatabaseColumn.Create<CharColumn>("obsunit", _tableDef);
			public static readonly CharColumn OBSREFERENCERANGE = DatabaseColumn.Create<CharColumn>("obsreferencerange", _tableDef);
			public static readonly CharColumn OBSABNORMAL = DatabaseColumn.Create<CharColumn>("obsabnormal", _tableDef);
			public static readonly CharColumn OBSRESULTSTATUS = DatabaseColumn.Create<CharColumn>("obsresultstatus", _tableDef);
			public static readonly DateTimeColumn OBSERVATIONTIME = DatabaseColumn.Create<DateTimeColumn>("observationtime", _tableDef);
			public static readonly CharColumn OBSMETHODTEXT = DatabaseColumn.Create<CharColumn>("obsmethodtext", _tableDef);
			/// <summary>
			/// Groups all fifteen handles in the same order as the column definitions.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(OLISOBSERVENUM,OLISORDERNUM,OLISSESSIONNUM,OBSVALUETYPE,OBSIDENTIFIER,OBSTEXT,OBSCODINGSYS,OBSVALUE,OBSVALUETYPEENUM,OBSUNIT,OBSREFERENCERANGE,OBSABNORMAL,OBSRESULTSTATUS,OBSERVATIONTIME,OBSMETHODTEXT);
		}
		/// <summary>
		/// Compile-time constants holding the same names as the column definitions, usable where a
		/// constant expression is required, such as attribute arguments or switch labels.
		/// </summary>
		public static class ColumnNames
		{
			public const string OLISOBSERVENUM = "olisobservenum";
			public const string OLISORDERNUM = "olisordernum";
			public const string OLISSESSIONNUM = "olissessionnum";
			public const string OBSVALUETYPE = "obsvaluetype";
			public const string OBSIDENTIFIER = "obsidentifier";
			public const string OBSTEXT = "obstext";
			public const string OBSCODINGSYS = "obscodingsys";
			public const string OBSVALUE = "obsvalue";
			public const string OBSVALUETYPEENUM = "obsvaluetypeenum";
			public const string OBSUNIT = "obsunit";
			public const string OBSREFERENCERANGE = "obsreferencerange";
			public const string OBSABNORMAL = "obsabnormal";
			public const string OBSRESULTSTATUS = "obsresultstatus";
			public const string OBSERVATIONTIME = "observationtime";
			public const string OBSMETHODTEXT = "obsmethodtext";
		}
	}
}
