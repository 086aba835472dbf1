/*
 * Maps rows of the ppocrwkst table onto three long fields exposed as properties whose setters call
 * setFieldIfDifferent. One static TableDefinition from initTableDef is shared by
 * GetTableDefinition, by every column in Columns and by all instances, and InitializeColumns binds
 * each field by reference to its column. No column is a primary key, and the one index covers
 * registernum.
 */
using System;
using System.IO;
using Meldanix.Data;
namespace FenteLor
{
#region ppocrwkst
#region ppocrwkst definition
[Serializable()]
public sealed partial class ppocrwkst : DataObject {
    private long _registernum;
    private long _heartbeat;
    private long _flags;
    private static string _tableName;

    protected internal override TableDefinition GetTableDefinition()
    {
        return _tableDef;
    }
    
#region Props
    public long registernum
    {
        
        get {
            return _registernum;
        }

        set {
            setFieldIfDifferent(ref _registernum, value, "registernum");
        }
    }

    public long heartbeat
    {
        
        get {
            return _heartbeat;
        }

        set {
            setFieldIfDifferent(ref _heartbeat, value, "heartbeat");
        }
    }

    public long flags
    {
        
        get {
            return _flags;
        }

        set {
            setFieldIfDifferent(ref _flags, value, "flags");
        }
    }

    

    public static string TableName
    {
        get
        {
            // Yields the class name, which equals the "ppocrwkst" string passed to TableDefinition
            // in initTableDef; renaming the class would make the two differ.
            if (_tableName == null) _tableName = typeof(ppocrwkst).Name;
            return _tableName;
        }
    }

    #endregion

    #region Column Definition
	public static class Columns {
        /// <summary>
        /// Fields of Columns initialize on first use of Columns and read _tableDef, which is
        /// already set because initTableDef never touches Columns; if initTableDef ever used
        /// Columns, these would read a null definition.
        /// </summary>
        public static readonly IntegerColumn REGISTERNUM = 
            DatabaseColumn.Create<IntegerColumn>(ColumnNames.REGISTERNUM, _tableDef);
        public static readonly IntegerColumn HEARTBEAT = 
            DatabaseColumn.Create<IntegerColumn>(ColumnNames.HEARTBEAT, _tableDef);
        public static readonly IntegerColumn FLAGS = 
            DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
        /// <summary>
        /// Must stay below the three column fields: static initializers run in textual order, so
        /// moving this line up would pass null columns.
        /// </summary>
        public static readonly AllColumns All = 
            DatabaseColumn.Create(REGISTERNUM, HEARTBEAT, FLAGS);
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
        builder.SetMapAction((IDataObjectMapper objectMapper) =>
        {
	        objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
	        objectMapper.MapColumn(ref _heartbeat, Columns.HEARTBEAT);
	        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
        });
    }

	public static class ColumnNames
	{
		public const string REGISTERNUM = "registernum";
		public const string HEARTBEAT = "heartbeat";
		public const string FLAGS = "flags";
	}

	#endregion
    #region Base Column Variables
    #endregion
	#region No Key
    public override void SetMaxnumKey(string dataSourceName) 
    {
	}
    public override bool UseNonStandardKeyGeneration
	{
		get {
			return false;
		}
	}
	#endregion

	#region TableDefinition

	[NonSerialized()]
	private static TableDefinition _tableDef = initTableDef();
	
	internal static TableDefinition initTableDef()
	{

		var cols = new ColumnDefinition[]
		{
            new ColumnDefinition(ColumnNames.REGISTERNUM, DataType.INTEGER){Property="_registernum",IsPrimary=false,IsIdentity=false },
            new ColumnDefinition(ColumnNames.HEARTBEAT, DataType.INTEGER){Property="_heartbeat",IsPrimary=false,IsIdentity=false },
            new ColumnDefinition(ColumnNames.FLAGS, DataType.INTEGER){Property="_flags",IsPrimary=false,IsIdentity=false }
        };

		// The index targets cols[0] by position, which is registernum; reordering the cols array
		// would silently move this index to another column.
		var idxs = new IndexDefinition[]
		{
		    new IndexDefinition("ppocrwkst1", new ColumnDefinition[] { cols[0] }, DbSpace.DRANEREL),
		};

        // The table and its index both go in DbSpace.DRANEREL under schema owner "dranerel".
		return new TableDefinition("ppocrwkst", cols, idxs, DbSpace.DRANEREL, typeof(ppocrwkst), schemaName: "dranerel");

	}

	#endregion

}
#endregion
#endregion
}
