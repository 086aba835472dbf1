/*
 * Maps one row of the rcmtwfinancexhost table, which holds its own primary key, the values of
 * rcmtwfinancenum and rcmtwhostnum, and two timestamps, matcheddate and reconcileddate.
 * initTableDef builds a single static TableDefinition with five columns and four indexes. That
 * definition is shared by GetTableDefinition, the Columns handles and the ref-based field mapping
 * in InitializeColumns. Setters route changes through setFieldIfDifferent keyed by column name.
 * SetMaxnumKey draws a primary key from KeyGenerator only when the record has none yet.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// The primary data object that represents a record in the 'rcmtwfinancexhost' database table.
    /// REF:"Meldanix.Data.DataObject"
    /// </summary>
	[Serializable()]
	public sealed class rcmtwfinancexhost : DataObject
	{
        #region Fields

        /// <summary>
        /// Primary key; zero marks it as unassigned for SetMaxnumKey.
        /// </summary>
        private long _rcmtwfinxhostnum;
        private long _rcmtwfinancenum;
        private long _rcmtwhostnum;
        /// <summary>
        /// Both timestamps start at the shared default DateTime rather than DateTime's own default,
        /// so an unset date reads as that value.
        /// </summary>
        private DateTime _matcheddate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _reconcileddate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private static string _tableName;

        #endregion

        #region Static Table Definition Methods & Variables

        /// <summary>
        /// Shared by all instances and created before any Columns handle is, because the handles
        /// read it in their initializers.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Typed handles for the five columns, each bound to _tableDef. initTableDef avoids these
        /// handles and uses the ColumnNames constants instead, since _tableDef is still unassigned
        /// while initTableDef runs.
        /// </summary>
        public new static class Columns
        { 
            public static readonly IntegerColumn RCMTWFINXHOSTNUM              = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMTWFINXHOSTNUM, _tableDef);
            public static readonly IntegerColumn RCMTWFINANCENUM               = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMTWFINANCENUM, _tableDef);
            public static readonly IntegerColumn RCMTWHOSTNUM                  = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMTWHOSTNUM, _tableDef);
            public static readonly DateTimeColumn MATCHEDDATE                  = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.MATCHEDDATE, _tableDef);
            public static readonly DateTimeColumn RECONCILEDDATE               = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.RECONCILEDDATE, _tableDef);
            /// <summary>
            /// All lists the handles in definition order, matching both the column array and the
            /// map action.
            /// </summary>
            public static readonly AllColumns    All                           = DatabaseColumn.Create(new DatabaseColumn[] { RCMTWFINXHOSTNUM, RCMTWFINANCENUM, RCMTWHOSTNUM, MATCHEDDATE, RECONCILEDDATE });
        }

        // To support IntelliSense, all column names are completely repeated in the ColumnNames class
        public static class ColumnNames
        {
            public const string RCMTWFINXHOSTNUM              = "rcmtwfinxhostnum";
            public const string RCMTWFINANCENUM               = "rcmtwfinancenum";
            public const string RCMTWHOSTNUM                  = "rcmtwhostnum";
            public const string MATCHEDDATE                   = "matcheddate";
            public const string RECONCILEDDATE                = "reconcileddate";
        }
        #endregion

        #region Instance Methods
        // Instance Table Definition Access for abstract DataObject
		protected internal override TableDefinition GetTableDefinition()
		{
			// A single static definition serves every instance of this type.
			return _tableDef;
		}

        #endregion

        #region Validated Set Methods

		public long rcmtwfinxhostnum
		{
			get { return _rcmtwfinxhostnum; }
			// Each setter hands the field by reference, the value and the matching ColumnNames
			// constant to setFieldIfDifferent. Pairing a field with the wrong constant would
			// misreport which column changed.
			set { setFieldIfDifferent<long>(ref _rcmtwfinxhostnum, value, ColumnNames.RCMTWFINXHOSTNUM); }
		}

		public long rcmtwfinancenum
		{
			get { return _rcmtwfinancenum; }
			set { setFieldIfDifferent<long>(ref _rcmtwfinancenum, value, ColumnNames.RCMTWFINANCENUM); }
		}

		public long rcmtwhostnum
		{
			get { return _rcmtwhostnum; }
			set { setFieldIfDifferent<long>(ref _rcmtwhostnum, value, ColumnNames.RCMTWHOSTNUM); }
		}

		public DateTime matcheddate
		{
			get { return _matcheddate; }
			// Date setters use the DateTime overload of the same helper, so the change is reported
			// against matcheddate or reconcileddate.
			set { setFieldIfDifferent<DateTime>(ref _matcheddate, value, ColumnNames.MATCHEDDATE); }
		}

		public DateTime reconcileddate
		{
			get { return _reconcileddate; }
			set { setFieldIfDifferent<DateTime>(ref _reconcileddate, value, ColumnNames.RECONCILEDDATE); }
		}

		#endregion
        #region Get/InitializeColumns
        /// <summary>
        /// Gets the name of the table in the data source that this class is mapped to.
        /// <para>We recommend using the strongly typed class names in queries instead of hardcoded strings when possible.
        /// Renaming the class/variables in your code on a model change will immediately identify all code locations and compiler errors.</para>
        /// </summary>
        public static string TableName
        {
            get
            {
                // Filled lazily from the type name, which matches the table name string given to
                // TableDefinition.
                if (_tableName == null)
                {
                    _tableName = typeof(rcmtwfinancexhost).Name;
                }
                return _tableName;
            }
        }

        // Field/Prop initialized + wired up for mapping 
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda registers each backing field by reference with its column handle. The
            // mapper can therefore fill the fields without calling the setters. The order mirrors
            // initTableDef.
            builder.SetMapAction((objectMapper) =>
            {
				objectMapper.MapColumn(ref _rcmtwfinxhostnum   , Columns.RCMTWFINXHOSTNUM);
				objectMapper.MapColumn(ref _rcmtwfinancenum    , Columns.RCMTWFINANCENUM);
				objectMapper.MapColumn(ref _rcmtwhostnum       , Columns.RCMTWHOSTNUM);
				objectMapper.MapColumn(ref _matcheddate        , Columns.MATCHEDDATE);
				objectMapper.MapColumn(ref _reconcileddate     , Columns.RECONCILEDDATE);
            });
        }

        #endregion
        public override void SetMaxnumKey(string dataSourceName)
        {
			// A non-zero key is left alone. For example, a new link with rcmtwfinxhostnum 0
			// receives a generated key, while one loaded with key 7 keeps 7.
			if (rcmtwfinxhostnum == 0)
			{
			// The key is assigned through the property, so it passes through setFieldIfDifferent.
			rcmtwfinxhostnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementTWFinanceXHostNum);
			}
        }
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        internal static TableDefinition initTableDef()
        {
            // The index definitions below pick columns by these array positions, so the positions
            // and the index list must stay in step.
            ColumnDefinition[] columns = new ColumnDefinition[5];
			columns[0] = new ColumnDefinition(ColumnNames.RCMTWFINXHOSTNUM                          , DataType.Integer);
			// The backing field name is stored as plain text and is not tied to the field by the
			// compiler.
			columns[0].Property = "_rcmtwfinxhostnum";
			// rcmtwfinxhostnum is the only primary column and the only one with a non-zero
			// MaxNumKey.
			columns[0].IsPrimary      = true;
			columns[0].IsIdentity     = false;
			columns[0].MaxNumKey      = 1038;
			columns[1] = new ColumnDefinition(ColumnNames.RCMTWFINANCENUM                          , DataType.Integer);
			columns[1].Property = "_rcmtwfinancenum";
			columns[1].IsPrimary      = false;
			columns[1].IsIdentity     = false;
			columns[1].MaxNumKey      = 0;
			columns[2] = new ColumnDefinition(ColumnNames.RCMTWHOSTNUM                             , DataType.Integer);
			columns[2].Property = "_rcmtwhostnum";
			columns[2].IsPrimary      = false;
			columns[2].IsIdentity     = false;
			columns[2].MaxNumKey      = 0;
			// Both date columns use DataType.DateTime and are not part of the key.
			columns[3] = new ColumnDefinition(ColumnNames.MATCHEDDATE                              , DataType.DateTime);
			columns[3].Property = "_matcheddate";
			columns[3].IsPrimary      = false;
			columns[3].IsIdentity     = false;
			columns[3].MaxNumKey      = 0;
			columns[4] = new ColumnDefinition(ColumnNames.RECONCILEDDATE                           , DataType.DateTime);
			columns[4].Property = "_reconcileddate";
			columns[4].IsPrimary      = false;
			columns[4].IsIdentity     = false;
			columns[4].MaxNumKey      = 0;

            // Four indexes: the first is unique on the primary key, and the second and third cover
            // rcmtwfinancenum and rcmtwhostnum. The fourth covers position 4, reconcileddate;
            // matcheddate has no index.
            IndexDefinition[] indexes = new IndexDefinition[4];
			indexes[0] = new IndexDefinition("rcmtwfinancexhost1", new ColumnDefinition[] { columns[0] }, DbSpace.Default);
			indexes[0].IsUnique = true;
			indexes[1] = new IndexDefinition("rcmtwfinancexhost2", new ColumnDefinition[] { columns[1] }, DbSpace.Default);
			indexes[2] = new IndexDefinition("rcmtwfinancexhost3", new ColumnDefinition[] { columns[2] }, DbSpace.Default);
			indexes[3] = new IndexDefinition("rcmtwfinancexhost4", new ColumnDefinition[] { columns[4] }, DbSpace.Default);

			// The table name string here matches the class name that TableName returns.
			return new TableDefinition( "rcmtwfinancexhost", columns, indexes, DbSpace.Default, typeof(rcmtwfinancexhost), "dranerel");
        }
    }
}
