/*
 * Maps the userxrole table, which links a user number and a role number with a flags value, onto a
 * serializable DataObject. All three columns are marked primary, so the key is the whole row.
 * initTableDef builds the static definition once, GetTableDefinition returns it, and Columns
 * resolves its column objects from it by name. InitializeColumns binds each long field by
 * reference to its column, and the properties send writes through setFieldIfDifferent.
 */
using System;
using Meldanix.Data;
namespace FenteLor {
    [Serializable()]
    public sealed class userxrole : DataObject
    {
        internal static TableDefinition initTableDef()
        {
			// Because flags is part of the key, one user may hold the same role on several rows
			// that differ only in flags. For example, usernum 5 with rolenum 2 can be stored once
			// with flags 0 and again with flags 1.
			ColumnDefinition[] colArray = new ColumnDefinition[3];
			colArray[0] = new ColumnDefinition("usernum", DataType.Integer);
			colArray[0].Property = "_usernum";
			colArray[0].IsPrimary = true;
			colArray[0].IsIdentity = false;
			colArray[0].MaxNumKey = 0;
			colArray[1] = new ColumnDefinition("rolenum", DataType.Integer);
			colArray[1].Property = "_rolenum";
			colArray[1].IsPrimary = true;
			colArray[1].IsIdentity = false;
			colArray[1].MaxNumKey = 0;
			colArray[2] = new ColumnDefinition("flags", DataType.Integer);
			colArray[2].Property = "_flags";
			colArray[2].IsPrimary = true;
			colArray[2].IsIdentity = false;
			colArray[2].MaxNumKey = 0;
			// Only the second of the two indexes is unique, so the rolenum-first index accepts
			// repeated values.
			var indexArray = new IndexDefinition[2];
			// Index ordered rolenum then usernum serves lookups of all users holding a role.
			indexArray[0] = new IndexDefinition("userxrole2", new ColumnDefinition[] {colArray[1], colArray[0]}, DbSpace.DB_SmallSpace);
			// Unique index over all three key columns, matching the primary key flags in
			// initTableDef.
			indexArray[1] = new IndexDefinition("userxrole3", new ColumnDefinition[] {colArray[0], colArray[1], colArray[2]}, DbSpace.DB_SmallSpace);
			indexArray[1].IsUnique = true;
            return new TableDefinition("userxrole", colArray, indexArray, DbSpace.DB_SmallSpace, typeof(userxrole), "dranerel");
        }

	    // Fields
	    private long _usernum;
	    private long _rolenum;
	    private long _flags;
	    /// <summary>
	    /// Every field starts at zero, so an object whose properties are never set holds the key 0,
	    /// 0, 0.
	    /// </summary>
	    public userxrole()
	    {
	    }

	    /// <summary>
	    /// Returns the shared static definition.
	    /// </summary>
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
		
		public long rolenum
		{
			get { return _rolenum; }
			set
			{
				setFieldIfDifferent( ref _rolenum, value, "rolenum");
			}
		}
		
		public long flags
		{
			get { return _flags; }
			set
			{
				setFieldIfDifferent( ref _flags, value, "flags");
			}
		}
		
        private static string _tableName;
        
        /// <summary>
        /// Caches the type name on first read; it equals "userxrole", the table name given in
        /// initTableDef.
        /// </summary>
        public static string TableName
        {
            get 
            {
                if (_tableName == null)
                {
                   _tableName = typeof(userxrole).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
			builder.SetMapAction( (IDataObjectMapper objectMapper) => {
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _rolenum, Columns.ROLENUM);
				// Changing flags on a loaded row changes its key, since flags is flagged primary.
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
        }

        /// <summary>
        /// Each entry is created from _tableDef by name, so the first use of Columns triggers the
        /// outer type's static initialiser.
        /// </summary>
        public static class Columns
        {
		    public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", userxrole._tableDef);
		    public static readonly IntegerColumn ROLENUM = DatabaseColumn.Create<IntegerColumn>("rolenum", userxrole._tableDef);
		    public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", userxrole._tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {USERNUM, ROLENUM, FLAGS});
        }
        
        public static class ColumnNames
        {
		    public const string USERNUM = "usernum";
		    public const string ROLENUM = "rolenum";
		    public const string FLAGS = "flags";
        }

        /// <summary>
        /// Static and built once; it is not part of an instance's serialized state.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Empty because no column draws a generated key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
			
        }
        
        /// <summary>
        /// Returns false for every instance.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
		    get { return false; }
        }
    }
}
