/*
 * Maps one table, completedchtdfcy in the dranerel space, onto a serializable DataObject whose
 * instances each hold one row in private fields exposed through public properties. The static
 * definition from initTableDef is built once, shared by every instance through GetTableDefinition,
 * and used by the typed column objects in Columns. InitializeColumns binds each private field by
 * reference to its typed column, so the mapper can fill or read fields without going through the
 * property setters. A column name is written in four places: ColumnNames, the literal in
 * initTableDef, the setter's name string, and the Property string naming the backing field; a
 * rename has to touch all four.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{
    /// <summary>
    /// Every property is backed by a private field, and the 24 fields line up one-to-one with the
    /// 24 ColumnDefinition entries in initTableDef.
    /// </summary>
    [Serializable]
    public sealed class completedchtdfcy : DataObject
    {
		#region Table Column Definitions
		/// <summary>
		/// These fields read the outer static _tableDef. The first access to Columns forces the
		/// outer class's static initializer to run initTableDef first. initTableDef never touches
		/// Columns, so the two static initializers do not depend on each other in a loop.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// DFCYNUM is the table's only primary-key column, and it is also the sole column of
			/// index completedchtdfcy4.
			/// </summary>
			public static readonly IntegerColumn DFCYNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DFCYNUM, _tableDef);

			public static readonly IntegerColumn DFCYTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DFCYTYPE, _tableDef);

			/// <summary>
			/// The VarcharColumn type pairs with DataType.VARCHAR in initTableDef, where this
			/// column is given length 64000. The wrapper types here must stay in step with the
			/// DataType chosen there.
			/// </summary>
			public static readonly VarcharColumn DFCYMESSAGE = DatabaseColumn.Create<VarcharColumn>(ColumnNames.DFCYMESSAGE, _tableDef);

			/// <summary>
			/// CHTNUM is the single column of index completedchtdfcy1, which initTableDef picks as
			/// columns[3].
			/// </summary>
			public static readonly IntegerColumn CHTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CHTNUM, _tableDef);

			public static readonly IntegerColumn ANALYSTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ANALYSTNUM, _tableDef);

			public static readonly DateTimeColumn DATEADDED = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DATEADDED, _tableDef);

			/// <summary>
			/// PHYSASSIGNEDNUM is the single column of index completedchtdfcy2, which initTableDef
			/// picks as columns[6].
			/// </summary>
			public static readonly IntegerColumn PHYSASSIGNEDNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PHYSASSIGNEDNUM, _tableDef);

			public static readonly IntegerColumn PHYSCOMPLETEDNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PHYSCOMPLETEDNUM, _tableDef);

			public static readonly DateTimeColumn COMPLETEDDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.COMPLETEDDATE, _tableDef);

			public static readonly IntegerColumn REANALYSTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.REANALYSTNUM, _tableDef);

			public static readonly DateTimeColumn DATEREANALYZED = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DATEREANALYZED, _tableDef);

			public static readonly IntegerColumn DELINQLEVEL = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DELINQLEVEL, _tableDef);

			public static readonly IntegerColumn RESASSIGNEDNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RESASSIGNEDNUM, _tableDef);

			public static readonly IntegerColumn RESCOMPLETEDNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RESCOMPLETEDNUM, _tableDef);

			public static readonly DateTimeColumn RESDECISIONDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.RESDECISIONDATE, _tableDef);

			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);

			public static readonly IntegerColumn REVIEWSTATUS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.REVIEWSTATUS, _tableDef);

			public static readonly IntegerColumn REVIEWUSERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.REVIEWUSERNUM, _tableDef);

			public static readonly DateTimeColumn REVIEWDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.REVIEWDATE, _tableDef);

			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMTYPENUM, _tableDef);

			public static readonly IntegerColumn STAT = DatabaseColumn.Create<IntegerColumn>(ColumnNames.STAT, _tableDef);

			public static readonly IntegerColumn JOBID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.JOBID, _tableDef);

			/// <summary>
			/// DICTATIONJOBID is the only CharColumn. It matches the fixed-width DataType.CHAR of
			/// length 20 declared for it in initTableDef.
			/// </summary>
			public static readonly CharColumn DICTATIONJOBID = DatabaseColumn.Create<CharColumn>(ColumnNames.DICTATIONJOBID, _tableDef);

			public static readonly IntegerColumn RESUBMITDFCYNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RESUBMITDFCYNUM, _tableDef);

			/// <summary>
			/// All lists every column in the same order as the ColumnDefinition array, 24 entries
			/// in total. A column added above has to be appended here too, or All will leave it
			/// out.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { Columns.DFCYNUM, Columns.DFCYTYPE, Columns.DFCYMESSAGE, Columns.CHTNUM, Columns.ANALYSTNUM, Columns.DATEADDED, Columns.PHYSASSIGNEDNUM, Columns.PHYSCOMPLETEDNUM, Columns.COMPLETEDDATE, Columns.REANALYSTNUM, Columns.DATEREANALYZED, Columns.DELINQLEVEL, Columns.RESASSIGNEDNUM, Columns.RESCOMPLETEDNUM, Columns.RESDECISIONDATE, Columns.FLAGS, Columns.REVIEWSTATUS, Columns.REVIEWUSERNUM, Columns.REVIEWDATE, Columns.ITEMTYPENUM, Columns.STAT, Columns.JOBID, Columns.DICTATIONJOBID, Columns.RESUBMITDFCYNUM });
		}

		/// <summary>
		/// These constants are lowercase and equal the literal names in initTableDef and the
		/// strings passed by each setter. initTableDef uses its own literals rather than these
		/// constants, so the two stay in agreement only by hand.
		/// </summary>
		public static class ColumnNames
		{
            public const string DFCYNUM = "dfcynum";

            public const string DFCYTYPE = "dfcytype";

            public const string DFCYMESSAGE = "dfcymessage";

            public const string CHTNUM = "chtnum";

            public const string ANALYSTNUM = "analystnum";

            public const string DATEADDED = "dateadded";

            public const string PHYSASSIGNEDNUM = "physassignednum";

            public const string PHYSCOMPLETEDNUM = "physcompletednum";

            public const string COMPLETEDDATE = "completeddate";

            public const string REANALYSTNUM = "reanalystnum";

            public const string DATEREANALYZED = "datereanalyzed";

            public const string DELINQLEVEL = "delinqlevel";

            public const string RESASSIGNEDNUM = "resassignednum";

            public const string RESCOMPLETEDNUM = "rescompletednum";

            public const string RESDECISIONDATE = "resdecisiondate";

            public const string FLAGS = "flags";

            public const string REVIEWSTATUS = "reviewstatus";

            public const string REVIEWUSERNUM = "reviewusernum";

            public const string REVIEWDATE = "reviewdate";

            public const string ITEMTYPENUM = "itemtypenum";

            public const string STAT = "stat";

            public const string JOBID = "jobid";

            public const string DICTATIONJOBID = "dictationjobid";

            public const string RESUBMITDFCYNUM = "resubmitdfcynum";
		}
		#endregion

		#region Properties
		/// <summary>
		/// Every instance returns the same static definition object; no per-row copy is made.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() => _tableDef;

		/// <summary>
		/// The integer-backed fields are long and start at 0, because no initializer is given for
		/// them.
		/// </summary>
		private long _dfcynum;

		public long dfcynum
		{
			get
			{
				return _dfcynum;
			}
			set
			{
				// Each setter passes a literal equal to the lowercase column name to
				// setFieldIfDifferent, together with a reference to the backing field. A typo in
				// that string would not be caught by the compiler.
				setFieldIfDifferent(ref _dfcynum, value, "dfcynum");
			}
		}

		private long _dfcytype;

		public long dfcytype
		{
			get
			{
				return _dfcytype;
			}
			set
			{
				setFieldIfDifferent(ref _dfcytype, value, "dfcytype");
			}
		}

		/// <summary>
		/// String fields start at the shared ONBASE_DEFAULT_STRING instead of null. A new, unloaded
		/// row therefore carries that default for dfcymessage and dictationjobid.
		/// </summary>
		private string _dfcymessage = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		public string dfcymessage
		{
			get
			{
				return _dfcymessage;
			}
			set
			{
				setFieldIfDifferent(ref _dfcymessage, value, "dfcymessage");
			}
		}

		private long _chtnum;

		public long chtnum
		{
			get
			{
				return _chtnum;
			}
			set
			{
				setFieldIfDifferent(ref _chtnum, value, "chtnum");
			}
		}

		private long _analystnum;

		public long analystnum
		{
			get
			{
				return _analystnum;
			}
			set
			{
				setFieldIfDifferent(ref _analystnum, value, "analystnum");
			}
		}

		/// <summary>
		/// DateTime fields start at ONBASE_DEFAULT_DATETIME instead of the struct default. This
		/// applies to dateadded, completeddate, datereanalyzed, resdecisiondate and reviewdate.
		/// </summary>
		private DateTime _dateadded = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

		public DateTime dateadded
		{
			get
			{
				return _dateadded;
			}
			set
			{
				setFieldIfDifferent(ref _dateadded, value, "dateadded");
			}
		}

		private long _physassignednum;

		public long physassignednum
		{
			get
			{
				return _physassignednum;
			}
			set
			{
				setFieldIfDifferent(ref _physassignednum, value, "physassignednum");
			}
		}

		private long _physcompletednum;

		public long physcompletednum
		{
			get
			{
				return _physcompletednum;
			}
			set
			{
				setFieldIfDifferent(ref _physcompletednum, value, "physcompletednum");
			}
		}

		private DateTime _completeddate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

		public DateTime completeddate
		{
			get
			{
				return _completeddate;
			}
			set
			{
				setFieldIfDifferent(ref _completeddate, value, "completeddate");
			}
		}

		private long _reanalystnum;

		public long reanalystnum
		{
			get
			{
				return _reanalystnum;
			}
			set
			{
				setFieldIfDifferent(ref _reanalystnum, value, "reanalystnum");
			}
		}

		private DateTime _datereanalyzed = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

		public DateTime datereanalyzed
		{
			get
			{
				return _datereanalyzed;
			}
			set
			{
				setFieldIfDifferent(ref _datereanalyzed, value, "datereanalyzed");
			}
		}

		private long _delinqlevel;

		public long delinqlevel
		{
			get
			{
				return _delinqlevel;
			}
			set
			{
				setFieldIfDifferent(ref _delinqlevel, value, "delinqlevel");
			}
		}

		private long _resassignednum;

		public long resassignednum
		{
			get
			{
				return _resassignednum;
			}
			set
			{
				setFieldIfDifferent(ref _resassignednum, value, "resassignednum");
			}
		}

		private long _rescompletednum;

		public long rescompletednum
		{
			get
			{
				return _rescompletednum;
			}
			set
			{
				setFieldIfDifferent(ref _rescompletednum, value, "rescompletednum");
			}
		}

		private DateTime _resdecisiondate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

		public DateTime resdecisiondate
		{
			get
			{
				return _resdecisiondate;
			}
			set
			{
				setFieldIfDifferent(ref _resdecisiondate, value, "resdecisiondate");
			}
		}

		private long _flags;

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

		private long _reviewstatus;

		public long reviewstatus
		{
			get
			{
				return _reviewstatus;
			}
			set
			{
				setFieldIfDifferent(ref _reviewstatus, value, "reviewstatus");
			}
		}

		private long _reviewusernum;

		public long reviewusernum
		{
			get
			{
				return _reviewusernum;
			}
			set
			{
				setFieldIfDifferent(ref _reviewusernum, value, "reviewusernum");
			}
		}

		private DateTime _reviewdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

		public DateTime reviewdate
		{
			get
			{
				return _reviewdate;
			}
			set
			{
				setFieldIfDifferent(ref _reviewdate, value, "reviewdate");
			}
		}

		private long _itemtypenum;

		public long itemtypenum
		{
			get
			{
				return _itemtypenum;
			}
			set
			{
				setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");
			}
		}

		private long _stat;

		public long stat
		{
			get
			{
				return _stat;
			}
			set
			{
				setFieldIfDifferent(ref _stat, value, "stat");
			}
		}

		private long _jobid;

		public long jobid
		{
			get
			{
				return _jobid;
			}
			set
			{
				setFieldIfDifferent(ref _jobid, value, "jobid");
			}
		}

		/// <summary>
		/// This field is declared CHAR of length 20 in initTableDef, so the database column is
		/// fixed-width. The string held here is not padded or trimmed by this class.
		/// </summary>
		private string _dictationjobid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		public string dictationjobid
		{
			get
			{
				return _dictationjobid;
			}
			set
			{
				setFieldIfDifferent(ref _dictationjobid, value, "dictationjobid");
			}
		}

		private long _resubmitdfcynum;

		public long resubmitdfcynum
		{
			get
			{
				return _resubmitdfcynum;
			}
			set
			{
				setFieldIfDifferent(ref _resubmitdfcynum, value, "resubmitdfcynum");
			}
		}

		#endregion

        #region Constructors
        /// <summary>
        /// The constructor has an empty body, so a new instance holds only the field initializers.
        /// The integers are 0, and strings and dates take the ONBASE defaults.
        /// </summary>
        public completedchtdfcy()
		{
		}
		#endregion

        #region Id

        /// <summary>
        /// This field caches the result of TableName on first read and starts as null.
        /// </summary>
        private static string _tableName;

		/// <summary>
		/// The value is computed from the type's own name, giving "completedchtdfcy". That is the
		/// same string passed as the table name to TableDefinition, so renaming the class changes
		/// this value but not the definition.
		/// </summary>
		public static string TableName
		{
			get
			{
                if (_tableName == null)
				{
					_tableName = typeof(completedchtdfcy).Name;
				}

				return _tableName;
			}
		}
		#endregion

		#region Table Schema Initialization

		/// <summary>
		/// The map action is only registered here, not run. The builder invokes it later with an
		/// object mapper, and each MapColumn call pairs a field, passed by reference, with its
		/// typed column.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
            {
                // Passing the field by ref lets the mapper write straight into _dfcynum, bypassing
                // the dfcynum setter and its setFieldIfDifferent call.
                objectMapper.MapColumn(ref _dfcynum, Columns.DFCYNUM);
                objectMapper.MapColumn(ref _dfcytype, Columns.DFCYTYPE);
                objectMapper.MapColumn(ref _dfcymessage, Columns.DFCYMESSAGE);
                objectMapper.MapColumn(ref _chtnum, Columns.CHTNUM);
                objectMapper.MapColumn(ref _analystnum, Columns.ANALYSTNUM);
                objectMapper.MapColumn(ref _dateadded, Columns.DATEADDED);
                objectMapper.MapColumn(ref _physassignednum, Columns.PHYSASSIGNEDNUM);
                objectMapper.MapColumn(ref _physcompletednum, Columns.PHYSCOMPLETEDNUM);
                objectMapper.MapColumn(ref _completeddate, Columns.COMPLETEDDATE);
                objectMapper.MapColumn(ref _reanalystnum, Columns.REANALYSTNUM);
                objectMapper.MapColumn(ref _datereanalyzed, Columns.DATEREANALYZED);
                objectMapper.MapColumn(ref _delinqlevel, Columns.DELINQLEVEL);
                objectMapper.MapColumn(ref _resassignednum, Columns.RESASSIGNEDNUM);
                objectMapper.MapColumn(ref _rescompletednum, Columns.RESCOMPLETEDNUM);
                objectMapper.MapColumn(ref _resdecisiondate, Columns.RESDECISIONDATE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _reviewstatus, Columns.REVIEWSTATUS);
                objectMapper.MapColumn(ref _reviewusernum, Columns.REVIEWUSERNUM);
                objectMapper.MapColumn(ref _reviewdate, Columns.REVIEWDATE);
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _stat, Columns.STAT);
                objectMapper.MapColumn(ref _jobid, Columns.JOBID);
                objectMapper.MapColumn(ref _dictationjobid, Columns.DICTATIONJOBID);
                // The calls follow the same column order as Columns.All and the definition array.
                // That order holds all 24 columns, ending with resubmitdfcynum.
                objectMapper.MapColumn(ref _resubmitdfcynum, Columns.RESUBMITDFCYNUM);
            });
		}

		/// <summary>
		/// No key work happens for this table. dfcynum, the primary key, is not an identity column
		/// and has MaxNumKey 0, so this class assigns it no value itself.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

        /// <summary>
        /// Returning false keeps this table on the base class's standard key-generation path.
        /// </summary>
        public override bool UseNonStandardKeyGeneration => false;

        /// <summary>
        /// _tableDef is built once, when the class's static fields are initialized, by calling
        /// initTableDef. GetTableDefinition and every Columns field then reuse that single object.
        /// </summary>
        [NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Builds the full schema in three steps: the column array, the indexes that point into it
		/// by position, and the TableDefinition that ties them to this type and the dranerel space.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
            // Each Property string names the private backing field, not the public property. For
            // example, "_chtnum" pairs column chtnum with field _chtnum. Only dfcynum sets
            // IsPrimary, every entry sets IsIdentity to false, and just dfcymessage (64000) and
            // dictationjobid (20) carry a length.
            ColumnDefinition[] columns =
			{
				new ColumnDefinition("dfcynum", DataType.INT) { Property = "_dfcynum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("dfcytype", DataType.INT) { Property = "_dfcytype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("dfcymessage", DataType.VARCHAR, 64000) { Property = "_dfcymessage", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("chtnum", DataType.INT) { Property = "_chtnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("analystnum", DataType.INT) { Property = "_analystnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("dateadded", DataType.DATETIME) { Property = "_dateadded", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("physassignednum", DataType.INT) { Property = "_physassignednum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("physcompletednum", DataType.INT) { Property = "_physcompletednum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("completeddate", DataType.DATETIME) { Property = "_completeddate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("reanalystnum", DataType.INT) { Property = "_reanalystnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("datereanalyzed", DataType.DATETIME) { Property = "_datereanalyzed", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("delinqlevel", DataType.INT) { Property = "_delinqlevel", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("resassignednum", DataType.INT) { Property = "_resassignednum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("rescompletednum", DataType.INT) { Property = "_rescompletednum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("resdecisiondate", DataType.DATETIME) { Property = "_resdecisiondate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("flags", DataType.INT) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("reviewstatus", DataType.INT) { Property = "_reviewstatus", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("reviewusernum", DataType.INT) { Property = "_reviewusernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("reviewdate", DataType.DATETIME) { Property = "_reviewdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("itemtypenum", DataType.INT) { Property = "_itemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("stat", DataType.INT) { Property = "_stat", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("jobid", DataType.INT) { Property = "_jobid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("dictationjobid", DataType.CHAR, 20) { Property = "_dictationjobid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("resubmitdfcynum", DataType.INT) { Property = "_resubmitdfcynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
			};
            // Indexes pick columns by array position: columns[3] is chtnum, columns[6] is
            // physassignednum and columns[0] is dfcynum. Inserting or reordering entries above
            // would silently move these indexes onto other columns. All three are placed in
            // DbSpace.dranerel, the same space as the table.
            IndexDefinition[] indexes =
			{
				new IndexDefinition("completedchtdfcy1", new[] { columns[3] }, DbSpace.dranerel),
				new IndexDefinition("completedchtdfcy2", new[] { columns[6] }, DbSpace.dranerel),
				new IndexDefinition("completedchtdfcy4", new[] { columns[0] }, DbSpace.dranerel)
			};
			// The table name is a literal "completedchtdfcy" here, separate from TableName.
			// Passing typeof(completedchtdfcy) ties the definition to this class.
			return new TableDefinition("completedchtdfcy", columns, indexes, DbSpace.dranerel, typeof(completedchtdfcy), "dranerel");
		}
		#endregion
	}
}
