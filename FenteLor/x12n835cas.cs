/*
 * Maps one row of the x12n835cas table onto a DataObject. Twenty-six private fields hold the row,
 * and public properties send every write through setFieldIfDifferent along with the column name.
 * InitializeColumns binds each field to its typed column object. initTableDef builds the table
 * layout once into a static TableDefinition; GetTableDefinition hands that definition to the base
 * class, and the nested Columns class reads it when it creates its column objects. Column names
 * are repeated as literals in the properties, in Columns, in ColumnNames and in initTableDef, and
 * as field names in each Property string, so a rename touches all of these places.
 */
using Meldanix.Data;
using System;
using SerializableAttribute = System.SerializableAttribute;
using NonSerializedAttribute = System.NonSerializedAttribute;

namespace FenteLor {
	/// <summary>
	/// Table x12n835cas
	/// </summary>
	[Serializable]
	public sealed class x12n835cas : DataObject {

		/// <summary>
		/// Returns the single static definition, so every instance of this type shares one
		/// TableDefinition. The static initializer assigns it before any instance can be
		/// constructed.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

		#region Simple Properties

		/// <summary>
		/// The first four longs each get a single-column index in initTableDef: batchnum, st835num,
		/// clp835num and svc835num. The later segposition and setposition fields have no index.
		/// </summary>
		private long _batchnum;
		private long _st835num;
		private long _clp835num;
		private long _svc835num;
		/// <summary>
		/// String fields start at the shared default string constant instead of null. A freshly
		/// constructed row carries that value in every character column until the mapper or a
		/// setter replaces it.
		/// </summary>
		private string _loopid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _segposition;
		private long _setposition;
		/// <summary>
		/// initTableDef declares the group code column as CharVar of length 2, the narrowest
		/// character column in this table.
		/// </summary>
		private string _cas01groupcode = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// From here the cas fields repeat in six groups of reason code, amount and quantity
		/// (02-04, 05-07, 08-10, 11-13, 14-16, 17-19). Adding the four numbering fields, loopid,
		/// the two positions and the group code gives 4 + 1 + 2 + 1 + 6 × 3 = 26, which is the size
		/// of the column array in initTableDef.
		/// </summary>
		private string _cas02reasoncode = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Amounts are decimal in memory and Currency in the table definition and in Columns. They
		/// start at 0 because they have no initializer.
		/// </summary>
		private decimal _cas03amount;
		/// <summary>
		/// Quantities are kept as strings of up to 15 characters, not as numbers, so any arithmetic
		/// on them needs the caller to parse them first.
		/// </summary>
		private string _cas04quantity = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _cas05reasoncode = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private decimal _cas06amount;
		private string _cas07quantity = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _cas08reasoncode = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private decimal _cas09amount;
		private string _cas10quantity = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _cas11reasoncode = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private decimal _cas12amount;
		private string _cas13quantity = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _cas14reasoncode = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private decimal _cas15amount;
		private string _cas16quantity = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _cas17reasoncode = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private decimal _cas18amount;
		private string _cas19quantity = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Every setter passes its backing field by reference together with a literal column name.
		/// That string is the same literal used in initTableDef and ColumnNames, but nothing links
		/// them at compile time, so a typo here would not be caught by the compiler.
		/// </summary>
		public long batchnum { get { return _batchnum; } set { setFieldIfDifferent(ref _batchnum, value, "batchnum"); } }
		public long st835num { get { return _st835num; } set { setFieldIfDifferent(ref _st835num, value, "st835num"); } }
		public long clp835num { get { return _clp835num; } set { setFieldIfDifferent(ref _clp835num, value, "clp835num"); } }
		public long svc835num { get { return _svc835num; } set { setFieldIfDifferent(ref _svc835num, value, "svc835num"); } }
		public String loopid { get { return _loopid; } set { setFieldIfDifferent(ref _loopid, value, "loopid"); } }
		public long segposition { get { return _segposition; } set { setFieldIfDifferent(ref _segposition, value, "segposition"); } }
		public long setposition { get { return _setposition; } set { setFieldIfDifferent(ref _setposition, value, "setposition"); } }
		public String cas01groupcode { get { return _cas01groupcode; } set { setFieldIfDifferent(ref _cas01groupcode, value, "cas01groupcode"); } }
		public String cas02reasoncode { get { return _cas02reasoncode; } set { setFieldIfDifferent(ref _cas02reasoncode, value, "cas02reasoncode"); } }
		/// <summary>
		/// Example: setting cas03amount to 25.50m passes ref _cas03amount, 25.50m and "cas03amount"
		/// to setFieldIfDifferent. Because the field is passed by reference rather than as a copy,
		/// the call can update it in place.
		/// </summary>
		public decimal cas03amount { get { return _cas03amount; } set { setFieldIfDifferent(ref _cas03amount, value, "cas03amount"); } }
		public String cas04quantity { get { return _cas04quantity; } set { setFieldIfDifferent(ref _cas04quantity, value, "cas04quantity"); } }
		public String cas05reasoncode { get { return _cas05reasoncode; } set { setFieldIfDifferent(ref _cas05reasoncode, value, "cas05reasoncode"); } }
		public decimal cas06amount { get { return _cas06amount; } set { setFieldIfDifferent(ref _cas06amount, value, "cas06amount"); } }
		public String cas07quantity { get { return _cas07quantity; } set { setFieldIfDifferent(ref _cas07quantity, value, "cas07quantity"); } }
		public String cas08reasoncode { get { return _cas08reasoncode; } set { setFieldIfDifferent(ref _cas08reasoncode, value, "cas08reasoncode"); } }
		public decimal cas09amount { get { return _cas09amount; } set { setFieldIfDifferent(ref _cas09amount, value, "cas09amount"); } }
		public String cas10quantity { get { return _cas10quantity; } set { setFieldIfDifferent(ref _cas10quantity, value, "cas10quantity"); } }
		public String cas11reasoncode { get { return _cas11reasoncode; } set { setFieldIfDifferent(ref _cas11reasoncode, value, "cas11reasoncode"); } }
		public decimal cas12amount { get { return _cas12amount; } set { setFieldIfDifferent(ref _cas12amount, value, "cas12amount"); } }
		public String cas13quantity { get { return _cas13quantity; } set { setFieldIfDifferent(ref _cas13quantity, value, "cas13quantity"); } }
		public String cas14reasoncode { get { return _cas14reasoncode; } set { setFieldIfDifferent(ref _cas14reasoncode, value, "cas14reasoncode"); } }
		public decimal cas15amount { get { return _cas15amount; } set { setFieldIfDifferent(ref _cas15amount, value, "cas15amount"); } }
		public String cas16quantity { get { return _cas16quantity; } set { setFieldIfDifferent(ref _cas16quantity, value, "cas16quantity"); } }
		public String cas17reasoncode { get { return _cas17reasoncode; } set { setFieldIfDifferent(ref _cas17reasoncode, value, "cas17reasoncode"); } }
		public decimal cas18amount { get { return _cas18amount; } set { setFieldIfDifferent(ref _cas18amount, value, "cas18amount"); } }
		public String cas19quantity { get { return _cas19quantity; } set { setFieldIfDifferent(ref _cas19quantity, value, "cas19quantity"); } }

