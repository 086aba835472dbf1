/*
 * Maps one row of rcmtwbankdtlxtwfindtl, which pairs an rcmtwbankdtlnum value (the same column
 * name as the primary key of rcmtwbankdtl) with an rcmtwfindtlnum value and a matched date. It
 * follows the same pattern as rcmtwbankdtl: a static table definition built once, setters routed
 * through setFieldIfDifferent, a map action binding fields to Columns helpers, and SetMaxnumKey
 * filling a zero primary key from KeyGenerator.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	[Serializable]
	public sealed class rcmtwbankdtlxtwfindtl : Meldanix.Data.DataObject
	{
        /// <summary>
        /// This row's own primary key, separate from the two number columns it links. 0 means
        /// unassigned.
        /// </summary>
        private long _twbdtlxtwfdtlnum;
		private long _rcmtwbankdtlnum;
		private long _rcmtwfindtlnum;
		/// <summary>
		/// Starts at the shared default date from Default rather than the type's own default, so a
		/// new object holds that value until matcheddate is set.
		/// </summary>
		private DateTime _matcheddate = Default.ONBASE_DEFAULT_DATETIME;
		private static string _tableName;
		
		[NonSerialized]
		
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
        // *** PRIMARY KEY ***
        public long twbdtlxtwfdtlnum
        {
            get { return _twbdtlxtwfdtlnum; }
            set { setFieldIfDifferent(ref _twbdtlxtwfdtlnum, value, ColumnNames.TWBDTLXTWFDTLNUM); }
        }
        
        public long rcmtwbankdtlnum
        {
            get { return _rcmtwbankdtlnum; }
            set { setFieldIfDifferent(ref _rcmtwbankdtlnum, value, ColumnNames.RCMTWBANKDTLNUM); }
        }
        
        public long rcmtwfindtlnum
        {
            get { return _rcmtwfindtlnum; }
            set { setFieldIfDifferent(ref _rcmtwfindtlnum, value, ColumnNames.RCMTWFINDTLNUM); }
        }
        
        public DateTime matcheddate
        {
            get { return _matcheddate; }
            set { setFieldIfDifferent(ref _matcheddate, value, ColumnNames.MATCHEDDATE); }
        }

        /// <summary>
        /// Gets the legacy table name.
        /// </summary>
        /// <value>The name of the table.</value>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(rcmtwbankdtlxtwfindtl).Name;
                }
                return _tableName;
            }
        }

        #region " Helper " 
        #region " Hydration "

        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                // Four fields map to four helpers, in the same order as the columns array. Leaving
                // out a line leaves that column without a field.
                objectMapper.MapColumn(ref _twbdtlxtwfdtlnum, Columns.TWBDTLXTWFDTLNUM);
                objectMapper.MapColumn(ref _rcmtwbankdtlnum, Columns.RCMTWBANKDTLNUM);
                objectMapper.MapColumn(ref _rcmtwfindtlnum, Columns.RCMTWFINDTLNUM);
                objectMapper.MapColumn(ref _matcheddate, Columns.MATCHEDDATE);
            });
        }
        #endregion

        #region " KeyGeneration "
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Example: a new link row with key 0 gets a key from GenerateLegacyKey under
            // TWBankDetailXTWFinanceDetailNum, while a row loaded with a nonzero key keeps it.
            if((this.twbdtlxtwfdtlnum == 0))
            {
                this.twbdtlxtwfdtlnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.TWBankDetailXTWFinanceDetailNum);
            }
        }
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        #endregion

        internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[4];
			columns[0] = new ColumnDefinition("twbdtlxtwfdtlnum", DataType.Integer);
			columns[0].Property = "_twbdtlxtwfdtlnum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            // As in the other tables here, only the primary key carries a nonzero MaxNumKey.
            columns[0].MaxNumKey = 1033;
			columns[1] = new ColumnDefinition("rcmtwbankdtlnum", DataType.Integer);
			columns[1].Property = "_rcmtwbankdtlnum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition("rcmtwfindtlnum", DataType.Integer);
			columns[2].Property = "_rcmtwfindtlnum";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
			// A DateTime column takes no width argument, unlike the Char columns in rcmtwbankdtl.
			columns[3] = new ColumnDefinition("matcheddate", DataType.DateTime);
			columns[3].Property = "_matcheddate";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            
			IndexDefinition[] indices = new IndexDefinition[3];
            indices[0] = new IndexDefinition("rcmtwbankdtlxtwfindtl1", new [] { columns[0] }, DbSpace.userDatadbSpace); // PRIMARY KEY
            // Only the primary key index is marked unique. The two single-column indexes below are
            // not, so they place no limit on how often one linked value appears.
            indices[0].IsUnique = true;
            // One index per linked column, so rows can be found from either side of the pairing.
            indices[1] = new IndexDefinition("rcmtwbankdtlxtwfindtl2", new [] { columns[1] }, DbSpace.userDatadbSpace);
            indices[2] = new IndexDefinition("rcmtwbankdtlxtwfindtl3", new [] { columns[2] }, DbSpace.userDatadbSpace);
			return new TableDefinition(
                    "rcmtwbankdtlxtwfindtl",
                    columns,
                    indices,
                    DbSpace.userDatadbSpace,
                    typeof(rcmtwbankdtlxtwfindtl),
                    "dranerel");
		}

        public rcmtwbankdtlxtwfindtl()
        {
        }

        /// <summary>
        /// Column helpers.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn TWBDTLXTWFDTLNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.TWBDTLXTWFDTLNUM, _tableDef);
            public static readonly IntegerColumn RCMTWBANKDTLNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMTWBANKDTLNUM, _tableDef);
            public static readonly IntegerColumn RCMTWFINDTLNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMTWFINDTLNUM, _tableDef);
            public static readonly DateTimeColumn MATCHEDDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.MATCHEDDATE, _tableDef);

		    /// <summary>
		    /// Lists all four helpers in array order.
		    /// </summary>
		    public static readonly AllColumns All =
			    DatabaseColumn.Create(TWBDTLXTWFDTLNUM, RCMTWBANKDTLNUM, RCMTWFINDTLNUM, MATCHEDDATE);
        }

        public static class ColumnNames
        {
            public const string TWBDTLXTWFDTLNUM = "twbdtlxtwfdtlnum";
            public const string RCMTWBANKDTLNUM = "rcmtwbankdtlnum";
            public const string RCMTWFINDTLNUM = "rcmtwfindtlnum";
            public const string MATCHEDDATE = "matcheddate";
        }

        #endregion
	}
}
