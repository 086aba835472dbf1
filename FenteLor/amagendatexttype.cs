/*
 * Maps the amagendatexttype table onto a serializable object. One static TableDefinition, built
 * once by initTableDef, describes the table's five columns and two indexes. The Columns helpers,
 * the property setters and the mapping delegate all refer back to that definition and to the same
 * five private fields. The mapper reads and writes those fields by reference, and setters pass
 * changes through setFieldIfDifferent. Before an insert, SetMaxnumKey can fill an unset
 * texttypenum from the legacy key generator.
 */
using Meldanix.Data;
using System;
using FenteLor.Common;


namespace FenteLor
{
    /// <summary>
    /// Strongly-typed CLR class for the table 'amagendatexttype'
    /// </summary>
    [Serializable]
	public sealed class amagendatexttype : DataObject
	{
		#region Declarations
		/// <summary>
		/// Primary key; a value of 0 means no key has been assigned yet, which SetMaxnumKey relies
		/// on.
		/// </summary>
		private long _texttypenum;
		/// <summary>
		/// Starts at the shared default string instead of null, so a new row already has a value
		/// for the 100-character agendatextdesc column.
		/// </summary>
		private string _agendatextdesc = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;
		private long _amtexttype;
		private long _amfieldtype;
		/// <summary>
		/// Cache for TableName, filled on the first read.
		/// </summary>
		private static string _tableName;

		#endregion

		#region Constructors
		public amagendatexttype() : base()
		{
		}
		#endregion

		#region ITableDefinition
        /// <summary>
        /// Every Columns field reads this definition; reading _tableDef from Columns forces this
        /// type's static initializer to run first, so the definition exists before any column is
        /// created.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#region ColumnNames Helper Class
        /// <summary>
        /// Columns in this table
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// texttypenum
            /// </summary>
            public static readonly IntegerColumn TEXTTYPENUM = DatabaseColumn.Create<IntegerColumn>("texttypenum", _tableDef);
            /// <summary>
            /// agendatextdesc
            /// </summary>
            public static readonly CharColumn AGENDATEXTDESC = DatabaseColumn.Create<CharColumn>("agendatextdesc", _tableDef);
            /// <summary>
            /// flags
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// amtexttype
            /// </summary>
            public static readonly IntegerColumn AMTEXTTYPE = DatabaseColumn.Create<IntegerColumn>("amtexttype", _tableDef);
            /// <summary>
            /// amfieldtype
            /// </summary>
            public static readonly IntegerColumn AMFIELDTYPE = DatabaseColumn.Create<IntegerColumn>("amfieldtype", _tableDef);

