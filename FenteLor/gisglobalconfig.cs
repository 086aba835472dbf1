/*
 * Describes one row of the gisglobalconfig table: an integer primary key, three integer settings
 * (maxfeatures, flags, maxresults) and a cachetime date. initTableDef builds a static
 * TableDefinition that the Columns handles are created against. InitializeColumns binds each
 * private field to its handle in the same order, and the properties pass writes to
 * setFieldIfDifferent with the matching column name. SetMaxnumKey fills the primary key from
 * KeyGenerator only while it is still 0, so it must run before a new row needs its key. A unique
 * index on gisglobalcfgnum keeps keys distinct in the table.
 */
using Meldanix.Data;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Transaction = System.Transactions.Transaction;
#nullable enable annotations

//============================ Class Data Access ===============================
//
// gisglobalconfig
// gisglobalcfgnum(Primary Key), maxfeatures, flags, maxresults, 
// cachetime
//==============================================================================



namespace FenteLor
{
   /// <summary>
   /// gisglobalconfig data access object
   /// </summary>
   [Serializable()]
   public sealed class gisglobalconfig : DataObject
   {
      #region Datatypes

      public static class Columns
      {
         /// <summary>
         /// Each handle reads gisglobalconfig._tableDef, which forces the outer class's static
         /// initializer to build the definition before the handle is created.
         /// </summary>
         public static readonly IntegerColumn GISGLOBALCFGNUM =
         DatabaseColumn.Create<IntegerColumn>(ColumnNames.GISGLOBALCFGNUM, gisglobalconfig._tableDef);
         public static readonly IntegerColumn MAXFEATURES =
         DatabaseColumn.Create<IntegerColumn>(ColumnNames.MAXFEATURES, gisglobalconfig._tableDef);
         public static readonly IntegerColumn FLAGS =
         DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, gisglobalconfig._tableDef);
         public static readonly IntegerColumn MAXRESULTS =
         DatabaseColumn.Create<IntegerColumn>(ColumnNames.MAXRESULTS, gisglobalconfig._tableDef);
         /// <summary>
         /// This is the only DateTimeColumn; the other four are IntegerColumn handles backed by
         /// long fields.
         /// </summary>
         public static readonly DateTimeColumn CACHETIME =
         DatabaseColumn.Create<DateTimeColumn>(ColumnNames.CACHETIME, gisglobalconfig._tableDef);
         public static readonly AllColumns All =
         DatabaseColumn.Create(new DatabaseColumn[] { GISGLOBALCFGNUM, MAXFEATURES, FLAGS, MAXRESULTS, CACHETIME });
      }

      public static class ColumnNames
      {
         public const string GISGLOBALCFGNUM = "gisglobalcfgnum";
         public const string MAXFEATURES = "maxfeatures";
         public const string FLAGS = "flags";
         public const string MAXRESULTS = "maxresults";
         public const string CACHETIME = "cachetime";
      }
      #endregion

      #region Member_Variables

      private long _gisglobalcfgnum = default(long);
      private long _maxfeatures = default(long);
      private long _flags = default(long);
      private long _maxresults = default(long);
      /// <summary>
      /// Starts from the Common.Default date-time constant rather than default(DateTime), so a new
      /// object that never sets cachetime carries that constant.
      /// </summary>
      private DateTime _cachetime = Common.Default.ONBASE_DEFAULT_DATETIME;
      private static string _tableName = null;

      #endregion

      #region Initialization Code

      static TableDefinition _tableDef = initTableDef();

      protected internal override TableDefinition GetTableDefinition()
      {
         return _tableDef;
      }

      #endregion

      #region Data_Access_Methods

      public long gisglobalcfgnum
      {
         get { return _gisglobalcfgnum; }
         set { setFieldIfDifferent<long>(ref _gisglobalcfgnum, value, ColumnNames.GISGLOBALCFGNUM); }
      }

      public long maxfeatures
      {
         get { return _maxfeatures; }
         set { setFieldIfDifferent<long>(ref _maxfeatures, value, ColumnNames.MAXFEATURES); }
      }

      public long flags
      {
         get { return _flags; }
         set { setFieldIfDifferent<long>(ref _flags, value, ColumnNames.FLAGS); }
      }

      public long maxresults
      {
         get { return _maxresults; }
         set { setFieldIfDifferent<long>(ref _maxresults, value, ColumnNames.MAXRESULTS); }
      }

      public DateTime cachetime
      {
         get { return _cachetime; }
         set { setFieldIfDifferent<DateTime>(ref _cachetime, value, ColumnNames.CACHETIME); }
      }

      public static string TableName
      {
         get
         {
            // Lazily caches the CLR type name, which matches the table name string given to
            // TableDefinition.
            if (_tableName == null)
               _tableName = typeof(gisglobalconfig).Name;
            return _tableName;
         }
      }
      #endregion

      #region DataObject_Methods

      protected override void InitializeColumns(DatabaseColumnBuilder builder)
      {
         builder.SetMapAction(objectMapper => {

         objectMapper.MapColumn(ref _gisglobalcfgnum, Columns.GISGLOBALCFGNUM);

         objectMapper.MapColumn(ref _maxfeatures, Columns.MAXFEATURES);

         objectMapper.MapColumn(ref _flags, Columns.FLAGS);

         objectMapper.MapColumn(ref _maxresults, Columns.MAXRESULTS);

         objectMapper.MapColumn(ref _cachetime, Columns.CACHETIME);

         });
      }

      public override void SetMaxnumKey(string dataSourceName)
      {
         // 0 is the field's default, so only an object whose key was never set gets one. For
         // example, a new object with gisglobalcfgnum 0 receives a generated key, while one
         // already set to 57 is left unchanged.
         if (this.gisglobalcfgnum == 0)
         {
            // Assigns through the property, so the generated key goes through setFieldIfDifferent
            // like any caller's write; the data source name is passed straight to the generator.
            this.gisglobalcfgnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.GISGlobalConfigNum);
         }
      }

      public override bool UseNonStandardKeyGeneration
      {
         get
         {
            return false;
         }
      }
      #endregion

      #region Table_and_Column_Definitions

      internal static TableDefinition initTableDef()
      {
         var columnDefs = new ColumnDefinition[] {
         new ColumnDefinition(ColumnNames.GISGLOBALCFGNUM,DataType.Int) { Property = "_gisglobalcfgnum", IsPrimary=true, IsIdentity=false, MaxNumKey=1224 },
         new ColumnDefinition(ColumnNames.MAXFEATURES,DataType.Int) { Property = "_maxfeatures", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
         new ColumnDefinition(ColumnNames.FLAGS,DataType.Int) { Property = "_flags", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
         new ColumnDefinition(ColumnNames.MAXRESULTS,DataType.Int) { Property = "_maxresults", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
         new ColumnDefinition(ColumnNames.CACHETIME,DataType.DateTime) { Property = "_cachetime", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }
         };

         return new TableDefinition("gisglobalconfig", columnDefs,
         new IndexDefinition[] {
         new IndexDefinition("gisglobalconfig1", new ColumnDefinition[] { columnDefs[0] }, DbSpace.Default) { IsUnique = true }
         }, DbSpace.Default, typeof(gisglobalconfig), "dranerel"
         );
      }
      #endregion
   }
}
