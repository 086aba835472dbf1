/*
 * Maps one row of the entitynotification table onto an object: private fields hold the column
 * values, the public properties write through setFieldIfDifferent, and InitializeColumns binds
 * each field by reference to a typed column handle. The table schema (21 columns, a unique key
 * index and an index on owner type and owner id) is built once by initTableDef into the static
 * _tableDef. GetTableDefinition and the nested Columns class both read that shared definition.
 * SetMaxnumKey fills the primary key from the legacy key generator only while it is still zero.
 * The same column name appears as a literal in the setters, in initTableDef, in Columns and in
 * ColumnNames, so renaming a column means changing every one of them.
 */
namespace FenteLor
{
   using Meldanix.Data;


   #region === Class ===

   /// <summary>
   /// Each instance holds the values of one row; the schema and column handles are static and
   /// shared by all instances.
   /// </summary>
   [System.Serializable]
   public sealed class entitynotification : DataObject
   {
   #region === Members ===

      /// <summary>
      /// Primary key value; zero is the unassigned state that SetMaxnumKey tests for before
      /// generating a key.
      /// </summary>
      private long _etnotificationnum;
      private long _etnotificationmethod;
      /// <summary>
      /// String fields start at the shared default string rather than null, so a new object carries
      /// that default until a value is set or mapped in.
      /// </summary>
      private string _etnotificationname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
      private string _etdescription = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
      private long _etownertype;
      private long _etownerid;
      private long _etnotifytesttype;
      private string _etnotifytestsource = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
      private long _etnotifytestoperator;
      private string _etnotifytestvalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
      private long _etiterationflags;
      private string _etrecipients = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
      private long _etdeliveryflags;
      /// <summary>
      /// Unlike the other members, this field and its column carry no "et" prefix; the same name is
      /// used in the property, the column definition and both nested classes.
      /// </summary>
      private long _flags;
      private long _etresourcenum;
      private string _etnotifytestfromvalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
      private long _etnotifyfromtestop;
      /// <summary>
      /// Backed by a DataType.String column of size 64000, while the other string fields use
      /// BoundCharType columns of size 100 or 255.
      /// </summary>
      private string _entitytext = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
      private long _etminschemaver;
      private long _etmaxschemaver;
      private long _etpatchverdelta;

      [System.NonSerialized]
      private static TableDefinition _tableDef = initTableDef();
      /// <summary>
      /// Filled lazily by the TableName getter on first read.
      /// </summary>
      private static string _tableName;

   #endregion

   #region === Methods ===

      /// <summary>
      /// Returns the shared static definition, so every instance reports the same schema object.
      /// </summary>
      protected internal override TableDefinition GetTableDefinition()
      {
         return _tableDef;
      } // End of GetTableDefinition


   #region    === Accessors ===

