/*
 * Maps rows of the ppsmsaccounts table onto a character account number and two long values, held
 * in private fields behind properties that write through setFieldIfDifferent. One static
 * TableDefinition, built by initTableDef when the type is initialized, backs GetTableDefinition
 * and every column in Columns. InitializeColumns binds each field by reference to its column. The
 * table declares no primary key and no index.
 */
using System;
using System.IO;
using Meldanix.Data;
namespace FenteLor
{
#region ppsmsaccounts
#region ppsmsaccounts definition
[Serializable()]
public sealed partial class ppsmsaccounts : DataObject {
    /// <summary>
    /// Starts from Common.Default.ONBASE_DEFAULT_STRING rather than null, so a new instance that is
    /// never loaded or assigned already holds that default.
    /// </summary>
    private string _accountnum = Common.Default.ONBASE_DEFAULT_STRING;
    private long _accounttype;
    private long _nonissue;
    private static string _tableName;

    protected internal override TableDefinition GetTableDefinition()
    {
        return _tableDef;
    }
    
#region Props
    public string accountnum
    {
        
        get {
            return _accountnum;
        }

        set {
            setFieldIfDifferent(ref _accountnum, value, "accountnum");
        }
    }

    public long accounttype
    {
        
        get {
            return _accounttype;
        }

        set {
            setFieldIfDifferent(ref _accounttype, value, "accounttype");
        }
    }

    public long nonissue
    {
        
        get {
            return _nonissue;
        }

        set {
            setFieldIfDifferent(ref _nonissue, value, "nonissue");
        }
    }

    

    public static string TableName
    {
        get
        {
            if (_tableName == null) _tableName = typeof(ppsmsaccounts).Name;
            return _tableName;
        }
    }

    #endregion

    #region Column Definition
	public static class Columns {
        /// <summary>
        /// A CharColumn, unlike the IntegerColumn used for the two long fields, matching the
        /// DataType.CHAR definition given to accountnum in initTableDef.
        /// </summary>
        public static readonly CharColumn ACCOUNTNUM = 
            DatabaseColumn.Create<CharColumn>(ColumnNames.ACCOUNTNUM, _tableDef);
        public static readonly IntegerColumn ACCOUNTTYPE = 
            DatabaseColumn.Create<IntegerColumn>(ColumnNames.ACCOUNTTYPE, _tableDef);
        public static readonly IntegerColumn NONISSUE = 
            DatabaseColumn.Create<IntegerColumn>(ColumnNames.NONISSUE, _tableDef);
        public static readonly AllColumns All = 
            DatabaseColumn.Create(ACCOUNTNUM, ACCOUNTTYPE, NONISSUE);
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
        builder.SetMapAction((IDataObjectMapper objectMapper) =>
        {
	        objectMapper.MapColumn(ref _accountnum, Columns.ACCOUNTNUM);
	        objectMapper.MapColumn(ref _accounttype, Columns.ACCOUNTTYPE);
	        objectMapper.MapColumn(ref _nonissue, Columns.NONISSUE);
        });
    }

	public static class ColumnNames
	{
		public const string ACCOUNTNUM = "accountnum";
		public const string ACCOUNTTYPE = "accounttype";
		public const string NONISSUE = "nonissue";
	}

	#endregion
    #region Base Column Variables
    #endregion
	#region No Key
    /// <summary>
    /// Does nothing for any dataSourceName; no column in this table is marked IsPrimary or
    /// IsIdentity.
    /// </summary>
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

		// The account number is the only non-integer column, declared CHAR with 20 as its size;
		// the ColumnNames constants keep these names identical to the ones Columns uses.
		var cols = new ColumnDefinition[]
		{
            new ColumnDefinition(ColumnNames.ACCOUNTNUM, DataType.CHAR, 20){Property="_accountnum",IsPrimary=false,IsIdentity=false },
            new ColumnDefinition(ColumnNames.ACCOUNTTYPE, DataType.INTEGER){Property="_accounttype",IsPrimary=false,IsIdentity=false },
            new ColumnDefinition(ColumnNames.NONISSUE, DataType.INTEGER){Property="_nonissue",IsPrimary=false,IsIdentity=false }
        };

		// Left empty, so unlike ppocrwkst this table defines no index, not even on accountnum.
		var idxs = new IndexDefinition[]
		{
		};

        // Placed in DbSpace.DRANEREL, the same space as ppocrwkst, and owned by schema "dranerel".
		return new TableDefinition("ppsmsaccounts", cols, idxs, DbSpace.DRANEREL, typeof(ppsmsaccounts), schemaName: "dranerel");

	}

	#endregion

}
#endregion
#endregion
}
