/*
 * Maps one row of the fcmreconbalance table onto a DataObject: seventeen columns keyed by
 * fcreconbalancenum. initTableDef runs once during static setup to fill _tableDef, and the Columns
 * handles, the InitializeColumns mapping and GetTableDefinition all read that one definition. A
 * column change therefore has to be made together in the schema, Columns, ColumnNames, the backing
 * field, its property and the map action. Setters hand each new value and its column name to
 * setFieldIfDifferent. This table and both its indexes go in the secondary storage space, and the
 * second index covers two columns.
 */
using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor {
    [System.Serializable]
    public sealed class fcmreconbalance : DataObject
    {
     /// <summary>
     /// Handle types follow the schema types: CharColumn for charType, CurrencyColumn for the
     /// currencyType balance, DateTimeColumn for the two datetime columns and IntegerColumn for the
     /// rest. They are bound to _tableDef, which is ready before this class is first used because
     /// initTableDef does not read Columns.
     /// </summary>
     public static class Columns {
       public static readonly IntegerColumn FCRECONBALANCENUM = DatabaseColumn.Create<IntegerColumn>("fcreconbalancenum", fcmreconbalance._tableDef);
       public static readonly CharColumn FCTITLE = DatabaseColumn.Create<CharColumn>("fctitle", fcmreconbalance._tableDef);
       public static readonly CharColumn FCACCOUNTCODE = DatabaseColumn.Create<CharColumn>("fcaccountcode", fcmreconbalance._tableDef);
       public static readonly CurrencyColumn FCBALANCE = DatabaseColumn.Create<CurrencyColumn>("fcbalance", fcmreconbalance._tableDef);
       public static readonly DateTimeColumn FCCREATEDDATE = DatabaseColumn.Create<DateTimeColumn>("fccreateddate", fcmreconbalance._tableDef);
       public static readonly IntegerColumn FCCREATEDBY = DatabaseColumn.Create<IntegerColumn>("fccreatedby", fcmreconbalance._tableDef);
       public static readonly IntegerColumn FCPARENTBALANCENUM = DatabaseColumn.Create<IntegerColumn>("fcparentbalancenum", fcmreconbalance._tableDef);
       public static readonly IntegerColumn FCASSOCIATEDTYPEID = DatabaseColumn.Create<IntegerColumn>("fcassociatedtypeid", fcmreconbalance._tableDef);
       public static readonly IntegerColumn FCASSOCIATEDID = DatabaseColumn.Create<IntegerColumn>("fcassociatedid", fcmreconbalance._tableDef);
       public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", fcmreconbalance._tableDef);
       public static readonly IntegerColumn FCSECONDARY = DatabaseColumn.Create<IntegerColumn>("fcsecondary", fcmreconbalance._tableDef);
       public static readonly IntegerColumn FCMANUALEDIT = DatabaseColumn.Create<IntegerColumn>("fcmanualedit", fcmreconbalance._tableDef);
       public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", fcmreconbalance._tableDef);
       public static readonly DateTimeColumn FCLASTUPDATE = DatabaseColumn.Create<DateTimeColumn>("fclastupdate", fcmreconbalance._tableDef);
       public static readonly IntegerColumn FCLASTUPDATEBY = DatabaseColumn.Create<IntegerColumn>("fclastupdateby", fcmreconbalance._tableDef);
       public static readonly IntegerColumn FCCLOSEEVENTNUM = DatabaseColumn.Create<IntegerColumn>("fccloseeventnum", fcmreconbalance._tableDef);
       public static readonly IntegerColumn FCACTIVE = DatabaseColumn.Create<IntegerColumn>("fcactive", fcmreconbalance._tableDef);
       /// <summary>
       /// All lists all seventeen handles in the order the schema defines them.
       /// </summary>
       public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {FCRECONBALANCENUM, FCTITLE, FCACCOUNTCODE, FCBALANCE, FCCREATEDDATE, FCCREATEDBY, FCPARENTBALANCENUM, FCASSOCIATEDTYPEID, FCASSOCIATEDID, FLAGS, FCSECONDARY, FCMANUALEDIT, ITEMNUM, FCLASTUPDATE, FCLASTUPDATEBY, FCCLOSEEVENTNUM, FCACTIVE});
     }

     /// <summary>
     /// Plain string constants for code that needs a column name without the typed handles. Each
     /// must equal the name given in initTableDef and the string passed in the matching setter.
     /// </summary>
     public static class ColumnNames {
       public const string FCRECONBALANCENUM = "fcreconbalancenum";
       public const string FCTITLE = "fctitle";
       public const string FCACCOUNTCODE = "fcaccountcode";
       public const string FCBALANCE = "fcbalance";
       public const string FCCREATEDDATE = "fccreateddate";
       public const string FCCREATEDBY = "fccreatedby";
       public const string FCPARENTBALANCENUM = "fcparentbalancenum";
       public const string FCASSOCIATEDTYPEID = "fcassociatedtypeid";
       public const string FCASSOCIATEDID = "fcassociatedid";
       public const string FLAGS = "flags";
       public const string FCSECONDARY = "fcsecondary";
       public const string FCMANUALEDIT = "fcmanualedit";
       public const string ITEMNUM = "itemnum";
       public const string FCLASTUPDATE = "fclastupdate";
       public const string FCLASTUPDATEBY = "fclastupdateby";
       public const string FCCLOSEEVENTNUM = "fccloseeventnum";
       public const string FCACTIVE = "fcactive";
     }



      /// <summary>
      /// Numbers start at 0, the balance at 0m, strings at the shared default string and both dates
      /// at the shared default DateTime. An unsaved object carries these values until they are set
      /// or mapped.
      /// </summary>
      long _fcreconbalancenum;
      string _fctitle = Default.ONBASE_DEFAULT_STRING;
      string _fcaccountcode = Default.ONBASE_DEFAULT_STRING;
      /// <summary>
      /// Held as decimal to match the currencyType column, so amounts keep exact decimal digits
      /// rather than binary floating-point rounding.
      /// </summary>
      decimal _fcbalance;
      DateTime _fccreateddate = Default.ONBASE_DEFAULT_DATETIME;
      long _fccreatedby;
      long _fcparentbalancenum;
      long _fcassociatedtypeid;
      long _fcassociatedid;
      long _flags;
      long _fcsecondary;
      long _fcmanualedit;
      long _itemnum;
      DateTime _fclastupdate = Default.ONBASE_DEFAULT_DATETIME;
      long _fclastupdateby;
      long _fccloseeventnum;
      long _fcactive;
  
      protected internal override TableDefinition GetTableDefinition () {
        return _tableDef;
      }


      public long fcreconbalancenum {
        get {return _fcreconbalancenum;}
        set {setFieldIfDifferent(ref _fcreconbalancenum, value, "fcreconbalancenum");}
      }
      

      public string fctitle {
        get {return _fctitle;}
        set {setFieldIfDifferent(ref _fctitle, value, "fctitle");}
      }
      

      public string fcaccountcode {
        get {return _fcaccountcode;}
        set {setFieldIfDifferent(ref _fcaccountcode, value, "fcaccountcode");}
      }
      

      public decimal fcbalance {
        get {return _fcbalance;}
        set {setFieldIfDifferent(ref _fcbalance, value, "fcbalance");}
      }
      

      public DateTime fccreateddate {
        get {return _fccreateddate;}
        set {setFieldIfDifferent(ref _fccreateddate, value, "fccreateddate");}
      }
      

      public long fccreatedby {
        get {return _fccreatedby;}
        set {setFieldIfDifferent(ref _fccreatedby, value, "fccreatedby");}
      }
      

      public long fcparentbalancenum {
        get {return _fcparentbalancenum;}
        set {setFieldIfDifferent(ref _fcparentbalancenum, value, "fcparentbalancenum");}
      }
      

      public long fcassociatedtypeid {
        get {return _fcassociatedtypeid;}
        set {setFieldIfDifferent(ref _fcassociatedtypeid, value, "fcassociatedtypeid");}
      }
      

      public long fcassociatedid {
        get {return _fcassociatedid;}
        set {setFieldIfDifferent(ref _fcassociatedid, value, "fcassociatedid");}
      }
      

      /// <summary>
      /// This class defines no bit values for flags and stores whatever number is set.
      /// </summary>
      public long flags {
        get {return _flags;}
        set {setFieldIfDifferent(ref _flags, value, "flags");}
      }
      

      public long fcsecondary {
        get {return _fcsecondary;}
        set {setFieldIfDifferent(ref _fcsecondary, value, "fcsecondary");}
      }
      

      public long fcmanualedit {
        get {return _fcmanualedit;}
        set {setFieldIfDifferent(ref _fcmanualedit, value, "fcmanualedit");}
      }
      

      public long itemnum {
        get {return _itemnum;}
        set {setFieldIfDifferent(ref _itemnum, value, "itemnum");}
      }
      

      /// <summary>
      /// Nothing in this class sets fclastupdate or fclastupdateby when other fields change; they
      /// hold only what is assigned or loaded.
      /// </summary>
      public DateTime fclastupdate {
        get {return _fclastupdate;}
        set {setFieldIfDifferent(ref _fclastupdate, value, "fclastupdate");}
      }
      

      public long fclastupdateby {
        get {return _fclastupdateby;}
        set {setFieldIfDifferent(ref _fclastupdateby, value, "fclastupdateby");}
      }
      

      public long fccloseeventnum {
        get {return _fccloseeventnum;}
        set {setFieldIfDifferent(ref _fccloseeventnum, value, "fccloseeventnum");}
      }
      

      public long fcactive {
        get {return _fcactive;}
        set {setFieldIfDifferent(ref _fcactive, value, "fcactive");}
      }
  
      private static string _tableName;
      /// <summary>
      /// Cached on first read from the class name, which matches the table name given in
      /// initTableDef.
      /// </summary>
      public static string TableName{get {return _tableName ?? (_tableName = typeof(fcmreconbalance).Name);}}


      protected override void InitializeColumns (DatabaseColumnBuilder builder)
      {
        // Seventeen MapColumn calls, one per schema column, each passing its field by ref with its
        // typed handle. They follow schema order, and a new column needs its own line here too.
        builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
          objectMapper.MapColumn(ref _fcreconbalancenum, Columns.FCRECONBALANCENUM);
          objectMapper.MapColumn(ref _fctitle, Columns.FCTITLE);
          objectMapper.MapColumn(ref _fcaccountcode, Columns.FCACCOUNTCODE);
          objectMapper.MapColumn(ref _fcbalance, Columns.FCBALANCE);
          objectMapper.MapColumn(ref _fccreateddate, Columns.FCCREATEDDATE);
          objectMapper.MapColumn(ref _fccreatedby, Columns.FCCREATEDBY);
          objectMapper.MapColumn(ref _fcparentbalancenum, Columns.FCPARENTBALANCENUM);
          objectMapper.MapColumn(ref _fcassociatedtypeid, Columns.FCASSOCIATEDTYPEID);
          objectMapper.MapColumn(ref _fcassociatedid, Columns.FCASSOCIATEDID);
          objectMapper.MapColumn(ref _flags, Columns.FLAGS);
          objectMapper.MapColumn(ref _fcsecondary, Columns.FCSECONDARY);
          objectMapper.MapColumn(ref _fcmanualedit, Columns.FCMANUALEDIT);
          objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
          objectMapper.MapColumn(ref _fclastupdate, Columns.FCLASTUPDATE);
          objectMapper.MapColumn(ref _fclastupdateby, Columns.FCLASTUPDATEBY);
          objectMapper.MapColumn(ref _fccloseeventnum, Columns.FCCLOSEEVENTNUM);
          objectMapper.MapColumn(ref _fcactive, Columns.FCACTIVE);
        });
      }

      public override void SetMaxnumKey (string dataSourceName)
      {
        // Only a zero key is replaced, so a loaded or already assigned fcreconbalancenum is kept
        // and repeated calls produce at most one key.
        if (fcreconbalancenum == 0) {
          fcreconbalancenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FCReconbalanceNum);
        }
      }
      
      /// <summary>
      /// Returns false, the same as fcmpbclisttemplate and fcmpgclassvalue.
      /// </summary>
      public override bool UseNonStandardKeyGeneration {
        get {
          return false;
        }
      }


      [System.NonSerialized]
      static TableDefinition _tableDef = initTableDef();

      internal static TableDefinition initTableDef() 
      {
        ColumnDefinition[] columns = new ColumnDefinition[17];      
        
        // IsIdentity is false, so the key value comes from SetMaxnumKey rather than from the
        // database.
        columns[0] = new ColumnDefinition("fcreconbalancenum", DataType.integerType);
        columns[0].Property = "_fcreconbalancenum";
        columns[0].IsPrimary = true;
        columns[0].IsIdentity = false;
        // The primary key is the only column with a nonzero MaxNumKey; columns 1 to 16 all carry
        // 0.
        columns[0].MaxNumKey = 684;
        
        columns[1] = new ColumnDefinition("fctitle", DataType.charType, 255L);
        columns[1].Property = "_fctitle";
        columns[1].IsPrimary = false;
        columns[1].IsIdentity = false;
        columns[1].MaxNumKey = 0;
        
        // fcaccountcode is the one text column narrowed to 50 characters; fctitle keeps the 255
        // used for titles in the other tables.
        columns[2] = new ColumnDefinition("fcaccountcode", DataType.charType, 50L);
        columns[2].Property = "_fcaccountcode";
        columns[2].IsPrimary = false;
        columns[2].IsIdentity = false;
        columns[2].MaxNumKey = 0;
        
        // currencyType pairs with the decimal field and the CurrencyColumn handle, so all three
        // need to change together.
        columns[3] = new ColumnDefinition("fcbalance", DataType.currencyType);
        columns[3].Property = "_fcbalance";
        columns[3].IsPrimary = false;
        columns[3].IsIdentity = false;
        columns[3].MaxNumKey = 0;
        
        // fccreateddate and fclastupdate are the only datetime columns, and both start at the
        // shared default DateTime.
        columns[4] = new ColumnDefinition("fccreateddate", DataType.datetimeType);
        columns[4].Property = "_fccreateddate";
        columns[4].IsPrimary = false;
        columns[4].IsIdentity = false;
        columns[4].MaxNumKey = 0;
        
        columns[5] = new ColumnDefinition("fccreatedby", DataType.integerType);
        columns[5].Property = "_fccreatedby";
        columns[5].IsPrimary = false;
        columns[5].IsIdentity = false;
        columns[5].MaxNumKey = 0;
        
        columns[6] = new ColumnDefinition("fcparentbalancenum", DataType.integerType);
        columns[6].Property = "_fcparentbalancenum";
        columns[6].IsPrimary = false;
        columns[6].IsIdentity = false;
        columns[6].MaxNumKey = 0;
        
        columns[7] = new ColumnDefinition("fcassociatedtypeid", DataType.integerType);
        columns[7].Property = "_fcassociatedtypeid";
        columns[7].IsPrimary = false;
        columns[7].IsIdentity = false;
        columns[7].MaxNumKey = 0;
        
        columns[8] = new ColumnDefinition("fcassociatedid", DataType.integerType);
        columns[8].Property = "_fcassociatedid";
        columns[8].IsPrimary = false;
        columns[8].IsIdentity = false;
        columns[8].MaxNumKey = 0;
        
        columns[9] = new ColumnDefinition("flags", DataType.integerType);
        columns[9].Property = "_flags";
        columns[9].IsPrimary = false;
        columns[9].IsIdentity = false;
        columns[9].MaxNumKey = 0;
        
        columns[10] = new ColumnDefinition("fcsecondary", DataType.integerType);
        columns[10].Property = "_fcsecondary";
        columns[10].IsPrimary = false;
        columns[10].IsIdentity = false;
        columns[10].MaxNumKey = 0;
        
        columns[11] = new ColumnDefinition("fcmanualedit", DataType.integerType);
        columns[11].Property = "_fcmanualedit";
        columns[11].IsPrimary = false;
        columns[11].IsIdentity = false;
        columns[11].MaxNumKey = 0;
        
        // itemnum is a plain integer column with no index of its own in this definition.
        columns[12] = new ColumnDefinition("itemnum", DataType.integerType);
        columns[12].Property = "_itemnum";
        columns[12].IsPrimary = false;
        columns[12].IsIdentity = false;
        columns[12].MaxNumKey = 0;
        
        columns[13] = new ColumnDefinition("fclastupdate", DataType.datetimeType);
        columns[13].Property = "_fclastupdate";
        columns[13].IsPrimary = false;
        columns[13].IsIdentity = false;
        columns[13].MaxNumKey = 0;
        
        columns[14] = new ColumnDefinition("fclastupdateby", DataType.integerType);
        columns[14].Property = "_fclastupdateby";
        columns[14].IsPrimary = false;
        columns[14].IsIdentity = false;
        columns[14].MaxNumKey = 0;
        
        columns[15] = new ColumnDefinition("fccloseeventnum", DataType.integerType);
        columns[15].Property = "_fccloseeventnum";
        columns[15].IsPrimary = false;
        columns[15].IsIdentity = false;
        columns[15].MaxNumKey = 0;
        
        // fcactive is an integer column like the others, not a boolean type.
        columns[16] = new ColumnDefinition("fcactive", DataType.integerType);
        columns[16].Property = "_fcactive";
        columns[16].IsPrimary = false;
        columns[16].IsIdentity = false;
        columns[16].MaxNumKey = 0;

        IndexDefinition[] indices = new IndexDefinition[2];

        // The unique key index, the second index and the table itself all sit in SecondaryDbSpace,
        // where the other two tables use DefaultDbSpace.
        indices[0] = new IndexDefinition("fcmreconbalance1", new ColumnDefinition[] {columns[0]}, DbSpace.SecondaryDbSpace);
        indices[0].IsUnique = true;

        // Composite index over fcassociatedtypeid then fcassociatedid, in that order. In most
        // databases this serves lookups by type id alone or by both together, but not by
        // fcassociatedid alone. IsUnique is left unset.
        indices[1] = new IndexDefinition("fcmreconbalance2", new ColumnDefinition[] {columns[7],columns[8]}, DbSpace.SecondaryDbSpace);

        // The table name equals TableName, and typeof(fcmreconbalance) ties the definition back to
        // this class.
        return new TableDefinition("fcmreconbalance", columns, indices, DbSpace.SecondaryDbSpace, typeof(fcmreconbalance), "dranerel");
      }



      public fcmreconbalance() {}
    }
}
