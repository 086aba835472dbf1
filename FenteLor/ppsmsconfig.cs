/*
 * Maps rows of the ppsmsconfig table onto six long fields, each exposed as a property whose setter
 * passes the field, the value and the column name to setFieldIfDifferent. initTableDef builds the
 * one static TableDefinition when the type is initialized. GetTableDefinition returns it, and each
 * IntegerColumn in Columns is created against it, so the object, its columns and its schema all
 * refer to the same definition. InitializeColumns registers a lambda that binds every field by
 * reference to its column. There is no key column and no index.
 */
using System;
using System.IO;
using Meldanix.Data;
namespace FenteLor
{
#region ppsmsconfig
#region ppsmsconfig definition
[Serializable()]
public sealed partial class ppsmsconfig : DataObject {
    private long _headeritnum;
    private long _exceptionitnum;
    private long _traileritnum;
    private long _pniitnum;
    private long _pnithreshold;
    private long _flags;
    /// <summary>
    /// Cached on the first read of TableName; it holds the type name "ppsmsconfig", matching the
    /// table name passed to TableDefinition.
    /// </summary>
    private static string _tableName;

    protected internal override TableDefinition GetTableDefinition()
    {
        return _tableDef;
    }
    
#region Props
    public long headeritnum
    {
        
        get {
            return _headeritnum;
        }

        set {
            setFieldIfDifferent(ref _headeritnum, value, "headeritnum");
        }
    }

    public long exceptionitnum
    {
        
        get {
            return _exceptionitnum;
        }

        set {
            setFieldIfDifferent(ref _exceptionitnum, value, "exceptionitnum");
        }
    }

    public long traileritnum
    {
        
        get {
            return _traileritnum;
        }

        set {
            setFieldIfDifferent(ref _traileritnum, value, "traileritnum");
        }
    }

    public long pniitnum
    {
        
        get {
            return _pniitnum;
        }

        set {
            setFieldIfDifferent(ref _pniitnum, value, "pniitnum");
        }
    }

    public long pnithreshold
    {
        
        get {
            return _pnithreshold;
        }

        set {
            setFieldIfDifferent(ref _pnithreshold, value, "pnithreshold");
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
            if (_tableName == null) _tableName = typeof(ppsmsconfig).Name;
            return _tableName;
        }
    }

    #endregion

    #region Column Definition
	public static class Columns {
        public static readonly IntegerColumn HEADERITNUM = 
            DatabaseColumn.Create<IntegerColumn>(ColumnNames.HEADERITNUM, _tableDef);
        public static readonly IntegerColumn EXCEPTIONITNUM = 
            DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXCEPTIONITNUM, _tableDef);
        public static readonly IntegerColumn TRAILERITNUM = 
            DatabaseColumn.Create<IntegerColumn>(ColumnNames.TRAILERITNUM, _tableDef);
        public static readonly IntegerColumn PNIITNUM = 
            DatabaseColumn.Create<IntegerColumn>(ColumnNames.PNIITNUM, _tableDef);
        public static readonly IntegerColumn PNITHRESHOLD = 
            DatabaseColumn.Create<IntegerColumn>(ColumnNames.PNITHRESHOLD, _tableDef);
        public static readonly IntegerColumn FLAGS = 
            DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
        /// <summary>
        /// Lists the six columns in declaration order and must follow them, since the static
        /// initializers of Columns run top to bottom and an earlier position would see null
        /// columns.
        /// </summary>
        public static readonly AllColumns All = 
            DatabaseColumn.Create(HEADERITNUM, EXCEPTIONITNUM, TRAILERITNUM, PNIITNUM, PNITHRESHOLD, FLAGS);
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
        builder.SetMapAction((IDataObjectMapper objectMapper) =>
        {
	        // Each MapColumn call pairs a field with the column of the same name; adding a column
	        // means adding a field, a property, a ColumnNames constant, a Columns entry, a line
	        // here and a ColumnDefinition in initTableDef.
	        objectMapper.MapColumn(ref _headeritnum, Columns.HEADERITNUM);
	        objectMapper.MapColumn(ref _exceptionitnum, Columns.EXCEPTIONITNUM);
	        objectMapper.MapColumn(ref _traileritnum, Columns.TRAILERITNUM);
	        objectMapper.MapColumn(ref _pniitnum, Columns.PNIITNUM);
	        objectMapper.MapColumn(ref _pnithreshold, Columns.PNITHRESHOLD);
	        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
        });
    }

	public static class ColumnNames
	{
		/// <summary>
		/// Constants are compile-time values, so Columns and initTableDef can use them during
		/// static initialization without any ordering concern.
		/// </summary>
		public const string HEADERITNUM = "headeritnum";
		public const string EXCEPTIONITNUM = "exceptionitnum";
		public const string TRAILERITNUM = "traileritnum";
		public const string PNIITNUM = "pniitnum";
		public const string PNITHRESHOLD = "pnithreshold";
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

		// All six are INTEGER with IsPrimary and IsIdentity false, matching the long fields; the
		// Property strings spell the private field names and are not checked by the compiler, so a
		// field rename leaves them stale.
		var cols = new ColumnDefinition[]
		{
            new ColumnDefinition(ColumnNames.HEADERITNUM, DataType.INTEGER){Property="_headeritnum",IsPrimary=false,IsIdentity=false },
            new ColumnDefinition(ColumnNames.EXCEPTIONITNUM, DataType.INTEGER){Property="_exceptionitnum",IsPrimary=false,IsIdentity=false },
            new ColumnDefinition(ColumnNames.TRAILERITNUM, DataType.INTEGER){Property="_traileritnum",IsPrimary=false,IsIdentity=false },
            new ColumnDefinition(ColumnNames.PNIITNUM, DataType.INTEGER){Property="_pniitnum",IsPrimary=false,IsIdentity=false },
            new ColumnDefinition(ColumnNames.PNITHRESHOLD, DataType.INTEGER){Property="_pnithreshold",IsPrimary=false,IsIdentity=false },
            new ColumnDefinition(ColumnNames.FLAGS, DataType.INTEGER){Property="_flags",IsPrimary=false,IsIdentity=false }
        };

		// Empty, so ppsmsconfig gets no index at all.
		var idxs = new IndexDefinition[]
		{
		};

        // Stored in DbSpace.NORLOGPAGEIDX rather than DRANEREL, while the schema owner is still "dranerel".
		return new TableDefinition("ppsmsconfig", cols, idxs, DbSpace.NORLOGPAGEIDX, typeof(ppsmsconfig), schemaName: "dranerel");

	}

	#endregion

}
#endregion
#endregion
}
