/*
 * Maps one row of the secanswer table onto a serializable DataObject. Eight private fields hold
 * the row's values, and the public properties read them directly but route every write through the
 * inherited setFieldIfDifferent, passing along the column's name. A static TableDefinition built
 * once by initTableDef describes the columns, the key and the indexes. The nested Columns class
 * looks up its typed column objects by name in that definition, and InitializeColumns binds each
 * field to its column so a mapper can fill or read the object. SetMaxnumKey fills in the primary
 * key from a generator only when none has been set yet.
 */
using System;
using Meldanix.Data;

#pragma warning disable 108

namespace FenteLor
{
	[Serializable()]
	public sealed class secanswer : DataObject
	{
		#region Properties
		/// <summary>
		/// Primary key of the row. A value of 0 means no key has been assigned yet, and
		/// SetMaxnumKey checks for exactly that value before generating one.
		/// </summary>
		private long _secanswernum = 0L;

		private long _usernum = 0L;

		/// <summary>
		/// Strings start at the shared default string from Common.Default instead of null, so all
		/// three text fields of a fresh object already hold that value.
		/// </summary>
		private string _encryptedanswer = Common.Default.ONBASE_DEFAULT_STRING;

		private string _sechint = Common.Default.ONBASE_DEFAULT_STRING;

		private long _secquestionnum = 0L;

		private long _flags = 0L;

		private long _secencrypttype = 0L;

		private string _secsalt = Common.Default.ONBASE_DEFAULT_STRING;

		public long secanswernum
		{
			get
			{
				return _secanswernum;
			}
			set
			{
				// Each setter passes its column name as a string literal, and that literal must
				// stay identical to the name used in initTableDef and ColumnNames.
				setFieldIfDifferent(ref _secanswernum, value, "secanswernum");
			}
		}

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

		public string encryptedanswer
		{
			get
			{
				return _encryptedanswer;
			}
			set
			{
				setFieldIfDifferent(ref _encryptedanswer, value, "encryptedanswer");
			}
		}

		public string sechint
		{
			get
			{
				return _sechint;
			}
			set
			{
				setFieldIfDifferent(ref _sechint, value, "sechint");
			}
		}

		public long secquestionnum
		{
			get
			{
				return _secquestionnum;
			}
			set
			{
				setFieldIfDifferent(ref _secquestionnum, value, "secquestionnum");
			}
		}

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

		public long secencrypttype
		{
			get
			{
				return _secencrypttype;
			}
			set
			{
				setFieldIfDifferent(ref _secencrypttype, value, "secencrypttype");
			}
		}

		public string secsalt
		{
			get
			{
				return _secsalt;
			}
			set
			{
				setFieldIfDifferent(ref _secsalt, value, "secsalt");
			}
		}
		#endregion

		#region TableDefinition Accessors

		/// <summary>
		/// One schema is shared by every instance. initTableDef creates it during static
		/// initialization, and both Columns and GetTableDefinition read it.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Each column object is found by looking up its name in _tableDef, so these names must
		/// match initTableDef; All lists the eight columns in the same order as the definition
		/// array.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn SECANSWERNUM
				= DatabaseColumn.Create<IntegerColumn>("secanswernum", _tableDef);

			public static readonly IntegerColumn USERNUM
				= DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);

			public static readonly CharColumn ENCRYPTEDANSWER
				= DatabaseColumn.Create<CharColumn>("encryptedanswer", _tableDef);

			public static readonly CharColumn SECHINT
				= DatabaseColumn.Create<CharColumn>("sechint", _tableDef);

			public static readonly IntegerColumn SECQUESTIONNUM
				= DatabaseColumn.Create<IntegerColumn>("secquestionnum", _tableDef);

			public static readonly IntegerColumn FLAGS
				= DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			public static readonly IntegerColumn SECENCRYPTTYPE
				= DatabaseColumn.Create<IntegerColumn>("secencrypttype", _tableDef);

			public static readonly CharColumn SECSALT
				= DatabaseColumn.Create<CharColumn>("secsalt", _tableDef);

