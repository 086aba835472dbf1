/*
 * Maps rows of the portaltabs table onto six fields: four longs and two strings declared with a
 * length of 25. The key is portaltabnum, the second column rather than the first. portalsettingnum
 * and sequence form a second index whose IsUnique is not set to true. initTableDef fills the
 * static _tableDef once, Columns creates its column objects against it, and InitializeColumns
 * binds each field to its column by reference. SetMaxnumKey gives a zero portaltabnum a generated
 * value from KeyGenerator under the PortalTabNum legacy key. The table and both indexes use
 * DbSpace.TABLE, not DbSpace.DATA.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;
using Ext = FenteLor.Common.Default;

namespace FenteLor
{
  /// <summary>
  /// OnBase Database Schema Class
  /// Table: portaltabs
  /// </summary>
  [System.Serializable]
  public sealed class portaltabs : Meldanix.Data.DataObject
  {
     public static class Columns
     {
        public static readonly Meldanix.Data.IntegerColumn PORTALSETTINGNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.PORTALSETTINGNUM, _tableDef);
        public static readonly Meldanix.Data.IntegerColumn PORTALTABNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.PORTALTABNUM, _tableDef);
        public static readonly Meldanix.Data.IntegerColumn SELECTEDLAYOUTNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.SELECTEDLAYOUTNUM, _tableDef);
        /// <summary>
        /// The two text columns use CharColumn; every other column in this class is an
        /// IntegerColumn.
        /// </summary>
        public static readonly Meldanix.Data.CharColumn EACDISPLAYNAME = Meldanix.Data.DatabaseColumn.Create<CharColumn>(ColumnNames.EACDISPLAYNAME, _tableDef);
        public static readonly Meldanix.Data.CharColumn EACCATAGORY = Meldanix.Data.DatabaseColumn.Create<CharColumn>(ColumnNames.EACCATAGORY, _tableDef);
        public static readonly Meldanix.Data.IntegerColumn SEQUENCE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQUENCE, _tableDef);
        /// <summary>
        /// All lists the six columns in the same order as the cols array in initTableDef.
        /// </summary>
        public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { PORTALSETTINGNUM, PORTALTABNUM, SELECTEDLAYOUTNUM, EACDISPLAYNAME, EACCATAGORY, SEQUENCE });
     }
     public static class ColumnNames 
     {
        public const string PORTALSETTINGNUM = "portalsettingnum";
        public const string PORTALTABNUM = "portaltabnum";
        public const string SELECTEDLAYOUTNUM = "selectedlayoutnum";
        public const string EACDISPLAYNAME = "eacdisplayname";
        public const string EACCATAGORY = "eaccatagory";
        public const string SEQUENCE = "sequence";
     }

     // **************** Fields ****************
     private long _portalsettingnum;
     private long _portaltabnum;
     private long _selectedlayoutnum;
     /// <summary>
     /// The string fields start at Ext.ONBASE_DEFAULT_STRING (Ext aliases FenteLor.Common.Default)
     /// instead of null, so a new object carries that value until a setter changes it.
     /// </summary>
     private string _eacdisplayname = Ext.ONBASE_DEFAULT_STRING;
     private string _eaccatagory = Ext.ONBASE_DEFAULT_STRING;
     private long _sequence;
     /// <summary>
     /// Cache behind TableName; it stays null until the first read.
     /// </summary>
     private static string _tableName;

     // **************** Methods ****************
     protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
     {
        return _tableDef;
     }

     // **************** Properties ****************
     public long portalsettingnum
     {
        get { return _portalsettingnum; }
        // The column name passed with each setter matches the ColumnNames constant for that field.
        set { base.setFieldIfDifferent(ref _portalsettingnum, value, "portalsettingnum"); }
     }
     public long portaltabnum
     {
        get { return _portaltabnum; }
        set { base.setFieldIfDifferent(ref _portaltabnum, value, "portaltabnum"); }
     }
     public long selectedlayoutnum
     {
        get { return _selectedlayoutnum; }
        set { base.setFieldIfDifferent(ref _selectedlayoutnum, value, "selectedlayoutnum"); }
     }
     public string eacdisplayname
     {
        get { return _eacdisplayname; }
        // String setters use the same base call as the long ones, passing the field by reference
        // together with its column name.
        set { base.setFieldIfDifferent(ref _eacdisplayname, value, "eacdisplayname"); }
     }
     public string eaccatagory
     {
        get { return _eaccatagory; }
        set { base.setFieldIfDifferent(ref _eaccatagory, value, "eaccatagory"); }
     }
     public long sequence
     {
        get { return _sequence; }
        set { base.setFieldIfDifferent(ref _sequence, value, "sequence"); }
     }

     // **************** Non Persisted Properties ****************
      public static string TableName
      {
         get
         {
            // Computes the class name once and reuses it; it equals the table name given in
            // initTableDef.
            if (_tableName == null) { _tableName = typeof(portaltabs).Name; }
            return _tableName;
         }
      }
     protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
     {
        // The map action binds both string fields as well as the longs, each by reference, in cols
        // order.
        builder.SetMapAction(objectMapper =>
           {
              objectMapper.MapColumn(ref _portalsettingnum, Columns.PORTALSETTINGNUM);
              objectMapper.MapColumn(ref _portaltabnum, Columns.PORTALTABNUM);
              objectMapper.MapColumn(ref _selectedlayoutnum, Columns.SELECTEDLAYOUTNUM);
              objectMapper.MapColumn(ref _eacdisplayname, Columns.EACDISPLAYNAME);
              objectMapper.MapColumn(ref _eaccatagory, Columns.EACCATAGORY);
              objectMapper.MapColumn(ref _sequence, Columns.SEQUENCE);
           });
     }

     /// <summary>
     /// The check is on portaltabnum, not portalsettingnum, because the key is the second column. A
     /// new tab with portaltabnum 0 gets a generated legacy key for dataSourceName; one already set
     /// to 8 keeps it.
     /// </summary>
     public override void SetMaxnumKey(string dataSourceName)
     {
         // Don't use the default max numness of the table definition
         // if we have non default logic for that table.
         if (portaltabnum == 0)
         {
            portaltabnum = FenteLor.KeyGenerator.GenerateLegacyKey(
                  dataSourceName, FenteLor.LegacyKeys.PortalTabNum);
         }
       }
       public override bool UseNonStandardKeyGeneration
       {
           get
           {
               return false;
           }
       }
     // Initializes the TableDefinition
     internal static Meldanix.Data.TableDefinition initTableDef()
     {
            var cols = new Meldanix.Data.ColumnDefinition[6];
            // portalsettingnum comes first in the array but is not primary; it is the first column
            // of the portaltabs2 index.
            cols[0] = new ColumnDefinition(@"portalsettingnum", Meldanix.Data.DataType.LONG);
            cols[0].Property = @"_portalsettingnum";
            cols[0].IsPrimary = false;
            cols[0].IsIdentity = false;
            cols[0].MaxNumKey = 0;
            cols[1] = new ColumnDefinition(@"portaltabnum", Meldanix.Data.DataType.LONG);
            cols[1].Property = @"_portaltabnum";
            cols[1].IsPrimary = true;
            cols[1].IsIdentity = false;
            // The key column alone carries a nonzero MaxNumKey.
            cols[1].MaxNumKey = 799;
            cols[2] = new ColumnDefinition(@"selectedlayoutnum", Meldanix.Data.DataType.LONG);
            cols[2].Property = @"_selectedlayoutnum";
            cols[2].IsPrimary = false;
            cols[2].IsIdentity = false;
            cols[2].MaxNumKey = 0;
            // Declared as CHAR of length 25; nothing in this class shortens or checks strings
            // assigned to eacdisplayname or eaccatagory.
            cols[3] = new ColumnDefinition(@"eacdisplayname", Meldanix.Data.DataType.CHAR, 25);
            cols[3].Property = @"_eacdisplayname";
            cols[3].IsPrimary = false;
            cols[3].IsIdentity = false;
            cols[3].MaxNumKey = 0;
            cols[4] = new ColumnDefinition(@"eaccatagory", Meldanix.Data.DataType.CHAR, 25);
            cols[4].Property = @"_eaccatagory";
            cols[4].IsPrimary = false;
            cols[4].IsIdentity = false;
            cols[4].MaxNumKey = 0;
            cols[5] = new ColumnDefinition(@"sequence", Meldanix.Data.DataType.LONG);
            cols[5].Property = @"_sequence";
            cols[5].IsPrimary = false;
            cols[5].IsIdentity = false;
            cols[5].MaxNumKey = 0;
            var indexes = new Meldanix.Data.IndexDefinition[2];
            // Unique index on portaltabnum alone, placed in DbSpace.TABLE like the table itself.
            indexes[0] = new Meldanix.Data.IndexDefinition(@"portaltabs1", new ColumnDefinition[] { cols[1] }, Meldanix.Data.DbSpace.TABLE);
            indexes[0].IsUnique = true;
            // portaltabs2 covers portalsettingnum then sequence. Unlike portaltabs1, its IsUnique
            // is not set to true.
            indexes[1] = new Meldanix.Data.IndexDefinition(@"portaltabs2", new ColumnDefinition[] { cols[0], cols[5] }, Meldanix.Data.DbSpace.TABLE);
            return new Meldanix.Data.TableDefinition(@"portaltabs", cols, indexes, Meldanix.Data.DbSpace.TABLE, typeof(portaltabs), "dranerel");
     }

     /// <summary>
     /// Static, so it is built once on first use of the class, before Columns or GetTableDefinition
     /// read it.
     /// </summary>
     [System.NonSerialized]
     private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

     // **************** Constructors ****************
     public portaltabs()
     {
     }


  }
}
