/*
 * Describes the table of extra report columns a user places on a dashboard for the Meldanix.Data
 * object mapper. A static TableDefinition built once by initTableDef holds eight column
 * definitions and one index; the nested Columns class creates typed handles bound to that
 * definition, and ColumnNames repeats the same names as constants. Property setters pass each
 * change to setFieldIfDifferent together with the column name, while InitializeColumns links every
 * handle to its backing field for loading and saving. No value is generated here, since
 * SetMaxnumKey is empty and no column is primary or identity, so callers set every field,
 * including the keys.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {

/// <summary>
/// One row per extra report column a user adds to one dashboard; rows tie to a layout through the
/// dashboardnum and usernum pair.
/// </summary>
[Serializable()]
public sealed class userdashboardxcols : Meldanix.Data.DataObject {
     /// <summary>
     /// Each handle in Columns reads this field as it is created; reading a static field of this
     /// class first runs this class's static initializer, so no handle is built against a missing
     /// definition.
     /// </summary>
     [NonSerialized()]
     private static TableDefinition _tableDef = initTableDef();
     public static class Columns {
       public static readonly IntegerColumn DASHBOARDNUM
         = DatabaseColumn.Create<IntegerColumn>("dashboardnum", userdashboardxcols._tableDef);
       public static readonly IntegerColumn USERNUM
         = DatabaseColumn.Create<IntegerColumn>("usernum", userdashboardxcols._tableDef);
       public static readonly IntegerColumn RPTPROVIDERNUM
         = DatabaseColumn.Create<IntegerColumn>("rptprovidernum", userdashboardxcols._tableDef);
       /// <summary>
       /// CharColumn matches the FixedLengthText type that initTableDef gives rptcolumnid and
       /// columnalias; changing the type in one place means changing it in the other.
       /// </summary>
       public static readonly CharColumn RPTCOLUMNID
         = DatabaseColumn.Create<CharColumn>("rptcolumnid", userdashboardxcols._tableDef);
       public static readonly CharColumn COLUMNALIAS
         = DatabaseColumn.Create<CharColumn>("columnalias", userdashboardxcols._tableDef);
       public static readonly IntegerColumn COLUMNMODE
         = DatabaseColumn.Create<IntegerColumn>("columnmode", userdashboardxcols._tableDef);
       public static readonly IntegerColumn SEQNUM
         = DatabaseColumn.Create<IntegerColumn>("seqnum", userdashboardxcols._tableDef);
       public static readonly IntegerColumn FLAGS
         = DatabaseColumn.Create<IntegerColumn>("flags", userdashboardxcols._tableDef);
       /// <summary>
       /// Eight entries, in the same order as the definition array in initTableDef.
       /// </summary>
       public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{
           DASHBOARDNUM,
           USERNUM,
           RPTPROVIDERNUM,
           RPTCOLUMNID,
           COLUMNALIAS,
           COLUMNMODE,
           SEQNUM,
           FLAGS
       });
     }
     
     /// <summary>
     /// These strings also appear in the DatabaseColumn.Create calls, in the setter calls and in
     /// initTableDef; renaming a column means changing all four places.
     /// </summary>
     public static class ColumnNames {
          public const string DASHBOARDNUM = "dashboardnum";
          public const string USERNUM = "usernum";
          public const string RPTPROVIDERNUM = "rptprovidernum";
          public const string RPTCOLUMNID = "rptcolumnid";
          public const string COLUMNALIAS = "columnalias";
          public const string COLUMNMODE = "columnmode";
          public const string SEQNUM = "seqnum";
          public const string FLAGS = "flags";
     }

     /// <summary>
     /// The numeric fields start at 0 as plain longs, so a new row saved without setting
     /// dashboardnum or usernum stores 0 in both.
     /// </summary>
     private long _dashboardnum;
     private long _usernum;
     private long _rptprovidernum;
     /// <summary>
     /// Defaults to the shared default string so the fixed-length column never receives null from a
     /// new record.
     /// </summary>
     private string _rptcolumnid = Common.Default.ONBASE_DEFAULT_STRING;
     /// <summary>
     /// Starts at the same shared default string as rptcolumnid, so the second fixed-length column
     /// also never receives null from a new record.
     /// </summary>
     private string _columnalias = Common.Default.ONBASE_DEFAULT_STRING;
     /// <summary>
     /// Nothing in this class limits columnmode or flags; any long is passed on to the column as
     /// given.
     /// </summary>
     private long _columnmode;
     /// <summary>
     /// Gives the position of the column within the dashboard; nothing here keeps it unique, so
     /// callers must sort and number the rows themselves.
     /// </summary>
     private long _seqnum;
     private long _flags;
     public userdashboardxcols() : base() {
     }
     private static string _tableName;
     /// <summary>
     /// Returns the one static definition, so every instance describes the same table, columns and
     /// index.
     /// </summary>
     protected internal override TableDefinition GetTableDefinition() {
          return _tableDef;
     }

     public long dashboardnum {
           get
          {
               return _dashboardnum;
          }
          set 
          {
               setFieldIfDifferent(ref _dashboardnum, value, "dashboardnum");
          }
     }

     public long usernum {
           get
          {
               return _usernum;
          }
          set 
          {
               setFieldIfDifferent(ref _usernum, value, "usernum");
          }
     }

     public long rptprovidernum {
           get
          {
               return _rptprovidernum;
          }
          set 
          {
               setFieldIfDifferent(ref _rptprovidernum, value, "rptprovidernum");
          }
     }

     public string rptcolumnid {
           get
          {
               return _rptcolumnid;
          }
          set 
          {
               setFieldIfDifferent(ref _rptcolumnid, value, "rptcolumnid");
          }
     }

     public string columnalias {
           get
          {
               return _columnalias;
          }
          set 
          {
               setFieldIfDifferent(ref _columnalias, value, "columnalias");
          }
     }

     public long columnmode {
           get
          {
               return _columnmode;
          }
          set 
          {
               setFieldIfDifferent(ref _columnmode, value, "columnmode");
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

     public long flags {
           get
          {
               return _flags;
          }
          set 
          {
               setFieldIfDifferent(ref _flags, value, "flags");
          }
     }

     /// <summary>
     /// Built from typeof(userdashboardxcols).Name on the first read and kept in _tableName; each
     /// later read returns that same string.
     /// </summary>
     public static string TableName {
          get {
               if (null == _tableName) {
                    _tableName = typeof(userdashboardxcols).Name;
               }
               return _tableName;
          }
     }

     protected override void InitializeColumns(DatabaseColumnBuilder builder) {
          // Each call pairs a field with the handle for its own column; both keys are
          // IntegerColumn, so swapping DASHBOARDNUM and USERNUM would still compile and load the
          // user number into dashboardnum.
          builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
               objectMapper.MapColumn(ref _dashboardnum, Columns.DASHBOARDNUM);
               objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
               objectMapper.MapColumn(ref _rptprovidernum, Columns.RPTPROVIDERNUM);
               objectMapper.MapColumn(ref _rptcolumnid, Columns.RPTCOLUMNID);
               objectMapper.MapColumn(ref _columnalias, Columns.COLUMNALIAS);
               objectMapper.MapColumn(ref _columnmode, Columns.COLUMNMODE);
               objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
               objectMapper.MapColumn(ref _flags, Columns.FLAGS);
          });
     }
     
     /// <summary>
     /// Empty because initTableDef sets MaxNumKey to 0 on all eight columns, so there is no counter
     /// to assign from.
     /// </summary>
     public override void SetMaxnumKey(string dataSourceName) {
     }

     public override bool UseNonStandardKeyGeneration {
        get {
           return false;
        }
     }

     internal static TableDefinition initTableDef() {
            // Nothing is marked primary and the index below is not unique, so the same provider
            // can appear more than once for one user's dashboard, for instance with different
            // rptcolumnid values.
            ColumnDefinition[] __dashboardnumColDef = new ColumnDefinition[]{
               new ColumnDefinition("dashboardnum", DataType.Real){Property = "_dashboardnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
               new ColumnDefinition("usernum", DataType.Real){Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
               new ColumnDefinition("rptprovidernum", DataType.Real){Property = "_rptprovidernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
               new ColumnDefinition("rptcolumnid", DataType.FixedLengthText, 255){Property = "_rptcolumnid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
               new ColumnDefinition("columnalias", DataType.FixedLengthText, 255){Property = "_columnalias", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
               new ColumnDefinition("columnmode", DataType.Real){Property = "_columnmode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
               new ColumnDefinition("seqnum", DataType.Real){Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
               new ColumnDefinition("flags", DataType.Real){Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
            };
            // The index leads with dashboardnum, then usernum, then rptprovidernum; a lookup by
            // dashboardnum 7 and usernum 3 matches its first two columns, while a lookup by
            // usernum alone does not start at its leading column, unlike userdashboardlayout1,
            // which puts usernum first and is unique.
            IndexDefinition[] idxDef = new IndexDefinition[]
            {
               new IndexDefinition("userdashboardxcols1", new ColumnDefinition[] { __dashboardnumColDef[0], __dashboardnumColDef[1], __dashboardnumColDef[2]}, Meldanix.Data.DbSpace.Data),
            };
            // The table name, storage space and type given here must match the class; TableName
            // returns the class name, so the two names must stay the same.
            return new TableDefinition("userdashboardxcols", __dashboardnumColDef, idxDef, Meldanix.Data.DbSpace.Data, typeof(userdashboardxcols), "dranerel");
     }
}}
