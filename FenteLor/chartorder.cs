/*
 * Maps one row of the chartorder table onto a serializable object whose eleven private fields hold
 * the column values. Each property setter passes its field by reference to setFieldIfDifferent
 * along with the column name. InitializeColumns binds each field to its typed descriptor in
 * Columns. Those descriptors are built from the static schema that initTableDef returns. Because
 * Columns reads _tableDef, the outer type's static initializer has to run first, and it does,
 * since _tableDef is assigned in a field initializer. SetMaxnumKey fills in the primary key only
 * when it is still 0.
 */
using System;
using Meldanix.Data;
namespace FenteLor
{
    
    [global::System.SerializableAttribute()]
    public sealed class chartorder : DataObject
    {
        private long _chartordernum;
        private long _chtnum;
        /// <summary>
        /// String and date fields start at the shared Common.Default constants, not at null or
        /// DateTime.MinValue. The long fields start at 0, and for _chartordernum SetMaxnumKey reads
        /// 0 as "no key assigned yet".
        /// </summary>
        private string _chtordernumber = Common.Default.ONBASE_DEFAULT_STRING;
        private string _accessionnum = Common.Default.ONBASE_DEFAULT_STRING;
        private string _procedureinfo = Common.Default.ONBASE_DEFAULT_STRING;
        private DateTime _proceduredate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private string _ordercomment = Common.Default.ONBASE_DEFAULT_STRING;
        private DateTime _orderdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _authphysnum;
        private long _orderphysnum;
        private string _placrorderid = Common.Default.ONBASE_DEFAULT_STRING;
        	[System.NonSerialized]
		 private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Left null until TableName first reads it.
        /// </summary>
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
                /// <summary>
                /// Every setter passes a column name string that matches the ColumnNames constant,
                /// the initTableDef column name and the Columns descriptor name, so renaming a
                /// column means changing all four places together.
                /// </summary>
                public long chartordernum
        {
            get { return _chartordernum; }
            set { setFieldIfDifferent(ref _chartordernum, value, "chartordernum"); }
        }
                public long chtnum
        {
            get { return _chtnum; }
            set { setFieldIfDifferent(ref _chtnum, value, "chtnum"); }
        }
                public string chtordernumber
        {
            get { return _chtordernumber; }
            set { setFieldIfDifferent(ref _chtordernumber, value, "chtordernumber"); }
        }
                public string accessionnum
        {
            get { return _accessionnum; }
            set { setFieldIfDifferent(ref _accessionnum, value, "accessionnum"); }
        }
                public string procedureinfo
        {
            get { return _procedureinfo; }
            set { setFieldIfDifferent(ref _procedureinfo, value, "procedureinfo"); }
        }
                public System.DateTime proceduredate
        {
            get { return _proceduredate; }
            set { setFieldIfDifferent(ref _proceduredate, value, "proceduredate"); }
        }
                public string ordercomment
        {
            get { return _ordercomment; }
            set { setFieldIfDifferent(ref _ordercomment, value, "ordercomment"); }
        }
                public System.DateTime orderdate
        {
            get { return _orderdate; }
            set { setFieldIfDifferent(ref _orderdate, value, "orderdate"); }
        }
                public long authphysnum
        {
            get { return _authphysnum; }
            set { setFieldIfDifferent(ref _authphysnum, value, "authphysnum"); }
        }
                public long orderphysnum
        {
            get { return _orderphysnum; }
            set { setFieldIfDifferent(ref _orderphysnum, value, "orderphysnum"); }
        }
                public string placrorderid
        {
            get { return _placrorderid; }
            set { setFieldIfDifferent(ref _placrorderid, value, "placrorderid"); }
        }