		#endregion Simple Properties

		#region Static Members

		/// <summary>
		/// A static field initializer builds the table definition, so initTableDef runs once, when
		/// the type is first initialized. This happens before TableName, the Columns class or any
		/// instance can read _tableDef.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Returns the CLR type name, which is the same text as the table name literal passed in
		/// initTableDef. It is computed on the first read and cached in _tableName.
		/// </summary>
		public static string TableName {
			get {
				if(null == _tableName) {
					_tableName = typeof(x12n835cas).Name;
				}

				return _tableName;
			}
		}
		/// <summary>
		/// Stays null until TableName is read for the first time.
		/// </summary>
		private static string _tableName;

		/// <summary>
		/// This class defines the columns that are available on objects of this type
		/// to be used with DataDictionary Queries.
		/// </summary>
		public static class Columns {
			/// <summary>
			/// Each column object is created against _tableDef. Reading that field from here starts
			/// the outer type's static initializer if it has not run yet, so the definition is
			/// already built. If initTableDef ever touched Columns, this class would initialize
			/// while _tableDef was still null.
			/// </summary>
			public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
			public static readonly IntegerColumn ST835NUM = DatabaseColumn.Create<IntegerColumn>("st835num", _tableDef);
			public static readonly IntegerColumn CLP835NUM = DatabaseColumn.Create<IntegerColumn>("clp835num", _tableDef);
			public static readonly IntegerColumn SVC835NUM = DatabaseColumn.Create<IntegerColumn>("svc835num", _tableDef);
			/// <summary>
			/// CharColumn is used for every CharVar column, IntegerColumn for every Long column and
			/// CurrencyColumn for every Currency column. The column object's type therefore follows
			/// the DataType given in initTableDef.
			/// </summary>
			public static readonly CharColumn LOOPID = DatabaseColumn.Create<CharColumn>("loopid", _tableDef);
			public static readonly IntegerColumn SEGPOSITION = DatabaseColumn.Create<IntegerColumn>("segposition", _tableDef);
			public static readonly IntegerColumn SETPOSITION = DatabaseColumn.Create<IntegerColumn>("setposition", _tableDef);
			public static readonly CharColumn CAS01GROUPCODE = DatabaseColumn.Create<CharColumn>("cas01groupcode", _tableDef);
			public static readonly CharColumn CAS02REASONCODE = DatabaseColumn.Create<CharColumn>("cas02reasoncode", _tableDef);
			public static readonly CurrencyColumn CAS03AMOUNT = DatabaseColumn.Create<CurrencyColumn>("cas03amount", _tableDef);
			public static readonly CharColumn CAS04QUANTITY = DatabaseColumn.Create<CharColumn>("cas04quantity", _tableDef);
			public static readonly CharColumn CAS05REASONCODE = DatabaseColumn.Create<CharColumn>("cas05reasoncode", _tableDef);
			public static readonly CurrencyColumn CAS06AMOUNT = DatabaseColumn.Create<CurrencyColumn>("cas06amount", _tableDef);
			public static readonly CharColumn CAS07QUANTITY = DatabaseColumn.Create<CharColumn>("cas07quantity", _tableDef);
			public static readonly CharColumn CAS08REASONCODE = DatabaseColumn.Create<CharColumn>("cas08reasoncode", _tableDef);
			public static readonly CurrencyColumn CAS09AMOUNT = DatabaseColumn.Create<CurrencyColumn>("cas09amount", _tableDef);
			public static readonly CharColumn CAS10QUANTITY = DatabaseColumn.Create<CharColumn>("cas10quantity", _tableDef);
			public static readonly CharColumn CAS11REASONCODE = DatabaseColumn.Create<CharColumn>("cas11reasoncode", _tableDef);
			public static readonly CurrencyColumn CAS12AMOUNT = DatabaseColumn.Create<CurrencyColumn>("cas12amount", _tableDef);
			public static readonly CharColumn CAS13QUANTITY = DatabaseColumn.Create<CharColumn>("cas13quantity", _tableDef);
			public static readonly CharColumn CAS14REASONCODE = DatabaseColumn.Create<CharColumn>("cas14reasoncode", _tableDef);
			public static readonly CurrencyColumn CAS15AMOUNT = DatabaseColumn.Create<CurrencyColumn>("cas15amount", _tableDef);
			public static readonly CharColumn CAS16QUANTITY = DatabaseColumn.Create<CharColumn>("cas16quantity", _tableDef);
			public static readonly CharColumn CAS17REASONCODE = DatabaseColumn.Create<CharColumn>("cas17reasoncode", _tableDef);
			public static readonly CurrencyColumn CAS18AMOUNT = DatabaseColumn.Create<CurrencyColumn>("cas18amount", _tableDef);
			public static readonly CharColumn CAS19QUANTITY = DatabaseColumn.Create<CharColumn>("cas19quantity", _tableDef);

