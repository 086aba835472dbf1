/*
 * Maps one row of the lockbox table onto a DataObject with nineteen typed fields. The table
 * definition is built once, when the type is first initialized, and every Columns object is
 * created against it. InitializeColumns binds each private field by reference to its column
 * object, while the public properties send writes through setFieldIfDifferent. SetMaxnumKey fills
 * lockboxnum from the legacy key generator only while it is still zero. ColumnNames, Columns, the
 * fields, the map action and initTableDef list the same columns in the same order, and within this
 * file only matching name strings tie them together.
 */
using System;
using Meldanix.Data;

namespace FenteLor {
   /// <summary>
   /// Instances serialize with their field values; static members such as the table definition and
   /// the column objects are not part of that state.
   /// </summary>
   [Serializable]
   public sealed class lockbox : DataObject {

      #region Column name and column variables

      /// <summary>
      /// Each column object reads lockbox._tableDef when this nested class is initialized, and that
      /// read forces lockbox's own type initializer to run first. If initTableDef ever touched
      /// Columns, the circular static initialization would hand these columns a null table
      /// definition.
      /// </summary>
      public static class Columns {
         public static readonly Meldanix.Data.IntegerColumn LOCKBOXNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("lockboxnum", _tableDef);
         public static readonly Meldanix.Data.CharColumn LOCKBOXNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("lockboxname", _tableDef);
         public static readonly Meldanix.Data.CharColumn LOCKBOXID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("lockboxid", _tableDef);
         public static readonly Meldanix.Data.CharColumn SITEID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("siteid", _tableDef);
         public static readonly Meldanix.Data.CharColumn BANKID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("bankid", _tableDef);
         public static readonly Meldanix.Data.IntegerColumn LOCKBOXTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("lockboxtype", _tableDef);
         public static readonly Meldanix.Data.DateTimeColumn CUTOFFTIME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("cutofftime", _tableDef);
         public static readonly Meldanix.Data.IntegerColumn PROCESSFLAG = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("processflag", _tableDef);
         public static readonly Meldanix.Data.IntegerColumn REPORTFLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("reportflags", _tableDef);
         public static readonly Meldanix.Data.CharColumn NOTIFYEMAIL = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("notifyemail", _tableDef);
         public static readonly Meldanix.Data.CharColumn LOCKBOXSUFFIX = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("lockboxsuffix", _tableDef);
         public static readonly Meldanix.Data.IntegerColumn ACCOUNTNUMKEY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("accountnumkey", _tableDef);
         public static readonly Meldanix.Data.IntegerColumn CUSTOMERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("customernum", _tableDef);
         public static readonly Meldanix.Data.IntegerColumn LOCKBOXITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("lockboxitemnum", _tableDef);
         public static readonly Meldanix.Data.IntegerColumn ISINCOMPLETE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("isincomplete", _tableDef);
         public static readonly Meldanix.Data.IntegerColumn EXCEPTIONFLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("exceptionflags", _tableDef);
         public static readonly Meldanix.Data.IntegerColumn USERGROUPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usergroupnum", _tableDef);
         public static readonly Meldanix.Data.IntegerColumn RETENTIONDAYS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("retentiondays", _tableDef);
         public static readonly Meldanix.Data.DateTimeColumn LASTPOSTDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("lastpostdate", _tableDef);
         /// <summary>
         /// All repeats the nineteen columns in table order, so code that selects every column gets
         /// them in the same order as initTableDef and the map action.
         /// </summary>
         public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {   
            LOCKBOXNUM,
            LOCKBOXNAME,
            LOCKBOXID,
            SITEID,
            BANKID,
            LOCKBOXTYPE,
            CUTOFFTIME,
            PROCESSFLAG,
            REPORTFLAGS,
            NOTIFYEMAIL,
            LOCKBOXSUFFIX,
            ACCOUNTNUMKEY,
            CUSTOMERNUM,
            LOCKBOXITEMNUM,
            ISINCOMPLETE,
            EXCEPTIONFLAGS,
            USERGROUPNUM,
            RETENTIONDAYS,
            LASTPOSTDATE,
         });
      }