            /// <summary>
            /// All columns in this table
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { TEXTTYPENUM, AGENDATEXTDESC, FLAGS, AMTEXTTYPE, AMFIELDTYPE });
        }

        /// <summary>
        /// String representations of the column names in this table.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These literals repeat the names used in Columns and initTableDef, so a column rename
            /// has to change all three places.
            /// </summary>
            public const string TEXTTYPENUM = "texttypenum";
            public const string AGENDATEXTDESC = "agendatextdesc";
            public const string FLAGS = "flags";
            public const string AMTEXTTYPE = "amtexttype";
            public const string AMFIELDTYPE = "amfieldtype";
        }
        #endregion

		/// <summary>
		/// Returns the TableDefinition of the amagendatexttype table.
		/// </summary>
        internal static TableDefinition initTableDef()
		{
			// Array positions 0 to 4 follow the same column order as Columns.All and the mapping
			// delegate.
			ColumnDefinition[] colDefs = new ColumnDefinition[5];
			colDefs[0] = new ColumnDefinition("texttypenum", DataType.Integer);
			// Property holds the backing field's name as a plain string; the compiler does not tie
			// it to _texttypenum, so renaming the field means editing this by hand.
			colDefs[0].Property = "_texttypenum";
			colDefs[0].IsPrimary = true;
			colDefs[0].IsIdentity = false;
			// Only the primary key gets a nonzero MaxNumKey; every other column in this table uses
			// 0.
			colDefs[0].MaxNumKey = 376;
			colDefs[1] = new ColumnDefinition("agendatextdesc", DataType.Char, 100);
			colDefs[1].Property = "_agendatextdesc";
			colDefs[1].IsPrimary = false;
			colDefs[1].IsIdentity = false;
			colDefs[1].MaxNumKey = 0;
			colDefs[2] = new ColumnDefinition("flags", DataType.Integer);
			colDefs[2].Property = "_flags";
			colDefs[2].IsPrimary = false;
			colDefs[2].IsIdentity = false;
			colDefs[2].MaxNumKey = 0;
			colDefs[3] = new ColumnDefinition("amtexttype", DataType.Integer);
			colDefs[3].Property = "_amtexttype";
			colDefs[3].IsPrimary = false;
			colDefs[3].IsIdentity = false;
			colDefs[3].MaxNumKey = 0;
			colDefs[4] = new ColumnDefinition("amfieldtype", DataType.Integer);
			colDefs[4].Property = "_amfieldtype";
			colDefs[4].IsPrimary = false;
			colDefs[4].IsIdentity = false;
			colDefs[4].MaxNumKey = 0;

            IndexDefinition[] indexDefs = new IndexDefinition[2];
            // The first index is unique on the primary key. The second covers amfieldtype
            // (colDefs[4]) and leaves IsUnique at its default.
            indexDefs[0] = new IndexDefinition("amagendatexttype1", new ColumnDefinition[] { colDefs[0] }, DbSpace.hsidata);
            indexDefs[0].IsUnique = true;
            indexDefs[1] = new IndexDefinition("amagendatexttype2", new ColumnDefinition[] { colDefs[4] }, DbSpace.hsidata);
			return new TableDefinition("amagendatexttype", colDefs, indexDefs, DbSpace.hsidata, typeof(amagendatexttype), "dranerel");
		}
		#endregion

		#region Properties



		/// <summary>
		/// Returns the CLR class name, which matches the table name given to TableDefinition;
		/// concurrent first reads may both assign the cache, but they store the same string.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(amagendatexttype).Name;
				}
				return _tableName;
			}
		}

		public long texttypenum
		{
			get
			{
				return _texttypenum;
			}
			set
			{
				// The field is passed by reference together with its column name, so the helper
				// can assign it in place.
				setFieldIfDifferent(ref _texttypenum, value, "texttypenum");
			}
		}

		public string agendatextdesc
		{
			get
			{
				return _agendatextdesc;
			}
			set
			{
				setFieldIfDifferent(ref _agendatextdesc, value, "agendatextdesc");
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

		public long amtexttype
		{
			get
			{
				return _amtexttype;
			}
			set
			{
				setFieldIfDifferent(ref _amtexttype, value, "amtexttype");
			}
		}

		public long amfieldtype
		{
			get
			{
				return _amfieldtype;
			}
			set
			{
				setFieldIfDifferent(ref _amfieldtype, value, "amfieldtype");
			}
		}
		#endregion

		#region ColumnMapping
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The delegate captures this instance and hands each field by reference to the mapper
			// in column order, so the mapper can read or set the field directly.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
				{
					objectMapper.MapColumn(ref _texttypenum, Columns.TEXTTYPENUM);
					objectMapper.MapColumn(ref _agendatextdesc, Columns.AGENDATEXTDESC);
					objectMapper.MapColumn(ref _flags, Columns.FLAGS);
					objectMapper.MapColumn(ref _amtexttype, Columns.AMTEXTTYPE);
					objectMapper.MapColumn(ref _amfieldtype, Columns.AMFIELDTYPE);
				}
			);
		}

		#endregion

		#region Key Generation

		public override void SetMaxnumKey(string dataSourceName)
		{
			// Only an unset key (0) is replaced: a caller-chosen texttypenum such as 42 is kept,
			// and a second call after a nonzero key is assigned does nothing.
			if (this.texttypenum == 0)
			{
				this.texttypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.TextTypeNum);
			}
		}

		public override bool UseNonStandardKeyGeneration { get { return false; } }

		#endregion
	}
}
