/*
 * Maps rows of the ppsmsxlcstate table onto five long fields, each read and written through a
 * property whose setter calls setFieldIfDifferent with the column name. initTableDef builds the
 * static _tableDef once; GetTableDefinition returns it, and every IntegerColumn in Columns is
 * created against it. Because Columns reads _tableDef during its own static initialization,
 * initTableDef has to complete before Columns is first used. InitializeColumns binds each field by
 * reference to the matching column. Like the other tables here, it declares no primary key and no
 * index.
 */
using System;
using System.IO;
using Meldanix.Data;
namespace FenteLor
{
#region ppsmsxlcstate
#region ppsmsxlcstate definition
[Serializable()]
public sealed partial class ppsmsxlcstate : DataObject {
    private long _smsexceptioncode;
    private long _statenum;
    private long _pnicode;
    private long _smsexceptioncat;
    private long _sourceid;
    private static string _tableName;

    protected internal override TableDefinition GetTableDefinition()
    {
        return _tableDef;
    }
    
#region Props
    public long smsexceptioncode
    {
        
        get {
            return _smsexceptioncode;
        }

        set {
            // The name here is a literal that currently equals ColumnNames.SMSEXCEPTIONCODE;
            // changing the column name means editing it separately.
            setFieldIfDifferent(ref _smsexceptioncode, value, "smsexceptioncode");
        }
    }

    public long statenum
    {
        
        get {
            return _statenum;
        }

        set {
            setFieldIfDifferent(ref _statenum, value, "statenum");
        }
    }

    public long pnicode
    {
        
        get {
            return _pnicode;
        }

        set {
            setFieldIfDifferent(ref _pnicode, value, "pnicode");
        }
    }

    public long smsexceptioncat
    {
        
        get {
            return _smsexceptioncat;
        }

        set {
            setFieldIfDifferent(ref _smsexceptioncat, value, "smsexceptioncat");
        }
    }

    public long sourceid
    {
        
        get {
            return _sourceid;
        }

        set {
            setFieldIfDifferent(ref _sourceid, value, "sourceid");
        }
    }

    

    public static string TableName
    {
        get
        {
            if (_tableName == null) _tableName = typeof(ppsmsxlcstate).Name;
            return _tableName;
        }
    }

    #endregion

    #region Column Definition
	public static class Columns {
        /// <summary>
        /// Built from the same ColumnNames constant that initTableDef uses for its
        /// ColumnDefinition, which keeps the column object and the schema entry in step.
        /// </summary>
        public static readonly IntegerColumn SMSEXCEPTIONCODE = 
            DatabaseColumn.Create<IntegerColumn>(ColumnNames.SMSEXCEPTIONCODE, _tableDef);
        public static readonly IntegerColumn STATENUM = 
            DatabaseColumn.Create<IntegerColumn>(ColumnNames.STATENUM, _tableDef);
        public static readonly IntegerColumn PNICODE = 
            DatabaseColumn.Create<IntegerColumn>(ColumnNames.PNICODE, _tableDef);
        public static readonly IntegerColumn SMSEXCEPTIONCAT = 
            DatabaseColumn.Create<IntegerColumn>(ColumnNames.SMSEXCEPTIONCAT, _tableDef);
        public static readonly IntegerColumn SOURCEID = 
            DatabaseColumn.Create<IntegerColumn>(ColumnNames.SOURCEID, _tableDef);
        /// <summary>
        /// Holds the five columns in declaration order and sits last, because static fields in
        /// Columns initialize top to bottom.
        /// </summary>
        public static readonly AllColumns All = 
            DatabaseColumn.Create(SMSEXCEPTIONCODE, STATENUM, PNICODE, SMSEXCEPTIONCAT, SOURCEID);
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
        builder.SetMapAction((IDataObjectMapper objectMapper) =>
        {
	        // The ref arguments hand the mapper the instance fields themselves, so any write
	        // through them goes straight to the field without passing through the property
	        // setters.
	        objectMapper.MapColumn(ref _smsexceptioncode, Columns.SMSEXCEPTIONCODE);
	        objectMapper.MapColumn(ref _statenum, Columns.STATENUM);
	        objectMapper.MapColumn(ref _pnicode, Columns.PNICODE);
	        objectMapper.MapColumn(ref _smsexceptioncat, Columns.SMSEXCEPTIONCAT);
	        objectMapper.MapColumn(ref _sourceid, Columns.SOURCEID);
        });
    }

	public static class ColumnNames
	{
		public const string SMSEXCEPTIONCODE = "smsexceptioncode";
		public const string STATENUM = "statenum";
		public const string PNICODE = "pnicode";
		public const string SMSEXCEPTIONCAT = "smsexceptioncat";
		public const string SOURCEID = "sourceid";
	}

	#endregion
    #region Base Column Variables
    #endregion
	#region No Key
    /// <summary>
    /// Empty for any dataSourceName, matching the absence of a key: all five ColumnDefinitions have
    /// IsPrimary and IsIdentity set to false.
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

		// Five INTEGER columns in the same order as the fields, the Columns entries and the
		// MapColumn calls; no column is sized or marked as a key.
		var cols = new ColumnDefinition[]
		{
            new ColumnDefinition(ColumnNames.SMSEXCEPTIONCODE, DataType.INTEGER){Property="_smsexceptioncode",IsPrimary=false,IsIdentity=false },
            new ColumnDefinition(ColumnNames.STATENUM, DataType.INTEGER){Property="_statenum",IsPrimary=false,IsIdentity=false },
            new ColumnDefinition(ColumnNames.PNICODE, DataType.INTEGER){Property="_pnicode",IsPrimary=false,IsIdentity=false },
            new ColumnDefinition(ColumnNames.SMSEXCEPTIONCAT, DataType.INTEGER){Property="_smsexceptioncat",IsPrimary=false,IsIdentity=false },
            new ColumnDefinition(ColumnNames.SOURCEID, DataType.INTEGER){Property="_sourceid",IsPrimary=false,IsIdentity=false }
        };

		// No entries, so this table has no index, like ppsmsaccounts and ppsmsconfig.
		var idxs = new IndexDefinition[]
		{
		};

        // Uses DbSpace.NORLOGPAGEIDX like ppsmsconfig, not DRANEREL like the accounts and heartbeat
        // tables.
		return new TableDefinition("ppsmsxlcstate", cols, idxs, DbSpace.NORLOGPAGEIDX, typeof(ppsmsxlcstate), schemaName: "dranerel");

	}

	#endregion

}
#endregion
#endregion
}
