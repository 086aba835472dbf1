/*
 * Maps a row of the approvalconditionprops table, which stores a name, a value and a type per row
 * under a composite key of approvalcondnum, propertyname and elementloc. Two string fields and
 * four long fields sit behind properties that write through setFieldIfDifferent. InitializeColumns
 * binds those fields by reference to the static Columns objects derived from _tableDef. No key is
 * generated here: SetMaxnumKey is empty and every MaxNumKey is 0, so the caller supplies all three
 * key parts.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Description for table approvalconditionprops
    /// </summary>
    [Serializable]
    public sealed class approvalconditionprops : DataObject
    {
        /// <summary>
        /// The table as the query builder's From and Join take it.
        /// </summary>
        public static approvalconditionprops TABLE_NAME => new approvalconditionprops();



    	/// <summary>
    	/// First key part, and the only column covered by the approvalconditionprops1 index. It
    	/// uses the same column name as approvalcondition's key.
    	/// </summary>
    	private long _approvalcondnum;

    	/// <summary>
    	/// Key part stored as CHAR(64) and starting at the shared default string. Two rows may
    	/// share approvalcondnum and elementloc only if their property names differ.
    	/// </summary>
    	private string _propertyname = Default.ONBASE_DEFAULT_STRING;

    	/// <summary>
    	/// Stored as CHAR(255) and not part of the key. No length check appears in this class.
    	/// </summary>
    	private string _propertyvalue = Default.ONBASE_DEFAULT_STRING;

    	/// <summary>
    	/// Plain INT; no meaning is assigned to its values in this class.
    	/// </summary>
    	private long _propertytype;

    	/// <summary>
    	/// Third key part, declared after two non-key columns. Key membership comes from IsPrimary,
    	/// not from position. Example: (5, "Name", 0) and (5, "Name", 1) are distinct rows.
    	/// </summary>
    	private long _elementloc;

    	private long _flags;

    	#region Properties

        /// <summary>
        /// Virtual get table definition method for this instance
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Returns the one static definition shared by all instances.
            return _tableDef;
        }
        public long approvalcondnum
        {
    		get
    		{ 
                return _approvalcondnum;
    		}
    		set
    		{
    			setFieldIfDifferent(ref _approvalcondnum, value, "approvalcondnum");
    		}
        }

        public string propertyname
        {
    		get
    		{ 
                return _propertyname;
    		}
    		set
    		{
    			// The name passed must match the column name in Columns and initTableDef, as in
    			// every setter here.
    			setFieldIfDifferent(ref _propertyname, value, "propertyname");
    		}
        }

        public string propertyvalue
        {
    		get
    		{ 
                return _propertyvalue;
    		}
    		set
    		{
    			setFieldIfDifferent(ref _propertyvalue, value, "propertyvalue");
    		}
        }

        public long propertytype
        {
    		get
    		{ 
                return _propertytype;
    		}
    		set
    		{
    			setFieldIfDifferent(ref _propertytype, value, "propertytype");
    		}
        }

        public long elementloc
        {
    		get
    		{ 
                return _elementloc;
    		}
    		set
    		{
    			setFieldIfDifferent(ref _elementloc, value, "elementloc");
    		}
        }

        public long flags
        {
    		get
    		{ 
                return _flags;
    		}
    		set
    		{
    			setFieldIfDifferent(ref _flags, value, "flags");
    		}
        }

        public static string TableName
        {
            get
            {
                if(_tableName == null)
                {
                    // Yields "approvalconditionprops" on the first call and caches it in
                    // _tableName.
                    _tableName = typeof(approvalconditionprops).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The string fields mapped here are bound by reference like the integers, so loaded
            // values replace the default string directly.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _approvalcondnum, Columns.APPROVALCONDNUM);
                objectMapper.MapColumn(ref _propertyname, Columns.PROPERTYNAME);
                objectMapper.MapColumn(ref _propertyvalue, Columns.PROPERTYVALUE);
                objectMapper.MapColumn(ref _propertytype, Columns.PROPERTYTYPE);
                objectMapper.MapColumn(ref _elementloc, Columns.ELEMENTLOC);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        #endregion

    	#region Methods

    	/// <summary>
    	/// Set the maxnum key column
    	/// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
    	}

    	#endregion

    	#region Static Methods

    	/// <summary>
    	/// Returns false if this table uses the old table for keys, true if not.
    	/// </summary>
    	public override bool UseNonStandardKeyGeneration
    	{
    		get
    		{
    			// Constant false, the same as the other tables shown.
    			return false;
    		}
    	}

    	#endregion

    	#region Table Declarations

        /// <summary>
        /// Provides access to the static instance of column names.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Reading these fields runs the outer type's static initialization first, so _tableDef
            /// is ready before the columns are created from it.
            /// </summary>
            public static readonly IntegerColumn APPROVALCONDNUM = DatabaseColumn.Create<IntegerColumn>("approvalcondnum", _tableDef);
            public static readonly CharColumn PROPERTYNAME = DatabaseColumn.Create<CharColumn>("propertyname", _tableDef);
            public static readonly CharColumn PROPERTYVALUE = DatabaseColumn.Create<CharColumn>("propertyvalue", _tableDef);
            public static readonly IntegerColumn PROPERTYTYPE = DatabaseColumn.Create<IntegerColumn>("propertytype", _tableDef);
            public static readonly IntegerColumn ELEMENTLOC = DatabaseColumn.Create<IntegerColumn>("elementloc", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All must list every column above; a column missing here is absent from All.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                    APPROVALCONDNUM,
                    PROPERTYNAME,
                    PROPERTYVALUE,
                    PROPERTYTYPE,
                    ELEMENTLOC,
                    FLAGS});
        }

        /// <summary>
        /// Provides access to the static instance of column names.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These are const, so their text is compiled into callers and must match Columns and
            /// initTableDef.
            /// </summary>
            public const string APPROVALCONDNUM = "approvalcondnum";
            public const string PROPERTYNAME = "propertyname";
            public const string PROPERTYVALUE = "propertyvalue";
            public const string PROPERTYTYPE = "propertytype";
            public const string ELEMENTLOC = "elementloc";
            public const string FLAGS = "flags";
        }



    	#endregion
    	#region TableDefinition

    	/// <summary>
    	/// Built once during type initialization and returned to every instance by
    	/// GetTableDefinition.
    	/// </summary>
    	[NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

    	private static string _tableName;
    	internal static TableDefinition initTableDef()
    	{

    		ColumnDefinition[] tableColumns = new ColumnDefinition[]
			{
				new ColumnDefinition("approvalcondnum", Meldanix.Data.DataType.INT)
				{
					// Key columns are [0], [1] and [4]. All three have MaxNumKey 0, matching the
					// empty SetMaxnumKey.
					Property ="_approvalcondnum",
					IsPrimary =true,
					IsIdentity =false,
					MaxNumKey=0
				},
				new ColumnDefinition("propertyname", Meldanix.Data.DataType.CHAR, 64)
				{
					Property ="_propertyname",
					IsPrimary =true,
					IsIdentity =false,
					MaxNumKey=0
				},
				new ColumnDefinition("propertyvalue", Meldanix.Data.DataType.CHAR, 255)
				{
					Property ="_propertyvalue",
					IsPrimary =false,
					IsIdentity =false,
					MaxNumKey=0
				},
				new ColumnDefinition("propertytype", Meldanix.Data.DataType.INT)
				{
					Property ="_propertytype",
					IsPrimary =false,
					IsIdentity =false,
					MaxNumKey=0
				},
				new ColumnDefinition("elementloc", Meldanix.Data.DataType.INT)
				{
					Property ="_elementloc",
					IsPrimary =true,
					IsIdentity =false,
					MaxNumKey=0
				},
				new ColumnDefinition("flags", Meldanix.Data.DataType.INT)
				{
					Property ="_flags",
					IsPrimary =false,
					IsIdentity =false,
					MaxNumKey=0
				},
			};
    		// The only index covers tableColumns[0], approvalcondnum, chosen by array position. No
    		// IsUnique is set here.
    		IndexDefinition[] tableIndexes = new IndexDefinition[]
			{
				new IndexDefinition("approvalconditionprops1", 
					new ColumnDefinition[] {tableColumns[0]}, DbSpace.Default),
			};

			// The table name and owner literals must agree with TableName and the database.
			return new TableDefinition("approvalconditionprops",
				tableColumns, tableIndexes, DbSpace.Default, typeof(approvalconditionprops), "dranerel");
    	}

        /// <summary>
        /// Parameterless constructor; the strings take the shared default and the integers start at
        /// zero.
        /// </summary>
        public approvalconditionprops()
        {
        }

        #endregion
    }
}