      public long etnotificationnum
      {
         get { return _etnotificationnum; }

         // Passes the field by reference together with the new value and the column name; that
         // name string must match the column name given in initTableDef.
         set { setFieldIfDifferent(ref this._etnotificationnum, value, "etnotificationnum"); }
      }
      public long etnotificationmethod
      {
         get { return _etnotificationmethod; }

         set { setFieldIfDifferent(ref this._etnotificationmethod, value, "etnotificationmethod"); }
      }
      public string etnotificationname
      {
         get { return this._etnotificationname; }

         set { setFieldIfDifferent(ref this._etnotificationname, value, "etnotificationname"); }
      }
      public string etdescription
      {
         get { return this._etdescription; }

         set { setFieldIfDifferent(ref this._etdescription, value, "etdescription"); }
      }
      public long etownertype
      {
         get { return _etownertype; }

         set { setFieldIfDifferent(ref this._etownertype, value, "etownertype"); }
      }
      public long etownerid
      {
         get { return _etownerid; }

         set { setFieldIfDifferent(ref this._etownerid, value, "etownerid"); }
      }
      public long etnotifytesttype
      {
         get { return _etnotifytesttype; }

         set { setFieldIfDifferent(ref this._etnotifytesttype, value, "etnotifytesttype"); }
      }
      public string etnotifytestsource
      {
         get { return this._etnotifytestsource; }

         set { setFieldIfDifferent(ref this._etnotifytestsource, value, "etnotifytestsource"); }
      }
      public long etnotifytestoperator
      {
         get { return _etnotifytestoperator; }

         set { setFieldIfDifferent(ref this._etnotifytestoperator, value, "etnotifytestoperator"); }
      }
      public string etnotifytestvalue
      {
         get { return this._etnotifytestvalue; }

         set { setFieldIfDifferent(ref this._etnotifytestvalue, value, "etnotifytestvalue"); }
      }
      public long etiterationflags
      {
         get { return _etiterationflags; }

         set { setFieldIfDifferent(ref this._etiterationflags, value, "etiterationflags"); }
      }
      public string etrecipients
      {
         get { return this._etrecipients; }

         set { setFieldIfDifferent(ref this._etrecipients, value, "etrecipients"); }
      }
      public long etdeliveryflags
      {
         get { return _etdeliveryflags; }

         set { setFieldIfDifferent(ref this._etdeliveryflags, value, "etdeliveryflags"); }
      }
      /// <summary>
      /// The property name matches the column name "flags" exactly, without the "et" prefix the
      /// other members use.
      /// </summary>
      public long flags
      {
         get { return _flags; }

         set { setFieldIfDifferent(ref this._flags, value, "flags"); }
      }
      public long etresourcenum
      {
         get { return _etresourcenum; }

         set { setFieldIfDifferent(ref this._etresourcenum, value, "etresourcenum"); }
      }
      public string etnotifytestfromvalue
      {
         get { return this._etnotifytestfromvalue; }

         set { setFieldIfDifferent(ref this._etnotifytestfromvalue, value, "etnotifytestfromvalue"); }
      }
      public long etnotifyfromtestop
      {
         get { return _etnotifyfromtestop; }

         set { setFieldIfDifferent(ref this._etnotifyfromtestop, value, "etnotifyfromtestop"); }
      }
      /// <summary>
      /// Holds the large text column; its handle in Columns is a VarcharColumn, not a CharColumn
      /// like the other strings.
      /// </summary>
      public string entitytext
      {
         get { return this._entitytext; }

         set { setFieldIfDifferent(ref this._entitytext, value, "entitytext"); }
      }
      public long etminschemaver
      {
         get { return _etminschemaver; }

         set { setFieldIfDifferent(ref this._etminschemaver, value, "etminschemaver"); }
      }
      public long etmaxschemaver
      {
         get { return _etmaxschemaver; }

         set { setFieldIfDifferent(ref this._etmaxschemaver, value, "etmaxschemaver"); }
      }
      public long etpatchverdelta
      {
         get { return _etpatchverdelta; }

         set { setFieldIfDifferent(ref this._etpatchverdelta, value, "etpatchverdelta"); }
      }

      /// <summary>
      /// Derived from the class name, so it yields "entitynotification", the same literal
      /// initTableDef passes as the table name; renaming the class would change this value but not
      /// the literal.
      /// </summary>
      public static string TableName
      {
         get
         {
            // No lock is taken; two threads reading this at the same time may both assign, but
            // each assigns the same name.
            if ( null == _tableName )
            {
               _tableName = typeof(entitynotification).Name;
            }
            return _tableName;
         }
      }


   #endregion

   #region    === Table definition ===

      /// <summary>
      /// Registers a mapping action instead of mapping straight away; the lambda captures this
      /// instance, so the refs point at this object's fields.
      /// </summary>
      protected override void InitializeColumns(DatabaseColumnBuilder builder)
     {
        builder.SetMapAction(objectMapper =>
        {
           // Passing each field by reference lets the mapper reach the field directly rather than
           // through its property setter; the calls follow the same order as the column
           // definitions in initTableDef.
           objectMapper.MapColumn(ref _etnotificationnum, Columns.ETNOTIFICATIONNUM);
             
           objectMapper.MapColumn(ref _etnotificationmethod, Columns.ETNOTIFICATIONMETHOD);
             
           objectMapper.MapColumn(ref _etnotificationname, Columns.ETNOTIFICATIONNAME);
             
           objectMapper.MapColumn(ref _etdescription, Columns.ETDESCRIPTION);
             
           objectMapper.MapColumn(ref _etownertype, Columns.ETOWNERTYPE);
             
           objectMapper.MapColumn(ref _etownerid, Columns.ETOWNERID);
             
           objectMapper.MapColumn(ref _etnotifytesttype, Columns.ETNOTIFYTESTTYPE);
             
           objectMapper.MapColumn(ref _etnotifytestsource, Columns.ETNOTIFYTESTSOURCE);
             
           objectMapper.MapColumn(ref _etnotifytestoperator, Columns.ETNOTIFYTESTOPERATOR);
             
           objectMapper.MapColumn(ref _etnotifytestvalue, Columns.ETNOTIFYTESTVALUE);
             
           objectMapper.MapColumn(ref _etiterationflags, Columns.ETITERATIONFLAGS);
             
           objectMapper.MapColumn(ref _etrecipients, Columns.ETRECIPIENTS);
             
           objectMapper.MapColumn(ref _etdeliveryflags, Columns.ETDELIVERYFLAGS);
             
           objectMapper.MapColumn(ref _flags, Columns.FLAGS);
             
           objectMapper.MapColumn(ref _etresourcenum, Columns.ETRESOURCENUM);
             
           objectMapper.MapColumn(ref _etnotifytestfromvalue, Columns.ETNOTIFYTESTFROMVALUE);
             
           objectMapper.MapColumn(ref _etnotifyfromtestop, Columns.ETNOTIFYFROMTESTOP);
             
            // The large text field is bound to the VarcharColumn handle, matching its
            // DataType.String definition.
            objectMapper.MapColumn(ref _entitytext, Columns.ENTITYTEXT);
              
           objectMapper.MapColumn(ref _etminschemaver, Columns.ETMINSCHEMAVER);
             
           objectMapper.MapColumn(ref _etmaxschemaver, Columns.ETMAXSCHEMAVER);
             
           objectMapper.MapColumn(ref _etpatchverdelta, Columns.ETPATCHVERDELTA);
             
        });
     }//End of initialize columns


