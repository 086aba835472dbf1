/*
 * Defines a persistable data object for one row of the userdashboardlayout table, which holds six
 * numeric and date columns. A static table definition is built when the type initializes. The
 * Columns fields are created against that definition, and InitializeColumns binds each private
 * field to its column so the Meldanix mapper can read and write rows. Property setters go through
 * setFieldIfDifferent, passing the column name as a string. The key is the pair dashboardnum and
 * usernum, and a unique index ordered usernum first also covers it.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {

[Serializable()]
public sealed class userdashboardlayout : Meldanix.Data.DataObject {
     [NonSerialized()]
     private static TableDefinition _tableDef = initTableDef();
     public static class Columns {
       public static readonly IntegerColumn DASHBOARDNUM
         = DatabaseColumn.Create<IntegerColumn>("dashboardnum", userdashboardlayout._tableDef);
       public static readonly IntegerColumn USERNUM
         = DatabaseColumn.Create<IntegerColumn>("usernum", userdashboardlayout._tableDef);
       public static readonly IntegerColumn OBBLOBNUM
         = DatabaseColumn.Create<IntegerColumn>("obblobnum", userdashboardlayout._tableDef);
       public static readonly DateTimeColumn LASTMODIFIED
         = DatabaseColumn.Create<DateTimeColumn>("lastmodified", userdashboardlayout._tableDef);
       public static readonly IntegerColumn FLAGS
         = DatabaseColumn.Create<IntegerColumn>("flags", userdashboardlayout._tableDef);
       public static readonly IntegerColumn FULLSCREENBLOBNUM
         = DatabaseColumn.Create<IntegerColumn>("fullscreenblobnum", userdashboardlayout._tableDef);
       /// <summary>
       /// Groups all six columns in the same order as they are declared in initTableDef.
       /// </summary>
       public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{
           DASHBOARDNUM,
           USERNUM,
           OBBLOBNUM,
           LASTMODIFIED,
           FLAGS,
           FULLSCREENBLOBNUM
       });
     }
     
     /// <summary>
     /// Repeats the column name strings as constants so they can be used where a compile-time
     /// string is required.
     /// </summary>
     public static class ColumnNames {
          public const string DASHBOARDNUM = "dashboardnum";
          public const string USERNUM = "usernum";
          public const string OBBLOBNUM = "obblobnum";
          public const string LASTMODIFIED = "lastmodified";
          public const string FLAGS = "flags";
          public const string FULLSCREENBLOBNUM = "fullscreenblobnum";
     }

     private long _dashboardnum;
     private long _usernum;
     private long _obblobnum;
     /// <summary>
     /// Starts at the shared default from Common.Default rather than the DateTime default value.
     /// </summary>
     private System.DateTime _lastmodified = Common.Default.ONBASE_DEFAULT_DATETIME;
     private long _flags;
     private long _fullscreenblobnum;
     public userdashboardlayout() : base() {
     }
     private static string _tableName;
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
               // The string passed here matches ColumnNames.DASHBOARDNUM; the other setters follow
               // the same pattern with their own column names.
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

     public System.DateTime lastmodified {
           get
          {
               return _lastmodified;
          }
          set 
          {
               setFieldIfDifferent(ref _lastmodified, value, "lastmodified");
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

     public long fullscreenblobnum {
           get
          {
               return _fullscreenblobnum;
          }
          set 
          {
               setFieldIfDifferent(ref _fullscreenblobnum, value, "fullscreenblobnum");
          }
     }

     public static string TableName {
          get {
               // Computed lazily without locking; concurrent first calls store the same value, the
               // type's own name, which matches the table name given in initTableDef.
               if (null == _tableName) {
                    _tableName = typeof(userdashboardlayout).Name;
               }
               return _tableName;
          }
     }

     protected override void InitializeColumns(DatabaseColumnBuilder builder) {
          // The delegate binds each private field by ref to its column, in the same order as the
          // column definitions, so the mapper works on the fields directly rather than through the
          // properties.
          builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
               objectMapper.MapColumn(ref _dashboardnum, Columns.DASHBOARDNUM);
               objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
               objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
               objectMapper.MapColumn(ref _lastmodified, Columns.LASTMODIFIED);
               objectMapper.MapColumn(ref _flags, Columns.FLAGS);
               objectMapper.MapColumn(ref _fullscreenblobnum, Columns.FULLSCREENBLOBNUM);
          });
     }
     
     /// <summary>
     /// Empty body: no key is generated here, which fits the column definitions, where both key
     /// columns have MaxNumKey 0 and neither is an identity column.
     /// </summary>
     public override void SetMaxnumKey(string dataSourceName) {
     }

     public override bool UseNonStandardKeyGeneration {
        get {
           return false;
        }
     }

     internal static TableDefinition initTableDef() {
            // Both dashboardnum and usernum are marked IsPrimary, forming a composite key. Integer
            // columns are declared as DataType.Real even though the fields are long.
            ColumnDefinition[] __dashboardnumColDef = new ColumnDefinition[]{
               new ColumnDefinition("dashboardnum", DataType.Real){Property = "_dashboardnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
               new ColumnDefinition("usernum", DataType.Real){Property = "_usernum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
               new ColumnDefinition("obblobnum", DataType.Real){Property = "_obblobnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
               new ColumnDefinition("lastmodified", Meldanix.Data.DataType.DateTime){Property = "_lastmodified", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
               new ColumnDefinition("flags", DataType.Real){Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
               new ColumnDefinition("fullscreenblobnum", DataType.Real){Property = "_fullscreenblobnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
            };
            // The index selects columns by array position, [1] usernum then [0] dashboardnum, so
            // reordering the column array above changes which columns it covers.
            IndexDefinition[] idxDef = new IndexDefinition[]
            {
               new IndexDefinition("userdashboardlayout1", new ColumnDefinition[] { __dashboardnumColDef[1], __dashboardnumColDef[0]}, Meldanix.Data.DbSpace.Data){IsUnique = true},
            };
            // Ties the table name, columns, index, storage space and mapped type together; the
            // last string argument is passed through as it stands.
            return new TableDefinition("userdashboardlayout", __dashboardnumColDef, idxDef, Meldanix.Data.DbSpace.Data, typeof(userdashboardlayout), "dranerel");
     }
}}
