/*
 * Maps one row of the pswdpolicy table onto an object, with pswdpolicynum as its primary key.
 * initTableDef builds the schema once, when the type is initialized. Columns, the
 * InitializeColumns map action and GetTableDefinition all share that schema. Setters pass each
 * change, with its column name, to the base class's setFieldIfDifferent. When SetMaxnumKey is
 * called, it fills a zero pswdpolicynum from KeyGenerator using LegacyKeys.PswdPolicyNum, the same
 * value initTableDef records as that column's MaxNumKey.
 */
using System;
using Meldanix.Data;
namespace FenteLor
{
	#region Class pswdpolicy
	[System.Serializable]
	public sealed class pswdpolicy: DataObject
	{
		public static class Columns
		{
			/// <summary>
			/// Reading _tableDef first runs the outer static initializer, so every column here is
			/// built against the finished definition.
			/// </summary>
			public static readonly IntegerColumn PSWDPOLICYNUM = DatabaseColumn.Create<IntegerColumn>("pswdpolicynum", _tableDef);
			public static readonly IntegerColumn POLICYTYPE = DatabaseColumn.Create<IntegerColumn>("policytype", _tableDef);
			/// <summary>
			/// CharColumn pairs with the DataType.Character definitions of policyname and
			/// policydesc in initTableDef. The integer columns use IntegerColumn.
			/// </summary>
			public static readonly CharColumn POLICYNAME = DatabaseColumn.Create<CharColumn>("policyname", _tableDef);
			public static readonly CharColumn POLICYDESC = DatabaseColumn.Create<CharColumn>("policydesc", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly IntegerColumn SECQUESTIONSETNUM = DatabaseColumn.Create<IntegerColumn>("secquestionsetnum", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(PSWDPOLICYNUM, POLICYTYPE, POLICYNAME, POLICYDESC, FLAGS, SEQNUM, SECQUESTIONSETNUM);

		}

		public static class ColumnNames
		{
            public const string PSWDPOLICYNUM = "pswdpolicynum";
            public const string POLICYTYPE = "policytype";
            public const string POLICYNAME = "policyname";
            public const string POLICYDESC = "policydesc";
            public const string FLAGS = "flags";
            public const string SEQNUM = "seqnum";
            public const string SECQUESTIONSETNUM = "secquestionsetnum";
		}

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
        
#region Public Properties

		public Int64 pswdpolicynum
		{
			get { return _pswdpolicynum; }
			set { setFieldIfDifferent<Int64>(ref _pswdpolicynum, value, "pswdpolicynum"); }
        }
        
		public Int64 policytype
		{
			get { return _policytype; }
			set { setFieldIfDifferent<Int64>(ref _policytype, value, "policytype"); }
        }
        
		public string policyname
		{
			get { return _policyname; }
			// Strings use the same setter as the integers, with string as the type argument and
			// the column name as the last argument.
			set { setFieldIfDifferent<string>(ref _policyname, value, "policyname"); }
        }
        
		public string policydesc
		{
			get { return _policydesc; }
			set { setFieldIfDifferent<string>(ref _policydesc, value, "policydesc"); }
        }
        
		public Int64 flags
		{
			get { return _flags; }
			set { setFieldIfDifferent<Int64>(ref _flags, value, "flags"); }
        }
        
		public Int64 seqnum
		{
			get { return _seqnum; }
			set { setFieldIfDifferent<Int64>(ref _seqnum, value, "seqnum"); }
        }
        
		public Int64 secquestionsetnum
		{
			get { return _secquestionsetnum; }
			set { setFieldIfDifferent<Int64>(ref _secquestionsetnum, value, "secquestionsetnum"); }
        }
        
        public static string TableName
        {
            get 
            {
                if (_tableName == null)
                {
                    // Lazily cached: typeof(pswdpolicy).Name gives "pswdpolicy", matching the name
                    // passed to TableDefinition. Racing first reads assign the same string.
                    _tableName = typeof(pswdpolicy).Name;
                }
                return _tableName;
            }
        }
#endregion
#region Private methods

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
                // Fields are bound by ref in the same order as Columns.All and the column array. A
                // new column needs an entry in each of these and in ColumnNames.
                objectMapper.MapColumn(ref _pswdpolicynum, Columns.PSWDPOLICYNUM);
                objectMapper.MapColumn(ref _policytype, Columns.POLICYTYPE);
                objectMapper.MapColumn(ref _policyname, Columns.POLICYNAME);
                objectMapper.MapColumn(ref _policydesc, Columns.POLICYDESC);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _secquestionsetnum, Columns.SECQUESTIONSETNUM);
			});
		}
        
		public override void SetMaxnumKey(string dataSourceName)
		{
            // Only a zero key, the Int64 default, is replaced. A new object with pswdpolicynum 0
            // gets a generated number, while one already set to 42 keeps 42. Because 0 counts as
            // unset, an explicit key of 0 is overwritten rather than kept.
            if (this.pswdpolicynum == default)
            {
                // Assigning through the property rather than the field sends the generated key
                // through setFieldIfDifferent like any other change.
                this.pswdpolicynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.PswdPolicyNum);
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
            ColumnDefinition[] columns = new ColumnDefinition[7];
            columns[0] = new ColumnDefinition("pswdpolicynum", DataType.Integer);
            columns[0].Property = "_pswdpolicynum";
            // The table's only primary column and the only one with a MaxNumKey taken from
            // LegacyKeys. The cast value is the same member that SetMaxnumKey passes to
            // KeyGenerator.
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = (long)LegacyKeys.PswdPolicyNum;
            columns[1] = new ColumnDefinition("policytype", DataType.Integer);
            columns[1].Property = "_policytype";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            // 255 is policyname's column length; policydesc below allows 200.
            columns[2] = new ColumnDefinition("policyname", DataType.Character, 255);
            columns[2].Property = "_policyname";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition("policydesc", DataType.Character, 200);
            columns[3].Property = "_policydesc";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new ColumnDefinition("flags", DataType.Integer);
            columns[4].Property = "_flags";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            columns[5] = new ColumnDefinition("seqnum", DataType.Integer);
            columns[5].Property = "_seqnum";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            columns[6] = new ColumnDefinition("secquestionsetnum", DataType.Integer);
            columns[6].Property = "_secquestionsetnum";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;

            // Define indexes
            IndexDefinition[] indexes = new IndexDefinition[0];

            // The empty index array gives no secondary index. The table sits in DbSpace.DEFAULT,
            // not the USER space that pruserprivilege uses.
            return new TableDefinition("pswdpolicy", columns, indexes, DbSpace.DEFAULT, typeof(pswdpolicy), "dranerel");
        }
        #endregion
        #endregion
        #region Private Members

		public pswdpolicy() {}
		
		[NonSerialized]
		static private TableDefinition _tableDef = initTableDef();
        
        static private string _tableName = null;
		private Int64 _pswdpolicynum;
		private Int64 _policytype;
		/// <summary>
		/// Strings start from the shared default constant rather than null. The Int64 fields start
		/// at 0, which SetMaxnumKey treats as an unset key.
		/// </summary>
		private string _policyname = Common.Default.ONBASE_DEFAULT_STRING;
		private string _policydesc = Common.Default.ONBASE_DEFAULT_STRING;
		private Int64 _flags;
		private Int64 _seqnum;
		private Int64 _secquestionsetnum;
#endregion
	}
	#endregion
}