        /// <summary>
        /// Computed lazily from typeof(chartorder).Name, which yields "chartorder", the same name
        /// that initTableDef passes to TableDefinition.
        /// </summary>
        public static string TableName
        {
            get 
            {
                if(_tableName == null)
                {
                    _tableName = typeof(chartorder).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Registers a lambda instead of mapping right away, so the mapper runs it later against
        /// this instance's fields. The fields are listed in the same order as the colDef entries.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) => 
                {
                    objectMapper.MapColumn(ref _chartordernum, Columns.CHARTORDERNUM);
                    objectMapper.MapColumn(ref _chtnum, Columns.CHTNUM);
                    objectMapper.MapColumn(ref _chtordernumber, Columns.CHTORDERNUMBER);
                    objectMapper.MapColumn(ref _accessionnum, Columns.ACCESSIONNUM);
                    objectMapper.MapColumn(ref _procedureinfo, Columns.PROCEDUREINFO);
                    objectMapper.MapColumn(ref _proceduredate, Columns.PROCEDUREDATE);
                    objectMapper.MapColumn(ref _ordercomment, Columns.ORDERCOMMENT);
                    objectMapper.MapColumn(ref _orderdate, Columns.ORDERDATE);
                    objectMapper.MapColumn(ref _authphysnum, Columns.AUTHPHYSNUM);
                    objectMapper.MapColumn(ref _orderphysnum, Columns.ORDERPHYSNUM);
                    objectMapper.MapColumn(ref _placrorderid, Columns.PLACRORDERID);
                }
            );

        }

        /// <summary>
        /// The key is generated only when none is set: a new object with chartordernum 0 gets a
        /// value from KeyGenerator, while one already holding 57 keeps 57. Assigning through the
        /// property rather than the field sends the new key through setFieldIfDifferent like any
        /// other change.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
                            if(chartordernum == 0) 
                {
                    chartordernum = FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ChartOrderNum);
                }
                        }

        public override bool UseNonStandardKeyGeneration 
        { 
            get { return false; }
        }

