/*
 * Maps one row of the ammeeting table onto an object. Eleven private fields hold the column
 * values, and the public properties read those fields directly and write them through
 * setFieldIfDifferent along with the column name. A single static TableDefinition, built by
 * initTableDef when the type initialises, supplies the column types, sizes, primary key and unique
 * index. Both GetTableDefinition and the nested Columns objects refer to that definition.
 * InitializeColumns registers a map action that binds each backing field by reference to its
 * Columns entry. SetMaxnumKey fills the key from KeyGenerator only while the key is still zero.
 */
using Meldanix.Data;
using System;
namespace FenteLor
{
	#region ammeeting
	/// <summary>
	/// A class representing a row in the ammeeting database table.
	/// </summary>
	[Serializable]
	public sealed class ammeeting : DataObject
	{
		/// <summary>
		/// Primary key value; zero means no key has been assigned yet, and that is exactly what
		/// SetMaxnumKey tests.
		/// </summary>
		private long _ammeetingnum;
		/// <summary>
		/// This and the other long fields have no initializer, so a new instance holds 0 in each
		/// until a setter or the mapper changes it.
		/// </summary>
		private long _ammeetingtypenum;
		private long _amaistatustypenum;
		private long _amnextmtgtypenum;
		private long _ispublished;
		private long _flags;
		private long _isavailableforatg;
		/// <summary>
		/// Built once per type by initTableDef during static initialisation; every column in
		/// Columns is created against this same object.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Stays null until the first read of TableName fills it.
		/// </summary>
		private static string _tableName;


		/// <summary>
		/// Returns the shared static definition, so every instance reports the same columns and
		/// indexes.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#region Property and field definitions

		/// <summary>Initialize this instance.</summary>
		public ammeeting()
		{
		}