      /// <summary>
      /// These constants hold the same text that Columns and initTableDef pass as column names;
      /// renaming a column means changing it in all three places.
      /// </summary>
      public static class ColumnNames {
         public const string LOCKBOXNUM = "lockboxnum";
         public const string LOCKBOXNAME = "lockboxname";
         public const string LOCKBOXID = "lockboxid";
         public const string SITEID = "siteid";
         public const string BANKID = "bankid";
         public const string LOCKBOXTYPE = "lockboxtype";
         public const string CUTOFFTIME = "cutofftime";
         public const string PROCESSFLAG = "processflag";
         public const string REPORTFLAGS = "reportflags";
         public const string NOTIFYEMAIL = "notifyemail";
         public const string LOCKBOXSUFFIX = "lockboxsuffix";
         public const string ACCOUNTNUMKEY = "accountnumkey";
         public const string CUSTOMERNUM = "customernum";
         public const string LOCKBOXITEMNUM = "lockboxitemnum";
         public const string ISINCOMPLETE = "isincomplete";
         public const string EXCEPTIONFLAGS = "exceptionflags";
         public const string USERGROUPNUM = "usergroupnum";
         public const string RETENTIONDAYS = "retentiondays";
         public const string LASTPOSTDATE = "lastpostdate";
      }

      /// <summary>
      /// Zero, the default for a long, is what SetMaxnumKey treats as "no key assigned yet".
      /// </summary>
      private long _lockboxnum;
      /// <summary>
      /// String fields start from the shared default constant rather than null, so an unset text
      /// column still carries that value when mapped.
      /// </summary>
      private string _lockboxname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
      private string _lockboxid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
      private string _siteid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
      private string _bankid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
      private long _lockboxtype;
      /// <summary>
      /// DateTime fields likewise start from the shared default date instead of DateTime.MinValue.
      /// </summary>
      private DateTime _cutofftime = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
      private long _processflag;
      private long _reportflags;
      private string _notifyemail = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
      private string _lockboxsuffix = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
      private long _accountnumkey;
      private long _customernum;
      private long _lockboxitemnum;
      private long _isincomplete;
      private long _exceptionflags;
      private long _usergroupnum;
      private long _retentiondays;
      private DateTime _lastpostdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

      #endregion

      #region static fields and methods

      /// <summary>
      /// Assigned by initTableDef during type initialization and shared by every instance; the
      /// Columns class and GetTableDefinition both read this single object.
      /// </summary>
      [NonSerialized]
      private static TableDefinition _tableDef = initTableDef();

      /// <summary>
      /// Hands the base class the shared static definition, so every lockbox instance reports the
      /// same schema object.
      /// </summary>
      protected internal override TableDefinition GetTableDefinition() {
         return _tableDef;
      }

      //tablename property
      private static string _tableName = null;

      #endregion

      #region ObjectProperties
      
