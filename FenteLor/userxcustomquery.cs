/*
 * Maps one row of the userxcustomquery table, which pairs a user number with a cq number and holds
 * a sequence number, onto a serializable DataObject. The static initTableDef runs once when the
 * type is first initialized. Its result, _tableDef, is returned by GetTableDefinition and also
 * read by the nested Columns class to build typed column handles. InitializeColumns binds each
 * private field to its Columns entry, and the property setters pass every change to
 * setFieldIfDifferent together with the column name.
 */
using System;
using Meldanix.Data;
namespace FenteLor {
    [Serializable()]
    public sealed class userxcustomquery : DataObject
    {
        internal static TableDefinition initTableDef()
        {
			// Array positions matter here, because the index below picks colArray[0] and
			// colArray[1] by position, so reordering the columns changes which ones get indexed.
			ColumnDefinition[] colArray = new ColumnDefinition[3];
			colArray[0] = new ColumnDefinition("usernum", DataType.Integer);
			// Property holds the backing field's name as a string, so it has to be kept equal to
			// the field's name if that field is ever renamed.
			colArray[0].Property = "_usernum";
			colArray[0].IsPrimary = true;
			colArray[0].IsIdentity = false;
			colArray[0].MaxNumKey = 0;
			colArray[1] = new ColumnDefinition("cqnum", DataType.Integer);
			colArray[1].Property = "_cqnum";
			// With usernum also marked primary, the row key is the pair (usernum, cqnum), so user
			// 7 can hold rows for cq 3 and cq 4, but only one row for 7 and 3.
			colArray[1].IsPrimary = true;
			colArray[1].IsIdentity = false;
			colArray[1].MaxNumKey = 0;
			colArray[2] = new ColumnDefinition("seqnum", DataType.Integer);
			colArray[2].Property = "_seqnum";
			colArray[2].IsPrimary = false;
			colArray[2].IsIdentity = false;
			colArray[2].MaxNumKey = 0;
			var indexArray = new IndexDefinition[1];
			// This index covers the same two columns as the composite key, in the order usernum
			// then cqnum.
			indexArray[0] = new IndexDefinition("userxcustomquery1", new ColumnDefinition[] {colArray[0], colArray[1]}, DbSpace.DB_SmallSpace);
            return new TableDefinition("userxcustomquery", colArray, indexArray, DbSpace.DB_SmallSpace, typeof(userxcustomquery), "dranerel");
        }

	    // Fields
	    private long _usernum;
	    private long _cqnum;
	    private long _seqnum;
	    public userxcustomquery()
	    {
	    }

	    protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		public long usernum
		{
			get { return _usernum; }
			set
			{
				setFieldIfDifferent( ref _usernum, value, "usernum");
			}
		}
		
		public long cqnum
		{
			get { return _cqnum; }
			set
			{
				setFieldIfDifferent( ref _cqnum, value, "cqnum");
			}
		}
		
		public long seqnum
		{
			get { return _seqnum; }
			set
			{
				setFieldIfDifferent( ref _seqnum, value, "seqnum");
			}
		}
		
        private static string _tableName;
        
        public static string TableName
        {
            get 
            {
                // The name is filled lazily from the CLR type name, which equals the table name
                // given to TableDefinition, and two first reads at once just assign the same
                // string twice.
                if (_tableName == null)
                {
                   _tableName = typeof(userxcustomquery).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
			builder.SetMapAction( (IDataObjectMapper objectMapper) => {
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _cqnum, Columns.CQNUM);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
			});
        }

        public static class Columns
        {
		    public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", userxcustomquery._tableDef);
		    public static readonly IntegerColumn CQNUM = DatabaseColumn.Create<IntegerColumn>("cqnum", userxcustomquery._tableDef);
		    public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", userxcustomquery._tableDef);
            /// <summary>
            /// All is built from the three fields declared above it, and static initializers run in
            /// textual order, so moving All above them would capture null entries.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {USERNUM, CQNUM, SEQNUM});
        }
        
        public static class ColumnNames
        {
		    public const string USERNUM = "usernum";
		    public const string CQNUM = "cqnum";
		    public const string SEQNUM = "seqnum";
        }

        /// <summary>
        /// Columns reads this field, so any access to Columns first runs this class's static
        /// initialization and builds the definition before the handles are made.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// This is left empty, and no column here is an identity column or has a MaxNumKey other
        /// than 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
			
        }
        
        public override bool UseNonStandardKeyGeneration
        {
		    get { return false; }
        }
    }
}