		public long ammeetingnum
		{
			get
			{
				return _ammeetingnum;
			}
			set
			{
				// The name literal passed here equals ColumnNames.AMMEETINGNUM, and every setter
				// follows this pattern, so renaming a column means changing both the constant and
				// the literal.
				setFieldIfDifferent(ref _ammeetingnum, value, "ammeetingnum");
			}
		}
		public string ammeetingname
		{
			get
			{
				return _ammeetingname;
			}
			set
			{
				setFieldIfDifferent(ref _ammeetingname, value, "ammeetingname");
			}
		}
		public long ammeetingtypenum
		{
			get
			{
				return _ammeetingtypenum;
			}
			set
			{
				setFieldIfDifferent(ref _ammeetingtypenum, value, "ammeetingtypenum");
			}
		}
		public DateTime ammeetingtime
		{
			get
			{
				return _ammeetingtime;
			}
			set
			{
				setFieldIfDifferent(ref _ammeetingtime, value, "ammeetingtime");
			}
		}
		public string ammeetingloc
		{
			get
			{
				return _ammeetingloc;
			}
			set
			{
				setFieldIfDifferent(ref _ammeetingloc, value, "ammeetingloc");
			}
		}
		public string ammeetingorgan
		{
			get
			{
				return _ammeetingorgan;
			}
			set
			{
				setFieldIfDifferent(ref _ammeetingorgan, value, "ammeetingorgan");
			}
		}
		public long amaistatustypenum
		{
			get
			{
				return _amaistatustypenum;
			}
			set
			{
				setFieldIfDifferent(ref _amaistatustypenum, value, "amaistatustypenum");
			}
		}
		public long amnextmtgtypenum
		{
			get
			{
				return _amnextmtgtypenum;
			}
			set
			{
				setFieldIfDifferent(ref _amnextmtgtypenum, value, "amnextmtgtypenum");
			}
		}
		public long ispublished
		{
			get
			{
				return _ispublished;
			}
			set
			{
				setFieldIfDifferent(ref _ispublished, value, "ispublished");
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
		public long isavailableforatg
		{
			get
			{
				return _isavailableforatg;
			}
			set
			{
				setFieldIfDifferent(ref _isavailableforatg, value, "isavailableforatg");
			}
		}
		#endregion // Property and field definitions
		#region Default values

		/// <summary>
		/// The string and DateTime fields start from the Common.Default values instead of null or
		/// DateTime.MinValue, and hold them until a setter or the mapper changes them.
		/// </summary>
		private string _ammeetingname = Common.Default.ONBASE_DEFAULT_STRING;
		private DateTime _ammeetingtime = Common.Default.ONBASE_DEFAULT_DATETIME;
		private string _ammeetingloc = Common.Default.ONBASE_DEFAULT_STRING;
		private string _ammeetingorgan = Common.Default.ONBASE_DEFAULT_STRING;

		#endregion // Default values
		
		public static string TableName
		{
			get
			{
				// The first read computes typeof(ammeeting).Name, which is "ammeeting", the same
				// text initTableDef passes as the table name; later reads return the cached
				// string.
				if(_tableName == null)
				{
					_tableName = typeof(ammeeting).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The action hands each backing field to the mapper by reference, so values move in
			// and out without passing through the property setters.
			builder.SetMapAction(objectMapper =>
			{
				// Order follows the column list in initTableDef and in Columns.All; a new column
				// needs an entry here, in Columns, in ColumnNames and in initTableDef.
				objectMapper.MapColumn(ref _ammeetingnum, Columns.AMMEETINGNUM);
				objectMapper.MapColumn(ref _ammeetingname, Columns.AMMEETINGNAME);
				objectMapper.MapColumn(ref _ammeetingtypenum, Columns.AMMEETINGTYPENUM);
				objectMapper.MapColumn(ref _ammeetingtime, Columns.AMMEETINGTIME);
				objectMapper.MapColumn(ref _ammeetingloc, Columns.AMMEETINGLOC);
				objectMapper.MapColumn(ref _ammeetingorgan, Columns.AMMEETINGORGAN);
				objectMapper.MapColumn(ref _amaistatustypenum, Columns.AMAISTATUSTYPENUM);
				objectMapper.MapColumn(ref _amnextmtgtypenum, Columns.AMNEXTMTGTYPENUM);
				objectMapper.MapColumn(ref _ispublished, Columns.ISPUBLISHED);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _isavailableforatg, Columns.ISAVAILABLEFORATG);
			});
		}
		
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero is the unassigned marker: a nonzero key set earlier is kept, so calling this
			// again does not draw another key.
			if (ammeetingnum == 0)
			{
				ammeetingnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AMMeetingNum);
			}
		}

		public override bool UseNonStandardKeyGeneration { get { return false; } }

	#region Static column names

		public static class Columns
		{
			/// <summary>
			/// Each column object is created from its ColumnNames constant and the shared
			/// _tableDef, so the names here and in initTableDef come from the same constants.
			/// </summary>
			public static readonly IntegerColumn AMMEETINGNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.AMMEETINGNUM, _tableDef);
			public static readonly CharColumn AMMEETINGNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.AMMEETINGNAME, _tableDef);
			public static readonly IntegerColumn AMMEETINGTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.AMMEETINGTYPENUM, _tableDef);
			public static readonly DateTimeColumn AMMEETINGTIME = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.AMMEETINGTIME, _tableDef);
			public static readonly CharColumn AMMEETINGLOC = DatabaseColumn.Create<CharColumn>(ColumnNames.AMMEETINGLOC, _tableDef);
			public static readonly CharColumn AMMEETINGORGAN = DatabaseColumn.Create<CharColumn>(ColumnNames.AMMEETINGORGAN, _tableDef);
			public static readonly IntegerColumn AMAISTATUSTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.AMAISTATUSTYPENUM, _tableDef);
			public static readonly IntegerColumn AMNEXTMTGTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.AMNEXTMTGTYPENUM, _tableDef);
			public static readonly IntegerColumn ISPUBLISHED = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ISPUBLISHED, _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
			public static readonly IntegerColumn ISAVAILABLEFORATG = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ISAVAILABLEFORATG, _tableDef);
			/// <summary>
			/// All lists the eleven columns in the same order as the column definitions.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { AMMEETINGNUM, AMMEETINGNAME, AMMEETINGTYPENUM, AMMEETINGTIME, AMMEETINGLOC, AMMEETINGORGAN, AMAISTATUSTYPENUM, AMNEXTMTGTYPENUM, ISPUBLISHED, FLAGS, ISAVAILABLEFORATG });
		}
		#endregion // Static column names

		#region Column name constants
		public static class ColumnNames
		{
					public const string AMMEETINGNUM = "ammeetingnum";
		public const string AMMEETINGNAME = "ammeetingname";
		public const string AMMEETINGTYPENUM = "ammeetingtypenum";
		public const string AMMEETINGTIME = "ammeetingtime";
		public const string AMMEETINGLOC = "ammeetingloc";
		public const string AMMEETINGORGAN = "ammeetingorgan";
		public const string AMAISTATUSTYPENUM = "amaistatustypenum";
		public const string AMNEXTMTGTYPENUM = "amnextmtgtypenum";
		public const string ISPUBLISHED = "ispublished";
		public const string FLAGS = "flags";
		public const string ISAVAILABLEFORATG = "isavailableforatg";

		}

				#endregion // Column name constants

		#region Definition Code

		/// <summary>
		/// Called from the _tableDef initializer; it marks the key as the only primary column,
		/// makes no column an identity, and adds one unique index.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// Name is sized at 100 characters, location and organ at 255 each, and only the key
			// column carries a nonzero MaxNumKey.
			ColumnDefinition[] cols = new ColumnDefinition[]
			{
				new ColumnDefinition(ColumnNames.AMMEETINGNUM, DataType.Integer) { Property = "_ammeetingnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 367 },
				new ColumnDefinition(ColumnNames.AMMEETINGNAME, DataType.Char, (long)100) { Property = "_ammeetingname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.AMMEETINGTYPENUM, DataType.Integer) { Property = "_ammeetingtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.AMMEETINGTIME, DataType.DateTime) { Property = "_ammeetingtime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.AMMEETINGLOC, DataType.Char, (long)255) { Property = "_ammeetingloc", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.AMMEETINGORGAN, DataType.Char, (long)255) { Property = "_ammeetingorgan", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.AMAISTATUSTYPENUM, DataType.Integer) { Property = "_amaistatustypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.AMNEXTMTGTYPENUM, DataType.Integer) { Property = "_amnextmtgtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.ISPUBLISHED, DataType.Integer) { Property = "_ispublished", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.FLAGS, DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.ISAVAILABLEFORATG, DataType.Integer) { Property = "_isavailableforatg", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			};

			// cols[0] is the key column, so the unique index ammeeting1 relies on the key staying
			// first in the array.
			IndexDefinition[] indexes = new IndexDefinition[]
			{
				new IndexDefinition("ammeeting1", new ColumnDefinition[] { cols[0] }, DbSpace.Index) { IsUnique = true },
			};

			// Table and index both go to DbSpace.Index, and the table name literal matches what
			// TableName returns.
			return new TableDefinition("ammeeting", cols, indexes, DbSpace.Index, typeof(ammeeting), "dranerel");
		}
		#endregion // Definition Code
	}
	#endregion // ammeeting
}
