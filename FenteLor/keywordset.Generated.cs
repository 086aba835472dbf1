/*
 * Maps rows of the keywordset table onto a DataObject with seventeen columns and fills in its own
 * primary key. When the type is initialized, initTableDef builds one shared TableDefinition; the
 * nested Columns class makes typed handles from it, and InitializeColumns binds each backing field
 * to its handle, so loads bypass change tracking. Public setters go through setFieldIfDifferent.
 * When SetMaxnumKey runs, it fills keysettablenum from KeyGenerator if it is still 0 and leaves
 * any other value alone, so a generated key is recorded as a change.
 */
using System;


using FenteLor.Common;

using Meldanix.Data;


namespace FenteLor
{
  /// <summary>
  /// Serialization covers the instance fields; the static definition and the name cache are not
  /// part of an instance.
  /// </summary>
  [Serializable]
  public sealed class keywordset
      : DataObject
  {
    /// <summary>
    /// Primary key field. 0 means no key yet, which is the value SetMaxnumKey tests for.
    /// </summary>
    private long _keysettablenum;
    /// <summary>
    /// String fields start at Default.ONBASE_DEFAULT_STRING rather than null, so unset text columns
    /// are written with that default instead of null.
    /// </summary>
    private string _keysetname = Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// These integer columns are held as long and start at 0, so an unset one is saved as 0. The
    /// code gives them no narrower range.
    /// </summary>
    private long _tablecreated;
    private long _updatekeyset;
    private long _updatekeysetdocs;
    private long _removeunusedkeyset;
    private long _iskeytypegroup;
    private long _flags;
    /// <summary>
    /// This class checks no length: autonamestring is declared as Char 150 in initTableDef, but the
    /// setter accepts any string.
    /// </summary>
    private string _autonamestring = Default.ONBASE_DEFAULT_STRING;
    private long _vbscriptnum;
    private string _selectstring = Default.ONBASE_DEFAULT_STRING;
    private string _connectstring = Default.ONBASE_DEFAULT_STRING;
    private long _keywordsettype;
    private long _unityopernum;
    /// <summary>
    /// filterid is an ordinary integer column; no index or key rule in this file refers to it.
    /// </summary>
    private long _filterid;
    private string _initvectordata = Default.ONBASE_DEFAULT_STRING;
    private long _cryptotype;

    /// <summary>
    /// Returns the one static definition shared by every instance.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition() => _tableDef;

    public static class Columns
    {
      /// <summary>
      /// Columns reads _tableDef, so initTableDef must use literal names and never refer to
      /// Columns, or a column would see a null table definition during static setup.
      /// </summary>
      public static readonly IntegerColumn KEYSETTABLENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYSETTABLENUM, _tableDef);
      /// <summary>
      /// Fixed-length text columns use CharColumn and the long selectstring uses VarcharColumn,
      /// matching DataType.Char and DataType.String in initTableDef.
      /// </summary>
      public static readonly CharColumn KEYSETNAME = Meldanix.Data.DatabaseColumn.Create<CharColumn>(ColumnNames.KEYSETNAME, _tableDef);
      public static readonly IntegerColumn TABLECREATED = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.TABLECREATED, _tableDef);
      public static readonly IntegerColumn UPDATEKEYSET = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.UPDATEKEYSET, _tableDef);
      public static readonly IntegerColumn UPDATEKEYSETDOCS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.UPDATEKEYSETDOCS, _tableDef);
      public static readonly IntegerColumn REMOVEUNUSEDKEYSET = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.REMOVEUNUSEDKEYSET, _tableDef);
      public static readonly IntegerColumn ISKEYTYPEGROUP = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.ISKEYTYPEGROUP, _tableDef);
      public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
      public static readonly CharColumn AUTONAMESTRING = Meldanix.Data.DatabaseColumn.Create<CharColumn>(ColumnNames.AUTONAMESTRING, _tableDef);
      public static readonly IntegerColumn VBSCRIPTNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.VBSCRIPTNUM, _tableDef);
      public static readonly VarcharColumn SELECTSTRING = Meldanix.Data.DatabaseColumn.Create<VarcharColumn>(ColumnNames.SELECTSTRING, _tableDef);
      public static readonly CharColumn CONNECTSTRING = Meldanix.Data.DatabaseColumn.Create<CharColumn>(ColumnNames.CONNECTSTRING, _tableDef);
      public static readonly IntegerColumn KEYWORDSETTYPE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYWORDSETTYPE, _tableDef);
      public static readonly IntegerColumn UNITYOPERNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.UNITYOPERNUM, _tableDef);
      public static readonly IntegerColumn FILTERID = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.FILTERID, _tableDef);
      public static readonly CharColumn INITVECTORDATA = Meldanix.Data.DatabaseColumn.Create<CharColumn>(ColumnNames.INITVECTORDATA, _tableDef);
      public static readonly IntegerColumn CRYPTOTYPE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.CRYPTOTYPE, _tableDef);

      /// <summary>
      /// All holds the seventeen handles in the order of initTableDef. A new column is missing from
      /// All until it is added here.
      /// </summary>
      public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] {
                KEYSETTABLENUM,
                KEYSETNAME,
                TABLECREATED,
                UPDATEKEYSET,
                UPDATEKEYSETDOCS,
                REMOVEUNUSEDKEYSET,
                ISKEYTYPEGROUP,
                FLAGS,
                AUTONAMESTRING,
                VBSCRIPTNUM,
                SELECTSTRING,
                CONNECTSTRING,
                KEYWORDSETTYPE,
                UNITYOPERNUM,
                FILTERID,
                INITVECTORDATA,
                CRYPTOTYPE
              });
    }
  
    /// <summary>
    /// Compile-time names used by Columns. initTableDef spells the same names as literals, so the
    /// two must change together.
    /// </summary>
    public static class ColumnNames
    {
      public const string KEYSETTABLENUM = "keysettablenum";
      public const string KEYSETNAME = "keysetname";
      public const string TABLECREATED = "tablecreated";
      public const string UPDATEKEYSET = "updatekeyset";
      public const string UPDATEKEYSETDOCS = "updatekeysetdocs";
      public const string REMOVEUNUSEDKEYSET = "removeunusedkeyset";
      public const string ISKEYTYPEGROUP = "iskeytypegroup";
      public const string FLAGS = "flags";
      public const string AUTONAMESTRING = "autonamestring";
      public const string VBSCRIPTNUM = "vbscriptnum";
      public const string SELECTSTRING = "selectstring";
      public const string CONNECTSTRING = "connectstring";
      public const string KEYWORDSETTYPE = "keywordsettype";
      public const string UNITYOPERNUM = "unityopernum";
      public const string FILTERID = "filterid";
      public const string INITVECTORDATA = "initvectordata";
      public const string CRYPTOTYPE = "cryptotype";
    }

    /// <summary>
    /// Reads and writes the primary key. SetMaxnumKey also assigns it through this property.
    /// </summary>
    public  long keysettablenum
    {
      get 
      {
        return _keysettablenum;
      }
      set
      {  
          // Setting a non-zero value here before saving stops SetMaxnumKey from generating a key.
          setFieldIfDifferent<long>(ref _keysettablenum, value, nameof(keysettablenum));
      }
    }

    /// <summary>
    /// keysetname is declared Char 80 and has no index, so as far as this definition goes, two rows
    /// may share a name.
    /// </summary>
    public  string keysetname
    {
      get 
      {
        return _keysetname;
      }
      set
      {  
          setFieldIfDifferent<string>(ref _keysetname, value, nameof(keysetname));
      }
    }

    public  long tablecreated
    {
      get 
      {
        return _tablecreated;
      }
      set
      {  
          // Like every setter in this class, this one goes through setFieldIfDifferent, so
          // assigning the value already held changes nothing.
          setFieldIfDifferent<long>(ref _tablecreated, value, nameof(tablecreated));
      }
    }

    public  long updatekeyset
    {
      get 
      {
        return _updatekeyset;
      }
      set
      {  
          setFieldIfDifferent<long>(ref _updatekeyset, value, nameof(updatekeyset));
      }
    }

    public  long updatekeysetdocs
    {
      get 
      {
        return _updatekeysetdocs;
      }
      set
      {  
          setFieldIfDifferent<long>(ref _updatekeysetdocs, value, nameof(updatekeysetdocs));
      }
    }

    public  long removeunusedkeyset
    {
      get 
      {
        return _removeunusedkeyset;
      }
      set
      {  
          setFieldIfDifferent<long>(ref _removeunusedkeyset, value, nameof(removeunusedkeyset));
      }
    }

    public  long iskeytypegroup
    {
      get 
      {
        return _iskeytypegroup;
      }
      set
      {  
          setFieldIfDifferent<long>(ref _iskeytypegroup, value, nameof(iskeytypegroup));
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

    public  string autonamestring
    {
      get 
      {
        return _autonamestring;
      }
      set
      {  
          setFieldIfDifferent<string>(ref _autonamestring, value, nameof(autonamestring));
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

    /// <summary>
    /// selectstring is declared as String 64000, the only variable-length text column;
    /// connectstring and initvectordata use fixed Char lengths of 512 and 255.
    /// </summary>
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

    public  long keywordsettype
    {
      get 
      {
        return _keywordsettype;
      }
      set
      {  
          setFieldIfDifferent<long>(ref _keywordsettype, value, nameof(keywordsettype));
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

    public  long filterid
    {
      get 
      {
        return _filterid;
      }
      set
      {  
          setFieldIfDifferent<long>(ref _filterid, value, nameof(filterid));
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
    /// <summary>
    /// Caches the simple class name on first read. The check takes no lock, but racing threads
    /// write the same value.
    /// </summary>
    public static string TableName 
    { 
        get
        {
              // The name is derived from the class and must keep matching the "keywordset" string
              // given to TableDefinition.
              if (_tableName == null)
              {
                  // typeof(keywordset).Name is the name without its namespace, keywordset.
                  _tableName = typeof(keywordset).Name;
              }

              return _tableName;
        }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Mapping by ref fills the backing fields directly on load, skipping setFieldIfDifferent. A
      // column added to initTableDef also needs a MapColumn line here, or it is never read.
      builder.SetMapAction(objectMapper =>
      {
         // The key field is mapped like the others, so a loaded row arrives with its stored key,
         // and a non-zero loaded key is left as is by SetMaxnumKey.
         objectMapper.MapColumn(ref _keysettablenum, Columns.KEYSETTABLENUM);
         objectMapper.MapColumn(ref _keysetname, Columns.KEYSETNAME);
         objectMapper.MapColumn(ref _tablecreated, Columns.TABLECREATED);
         objectMapper.MapColumn(ref _updatekeyset, Columns.UPDATEKEYSET);
         objectMapper.MapColumn(ref _updatekeysetdocs, Columns.UPDATEKEYSETDOCS);
         objectMapper.MapColumn(ref _removeunusedkeyset, Columns.REMOVEUNUSEDKEYSET);
         objectMapper.MapColumn(ref _iskeytypegroup, Columns.ISKEYTYPEGROUP);
         objectMapper.MapColumn(ref _flags, Columns.FLAGS);
         objectMapper.MapColumn(ref _autonamestring, Columns.AUTONAMESTRING);
         objectMapper.MapColumn(ref _vbscriptnum, Columns.VBSCRIPTNUM);
         objectMapper.MapColumn(ref _selectstring, Columns.SELECTSTRING);
         objectMapper.MapColumn(ref _connectstring, Columns.CONNECTSTRING);
         objectMapper.MapColumn(ref _keywordsettype, Columns.KEYWORDSETTYPE);
         objectMapper.MapColumn(ref _unityopernum, Columns.UNITYOPERNUM);
         objectMapper.MapColumn(ref _filterid, Columns.FILTERID);
         objectMapper.MapColumn(ref _initvectordata, Columns.INITVECTORDATA);
         objectMapper.MapColumn(ref _cryptotype, Columns.CRYPTOTYPE);
      });
    }

    /// <summary>
    /// Any non-zero keysettablenum is taken as final. A caller that sets its own key skips
    /// generation, so that key must not collide with existing rows, because the unique keywordset1
    /// index rejects duplicates.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {    
            // Example: a new keywordset has keysettablenum 0, so the first call assigns a
            // generated key. A second call, or a call on a loaded row with key 42, sees a non-zero
            // value and does nothing. A negative key also counts as set.
            if (keysettablenum == 0) 
                    {
                        // The assignment goes through the property, so setFieldIfDifferent records
                        // the new key as a change. dataSourceName is passed straight to
                        // KeyGenerator along with LegacyKeys.KeySet; if that call throws, the
                        // assignment does not happen and the key stays 0.
                        keysettablenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.KeySet);
                    }
    }
    
    public override bool UseNonStandardKeyGeneration
    {
        get { return false; }
    }
        

    /// <summary>
    /// Set once by the static initializer when the type is first used. Columns and
    /// GetTableDefinition both read this object, so it must exist before any column handle is
    /// created.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    /// <summary>
    /// Builds the definition from literals: seventeen columns in field order, one unique index and
    /// the table settings. It runs from the _tableDef initializer.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      // Property must equal the backing field's name, so renaming a field needs its literal
      // changed too. keysettablenum is the only column with a non-zero MaxNumKey, and it is the
      // column SetMaxnumKey fills. The text lengths are 80, 150, 64000, 512 and 255.
      ColumnDefinition[] cols = new ColumnDefinition[]
      {
        new ColumnDefinition("keysettablenum", DataType.Integer) {Property="_keysettablenum",IsPrimary=true,IsIdentity=false,MaxNumKey=51},
        new ColumnDefinition("keysetname", DataType.Char, 80) {Property="_keysetname",IsPrimary=false,IsIdentity=false,MaxNumKey=0},
        new ColumnDefinition("tablecreated", DataType.Integer) {Property="_tablecreated",IsPrimary=false,IsIdentity=false,MaxNumKey=0},
        new ColumnDefinition("updatekeyset", DataType.Integer) {Property="_updatekeyset",IsPrimary=false,IsIdentity=false,MaxNumKey=0},
        new ColumnDefinition("updatekeysetdocs", DataType.Integer) {Property="_updatekeysetdocs",IsPrimary=false,IsIdentity=false,MaxNumKey=0},
        new ColumnDefinition("removeunusedkeyset", DataType.Integer) {Property="_removeunusedkeyset",IsPrimary=false,IsIdentity=false,MaxNumKey=0},
        new ColumnDefinition("iskeytypegroup", DataType.Integer) {Property="_iskeytypegroup",IsPrimary=false,IsIdentity=false,MaxNumKey=0},
        new ColumnDefinition("flags", DataType.Integer) {Property="_flags",IsPrimary=false,IsIdentity=false,MaxNumKey=0},
        new ColumnDefinition("autonamestring", DataType.Char, 150) {Property="_autonamestring",IsPrimary=false,IsIdentity=false,MaxNumKey=0},
        new ColumnDefinition("vbscriptnum", DataType.Integer) {Property="_vbscriptnum",IsPrimary=false,IsIdentity=false,MaxNumKey=0},
        new ColumnDefinition("selectstring", DataType.String, 64000) {Property="_selectstring",IsPrimary=false,IsIdentity=false,MaxNumKey=0},
        new ColumnDefinition("connectstring", DataType.Char, 512) {Property="_connectstring",IsPrimary=false,IsIdentity=false,MaxNumKey=0},
        new ColumnDefinition("keywordsettype", DataType.Integer) {Property="_keywordsettype",IsPrimary=false,IsIdentity=false,MaxNumKey=0},
        new ColumnDefinition("unityopernum", DataType.Integer) {Property="_unityopernum",IsPrimary=false,IsIdentity=false,MaxNumKey=0},
        new ColumnDefinition("filterid", DataType.Integer) {Property="_filterid",IsPrimary=false,IsIdentity=false,MaxNumKey=0},
        new ColumnDefinition("initvectordata", DataType.Char, 255) {Property="_initvectordata",IsPrimary=false,IsIdentity=false,MaxNumKey=0},
        new ColumnDefinition("cryptotype", DataType.Integer) {Property="_cryptotype",IsPrimary=false,IsIdentity=false,MaxNumKey=0}
      };

      // keywordset1 covers only cols[0], which is keysettablenum, so the uniqueness applies to the
      // key and to no other column.
      IndexDefinition[] indexes = new IndexDefinition[] 
      {
        new IndexDefinition("keywordset1", new ColumnDefinition[1]{cols[0]}, DbSpace.Data) { IsUnique = true }
      };

      // The type argument ties this definition back to keywordset. The other arguments give the
      // literal table name, the columns, the indexes and DbSpace.Data, the same value the index
      // uses.
      return new TableDefinition("keywordset", cols, indexes, DbSpace.Data,typeof(keywordset), "dranerel");
    }

    }

}
