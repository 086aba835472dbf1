/*
 * Maps rows of the keyworddataset table onto a DataObject with nine columns. When the type is
 * initialized, initTableDef builds one shared TableDefinition, and the nested Columns class
 * creates typed column handles against it by name. InitializeColumns binds each backing field to
 * its handle, so loads fill fields directly, while the public setters route through
 * setFieldIfDifferent. SetMaxnumKey does nothing, so keytypenum, the primary column, comes from
 * the caller.
 */
using System;


using FenteLor.Common;

using Meldanix.Data;


namespace FenteLor
{
  /// <summary>
  /// Serialization covers the instance fields; the static table definition and the cached table
  /// name belong to the type, not to an instance.
  /// </summary>
  [Serializable]
  public sealed class keyworddataset
      : DataObject
  {
    /// <summary>
    /// Backing field for the primary column. It stays 0 until a caller or a load sets it, because
    /// no key is generated for this type.
    /// </summary>
    private long _keytypenum;
    private long _vbscriptnum;
    /// <summary>
    /// String fields start at Default.ONBASE_DEFAULT_STRING rather than null, so a new row writes
    /// that default to every text column nobody set.
    /// </summary>
    private string _selectstring = Default.ONBASE_DEFAULT_STRING;
    private string _connectstring = Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// Integer columns are held as long and start at 0, so an unset one is saved as 0.
    /// </summary>
    private long _keyworddatasettype;
    private long _unityopernum;
    private long _flags;
    private string _initvectordata = Default.ONBASE_DEFAULT_STRING;
    private long _cryptotype;

    /// <summary>
    /// Every instance returns the same static definition built by initTableDef.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition() => _tableDef;

    public static class Columns
    {
      /// <summary>
      /// Columns reads _tableDef, so initTableDef must build its definitions from plain strings and
      /// never touch Columns. Doing so would let a column be created against a table definition
      /// that is still null.
      /// </summary>
      public static readonly IntegerColumn KEYTYPENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYTYPENUM, _tableDef);
      /// <summary>
      /// Each handle's column class follows the DataType in initTableDef: Integer becomes
      /// IntegerColumn, String becomes VarcharColumn and Char becomes CharColumn. Changing a
      /// column's type needs both places changed.
      /// </summary>
      public static readonly IntegerColumn VBSCRIPTNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.VBSCRIPTNUM, _tableDef);
      public static readonly VarcharColumn SELECTSTRING = Meldanix.Data.DatabaseColumn.Create<VarcharColumn>(ColumnNames.SELECTSTRING, _tableDef);
      public static readonly CharColumn CONNECTSTRING = Meldanix.Data.DatabaseColumn.Create<CharColumn>(ColumnNames.CONNECTSTRING, _tableDef);
      public static readonly IntegerColumn KEYWORDDATASETTYPE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYWORDDATASETTYPE, _tableDef);
      public static readonly IntegerColumn UNITYOPERNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.UNITYOPERNUM, _tableDef);
      public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
      public static readonly CharColumn INITVECTORDATA = Meldanix.Data.DatabaseColumn.Create<CharColumn>(ColumnNames.INITVECTORDATA, _tableDef);
      public static readonly IntegerColumn CRYPTOTYPE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.CRYPTOTYPE, _tableDef);

      /// <summary>
      /// All lists the nine handles in the same order as initTableDef and ColumnNames. A column
      /// added elsewhere is left out of All until it is listed here.
      /// </summary>
      public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] {
                KEYTYPENUM,
                VBSCRIPTNUM,
                SELECTSTRING,
                CONNECTSTRING,
                KEYWORDDATASETTYPE,
                UNITYOPERNUM,
                FLAGS,
                INITVECTORDATA,
                CRYPTOTYPE
              });
    }
  
    /// <summary>
    /// These are compile-time constants, so Columns can use them without depending on static
    /// initialization order. initTableDef repeats the same names as literals, so a rename must
    /// touch both.
    /// </summary>
    public static class ColumnNames
    {
      public const string KEYTYPENUM = "keytypenum";
      public const string VBSCRIPTNUM = "vbscriptnum";
      public const string SELECTSTRING = "selectstring";
      public const string CONNECTSTRING = "connectstring";
      public const string KEYWORDDATASETTYPE = "keyworddatasettype";
      public const string UNITYOPERNUM = "unityopernum";
      public const string FLAGS = "flags";
      public const string INITVECTORDATA = "initvectordata";
      public const string CRYPTOTYPE = "cryptotype";
    }

    public  long keytypenum
    {
      get 
      {
        return _keytypenum;
      }
      set
      {  
          // Setters use setFieldIfDifferent, so writing the same value does not mark the row as
          // changed.
          setFieldIfDifferent<long>(ref _keytypenum, value, nameof(keytypenum));
      }
    }

    public  long vbscriptnum
    {
      get 
      {
        return _vbscriptnum;
      }
      set
      {  
          setFieldIfDifferent<long>(ref _vbscriptnum, value, nameof(vbscriptnum));
      }
    }

    public  string selectstring
    {
      get 
      {
        return _selectstring;
      }
      set
      {  
          setFieldIfDifferent<string>(ref _selectstring, value, nameof(selectstring));
      }
    }

    public  string connectstring
    {
      get 
      {
        return _connectstring;
      }
      set
      {  
          setFieldIfDifferent<string>(ref _connectstring, value, nameof(connectstring));
      }
    }

    public  long keyworddatasettype
    {
      get 
      {
        return _keyworddatasettype;
      }
      set
      {  
          setFieldIfDifferent<long>(ref _keyworddatasettype, value, nameof(keyworddatasettype));
      }
    }

    public  long unityopernum
    {
      get 
      {
        return _unityopernum;
      }
      set
      {  
          setFieldIfDifferent<long>(ref _unityopernum, value, nameof(unityopernum));
      }
    }

    public  long flags
    {
      get 
      {
        return _flags;
      }
      set
      {  
          setFieldIfDifferent<long>(ref _flags, value, nameof(flags));
      }
    }

    public  string initvectordata
    {
      get 
      {
        return _initvectordata;
      }
      set
      {  
          setFieldIfDifferent<string>(ref _initvectordata, value, nameof(initvectordata));
      }
    }

    public  long cryptotype
    {
      get 
      {
        return _cryptotype;
      }
      set
      {  
          setFieldIfDifferent<long>(ref _cryptotype, value, nameof(cryptotype));
      }
    }

    private static string _tableName = null;
    public static string TableName 
    { 
        get
        {
              // The name is taken from the class, so it only matches the "keyworddataset" table
              // while the two names stay equal.
              if (_tableName == null)
              {
                  // typeof(...).Name gives the simple class name without its namespace, here
                  // keyworddataset.
                  _tableName = typeof(keyworddataset).Name;
              }

              return _tableName;
        }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Each field is mapped by ref, so loading a row writes straight into the backing fields.
      // This bypasses setFieldIfDifferent, so a load is not seen as a change. Every column in
      // initTableDef needs a line here.
      builder.SetMapAction(objectMapper =>
      {
         // Each MapColumn pairs a field with the handle of the same column. The field's type
         // agrees with the handle's kind: long for integer columns and string for text columns.
         objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
         objectMapper.MapColumn(ref _vbscriptnum, Columns.VBSCRIPTNUM);
         objectMapper.MapColumn(ref _selectstring, Columns.SELECTSTRING);
         objectMapper.MapColumn(ref _connectstring, Columns.CONNECTSTRING);
         objectMapper.MapColumn(ref _keyworddatasettype, Columns.KEYWORDDATASETTYPE);
         objectMapper.MapColumn(ref _unityopernum, Columns.UNITYOPERNUM);
         objectMapper.MapColumn(ref _flags, Columns.FLAGS);
         objectMapper.MapColumn(ref _initvectordata, Columns.INITVECTORDATA);
         objectMapper.MapColumn(ref _cryptotype, Columns.CRYPTOTYPE);
      });
    }

    /// <summary>
    /// Empty, so no key is generated for a keyword data set. keytypenum, the primary column, must
    /// be set by the caller before saving, or it is stored as 0.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {    
    
    }
    
    public override bool UseNonStandardKeyGeneration
    {
        get { return false; }
    }
        

    /// <summary>
    /// Set by the static initializer when the type is first used. Columns and GetTableDefinition
    /// both read this one object.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    /// <summary>
    /// Builds the definition from literals only: nine columns in field order, one index and the
    /// table settings. It runs once, from the _tableDef initializer.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      // Property holds the backing field's name as a string, so renaming a field needs the
      // matching literal changed. The lengths are 64000 for selectstring, 512 for connectstring
      // and 255 for initvectordata. MaxNumKey is 0 everywhere, in line with the empty
      // SetMaxnumKey.
      ColumnDefinition[] cols = new ColumnDefinition[]
      {
        new ColumnDefinition("keytypenum", DataType.Integer) {Property="_keytypenum",IsPrimary=true,IsIdentity=false,MaxNumKey=0},
        new ColumnDefinition("vbscriptnum", DataType.Integer) {Property="_vbscriptnum",IsPrimary=false,IsIdentity=false,MaxNumKey=0},
        new ColumnDefinition("selectstring", DataType.String, 64000) {Property="_selectstring",IsPrimary=false,IsIdentity=false,MaxNumKey=0},
        new ColumnDefinition("connectstring", DataType.Char, 512) {Property="_connectstring",IsPrimary=false,IsIdentity=false,MaxNumKey=0},
        new ColumnDefinition("keyworddatasettype", DataType.Integer) {Property="_keyworddatasettype",IsPrimary=false,IsIdentity=false,MaxNumKey=0},
        new ColumnDefinition("unityopernum", DataType.Integer) {Property="_unityopernum",IsPrimary=false,IsIdentity=false,MaxNumKey=0},
        new ColumnDefinition("flags", DataType.Integer) {Property="_flags",IsPrimary=false,IsIdentity=false,MaxNumKey=0},
        new ColumnDefinition("initvectordata", DataType.Char, 255) {Property="_initvectordata",IsPrimary=false,IsIdentity=false,MaxNumKey=0},
        new ColumnDefinition("cryptotype", DataType.Integer) {Property="_cryptotype",IsPrimary=false,IsIdentity=false,MaxNumKey=0}
      };

      // The one index, keyworddataset1, covers only cols[0], which is keytypenum, and it sets no
      // IsUnique flag.
      IndexDefinition[] indexes = new IndexDefinition[] 
      {
        new IndexDefinition("keyworddataset1", new ColumnDefinition[1]{cols[0]}, DbSpace.Data)
      };

      // The table name passed here is a literal, separate from TableName. The type argument ties
      // the definition back to keyworddataset.
      return new TableDefinition("keyworddataset", cols, indexes, DbSpace.Data,typeof(keyworddataset), "dranerel");
    }

    }

}