        /// <summary>
        /// Array positions matter: Columns and the index definitions take entries by position or
        /// name, so the order chartordernum, chtnum, and so on must stay in step with the field and
        /// descriptor lists. Property holds the private field's name as a string, so renaming a
        /// field without updating it here breaks the link.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
			ColumnDefinition[] colDef = new ColumnDefinition[11];
			// The only primary column and the only one with a nonzero MaxNumKey, which
			// SetMaxnumKey's LegacyKeys.ChartOrderNum lookup goes with.
			colDef[0] = new ColumnDefinition("chartordernum", DataType.Long); 
			colDef[0].Property = "_chartordernum";
			colDef[0].IsPrimary = true;
			colDef[0].IsIdentity = false;
			colDef[0].MaxNumKey = 382;
			colDef[1] = new ColumnDefinition("chtnum", DataType.Long); 
			colDef[1].Property = "_chtnum";
			colDef[1].IsPrimary = false;
			colDef[1].IsIdentity = false;
			colDef[1].MaxNumKey = 0;
			// The third argument gives the fixed width. The widths here are 20 for chtordernumber,
			// 80 for accessionnum and placrorderid, and 255 for procedureinfo and ordercomment.
			colDef[2] = new ColumnDefinition("chtordernumber", DataType.StringFixedLength, 20); 
			colDef[2].Property = "_chtordernumber";
			colDef[2].IsPrimary = false;
			colDef[2].IsIdentity = false;
			colDef[2].MaxNumKey = 0;
			colDef[3] = new ColumnDefinition("accessionnum", DataType.StringFixedLength, 80); 
			colDef[3].Property = "_accessionnum";
			colDef[3].IsPrimary = false;
			colDef[3].IsIdentity = false;
			colDef[3].MaxNumKey = 0;
			colDef[4] = new ColumnDefinition("procedureinfo", DataType.StringFixedLength, 255); 
			colDef[4].Property = "_procedureinfo";
			colDef[4].IsPrimary = false;
			colDef[4].IsIdentity = false;
			colDef[4].MaxNumKey = 0;
			colDef[5] = new ColumnDefinition("proceduredate", DataType.DateTime); 
			colDef[5].Property = "_proceduredate";
			colDef[5].IsPrimary = false;
			colDef[5].IsIdentity = false;
			colDef[5].MaxNumKey = 0;
			colDef[6] = new ColumnDefinition("ordercomment", DataType.StringFixedLength, 255); 
			colDef[6].Property = "_ordercomment";
			colDef[6].IsPrimary = false;
			colDef[6].IsIdentity = false;
			colDef[6].MaxNumKey = 0;
			colDef[7] = new ColumnDefinition("orderdate", DataType.DateTime); 
			colDef[7].Property = "_orderdate";
			colDef[7].IsPrimary = false;
			colDef[7].IsIdentity = false;
			colDef[7].MaxNumKey = 0;
			colDef[8] = new ColumnDefinition("authphysnum", DataType.Long); 
			colDef[8].Property = "_authphysnum";
			colDef[8].IsPrimary = false;
			colDef[8].IsIdentity = false;
			colDef[8].MaxNumKey = 0;
			colDef[9] = new ColumnDefinition("orderphysnum", DataType.Long); 
			colDef[9].Property = "_orderphysnum";
			colDef[9].IsPrimary = false;
			colDef[9].IsIdentity = false;
			colDef[9].MaxNumKey = 0;
			colDef[10] = new ColumnDefinition("placrorderid", DataType.StringFixedLength, 80); 
			colDef[10].Property = "_placrorderid";
			colDef[10].IsPrimary = false;
			colDef[10].IsIdentity = false;
			colDef[10].MaxNumKey = 0;
			// chartorder1 is marked unique over the primary key alone. chartorder2 covers chtnum
			// alone and never has IsUnique set. Both are placed in DbSpace.Dranerel1, like the
			// table itself.
			IndexDefinition[] indexes = new IndexDefinition[2];
			indexes[0] = new IndexDefinition("chartorder1", new ColumnDefinition[] { colDef[0] }, DbSpace.Dranerel1);
			indexes[0].IsUnique = true;
			indexes[1] = new IndexDefinition("chartorder2", new ColumnDefinition[] { colDef[1] }, DbSpace.Dranerel1);
            // Combines the column array, the index array, the storage space, the mapped CLR type
            // and the "dranerel" string into the single definition that _tableDef keeps.
            return new TableDefinition("chartorder", colDef, indexes, DbSpace.Dranerel1, typeof(chartorder), "dranerel");
        }    
        
        /// <summary>
        /// Each descriptor is looked up in _tableDef by column name, so each name here must match a
        /// ColumnDefinition name. Long columns get IntegerColumn, StringFixedLength columns get
        /// CharColumn, and DateTime columns get DateTimeColumn.
        /// </summary>
        public static class Columns
        {
			public readonly static IntegerColumn CHARTORDERNUM = DatabaseColumn.Create<IntegerColumn>("chartordernum", _tableDef);
			public readonly static IntegerColumn CHTNUM = DatabaseColumn.Create<IntegerColumn>("chtnum", _tableDef);
			public readonly static CharColumn CHTORDERNUMBER = DatabaseColumn.Create<CharColumn>("chtordernumber", _tableDef);
			public readonly static CharColumn ACCESSIONNUM = DatabaseColumn.Create<CharColumn>("accessionnum", _tableDef);
			public readonly static CharColumn PROCEDUREINFO = DatabaseColumn.Create<CharColumn>("procedureinfo", _tableDef);
			public readonly static DateTimeColumn PROCEDUREDATE = DatabaseColumn.Create<DateTimeColumn>("proceduredate", _tableDef);
			public readonly static CharColumn ORDERCOMMENT = DatabaseColumn.Create<CharColumn>("ordercomment", _tableDef);
			public readonly static DateTimeColumn ORDERDATE = DatabaseColumn.Create<DateTimeColumn>("orderdate", _tableDef);
			public readonly static IntegerColumn AUTHPHYSNUM = DatabaseColumn.Create<IntegerColumn>("authphysnum", _tableDef);
			public readonly static IntegerColumn ORDERPHYSNUM = DatabaseColumn.Create<IntegerColumn>("orderphysnum", _tableDef);
			public readonly static CharColumn PLACRORDERID = DatabaseColumn.Create<CharColumn>("placrorderid", _tableDef);

			/// <summary>
			/// Groups all eleven descriptors in colDef order for operations that address every
			/// column at once.
			/// </summary>
			public readonly static AllColumns All = DatabaseColumn.Create(CHARTORDERNUM,
			CHTNUM,
			CHTORDERNUMBER,
			ACCESSIONNUM,
			PROCEDUREINFO,
			PROCEDUREDATE,
			ORDERCOMMENT,
			ORDERDATE,
			AUTHPHYSNUM,
			ORDERPHYSNUM,
			PLACRORDERID);
        }

        /// <summary>
        /// Compile-time copies of the same column names, for places that need a constant string
        /// instead of a typed descriptor.
        /// </summary>
        public static class ColumnNames
        {
			public const string CHARTORDERNUM = "chartordernum";
			public const string CHTNUM = "chtnum";
			public const string CHTORDERNUMBER = "chtordernumber";
			public const string ACCESSIONNUM = "accessionnum";
			public const string PROCEDUREINFO = "procedureinfo";
			public const string PROCEDUREDATE = "proceduredate";
			public const string ORDERCOMMENT = "ordercomment";
			public const string ORDERDATE = "orderdate";
			public const string AUTHPHYSNUM = "authphysnum";
			public const string ORDERPHYSNUM = "orderphysnum";
			public const string PLACRORDERID = "placrorderid";		
        }
    }
}