			public static readonly AllColumns All
				= DatabaseColumn.Create(new DatabaseColumn[] {
					SECANSWERNUM, USERNUM, ENCRYPTEDANSWER, SECHINT,
					SECQUESTIONNUM, FLAGS, SECENCRYPTTYPE, SECSALT });
		}

		/// <summary>
		/// These are the same names as compile-time constants, usable where a constant is required,
		/// such as in attributes or switch labels.
		/// </summary>
		public static class ColumnNames
		{
			public const string SECANSWERNUM = "secanswernum";

			public const string USERNUM = "usernum";

			public const string ENCRYPTEDANSWER = "encryptedanswer";

			public const string SECHINT = "sechint";

			public const string SECQUESTIONNUM = "secquestionnum";

			public const string FLAGS = "flags";

			public const string SECENCRYPTTYPE = "secencrypttype";

			public const string SECSALT = "secsalt";
		}

		private static string _tableName;
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// The name is computed on the first read and cached; typeof(secanswer).Name
					// yields "secanswer", the same name that initTableDef passes to
					// TableDefinition.
					_tableName = typeof(secanswer).Name;
				}
				return _tableName;
			}
		}

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The delegate captures this instance, so the mapper reads and writes the backing
			// fields by ref and the property setters are not involved; the fields are listed in
			// column-array order.
			builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _secanswernum, Columns.SECANSWERNUM);
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _encryptedanswer, Columns.ENCRYPTEDANSWER);
				objectMapper.MapColumn(ref _sechint, Columns.SECHINT);
				objectMapper.MapColumn(ref _secquestionnum, Columns.SECQUESTIONNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _secencrypttype, Columns.SECENCRYPTTYPE);
				objectMapper.MapColumn(ref _secsalt, Columns.SECSALT);
			});
		}

		public override void SetMaxnumKey(string dataSourceName)
		{
			// A key is generated only while it is still 0. An object loaded with secanswernum 42
			// keeps 42, while a new object gets its value from KeyGenerator for
			// LegacyKeys.SecAnswerNum in the named data source.
			if (secanswernum == 0)
			{
				secanswernum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SecAnswerNum);
			}
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		internal static TableDefinition initTableDef()
		{
			// The column order set here fixes the positions that the index definitions below use:
			// columns[1] is usernum and columns[4] is secquestionnum.
			ColumnDefinition[] columns = new ColumnDefinition[8];

			columns[0] = new ColumnDefinition("secanswernum", DataType.Integer);
			columns[0].Property = "_secanswernum";
			// Only the first column is primary, and it alone carries a nonzero MaxNumKey; every
			// other column sets 0.
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 704;
			columns[1] = new ColumnDefinition("usernum", DataType.Integer);
			columns[1].Property = "_usernum";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			// Char columns take a length: the answer and the hint allow 255 characters each, and
			// secsalt at columns[7] allows 100.
			columns[2] = new ColumnDefinition("encryptedanswer", DataType.Char, (long)255);
			columns[2].Property = "_encryptedanswer";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			columns[3] = new ColumnDefinition("sechint", DataType.Char, (long)255);
			columns[3].Property = "_sechint";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
			columns[4] = new ColumnDefinition("secquestionnum", DataType.Integer);
			columns[4].Property = "_secquestionnum";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;
			columns[5] = new ColumnDefinition("flags", DataType.Integer);
			columns[5].Property = "_flags";
			columns[5].IsPrimary = false;
			columns[5].IsIdentity = false;
			columns[5].MaxNumKey = 0;
			columns[6] = new ColumnDefinition("secencrypttype", DataType.Integer);
			columns[6].Property = "_secencrypttype";
			columns[6].IsPrimary = false;
			columns[6].IsIdentity = false;
			columns[6].MaxNumKey = 0;
			columns[7] = new ColumnDefinition("secsalt", DataType.Char, (long)100);
			columns[7].Property = "_secsalt";
			columns[7].IsPrimary = false;
			columns[7].IsIdentity = false;
			columns[7].MaxNumKey = 0;

			IndexDefinition[] indexes = new IndexDefinition[3];

			// secanswer1 is marked unique and covers only the primary key; secanswer2 and
			// secanswer3 each cover one column, usernum and secquestionnum, and are not marked
			// unique here.
			indexes[0]
				= new IndexDefinition("secanswer1", new ColumnDefinition[] { columns[0] }, DbSpace.System);
			indexes[0].IsUnique = true;

			indexes[1]
				= new IndexDefinition("secanswer2", new ColumnDefinition[] { columns[1] }, DbSpace.System);

			indexes[2]
				= new IndexDefinition("secanswer3", new ColumnDefinition[] { columns[4] }, DbSpace.System);

			// The column array and all three indexes go into one TableDefinition that is tied to
			// typeof(secanswer) and placed in DbSpace.System.
			TableDefinition toReturn
				= new TableDefinition("secanswer", columns, indexes, DbSpace.System, typeof(secanswer), "dranerel");


			return toReturn;
		}
		#endregion
	}
}
