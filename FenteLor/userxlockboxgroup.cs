/*
 * Maps one row of the userxlockboxgroup table onto a serializable DataObject, linking a lockbox
 * group number and an external user id to a user number. The key is the pair lockboxgroupnum and
 * externaluserid, while usernum is a plain column with its own index for lookups. initTableDef
 * builds the schema once during static initialization, and GetTableDefinition and the Columns
 * handles both read that one shared definition. InitializeColumns maps the three fields, and the
 * setters pass changes to setFieldIfDifferent with their column names.
 */
using System;
using Meldanix.Data;
namespace FenteLor {
    [Serializable()]
    public sealed class userxlockboxgroup : DataObject
    {
        internal static TableDefinition initTableDef()
        {
			ColumnDefinition[] colArray = new ColumnDefinition[3];
			colArray[0] = new ColumnDefinition("lockboxgroupnum", DataType.Integer);
			colArray[0].Property = "_lockboxgroupnum";
			// Together with externaluserid below, this forms a composite key, so group 12 can hold
			// ids "a" and "b", but only one row for 12 and "a".
			colArray[0].IsPrimary = true;
			colArray[0].IsIdentity = false;
			colArray[0].MaxNumKey = 0;
			colArray[1] = new ColumnDefinition("usernum", DataType.Integer);
			colArray[1].Property = "_usernum";
			// usernum is not part of the key, so the same user number may appear under many group
			// and id pairs.
			colArray[1].IsPrimary = false;
			colArray[1].IsIdentity = false;
			colArray[1].MaxNumKey = 0;
			// externaluserid is a Char column of length 30, so ids longer than that will not fit
			// the column.
			colArray[2] = new ColumnDefinition("externaluserid", DataType.Char, 30L);
			colArray[2].Property = "_externaluserid";
			colArray[2].IsPrimary = true;
			colArray[2].IsIdentity = false;
			colArray[2].MaxNumKey = 0;
			var indexArray = new IndexDefinition[1];
			// The only index is on usernum alone, which is the non-key column, while the key
			// columns are not indexed here.
			indexArray[0] = new IndexDefinition("userxlockboxgroup1", new ColumnDefinition[] {colArray[1]}, DbSpace.DB_SmallSpace);
            return new TableDefinition("userxlockboxgroup", colArray, indexArray, DbSpace.DB_SmallSpace, typeof(userxlockboxgroup), "dranerel");
        }

	    // Fields
	    private long _lockboxgroupnum;
	    private long _usernum;
	    /// <summary>
	    /// The id starts from the shared default string constant instead of null, so an unset key
	    /// part still has a value to map.
	    /// </summary>
	    private string _externaluserid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
	    public userxlockboxgroup()
	    {
	    }

	    protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		public long lockboxgroupnum
		{
			get { return _lockboxgroupnum; }
			set
			{
				setFieldIfDifferent( ref _lockboxgroupnum, value, "lockboxgroupnum");
			}
		}
		
		public long usernum
		{
			get { return _usernum; }
			set
			{
				setFieldIfDifferent( ref _usernum, value, "usernum");
			}
		}
		
		public string externaluserid
		{
			get { return _externaluserid; }
			set
			{
				setFieldIfDifferent( ref _externaluserid, value, "externaluserid");
			}
		}
		
        private static string _tableName;
        
        public static string TableName
        {
            get 
            {
                if (_tableName == null)
                {
                   // This is filled on first read from the type name, which equals the table name
                   // given to TableDefinition.
                   _tableName = typeof(userxlockboxgroup).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
			builder.SetMapAction( (IDataObjectMapper objectMapper) => {
				objectMapper.MapColumn(ref _lockboxgroupnum, Columns.LOCKBOXGROUPNUM);
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _externaluserid, Columns.EXTERNALUSERID);
			});
        }

        public static class Columns
        {
		    public static readonly IntegerColumn LOCKBOXGROUPNUM = DatabaseColumn.Create<IntegerColumn>("lockboxgroupnum", userxlockboxgroup._tableDef);
		    public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", userxlockboxgroup._tableDef);
		    public static readonly CharColumn EXTERNALUSERID = DatabaseColumn.Create<CharColumn>("externaluserid", userxlockboxgroup._tableDef);
            /// <summary>
            /// All must come after the three handles it lists, because static initializers run in
            /// textual order and would otherwise pass nulls.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {LOCKBOXGROUPNUM, USERNUM, EXTERNALUSERID});
        }
        
        public static class ColumnNames
        {
		    public const string LOCKBOXGROUPNUM = "lockboxgroupnum";
		    public const string USERNUM = "usernum";
		    public const string EXTERNALUSERID = "externaluserid";
        }

        /// <summary>
        /// Any access to Columns runs this class's static initialization first, so the definition
        /// exists before the handles read it.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// This is empty, matching MaxNumKey 0 and no identity column in the definition.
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
