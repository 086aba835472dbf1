/*
 * Maps a row of the approvalautopath table, whose identity is the combination of approvalprocnum,
 * approvalrulenum and seqnum, all three marked primary in initTableDef. Properties wrap four long
 * fields and send writes to setFieldIfDifferent, while InitializeColumns binds the same fields by
 * reference to the static Columns objects built from the shared _tableDef. SetMaxnumKey is empty
 * and every MaxNumKey is 0, so no code here assigns key values. They stay at whatever the caller
 * sets, which is zero by default.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Description for table approvalautopath
    /// </summary>
    [Serializable]
    public sealed class approvalautopath : DataObject
    {
        /// <summary>
        /// The table as the query builder's From and Join take it.
        /// </summary>
        public static approvalautopath TABLE_NAME => new approvalautopath();



    	/// <summary>
    	/// First key part, and the only column covered by the approvalautopath2 index.
    	/// </summary>
    	private long _approvalprocnum;

    	private long _approvalrulenum;

    	/// <summary>
    	/// Third key part. Two rows may share approvalprocnum and approvalrulenum only if their
    	/// seqnum differs, for example (4, 9, 1) and (4, 9, 2).
    	/// </summary>
    	private long _seqnum;

    	private long _flags;

    	#region Properties

        /// <summary>
        /// Virtual get table definition method for this instance
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        public long approvalprocnum
        {
    		get
    		{ 
                return _approvalprocnum;
    		}
    		set
    		{
    			// The name passed must match the column name in Columns and initTableDef, as in
    			// every setter here.
    			setFieldIfDifferent(ref _approvalprocnum, value, "approvalprocnum");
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
                    // Yields "approvalautopath" on the first call and caches it in _tableName.
                    _tableName = typeof(approvalautopath).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Because SetMaxnumKey here generates nothing, the key fields this mapper fills come
            // only from the caller or from loaded rows.
            builder.SetMapAction(objectMapper =>
            {
                // Each field is paired with the column of the same name. A mismatch would load one
                // column's value into another field.
                objectMapper.MapColumn(ref _approvalprocnum, Columns.APPROVALPROCNUM);
                objectMapper.MapColumn(ref _approvalrulenum, Columns.APPROVALRULENUM);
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
    			// Constant false, the same as application and the other tables shown.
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
            /// These read approvalautopath's private _tableDef, so the definition is built before
            /// the first column object is created.
            /// </summary>
            public static readonly IntegerColumn APPROVALPROCNUM = DatabaseColumn.Create<IntegerColumn>("approvalprocnum", _tableDef);
            public static readonly IntegerColumn APPROVALRULENUM = DatabaseColumn.Create<IntegerColumn>("approvalrulenum", _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All must list every column above; a new column left out of this list would be
            /// missing from All.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                    APPROVALPROCNUM,
                    APPROVALRULENUM,
                    SEQNUM,
                    FLAGS});
        }

        /// <summary>
        /// Provides access to the static instance of column names.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These are const, so the text is compiled into callers, and changing it requires
            /// rebuilding them.
            /// </summary>
            public const string APPROVALPROCNUM = "approvalprocnum";
            public const string APPROVALRULENUM = "approvalrulenum";
            public const string SEQNUM = "seqnum";
            public const string FLAGS = "flags";
        }



    	#endregion
    	#region TableDefinition

    	/// <summary>
    	/// Built once per type and returned to every instance by GetTableDefinition.
    	/// </summary>
    	[NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

    	private static string _tableName;
    	internal static TableDefinition initTableDef()
    	{

    		ColumnDefinition[] tableColumns = new ColumnDefinition[]
			{
				new ColumnDefinition("approvalprocnum", Meldanix.Data.DataType.INT)
				{
					// The three key columns all have MaxNumKey 0, which matches the empty
					// SetMaxnumKey: none of them is generated.
					Property ="_approvalprocnum",
					IsPrimary =true,
					IsIdentity =false,
					MaxNumKey=0
				},
				new ColumnDefinition("approvalrulenum", Meldanix.Data.DataType.INT)
				{
					Property ="_approvalrulenum",
					IsPrimary =true,
					IsIdentity =false,
					MaxNumKey=0
				},
				new ColumnDefinition("seqnum", Meldanix.Data.DataType.INT)
				{
					Property ="_seqnum",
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
    		// approvalautopath2 covers tableColumns[0], approvalprocnum, by array position. Unlike
    		// approvalcondition1, no IsUnique is set here.
    		IndexDefinition[] tableIndexes = new IndexDefinition[]
			{
				new IndexDefinition("approvalautopath2", 
					new ColumnDefinition[] {tableColumns[0]}, DbSpace.Default),
			};

			// The table name and owner string are literals that must agree with TableName and the
			// database.
			return new TableDefinition("approvalautopath",
				tableColumns, tableIndexes, DbSpace.Default, typeof(approvalautopath), "dranerel");
    	}

        /// <summary>
        /// Parameterless constructor; the four fields start at zero.
        /// </summary>
        public approvalautopath()
        {
        }

        #endregion
    }
}
