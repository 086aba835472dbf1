/*
 * Maps the userxinstitution table, which links a user number to an institution number with an
 * integer flags value, onto a serializable DataObject. initTableDef builds one static
 * TableDefinition when the type initialises. GetTableDefinition hands that definition to the base
 * class, and the nested Columns objects are created from it by name. InitializeColumns registers a
 * map action that binds each private field by reference to its column, and the properties send
 * every write through setFieldIfDifferent with the column name.
 */
using System;
using Meldanix.Data;
namespace FenteLor {
    [Serializable()]
    public sealed class userxinstitution : DataObject
    {
        internal static TableDefinition initTableDef()
        {
			// There are three integer columns, each held in a long field, and none is marked
			// primary, identity or MaxNumKey, so the row has no declared key and this class
			// generates no values.
			ColumnDefinition[] colArray = new ColumnDefinition[3];
			colArray[0] = new ColumnDefinition("usernum", DataType.Integer);
			colArray[0].Property = "_usernum";
			colArray[0].IsPrimary = false;
			colArray[0].IsIdentity = false;
			colArray[0].MaxNumKey = 0;
			colArray[1] = new ColumnDefinition("institutionnum", DataType.Integer);
			colArray[1].Property = "_institutionnum";
			colArray[1].IsPrimary = false;
			colArray[1].IsIdentity = false;
			colArray[1].MaxNumKey = 0;
			colArray[2] = new ColumnDefinition("flags", DataType.Integer);
			colArray[2].Property = "_flags";
			colArray[2].IsPrimary = false;
			colArray[2].IsIdentity = false;
			colArray[2].MaxNumKey = 0;
			var indexArray = new IndexDefinition[1];
			// Indexed on usernum only, the column used to find a user's institutions; the index is
			// not unique.
			indexArray[0] = new IndexDefinition("userxinstitution1", new ColumnDefinition[] {colArray[0]}, DbSpace.DB_SmallSpace);
            return new TableDefinition("userxinstitution", colArray, indexArray, DbSpace.DB_SmallSpace, typeof(userxinstitution), "dranerel");
        }

	    // Fields
	    private long _usernum;
	    private long _institutionnum;
	    /// <summary>
	    /// flags is an integer column kept as long like every Integer column here.
	    /// </summary>
	    private long _flags;
	    public userxinstitution()
	    {
	    }

	    /// <summary>
	    /// Returns the single static definition, so every instance shares one TableDefinition
	    /// object.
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
		
		public long institutionnum
		{
			get { return _institutionnum; }
			set
			{
				setFieldIfDifferent( ref _institutionnum, value, "institutionnum");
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
        /// Caches the type name on first read. It equals the table name given in initTableDef, so
        /// renaming the class would make the two strings differ.
        /// </summary>
        public static string TableName
        {
            get 
            {
                if (_tableName == null)
                {
                   _tableName = typeof(userxinstitution).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
			builder.SetMapAction( (IDataObjectMapper objectMapper) => {
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _institutionnum, Columns.INSTITUTIONNUM);
				// Every field in the table is mapped; adding a column means adding it in
				// initTableDef, the fields, the properties, this action, Columns and ColumnNames.
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
        }

        /// <summary>
        /// Each column is looked up by name in _tableDef, so reading any of them first runs the
        /// outer type's static initialiser and therefore initTableDef.
        /// </summary>
        public static class Columns
        {
		    public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", userxinstitution._tableDef);
		    public static readonly IntegerColumn INSTITUTIONNUM = DatabaseColumn.Create<IntegerColumn>("institutionnum", userxinstitution._tableDef);
		    public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", userxinstitution._tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {USERNUM, INSTITUTIONNUM, FLAGS});
        }
        
        public static class ColumnNames
        {
		    public const string USERNUM = "usernum";
		    public const string INSTITUTIONNUM = "institutionnum";
		    public const string FLAGS = "flags";
        }

        /// <summary>
        /// Built once when the type initialises; as a static field it is not part of an instance's
        /// serialized state.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// No MaxNumKey column exists, so there is nothing to set.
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
