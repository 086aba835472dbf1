/*
 * Maps rows of the schevent table to an object with ten fields and describes that table's columns
 * and indexes for the Meldanix.Data layer. initTableDef builds the static table definition once,
 * when the class is first used. The nested Columns class builds its column handles against that
 * definition. InitializeColumns binds each backing field to its column handle by reference, and
 * the properties send every write through setFieldIfDifferent with the column name. Before a new
 * row is saved, SetMaxnumKey can fill in a zero eventnum from the key generator.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{
   /// <summary>
   /// Auto generated class for table schevent
   /// </summary>
   [Serializable]
   public sealed class schevent : Meldanix.Data.DataObject
   {
      /// <summary>
      /// Cached result of TableName; it stays null until that getter first runs.
      /// </summary>
      private static string _tableName;
      /// <summary>
      /// Every instance returns the same shared definition built by initTableDef, so no per-object
      /// schema is created.
      /// </summary>
      protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
      {
          return _tableDef;
      }
      [NonSerialized]
      private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
      public static class Columns
      {
         /// <summary>
         /// Each handle is created from a column name and the shared table definition. The same
         /// name literals are repeated in ColumnNames and initTableDef, so renaming a column means
         /// changing all three places.
         /// </summary>
         public readonly static Meldanix.Data.IntegerColumn EVENTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("eventnum", _tableDef);
         public readonly static Meldanix.Data.CharColumn EVENTNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("eventname", _tableDef);
         public readonly static Meldanix.Data.IntegerColumn EVENTXDATES = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("eventxdates", _tableDef);
         public readonly static Meldanix.Data.IntegerColumn EVENTXFORCE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("eventxforce", _tableDef);
         public readonly static Meldanix.Data.IntegerColumn EVENTXHOUR = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("eventxhour", _tableDef);
         public readonly static Meldanix.Data.IntegerColumn EVENTXMIN = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("eventxmin", _tableDef);
         public readonly static Meldanix.Data.IntegerColumn LASTEXECD = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("lastexecd", _tableDef);
         public readonly static Meldanix.Data.IntegerColumn EVENTFLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("eventflags", _tableDef);
         public readonly static Meldanix.Data.IntegerColumn EXPIRETIME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("expiretime", _tableDef);
         public readonly static Meldanix.Data.CharColumn SEMAPHOREPATH = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("semaphorepath", _tableDef);
         /// <summary>
         /// Static initializers run in textual order, so All must stay below the ten columns it
         /// lists; moved above them, it would be built from null fields.
         /// </summary>
         public readonly static Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(EVENTNUM, EVENTNAME, EVENTXDATES, EVENTXFORCE, EVENTXHOUR, EVENTXMIN, LASTEXECD, EVENTFLAGS, EXPIRETIME, SEMAPHOREPATH);
      }
      /// <summary>
      /// Plain string constants for code that needs a column name rather than a typed column
      /// handle.
      /// </summary>
      public static class ColumnNames
      {
         public const string EVENTNUM = "eventnum";
         public const string EVENTNAME = "eventname";
         public const string EVENTXDATES = "eventxdates";
         public const string EVENTXFORCE = "eventxforce";
         public const string EVENTXHOUR = "eventxhour";
         public const string EVENTXMIN = "eventxmin";
         public const string LASTEXECD = "lastexecd";
         public const string EVENTFLAGS = "eventflags";
         public const string EXPIRETIME = "expiretime";
         public const string SEMAPHOREPATH = "semaphorepath";
      }
      private long _eventnum;
      /// <summary>
      /// String fields start at the shared default string instead of null. The long fields start at
      /// zero, and SetMaxnumKey treats a zero eventnum as having no key yet.
      /// </summary>
      private string _eventname = Common.Default.ONBASE_DEFAULT_STRING;
      private long _eventxdates;
      private long _eventxforce;
      private long _eventxhour;
      private long _eventxmin;
      private long _lastexecd;
      private long _eventflags;
      private long _expiretime;
      private string _semaphorepath = Common.Default.ONBASE_DEFAULT_STRING;

      public long eventnum
      {
         get { return _eventnum; }
         // Setters pass the backing field by reference together with the column name, so the
         // inherited setFieldIfDifferent decides whether to assign the value.
         set { setFieldIfDifferent(ref _eventnum, value, "eventnum"); }
      }

      public string eventname
      {
         get { return _eventname; }
         set { setFieldIfDifferent(ref _eventname, value, "eventname"); }
      }

      public long eventxdates
      {
         get { return _eventxdates; }
         set { setFieldIfDifferent(ref _eventxdates, value, "eventxdates"); }
      }

      public long eventxforce
      {
         get { return _eventxforce; }
         set { setFieldIfDifferent(ref _eventxforce, value, "eventxforce"); }
      }

      public long eventxhour
      {
         get { return _eventxhour; }
         set { setFieldIfDifferent(ref _eventxhour, value, "eventxhour"); }
      }

      public long eventxmin
      {
         get { return _eventxmin; }
         set { setFieldIfDifferent(ref _eventxmin, value, "eventxmin"); }
      }

      public long lastexecd
      {
         get { return _lastexecd; }
         set { setFieldIfDifferent(ref _lastexecd, value, "lastexecd"); }
      }

      public long eventflags
      {
         get { return _eventflags; }
         set { setFieldIfDifferent(ref _eventflags, value, "eventflags"); }
      }

      public long expiretime
      {
         get { return _expiretime; }
         set { setFieldIfDifferent(ref _expiretime, value, "expiretime"); }
      }

      public string semaphorepath
      {
         get { return _semaphorepath; }
         set { setFieldIfDifferent(ref _semaphorepath, value, "semaphorepath"); }
      }

      /// <summary>
      /// Gets the table name
      /// </summary>
      public static string TableName
      {
         // Lazily stores the class name, "schevent", which is the same name passed to
         // TableDefinition. Two threads can both take the null branch, but each stores the same
         // string.
         get
         {
            if (_tableName == null)
            {
                 _tableName = (typeof(schevent)).Name;
            }
            return _tableName;
         }
      }

      protected override void InitializeColumns(DatabaseColumnBuilder builder)
      {
         // The map action binds each backing field by reference to its column handle and covers
         // the same ten columns as Columns.All, so a new column needs a line here as well.
         builder.SetMapAction(objectMapper => {
            objectMapper.MapColumn(ref _eventnum, Columns.EVENTNUM);
            objectMapper.MapColumn(ref _eventname, Columns.EVENTNAME);
            objectMapper.MapColumn(ref _eventxdates, Columns.EVENTXDATES);
            objectMapper.MapColumn(ref _eventxforce, Columns.EVENTXFORCE);
            objectMapper.MapColumn(ref _eventxhour, Columns.EVENTXHOUR);
            objectMapper.MapColumn(ref _eventxmin, Columns.EVENTXMIN);
            objectMapper.MapColumn(ref _lastexecd, Columns.LASTEXECD);
            objectMapper.MapColumn(ref _eventflags, Columns.EVENTFLAGS);
            objectMapper.MapColumn(ref _expiretime, Columns.EXPIRETIME);
            objectMapper.MapColumn(ref _semaphorepath, Columns.SEMAPHOREPATH);
         });
      }

      /// <summary>
      /// Ensures primary key is not zero. Creates a key if it's zero.
      /// </summary>
      /// <param name="dataSourceName"> The name of the database.Used if need to call GenerateKey().</param>
      ///
      public override void SetMaxnumKey(string dataSourceName)
      {
         // Only zero triggers generation; any other value, negative included, is kept. Calling
         // this again on a row whose key is already 42 leaves 42 unchanged, while a new object
         // with eventnum 0 gets a key from GenerateLegacyKey for the given data source.
         if (eventnum == 0)
         {
             //Use the KeyGenerator class to create a unique key.
            eventnum = FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, FenteLor.LegacyKeys.EventNum );
         }
      }

      /// <summary>
      /// Returns false, so key handling follows the base class's standard path together with
      /// SetMaxnumKey above.
      /// </summary>
      public override bool UseNonStandardKeyGeneration
      {
         get { return false; }
      }


      // Private to the DataObject. Use GetTableDefinition instead.
      internal static TableDefinition initTableDef()
      {
        // The index definitions below pick columns by their position in this array, so column
        // order matters. eventnum is the sole primary key and the only column with a nonzero
        // MaxNumKey. Property holds each backing field's name as a string literal, so renaming a
        // field does not update it.
        ColumnDefinition[] columnsArray = new ColumnDefinition[] {
        new ColumnDefinition("eventnum", DataType.Integer) { Property = "_eventnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 17 },
        new ColumnDefinition("eventname", DataType.Char, 80) { Property = "_eventname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("eventxdates", DataType.Integer) { Property = "_eventxdates", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("eventxforce", DataType.Integer) { Property = "_eventxforce", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("eventxhour", DataType.Integer) { Property = "_eventxhour", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("eventxmin", DataType.Integer) { Property = "_eventxmin", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("lastexecd", DataType.Integer) { Property = "_lastexecd", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("eventflags", DataType.Integer) { Property = "_eventflags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("expiretime", DataType.Integer) { Property = "_expiretime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("semaphorepath", DataType.Char, 255) { Property = "_semaphorepath", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }};
        // schevent1 covers eventnum alone, and schevent2 covers positions 4 and 5, eventxhour and
        // eventxmin. Inserting a column before them would shift schevent2 onto other columns.
        // Neither index sets IsUnique.
        IndexDefinition[] indexArray = new IndexDefinition[] {
        new IndexDefinition("schevent1", new ColumnDefinition[] { columnsArray[0] }, DbSpace.IndexCriticalImmutable),
        new IndexDefinition("schevent2", new ColumnDefinition[] { columnsArray[4], columnsArray[5] }, DbSpace.IndexCriticalImmutable)};
        // The table name passed here matches TableName and ColumnNames, and the type argument ties
        // the definition back to this class.
        return new TableDefinition("schevent", columnsArray, indexArray, DbSpace.TableCriticalImmutable, typeof(schevent), "dranerel");
      }

   }
}
