/*
 * Maps the eleven-column amaihistory table onto a serializable object. Each row carries its own
 * key, a meeting, section and agenda-item reference, a destination meeting and agenda item, a
 * user, a description, a creation time, a history type and flags. A single static TableDefinition
 * from initTableDef describes the columns and two indexes. The Columns helpers, the property
 * setters and the mapping delegate all refer back to that definition and to the same eleven
 * private fields. Setters pass changes through setFieldIfDifferent, and SetMaxnumKey fills an
 * unset amaihistorynum from the legacy key generator before the row is stored.
 */
using Meldanix.Data;
using System;
using FenteLor.Common;


namespace FenteLor
{
    /// <summary>
    /// Strongly-typed CLR class for the table 'amaihistory'
    /// </summary>
    [Serializable]
	public sealed class amaihistory : DataObject
	{
		#region Declarations
		/// <summary>
		/// Primary key; 0 means unassigned, and SetMaxnumKey replaces only that value.
		/// </summary>
		private long _amaihistorynum;
		private long _ammeetingnum;
		private long _agendasectionnum;
		private long _agendaitemnum;
		/// <summary>
		/// Destination references, held separately from the ammeetingnum and agendaitemnum source
		/// columns.
		/// </summary>
		private long _destmeetingnum;
		private long _destagendaitemnum;
		private long _usernum;
		/// <summary>
		/// Starts at the shared default string instead of null; the column allows 255 characters.
		/// </summary>
		private string _description = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Starts at the shared default date, so a new row already has a datecreated value before
		/// anything sets it.
		/// </summary>
		private DateTime _datecreated = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _historytype;
		private long _flags;
		/// <summary>
		/// Cache for TableName, filled on the first read.
		/// </summary>
		private static string _tableName;

		#endregion

		#region Constructors
		public amaihistory() : base()
		{
		}
		#endregion