			/// <summary>
			/// Columns object containing all possible columns.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { BATCHNUM, ST835NUM, CLP835NUM, SVC835NUM, LOOPID, SEGPOSITION, SETPOSITION, CAS01GROUPCODE, CAS02REASONCODE, CAS03AMOUNT, CAS04QUANTITY, CAS05REASONCODE, CAS06AMOUNT, CAS07QUANTITY, CAS08REASONCODE, CAS09AMOUNT, CAS10QUANTITY, CAS11REASONCODE, CAS12AMOUNT, CAS13QUANTITY, CAS14REASONCODE, CAS15AMOUNT, CAS16QUANTITY, CAS17REASONCODE, CAS18AMOUNT, CAS19QUANTITY });
		}

		/// <summary>
		/// This class contains constants for column names in this object's DataDictionary table.
		/// </summary>
		public static class ColumnNames {
			/// <summary>
			/// These constants are the same literals used in Columns and initTableDef. They let
			/// callers name a column as a string without going through a column object.
			/// </summary>
			public const string BATCHNUM = "batchnum";
			public const string ST835NUM = "st835num";
			public const string CLP835NUM = "clp835num";
			public const string SVC835NUM = "svc835num";
			public const string LOOPID = "loopid";
			public const string SEGPOSITION = "segposition";
			public const string SETPOSITION = "setposition";
			public const string CAS01GROUPCODE = "cas01groupcode";
			public const string CAS02REASONCODE = "cas02reasoncode";
			public const string CAS03AMOUNT = "cas03amount";
			public const string CAS04QUANTITY = "cas04quantity";
			public const string CAS05REASONCODE = "cas05reasoncode";
			public const string CAS06AMOUNT = "cas06amount";
			public const string CAS07QUANTITY = "cas07quantity";
			public const string CAS08REASONCODE = "cas08reasoncode";
			public const string CAS09AMOUNT = "cas09amount";
			public const string CAS10QUANTITY = "cas10quantity";
			public const string CAS11REASONCODE = "cas11reasoncode";
			public const string CAS12AMOUNT = "cas12amount";
			public const string CAS13QUANTITY = "cas13quantity";
			public const string CAS14REASONCODE = "cas14reasoncode";
			public const string CAS15AMOUNT = "cas15amount";
			public const string CAS16QUANTITY = "cas16quantity";
			public const string CAS17REASONCODE = "cas17reasoncode";
			public const string CAS18AMOUNT = "cas18amount";
			public const string CAS19QUANTITY = "cas19quantity";
		}

