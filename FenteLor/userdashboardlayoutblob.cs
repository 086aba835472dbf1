/*
 * Maps pieces of stored layout text to a table through the Meldanix.Data object mapper. A static
 * TableDefinition built once by initTableDef names three columns, the nested Columns class binds
 * typed handles to that definition, and InitializeColumns ties each handle to its backing field.
 * Rows connect to a dashboard layout only through the obblobnum value that userdashboardlayout
 * keeps in obblobnum or fullscreenblobnum, and the caller supplies every key.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {

/// <summary>
/// Holds layout data split across rows; one layout is every row sharing an obblobnum, read back in
/// seqnum order.
/// </summary>
[Serializable()]
public sealed class userdashboardlayoutblob : Meldanix.Data.DataObject {
     [NonSerialized()]
     private static TableDefinition _tableDef = initTableDef();
     public static class Columns {
       public static readonly IntegerColumn OBBLOBNUM
         = DatabaseColumn.Create<IntegerColumn>("obblobnum", userdashboardlayoutblob._tableDef);
       public static readonly IntegerColumn SEQNUM
         = DatabaseColumn.Create<IntegerColumn>("seqnum", userdashboardlayoutblob._tableDef);
       public static readonly VarcharColumn OBBLOBDATA
         = DatabaseColumn.Create<VarcharColumn>("obblobdata", userdashboardlayoutblob._tableDef);
       /// <summary>
       /// Same order as the array in initTableDef: obblobnum, seqnum, obblobdata.
       /// </summary>
       public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{
           OBBLOBNUM,
           SEQNUM,
           OBBLOBDATA
       });
     }
     
     public static class ColumnNames {
          public const string OBBLOBNUM = "obblobnum";
          public const string SEQNUM = "seqnum";
          public const string OBBLOBDATA = "obblobdata";
     }

     /// <summary>
     /// Both numbers start at 0 as plain longs, so a row saved without setting them stores 0 for
     /// each.
     /// </summary>
     private long _obblobnum;
     private long _seqnum;
     /// <summary>
     /// Starts at the shared default string rather than null, so an unset field still maps to a
     /// value for the text column.
     /// </summary>
     private string _obblobdata = Common.Default.ONBASE_DEFAULT_STRING;
     public userdashboardlayoutblob() : base() {
     }
     private static string _tableName;
     protected internal override TableDefinition GetTableDefinition() {
          return _tableDef;
     }

     public long obblobnum {
           get
          {
               return _obblobnum;
          }
          set 
          {
               setFieldIfDifferent(ref _obblobnum, value, "obblobnum");
          }
     }

     public long seqnum {
           get
          {
               return _seqnum;
          }
          set 
          {
               setFieldIfDifferent(ref _seqnum, value, "seqnum");
          }
     }

     public string obblobdata {
           get
          {
               return _obblobdata;
          }
          set 
          {
               setFieldIfDifferent(ref _obblobdata, value, "obblobdata");
          }
     }

     public static string TableName {
          get {
               if (null == _tableName) {
                    _tableName = typeof(userdashboardlayoutblob).Name;
               }
               return _tableName;
          }
     }

     protected override void InitializeColumns(DatabaseColumnBuilder builder) {
          // A column added to initTableDef also needs a handle in Columns, a name in ColumnNames
          // and a MapColumn call here.
          builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
               objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
               objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
               objectMapper.MapColumn(ref _obblobdata, Columns.OBBLOBDATA);
          });
     }
     
     /// <summary>
     /// Nothing is filled in, so obblobnum and seqnum must be set by the caller before a row is
     /// saved.
     /// </summary>
     public override void SetMaxnumKey(string dataSourceName) {
     }

     public override bool UseNonStandardKeyGeneration {
        get {
           return false;
        }
     }

     /// <summary>
     /// obblobdata is sized at 64000 characters, so text longer than that takes another row with
     /// the same obblobnum and the next seqnum.
     /// </summary>
     internal static TableDefinition initTableDef() {
            // No column is primary, so there is no unique key here; several rows with the same
            // obblobnum are expected, one per piece of data.
            ColumnDefinition[] __obblobnumColDef = new ColumnDefinition[]{
               new ColumnDefinition("obblobnum", DataType.Real){Property = "_obblobnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
               new ColumnDefinition("seqnum", DataType.Real){Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
               new ColumnDefinition("obblobdata", DataType.String, 64000){Property = "_obblobdata", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
            };
            // Only obblobnum is indexed, which suits fetching every piece of one layout; seqnum is
            // not part of it.
            IndexDefinition[] idxDef = new IndexDefinition[]
            {
               new IndexDefinition("userdashboardlayoutblob1", new ColumnDefinition[] { __obblobnumColDef[0]}, Meldanix.Data.DbSpace.Data),
            };
            return new TableDefinition("userdashboardlayoutblob", __obblobnumColDef, idxDef, Meldanix.Data.DbSpace.Data, typeof(userdashboardlayoutblob), "dranerel");
     }
}}
