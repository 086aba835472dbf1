/*
 * Maps one row of a four-column table onto a serializable object and describes that table to the
 * data layer. A single static table definition from initTableDef backs the Columns handles, the
 * field mapping in InitializeColumns and GetTableDefinition. The setters and the mapper both write
 * the same private fields. SetMaxnumKey fills the key from a legacy counter only when it is still
 * zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor {
   /// <summary>
   /// One row of the lockboxgroup table. Setters record changed fields so only those are written
   /// back.
   /// </summary>
   [Serializable]
   public sealed class lockboxgroup : DataObject {

      #region Column name and column variables

      /// <summary>
      /// Each handle reads the outer static _tableDef, and that read runs the outer type
      /// initializer first, so the definition already exists when these are built.
      /// </summary>
      public static class Columns {
         public static readonly Meldanix.Data.IntegerColumn LOCKBOXGROUPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("lockboxgroupnum", _tableDef);
         public static readonly Meldanix.Data.CharColumn LOCKBOXGROUPNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("lockboxgroupname", _tableDef);
         public static readonly Meldanix.Data.IntegerColumn CUSTOMERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("customernum", _tableDef);
         public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
         /// <summary>
         /// All lists the handles in the same order as the column array in initTableDef.
         /// </summary>
         public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {   
            LOCKBOXGROUPNUM,
            LOCKBOXGROUPNAME,
            CUSTOMERNUM,
            FLAGS,
         });
      }

      /// <summary>
      /// These are compile-time constants, so they can appear where the Columns handles cannot,
      /// such as case labels or attribute arguments.
      /// </summary>
      public static class ColumnNames {
         public const string LOCKBOXGROUPNUM = "lockboxgroupnum";
         public const string LOCKBOXGROUPNAME = "lockboxgroupname";
         public const string CUSTOMERNUM = "customernum";
         public const string FLAGS = "flags";
      }

      /// <summary>
      /// Zero means no key has been assigned yet, and that is the only value SetMaxnumKey replaces.
      /// </summary>
      private long _lockboxgroupnum;
      /// <summary>
      /// The only string field starts from the shared default constant rather than null.
      /// </summary>
      private string _lockboxgroupname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
      private long _customernum;
      private long _flags;

      #endregion

      #region static fields and methods

      /// <summary>
      /// Excluded from serialization because the definition is process-wide static state.
      /// </summary>
      [NonSerialized]
      private static TableDefinition _tableDef = initTableDef();

      /// <summary>
      /// Every instance returns the same static definition, so any change to it is seen by all
      /// instances.
      /// </summary>
      protected internal override TableDefinition GetTableDefinition() {
         return _tableDef;
      }

      //tablename property
      private static string _tableName = null;

      #endregion

      #region ObjectProperties
      
      /// <summary>
      /// Each setter passes its column name as text, and it must match the name in initTableDef,
      /// because the compiler does not compare the strings.
      /// </summary>
      public long lockboxgroupnum { get { return _lockboxgroupnum; } set { setFieldIfDifferent(ref _lockboxgroupnum, value, "lockboxgroupnum"); } }
      public string lockboxgroupname { get { return _lockboxgroupname; } set { setFieldIfDifferent(ref _lockboxgroupname, value, "lockboxgroupname"); } }
      public long customernum { get { return _customernum; } set { setFieldIfDifferent(ref _customernum, value, "customernum"); } }
      public long flags { get { return _flags; } set { setFieldIfDifferent(ref _flags, value, "flags"); } }


      /// <summary>
      /// Cached on first read and equal to the class name, which matches the table name in
      /// initTableDef.
      /// </summary>
      public static string TableName {
         get {
            if (_tableName == null) {
               // Concurrent first reads all write the same string, so a race here is harmless.
               _tableName = typeof(lockboxgroup).Name;
            }
            return _tableName;
         }
      }

      #endregion

      #region Public Methods

      protected override void InitializeColumns(DatabaseColumnBuilder builder) {
         builder.SetMapAction(objectMapper => {
            // Fields are passed by reference, so mapped values go straight into the backing fields
            // without going through the setters.
            objectMapper.MapColumn(ref _lockboxgroupnum, Columns.LOCKBOXGROUPNUM); 
            objectMapper.MapColumn(ref _lockboxgroupname, Columns.LOCKBOXGROUPNAME); 
            objectMapper.MapColumn(ref _customernum, Columns.CUSTOMERNUM); 
            objectMapper.MapColumn(ref _flags, Columns.FLAGS); 
         });
      }

      /// <summary>
      /// Draws a key from the lockbox-group legacy counter only while lockboxgroupnum is still 0;
      /// an existing number is kept.
      /// </summary>
      public override void SetMaxnumKey(string dataSourceName) {
         // For example, a new object with key 0 gets a generated number, while a row loaded with
         // key 57 keeps 57. If the generator returns zero, the next call asks again.
         long key = this.lockboxgroupnum;
         if (key == 0) {
            key = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.LockboxGroup);
            // Going through the property means a generated key takes the same setFieldIfDifferent
            // path as a caller's edit.
            this.lockboxgroupnum = key;
         }
      }

      public override bool UseNonStandardKeyGeneration { get { return false; } }

      /// <summary>
      /// Four columns and two indexes in the Archive space, owned by "dranerel". The second index is on
      /// customernum (columns[2]), so reordering the array changes what it covers.
      /// </summary>
      internal static TableDefinition initTableDef() {
         // The array sizes must equal the entries filled below. An extra column without resizing
         // throws during static initialization, and the type then becomes unusable.
         ColumnDefinition[] columns = new ColumnDefinition[4];
            columns[0] = new ColumnDefinition("lockboxgroupnum", Meldanix.Data.DataType.Integer);
            columns[0].Property = "_lockboxgroupnum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            // Nonzero only on the key column, linking lockboxgroupnum to its legacy key counter
            // slot.
            columns[0].MaxNumKey = 121;
            // The name column has size 100, and the setter checks no length.
            columns[1] = new ColumnDefinition("lockboxgroupname", Meldanix.Data.DataType.Char, 100);
            columns[1].Property = "_lockboxgroupname";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("customernum", Meldanix.Data.DataType.Integer);
            columns[2].Property = "_customernum";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition("flags", Meldanix.Data.DataType.Integer);
            columns[3].Property = "_flags";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            IndexDefinition[] indexes = new IndexDefinition[2];
            // IsUnique is not set for either index here, including the one on the primary key
            // column.
            indexes[0] = new IndexDefinition("lockboxgroup1", new ColumnDefinition[] {columns[0]}, Meldanix.Data.DbSpace.Archive);
            indexes[1] = new IndexDefinition("lockboxgroup2", new ColumnDefinition[] {columns[2]}, Meldanix.Data.DbSpace.Archive);
         // The table name literal is independent of TableName, so renaming the class changes only
         // the latter.
         return new TableDefinition("lockboxgroup", columns, indexes, Meldanix.Data.DbSpace.Archive, typeof(lockboxgroup), "dranerel");
      }

      #endregion
      
      #region Constructors
      
      public lockboxgroup() {
      }

      #endregion

   }

}