      /// <summary>
      /// Each setter goes through setFieldIfDifferent with the column's name, so a write reaches
      /// the field through the base class rather than directly. That name string is the same text
      /// as the matching ColumnNames constant.
      /// </summary>
      public long lockboxnum { get { return _lockboxnum; } set { setFieldIfDifferent(ref _lockboxnum, value, "lockboxnum"); } }
      public string lockboxname { get { return _lockboxname; } set { setFieldIfDifferent(ref _lockboxname, value, "lockboxname"); } }
      public string lockboxid { get { return _lockboxid; } set { setFieldIfDifferent(ref _lockboxid, value, "lockboxid"); } }
      public string siteid { get { return _siteid; } set { setFieldIfDifferent(ref _siteid, value, "siteid"); } }
      public string bankid { get { return _bankid; } set { setFieldIfDifferent(ref _bankid, value, "bankid"); } }
      public long lockboxtype { get { return _lockboxtype; } set { setFieldIfDifferent(ref _lockboxtype, value, "lockboxtype"); } }
      public DateTime cutofftime { get { return _cutofftime; } set { setFieldIfDifferent(ref _cutofftime, value, "cutofftime"); } }
      public long processflag { get { return _processflag; } set { setFieldIfDifferent(ref _processflag, value, "processflag"); } }
      public long reportflags { get { return _reportflags; } set { setFieldIfDifferent(ref _reportflags, value, "reportflags"); } }
      public string notifyemail { get { return _notifyemail; } set { setFieldIfDifferent(ref _notifyemail, value, "notifyemail"); } }
      public string lockboxsuffix { get { return _lockboxsuffix; } set { setFieldIfDifferent(ref _lockboxsuffix, value, "lockboxsuffix"); } }
      public long accountnumkey { get { return _accountnumkey; } set { setFieldIfDifferent(ref _accountnumkey, value, "accountnumkey"); } }
      public long customernum { get { return _customernum; } set { setFieldIfDifferent(ref _customernum, value, "customernum"); } }
      public long lockboxitemnum { get { return _lockboxitemnum; } set { setFieldIfDifferent(ref _lockboxitemnum, value, "lockboxitemnum"); } }
      public long isincomplete { get { return _isincomplete; } set { setFieldIfDifferent(ref _isincomplete, value, "isincomplete"); } }
      public long exceptionflags { get { return _exceptionflags; } set { setFieldIfDifferent(ref _exceptionflags, value, "exceptionflags"); } }
      public long usergroupnum { get { return _usergroupnum; } set { setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum"); } }
      public long retentiondays { get { return _retentiondays; } set { setFieldIfDifferent(ref _retentiondays, value, "retentiondays"); } }
      public DateTime lastpostdate { get { return _lastpostdate; } set { setFieldIfDifferent(ref _lastpostdate, value, "lastpostdate"); } }


      /// <summary>
      /// Computed lazily from the class name, which gives "lockbox" and matches the table name
      /// passed in initTableDef only while the class keeps that name. Two first calls at once may
      /// both assign, but each stores the same string.
      /// </summary>
      public static string TableName {
         get {
            if (_tableName == null) {
               _tableName = typeof(lockbox).Name;
            }
            return _tableName;
         }
      }

      #endregion

      #region Public Methods

      /// <summary>
      /// The map action receives each private field by reference together with its column, so the
      /// mapper reads and writes the fields directly and bypasses the property setters and
      /// setFieldIfDifferent.
      /// </summary>
      protected override void InitializeColumns(DatabaseColumnBuilder builder) {
         builder.SetMapAction(objectMapper => {
            objectMapper.MapColumn(ref _lockboxnum, Columns.LOCKBOXNUM); 
            objectMapper.MapColumn(ref _lockboxname, Columns.LOCKBOXNAME); 
            objectMapper.MapColumn(ref _lockboxid, Columns.LOCKBOXID); 
            objectMapper.MapColumn(ref _siteid, Columns.SITEID); 
            objectMapper.MapColumn(ref _bankid, Columns.BANKID); 
            objectMapper.MapColumn(ref _lockboxtype, Columns.LOCKBOXTYPE); 
            objectMapper.MapColumn(ref _cutofftime, Columns.CUTOFFTIME); 
            objectMapper.MapColumn(ref _processflag, Columns.PROCESSFLAG); 
            objectMapper.MapColumn(ref _reportflags, Columns.REPORTFLAGS); 
            objectMapper.MapColumn(ref _notifyemail, Columns.NOTIFYEMAIL); 
            objectMapper.MapColumn(ref _lockboxsuffix, Columns.LOCKBOXSUFFIX); 
            objectMapper.MapColumn(ref _accountnumkey, Columns.ACCOUNTNUMKEY); 
            objectMapper.MapColumn(ref _customernum, Columns.CUSTOMERNUM); 
            objectMapper.MapColumn(ref _lockboxitemnum, Columns.LOCKBOXITEMNUM); 
            objectMapper.MapColumn(ref _isincomplete, Columns.ISINCOMPLETE); 
            objectMapper.MapColumn(ref _exceptionflags, Columns.EXCEPTIONFLAGS); 
            objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM); 
            objectMapper.MapColumn(ref _retentiondays, Columns.RETENTIONDAYS); 
            objectMapper.MapColumn(ref _lastpostdate, Columns.LASTPOSTDATE); 
         });
      }
      
      /// <summary>
      /// Gives the row a primary key only when none is set. For example, a new lockbox has
      /// lockboxnum 0, so a key is generated and stored; a second call sees the nonzero value and
      /// leaves it unchanged. A nonzero key set by the caller, including a negative one, is kept as
      /// it is.
      /// </summary>
      public override void SetMaxnumKey(string dataSourceName)
      {
         long key = this.lockboxnum;
         if (key == 0)
         {
            // The generated key is assigned through the lockboxnum property, so it passes through
            // setFieldIfDifferent like any other write.
            key = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.LockBox);
            this.lockboxnum = key;
         }
      }

