/*
 * Maps one row of the rcmpatparseflds table to an object holding eight values: a parse-file
 * number, a key-type number, an order number, a default string, and four long format or flag
 * settings. initTableDef builds one table layout during static initialization, and both
 * GetTableDefinition and the nested Columns class read it. Each property setter passes its backing
 * field by reference, with its column name, to setFieldIfDifferent. InitializeColumns registers a
 * lambda that binds each field to its Columns entry. Every column name is written as a literal in
 * the setters, Columns, ColumnNames and initTableDef, so a rename must change all four.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	[Serializable()]
	public sealed class rcmpatparseflds : DataObject 
	{
		#region Instantiation
		public rcmpatparseflds() : base() {}
		#endregion

		#region Fields
		private long _parsefilenum;
		private long _keytypenum;
		private long _ordernum;
		/// <summary>
		/// Starts from Default.ONBASE_DEFAULT_STRING rather than null, so an instance that is never
		/// loaded or set still holds that shared default.
		/// </summary>
		private string _defaultvalue = Default.ONBASE_DEFAULT_STRING;
		private long _dateformat;
		private long _dateseparator;
		private long _currencyformat;
		private long _flags;
		private static string _tableName;
		#endregion

		#region Properties
		/// <summary>
		/// Returns the static definition built by initTableDef, so every instance shares one
		/// TableDefinition object.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef; 
		}

		public long parsefilenum
		{
			get { return _parsefilenum; }
			// The string passed with the field must match ColumnNames.PARSEFILENUM. The other
			// setters follow the same pattern with their own names.
			set { setFieldIfDifferent<long>(ref _parsefilenum, value, "parsefilenum"); }
		}

		public long keytypenum
		{
			get { return _keytypenum; }
			set { setFieldIfDifferent<long>(ref _keytypenum, value, "keytypenum"); }
		}

		public long ordernum
		{
			get { return _ordernum; }
			set { setFieldIfDifferent<long>(ref _ordernum, value, "ordernum"); }
		}

		public string defaultvalue
		{
			get { return _defaultvalue; }
			set { setFieldIfDifferent<string>(ref _defaultvalue, value, "defaultvalue"); }
		}

		public long dateformat
		{
			get { return _dateformat; }
			set { setFieldIfDifferent<long>(ref _dateformat, value, "dateformat"); }
		}

		public long dateseparator
		{
			get { return _dateseparator; }
			set { setFieldIfDifferent<long>(ref _dateseparator, value, "dateseparator"); }
		}

		public long currencyformat
		{
			get { return _currencyformat; }
			set { setFieldIfDifferent<long>(ref _currencyformat, value, "currencyformat"); }
		}

		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent<long>(ref _flags, value, "flags"); }
		}
		#endregion

		/// <summary>
		/// Computed on first read from the CLR type name, which equals the literal table name
		/// passed to TableDefinition below. Renaming the class without changing that literal would
		/// make the two differ.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(rcmpatparseflds).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The lambda captures this, so the mapper reaches this instance's fields through the
			// ref arguments. Each field is paired with the Columns entry of the same name.
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref this._parsefilenum, Columns.PARSEFILENUM);
				objectMapper.MapColumn(ref this._keytypenum, Columns.KEYTYPENUM);
				objectMapper.MapColumn(ref this._ordernum, Columns.ORDERNUM);
				objectMapper.MapColumn(ref this._defaultvalue, Columns.DEFAULTVALUE);
				objectMapper.MapColumn(ref this._dateformat, Columns.DATEFORMAT);
				objectMapper.MapColumn(ref this._dateseparator, Columns.DATESEPARATOR);
				objectMapper.MapColumn(ref this._currencyformat, Columns.CURRENCYFORMAT);
				objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
			});
		}

		/// <summary>
		/// Set by a static field initializer, so the layout exists before any instance is built.
		/// Columns reads this field through the outer type, which forces that initializer to run
		/// before any column handle is created.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		#region RevenueCycleManagement
		//no max Num key data
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		/// <summary>
		/// Returns false. With SetMaxnumKey left empty, nothing in this class assigns key values
		/// for this table.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		#endregion

		#region Column and Property Names
		/// <summary>
		/// Typed column handles bound to _tableDef. All lists them in the same order as the columns
		/// array in initTableDef.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn PARSEFILENUM = DatabaseColumn.Create<IntegerColumn>("parsefilenum", _tableDef);
			public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
			public static readonly IntegerColumn ORDERNUM = DatabaseColumn.Create<IntegerColumn>("ordernum", _tableDef);
			public static readonly CharColumn DEFAULTVALUE = DatabaseColumn.Create<CharColumn>("defaultvalue", _tableDef);
			public static readonly IntegerColumn DATEFORMAT = DatabaseColumn.Create<IntegerColumn>("dateformat", _tableDef);
			public static readonly IntegerColumn DATESEPARATOR = DatabaseColumn.Create<IntegerColumn>("dateseparator", _tableDef);
			public static readonly IntegerColumn CURRENCYFORMAT = DatabaseColumn.Create<IntegerColumn>("currencyformat", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			public static readonly AllColumns All = DatabaseColumn.Create(
				PARSEFILENUM,
				KEYTYPENUM,
				ORDERNUM,
				DEFAULTVALUE,
				DATEFORMAT,
				DATESEPARATOR,
				CURRENCYFORMAT,
				FLAGS
			);
		}

		/// <summary>
		/// The same names as compile-time constants, usable where a constant expression is
		/// required, such as switch labels or attribute arguments.
		/// </summary>
		public static class ColumnNames
		{
			public const string PARSEFILENUM = "parsefilenum";
			public const string KEYTYPENUM = "keytypenum";
			public const string ORDERNUM = "ordernum";
			public const string DEFAULTVALUE = "defaultvalue";
			public const string DATEFORMAT = "dateformat";
			public const string DATESEPARATOR = "dateseparator";
			public const string CURRENCYFORMAT = "currencyformat";
			public const string FLAGS = "flags";
		}
		#endregion

		#region Table Definition
		/// <summary>
		/// No column here is primary, identity or given a nonzero MaxNumKey, so the table has no
		/// key column defined by this class.
		/// </summary>
		internal static TableDefinition initTableDef() 
		{
			ColumnDefinition parsefilenum = new ColumnDefinition
				("parsefilenum",DataType.LongVarchar);
			parsefilenum.Property = "_parsefilenum";
			parsefilenum.IsPrimary = false;
			parsefilenum.IsIdentity = false;
			parsefilenum.MaxNumKey = 0;
			ColumnDefinition keytypenum = new ColumnDefinition
				("keytypenum",DataType.LongVarchar);
			keytypenum.Property = "_keytypenum";
			keytypenum.IsPrimary = false;
			keytypenum.IsIdentity = false;
			keytypenum.MaxNumKey = 0;
			ColumnDefinition ordernum = new ColumnDefinition
				("ordernum",DataType.LongVarchar);
			ordernum.Property = "_ordernum";
			ordernum.IsPrimary = false;
			ordernum.IsIdentity = false;
			ordernum.MaxNumKey = 0;
			ColumnDefinition defaultvalue = new ColumnDefinition
				("defaultvalue",DataType.Char,255);
			defaultvalue.Property = "_defaultvalue";
			defaultvalue.IsPrimary = false;
			defaultvalue.IsIdentity = false;
			defaultvalue.MaxNumKey = 0;
			ColumnDefinition dateformat = new ColumnDefinition
				("dateformat",DataType.LongVarchar);
			dateformat.Property = "_dateformat";
			dateformat.IsPrimary = false;
			dateformat.IsIdentity = false;
			dateformat.MaxNumKey = 0;
			ColumnDefinition dateseparator = new ColumnDefinition
				("dateseparator",DataType.LongVarchar);
			dateseparator.Property = "_dateseparator";
			dateseparator.IsPrimary = false;
			dateseparator.IsIdentity = false;
			dateseparator.MaxNumKey = 0;
			ColumnDefinition currencyformat = new ColumnDefinition
				("currencyformat",DataType.LongVarchar);
			currencyformat.Property = "_currencyformat";
			currencyformat.IsPrimary = false;
			currencyformat.IsIdentity = false;
			currencyformat.MaxNumKey = 0;
			ColumnDefinition flags = new ColumnDefinition
				("flags",DataType.LongVarchar);
			flags.Property = "_flags";
			flags.IsPrimary = false;
			flags.IsIdentity = false;
			flags.MaxNumKey = 0;

			ColumnDefinition[] columns = new ColumnDefinition[]
			{parsefilenum,
				keytypenum,
				ordernum,
				defaultvalue,
				dateformat,
				dateseparator,
				currencyformat,
				flags
			};


			// The one index, rcmpatparseflds1, covers parsefilenum first and then ordernum.
			// Lookups by parse file, optionally narrowed by order number, match its column order.
			// It is not marked unique here.
			IndexDefinition[] indexes = new IndexDefinition[]{new IndexDefinition("rcmpatparseflds1",new ColumnDefinition[]{
					parsefilenum, ordernum},DbSpace.TABLE_DEFAULT)};

			return new TableDefinition("rcmpatparseflds",
				columns,indexes,DbSpace.TABLE_DEFAULT,typeof(rcmpatparseflds),"dranerel");
		}
		#endregion

	}
}
