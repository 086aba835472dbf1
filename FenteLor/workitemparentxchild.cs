/*
 * Maps one row of the workitemparentxchild table to a serializable object with thirteen fields:
 * twelve longs and one DateTime. initTableDef builds the schema once, during type initialization,
 * and both GetTableDefinition and every nested Columns handle reuse that single instance. Each
 * property setter passes its change to setFieldIfDifferent along with the column name.
 * InitializeColumns gives the mapper direct references to the backing fields, so anything the
 * mapper writes through them bypasses the setters. No column is marked primary, identity or
 * MaxNumKey, which fits the empty SetMaxnumKey and the false UseNonStandardKeyGeneration.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
   [Serializable]
   public sealed class workitemparentxchild : DataObject
   {   
      /// <summary>
      /// initTableDef fills this when the type is first initialized. Every instance returns this
      /// one shared definition, and Columns passes it to each column it creates, so all of them
      /// point at the same schema object.
      /// </summary>
      [NonSerialized]
      private static TableDefinition _tableDef = initTableDef();
      /// <summary>
      /// Returns the shared static definition rather than building a new one, so repeated calls
      /// always yield the identical object.
      /// </summary>
      protected internal override TableDefinition GetTableDefinition()
      {
          return _tableDef;
      }
      /// <summary>
      /// Backing fields have no initializer, so each long starts at 0; completedatetime is the only
      /// field given an explicit starting value.
      /// </summary>
      long _wfchildbatchnum;
      /// <summary>
      /// Each setter passes the field by reference, the new value and a column-name literal to
      /// setFieldIfDifferent. That literal must match ColumnNames and the name in initTableDef,
      /// because nothing ties the three together at compile time.
      /// </summary>
      public long wfchildbatchnum
      {
          get
          {
              return _wfchildbatchnum ;
          }
          set
          {
              this.setFieldIfDifferent( ref _wfchildbatchnum, value, "wfchildbatchnum");
          }
      }

      long _contentnum;
      public long contentnum
      {
          get
          {
              return _contentnum ;
          }
          set
          {
              this.setFieldIfDifferent( ref _contentnum, value, "contentnum");
          }
      }

      long _contentclassnum;
      public long contentclassnum
      {
          get
          {
              return _contentclassnum ;
          }
          set
          {
              this.setFieldIfDifferent( ref _contentclassnum, value, "contentclassnum");
          }
      }

      long _wfcontenttype;
      public long wfcontenttype
      {
          get
          {
              return _wfcontenttype ;
          }
          set
          {
              this.setFieldIfDifferent( ref _wfcontenttype, value, "wfcontenttype");
          }
      }

      long _usernum;
      public long usernum
      {
          get
          {
              return _usernum ;
          }
          set
          {
              this.setFieldIfDifferent( ref _usernum, value, "usernum");
          }
      }

      long _lcnum;
      public long lcnum
      {
          get
          {
              return _lcnum ;
          }
          set
          {
              this.setFieldIfDifferent( ref _lcnum, value, "lcnum");
          }
      }

      long _statenum;
      public long statenum
      {
          get
          {
              return _statenum ;
          }
          set
          {
              this.setFieldIfDifferent( ref _statenum, value, "statenum");
          }
      }

      long _lcnumcomplete;
      public long lcnumcomplete
      {
          get
          {
              return _lcnumcomplete ;
          }
          set
          {
              this.setFieldIfDifferent( ref _lcnumcomplete, value, "lcnumcomplete");
          }
      }

      long _statenumcomplete;
      public long statenumcomplete
      {
          get
          {
              return _statenumcomplete ;
          }
          set
          {
              this.setFieldIfDifferent( ref _statenumcomplete, value, "statenumcomplete");
          }
      }

      long _actionnumcomplete;
      public long actionnumcomplete
      {
          get
          {
              return _actionnumcomplete ;
          }
          set
          {
              this.setFieldIfDifferent( ref _actionnumcomplete, value, "actionnumcomplete");
          }
      }

      long _completestatus;
      public long completestatus
      {
          get
          {
              return _completestatus ;
          }
          set
          {
              this.setFieldIfDifferent( ref _completestatus, value, "completestatus");
          }
      }

      /// <summary>
      /// Starts at the shared default from Common.Default instead of default(DateTime). A new
      /// object keeps that value until a setter or the mapper replaces it.
      /// </summary>
      System.DateTime _completedatetime = Common.Default.ONBASE_DEFAULT_DATETIME;
      public System.DateTime completedatetime
      {
          get
          {
              return _completedatetime ;
          }
          set
          {
              this.setFieldIfDifferent( ref _completedatetime, value, "completedatetime");
          }
      }

      long _flags;
      public long flags
      {
          get
          {
              return _flags ;
          }
          set
          {
              this.setFieldIfDifferent( ref _flags, value, "flags");
          }
      }


      /// <summary>
      /// Stays null until the first read of TableName.
      /// </summary>
      static string _tableName;
      public static string TableName
      {
          get
          {
              // If two threads race on the first read, both store the same string, so the result
              // does not change. Example: the first read yields "workitemparentxchild", the same
              // name that initTableDef passes to TableDefinition.
              if (_tableName == null)
              {
                  _tableName = typeof(workitemparentxchild).Name;
              }
              return _tableName;
          }
      }
      
      /// <summary>
      /// Registers a map action instead of mapping right away. The mapper receives each backing
      /// field by ref, paired with its Columns handle, so it reads and writes the fields directly.
      /// The calls follow the c1 to c13 order of initTableDef. Adding a column means adding a
      /// field, a property, a ColumnNames constant, a Columns handle, a MapColumn call and a
      /// ColumnDefinition.
      /// </summary>
      protected override void InitializeColumns(DatabaseColumnBuilder builder)
      {
         builder.SetMapAction(
            objectMapper =>
            {
               objectMapper.MapColumn(ref _wfchildbatchnum, Columns.WFCHILDBATCHNUM);
               objectMapper.MapColumn(ref _contentnum, Columns.CONTENTNUM);
               objectMapper.MapColumn(ref _contentclassnum, Columns.CONTENTCLASSNUM);
               objectMapper.MapColumn(ref _wfcontenttype, Columns.WFCONTENTTYPE);
               objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
               objectMapper.MapColumn(ref _lcnum, Columns.LCNUM);
               objectMapper.MapColumn(ref _statenum, Columns.STATENUM);
               objectMapper.MapColumn(ref _lcnumcomplete, Columns.LCNUMCOMPLETE);
               objectMapper.MapColumn(ref _statenumcomplete, Columns.STATENUMCOMPLETE);
               objectMapper.MapColumn(ref _actionnumcomplete, Columns.ACTIONNUMCOMPLETE);
               objectMapper.MapColumn(ref _completestatus, Columns.COMPLETESTATUS);
               // This is the only DateTime mapping. It must stay paired with the DateTimeColumn
               // handle and with DataType.DateTime on c12.
               objectMapper.MapColumn(ref _completedatetime, Columns.COMPLETEDATETIME);
               objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            }
         );
      } 


      /// <summary>
      /// String constants for code that refers to columns by name. initTableDef and the setters use
      /// their own literals, so renaming a column means editing all three places.
      /// </summary>
      public static class ColumnNames
      {
         public const string WFCHILDBATCHNUM = "wfchildbatchnum";
         public const string CONTENTNUM = "contentnum";
         public const string CONTENTCLASSNUM = "contentclassnum";
         public const string WFCONTENTTYPE = "wfcontenttype";
         public const string USERNUM = "usernum";
         public const string LCNUM = "lcnum";
         public const string STATENUM = "statenum";
         public const string LCNUMCOMPLETE = "lcnumcomplete";
         public const string STATENUMCOMPLETE = "statenumcomplete";
         public const string ACTIONNUMCOMPLETE = "actionnumcomplete";
         public const string COMPLETESTATUS = "completestatus";
         public const string COMPLETEDATETIME = "completedatetime";
         public const string FLAGS = "flags";
      }

      /// <summary>
      /// Typed column handles. The first read of any of them triggers the outer class's static
      /// initialization, so _tableDef is already built when DatabaseColumn.Create receives it.
      /// </summary>
      public static class Columns
      {
         public static readonly IntegerColumn WFCHILDBATCHNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.WFCHILDBATCHNUM, _tableDef);
         public static readonly IntegerColumn CONTENTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CONTENTNUM, _tableDef);
         public static readonly IntegerColumn CONTENTCLASSNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CONTENTCLASSNUM, _tableDef);
         public static readonly IntegerColumn WFCONTENTTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.WFCONTENTTYPE, _tableDef);
         public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERNUM, _tableDef);
         public static readonly IntegerColumn LCNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.LCNUM, _tableDef);
         public static readonly IntegerColumn STATENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.STATENUM, _tableDef);
         public static readonly IntegerColumn LCNUMCOMPLETE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.LCNUMCOMPLETE, _tableDef);
         public static readonly IntegerColumn STATENUMCOMPLETE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.STATENUMCOMPLETE, _tableDef);
         public static readonly IntegerColumn ACTIONNUMCOMPLETE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ACTIONNUMCOMPLETE, _tableDef);
         public static readonly IntegerColumn COMPLETESTATUS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.COMPLETESTATUS, _tableDef);
         /// <summary>
         /// The handle type must agree with the DateTime backing field and with DataType.DateTime
         /// in initTableDef.
         /// </summary>
         public static readonly DateTimeColumn COMPLETEDATETIME = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.COMPLETEDATETIME, _tableDef);
         public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);

         
         /// <summary>
         /// Groups the thirteen handles in declaration order. A new column is left out of All
         /// unless it is also appended here.
         /// </summary>
         public static readonly AllColumns All = DatabaseColumn.Create(WFCHILDBATCHNUM, CONTENTNUM, CONTENTCLASSNUM, WFCONTENTTYPE, USERNUM, LCNUM, STATENUM, LCNUMCOMPLETE, STATENUMCOMPLETE, ACTIONNUMCOMPLETE, COMPLETESTATUS, COMPLETEDATETIME, FLAGS);
      }
      
      public workitemparentxchild() :
         base()
      {
      }

      /// <summary>
      /// Intentionally empty: no ColumnDefinition in initTableDef sets MaxNumKey above 0 or marks
      /// itself primary, so there is no key value to assign.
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
      
      /// <summary>
      /// Builds the complete schema: thirteen column definitions whose Property strings name the
      /// private backing fields, one index, and the table that holds them. The _tableDef
      /// initializer runs it once; any other call would produce a separate definition that nothing
      /// else shares.
      /// </summary>
      internal static TableDefinition initTableDef()
      {
          // Every column has IsPrimary and IsIdentity false and MaxNumKey 0, so the definition
          // declares no generated key.
          ColumnDefinition c1 = new ColumnDefinition("wfchildbatchnum", DataType.Integer) { Property = "_wfchildbatchnum" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 };
          ColumnDefinition c2 = new ColumnDefinition("contentnum", DataType.Integer) { Property = "_contentnum" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 };
          ColumnDefinition c3 = new ColumnDefinition("contentclassnum", DataType.Integer) { Property = "_contentclassnum" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 };
          ColumnDefinition c4 = new ColumnDefinition("wfcontenttype", DataType.Integer) { Property = "_wfcontenttype" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 };
          ColumnDefinition c5 = new ColumnDefinition("usernum", DataType.Integer) { Property = "_usernum" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 };
          ColumnDefinition c6 = new ColumnDefinition("lcnum", DataType.Integer) { Property = "_lcnum" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 };
          ColumnDefinition c7 = new ColumnDefinition("statenum", DataType.Integer) { Property = "_statenum" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 };
          ColumnDefinition c8 = new ColumnDefinition("lcnumcomplete", DataType.Integer) { Property = "_lcnumcomplete" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 };
          ColumnDefinition c9 = new ColumnDefinition("statenumcomplete", DataType.Integer) { Property = "_statenumcomplete" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 };
          ColumnDefinition c10 = new ColumnDefinition("actionnumcomplete", DataType.Integer) { Property = "_actionnumcomplete" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 };
          ColumnDefinition c11 = new ColumnDefinition("completestatus", DataType.Integer) { Property = "_completestatus" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 };
          ColumnDefinition c12 = new ColumnDefinition("completedatetime", DataType.DateTime) { Property = "_completedatetime" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 };
          ColumnDefinition c13 = new ColumnDefinition("flags", DataType.Integer) { Property = "_flags" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 };
          
          // The index covers c1 to c4 in that order: wfchildbatchnum, contentnum, contentclassnum
          // and wfcontenttype. The other nine columns have no index.
          IndexDefinition i1 = new IndexDefinition("workitemparentxchild2", new ColumnDefinition[] { c1,c2,c3,c4 }, DbSpace.Table);

          ColumnDefinition[] listc = {  c1,  c2,  c3,  c4,  c5,  c6,  c7,  c8,  c9,  c10,  c11,  c12,  c13 };
          IndexDefinition[] listi = { i1 };

          // The table is placed in the same DbSpace.Table as its index, under the "dranerel" owner.
          return new TableDefinition("workitemparentxchild",  listc, listi, DbSpace.Table, typeof(workitemparentxchild), "dranerel");

      }
   }
}
