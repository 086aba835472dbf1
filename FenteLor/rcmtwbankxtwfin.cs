/*
 * Maps one row of rcmtwbankxtwfin, which pairs an rcmtwbanknum value with an rcmtwfinnum value and
 * records a matched date and a reconciled date. The structure matches the other data objects: a
 * static table definition built once in initTableDef, setters routed through setFieldIfDifferent,
 * a map action binding each field to its Columns helper, and SetMaxnumKey filling a zero primary
 * key from KeyGenerator. Its table definition declares six indexes, five of them composite, over
 * combinations of these columns.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	[Serializable]
	public sealed class rcmtwbankxtwfin : Meldanix.Data.DataObject
	{
        /// <summary>
        /// Primary key. 0 means unassigned and is what SetMaxnumKey checks.
        /// </summary>
        private long _twbankxtwfinnum;
        private long _rcmtwbanknum;
        private long _rcmtwfinnum;
		private DateTime _matcheddate = Default.ONBASE_DEFAULT_DATETIME;
		/// <summary>
		/// Both date fields start at the shared default date from Default, so a new object holds
		/// that value in reconcileddate until it is set.
		/// </summary>
		private DateTime _reconcileddate = Default.ONBASE_DEFAULT_DATETIME;
		private static string _tableName;
		
		[NonSerialized]
		
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
        // *** PRIMARY KEY ***
        public long twbankxtwfinnum
        {
            get { return _twbankxtwfinnum; }
            set { setFieldIfDifferent(ref _twbankxtwfinnum, value, ColumnNames.TWBANKXTWFINNUM); }
        }

        public long rcmtwbanknum
        {
            get { return _rcmtwbanknum; }
            set { setFieldIfDifferent(ref _rcmtwbanknum, value, ColumnNames.RCMTWBANKNUM); }
        }
        
        public long rcmtwfinnum
        {
            get { return _rcmtwfinnum; }
            set { setFieldIfDifferent(ref _rcmtwfinnum, value, ColumnNames.RCMTWFINNUM); }
        }
        
        public DateTime matcheddate
        {
            get { return _matcheddate; }
            set { setFieldIfDifferent(ref _matcheddate, value, ColumnNames.MATCHEDDATE); }
        }
        
        public DateTime reconcileddate
        {
            get { return _reconcileddate; }
            set { setFieldIfDifferent(ref _reconcileddate, value, ColumnNames.RECONCILEDDATE); }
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
                    _tableName = typeof(rcmtwbankxtwfin).Name;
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
                // Five fields map in the same order as the columns array. A column without a line
                // here has no field bound to it.
                objectMapper.MapColumn(ref _twbankxtwfinnum, Columns.TWBANKXTWFINNUM);
                objectMapper.MapColumn(ref _rcmtwbanknum, Columns.RCMTWBANKNUM);
                objectMapper.MapColumn(ref _rcmtwfinnum, Columns.RCMTWFINNUM);
                objectMapper.MapColumn(ref _matcheddate, Columns.MATCHEDDATE);
                objectMapper.MapColumn(ref _reconcileddate, Columns.RECONCILEDDATE);
            });
        }
        #endregion

        #region " KeyGeneration "
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Example: a new row with twbankxtwfinnum 0 gets a key from GenerateLegacyKey under
            // TWBankXTWFinanceNum, while a row loaded with a nonzero key keeps it.
            if((this.twbankxtwfinnum == 0))
            {
                this.twbankxtwfinnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.TWBankXTWFinanceNum);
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
			ColumnDefinition[] columns = new ColumnDefinition[5];
			columns[0] = new ColumnDefinition("twbankxtwfinnum", DataType.Integer);
			columns[0].Property = "_twbankxtwfinnum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            // Only the primary key carries a nonzero MaxNumKey.
            columns[0].MaxNumKey = 1032;
			columns[1] = new ColumnDefinition("rcmtwbanknum", DataType.Integer);
			columns[1].Property = "_rcmtwbanknum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition("rcmtwfinnum", DataType.Integer);
			columns[2].Property = "_rcmtwfinnum";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
			columns[3] = new ColumnDefinition("matcheddate", DataType.DateTime);
			columns[3].Property = "_matcheddate";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
			// Position 4 in the array, referenced by three of the composite indexes below.
			columns[4] = new ColumnDefinition("reconcileddate", DataType.DateTime);
			columns[4].Property = "_reconcileddate";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            
			// The size 6 must match the number of index entries filled in below.
			IndexDefinition[] indices = new IndexDefinition[6];
            indices[0] = new IndexDefinition("rcmtwbankxtwfin1", new [] { columns[0] }, DbSpace.userDatadbSpace); // PRIMARY KEY
            indices[0].IsUnique = true;
            // Key order follows array order: this index leads with rcmtwbanknum, then rcmtwfinnum,
            // then matcheddate. A filter on rcmtwbanknum alone can use its leading column, but a
            // filter on matcheddate alone has no prefix here.
            indices[1] = new IndexDefinition("rcmtwbankxtwfin5", new [] { columns[1], columns[2], columns[3] }, DbSpace.userDatadbSpace);
            // Pairs rcmtwbanknum with reconcileddate, for filters on both.
            indices[2] = new IndexDefinition("rcmtwbankxtwfin6", new [] { columns[1], columns[4] }, DbSpace.userDatadbSpace);
            // Leads with rcmtwfinnum, giving lookups from the other side of the pair, then adds
            // rcmtwbanknum and reconcileddate.
            indices[3] = new IndexDefinition("rcmtwbankxtwfin7", new [] { columns[2], columns[1], columns[4] }, DbSpace.userDatadbSpace);
            // Leads with reconcileddate, then rcmtwbanknum, for filters that start from the
            // reconciled date.
            indices[4] = new IndexDefinition("rcmtwbankxtwfin8", new [] { columns[4], columns[1] }, DbSpace.userDatadbSpace);
            // Starts with the primary key, which the unique index above already covers, and adds
            // both linked numbers.
            indices[5] = new IndexDefinition("rcmtwbankxtwfin9", new [] { columns[0], columns[1], columns[2] }, DbSpace.userDatadbSpace);
			return new TableDefinition(
                    "rcmtwbankxtwfin",
                    columns,
                    indices,
                    DbSpace.userDatadbSpace,
                    typeof(rcmtwbankxtwfin),
                    "dranerel");
		}

        public rcmtwbankxtwfin()
        {
        }

        /// <summary>
        /// Column helpers.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn TWBANKXTWFINNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.TWBANKXTWFINNUM, _tableDef);
            public static readonly IntegerColumn RCMTWBANKNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMTWBANKNUM, _tableDef);
            public static readonly IntegerColumn RCMTWFINNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMTWFINNUM, _tableDef);
            public static readonly DateTimeColumn MATCHEDDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.MATCHEDDATE, _tableDef);
            public static readonly DateTimeColumn RECONCILEDDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.RECONCILEDDATE, _tableDef);

		    /// <summary>
		    /// Lists all five helpers in array order.
		    /// </summary>
		    public static readonly AllColumns All =
			    DatabaseColumn.Create(TWBANKXTWFINNUM, RCMTWBANKNUM, RCMTWFINNUM, MATCHEDDATE, RECONCILEDDATE);
        }

        public static class ColumnNames
        {
            public const string TWBANKXTWFINNUM = "twbankxtwfinnum";
            public const string RCMTWBANKNUM = "rcmtwbanknum";
            public const string RCMTWFINNUM = "rcmtwfinnum";
            public const string MATCHEDDATE = "matcheddate";
            public const string RECONCILEDDATE = "reconcileddate";
        }

        #endregion
	}
}
