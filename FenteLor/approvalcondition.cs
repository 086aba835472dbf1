/*
 * Maps a row of the approvalcondition table. Six long fields sit behind properties whose setters
 * call setFieldIfDifferent, and InitializeColumns binds them by reference to the static Columns
 * objects. approvalcondnum is the single primary key and gets a legacy-generated value in
 * SetMaxnumKey while it is still zero. approvalrulenum, parentapprovalcondnum and seqnum are plain
 * integer columns that this class never fills. initTableDef declares a unique index on the key and
 * a second index on approvalrulenum.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Description for table approvalcondition
    /// </summary>
    [Serializable]
    public sealed class approvalcondition : DataObject
    {
        /// <summary>
        /// The table as the query builder's From and Join take it.
        /// </summary>
        public static approvalcondition TABLE_NAME => new approvalcondition();



    	/// <summary>
    	/// Primary key. Zero tells SetMaxnumKey that no key has been assigned yet.
    	/// </summary>
    	private long _approvalcondnum;

    	/// <summary>
    	/// Covered by the approvalcondition2 index, which is not marked unique, so several rows may
    	/// carry the same value.
    	/// </summary>
    	private long _approvalrulenum;

    	private long _approvalcondtype;

    	/// <summary>
    	/// Stored as a plain INT with no index declared for it, and nothing in this class validates
    	/// its value.
    	/// </summary>
    	private long _parentapprovalcondnum;

    	/// <summary>
    	/// Not part of the key or any index, so this definition does not stop two rows from sharing
    	/// a seqnum.
    	/// </summary>
    	private long _seqnum;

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
    			// The name passed must match the column name in Columns and initTableDef, as in
    			// every setter here.
    			setFieldIfDifferent(ref _approvalcondnum, value, "approvalcondnum");
    		}
        }

        public long approvalrulenum
        {
    		get
    		{ 
                return _approvalrulenum;
    		}
    		set
    		{
    			setFieldIfDifferent(ref _approvalrulenum, value, "approvalrulenum");
    		}
        }

        public long approvalcondtype
        {
    		get
    		{ 
                return _approvalcondtype;
    		}
    		set
    		{
    			setFieldIfDifferent(ref _approvalcondtype, value, "approvalcondtype");
    		}
        }

        public long parentapprovalcondnum
        {
    		get
    		{ 
                return _parentapprovalcondnum;
    		}
    		set
    		{
    			setFieldIfDifferent(ref _parentapprovalcondnum, value, "parentapprovalcondnum");
    		}
        }

        public long seqnum
        {
    		get
    		{ 
                return _seqnum;
    		}
    		set
    		{
    			setFieldIfDifferent(ref _seqnum, value, "seqnum");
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
                    // Yields "approvalcondition" on the first call and caches it in _tableName.
                    _tableName = typeof(approvalcondition).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapper gets the fields by reference, so values it loads go straight into them
            // without passing through the setters.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _approvalcondnum, Columns.APPROVALCONDNUM);
                objectMapper.MapColumn(ref _approvalrulenum, Columns.APPROVALRULENUM);
                objectMapper.MapColumn(ref _approvalcondtype, Columns.APPROVALCONDTYPE);
                objectMapper.MapColumn(ref _parentapprovalcondnum, Columns.PARENTAPPROVALCONDNUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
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

            // Example: a new row with approvalcondnum 0 receives a generated key, while a row
            // already holding 120 keeps it.
            if (approvalcondnum == 0)
            {
                // Assigning through the property sends the generated value through
                // setFieldIfDifferent. LegacyKeys.ApprovalCondNum differs from the
                // LegacyKeys.Application entry that application uses.
                approvalcondnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ApprovalCondNum);
    		}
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
            /// Reading these fields runs approvalcondition's static initialization first, so
            /// _tableDef exists before the columns are created from it.
            /// </summary>
            public static readonly IntegerColumn APPROVALCONDNUM = DatabaseColumn.Create<IntegerColumn>("approvalcondnum", _tableDef);
            public static readonly IntegerColumn APPROVALRULENUM = DatabaseColumn.Create<IntegerColumn>("approvalrulenum", _tableDef);
            public static readonly IntegerColumn APPROVALCONDTYPE = DatabaseColumn.Create<IntegerColumn>("approvalcondtype", _tableDef);
            public static readonly IntegerColumn PARENTAPPROVALCONDNUM = DatabaseColumn.Create<IntegerColumn>("parentapprovalcondnum", _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All must list every column above; a column left out here is absent from All.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                    APPROVALCONDNUM,
                    APPROVALRULENUM,
                    APPROVALCONDTYPE,
                    PARENTAPPROVALCONDNUM,
                    SEQNUM,
                    FLAGS});
        }

        /// <summary>
        /// Provides access to the static instance of column names.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These are const, so their text is compiled into callers and must match the names
            /// used in Columns and initTableDef.
            /// </summary>
            public const string APPROVALCONDNUM = "approvalcondnum";
            public const string APPROVALRULENUM = "approvalrulenum";
            public const string APPROVALCONDTYPE = "approvalcondtype";
            public const string PARENTAPPROVALCONDNUM = "parentapprovalcondnum";
            public const string SEQNUM = "seqnum";
            public const string FLAGS = "flags";
        }



    	#endregion
    	#region TableDefinition

    	/// <summary>
    	/// Built once during type initialization and shared by GetTableDefinition and the Columns
    	/// objects.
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
					// MaxNumKey 811 is the only nonzero value in this table, set on the same
					// column that SetMaxnumKey fills.
					Property ="_approvalcondnum",
					IsPrimary =true,
					IsIdentity =false,
					MaxNumKey=811
				},
				new ColumnDefinition("approvalrulenum", Meldanix.Data.DataType.INT)
				{
					Property ="_approvalrulenum",
					IsPrimary =false,
					IsIdentity =false,
					MaxNumKey=0
				},
				new ColumnDefinition("approvalcondtype", Meldanix.Data.DataType.INT)
				{
					Property ="_approvalcondtype",
					IsPrimary =false,
					IsIdentity =false,
					MaxNumKey=0
				},
				new ColumnDefinition("parentapprovalcondnum", Meldanix.Data.DataType.INT)
				{
					Property ="_parentapprovalcondnum",
					IsPrimary =false,
					IsIdentity =false,
					MaxNumKey=0
				},
				new ColumnDefinition("seqnum", Meldanix.Data.DataType.INT)
				{
					Property ="_seqnum",
					IsPrimary =false,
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
    		// Both indexes pick their columns by array position: [0] is approvalcondnum and [1] is
    		// approvalrulenum. Reordering tableColumns would silently change which columns are
    		// indexed.
    		IndexDefinition[] tableIndexes = new IndexDefinition[]
			{
				new IndexDefinition("approvalcondition1", 
					new ColumnDefinition[] {tableColumns[0]}, DbSpace.Default)
				{
					// Only this index is unique, so a second row with the same approvalcondnum is
					// rejected by this index as well as by the primary key.
					IsUnique = true,
				},
				new IndexDefinition("approvalcondition2", 
					new ColumnDefinition[] {tableColumns[1]}, DbSpace.Default),
			};

			// The table name and owner literals must agree with TableName and the database.
			return new TableDefinition("approvalcondition",
				tableColumns, tableIndexes, DbSpace.Default, typeof(approvalcondition), "dranerel");
    	}

        /// <summary>
        /// Parameterless constructor; all six fields start at zero.
        /// </summary>
        public approvalcondition()
        {
        }

        #endregion
    }
}