     /// <summary>
     /// Assigns a key only when none is set, so calling this again leaves the key unchanged. For
     /// example, a new object with etnotificationnum 0 receives a generated value, while one
     /// already holding 42 keeps 42.
     /// </summary>
     public override void SetMaxnumKey(string dataSourceName)
     {

    if (etnotificationnum == 0)
    {
      // Assigns through the property, so the new key goes through setFieldIfDifferent like any
      // other change; dataSourceName is passed on unchanged to the generator.
      etnotificationnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EtNotificationNum);
    }
     }
     
      /// <summary>
      /// Always reports false for this table.
      /// </summary>
      public override bool UseNonStandardKeyGeneration
      {
         get { return false; }
      }

   #region === COLUMN DEFS ===
   /// <summary>
   /// Called once from the static field initializer; it builds 21 column definitions, two indexes
   /// and the table definition that ties them to this type.
   /// </summary>
   internal static TableDefinition initTableDef()
   {
   #region    === initialize column definitions ===
      // Each Property value names the private field that holds the column; etnotificationnum is
      // the only column marked primary, and no column is marked identity, leaving the key value to
      // SetMaxnumKey.
      ColumnDefinition[] columns = 
      {
         new ColumnDefinition("etnotificationnum", DataType.IntegerType) 
         {
            // Only the key column carries a nonzero MaxNumKey; every other column sets 0.
            Property = "_etnotificationnum",
            IsPrimary = true,
            IsIdentity = false,
            MaxNumKey = 583
         }, 
         new ColumnDefinition("etnotificationmethod", DataType.IntegerType) 
         {
            Property = "_etnotificationmethod",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0
         }, 
         new ColumnDefinition("etnotificationname", DataType.BoundCharType, 100) 
         {
            Property = "_etnotificationname",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0
         }, 
         new ColumnDefinition("etdescription", DataType.BoundCharType, 255) 
         {
            Property = "_etdescription",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0
         }, 
         new ColumnDefinition("etownertype", DataType.IntegerType) 
         {
            Property = "_etownertype",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0
         }, 
         new ColumnDefinition("etownerid", DataType.IntegerType) 
         {
            Property = "_etownerid",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0
         }, 
         new ColumnDefinition("etnotifytesttype", DataType.IntegerType) 
         {
            Property = "_etnotifytesttype",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0
         }, 
         new ColumnDefinition("etnotifytestsource", DataType.BoundCharType, 255) 
         {
            Property = "_etnotifytestsource",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0
         }, 
         new ColumnDefinition("etnotifytestoperator", DataType.IntegerType) 
         {
            Property = "_etnotifytestoperator",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0
         }, 
         new ColumnDefinition("etnotifytestvalue", DataType.BoundCharType, 255) 
         {
            Property = "_etnotifytestvalue",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0
         }, 
         new ColumnDefinition("etiterationflags", DataType.IntegerType) 
         {
            Property = "_etiterationflags",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0
         }, 
         new ColumnDefinition("etrecipients", DataType.BoundCharType, 255) 
         {
            Property = "_etrecipients",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0
         }, 
         new ColumnDefinition("etdeliveryflags", DataType.IntegerType) 
         {
            Property = "_etdeliveryflags",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0
         }, 
         new ColumnDefinition("flags", DataType.IntegerType) 
         {
            Property = "_flags",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0
         }, 
         new ColumnDefinition("etresourcenum", DataType.IntegerType) 
         {
            Property = "_etresourcenum",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0
         }, 
         new ColumnDefinition("etnotifytestfromvalue", DataType.BoundCharType, 255) 
         {
            Property = "_etnotifytestfromvalue",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0
         }, 
         new ColumnDefinition("etnotifyfromtestop", DataType.IntegerType) 
         {
            Property = "_etnotifyfromtestop",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0
         }, 
         new ColumnDefinition("entitytext", DataType.String, 64000) 
         {
            Property = "_entitytext",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0
         }, 
         new ColumnDefinition("etminschemaver", DataType.IntegerType) 
         {
            Property = "_etminschemaver",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0
         }, 
         new ColumnDefinition("etmaxschemaver", DataType.IntegerType) 
         {
            Property = "_etmaxschemaver",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0
         }, 
         new ColumnDefinition("etpatchverdelta", DataType.IntegerType) 
         {
            Property = "_etpatchverdelta",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0
         }, 
      };
   #endregion

   #region    === indexes ===
      // Indexes refer to columns by array position: columns[0] is etnotificationnum, and
      // columns[4] and columns[5] are etownertype and etownerid. Inserting or reordering entries
      // in the columns array above would silently point these indexes at other columns.
      IndexDefinition[] indexes = 
      {
         new IndexDefinition("entitynotification1", new ColumnDefinition[] { columns[0], }, Meldanix.Data.DbSpace.PrimarySpace)
         {
            // The key index is the only one marked unique; the owner index sets no IsUnique.
            IsUnique = true
         }, 
         new IndexDefinition("entitynotification2", new ColumnDefinition[] { columns[4], columns[5], }, Meldanix.Data.DbSpace.PrimarySpace), 
      };
   #endregion

      // Binds the table name, the columns, the indexes and the storage space to this class; the
      // last argument is passed as it stands.
      return new Meldanix.Data.TableDefinition("entitynotification", columns, indexes, Meldanix.Data.DbSpace.PrimarySpace, typeof(entitynotification), "dranerel");
   }//End of initTableDef
   #endregion

