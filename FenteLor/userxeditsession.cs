/*
 * Maps one row of the userxeditsession table onto a serializable DataObject, tying a user number
 * and an item number to an access token. The table has no primary-key column, so rows are told
 * apart through the unique index on accesstoken, while itemnum gets its own non-unique index.
 * initTableDef builds the schema once during static initialization, and GetTableDefinition returns
 * it along with the handles in Columns. InitializeColumns binds each private field to its handle,
 * and the setters report changes through setFieldIfDifferent by column name.
 */
using System;
using Meldanix.Data;
namespace FenteLor {
    [Serializable()]
    public sealed class userxeditsession : DataObject
    {
        internal static TableDefinition initTableDef()
        {
			ColumnDefinition[] colArray = new ColumnDefinition[3];
			colArray[0] = new ColumnDefinition("usernum", DataType.Integer);
			colArray[0].Property = "_usernum";
			colArray[0].IsPrimary = false;
			colArray[0].IsIdentity = false;
			colArray[0].MaxNumKey = 0;
			colArray[1] = new ColumnDefinition("itemnum", DataType.Integer);
			colArray[1].Property = "_itemnum";
			colArray[1].IsPrimary = false;
			colArray[1].IsIdentity = false;
			colArray[1].MaxNumKey = 0;
			// accesstoken is a fixed Char column of length 50, unlike the two Integer columns, so
			// stored tokens must fit in 50 characters.
			colArray[2] = new ColumnDefinition("accesstoken", DataType.Char, 50L);
			colArray[2].Property = "_accesstoken";
			colArray[2].IsPrimary = false;
			colArray[2].IsIdentity = false;
			colArray[2].MaxNumKey = 0;
			var indexArray = new IndexDefinition[2];
			// Marked unique on the next line, this index is the only uniqueness rule on the table,
			// so two sessions cannot share a token, while one user may hold many sessions.
			indexArray[0] = new IndexDefinition("userxeditsession1", new ColumnDefinition[] {colArray[2]}, DbSpace.DB_SmallSpace);
			indexArray[0].IsUnique = true;
			// This second index is not unique, so several sessions can point at the same item
			// number.
			indexArray[1] = new IndexDefinition("userxeditsession2", new ColumnDefinition[] {colArray[1]}, DbSpace.DB_SmallSpace);
            return new TableDefinition("userxeditsession", colArray, indexArray, DbSpace.DB_SmallSpace, typeof(userxeditsession), "dranerel");
        }

	    // Fields
	    private long _usernum;
	    private long _itemnum;
	    /// <summary>
	    /// The token starts from the shared default string constant instead of null, so a new
	    /// object has a value to map before any token is assigned.
	    /// </summary>
	    private string _accesstoken = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
	    public userxeditsession()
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
		
		public long itemnum
		{
			get { return _itemnum; }
			set
			{
				setFieldIfDifferent( ref _itemnum, value, "itemnum");
			}
		}
		
		public string accesstoken
		{
			get { return _accesstoken; }
			set
			{
				setFieldIfDifferent( ref _accesstoken, value, "accesstoken");
			}
		}
		
        private static string _tableName;
        
        public static string TableName
        {
            get 
            {
                // The value is computed on first read from the type name, which matches the table
                // name passed to TableDefinition.
                if (_tableName == null)
                {
                   _tableName = typeof(userxeditsession).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
			builder.SetMapAction( (IDataObjectMapper objectMapper) => {
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
				// The string field is mapped by reference like the long fields, so mapping can
				// fill it directly on this instance.
				objectMapper.MapColumn(ref _accesstoken, Columns.ACCESSTOKEN);
			});
        }

        public static class Columns
        {
		    public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", userxeditsession._tableDef);
		    public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", userxeditsession._tableDef);
		    public static readonly CharColumn ACCESSTOKEN = DatabaseColumn.Create<CharColumn>("accesstoken", userxeditsession._tableDef);
            /// <summary>
            /// All lists the three handles in table column order, and it must stay below them
            /// because static initializers run in textual order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {USERNUM, ITEMNUM, ACCESSTOKEN});
        }
        
        public static class ColumnNames
        {
		    public const string USERNUM = "usernum";
		    public const string ITEMNUM = "itemnum";
		    public const string ACCESSTOKEN = "accesstoken";
        }

        /// <summary>
        /// Both Columns and GetTableDefinition depend on this being set, and it is filled once when
        /// static initialization runs.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// This does nothing, since none of the columns asks for a generated key value.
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