      /// <summary>
      /// Returns false, so this type keeps the standard key path and relies on SetMaxnumKey above
      /// for its key.
      /// </summary>
      public override bool UseNonStandardKeyGeneration { get { return false; } }

      /// <summary>
      /// Builds the schema for the lockbox table: 19 columns, two indexes, all in the Archive
      /// space, owned by "dranerel". The array order here is what the index definitions refer to by
      /// position, so inserting or reordering a column shifts columns[17] and columns[0] below onto
      /// different fields.
      /// </summary>
      internal static TableDefinition initTableDef() {
         ColumnDefinition[] columns = new ColumnDefinition[19];
            columns[0] = new ColumnDefinition("lockboxnum", Meldanix.Data.DataType.Integer);
            // Property names the private field, not the public property; only this string links
            // the column definition to _lockboxnum, so renaming the field without changing it
            // breaks that link.
            columns[0].Property = "_lockboxnum";
            // lockboxnum is the only primary column. IsIdentity is false, so the key value comes
            // from code, namely SetMaxnumKey, rather than from the column itself.
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            // Only this column sets a nonzero MaxNumKey; every other column sets 0.
            columns[0].MaxNumKey = 116;
            // Char columns carry a declared length, 100 here; the setters pass strings through
            // unchanged, so nothing in this class shortens a longer value to fit.
            columns[1] = new ColumnDefinition("lockboxname", Meldanix.Data.DataType.Char, 100);
            columns[1].Property = "_lockboxname";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("lockboxid", Meldanix.Data.DataType.Char, 18);
            columns[2].Property = "_lockboxid";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition("siteid", Meldanix.Data.DataType.Char, 15);
            columns[3].Property = "_siteid";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new ColumnDefinition("bankid", Meldanix.Data.DataType.Char, 15);
            columns[4].Property = "_bankid";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            columns[5] = new ColumnDefinition("lockboxtype", Meldanix.Data.DataType.Integer);
            columns[5].Property = "_lockboxtype";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            // The two DateTime columns, cutofftime and lastpostdate, map to DateTime fields that
            // start at the shared default date.
            columns[6] = new ColumnDefinition("cutofftime", Meldanix.Data.DataType.DateTime);
            columns[6].Property = "_cutofftime";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;
            columns[7] = new ColumnDefinition("processflag", Meldanix.Data.DataType.Integer);
            columns[7].Property = "_processflag";
            columns[7].IsPrimary = false;
            columns[7].IsIdentity = false;
            columns[7].MaxNumKey = 0;
            columns[8] = new ColumnDefinition("reportflags", Meldanix.Data.DataType.Integer);
            columns[8].Property = "_reportflags";
            columns[8].IsPrimary = false;
            columns[8].IsIdentity = false;
            columns[8].MaxNumKey = 0;
            columns[9] = new ColumnDefinition("notifyemail", Meldanix.Data.DataType.Char, 80);
            columns[9].Property = "_notifyemail";
            columns[9].IsPrimary = false;
            columns[9].IsIdentity = false;
            columns[9].MaxNumKey = 0;
            columns[10] = new ColumnDefinition("lockboxsuffix", Meldanix.Data.DataType.Char, 40);
            columns[10].Property = "_lockboxsuffix";
            columns[10].IsPrimary = false;
            columns[10].IsIdentity = false;
            columns[10].MaxNumKey = 0;
            columns[11] = new ColumnDefinition("accountnumkey", Meldanix.Data.DataType.Integer);
            columns[11].Property = "_accountnumkey";
            columns[11].IsPrimary = false;
            columns[11].IsIdentity = false;
            columns[11].MaxNumKey = 0;
            columns[12] = new ColumnDefinition("customernum", Meldanix.Data.DataType.Integer);
            columns[12].Property = "_customernum";
            columns[12].IsPrimary = false;
            columns[12].IsIdentity = false;
            columns[12].MaxNumKey = 0;
            columns[13] = new ColumnDefinition("lockboxitemnum", Meldanix.Data.DataType.Integer);
            columns[13].Property = "_lockboxitemnum";
            columns[13].IsPrimary = false;
            columns[13].IsIdentity = false;
            columns[13].MaxNumKey = 0;
            columns[14] = new ColumnDefinition("isincomplete", Meldanix.Data.DataType.Integer);
            columns[14].Property = "_isincomplete";
            columns[14].IsPrimary = false;
            columns[14].IsIdentity = false;
            columns[14].MaxNumKey = 0;
            columns[15] = new ColumnDefinition("exceptionflags", Meldanix.Data.DataType.Integer);
            columns[15].Property = "_exceptionflags";
            columns[15].IsPrimary = false;
            columns[15].IsIdentity = false;
            columns[15].MaxNumKey = 0;
            columns[16] = new ColumnDefinition("usergroupnum", Meldanix.Data.DataType.Integer);
            columns[16].Property = "_usergroupnum";
            columns[16].IsPrimary = false;
            columns[16].IsIdentity = false;
            columns[16].MaxNumKey = 0;
            columns[17] = new ColumnDefinition("retentiondays", Meldanix.Data.DataType.Integer);
            columns[17].Property = "_retentiondays";
            columns[17].IsPrimary = false;
            columns[17].IsIdentity = false;
            columns[17].MaxNumKey = 0;
            columns[18] = new ColumnDefinition("lastpostdate", Meldanix.Data.DataType.DateTime);
            columns[18].Property = "_lastpostdate";
            columns[18].IsPrimary = false;
            columns[18].IsIdentity = false;
            columns[18].MaxNumKey = 0;
            IndexDefinition[] indexes = new IndexDefinition[2];
            indexes[0] = new IndexDefinition("lockbox1", new ColumnDefinition[] {columns[0]}, Meldanix.Data.DbSpace.Archive);
            // The second index leads with retentiondays and ends with the key, so rows that share
            // a retentiondays value are ordered by lockboxnum within it.
            indexes[1] = new IndexDefinition("lockbox2", new ColumnDefinition[] {columns[17], columns[0]}, Meldanix.Data.DbSpace.Archive);
         return new TableDefinition("lockbox", columns, indexes, Meldanix.Data.DbSpace.Archive, typeof(lockbox), "dranerel");
      }

      #endregion
      
      #region Constructors
      
      /// <summary>
      /// Leaves every field at its initializer value, so lockboxnum starts at 0 and is filled in by
      /// SetMaxnumKey.
      /// </summary>
      public lockbox() {
      }

      #endregion

   }

}
