/*
 * Maps rows of the mbcaseobject table onto three long fields: the key caseobjectnum, then
 * hylandobjectnum and flags. The static _tableDef is built once by initTableDef. Columns derives
 * its column objects from that definition and the ColumnNames strings, and InitializeColumns binds
 * each field to one of those columns by reference. SetMaxnumKey fills a zero key from KeyGenerator
 * using the CaseObjectNum legacy key. The column name caseobjectnum also appears in
 * mbcaseassignment, where it is the first column of that table's second index.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
  /// <summary>
  /// OnBase Database Schema Class
  /// Table: mbcaseobject
  /// </summary>
  [System.Serializable]
  public sealed class mbcaseobject : Meldanix.Data.DataObject
  {
     public static class Columns
     {
        /// <summary>
        /// Created against _tableDef, so the first use of Columns builds the table definition.
        /// </summary>
        public static readonly Meldanix.Data.IntegerColumn CASEOBJECTNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.CASEOBJECTNUM, _tableDef);
        public static readonly Meldanix.Data.IntegerColumn HYLANDOBJECTNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.HYLANDOBJECTNUM, _tableDef);
        public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
        /// <summary>
        /// All holds the three columns in the same order as the cols array.
        /// </summary>
        public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { CASEOBJECTNUM, HYLANDOBJECTNUM, FLAGS });
     }
     public static class ColumnNames 
     {
        public const string CASEOBJECTNUM = "caseobjectnum";
        public const string HYLANDOBJECTNUM = "hylandobjectnum";
        public const string FLAGS = "flags";
     }

     // **************** Fields ****************
     private long _caseobjectnum;
     private long _hylandobjectnum;
     private long _flags;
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
     public long caseobjectnum
     {
        get { return _caseobjectnum; }
        // The column name passed here has to stay in step with ColumnNames.HYLANDOBJECTNUM.
        set { base.setFieldIfDifferent(ref _caseobjectnum, value, "caseobjectnum"); }
     }
     public long hylandobjectnum
     {
        get { return _hylandobjectnum; }
        set { base.setFieldIfDifferent(ref _hylandobjectnum, value, "hylandobjectnum"); }
     }
     public long flags
     {
        get { return _flags; }
        set { base.setFieldIfDifferent(ref _flags, value, "flags"); }
     }

     // **************** Non Persisted Properties ****************
      public static string TableName
      {
         get
         {
            // Lazily stores the class name, which matches the table name passed to
            // TableDefinition.
            if (_tableName == null) { _tableName = typeof(mbcaseobject).Name; }
            return _tableName;
         }
      }
     protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
     {
        // Field order here follows the cols array in initTableDef, and each field goes to the
        // mapper by reference.
        builder.SetMapAction(objectMapper =>
           {
              objectMapper.MapColumn(ref _caseobjectnum, Columns.CASEOBJECTNUM);
              objectMapper.MapColumn(ref _hylandobjectnum, Columns.HYLANDOBJECTNUM);
              objectMapper.MapColumn(ref _flags, Columns.FLAGS);
           });
     }

     /// <summary>
     /// A key of 0 counts as unassigned. A new object with caseobjectnum 0 receives a generated
     /// legacy key for dataSourceName, while an object already holding 17 is left alone.
     /// </summary>
     public override void SetMaxnumKey(string dataSourceName)
     {
         // Don't use the default max numness of the table definition
         // if we have non default logic for that table.
         if (caseobjectnum == 0)
         {
            caseobjectnum = FenteLor.KeyGenerator.GenerateLegacyKey(
                  dataSourceName, FenteLor.LegacyKeys.CaseObjectNum);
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
            // The key column is the only one with a nonzero MaxNumKey; hylandobjectnum is an
            // ordinary long with no generation rule.
            var cols = new Meldanix.Data.ColumnDefinition[3];
            cols[0] = new ColumnDefinition(@"caseobjectnum", Meldanix.Data.DataType.LONG);
            cols[0].Property = @"_caseobjectnum";
            cols[0].IsPrimary = true;
            cols[0].IsIdentity = false;
            cols[0].MaxNumKey = 909;
            cols[1] = new ColumnDefinition(@"hylandobjectnum", Meldanix.Data.DataType.LONG);
            cols[1].Property = @"_hylandobjectnum";
            cols[1].IsPrimary = false;
            cols[1].IsIdentity = false;
            cols[1].MaxNumKey = 0;
            cols[2] = new ColumnDefinition(@"flags", Meldanix.Data.DataType.LONG);
            cols[2].Property = @"_flags";
            cols[2].IsPrimary = false;
            cols[2].IsIdentity = false;
            cols[2].MaxNumKey = 0;
            var indexes = new Meldanix.Data.IndexDefinition[1];
            // Unique index on the key column.
            indexes[0] = new Meldanix.Data.IndexDefinition(@"mbcaseobject1", new ColumnDefinition[] { cols[0] }, Meldanix.Data.DbSpace.DATA);
            indexes[0].IsUnique = true;
            return new Meldanix.Data.TableDefinition(@"mbcaseobject", cols, indexes, Meldanix.Data.DbSpace.DATA, typeof(mbcaseobject), "dranerel");
     }

     [System.NonSerialized]
     private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

     // **************** Constructors ****************
     public mbcaseobject()
     {
     }


  }
}
