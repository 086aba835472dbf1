/*
 * Maps one row of the fcmpbclisttemplate table onto a DataObject with five fields. initTableDef
 * builds the schema once into the static _tableDef, and the Columns handles and the
 * InitializeColumns mapping are bound to that schema. Setters pass each new value and its column
 * name to setFieldIfDifferent. SetMaxnumKey fills the primary key from the key generator only
 * while the key is still zero. For each column, the schema name, the Property field name, the
 * setter string and the ColumnNames constant must all agree.
 */
using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor {
    [System.Serializable]
    public sealed class fcmpbclisttemplate : DataObject
    {
     /// <summary>
     /// Each handle is created against _tableDef, so the first use of this class forces the outer
     /// class's static setup, which runs initTableDef. initTableDef never reads Columns, so
     /// _tableDef is already set when these handles are built; making it read Columns would hand
     /// them a null definition. All lists the five handles in schema order.
     /// </summary>
     public static class Columns {
       public static readonly IntegerColumn FCPBCLISTNUM = DatabaseColumn.Create<IntegerColumn>("fcpbclistnum", fcmpbclisttemplate._tableDef);
       public static readonly IntegerColumn FCENTITYNUM = DatabaseColumn.Create<IntegerColumn>("fcentitynum", fcmpbclisttemplate._tableDef);
       public static readonly CharColumn FCTITLE = DatabaseColumn.Create<CharColumn>("fctitle", fcmpbclisttemplate._tableDef);
       public static readonly IntegerColumn FCDESCRIPTIONNUM = DatabaseColumn.Create<IntegerColumn>("fcdescriptionnum", fcmpbclisttemplate._tableDef);
       public static readonly IntegerColumn FCACTIVE = DatabaseColumn.Create<IntegerColumn>("fcactive", fcmpbclisttemplate._tableDef);
       public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {FCPBCLISTNUM, FCENTITYNUM, FCTITLE, FCDESCRIPTIONNUM, FCACTIVE});
     }

     public static class ColumnNames {
       public const string FCPBCLISTNUM = "fcpbclistnum";
       public const string FCENTITYNUM = "fcentitynum";
       public const string FCTITLE = "fctitle";
       public const string FCDESCRIPTIONNUM = "fcdescriptionnum";
       public const string FCACTIVE = "fcactive";
     }



      /// <summary>
      /// A new instance starts with every number at 0 and fctitle at the shared default string. A
      /// key of 0 is what SetMaxnumKey treats as not yet assigned.
      /// </summary>
      long _fcpbclistnum;
      long _fcentitynum;
      string _fctitle = Default.ONBASE_DEFAULT_STRING;
      long _fcdescriptionnum;
      long _fcactive;
  
      protected internal override TableDefinition GetTableDefinition () {
        return _tableDef;
      }


      public long fcpbclistnum {
        get {return _fcpbclistnum;}
        // The last argument is the column name and equals ColumnNames.FCPBCLISTNUM, so the change
        // is recorded against that column.
        set {setFieldIfDifferent(ref _fcpbclistnum, value, "fcpbclistnum");}
      }
      

      public long fcentitynum {
        get {return _fcentitynum;}
        set {setFieldIfDifferent(ref _fcentitynum, value, "fcentitynum");}
      }
      

      public string fctitle {
        get {return _fctitle;}
        set {setFieldIfDifferent(ref _fctitle, value, "fctitle");}
      }
      

      public long fcdescriptionnum {
        get {return _fcdescriptionnum;}
        set {setFieldIfDifferent(ref _fcdescriptionnum, value, "fcdescriptionnum");}
      }
      

      public long fcactive {
        get {return _fcactive;}
        set {setFieldIfDifferent(ref _fcactive, value, "fcactive");}
      }
  
      private static string _tableName;
      /// <summary>
      /// Computed on first read from the class name, which is also the table name passed to
      /// TableDefinition. If two threads race here, both store the same string.
      /// </summary>
      public static string TableName{get {return _tableName ?? (_tableName = typeof(fcmpbclisttemplate).Name);}}


      protected override void InitializeColumns (DatabaseColumnBuilder builder)
      {
        // Each field is passed by ref so the mapper reads and writes it in place. Each field here
        // must be the one named by that column's Property in initTableDef.
        builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
          objectMapper.MapColumn(ref _fcpbclistnum, Columns.FCPBCLISTNUM);
          objectMapper.MapColumn(ref _fcentitynum, Columns.FCENTITYNUM);
          objectMapper.MapColumn(ref _fctitle, Columns.FCTITLE);
          objectMapper.MapColumn(ref _fcdescriptionnum, Columns.FCDESCRIPTIONNUM);
          objectMapper.MapColumn(ref _fcactive, Columns.FCACTIVE);
        });
      }

      public override void SetMaxnumKey (string dataSourceName)
      {
        // Only a zero key is replaced. A key that was loaded or set earlier is kept, and calling
        // this twice generates at most one key.
        if (fcpbclistnum == 0) {
          fcpbclistnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FCPBCListNum);
        }
      }
      
      public override bool UseNonStandardKeyGeneration {
        get {
          return false;
        }
      }


      [System.NonSerialized]
      static TableDefinition _tableDef = initTableDef();

      internal static TableDefinition initTableDef() 
      {
        ColumnDefinition[] columns = new ColumnDefinition[5];      
        
        columns[0] = new ColumnDefinition("fcpbclistnum", DataType.integerType);
        columns[0].Property = "_fcpbclistnum";
        columns[0].IsPrimary = true;
        columns[0].IsIdentity = false;
        // The primary key is the only column given a nonzero MaxNumKey; every other column carries
        // 0.
        columns[0].MaxNumKey = 678;
        
        columns[1] = new ColumnDefinition("fcentitynum", DataType.integerType);
        columns[1].Property = "_fcentitynum";
        columns[1].IsPrimary = false;
        columns[1].IsIdentity = false;
        columns[1].MaxNumKey = 0;
        
        columns[2] = new ColumnDefinition("fctitle", DataType.charType, 255L);
        columns[2].Property = "_fctitle";
        columns[2].IsPrimary = false;
        columns[2].IsIdentity = false;
        columns[2].MaxNumKey = 0;
        
        columns[3] = new ColumnDefinition("fcdescriptionnum", DataType.integerType);
        columns[3].Property = "_fcdescriptionnum";
        columns[3].IsPrimary = false;
        columns[3].IsIdentity = false;
        columns[3].MaxNumKey = 0;
        
        columns[4] = new ColumnDefinition("fcactive", DataType.integerType);
        columns[4].Property = "_fcactive";
        columns[4].IsPrimary = false;
        columns[4].IsIdentity = false;
        columns[4].MaxNumKey = 0;

        IndexDefinition[] indices = new IndexDefinition[2];

        indices[0] = new IndexDefinition("fcmpbclisttemplate1", new ColumnDefinition[] {columns[0]}, DbSpace.DefaultDbSpace);
        indices[0].IsUnique = true;

        // Indexes fcentitynum on its own; IsUnique is left unset, unlike the key index above.
        indices[1] = new IndexDefinition("fcmpbclisttemplate2", new ColumnDefinition[] {columns[1]}, DbSpace.DefaultDbSpace);

        // The table, its indexes and the "dranerel" owner all sit in the default storage space.
        return new TableDefinition("fcmpbclisttemplate", columns, indices, DbSpace.DefaultDbSpace, typeof(fcmpbclisttemplate), "dranerel");
      }



      public fcmpbclisttemplate() {}
    }
}
