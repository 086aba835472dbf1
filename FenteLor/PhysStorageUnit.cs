using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
  /// <summary>
  /// Class representing the table physstorageunit of the database
  /// </summary>
  #pragma warning disable 1591
  [Serializable()]
  public sealed class physstorageunit : DataObject
  {
    #region Table Definition
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }
    #endregion
    #region Table Member Variables and Accessors
    /// <summary>
    /// Numeric fields have no initializer, so they start at 0. An unloaded row therefore reads as
    /// storage number 0 and port 0.
    /// </summary>
    private long _storagenum;
    public long storagenum
    {
      get
      {
        return _storagenum;
      }
      set
      {
        // The name argument must equal the column name "storagenum"; it is a plain string and is
        // not checked when compiling.
        setFieldIfDifferent<long>(ref _storagenum, value, "storagenum");
      }
    }
    /// <summary>
    /// copynumber is still defined, mapped and listed in Columns.All even though its column comment
    /// calls it no longer used. Removing it here would change the column set this class expects.
    /// </summary>
    private long _copynumber;
    public long copynumber
    {
      get
      {
        return _copynumber;
      }
      set
      {
        setFieldIfDifferent<long>(ref _copynumber, value, "copynumber");
      }
    }
    /// <summary>
    /// basepath and extserveraddr allow 255 characters each, the longest text columns in this
    /// table.
    /// </summary>
    private string _basepath = Common.Default.ONBASE_DEFAULT_STRING;
    public string basepath
    {
      get
      {
        return _basepath;
      }
      set
      {
        setFieldIfDifferent<string>(ref _basepath, value, "basepath");
      }
    }
    /// <summary>
    /// extservertype is limited to 20 characters.
    /// </summary>
    private string _extservertype = Common.Default.ONBASE_DEFAULT_STRING;
    public string extservertype
    {
      get
      {
        return _extservertype;
      }
      set
      {
        setFieldIfDifferent<string>(ref _extservertype, value, "extservertype");
      }
    }
    private string _extserveraddr = Common.Default.ONBASE_DEFAULT_STRING;
    public string extserveraddr
    {
      get
      {
        return _extserveraddr;
      }
      set
      {
        setFieldIfDifferent<string>(ref _extserveraddr, value, "extserveraddr");
      }
    }
    /// <summary>
    /// The port is kept as a long although valid TCP ports fit in 0 to 65535; no range is enforced
    /// here.
    /// </summary>
    private long _extserverport;
    public long extserverport
    {
      get
      {
        return _extserverport;
      }
      set
      {
        setFieldIfDifferent<long>(ref _extserverport, value, "extserverport");
      }
    }
    /// <summary>
    /// The username and the password columns each allow only 32 characters.
    /// </summary>
    private string _extserverusername = Common.Default.ONBASE_DEFAULT_STRING;
    public string extserverusername
    {
      get
      {
        return _extserverusername;
      }
      set
      {
        setFieldIfDifferent<string>(ref _extserverusername, value, "extserverusername");
      }
    }
    /// <summary>
    /// The password column is plain char_type in the definition and in the mapping, and no
    /// conversion is applied between the field and the column here.
    /// </summary>
    private string _extserveruserpwd = Common.Default.ONBASE_DEFAULT_STRING;
    public string extserveruserpwd
    {
      get
      {
        return _extserveruserpwd;
      }
      set
      {
        setFieldIfDifferent<string>(ref _extserveruserpwd, value, "extserveruserpwd");
      }
    }
    /// <summary>
    /// storagetype is a bare integer with no enum applied in this class, so any long value is
    /// accepted.
    /// </summary>
    private long _storagetype;
    public long storagetype
    {
      get
      {
        return _storagetype;
      }
      set
      {
        setFieldIfDifferent<long>(ref _storagetype, value, "storagetype");
      }
    }
    #endregion
    #region Table Static Property for Name
    private static string _tableName;
    public static string TableName
    {
      get
      {
        // As in the other table, this lazy initialization is unlocked. Concurrent first reads may
        // both write, but they store the same value.
        if( _tableName == null )
        {
          // This is the class name, which matches the "physstorageunit" string in initTableDef
          // only while the two are kept identical.
          _tableName = typeof(physstorageunit).Name;
        }
        return _tableName;
      }
    }
    #endregion
    #region Table Column Mapping
    protected override void InitializeColumns( DatabaseColumnBuilder builder )
    {
      // The mapping order matches the column definitions and Columns.All; keep all three lists in
      // step when adding or removing a column.
      builder.SetMapAction(new Action<IDataObjectMapper>(objectMapper =>
        {
          objectMapper.MapColumn(ref _storagenum, Columns.STORAGENUM);
          objectMapper.MapColumn(ref _copynumber, Columns.COPYNUMBER);
          objectMapper.MapColumn(ref _basepath, Columns.BASEPATH);
          objectMapper.MapColumn(ref _extservertype, Columns.EXTSERVERTYPE);
          objectMapper.MapColumn(ref _extserveraddr, Columns.EXTSERVERADDR);
          objectMapper.MapColumn(ref _extserverport, Columns.EXTSERVERPORT);
          objectMapper.MapColumn(ref _extserverusername, Columns.EXTSERVERUSERNAME);
          objectMapper.MapColumn(ref _extserveruserpwd, Columns.EXTSERVERUSERPWD);
          objectMapper.MapColumn(ref _storagetype, Columns.STORAGETYPE);


        }));
    }
    #endregion
    #region Table Column Definition
    /// <summary> Class holding reference for columns contained within table </summary>
    public static class Columns
    {
      /// <summary> 
      /// Holds the physical storage unit number 
      /// </summary>
      public static readonly IntegerColumn STORAGENUM = DatabaseColumn.Create<IntegerColumn>(nameof(storagenum), _tableDef);
      /// <summary> 
      /// Holds the copy number for the physical storage unit, no longer being used 
      /// </summary>
      public static readonly IntegerColumn COPYNUMBER = DatabaseColumn.Create<IntegerColumn>(nameof(copynumber), _tableDef);
      /// <summary> 
      /// Holds the base path, in storage platform token form 
      /// </summary>
      public static readonly CharColumn BASEPATH = DatabaseColumn.Create<CharColumn>(nameof(basepath), _tableDef);
      /// <summary> 
      /// Used only by a few servers, holds the external server type 
      /// </summary>
      public static readonly CharColumn EXTSERVERTYPE = DatabaseColumn.Create<CharColumn>(nameof(extservertype), _tableDef);
      /// <summary> 
      /// Used only by a few servers, holds the IP address 
      /// </summary>
      public static readonly CharColumn EXTSERVERADDR = DatabaseColumn.Create<CharColumn>(nameof(extserveraddr), _tableDef);
      /// <summary> 
      /// Used only by a few servers, holds the server port 
      /// </summary>
      public static readonly IntegerColumn EXTSERVERPORT = DatabaseColumn.Create<IntegerColumn>(nameof(extserverport), _tableDef);
      /// <summary> 
      /// Used only by a few servers, holds the server username 
      /// </summary>
      public static readonly CharColumn EXTSERVERUSERNAME = DatabaseColumn.Create<CharColumn>(nameof(extserverusername), _tableDef);
      /// <summary> 
      /// Used only by a few servers, holds the password for the server username 
      /// </summary>
      public static readonly CharColumn EXTSERVERUSERPWD = DatabaseColumn.Create<CharColumn>(nameof(extserveruserpwd), _tableDef);
      /// <summary> 
      /// The type of physical storage 
      /// </summary>
      public static readonly IntegerColumn STORAGETYPE = DatabaseColumn.Create<IntegerColumn>(nameof(storagetype), _tableDef);

      /// <summary> All columns defined for the table </summary>
      public static readonly AllColumns All = DatabaseColumn.Create( (IEnumerable<DatabaseColumn>)new DatabaseColumn[]{ STORAGENUM, COPYNUMBER, BASEPATH, EXTSERVERTYPE, EXTSERVERADDR, EXTSERVERPORT, EXTSERVERUSERNAME, EXTSERVERUSERPWD, STORAGETYPE } );
    }
    /// <summary> Class holding the column name strings for columns contained in table </summary>
    public static class ColumnNames
    {
      /// <summary> "Holds the physical storage unit number" </summary>
      public const string STORAGENUM = "storagenum";
      /// <summary> "Holds the copy number for the physical storage unit, no longer being used" </summary>
      public const string COPYNUMBER = "copynumber";
      /// <summary> "Holds the base path, in storage platform token form" </summary>
      public const string BASEPATH = "basepath";
      /// <summary> "Used only by a few servers, holds the external server type" </summary>
      public const string EXTSERVERTYPE = "extservertype";
      /// <summary> "Used only by a few servers, holds the IP address" </summary>
      public const string EXTSERVERADDR = "extserveraddr";
      /// <summary> "Used only by a few servers, holds the server port" </summary>
      public const string EXTSERVERPORT = "extserverport";
      /// <summary> "Used only by a few servers, holds the server username" </summary>
      public const string EXTSERVERUSERNAME = "extserverusername";
      /// <summary> "Used only by a few servers, holds the password for the server username" </summary>
      public const string EXTSERVERUSERPWD = "extserveruserpwd";
      /// <summary> "The type of physical storage" </summary>
      public const string STORAGETYPE = "storagetype";
    }
    #endregion
    /// <summary> Table Definition instance, defined statically </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    #region Key Generation related
    /// <summary>
    /// There is nothing to do: no column is marked primary or identity, and MaxNumKey is 0 for all
    /// of them.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }
    public override bool UseNonStandardKeyGeneration
    {
      get
      {
        return false;
      }
    }
    #endregion
    #region Table definition initialization
    /// <summary> Static Method which initializes the TableDefinition instance </summary>
    /// <returns> The defined TableDefinition instance for this table </returns>
    internal static TableDefinition initTableDef()
    {
      // The integer_type columns are given no length, and only char_type columns carry one. Each
      // Property string must name its backing field exactly.
      ColumnDefinition[] columnDefArray = new ColumnDefinition[]
      {
        new ColumnDefinition( "storagenum", DataType.integer_type ){ Property = "_storagenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition( "copynumber", DataType.integer_type ){ Property = "_copynumber", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition( "basepath", DataType.StringFixedLength, 255L ){ Property = "_basepath", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition( "extservertype", DataType.StringFixedLength, 20L ){ Property = "_extservertype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition( "extserveraddr", DataType.StringFixedLength, 255L ){ Property = "_extserveraddr", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition( "extserverport", DataType.integer_type ){ Property = "_extserverport", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition( "extserverusername", DataType.StringFixedLength, 32L ){ Property = "_extserverusername", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition( "extserveruserpwd", DataType.StringFixedLength, 32L ){ Property = "_extserveruserpwd", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition( "storagetype", DataType.integer_type ){ Property = "_storagetype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
      };

      // No indexes and no primary key are declared, so this layer does not enforce uniqueness of
      // storagenum.
      return new TableDefinition( "physstorageunit", columnDefArray, new IndexDefinition[]{}, DbSpace.Dranerel, typeof(physstorageunit), "dranerel" );
    }
    #endregion
  }
}
