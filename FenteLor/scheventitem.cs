/*
 * Maps rows of the scheventitem table to an object with six long fields, using the same pattern as
 * schevent. That pattern is a static table definition built once by initTableDef, column handles
 * in Columns built against it, a map action binding fields to columns, and setters that go through
 * setFieldIfDifferent. Its primary key is composite, made of eventkey, eventtype and eventnum.
 * Nothing here generates a key, so the caller supplies all three values.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{
   /// <summary>
   /// Auto generated class for table scheventitem
   /// </summary>
   [Serializable]
   public sealed class scheventitem : Meldanix.Data.DataObject
   {
      /// <summary>
      /// Filled on the first read of TableName.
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
         public readonly static Meldanix.Data.IntegerColumn EVENTKEY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("eventkey", _tableDef);
         public readonly static Meldanix.Data.IntegerColumn EVENTTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("eventtype", _tableDef);
         /// <summary>
         /// Holds a column with the same name as schevent's primary key, though this definition
         /// declares no link between the two tables.
         /// </summary>
         public readonly static Meldanix.Data.IntegerColumn EVENTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("eventnum", _tableDef);
         public readonly static Meldanix.Data.IntegerColumn REGISTERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("registernum", _tableDef);
         public readonly static Meldanix.Data.IntegerColumn EVENTFLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("eventflags", _tableDef);
         public readonly static Meldanix.Data.IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seqnum", _tableDef);
         /// <summary>
         /// Must stay after the six columns it lists, because static fields initialize in textual
         /// order.
         /// </summary>
         public readonly static Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(EVENTKEY, EVENTTYPE, EVENTNUM, REGISTERNUM, EVENTFLAGS, SEQNUM);
      }
      public static class ColumnNames
      {
         public const string EVENTKEY = "eventkey";
         public const string EVENTTYPE = "eventtype";
         public const string EVENTNUM = "eventnum";
         public const string REGISTERNUM = "registernum";
         public const string EVENTFLAGS = "eventflags";
         public const string SEQNUM = "seqnum";
      }
      private long _eventkey;
      private long _eventtype;
      private long _eventnum;
      private long _registernum;
      private long _eventflags;
      /// <summary>
      /// All six fields default to zero, and nothing in this class replaces a zero key part with a
      /// generated value.
      /// </summary>
      private long _seqnum;

      public long eventkey
      {
         get { return _eventkey; }
         set { setFieldIfDifferent(ref _eventkey, value, "eventkey"); }
      }

      public long eventtype
      {
         get { return _eventtype; }
         set { setFieldIfDifferent(ref _eventtype, value, "eventtype"); }
      }

      public long eventnum
      {
         get { return _eventnum; }
         set { setFieldIfDifferent(ref _eventnum, value, "eventnum"); }
      }

      public long registernum
      {
         get { return _registernum; }
         set { setFieldIfDifferent(ref _registernum, value, "registernum"); }
      }

      public long eventflags
      {
         get { return _eventflags; }
         set { setFieldIfDifferent(ref _eventflags, value, "eventflags"); }
      }

      public long seqnum
      {
         get { return _seqnum; }
         set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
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
                 // Yields "scheventitem", matching the name given to TableDefinition below.
                 _tableName = (typeof(scheventitem)).Name;
            }
            return _tableName;
         }
      }

      protected override void InitializeColumns(DatabaseColumnBuilder builder)
      {
         // Binds all six backing fields by reference; the list matches Columns.All and has to grow
         // with it.
         builder.SetMapAction(objectMapper => {
            objectMapper.MapColumn(ref _eventkey, Columns.EVENTKEY);
            objectMapper.MapColumn(ref _eventtype, Columns.EVENTTYPE);
            objectMapper.MapColumn(ref _eventnum, Columns.EVENTNUM);
            objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
            objectMapper.MapColumn(ref _eventflags, Columns.EVENTFLAGS);
            objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
         });
      }

      /// <summary>
      /// Left empty. With a three-part key and every MaxNumKey at zero, there is no single column
      /// to generate, so the key values stay exactly as the caller set them, zero included.
      /// </summary>
      public override void SetMaxnumKey(string dataSourceName)
      {
      }

      /// <summary>
      /// Returns false, so the standard base-class key path applies, which here generates nothing.
      /// </summary>
      public override bool UseNonStandardKeyGeneration
      {
         get { return false; }
      }


      // Private to the DataObject. Use GetTableDefinition instead.
      internal static TableDefinition initTableDef()
      {
        // The first three columns are each marked IsPrimary and together form the key; each
        // Property string names a backing field.
        ColumnDefinition[] columnsArray = new ColumnDefinition[] {
        new ColumnDefinition("eventkey", DataType.Integer) { Property = "_eventkey", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("eventtype", DataType.Integer) { Property = "_eventtype", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("eventnum", DataType.Integer) { Property = "_eventnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("registernum", DataType.Integer) { Property = "_registernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("eventflags", DataType.Integer) { Property = "_eventflags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("seqnum", DataType.Integer) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }};
        // The index array is empty, so this definition declares no index, not even one over the
        // key columns.
        IndexDefinition[] indexArray = new IndexDefinition[] {
    };
        // Uses the same storage space and trailing argument as schevent and scopeclaims.
        return new TableDefinition("scheventitem", columnsArray, indexArray, DbSpace.TableCriticalImmutable, typeof(scheventitem), "dranerel");
      }

   }
}
