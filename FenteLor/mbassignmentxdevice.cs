/*
 * Maps rows of the mbassignmentxdevice table onto an object of four long fields: a case assignment
 * number, a mobile device number, a transfer status and flags. initTableDef runs once to fill the
 * static _tableDef. The nested Columns class turns each ColumnNames string into a column object
 * bound to that definition, and InitializeColumns ties each private field to its column by
 * reference. Property setters go through the base class with the column name instead of writing
 * the fields directly. The key has two parts, and SetMaxnumKey is empty, so the caller supplies
 * both parts.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
  /// <summary>
  /// OnBase Database Schema Class
  /// Table: mbassignmentxdevice
  /// </summary>
  [System.Serializable]
  public sealed class mbassignmentxdevice : Meldanix.Data.DataObject
  {
     public static class Columns
     {
        /// <summary>
        /// Each column object is created against _tableDef, so the first read of Columns forces the
        /// outer class's static initializer, and with it initTableDef, to run.
        /// </summary>
        public static readonly Meldanix.Data.IntegerColumn CASEASSIGNMENTNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.CASEASSIGNMENTNUM, _tableDef);
        public static readonly Meldanix.Data.IntegerColumn MOBILEDEVICENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.MOBILEDEVICENUM, _tableDef);
        public static readonly Meldanix.Data.IntegerColumn TRANSFERSTATUS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.TRANSFERSTATUS, _tableDef);
        public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
        /// <summary>
        /// All lists the four columns in the same order as the cols array in initTableDef. A new
        /// column has to be added here and also in ColumnNames, the fields, the properties, the map
        /// action and initTableDef.
        /// </summary>
        public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { CASEASSIGNMENTNUM, MOBILEDEVICENUM, TRANSFERSTATUS, FLAGS });
     }
     public static class ColumnNames 
     {
        public const string CASEASSIGNMENTNUM = "caseassignmentnum";
        public const string MOBILEDEVICENUM = "mobiledevicenum";
        public const string TRANSFERSTATUS = "transferstatus";
        public const string FLAGS = "flags";
     }

     // **************** Fields ****************
     private long _caseassignmentnum;
     private long _mobiledevicenum;
     private long _transferstatus;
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
        // The string passed with each setter is the database column name and matches the
        // ColumnNames constant for that field.
        set { base.setFieldIfDifferent(ref _caseassignmentnum, value, "caseassignmentnum"); }
     }
     public long mobiledevicenum
     {
        get { return _mobiledevicenum; }
        set { base.setFieldIfDifferent(ref _mobiledevicenum, value, "mobiledevicenum"); }
     }
     public long transferstatus
     {
        get { return _transferstatus; }
        set { base.setFieldIfDifferent(ref _transferstatus, value, "transferstatus"); }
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
            // Caches the class name on first read; it equals the table name given to
            // TableDefinition in initTableDef.
            if (_tableName == null) { _tableName = typeof(mbassignmentxdevice).Name; }
            return _tableName;
         }
      }
     protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
     {
        // Each MapColumn call gets the field by reference, so the mapper works on the private
        // fields themselves rather than through the property setters.
        builder.SetMapAction(objectMapper =>
           {
              objectMapper.MapColumn(ref _caseassignmentnum, Columns.CASEASSIGNMENTNUM);
              objectMapper.MapColumn(ref _mobiledevicenum, Columns.MOBILEDEVICENUM);
              objectMapper.MapColumn(ref _transferstatus, Columns.TRANSFERSTATUS);
              objectMapper.MapColumn(ref _flags, Columns.FLAGS);
           });
     }

     /// <summary>
     /// Empty: no key is generated for this table, so caseassignmentnum and mobiledevicenum keep
     /// whatever the caller assigned, including 0.
     /// </summary>
     public override void SetMaxnumKey(string dataSourceName)
     {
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
            // Both key parts are flagged primary and keep MaxNumKey 0, whereas the single-key
            // tables give their key column a nonzero value.
            var cols = new Meldanix.Data.ColumnDefinition[4];
            cols[0] = new ColumnDefinition(@"caseassignmentnum", Meldanix.Data.DataType.LONG);
            cols[0].Property = @"_caseassignmentnum";
            cols[0].IsPrimary = true;
            cols[0].IsIdentity = false;
            cols[0].MaxNumKey = 0;
            cols[1] = new ColumnDefinition(@"mobiledevicenum", Meldanix.Data.DataType.LONG);
            cols[1].Property = @"_mobiledevicenum";
            cols[1].IsPrimary = true;
            cols[1].IsIdentity = false;
            cols[1].MaxNumKey = 0;
            cols[2] = new ColumnDefinition(@"transferstatus", Meldanix.Data.DataType.LONG);
            cols[2].Property = @"_transferstatus";
            cols[2].IsPrimary = false;
            cols[2].IsIdentity = false;
            cols[2].MaxNumKey = 0;
            cols[3] = new ColumnDefinition(@"flags", Meldanix.Data.DataType.LONG);
            cols[3].Property = @"_flags";
            cols[3].IsPrimary = false;
            cols[3].IsIdentity = false;
            cols[3].MaxNumKey = 0;
            var indexes = new Meldanix.Data.IndexDefinition[1];
            // Unique index over the two primary columns. One assignment may appear with many
            // devices and one device with many assignments, but a given pair, for example 5 and
            // 12, may appear only once.
            indexes[0] = new Meldanix.Data.IndexDefinition(@"mbassignmentxdevice1", new ColumnDefinition[] { cols[0], cols[1] }, Meldanix.Data.DbSpace.DATA);
            indexes[0].IsUnique = true;
            return new Meldanix.Data.TableDefinition(@"mbassignmentxdevice", cols, indexes, Meldanix.Data.DbSpace.DATA, typeof(mbassignmentxdevice), "dranerel");
     }

     /// <summary>
     /// Static, so it is built once when the class is first used, before GetTableDefinition or
     /// Columns can read it.
     /// </summary>
     [System.NonSerialized]
     private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

     // **************** Constructors ****************
     public mbassignmentxdevice()
     {
     }


  }
}
