/*
 * Describes one table row as a serializable data object with 25 columns: six leading integer and
 * character columns, then nineteen ts2xx columns that hold either currency or character values.
 * initTableDef builds the table definition once, when the type is initialized. Columns creates
 * typed handles bound to that definition, and InitializeColumns registers a delegate that ties
 * each private backing field to its handle. Property setters send every write through the base
 * class's setFieldIfDifferent. The same 25 columns, in the same order, appear in Columns,
 * ColumnNames, the map delegate and initTableDef, so adding, renaming or retyping a column means
 * editing all four.
 */
using System;
using Meldanix.Data;
namespace FenteLor
{	[Serializable]
	public sealed class x12n835ts2r : DataObject
	{
		/// <summary>
		/// Typed column handles, one per table column, each created with its database name and the
		/// shared table definition. Reading _tableDef here runs the outer class's static
		/// initializer first. initTableDef never touches Columns, so the definition already exists
		/// when these handles are created.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Each handle type follows the column's DataType in initTableDef: IntegerColumn for
			/// Integer, CharColumn for Character and CurrencyColumn for Currency. If the two
			/// disagree, a handle of one kind is bound to a definition of another.
			/// </summary>
			public static readonly IntegerColumn BATCHNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
			/// <summary>
			/// The name literal given to Create must equal the name in the matching
			/// ColumnDefinition and ColumnNames constant.
			/// </summary>
			public static readonly IntegerColumn ST835NUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("st835num", _tableDef);
			public static readonly IntegerColumn LX835NUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("lx835num", _tableDef);
			/// <summary>
			/// loopid is the only character column among the first six, and its definition allows 5
			/// characters.
			/// </summary>
			public static readonly CharColumn LOOPID = Meldanix.Data.DatabaseColumn.Create<CharColumn>("loopid", _tableDef);
			public static readonly IntegerColumn SEGPOSITION = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("segposition", _tableDef);
			public static readonly IntegerColumn SETPOSITION = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("setposition", _tableDef);
			/// <summary>
			/// Amount columns use CurrencyColumn and are backed by decimal fields.
			/// </summary>
			public static readonly CurrencyColumn TS201AMOUNT = Meldanix.Data.DatabaseColumn.Create<CurrencyColumn>("ts201amount", _tableDef);
			public static readonly CurrencyColumn TS202AMOUNT = Meldanix.Data.DatabaseColumn.Create<CurrencyColumn>("ts202amount", _tableDef);
			public static readonly CurrencyColumn TS203AMOUNT = Meldanix.Data.DatabaseColumn.Create<CurrencyColumn>("ts203amount", _tableDef);
			public static readonly CurrencyColumn TS204AMOUNT = Meldanix.Data.DatabaseColumn.Create<CurrencyColumn>("ts204amount", _tableDef);
			public static readonly CurrencyColumn TS205AMOUNT = Meldanix.Data.DatabaseColumn.Create<CurrencyColumn>("ts205amount", _tableDef);
			public static readonly CurrencyColumn TS206AMOUNT = Meldanix.Data.DatabaseColumn.Create<CurrencyColumn>("ts206amount", _tableDef);
			/// <summary>
			/// Each quantityr column is a character column 15 characters wide and is backed by a
			/// string field, so its value is held as text, not as a number.
			/// </summary>
			public static readonly CharColumn TS207QUANTITYR = Meldanix.Data.DatabaseColumn.Create<CharColumn>("ts207quantityr", _tableDef);
			public static readonly CurrencyColumn TS208AMOUNT = Meldanix.Data.DatabaseColumn.Create<CurrencyColumn>("ts208amount", _tableDef);
			public static readonly CurrencyColumn TS209AMOUNT = Meldanix.Data.DatabaseColumn.Create<CurrencyColumn>("ts209amount", _tableDef);
			public static readonly CharColumn TS210QUANTITYR = Meldanix.Data.DatabaseColumn.Create<CharColumn>("ts210quantityr", _tableDef);
			public static readonly CharColumn TS211QUANTITYR = Meldanix.Data.DatabaseColumn.Create<CharColumn>("ts211quantityr", _tableDef);
			public static readonly CharColumn TS212QUANTITYR = Meldanix.Data.DatabaseColumn.Create<CharColumn>("ts212quantityr", _tableDef);
			public static readonly CharColumn TS213QUANTITYR = Meldanix.Data.DatabaseColumn.Create<CharColumn>("ts213quantityr", _tableDef);
			public static readonly CharColumn TS214QUANTITYR = Meldanix.Data.DatabaseColumn.Create<CharColumn>("ts214quantityr", _tableDef);
			/// <summary>
			/// ts215amount lies between the character columns 214 and 216, so the column type
			/// cannot be inferred from the number; check initTableDef first.
			/// </summary>
			public static readonly CurrencyColumn TS215AMOUNT = Meldanix.Data.DatabaseColumn.Create<CurrencyColumn>("ts215amount", _tableDef);
			public static readonly CharColumn TS216QUANTITYR = Meldanix.Data.DatabaseColumn.Create<CharColumn>("ts216quantityr", _tableDef);
			public static readonly CurrencyColumn TS217AMOUNT = Meldanix.Data.DatabaseColumn.Create<CurrencyColumn>("ts217amount", _tableDef);
			public static readonly CurrencyColumn TS218AMOUNT = Meldanix.Data.DatabaseColumn.Create<CurrencyColumn>("ts218amount", _tableDef);
			public static readonly CurrencyColumn TS219AMOUNT = Meldanix.Data.DatabaseColumn.Create<CurrencyColumn>("ts219amount", _tableDef);
			/// <summary>
			/// All lists the 25 handles in the same order as initTableDef's columns array and the
			/// map delegate, and a new column belongs at the same position in each.
			/// </summary>
			public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[]
			{
				BATCHNUM,
				ST835NUM,
				LX835NUM,
				LOOPID,
				SEGPOSITION,
				SETPOSITION,
				TS201AMOUNT,
				TS202AMOUNT,
				TS203AMOUNT,
				TS204AMOUNT,
				TS205AMOUNT,
				TS206AMOUNT,
				TS207QUANTITYR,
				TS208AMOUNT,
				TS209AMOUNT,
				TS210QUANTITYR,
				TS211QUANTITYR,
				TS212QUANTITYR,
				TS213QUANTITYR,
				TS214QUANTITYR,
				TS215AMOUNT,
				TS216QUANTITYR,
				TS217AMOUNT,
				TS218AMOUNT,
				TS219AMOUNT
			});
		}
		/// <summary>
		/// Compile-time constants for the same 25 names, usable where a constant expression is
		/// required, such as attribute arguments or switch case labels. Each must stay equal to the
		/// literal passed to DatabaseColumn.Create and to ColumnDefinition.
		/// </summary>
		public static class ColumnNames
		{
			public const string BATCHNUM = "batchnum";
			public const string ST835NUM = "st835num";
			public const string LX835NUM = "lx835num";
			public const string LOOPID = "loopid";
			public const string SEGPOSITION = "segposition";
			public const string SETPOSITION = "setposition";
			public const string TS201AMOUNT = "ts201amount";
			public const string TS202AMOUNT = "ts202amount";
			public const string TS203AMOUNT = "ts203amount";
			public const string TS204AMOUNT = "ts204amount";
			public const string TS205AMOUNT = "ts205amount";
			public const string TS206AMOUNT = "ts206amount";
			public const string TS207QUANTITYR = "ts207quantityr";
			public const string TS208AMOUNT = "ts208amount";
			public const string TS209AMOUNT = "ts209amount";
			public const string TS210QUANTITYR = "ts210quantityr";
			public const string TS211QUANTITYR = "ts211quantityr";
			public const string TS212QUANTITYR = "ts212quantityr";
			public const string TS213QUANTITYR = "ts213quantityr";
			public const string TS214QUANTITYR = "ts214quantityr";
			public const string TS215AMOUNT = "ts215amount";
			public const string TS216QUANTITYR = "ts216quantityr";
			public const string TS217AMOUNT = "ts217amount";
			public const string TS218AMOUNT = "ts218amount";
			public const string TS219AMOUNT = "ts219amount";
		}
		/// <summary>
		/// Built once per type by initTableDef and returned by GetTableDefinition, so every
		/// instance shares one definition.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Returns the shared definition and does not build a new one on each call.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		/// <summary>
		/// Integer columns are backed by long fields, which start at zero in a new object.
		/// </summary>
		private long _batchnum;
		/// <summary>
		/// Each setter passes its backing field by reference, together with the column name, to
		/// setFieldIfDifferent in the base class. That name literal has to track the column name
		/// when a column is renamed.
		/// </summary>
		public long batchnum
		{
			get
			{
				return _batchnum;
			}
			set
			{
				setFieldIfDifferent(ref _batchnum, value, "batchnum");
			}
		}
		private long _st835num;
		public long st835num
		{
			get
			{
				return _st835num;
			}
			set
			{
				setFieldIfDifferent(ref _st835num, value, "st835num");
			}
		}
		private long _lx835num;
		public long lx835num
		{
			get
			{
				return _lx835num;
			}
			set
			{
				setFieldIfDifferent(ref _lx835num, value, "lx835num");
			}
		}
		/// <summary>
		/// String fields start with the shared default constant from FenteLor.Common.Default, not
		/// null. loopid reads back that constant until it is set or loaded.
		/// </summary>
		private string _loopid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string loopid
		{
			get
			{
				return _loopid;
			}
			set
			{
				setFieldIfDifferent(ref _loopid, value, "loopid");
			}
		}
		/// <summary>
		/// segposition and setposition are plain integer columns with no index of their own in
		/// initTableDef.
		/// </summary>
		private long _segposition;
		public long segposition
		{
			get
			{
				return _segposition;
			}
			set
			{
				setFieldIfDifferent(ref _segposition, value, "segposition");
			}
		}
		private long _setposition;
		public long setposition
		{
			get
			{
				return _setposition;
			}
			set
			{
				setFieldIfDifferent(ref _setposition, value, "setposition");
			}
		}
		/// <summary>
		/// Currency columns are held as decimal, starting at zero in a new object; twelve of the
		/// nineteen ts columns are of this kind.
		/// </summary>
		private decimal _ts201amount;
		public decimal ts201amount
		{
			get
			{
				return _ts201amount;
			}
			set
			{
				setFieldIfDifferent(ref _ts201amount, value, "ts201amount");
			}
		}
		private decimal _ts202amount;
		public decimal ts202amount
		{
			get
			{
				return _ts202amount;
			}
			set
			{
				setFieldIfDifferent(ref _ts202amount, value, "ts202amount");
			}
		}
		private decimal _ts203amount;
		public decimal ts203amount
		{
			get
			{
				return _ts203amount;
			}
			set
			{
				setFieldIfDifferent(ref _ts203amount, value, "ts203amount");
			}
		}
		private decimal _ts204amount;
		public decimal ts204amount
		{
			get
			{
				return _ts204amount;
			}
			set
			{
				setFieldIfDifferent(ref _ts204amount, value, "ts204amount");
			}
		}
		private decimal _ts205amount;
		public decimal ts205amount
		{
			get
			{
				return _ts205amount;
			}
			set
			{
				setFieldIfDifferent(ref _ts205amount, value, "ts205amount");
			}
		}
		private decimal _ts206amount;
		public decimal ts206amount
		{
			get
			{
				return _ts206amount;
			}
			set
			{
				setFieldIfDifferent(ref _ts206amount, value, "ts206amount");
			}
		}
		/// <summary>
		/// ts207quantityr is the first of seven character fields among the ts columns (207, 210
		/// through 214, and 216). Like loopid, it starts at the shared default string.
		/// </summary>
		private string _ts207quantityr = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string ts207quantityr
		{
			get
			{
				return _ts207quantityr;
			}
			set
			{
				setFieldIfDifferent(ref _ts207quantityr, value, "ts207quantityr");
			}
		}
		private decimal _ts208amount;
		public decimal ts208amount
		{
			get
			{
				return _ts208amount;
			}
			set
			{
				setFieldIfDifferent(ref _ts208amount, value, "ts208amount");
			}
		}
		private decimal _ts209amount;
		public decimal ts209amount
		{
			get
			{
				return _ts209amount;
			}
			set
			{
				setFieldIfDifferent(ref _ts209amount, value, "ts209amount");
			}
		}
		private string _ts210quantityr = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string ts210quantityr
		{
			get
			{
				return _ts210quantityr;
			}
			set
			{
				setFieldIfDifferent(ref _ts210quantityr, value, "ts210quantityr");
			}
		}
		private string _ts211quantityr = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string ts211quantityr
		{
			get
			{
				return _ts211quantityr;
			}
			set
			{
				setFieldIfDifferent(ref _ts211quantityr, value, "ts211quantityr");
			}
		}
		private string _ts212quantityr = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string ts212quantityr
		{
			get
			{
				return _ts212quantityr;
			}
			set
			{
				setFieldIfDifferent(ref _ts212quantityr, value, "ts212quantityr");
			}
		}
		private string _ts213quantityr = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string ts213quantityr
		{
			get
			{
				return _ts213quantityr;
			}
			set
			{
				setFieldIfDifferent(ref _ts213quantityr, value, "ts213quantityr");
			}
		}
		private string _ts214quantityr = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string ts214quantityr
		{
			get
			{
				return _ts214quantityr;
			}
			set
			{
				setFieldIfDifferent(ref _ts214quantityr, value, "ts214quantityr");
			}
		}
		private decimal _ts215amount;
		public decimal ts215amount
		{
			get
			{
				return _ts215amount;
			}
			set
			{
				setFieldIfDifferent(ref _ts215amount, value, "ts215amount");
			}
		}
		private string _ts216quantityr = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string ts216quantityr
		{
			get
			{
				return _ts216quantityr;
			}
			set
			{
				setFieldIfDifferent(ref _ts216quantityr, value, "ts216quantityr");
			}
		}
		private decimal _ts217amount;
		public decimal ts217amount
		{
			get
			{
				return _ts217amount;
			}
			set
			{
				setFieldIfDifferent(ref _ts217amount, value, "ts217amount");
			}
		}
		private decimal _ts218amount;
		public decimal ts218amount
		{
			get
			{
				return _ts218amount;
			}
			set
			{
				setFieldIfDifferent(ref _ts218amount, value, "ts218amount");
			}
		}
		private decimal _ts219amount;
		public decimal ts219amount
		{
			get
			{
				return _ts219amount;
			}
			set
			{
				setFieldIfDifferent(ref _ts219amount, value, "ts219amount");
			}
		}
		/// <summary>
		/// Cache for TableName, filled on first read.
		/// </summary>
		private static string _tableName;
		/// <summary>
		/// Computed from typeof(x12n835ts2r).Name on first read and then cached. That gives the
		/// class name, which is also the literal table name passed in initTableDef. Renaming the
		/// class would change TableName but not the registered table.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// Two threads reading first at the same moment may both assign the field, but
					// they store equal strings.
					_tableName = typeof(x12n835ts2r).Name;
				}
				return _tableName;
			}
		}
		/// <summary>
		/// Registers a delegate with the builder rather than mapping at once. Whenever the builder
		/// invokes it with a mapper, each MapColumn call pairs a backing field, passed by
		/// reference, with its column handle.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				// Fields are mapped in the same order as Columns.All and initTableDef. A field
				// left out here gets no MapColumn call for any object of this type.
				objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
				objectMapper.MapColumn(ref _st835num, Columns.ST835NUM);
				objectMapper.MapColumn(ref _lx835num, Columns.LX835NUM);
				objectMapper.MapColumn(ref _loopid, Columns.LOOPID);
				objectMapper.MapColumn(ref _segposition, Columns.SEGPOSITION);
				objectMapper.MapColumn(ref _setposition, Columns.SETPOSITION);
				objectMapper.MapColumn(ref _ts201amount, Columns.TS201AMOUNT);
				objectMapper.MapColumn(ref _ts202amount, Columns.TS202AMOUNT);
				objectMapper.MapColumn(ref _ts203amount, Columns.TS203AMOUNT);
				objectMapper.MapColumn(ref _ts204amount, Columns.TS204AMOUNT);
				objectMapper.MapColumn(ref _ts205amount, Columns.TS205AMOUNT);
				objectMapper.MapColumn(ref _ts206amount, Columns.TS206AMOUNT);
				// String fields are passed by reference as well, so the mapper can replace the
				// string instance the object holds.
				objectMapper.MapColumn(ref _ts207quantityr, Columns.TS207QUANTITYR);
				objectMapper.MapColumn(ref _ts208amount, Columns.TS208AMOUNT);
				objectMapper.MapColumn(ref _ts209amount, Columns.TS209AMOUNT);
				objectMapper.MapColumn(ref _ts210quantityr, Columns.TS210QUANTITYR);
				objectMapper.MapColumn(ref _ts211quantityr, Columns.TS211QUANTITYR);
				objectMapper.MapColumn(ref _ts212quantityr, Columns.TS212QUANTITYR);
				objectMapper.MapColumn(ref _ts213quantityr, Columns.TS213QUANTITYR);
				objectMapper.MapColumn(ref _ts214quantityr, Columns.TS214QUANTITYR);
				objectMapper.MapColumn(ref _ts215amount, Columns.TS215AMOUNT);
				objectMapper.MapColumn(ref _ts216quantityr, Columns.TS216QUANTITYR);
				objectMapper.MapColumn(ref _ts217amount, Columns.TS217AMOUNT);
				objectMapper.MapColumn(ref _ts218amount, Columns.TS218AMOUNT);
				objectMapper.MapColumn(ref _ts219amount, Columns.TS219AMOUNT);
			});
		}
		/// <summary>
		/// Empty because this table has no max-number key: every ColumnDefinition sets MaxNumKey =
		/// 0, and none is primary or identity. Nothing is done for any data source name, null
		/// included.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		/// <summary>
		/// Returns false for every instance, so this object reports standard key generation.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		/// <summary>
		/// All starting values come from the field initializers: zero for the 17 numeric fields and
		/// the shared default string for the 8 character fields.
		/// </summary>
		public x12n835ts2r() {}
		/// <summary>
		/// Builds the schema. Each ColumnDefinition gives a column name, a DataType, a length for
		/// Character columns (5 for loopid, 15 for each quantityr), and the backing field name in
		/// Property. Every column is marked neither primary, identity nor max-number key.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			var columns = new[]
			{
									new ColumnDefinition("batchnum", DataType.Integer)
										{
																						// Property names the private underscore field, not
																						// the public property, so it must be updated when
																						// that field is renamed.
																						Property = "_batchnum",
											IsPrimary = false,
											IsIdentity = false,
											MaxNumKey = 0
										},
				new ColumnDefinition("st835num", DataType.Integer)
										{
																						Property = "_st835num",
											IsPrimary = false,
											IsIdentity = false,
											MaxNumKey = 0
										},
				new ColumnDefinition("lx835num", DataType.Integer)
										{
																						Property = "_lx835num",
											IsPrimary = false,
											IsIdentity = false,
											MaxNumKey = 0
										},
				new ColumnDefinition("loopid", DataType.Character, 5)
										{
																						Property = "_loopid",
											IsPrimary = false,
											IsIdentity = false,
											MaxNumKey = 0
										},
				new ColumnDefinition("segposition", DataType.Integer)
										{
																						Property = "_segposition",
											IsPrimary = false,
											IsIdentity = false,
											MaxNumKey = 0
										},
				new ColumnDefinition("setposition", DataType.Integer)
										{
																						Property = "_setposition",
											IsPrimary = false,
											IsIdentity = false,
											MaxNumKey = 0
										},
				new ColumnDefinition("ts201amount", DataType.Currency)
										{
																						Property = "_ts201amount",
											IsPrimary = false,
											IsIdentity = false,
											MaxNumKey = 0
										},
				new ColumnDefinition("ts202amount", DataType.Currency)
										{
																						Property = "_ts202amount",
											IsPrimary = false,
											IsIdentity = false,
											MaxNumKey = 0
										},
				new ColumnDefinition("ts203amount", DataType.Currency)
										{
																						Property = "_ts203amount",
											IsPrimary = false,
											IsIdentity = false,
											MaxNumKey = 0
										},
				new ColumnDefinition("ts204amount", DataType.Currency)
										{
																						Property = "_ts204amount",
											IsPrimary = false,
											IsIdentity = false,
											MaxNumKey = 0
										},
				new ColumnDefinition("ts205amount", DataType.Currency)
										{
																						Property = "_ts205amount",
											IsPrimary = false,
											IsIdentity = false,
											MaxNumKey = 0
										},
				new ColumnDefinition("ts206amount", DataType.Currency)
										{
																						Property = "_ts206amount",
											IsPrimary = false,
											IsIdentity = false,
											MaxNumKey = 0
										},
				new ColumnDefinition("ts207quantityr", DataType.Character, 15)
										{
																						Property = "_ts207quantityr",
											IsPrimary = false,
											IsIdentity = false,
											MaxNumKey = 0
										},
				new ColumnDefinition("ts208amount", DataType.Currency)
										{
																						Property = "_ts208amount",
											IsPrimary = false,
											IsIdentity = false,
											MaxNumKey = 0
										},
				new ColumnDefinition("ts209amount", DataType.Currency)
										{
																						Property = "_ts209amount",
											IsPrimary = false,
											IsIdentity = false,
											MaxNumKey = 0
										},
				new ColumnDefinition("ts210quantityr", DataType.Character, 15)
										{
																						Property = "_ts210quantityr",
											IsPrimary = false,
											IsIdentity = false,
											MaxNumKey = 0
										},
				new ColumnDefinition("ts211quantityr", DataType.Character, 15)
										{
																						Property = "_ts211quantityr",
											IsPrimary = false,
											IsIdentity = false,
											MaxNumKey = 0
										},
				new ColumnDefinition("ts212quantityr", DataType.Character, 15)
										{
																						Property = "_ts212quantityr",
											IsPrimary = false,
											IsIdentity = false,
											MaxNumKey = 0
										},
				new ColumnDefinition("ts213quantityr", DataType.Character, 15)
										{
																						Property = "_ts213quantityr",
											IsPrimary = false,
											IsIdentity = false,
											MaxNumKey = 0
										},
				new ColumnDefinition("ts214quantityr", DataType.Character, 15)
										{
																						Property = "_ts214quantityr",
											IsPrimary = false,
											IsIdentity = false,
											MaxNumKey = 0
										},
				new ColumnDefinition("ts215amount", DataType.Currency)
										{
																						Property = "_ts215amount",
											IsPrimary = false,
											IsIdentity = false,
											MaxNumKey = 0
										},
				new ColumnDefinition("ts216quantityr", DataType.Character, 15)
										{
																						Property = "_ts216quantityr",
											IsPrimary = false,
											IsIdentity = false,
											MaxNumKey = 0
										},
				new ColumnDefinition("ts217amount", DataType.Currency)
										{
																						Property = "_ts217amount",
											IsPrimary = false,
											IsIdentity = false,
											MaxNumKey = 0
										},
				new ColumnDefinition("ts218amount", DataType.Currency)
										{
																						Property = "_ts218amount",
											IsPrimary = false,
											IsIdentity = false,
											MaxNumKey = 0
										},
				new ColumnDefinition("ts219amount", DataType.Currency)
										{
																						Property = "_ts219amount",
											IsPrimary = false,
											IsIdentity = false,
											MaxNumKey = 0
										},
						};
			// Indexes refer to columns by array position: columns[1] is st835num, columns[2] is
			// lx835num and columns[0] is batchnum. Inserting or reordering entries in the columns
			// array above would move these indexes onto other columns. Each index covers exactly
			// one column, and batchnum's index is listed last although it is the first column.
			var indexes = new[]
			{
				new IndexDefinition("x12n835ts2r1", new[] { columns[1] }, DbSpace.Database01),
				new IndexDefinition("x12n835ts2r2", new[] { columns[2] }, DbSpace.Database01),
				new IndexDefinition("x12n835ts2r3", new[] { columns[0] }, DbSpace.Database01)
			};
			// The table name, the class type and the "dranerel" argument are registered together with
			// the columns and indexes. The table and all three indexes are placed in
			// DbSpace.Database01.
			return new TableDefinition("x12n835ts2r", columns, indexes, DbSpace.Database01, typeof(x12n835ts2r), "dranerel");
		}
	}
}