		#endregion Static Members

		/// <summary>
		/// Registers a map action with the builder instead of mapping right away. The lambda
		/// captures this instance, so each stored MapColumn call binds this object's own fields by
		/// reference.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction((objectMapper) => {
				// The order here follows the column array in initTableDef, from index 0 batchnum
				// to index 25 cas19quantity. Every field with a ColumnDefinition gets exactly one
				// MapColumn call.
				objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
				objectMapper.MapColumn(ref _st835num, Columns.ST835NUM);
				objectMapper.MapColumn(ref _clp835num, Columns.CLP835NUM);
				objectMapper.MapColumn(ref _svc835num, Columns.SVC835NUM);
				objectMapper.MapColumn(ref _loopid, Columns.LOOPID);
				objectMapper.MapColumn(ref _segposition, Columns.SEGPOSITION);
				objectMapper.MapColumn(ref _setposition, Columns.SETPOSITION);
				objectMapper.MapColumn(ref _cas01groupcode, Columns.CAS01GROUPCODE);
				objectMapper.MapColumn(ref _cas02reasoncode, Columns.CAS02REASONCODE);
				// Each amount field is paired with a CurrencyColumn, matching the Currency
				// DataType declared for it in initTableDef.
				objectMapper.MapColumn(ref _cas03amount, Columns.CAS03AMOUNT);
				objectMapper.MapColumn(ref _cas04quantity, Columns.CAS04QUANTITY);
				objectMapper.MapColumn(ref _cas05reasoncode, Columns.CAS05REASONCODE);
				objectMapper.MapColumn(ref _cas06amount, Columns.CAS06AMOUNT);
				objectMapper.MapColumn(ref _cas07quantity, Columns.CAS07QUANTITY);
				objectMapper.MapColumn(ref _cas08reasoncode, Columns.CAS08REASONCODE);
				objectMapper.MapColumn(ref _cas09amount, Columns.CAS09AMOUNT);
				objectMapper.MapColumn(ref _cas10quantity, Columns.CAS10QUANTITY);
				objectMapper.MapColumn(ref _cas11reasoncode, Columns.CAS11REASONCODE);
				objectMapper.MapColumn(ref _cas12amount, Columns.CAS12AMOUNT);
				objectMapper.MapColumn(ref _cas13quantity, Columns.CAS13QUANTITY);
				objectMapper.MapColumn(ref _cas14reasoncode, Columns.CAS14REASONCODE);
				objectMapper.MapColumn(ref _cas15amount, Columns.CAS15AMOUNT);
				objectMapper.MapColumn(ref _cas16quantity, Columns.CAS16QUANTITY);
				objectMapper.MapColumn(ref _cas17reasoncode, Columns.CAS17REASONCODE);
				objectMapper.MapColumn(ref _cas18amount, Columns.CAS18AMOUNT);
				objectMapper.MapColumn(ref _cas19quantity, Columns.CAS19QUANTITY);
			});
		}

		/// <summary>
		/// Left empty. This matches initTableDef, where every ColumnDefinition has MaxNumKey 0,
		/// IsPrimary false and IsIdentity false.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {}
		/// <summary>
		/// Reports false to the base class for every instance of this type.
		/// </summary>
		public override bool UseNonStandardKeyGeneration { get { return false; } }

		#region Constructors

		/// <summary>
		/// The constructor sets nothing itself. Numeric fields start at 0 and string fields start
		/// at the default constant from their initializers.
		/// </summary>
		public x12n835cas() {}

		#endregion

		#region TableDefintion

		/// <summary>
		/// Builds the fixed schema: 26 column definitions in property order, four single-column
		/// indexes, and the table definition that ties them together. The result is stored once in
		/// _tableDef. Calling this method again builds a new, separate definition.
		/// </summary>
		internal static TableDefinition initTableDef () {
			// The array size must equal the number of columns[i] assignments below. Indexes 0
			// through 25 are each filled exactly once, and any slot left unfilled would stay null.
			ColumnDefinition[] columns = new ColumnDefinition[26];
			// Property is set to the backing field's name, leading underscore included, not the
			// public property name. It is a plain string, so renaming the field does not update
			// it.
			columns[0] = new ColumnDefinition("batchnum", DataType.Long) {
				Property = "_batchnum",
				MaxNumKey = 0,
				IsPrimary = false,
				IsIdentity = false
			};
			columns[1] = new ColumnDefinition("st835num", DataType.Long) {
				Property = "_st835num",
				MaxNumKey = 0,
				IsPrimary = false,
				IsIdentity = false
			};
			columns[2] = new ColumnDefinition("clp835num", DataType.Long) {
				Property = "_clp835num",
				MaxNumKey = 0,
				IsPrimary = false,
				IsIdentity = false
			};
			columns[3] = new ColumnDefinition("svc835num", DataType.Long) {
				Property = "_svc835num",
				MaxNumKey = 0,
				IsPrimary = false,
				IsIdentity = false
			};
			// The length is passed as a long (5L). CharVar columns here use lengths of 2, 5 or 15,
			// while Long and Currency columns are built without a length.
			columns[4] = new ColumnDefinition("loopid", DataType.CharVar, 5L) {
				Property = "_loopid",
				MaxNumKey = 0,
				IsPrimary = false,
				IsIdentity = false
			};
			columns[5] = new ColumnDefinition("segposition", DataType.Long) {
				Property = "_segposition",
				MaxNumKey = 0,
				IsPrimary = false,
				IsIdentity = false
			};
			columns[6] = new ColumnDefinition("setposition", DataType.Long) {
				Property = "_setposition",
				MaxNumKey = 0,
				IsPrimary = false,
				IsIdentity = false
			};
			columns[7] = new ColumnDefinition("cas01groupcode", DataType.CharVar, 2L) {
				Property = "_cas01groupcode",
				MaxNumKey = 0,
				IsPrimary = false,
				IsIdentity = false
			};
			columns[8] = new ColumnDefinition("cas02reasoncode", DataType.CharVar, 5L) {
				Property = "_cas02reasoncode",
				MaxNumKey = 0,
				IsPrimary = false,
				IsIdentity = false
			};
			// Currency columns take no length argument, and the C# side holds them as decimal.
			columns[9] = new ColumnDefinition("cas03amount", DataType.Currency) {
				Property = "_cas03amount",
				MaxNumKey = 0,
				IsPrimary = false,
				IsIdentity = false
			};
			columns[10] = new ColumnDefinition("cas04quantity", DataType.CharVar, 15L) {
				Property = "_cas04quantity",
				MaxNumKey = 0,
				IsPrimary = false,
				IsIdentity = false
			};
			columns[11] = new ColumnDefinition("cas05reasoncode", DataType.CharVar, 5L) {
				Property = "_cas05reasoncode",
				MaxNumKey = 0,
				IsPrimary = false,
				IsIdentity = false
			};
			columns[12] = new ColumnDefinition("cas06amount", DataType.Currency) {
				Property = "_cas06amount",
				MaxNumKey = 0,
				IsPrimary = false,
				IsIdentity = false
			};
			columns[13] = new ColumnDefinition("cas07quantity", DataType.CharVar, 15L) {
				Property = "_cas07quantity",
				MaxNumKey = 0,
				IsPrimary = false,
				IsIdentity = false
			};
			columns[14] = new ColumnDefinition("cas08reasoncode", DataType.CharVar, 5L) {
				Property = "_cas08reasoncode",
				MaxNumKey = 0,
				IsPrimary = false,
				IsIdentity = false
			};
			columns[15] = new ColumnDefinition("cas09amount", DataType.Currency) {
				Property = "_cas09amount",
				MaxNumKey = 0,
				IsPrimary = false,
				IsIdentity = false
			};
			columns[16] = new ColumnDefinition("cas10quantity", DataType.CharVar, 15L) {
				Property = "_cas10quantity",
				MaxNumKey = 0,
				IsPrimary = false,
				IsIdentity = false
			};
			columns[17] = new ColumnDefinition("cas11reasoncode", DataType.CharVar, 5L) {
				Property = "_cas11reasoncode",
				MaxNumKey = 0,
				IsPrimary = false,
				IsIdentity = false
			};
			columns[18] = new ColumnDefinition("cas12amount", DataType.Currency) {
				Property = "_cas12amount",
				MaxNumKey = 0,
				IsPrimary = false,
				IsIdentity = false
			};
			columns[19] = new ColumnDefinition("cas13quantity", DataType.CharVar, 15L) {
				Property = "_cas13quantity",
				MaxNumKey = 0,
				IsPrimary = false,
				IsIdentity = false
			};
			columns[20] = new ColumnDefinition("cas14reasoncode", DataType.CharVar, 5L) {
				Property = "_cas14reasoncode",
				MaxNumKey = 0,
				IsPrimary = false,
				IsIdentity = false
			};
			columns[21] = new ColumnDefinition("cas15amount", DataType.Currency) {
				Property = "_cas15amount",
				MaxNumKey = 0,
				IsPrimary = false,
				IsIdentity = false
			};
			columns[22] = new ColumnDefinition("cas16quantity", DataType.CharVar, 15L) {
				Property = "_cas16quantity",
				MaxNumKey = 0,
				IsPrimary = false,
				IsIdentity = false
			};
			columns[23] = new ColumnDefinition("cas17reasoncode", DataType.CharVar, 5L) {
				Property = "_cas17reasoncode",
				MaxNumKey = 0,
				IsPrimary = false,
				IsIdentity = false
			};
			columns[24] = new ColumnDefinition("cas18amount", DataType.Currency) {
				Property = "_cas18amount",
				MaxNumKey = 0,
				IsPrimary = false,
				IsIdentity = false
			};
			// This is the last slot, index 25. Adding a column means growing this array and adding
			// matching entries to Columns, the All list, ColumnNames and the map action.
			columns[25] = new ColumnDefinition("cas19quantity", DataType.CharVar, 15L) {
				Property = "_cas19quantity",
				MaxNumKey = 0,
				IsPrimary = false,
				IsIdentity = false
			};

			// Each index covers one column and uses the default space. x12n835cas1 is on st835num
			// (columns[1]), x12n835cas2 on clp835num, x12n835cas3 on svc835num and x12n835cas4 on
			// batchnum (columns[0]), so the index numbering does not follow column order. For
			// example, a lookup filtered on clp835num has x12n835cas2 available, but loopid, the
			// positions and the cas values have no index.
			IndexDefinition[] indexes = new IndexDefinition[] {
				new IndexDefinition("x12n835cas1", new ColumnDefinition[] { columns[1] }, DbSpace.Default),
				new IndexDefinition("x12n835cas2", new ColumnDefinition[] { columns[2] }, DbSpace.Default),
				new IndexDefinition("x12n835cas3", new ColumnDefinition[] { columns[3] }, DbSpace.Default),
				new IndexDefinition("x12n835cas4", new ColumnDefinition[] { columns[0] }, DbSpace.Default)			};

			// Ties the table name, columns, indexes and default space to this CLR type. The table
			// name literal matches the class name that TableName returns, so renaming the class
			// changes one but not the other.
			return new TableDefinition("x12n835cas", columns, indexes, DbSpace.Default, typeof(x12n835cas), "dranerel");
		}

		#endregion TableDefinition

	}
}
