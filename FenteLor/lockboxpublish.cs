/*
 * Maps one row of the lockboxpublish table, a pair of integers jobnum and batchnum, onto a
 * DataObject. It uses the same wiring as the lockbox class: a static table definition built at
 * type initialization, column objects created against it, and a map action that binds both fields
 * by reference. Neither column is primary, and SetMaxnumKey does nothing, so any values stored
 * come from the caller.
 */
using System;
using Meldanix.Data;

namespace FenteLor {
   [Serializable]
   public sealed class lockboxpublish : DataObject {

      #region Column name and column variables

      public static class Columns {
         public static readonly Meldanix.Data.IntegerColumn JOBNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("jobnum", _tableDef);
         public static readonly Meldanix.Data.IntegerColumn BATCHNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("batchnum", _tableDef);
         public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {   
            JOBNUM,
            BATCHNUM,
         });
      }

      public static class ColumnNames {
         public const string JOBNUM = "jobnum";
         public const string BATCHNUM = "batchnum";
      }

      /// <summary>
      /// Both fields start at 0 and keep that value unless the caller sets them, because no key is
      /// generated for this type.
      /// </summary>
      private long _jobnum;
      private long _batchnum;

      #endregion

      #region static fields and methods

      [NonSerialized]
      private static TableDefinition _tableDef = initTableDef();

      protected internal override TableDefinition GetTableDefinition() {
         return _tableDef;
      }

      //tablename property
      private static string _tableName = null;

      #endregion

      #region ObjectProperties
      
      public long jobnum { get { return _jobnum; } set { setFieldIfDifferent(ref _jobnum, value, "jobnum"); } }
      public long batchnum { get { return _batchnum; } set { setFieldIfDifferent(ref _batchnum, value, "batchnum"); } }


      public static string TableName {
         get {
            if (_tableName == null) {
               _tableName = typeof(lockboxpublish).Name;
            }
            return _tableName;
         }
      }

      #endregion

      #region Public Methods

      protected override void InitializeColumns(DatabaseColumnBuilder builder) {
         builder.SetMapAction(objectMapper => {
            objectMapper.MapColumn(ref _jobnum, Columns.JOBNUM); 
            objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM); 
         });
      }
      
      /// <summary>
      /// Intentionally empty: neither column is marked primary or carries a MaxNumKey, so there is
      /// no key for this method to fill in.
      /// </summary>
      public override void SetMaxnumKey(string dataSourceName)
      {
      }

      public override bool UseNonStandardKeyGeneration { get { return false; } }

      /// <summary>
      /// Builds a two-column schema with no primary key and one index, placed in the Index space
      /// rather than the Archive space that lockbox uses.
      /// </summary>
      internal static TableDefinition initTableDef() {
         ColumnDefinition[] columns = new ColumnDefinition[2];
            columns[0] = new ColumnDefinition("jobnum", Meldanix.Data.DataType.Integer);
            columns[0].Property = "_jobnum";
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition("batchnum", Meldanix.Data.DataType.Integer);
            columns[1].Property = "_batchnum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            IndexDefinition[] indexes = new IndexDefinition[1];
            // The only index covers jobnum alone, so lookups by batchnum are not served by any
            // index defined here.
            indexes[0] = new IndexDefinition("lockboxpublish1", new ColumnDefinition[] {columns[0]}, Meldanix.Data.DbSpace.Index);
         return new TableDefinition("lockboxpublish", columns, indexes, Meldanix.Data.DbSpace.Index, typeof(lockboxpublish), "dranerel");
      }

      #endregion
      
      #region Constructors
      
      public lockboxpublish() {
      }

      #endregion

   }

}
