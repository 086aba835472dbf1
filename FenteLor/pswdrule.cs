/*
 * Maps one row of the pswdrule table onto an object keyed by pswdrulenum. Its pswdpolicynum column
 * shares a name with pswdpolicy's key. initTableDef builds the schema once, at type
 * initialization, and Columns, the InitializeColumns map action and GetTableDefinition all read
 * it. Setters pass changes, with their column names, to setFieldIfDifferent. SetMaxnumKey fills a
 * zero pswdrulenum from KeyGenerator with LegacyKeys.PswdRuleNum.
 */
using System;
using Meldanix.Data;
namespace FenteLor
{
	#region Class pswdrule
	[System.Serializable]
	public sealed class pswdrule: DataObject
	{
		public static class Columns
		{
			/// <summary>
			/// Reading _tableDef runs the outer static initializer first, so each column is created
			/// against the populated definition.
			/// </summary>
			public static readonly IntegerColumn PSWDRULENUM = DatabaseColumn.Create<IntegerColumn>("pswdrulenum", _tableDef);
			public static readonly IntegerColumn RULETYPE = DatabaseColumn.Create<IntegerColumn>("ruletype", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn PSWDCOUNT = DatabaseColumn.Create<IntegerColumn>("pswdcount", _tableDef);
			public static readonly IntegerColumn PSWDPOLICYNUM = DatabaseColumn.Create<IntegerColumn>("pswdpolicynum", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(PSWDRULENUM, RULETYPE, FLAGS, PSWDCOUNT, PSWDPOLICYNUM);

		}

		public static class ColumnNames
		{
            public const string PSWDRULENUM = "pswdrulenum";
            public const string RULETYPE = "ruletype";
            public const string FLAGS = "flags";
            public const string PSWDCOUNT = "pswdcount";
            public const string PSWDPOLICYNUM = "pswdpolicynum";
		}

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
        
#region Public Properties

		public Int64 pswdrulenum
		{
			get { return _pswdrulenum; }
			set { setFieldIfDifferent<Int64>(ref _pswdrulenum, value, "pswdrulenum"); }
        }
        
		public Int64 ruletype
		{
			get { return _ruletype; }
			set { setFieldIfDifferent<Int64>(ref _ruletype, value, "ruletype"); }
        }
        
		public Int64 flags
		{
			get { return _flags; }
			set { setFieldIfDifferent<Int64>(ref _flags, value, "flags"); }
        }
        
		public Int64 pswdcount
		{
			get { return _pswdcount; }
			set { setFieldIfDifferent<Int64>(ref _pswdcount, value, "pswdcount"); }
        }
        
		public Int64 pswdpolicynum
		{
			get { return _pswdpolicynum; }
			set { setFieldIfDifferent<Int64>(ref _pswdpolicynum, value, "pswdpolicynum"); }
        }
        
        public static string TableName
        {
            get 
            {
                if (_tableName == null)
                {
                    // Lazily cached: typeof(pswdrule).Name gives "pswdrule", equal to the table
                    // name passed to TableDefinition. Racing first reads store the same value.
                    _tableName = typeof(pswdrule).Name;
                }
                return _tableName;
            }
        }
#endregion
#region Private methods

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Fields are bound by ref in the same order as Columns.All and the column array. Keep
			// all of these, and ColumnNames, in step.
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
                objectMapper.MapColumn(ref _pswdrulenum, Columns.PSWDRULENUM);
                objectMapper.MapColumn(ref _ruletype, Columns.RULETYPE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _pswdcount, Columns.PSWDCOUNT);
                objectMapper.MapColumn(ref _pswdpolicynum, Columns.PSWDPOLICYNUM);
			});
		}
        
		public override void SetMaxnumKey(string dataSourceName)
		{
            // Only the Int64 default of 0 is treated as unset. A new rule with pswdrulenum 0
            // receives a generated key, while one set to 7 keeps 7. An explicit 0 is therefore
            // always replaced.
            if (this.pswdrulenum == default)
            {
                // Assigning through the property routes the generated key through
                // setFieldIfDifferent like any other change.
                this.pswdrulenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.PswdRuleNum);
            }
        }
        
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        #region Table Definition
        internal static TableDefinition initTableDef()
        {
            // Define columns
            ColumnDefinition[] columns = new ColumnDefinition[5];
            columns[0] = new ColumnDefinition("pswdrulenum", DataType.Integer);
            columns[0].Property = "_pswdrulenum";
            // The only primary column. Its MaxNumKey comes from the same LegacyKeys member that
            // SetMaxnumKey hands to KeyGenerator.
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = (long)LegacyKeys.PswdRuleNum;
            columns[1] = new ColumnDefinition("ruletype", DataType.Integer);
            columns[1].Property = "_ruletype";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("flags", DataType.Integer);
            columns[2].Property = "_flags";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition("pswdcount", DataType.Integer);
            columns[3].Property = "_pswdcount";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            // Nothing in this definition ties these values to pswdpolicy rows; the index below is
            // the only structure on this column.
            columns[4] = new ColumnDefinition("pswdpolicynum", DataType.Integer);
            columns[4].Property = "_pswdpolicynum";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;

            // Define indexes
            IndexDefinition[] indexes = new IndexDefinition[1];
            // columns[4] is pswdpolicynum, so reordering the array above means updating this
            // reference.
            indexes[0] = new IndexDefinition("pswdrule1", new ColumnDefinition[] { columns[4] }, DbSpace.DEFAULT);

            return new TableDefinition("pswdrule", columns, indexes, DbSpace.DEFAULT, typeof(pswdrule), "dranerel");
        }
        #endregion
        #endregion
        #region Private Members

		public pswdrule() {}
		
		[NonSerialized]
		static private TableDefinition _tableDef = initTableDef();
        
        static private string _tableName = null;
		/// <summary>
		/// All five fields start at 0. For pswdrulenum, 0 is what SetMaxnumKey reads as "no key
		/// yet".
		/// </summary>
		private Int64 _pswdrulenum;
		private Int64 _ruletype;
		private Int64 _flags;
		private Int64 _pswdcount;
		private Int64 _pswdpolicynum;
#endregion
	}
	#endregion
}