   #region ---Column short-hand references---
      /// <summary>
      /// Typed handles created from _tableDef by column name; IntegerType columns get
      /// IntegerColumn, BoundCharType columns get CharColumn, and the DataType.String column gets
      /// VarcharColumn. These are the handles InitializeColumns hands to the mapper.
      /// </summary>
      public static class Columns
      {
         /// <summary>
         /// Reading _tableDef here depends on the outer class's static initializer, which runs
         /// initTableDef; initTableDef itself never touches Columns.
         /// </summary>
         public static readonly IntegerColumn ETNOTIFICATIONNUM = DatabaseColumn.Create<IntegerColumn>("etnotificationnum", _tableDef);
         public static readonly IntegerColumn ETNOTIFICATIONMETHOD = DatabaseColumn.Create<IntegerColumn>("etnotificationmethod", _tableDef);
         public static readonly CharColumn ETNOTIFICATIONNAME = DatabaseColumn.Create<CharColumn>("etnotificationname", _tableDef);
         public static readonly CharColumn ETDESCRIPTION = DatabaseColumn.Create<CharColumn>("etdescription", _tableDef);
         public static readonly IntegerColumn ETOWNERTYPE = DatabaseColumn.Create<IntegerColumn>("etownertype", _tableDef);
         public static readonly IntegerColumn ETOWNERID = DatabaseColumn.Create<IntegerColumn>("etownerid", _tableDef);
         public static readonly IntegerColumn ETNOTIFYTESTTYPE = DatabaseColumn.Create<IntegerColumn>("etnotifytesttype", _tableDef);
         public static readonly CharColumn ETNOTIFYTESTSOURCE = DatabaseColumn.Create<CharColumn>("etnotifytestsource", _tableDef);
         public static readonly IntegerColumn ETNOTIFYTESTOPERATOR = DatabaseColumn.Create<IntegerColumn>("etnotifytestoperator", _tableDef);
         public static readonly CharColumn ETNOTIFYTESTVALUE = DatabaseColumn.Create<CharColumn>("etnotifytestvalue", _tableDef);
         public static readonly IntegerColumn ETITERATIONFLAGS = DatabaseColumn.Create<IntegerColumn>("etiterationflags", _tableDef);
         public static readonly CharColumn ETRECIPIENTS = DatabaseColumn.Create<CharColumn>("etrecipients", _tableDef);
         public static readonly IntegerColumn ETDELIVERYFLAGS = DatabaseColumn.Create<IntegerColumn>("etdeliveryflags", _tableDef);
         public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
         public static readonly IntegerColumn ETRESOURCENUM = DatabaseColumn.Create<IntegerColumn>("etresourcenum", _tableDef);
         public static readonly CharColumn ETNOTIFYTESTFROMVALUE = DatabaseColumn.Create<CharColumn>("etnotifytestfromvalue", _tableDef);
         public static readonly IntegerColumn ETNOTIFYFROMTESTOP = DatabaseColumn.Create<IntegerColumn>("etnotifyfromtestop", _tableDef);
         public static readonly VarcharColumn ENTITYTEXT = DatabaseColumn.Create<VarcharColumn>("entitytext", _tableDef);
         public static readonly IntegerColumn ETMINSCHEMAVER = DatabaseColumn.Create<IntegerColumn>("etminschemaver", _tableDef);
         public static readonly IntegerColumn ETMAXSCHEMAVER = DatabaseColumn.Create<IntegerColumn>("etmaxschemaver", _tableDef);
         public static readonly IntegerColumn ETPATCHVERDELTA = DatabaseColumn.Create<IntegerColumn>("etpatchverdelta", _tableDef);

