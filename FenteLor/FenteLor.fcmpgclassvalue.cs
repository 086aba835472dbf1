/*
 * Maps one row of the fcmpgclassvalue table onto a DataObject: four columns keyed by
 * fcclassvaluenum. The schema is built once into the static _tableDef, and the Columns handles and
 * the InitializeColumns field mapping are bound to it. Setters report each change to
 * setFieldIfDifferent under the column's name. SetMaxnumKey takes a key from the
 * LegacyKeys.FCMClassificationValueNum entry only while the key is zero.
 */
using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor {
    [System.Serializable]
    public sealed class fcmpgclassvalue : DataObject
    {
     /// <summary>
     /// Built against _tableDef, which the outer class fills during static setup before any handle
     /// here reads it. initTableDef must not touch this class, or these handles would be created
     /// against a null definition.
     /// </summary>
     public static class Columns {
       public static readonly IntegerColumn FCCLASSVALUENUM = DatabaseColumn.Create<IntegerColumn>("fcclassvaluenum", fcmpgclassvalue._tableDef);
       public static readonly CharColumn VALUE = DatabaseColumn.Create<CharColumn>("value", fcmpgclassvalue._tableDef);
       public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", fcmpgclassvalue._tableDef);
       public static readonly IntegerColumn FCENTITYNUM = DatabaseColumn.Create<IntegerColumn>("fcentitynum", fcmpgclassvalue._tableDef);
       public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {FCCLASSVALUENUM, VALUE, SEQNUM, FCENTITYNUM});
     }

     public static class ColumnNames {
       public const string FCCLASSVALUENUM = "fcclassvaluenum";
       public const string VALUE = "value";
       public const string SEQNUM = "seqnum";
       public const string FCENTITYNUM = "fcentitynum";
     }



      long _fcclassvaluenum;
      /// <summary>
      /// The string field starts at the shared default string and the numbers start at 0, so an
      /// unsaved object has key 0 until SetMaxnumKey runs.
      /// </summary>
      string _value = Default.ONBASE_DEFAULT_STRING;
      long _seqnum;
      long _fcentitynum;
  
      protected internal override TableDefinition GetTableDefinition () {
        return _tableDef;
      }


      public long fcclassvaluenum {
        get {return _fcclassvaluenum;}
        set {setFieldIfDifferent(ref _fcclassvaluenum, value, "fcclassvaluenum");}
      }
      

      /// <summary>
      /// The property is named value, so inside the setter the keyword value is the incoming
      /// argument and _value is the field. The string "value" is the column name.
      /// </summary>
      public string value {
        get {return _value;}
        set {setFieldIfDifferent(ref _value, value, "value");}
      }
      

      public long seqnum {
        get {return _seqnum;}
        set {setFieldIfDifferent(ref _seqnum, value, "seqnum");}
      }
      

      public long fcentitynum {
        get {return _fcentitynum;}
        set {setFieldIfDifferent(ref _fcentitynum, value, "fcentitynum");}
      }
  
      private static string _tableName;
      /// <summary>
      /// Cached on first read; it equals the class name and the table name given in initTableDef.
      /// </summary>
      public static string TableName{get {return _tableName ?? (_tableName = typeof(fcmpgclassvalue).Name);}}


      protected override void InitializeColumns (DatabaseColumnBuilder builder)
      {
        // Maps the four fields in schema order. A new column needs a line here as well as in
        // Columns and initTableDef.
        builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
          objectMapper.MapColumn(ref _fcclassvaluenum, Columns.FCCLASSVALUENUM);
          objectMapper.MapColumn(ref _value, Columns.VALUE);
          objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
          objectMapper.MapColumn(ref _fcentitynum, Columns.FCENTITYNUM);
        });
      }

      public override void SetMaxnumKey (string dataSourceName)
      {
        // Zero means unassigned: a loaded or explicitly set key is kept, and repeated calls
        // generate at most one key.
        if (fcclassvaluenum == 0) {
          fcclassvaluenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FCMClassificationValueNum);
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
        ColumnDefinition[] columns = new ColumnDefinition[4];      
        
        columns[0] = new ColumnDefinition("fcclassvaluenum", DataType.integerType);
        columns[0].Property = "_fcclassvaluenum";
        columns[0].IsPrimary = true;
        columns[0].IsIdentity = false;
        // The primary key is the only column with a nonzero MaxNumKey; the other three carry 0.
        columns[0].MaxNumKey = 1158;
        
        // value is declared as a 255-character text column, the same width as the title columns in
        // the other tables.
        columns[1] = new ColumnDefinition("value", DataType.charType, 255L);
        columns[1].Property = "_value";
        columns[1].IsPrimary = false;
        columns[1].IsIdentity = false;
        columns[1].MaxNumKey = 0;
        
        columns[2] = new ColumnDefinition("seqnum", DataType.integerType);
        columns[2].Property = "_seqnum";
        columns[2].IsPrimary = false;
        columns[2].IsIdentity = false;
        columns[2].MaxNumKey = 0;
        
        columns[3] = new ColumnDefinition("fcentitynum", DataType.integerType);
        columns[3].Property = "_fcentitynum";
        columns[3].IsPrimary = false;
        columns[3].IsIdentity = false;
        columns[3].MaxNumKey = 0;

        // Only the primary key is indexed. Lookups by fcentitynum or seqnum have no index in this
        // definition.
        IndexDefinition[] indices = new IndexDefinition[1];

        indices[0] = new IndexDefinition("fcmpgclassvalue1", new ColumnDefinition[] {columns[0]}, DbSpace.DefaultDbSpace);
        indices[0].IsUnique = true;

        // The table and its index go in the default storage space under the "dranerel" owner.
        return new TableDefinition("fcmpgclassvalue", columns, indices, DbSpace.DefaultDbSpace, typeof(fcmpgclassvalue), "dranerel");
      }



      public fcmpgclassvalue() {}
    }
}