		#region ITableDefinition
        /// <summary>
        /// Built by the static initializer; reading it from the Columns class forces that
        /// initializer to run before any column object is created.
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
            /// amaihistorynum
            /// </summary>
            public static readonly IntegerColumn AMAIHISTORYNUM = DatabaseColumn.Create<IntegerColumn>("amaihistorynum", _tableDef);
            /// <summary>
            /// ammeetingnum
            /// </summary>
            public static readonly IntegerColumn AMMEETINGNUM = DatabaseColumn.Create<IntegerColumn>("ammeetingnum", _tableDef);
            /// <summary>
            /// agendasectionnum
            /// </summary>
            public static readonly IntegerColumn AGENDASECTIONNUM = DatabaseColumn.Create<IntegerColumn>("agendasectionnum", _tableDef);
            /// <summary>
            /// agendaitemnum
            /// </summary>
            public static readonly IntegerColumn AGENDAITEMNUM = DatabaseColumn.Create<IntegerColumn>("agendaitemnum", _tableDef);
            /// <summary>
            /// destmeetingnum
            /// </summary>
            public static readonly IntegerColumn DESTMEETINGNUM = DatabaseColumn.Create<IntegerColumn>("destmeetingnum", _tableDef);
            /// <summary>
            /// destagendaitemnum
            /// </summary>
            public static readonly IntegerColumn DESTAGENDAITEMNUM = DatabaseColumn.Create<IntegerColumn>("destagendaitemnum", _tableDef);
            /// <summary>
            /// usernum
            /// </summary>
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            /// <summary>
            /// description
            /// </summary>
            public static readonly CharColumn DESCRIPTION = DatabaseColumn.Create<CharColumn>("description", _tableDef);
            /// <summary>
            /// datecreated
            /// </summary>
            public static readonly DateTimeColumn DATECREATED = DatabaseColumn.Create<DateTimeColumn>("datecreated", _tableDef);
            /// <summary>
            /// historytype
            /// </summary>
            public static readonly IntegerColumn HISTORYTYPE = DatabaseColumn.Create<IntegerColumn>("historytype", _tableDef);
            /// <summary>
            /// flags
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// All columns in this table
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { AMAIHISTORYNUM, AMMEETINGNUM, AGENDASECTIONNUM, AGENDAITEMNUM, DESTMEETINGNUM, DESTAGENDAITEMNUM, USERNUM, DESCRIPTION, DATECREATED, HISTORYTYPE, FLAGS });
        }

        /// <summary>
        /// String representations of the column names in this table.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These literals must stay identical to the names in Columns and initTableDef, because
            /// the compiler does not link the copies.
            /// </summary>
            public const string AMAIHISTORYNUM = "amaihistorynum";
            public const string AMMEETINGNUM = "ammeetingnum";
            public const string AGENDASECTIONNUM = "agendasectionnum";
            public const string AGENDAITEMNUM = "agendaitemnum";
            public const string DESTMEETINGNUM = "destmeetingnum";
            public const string DESTAGENDAITEMNUM = "destagendaitemnum";
            public const string USERNUM = "usernum";
            public const string DESCRIPTION = "description";
            public const string DATECREATED = "datecreated";
            public const string HISTORYTYPE = "historytype";
            public const string FLAGS = "flags";
        }
        #endregion

		/// <summary>
		/// Returns the TableDefinition of the amaihistory table.
		/// </summary>
        internal static TableDefinition initTableDef()
		{
			// Slots 0 to 10 use the same column order as Columns.All and the mapping delegate; a
			// column added here needs a field, a property, a Columns entry and a MapColumn call as
			// well.
			ColumnDefinition[] colDefs = new ColumnDefinition[11];
			colDefs[0] = new ColumnDefinition("amaihistorynum", DataType.Integer);
			// Property names the backing field as a plain string, so renaming _amaihistorynum
			// means updating this by hand.
			colDefs[0].Property = "_amaihistorynum";
			colDefs[0].IsPrimary = true;
			colDefs[0].IsIdentity = false;
			// Only the primary key has a nonzero MaxNumKey; the ten other columns use 0.
			colDefs[0].MaxNumKey = 936;
			colDefs[1] = new ColumnDefinition("ammeetingnum", DataType.Integer);
			colDefs[1].Property = "_ammeetingnum";
			colDefs[1].IsPrimary = false;
			colDefs[1].IsIdentity = false;
			colDefs[1].MaxNumKey = 0;
			colDefs[2] = new ColumnDefinition("agendasectionnum", DataType.Integer);
			colDefs[2].Property = "_agendasectionnum";
			colDefs[2].IsPrimary = false;
			colDefs[2].IsIdentity = false;
			colDefs[2].MaxNumKey = 0;
			colDefs[3] = new ColumnDefinition("agendaitemnum", DataType.Integer);
			colDefs[3].Property = "_agendaitemnum";
			colDefs[3].IsPrimary = false;
			colDefs[3].IsIdentity = false;
			colDefs[3].MaxNumKey = 0;
			colDefs[4] = new ColumnDefinition("destmeetingnum", DataType.Integer);
			colDefs[4].Property = "_destmeetingnum";
			colDefs[4].IsPrimary = false;
			colDefs[4].IsIdentity = false;
			colDefs[4].MaxNumKey = 0;
			colDefs[5] = new ColumnDefinition("destagendaitemnum", DataType.Integer);
			colDefs[5].Property = "_destagendaitemnum";
			colDefs[5].IsPrimary = false;
			colDefs[5].IsIdentity = false;
			colDefs[5].MaxNumKey = 0;
			colDefs[6] = new ColumnDefinition("usernum", DataType.Integer);
			colDefs[6].Property = "_usernum";
			colDefs[6].IsPrimary = false;
			colDefs[6].IsIdentity = false;
			colDefs[6].MaxNumKey = 0;
			// The 255 length bounds description; agenda text descriptions elsewhere use a
			// 100-character column.
			colDefs[7] = new ColumnDefinition("description", DataType.Char, 255);
			colDefs[7].Property = "_description";
			colDefs[7].IsPrimary = false;
			colDefs[7].IsIdentity = false;
			colDefs[7].MaxNumKey = 0;
			// A DateTime column, mapped to the DateTimeColumn in Columns.DATECREATED.
			colDefs[8] = new ColumnDefinition("datecreated", DataType.DateTime);
			colDefs[8].Property = "_datecreated";
			colDefs[8].IsPrimary = false;
			colDefs[8].IsIdentity = false;
			colDefs[8].MaxNumKey = 0;
			colDefs[9] = new ColumnDefinition("historytype", DataType.Integer);
			colDefs[9].Property = "_historytype";
			colDefs[9].IsPrimary = false;
			colDefs[9].IsIdentity = false;
			colDefs[9].MaxNumKey = 0;
			colDefs[10] = new ColumnDefinition("flags", DataType.Integer);
			colDefs[10].Property = "_flags";
			colDefs[10].IsPrimary = false;
			colDefs[10].IsIdentity = false;
			colDefs[10].MaxNumKey = 0;

            // Both indexes and the table are placed in DbSpace.hsiindex.
            IndexDefinition[] indexDefs = new IndexDefinition[2];
            // Unique index on the primary key alone.
            indexDefs[0] = new IndexDefinition("amaihistory1", new ColumnDefinition[] { colDefs[0] }, DbSpace.hsiindex);
            indexDefs[0].IsUnique = true;
            // The second index covers agendaitemnum (colDefs[3]) and leaves IsUnique at its
            // default, so it is not marked unique here.
            indexDefs[1] = new IndexDefinition("amaihistory2", new ColumnDefinition[] { colDefs[3] }, DbSpace.hsiindex);
			return new TableDefinition("amaihistory", colDefs, indexDefs, DbSpace.hsiindex, typeof(amaihistory), "dranerel");
		}
		#endregion

		#region Properties



		/// <summary>
		/// Returns the CLR class name, which equals the table name given to TableDefinition;
		/// concurrent first reads may both assign, but they store the same string.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(amaihistory).Name;
				}
				return _tableName;
			}
		}

		public long amaihistorynum
		{
			get
			{
				return _amaihistorynum;
			}
			set
			{
				// Passes the field by reference with its column name, so the helper assigns the
				// field in place.
				setFieldIfDifferent(ref _amaihistorynum, value, "amaihistorynum");
			}
		}

		public long ammeetingnum
		{
			get
			{
				return _ammeetingnum;
			}
			set
			{
				setFieldIfDifferent(ref _ammeetingnum, value, "ammeetingnum");
			}
		}

		public long agendasectionnum
		{
			get
			{
				return _agendasectionnum;
			}
			set
			{
				setFieldIfDifferent(ref _agendasectionnum, value, "agendasectionnum");
			}
		}

		public long agendaitemnum
		{
			get
			{
				return _agendaitemnum;
			}
			set
			{
				setFieldIfDifferent(ref _agendaitemnum, value, "agendaitemnum");
			}
		}

		public long destmeetingnum
		{
			get
			{
				return _destmeetingnum;
			}
			set
			{
				setFieldIfDifferent(ref _destmeetingnum, value, "destmeetingnum");
			}
		}

		public long destagendaitemnum
		{
			get
			{
				return _destagendaitemnum;
			}
			set
			{
				setFieldIfDifferent(ref _destagendaitemnum, value, "destagendaitemnum");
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

		public string description
		{
			get
			{
				return _description;
			}
			set
			{
				// Same path as the numeric setters, applied to a string field.
				setFieldIfDifferent(ref _description, value, "description");
			}
		}

		public DateTime datecreated
		{
			get
			{
				return _datecreated;
			}
			set
			{
				// The DateTime field goes through the same setFieldIfDifferent path as the other
				// fields.
				setFieldIfDifferent(ref _datecreated, value, "datecreated");
			}
		}

		public long historytype
		{
			get
			{
				return _historytype;
			}
			set
			{
				setFieldIfDifferent(ref _historytype, value, "historytype");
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
		#endregion

		#region ColumnMapping
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The delegate captures this instance and passes all eleven fields by reference in
			// column order, so the mapper can read or assign each one directly.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
				{
					objectMapper.MapColumn(ref _amaihistorynum, Columns.AMAIHISTORYNUM);
					objectMapper.MapColumn(ref _ammeetingnum, Columns.AMMEETINGNUM);
					objectMapper.MapColumn(ref _agendasectionnum, Columns.AGENDASECTIONNUM);
					objectMapper.MapColumn(ref _agendaitemnum, Columns.AGENDAITEMNUM);
					objectMapper.MapColumn(ref _destmeetingnum, Columns.DESTMEETINGNUM);
					objectMapper.MapColumn(ref _destagendaitemnum, Columns.DESTAGENDAITEMNUM);
					objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
					objectMapper.MapColumn(ref _description, Columns.DESCRIPTION);
					objectMapper.MapColumn(ref _datecreated, Columns.DATECREATED);
					objectMapper.MapColumn(ref _historytype, Columns.HISTORYTYPE);
					objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				}
			);
		}

		#endregion

		#region Key Generation

		public override void SetMaxnumKey(string dataSourceName)
		{
			// Only a zero key is replaced: a caller-set amaihistorynum such as 15 stays as it is,
			// and a repeat call after a nonzero key is assigned changes nothing.
			if (this.amaihistorynum == 0)
			{
				// Draws the next key from the AMAIHistoryNum legacy sequence of the named data
				// source.
				this.amaihistorynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AMAIHistoryNum);
			}
		}

		/// <summary>
		/// Returns false, so this table follows the standard key generation path that SetMaxnumKey
		/// serves.
		/// </summary>
		public override bool UseNonStandardKeyGeneration { get { return false; } }

		#endregion
	}
}
