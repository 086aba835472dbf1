/*
 * Maps rows of the mbcaseassignment table onto five long fields. The single key,
 * caseassignmentnum, sits beside a case object number, a user number, a case status and flags.
 * initTableDef runs once to fill the static _tableDef. Columns builds column objects from the
 * ColumnNames strings against that definition, and InitializeColumns binds each private field to
 * its column by reference. When the key is still 0, SetMaxnumKey gets a new value from
 * KeyGenerator.GenerateLegacyKey for the CaseAssignmentNum legacy key and stores it through the
 * property setter.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
  /// <summary>
  /// OnBase Database Schema Class
  /// Table: mbcaseassignment
  /// </summary>
  [System.Serializable]
  public sealed class mbcaseassignment : Meldanix.Data.DataObject
  {
     public static class Columns
     {
        /// <summary>
        /// Reading any column here forces _tableDef to be built first, because each column is
        /// created against it.
        /// </summary>
        public static readonly Meldanix.Data.IntegerColumn CASEASSIGNMENTNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.CASEASSIGNMENTNUM, _tableDef);
        public static readonly Meldanix.Data.IntegerColumn CASEOBJECTNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.CASEOBJECTNUM, _tableDef);
        public static readonly Meldanix.Data.IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERNUM, _tableDef);
        public static readonly Meldanix.Data.IntegerColumn CASESTATUS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.CASESTATUS, _tableDef);
        public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
        /// <summary>
        /// All lists the five columns in the same order as initTableDef's cols array.
        /// </summary>
        public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { CASEASSIGNMENTNUM, CASEOBJECTNUM, USERNUM, CASESTATUS, FLAGS });
     }
     public static class ColumnNames 
     {
        public const string CASEASSIGNMENTNUM = "caseassignmentnum";
        public const string CASEOBJECTNUM = "caseobjectnum";
        public const string USERNUM = "usernum";
        public const string CASESTATUS = "casestatus";
        public const string FLAGS = "flags";
     }

     // **************** Fields ****************
     private long _caseassignmentnum;
     private long _caseobjectnum;
     private long _usernum;
     private long _casestatus;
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
     public long caseassignmentnum
     {
        get { return _caseassignmentnum; }
        // The third argument is the same text as ColumnNames.CASEASSIGNMENTNUM; renaming one
        // without the other puts the two out of step.
        set { base.setFieldIfDifferent(ref _caseassignmentnum, value, "caseassignmentnum"); }
     }
     public long caseobjectnum
     {
        get { return _caseobjectnum; }
        set { base.setFieldIfDifferent(ref _caseobjectnum, value, "caseobjectnum"); }
     }
     public long usernum
     {
        get { return _usernum; }
        set { base.setFieldIfDifferent(ref _usernum, value, "usernum"); }
     }
     public long casestatus
     {
        get { return _casestatus; }
        set { base.setFieldIfDifferent(ref _casestatus, value, "casestatus"); }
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
            // Returns the class name, which is also the table name given in initTableDef; it is
            // computed once and then reused.
            if (_tableName == null) { _tableName = typeof(mbcaseassignment).Name; }
            return _tableName;
         }
      }
     protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
     {
        // The mapper receives each field by reference, so it reads and writes the private fields
        // directly and skips the property setters.
        builder.SetMapAction(objectMapper =>
           {
              objectMapper.MapColumn(ref _caseassignmentnum, Columns.CASEASSIGNMENTNUM);
              objectMapper.MapColumn(ref _caseobjectnum, Columns.CASEOBJECTNUM);
              objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
              objectMapper.MapColumn(ref _casestatus, Columns.CASESTATUS);
              objectMapper.MapColumn(ref _flags, Columns.FLAGS);
           });
     }

     /// <summary>
     /// Only a key still at 0 is replaced. A new object gets a generated number from
     /// GenerateLegacyKey for dataSourceName, while one whose key was set to, say, 42 keeps 42.
     /// </summary>
     public override void SetMaxnumKey(string dataSourceName)
     {
         // Don't use the default max numness of the table definition
         // if we have non default logic for that table.
         if (caseassignmentnum == 0)
         {
            // Assigning through the property rather than the field passes the new key through
            // base.setFieldIfDifferent, like any other change.
            caseassignmentnum = FenteLor.KeyGenerator.GenerateLegacyKey(
                  dataSourceName, FenteLor.LegacyKeys.CaseAssignmentNum);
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
            var cols = new Meldanix.Data.ColumnDefinition[5];
            cols[0] = new ColumnDefinition(@"caseassignmentnum", Meldanix.Data.DataType.LONG);
            cols[0].Property = @"_caseassignmentnum";
            cols[0].IsPrimary = true;
            cols[0].IsIdentity = false;
            // Only the key column carries a nonzero MaxNumKey; every other column here has 0.
            cols[0].MaxNumKey = 910;
            cols[1] = new ColumnDefinition(@"caseobjectnum", Meldanix.Data.DataType.LONG);
            cols[1].Property = @"_caseobjectnum";
            cols[1].IsPrimary = false;
            cols[1].IsIdentity = false;
            cols[1].MaxNumKey = 0;
            cols[2] = new ColumnDefinition(@"usernum", Meldanix.Data.DataType.LONG);
            cols[2].Property = @"_usernum";
            cols[2].IsPrimary = false;
            cols[2].IsIdentity = false;
            cols[2].MaxNumKey = 0;
            cols[3] = new ColumnDefinition(@"casestatus", Meldanix.Data.DataType.LONG);
            cols[3].Property = @"_casestatus";
            cols[3].IsPrimary = false;
            cols[3].IsIdentity = false;
            cols[3].MaxNumKey = 0;
            cols[4] = new ColumnDefinition(@"flags", Meldanix.Data.DataType.LONG);
            cols[4].Property = @"_flags";
            cols[4].IsPrimary = false;
            cols[4].IsIdentity = false;
            cols[4].MaxNumKey = 0;
            var indexes = new Meldanix.Data.IndexDefinition[2];
            // Unique index on the key column alone.
            indexes[0] = new Meldanix.Data.IndexDefinition(@"mbcaseassignment1", new ColumnDefinition[] { cols[0] }, Meldanix.Data.DbSpace.DATA);
            indexes[0].IsUnique = true;
            // The second index covers caseobjectnum then usernum. Unlike the first index, its
            // IsUnique is left as constructed rather than set to true.
            indexes[1] = new Meldanix.Data.IndexDefinition(@"mbcaseassignment2", new ColumnDefinition[] { cols[1], cols[2] }, Meldanix.Data.DbSpace.DATA);
            return new Meldanix.Data.TableDefinition(@"mbcaseassignment", cols, indexes, Meldanix.Data.DbSpace.DATA, typeof(mbcaseassignment), "dranerel");
     }

     /// <summary>
     /// Static, so it is built once when the class is first used, before Columns or
     /// GetTableDefinition read it.
     /// </summary>
     [System.NonSerialized]
     private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

     // **************** Constructors ****************
     public mbcaseassignment()
     {
     }


  }
}
