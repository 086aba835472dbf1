/*
 * Represents one row of the x12n835isa table as an object with eighteen mapped columns. Properties
 * read private backing fields and send each write through setFieldIfDifferent with the property
 * name. One static TableDefinition, built by initTableDef at type initialization, describes the
 * columns and two indexes. GetTableDefinition hands out that definition, and the nested Columns
 * class builds typed handles from it that InitializeColumns binds to the backing fields.
 * SetMaxnumKey fills the primary key from KeyGenerator only while it is zero. A new column needs a
 * property, field, initTableDef entry, Columns handle plus All entry, ColumnNames constant and map
 * line.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// Generated code to encapsulate a row of the [x12n835isa] table in the
	/// FenteLor table dictionary.
	/// </summary>
	/// <remarks>
	/// meldanix.cs.template
	///
	/// This file is used as a base for generating source code.  Any unrecognized tags will be removed when code is generated.
	///
	/// Recognized Values:
	///		TableName - 'x12n835isa'
	///		NameSpace - 'FenteLor'
	///		MainDBObject - 'true'
	///		ClassName - 'x12n835isa'
	///		Everything between and including - &ltMeldanix TAG='Class_TableDef_Start'&gt;
	///											and - &ltMeldanix TAG='Class_TableDef_Start'&gt;
	///											is replaced with the TableDefinition serialized
	/// </remarks>
	[Serializable]
	public sealed class x12n835isa : DataObject
	{
		#region --- Public Fields ---

		/// <summary>
		/// The string properties all follow one pattern: the getter returns the backing field,
		/// which starts as the shared default string rather than null, and the setter passes the
		/// new value and the property name to setFieldIfDifferent instead of assigning directly.
		/// Each column's database width lives in initTableDef, for example 2 characters here and 10
		/// for isa02authinfo; nothing in the property itself checks length.
		/// </summary>
		public string isa01authinfoq
		{
			get { return _isa01authinfoq; }
			set { setFieldIfDifferent(ref _isa01authinfoq, value, nameof(isa01authinfoq)); }
		}

		public string isa02authinfo
		{
			get { return _isa02authinfo; }
			set { setFieldIfDifferent(ref _isa02authinfo, value, nameof(isa02authinfo)); }
		}

		public string isa03secinfoq
		{
			get { return _isa03secinfoq; }
			set { setFieldIfDifferent(ref _isa03secinfoq, value, nameof(isa03secinfoq)); }
		}

		public string isa04secinfo
		{
			get { return _isa04secinfo; }
			set { setFieldIfDifferent(ref _isa04secinfo, value, nameof(isa04secinfo)); }
		}

		public string isa05sendidq
		{
			get { return _isa05sendidq; }
			set { setFieldIfDifferent(ref _isa05sendidq, value, nameof(isa05sendidq)); }
		}

		public string isa06sendid
		{
			get { return _isa06sendid; }
			set { setFieldIfDifferent(ref _isa06sendid, value, nameof(isa06sendid)); }
		}

		public string isa07recvidq
		{
			get { return _isa07recvidq; }
			set { setFieldIfDifferent(ref _isa07recvidq, value, nameof(isa07recvidq)); }
		}

		public string isa08recvid
		{
			get { return _isa08recvid; }
			set { setFieldIfDifferent(ref _isa08recvid, value, nameof(isa08recvid)); }
		}

		/// <summary>
		/// The only DateTime column; its backing field starts at the shared default date value, and
		/// it maps to a DateTimeColumn rather than a CharColumn.
		/// </summary>
		public DateTime isa09date
		{
			get { return _isa09date; }
			set { setFieldIfDifferent(ref _isa09date, value, nameof(isa09date)); }
		}

		/// <summary>
		/// Kept as an 8-character text column separate from isa09date, so time values are stored as
		/// strings and are never combined with the date anywhere in this class.
		/// </summary>
		public string isa10time
		{
			get { return _isa10time; }
			set { setFieldIfDifferent(ref _isa10time, value, nameof(isa10time)); }
		}

		public string isa11ctrlstdid
		{
			get { return _isa11ctrlstdid; }
			set { setFieldIfDifferent(ref _isa11ctrlstdid, value, nameof(isa11ctrlstdid)); }
		}

		public string isa12ctrlversion
		{
			get { return _isa12ctrlversion; }
			set { setFieldIfDifferent(ref _isa12ctrlversion, value, nameof(isa12ctrlversion)); }
		}

		public string isa13ctrlnumber
		{
			get { return _isa13ctrlnumber; }
			set { setFieldIfDifferent(ref _isa13ctrlnumber, value, nameof(isa13ctrlnumber)); }
		}

		public string isa14ackrequested
		{
			get { return _isa14ackrequested; }
			set { setFieldIfDifferent(ref _isa14ackrequested, value, nameof(isa14ackrequested)); }
		}

		public string isa15usageindicator
		{
			get { return _isa15usageindicator; }
			set { setFieldIfDifferent(ref _isa15usageindicator, value, nameof(isa15usageindicator)); }
		}

		public string isa16separator
		{
			get { return _isa16separator; }
			set { setFieldIfDifferent(ref _isa16separator, value, nameof(isa16separator)); }
		}

		/// <summary>
		/// Primary key of the row, marked IsPrimary and covered by the unique index x12n835isa1; a
		/// value of 0 is read by SetMaxnumKey as not yet assigned.
		/// </summary>
		public long isa835num
		{
			get { return _isa835num; }
			set { setFieldIfDifferent(ref _isa835num, value, nameof(isa835num)); }
		}

		/// <summary>
		/// Has no key generation (its MaxNumKey is 0) but is covered by the non-unique index
		/// x12n835isa2, so several rows may share one value.
		/// </summary>
		public long batchnum
		{
			get { return _batchnum; }
			set { setFieldIfDifferent(ref _batchnum, value, nameof(batchnum)); }
		}

		/// <summary>
		/// Built lazily from the class name, so it yields "x12n835isa", the same name passed to
		/// TableDefinition; two threads reading it first at once may both assign, but they store
		/// the same string.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (null == _tableName)
				{
					_tableName = typeof(x12n835isa).Name;
				}
				return _tableName;
			}
		}
		#endregion --- Public Fields ---

		#region --- Protected Methods ---

		/// <summary>
		/// Every instance returns the same static definition built at type initialization, so
		/// anything done to it is seen by all rows.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		/// <summary>
		/// Used By object serialization code to add in all of the DataObjects fields
		/// </summary>
		/// <param name="builder">Used to build up the necessary fields for object serialization</param>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The mapping is deferred: the builder receives a lambda to run later against an
			// object mapper, pairing each backing field, passed by ref so the mapper can read and
			// write it in place, with its typed handle from Columns.
			builder.SetMapAction(objectMapper =>
			{

				// Because fields are mapped by ref, values the mapper writes land directly in
				// storage and do not pass through the property setters; the order follows the
				// Columns declarations, key and batch first.
				objectMapper.MapColumn(ref _isa835num, Columns.ISA835NUM);
				objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
				objectMapper.MapColumn(ref _isa01authinfoq, Columns.ISA01AUTHINFOQ);
				objectMapper.MapColumn(ref _isa02authinfo, Columns.ISA02AUTHINFO);
				objectMapper.MapColumn(ref _isa03secinfoq, Columns.ISA03SECINFOQ);
				objectMapper.MapColumn(ref _isa04secinfo, Columns.ISA04SECINFO);
				objectMapper.MapColumn(ref _isa05sendidq, Columns.ISA05SENDIDQ);
				objectMapper.MapColumn(ref _isa06sendid, Columns.ISA06SENDID);
				objectMapper.MapColumn(ref _isa07recvidq, Columns.ISA07RECVIDQ);
				objectMapper.MapColumn(ref _isa08recvid, Columns.ISA08RECVID);
				// Field and handle types are paired throughout: DateTime with DateTimeColumn here,
				// string with CharColumn and long with IntegerColumn elsewhere, so changing a
				// field's type means changing its handle type too.
				objectMapper.MapColumn(ref _isa09date, Columns.ISA09DATE);
				objectMapper.MapColumn(ref _isa10time, Columns.ISA10TIME);
				objectMapper.MapColumn(ref _isa11ctrlstdid, Columns.ISA11CTRLSTDID);
				objectMapper.MapColumn(ref _isa12ctrlversion, Columns.ISA12CTRLVERSION);
				objectMapper.MapColumn(ref _isa13ctrlnumber, Columns.ISA13CTRLNUMBER);
				objectMapper.MapColumn(ref _isa14ackrequested, Columns.ISA14ACKREQUESTED);
				objectMapper.MapColumn(ref _isa15usageindicator, Columns.ISA15USAGEINDICATOR);
				objectMapper.MapColumn(ref _isa16separator, Columns.ISA16SEPARATOR);
			});
		}

		/// <summary>
		/// Sets the value of _x12n835isa using KeyGenerator that the row will be inserted into
		///	using KeyGenerator object. Used primary in DX import.
		/// </summary>
		/// <param name="dataSourceName">Database connection name</param>
		/// <see cref="KeyGenerator"/>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Only a zero key is replaced, so a row that already carries one keeps it: a new row
			// with isa835num 0 gets a value from KeyGenerator, while a row set to 42 stays at 42.
			if (isa835num == 0)
			{
				// The assignment goes through the isa835num property, so the generated key passes
				// through setFieldIfDifferent like any other change.
				isa835num = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ISA835Num);
			}
		}
		
		/// <summary>
		/// Always returns false for this class.
		/// </summary>
		public override bool UseNonStandardKeyGeneration => false;

		#endregion --- Protected Methods ---

		#region --- Internal Methods and Constructors ---

		/// <summary>
		/// Called from the static _tableDef initializer; it must not read Columns or _tableDef,
		/// because Columns builds its handles from _tableDef and would see it still null during
		/// this call.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// Array order matters: the index definitions below pick columns by position, so
			// columns[0] must stay isa835num and columns[1] batchnum, and inserting a column ahead
			// of them would move the indexes without any error.
			var columns = new ColumnDefinition[]
				{
 					new ColumnDefinition("isa835num", DataType.Integer)
 					{
 						// Property holds the private backing field's name as text, so renaming the
 						// field means updating this string by hand; MaxNumKey is set only on this
 						// primary column, every other column using 0.
 						Property = "_isa835num",
 						IsPrimary = true,
 						IsIdentity = false,
 						MaxNumKey = 999
 					},
 					new ColumnDefinition("batchnum", DataType.Integer)
 					{
 						Property = "_batchnum",
 						IsPrimary = false,
 						IsIdentity = false,
 						MaxNumKey = 0
 					},
 					new ColumnDefinition("isa01authinfoq", DataType.NChar, 2)
 					{
 						Property = "_isa01authinfoq",
 						IsPrimary = false,
 						IsIdentity = false,
 						MaxNumKey = 0
 					},
 					new ColumnDefinition("isa02authinfo", DataType.NChar, 10)
 					{
 						Property = "_isa02authinfo",
 						IsPrimary = false,
 						IsIdentity = false,
 						MaxNumKey = 0
 					},
 					new ColumnDefinition("isa03secinfoq", DataType.NChar, 2)
 					{
 						Property = "_isa03secinfoq",
 						IsPrimary = false,
 						IsIdentity = false,
 						MaxNumKey = 0
 					},
 					new ColumnDefinition("isa04secinfo", DataType.NChar, 10)
 					{
 						Property = "_isa04secinfo",
 						IsPrimary = false,
 						IsIdentity = false,
 						MaxNumKey = 0
 					},
 					new ColumnDefinition("isa05sendidq", DataType.NChar, 2)
 					{
 						Property = "_isa05sendidq",
 						IsPrimary = false,
 						IsIdentity = false,
 						MaxNumKey = 0
 					},
 					new ColumnDefinition("isa06sendid", DataType.NChar, 15)
 					{
 						Property = "_isa06sendid",
 						IsPrimary = false,
 						IsIdentity = false,
 						MaxNumKey = 0
 					},
 					new ColumnDefinition("isa07recvidq", DataType.NChar, 2)
 					{
 						Property = "_isa07recvidq",
 						IsPrimary = false,
 						IsIdentity = false,
 						MaxNumKey = 0
 					},
 					new ColumnDefinition("isa08recvid", DataType.NChar, 15)
 					{
 						Property = "_isa08recvid",
 						IsPrimary = false,
 						IsIdentity = false,
 						MaxNumKey = 0
 					},
 					new ColumnDefinition("isa09date", DataType.DateTime)
 					{
 						Property = "_isa09date",
 						IsPrimary = false,
 						IsIdentity = false,
 						MaxNumKey = 0
 					},
 					new ColumnDefinition("isa10time", DataType.NChar, 8)
 					{
 						Property = "_isa10time",
 						IsPrimary = false,
 						IsIdentity = false,
 						MaxNumKey = 0
 					},
 					new ColumnDefinition("isa11ctrlstdid", DataType.NChar, 1)
 					{
 						Property = "_isa11ctrlstdid",
 						IsPrimary = false,
 						IsIdentity = false,
 						MaxNumKey = 0
 					},
 					new ColumnDefinition("isa12ctrlversion", DataType.NChar, 5)
 					{
 						Property = "_isa12ctrlversion",
 						IsPrimary = false,
 						IsIdentity = false,
 						MaxNumKey = 0
 					},
 					new ColumnDefinition("isa13ctrlnumber", DataType.NChar, 9)
 					{
 						Property = "_isa13ctrlnumber",
 						IsPrimary = false,
 						IsIdentity = false,
 						MaxNumKey = 0
 					},
 					new ColumnDefinition("isa14ackrequested", DataType.NChar, 1)
 					{
 						Property = "_isa14ackrequested",
 						IsPrimary = false,
 						IsIdentity = false,
 						MaxNumKey = 0
 					},
 					new ColumnDefinition("isa15usageindicator", DataType.NChar, 1)
 					{
 						Property = "_isa15usageindicator",
 						IsPrimary = false,
 						IsIdentity = false,
 						MaxNumKey = 0
 					},
 					new ColumnDefinition("isa16separator", DataType.NChar, 1)
 					{
 						Property = "_isa16separator",
 						IsPrimary = false,
 						IsIdentity = false,
 						MaxNumKey = 0
 					}
				};

			// Two indexes: x12n835isa1 on the primary key and x12n835isa2 on batchnum; only the
			// first is marked unique.
			var indexes = new IndexDefinition[]
				{
					new IndexDefinition("x12n835isa1",
						new ColumnDefinition[]
						{
							columns[0],
						}, DbSpace.Default)
					{
						IsUnique = true
					},
					new IndexDefinition("x12n835isa2",
						new ColumnDefinition[]
						{
							columns[1],
						}, DbSpace.Default),
				};

			// Binds the table name, the columns, the indexes and this type into the single
			// definition that GetTableDefinition returns.
			return new TableDefinition("x12n835isa", columns, indexes, DbSpace.Default,
				typeof(x12n835isa), "dranerel");
		}

		#endregion --- Internal Methods and Constructors ---

		#region --- Private Fields --------

		/// <summary>
		/// String fields start at the shared default string instead of null, so a freshly
		/// constructed row already holds that value in every text column before anything is loaded.
		/// </summary>
		private string _isa01authinfoq = Common.Default.ONBASE_DEFAULT_STRING;

		private string _isa02authinfo = Common.Default.ONBASE_DEFAULT_STRING;

		private string _isa03secinfoq = Common.Default.ONBASE_DEFAULT_STRING;

		private string _isa04secinfo = Common.Default.ONBASE_DEFAULT_STRING;

		private string _isa05sendidq = Common.Default.ONBASE_DEFAULT_STRING;

		private string _isa06sendid = Common.Default.ONBASE_DEFAULT_STRING;

		private string _isa07recvidq = Common.Default.ONBASE_DEFAULT_STRING;

		private string _isa08recvid = Common.Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// The date field likewise starts at the shared default date constant.
		/// </summary>
		private DateTime _isa09date = Common.Default.ONBASE_DEFAULT_DATETIME;

		private string _isa10time = Common.Default.ONBASE_DEFAULT_STRING;

		private string _isa11ctrlstdid = Common.Default.ONBASE_DEFAULT_STRING;

		private string _isa12ctrlversion = Common.Default.ONBASE_DEFAULT_STRING;

		private string _isa13ctrlnumber = Common.Default.ONBASE_DEFAULT_STRING;

		private string _isa14ackrequested = Common.Default.ONBASE_DEFAULT_STRING;

		private string _isa15usageindicator = Common.Default.ONBASE_DEFAULT_STRING;

		private string _isa16separator = Common.Default.ONBASE_DEFAULT_STRING;


		#endregion --- Private Fields --------

		#region --- Public constructors ---
		/// <summary>
		/// Does nothing extra: all field defaults come from the initializers, and the key stays 0
		/// until set directly or assigned by SetMaxnumKey.
		/// </summary>
		public x12n835isa()
		{

		}
		#endregion --- Public constructors ---
		#region --- Definition classes ---
		/// <summary>
		/// Typed column handles for queries and mapping, each created from _tableDef; reading any
		/// of them first runs the outer class's static initialization, so _tableDef is already
		/// built when these initializers use it.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Names passed to Create must equal the ColumnDefinition names in initTableDef,
			/// because each handle is built from _tableDef plus that name.
			/// </summary>
			public static readonly IntegerColumn ISA835NUM = DatabaseColumn.Create<IntegerColumn>("isa835num", _tableDef);
			public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
			public static readonly CharColumn ISA01AUTHINFOQ = DatabaseColumn.Create<CharColumn>("isa01authinfoq", _tableDef);
			public static readonly CharColumn ISA02AUTHINFO = DatabaseColumn.Create<CharColumn>("isa02authinfo", _tableDef);
			public static readonly CharColumn ISA03SECINFOQ = DatabaseColumn.Create<CharColumn>("isa03secinfoq", _tableDef);
			public static readonly CharColumn ISA04SECINFO = DatabaseColumn.Create<CharColumn>("isa04secinfo", _tableDef);
			public static readonly CharColumn ISA05SENDIDQ = DatabaseColumn.Create<CharColumn>("isa05sendidq", _tableDef);
			public static readonly CharColumn ISA06SENDID = DatabaseColumn.Create<CharColumn>("isa06sendid", _tableDef);
			public static readonly CharColumn ISA07RECVIDQ = DatabaseColumn.Create<CharColumn>("isa07recvidq", _tableDef);
			public static readonly CharColumn ISA08RECVID = DatabaseColumn.Create<CharColumn>("isa08recvid", _tableDef);
			public static readonly DateTimeColumn ISA09DATE = DatabaseColumn.Create<DateTimeColumn>("isa09date", _tableDef);
			public static readonly CharColumn ISA10TIME = DatabaseColumn.Create<CharColumn>("isa10time", _tableDef);
			public static readonly CharColumn ISA11CTRLSTDID = DatabaseColumn.Create<CharColumn>("isa11ctrlstdid", _tableDef);
			public static readonly CharColumn ISA12CTRLVERSION = DatabaseColumn.Create<CharColumn>("isa12ctrlversion", _tableDef);
			public static readonly CharColumn ISA13CTRLNUMBER = DatabaseColumn.Create<CharColumn>("isa13ctrlnumber", _tableDef);
			public static readonly CharColumn ISA14ACKREQUESTED = DatabaseColumn.Create<CharColumn>("isa14ackrequested", _tableDef);
			public static readonly CharColumn ISA15USAGEINDICATOR = DatabaseColumn.Create<CharColumn>("isa15usageindicator", _tableDef);
			public static readonly CharColumn ISA16SEPARATOR = DatabaseColumn.Create<CharColumn>("isa16separator", _tableDef);
			/// <summary>
			/// All gathers every handle declared above, in the same order as the columns array; a
			/// new column left out of this list is left out of All.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ISA835NUM, BATCHNUM, ISA01AUTHINFOQ, ISA02AUTHINFO, ISA03SECINFOQ, ISA04SECINFO, ISA05SENDIDQ, ISA06SENDID, ISA07RECVIDQ, ISA08RECVID, ISA09DATE, ISA10TIME, ISA11CTRLSTDID, ISA12CTRLVERSION, ISA13CTRLNUMBER, ISA14ACKREQUESTED, ISA15USAGEINDICATOR, ISA16SEPARATOR });
		}
		/// <summary>
		/// Plain string constants equal to the column names, usable where a compile-time constant
		/// is needed, such as attribute arguments or switch labels; nothing ties them to
		/// initTableDef, so they must be kept in step by hand.
		/// </summary>
		public static class ColumnNames
		{
			public const string ISA835NUM = "isa835num";
			public const string BATCHNUM = "batchnum";
			public const string ISA01AUTHINFOQ = "isa01authinfoq";
			public const string ISA02AUTHINFO = "isa02authinfo";
			public const string ISA03SECINFOQ = "isa03secinfoq";
			public const string ISA04SECINFO = "isa04secinfo";
			public const string ISA05SENDIDQ = "isa05sendidq";
			public const string ISA06SENDID = "isa06sendid";
			public const string ISA07RECVIDQ = "isa07recvidq";
			public const string ISA08RECVID = "isa08recvid";
			public const string ISA09DATE = "isa09date";
			public const string ISA10TIME = "isa10time";
			public const string ISA11CTRLSTDID = "isa11ctrlstdid";
			public const string ISA12CTRLVERSION = "isa12ctrlversion";
			public const string ISA13CTRLNUMBER = "isa13ctrlnumber";
			public const string ISA14ACKREQUESTED = "isa14ackrequested";
			public const string ISA15USAGEINDICATOR = "isa15usageindicator";
			public const string ISA16SEPARATOR = "isa16separator";
		}
		#endregion --- Definition classes ---
		/// <summary>
		/// Static and shared by every instance; it is assigned during type initialization, before
		/// any member of Columns can read it.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

#pragma warning disable 1591
		/// <summary>
		/// Long fields have no initializer, so they start at 0, which SetMaxnumKey treats as an
		/// unassigned key for isa835num.
		/// </summary>
		private long _isa835num;
		private long _batchnum;
		/// <summary>
		/// Cache behind TableName, null until the first read.
		/// </summary>
		private static string _tableName;
#pragma warning restore 1591
	}
}