         /// <summary>
         /// Groups all 21 handles in the same order as the column definitions and the mapping
         /// calls.
         /// </summary>
         public static readonly AllColumns All =  DatabaseColumn.Create(ETNOTIFICATIONNUM, ETNOTIFICATIONMETHOD, ETNOTIFICATIONNAME, ETDESCRIPTION, ETOWNERTYPE, ETOWNERID, ETNOTIFYTESTTYPE, ETNOTIFYTESTSOURCE, ETNOTIFYTESTOPERATOR, ETNOTIFYTESTVALUE, ETITERATIONFLAGS, ETRECIPIENTS, ETDELIVERYFLAGS, FLAGS, ETRESOURCENUM, ETNOTIFYTESTFROMVALUE, ETNOTIFYFROMTESTOP, ENTITYTEXT, ETMINSCHEMAVER, ETMAXSCHEMAVER, ETPATCHVERDELTA);      
      }
   #endregion

   #region ---Nested definitions---
      /// <summary>
      /// Holds the column names as compile-time string constants, usable where a constant is
      /// required and a handle cannot be; each must match the name used in initTableDef.
      /// </summary>
      public static class ColumnNames
      {
            /// <summary>
            /// Same literal as the key column's definition and the ETNOTIFICATIONNUM handle;
            /// changing it here alone does not rename the column.
            /// </summary>
            public const string ETNOTIFICATIONNUM = "etnotificationnum";
            public const string ETNOTIFICATIONMETHOD = "etnotificationmethod";
            public const string ETNOTIFICATIONNAME = "etnotificationname";
            public const string ETDESCRIPTION = "etdescription";
            public const string ETOWNERTYPE = "etownertype";
            public const string ETOWNERID = "etownerid";
            public const string ETNOTIFYTESTTYPE = "etnotifytesttype";
            public const string ETNOTIFYTESTSOURCE = "etnotifytestsource";
            public const string ETNOTIFYTESTOPERATOR = "etnotifytestoperator";
            public const string ETNOTIFYTESTVALUE = "etnotifytestvalue";
            public const string ETITERATIONFLAGS = "etiterationflags";
            public const string ETRECIPIENTS = "etrecipients";
            public const string ETDELIVERYFLAGS = "etdeliveryflags";
            public const string FLAGS = "flags";
            public const string ETRESOURCENUM = "etresourcenum";
            public const string ETNOTIFYTESTFROMVALUE = "etnotifytestfromvalue";
            public const string ETNOTIFYFROMTESTOP = "etnotifyfromtestop";
            public const string ENTITYTEXT = "entitytext";
            public const string ETMINSCHEMAVER = "etminschemaver";
            public const string ETMAXSCHEMAVER = "etmaxschemaver";
            /// <summary>
            /// Last of the 21 names, in the same order as the definitions, the handles and the All
            /// list.
            /// </summary>
            public const string ETPATCHVERDELTA = "etpatchverdelta";
      }

   #endregion

   #endregion
   #endregion
   }
   #endregion
}
