/*
 * Maps rows of the scopeclaims table, each holding a scopenum, a claimtypenum and a flags value,
 * following the same pattern as schevent. A static definition from initTableDef backs the Columns
 * handles, InitializeColumns binds the four fields to them, and setters go through
 * setFieldIfDifferent. SetMaxnumKey fills the single-column key scopeclaimnum from the key
 * generator while it is still zero, and a unique index covers that key.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{
   /// <summary>
   /// Auto generated class for table scopeclaims
   /// </summary>
   [Serializable]
   public sealed class scopeclaims : Meldanix.Data.DataObject
   {
      /// <summary>
      /// Caches the class name the first time TableName is read.
      /// </summary>
      private static string _tableName;
      protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
      {
          return _tableDef;
      }
      [NonSerialized]
      private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
      public static class Columns
      {
         public readonly static Meldanix.Data.IntegerColumn SCOPECLAIMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("scopeclaimnum", _tableDef);
         public readonly static Meldanix.Data.IntegerColumn SCOPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("scopenum", _tableDef);
         public readonly static Meldanix.Data.IntegerColumn CLAIMTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("claimtypenum", _tableDef);
         public readonly static Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
         /// <summary>
         /// Declared last because static initializers run in textual order and All needs the four
         /// columns above it already built.
         /// </summary>
         public readonly static Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(SCOPECLAIMNUM, SCOPENUM, CLAIMTYPENUM, FLAGS);
      }
      public static class ColumnNames
      {
         public const string SCOPECLAIMNUM = "scopeclaimnum";
         public const string SCOPENUM = "scopenum";
         public const string CLAIMTYPENUM = "claimtypenum";
         public const string FLAGS = "flags";
      }
      /// <summary>
      /// Zero here means no key has been assigned yet, which is what SetMaxnumKey checks for.
      /// </summary>
      private long _scopeclaimnum;
      private long _scopenum;
      private long _claimtypenum;
      private long _flags;

      public long scopeclaimnum
      {
         get { return _scopeclaimnum; }
         set { setFieldIfDifferent(ref _scopeclaimnum, value, "scopeclaimnum"); }
      }

      public long scopenum
      {
         get { return _scopenum; }
         set { setFieldIfDifferent(ref _scopenum, value, "scopenum"); }
      }

      public long claimtypenum
      {
         get { return _claimtypenum; }
         set { setFieldIfDifferent(ref _claimtypenum, value, "claimtypenum"); }
      }

      public long flags
      {
         get { return _flags; }
         set { setFieldIfDifferent(ref _flags, value, "flags"); }
      }

      /// <summary>
      /// Gets the table name
      /// </summary>
      public static string TableName
      {
         get
         {
            if (_tableName == null)
            {
                 // Gives "scopeclaims", which is also the table name used in initTableDef.
                 _tableName = (typeof(scopeclaims)).Name;
            }
            return _tableName;
         }
      }

      protected override void InitializeColumns(DatabaseColumnBuilder builder)
      {
         // Maps the four backing fields by reference, in the same order as Columns.All.
         builder.SetMapAction(objectMapper => {
            objectMapper.MapColumn(ref _scopeclaimnum, Columns.SCOPECLAIMNUM);
            objectMapper.MapColumn(ref _scopenum, Columns.SCOPENUM);
            objectMapper.MapColumn(ref _claimtypenum, Columns.CLAIMTYPENUM);
            objectMapper.MapColumn(ref _flags, Columns.FLAGS);
         });
      }

      /// <summary>
      /// Ensures primary key is not zero. Creates a key if it's zero.
      /// </summary>
      /// <param name="dataSourceName"> The name of the database.Used if need to call GenerateKey().</param>
      ///
      public override void SetMaxnumKey(string dataSourceName)
      {
         // Only a zero key is replaced. A row loaded with scopeclaimnum 7 keeps 7 however often
         // this runs, while a new row at 0 receives a key from GenerateLegacyKey under
         // LegacyKeys.ScopeClaimNum.
         if (scopeclaimnum == 0)
         {
             //Use the KeyGenerator class to create a unique key.
            scopeclaimnum = FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, FenteLor.LegacyKeys.ScopeClaimNum );
         }
      }

      /// <summary>
      /// Returns false, leaving key generation to SetMaxnumKey and the standard base-class path.
      /// </summary>
      public override bool UseNonStandardKeyGeneration
      {
         get { return false; }
      }


      // Private to the DataObject. Use GetTableDefinition instead.
      internal static TableDefinition initTableDef()
      {
        // scopeclaimnum is the sole primary key and the only column with a nonzero MaxNumKey. The
        // index definitions below pick columns by their position in this array.
        ColumnDefinition[] columnsArray = new ColumnDefinition[] {
        new ColumnDefinition("scopeclaimnum", DataType.Integer) { Property = "_scopeclaimnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1168 },
        new ColumnDefinition("scopenum", DataType.Integer) { Property = "_scopenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("claimtypenum", DataType.Integer) { Property = "_claimtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }};
        // scopeclaims1 is the only index here marked IsUnique, and it covers the key. scopeclaims2
        // covers positions 1 and 2, scopenum and claimtypenum, without IsUnique, so this
        // definition does not require that pair to be unique.
        IndexDefinition[] indexArray = new IndexDefinition[] {
        new IndexDefinition("scopeclaims1", new ColumnDefinition[] { columnsArray[0] }, DbSpace.IndexCriticalImmutable) { IsUnique = true },
        new IndexDefinition("scopeclaims2", new ColumnDefinition[] { columnsArray[1], columnsArray[2] }, DbSpace.IndexCriticalImmutable)};
        // Ties the definition to the scopeclaims type, in the same storage space as schevent and
        // scheventitem.
        return new TableDefinition("scopeclaims", columnsArray, indexArray, DbSpace.TableCriticalImmutable, typeof(scopeclaims), "dranerel");
      }

   }
}
