/*
 * Defines a persistent record for the checkprocopt table: 29 columns keyed by checkprocnum, made
 * of long values and four fixed-width strings. Each column appears in several parallel places that
 * must agree in name and order: a backing field and property, a ColumnNames constant, a typed
 * Columns entry, a ColumnDefinition in initTableDef, and a MapColumn call in InitializeColumns.
 * initTableDef builds one shared table definition when the type is initialized. The Columns
 * entries are created against that definition, and InitializeColumns binds the backing fields to
 * those entries. SetMaxnumKey fills a zero key from the legacy key generator.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {
   [Serializable]
   public sealed class checkprocopt : DataObject {
      /// <summary>
      /// This is the primary key value. A value of 0 means no key has been assigned yet, and that
      /// is the case SetMaxnumKey checks for.
      /// </summary>
      private long _checkprocnum;
      public long checkprocnum {
         get { return _checkprocnum; }
         // The third argument is the column name and must match the ColumnNames constant. Every
         // setter in this class follows this pattern with its own column name.
         set { setFieldIfDifferent(ref _checkprocnum, value, "checkprocnum"); }
      }

      /// <summary>
      /// This field starts at the shared default string rather than null, as do the other three
      /// string fields. Its column is fixed-width with a length of 60.
      /// </summary>
      private string _checkprocname = Default.ONBASE_DEFAULT_STRING;
      public string checkprocname {
         get { return _checkprocname; }
         set { setFieldIfDifferent(ref _checkprocname, value, "checkprocname"); }
      }

      /// <summary>
      /// The long fields keep the language default of 0 until they are set or mapped.
      /// </summary>
      private long _cyclecapmethod;
      public long cyclecapmethod {
         get { return _cyclecapmethod; }
         set { setFieldIfDifferent(ref _cyclecapmethod, value, "cyclecapmethod"); }
      }

      /// <summary>
      /// This column is defined as CharFixed with a width of 4.
      /// </summary>
      private string _sorterreadfileext = Default.ONBASE_DEFAULT_STRING;
      public string sorterreadfileext {
         get { return _sorterreadfileext; }
         set { setFieldIfDifferent(ref _sorterreadfileext, value, "sorterreadfileext"); }
      }

      /// <summary>
      /// This column and postcode are both CharFixed with a width of 10.
      /// </summary>
      private string _precode = Default.ONBASE_DEFAULT_STRING;
      public string precode {
         get { return _precode; }
         set { setFieldIfDifferent(ref _precode, value, "precode"); }
      }

      private string _postcode = Default.ONBASE_DEFAULT_STRING;
      public string postcode {
         get { return _postcode; }
         set { setFieldIfDifferent(ref _postcode, value, "postcode"); }
      }

      private long _kwaccount;
      public long kwaccount {
         get { return _kwaccount; }
         set { setFieldIfDifferent(ref _kwaccount, value, "kwaccount"); }
      }

      private long _kwserial;
      public long kwserial {
         get { return _kwserial; }
         set { setFieldIfDifferent(ref _kwserial, value, "kwserial"); }
      }

      private long _kwamount;
      public long kwamount {
         get { return _kwamount; }
         set { setFieldIfDifferent(ref _kwamount, value, "kwamount"); }
      }

      private long _kwcycle;
      public long kwcycle {
         get { return _kwcycle; }
         set { setFieldIfDifferent(ref _kwcycle, value, "kwcycle"); }
      }

      private long _kwtrancode;
      public long kwtrancode {
         get { return _kwtrancode; }
         set { setFieldIfDifferent(ref _kwtrancode, value, "kwtrancode"); }
      }

      private long _kwsequence;
      public long kwsequence {
         get { return _kwsequence; }
         set { setFieldIfDifferent(ref _kwsequence, value, "kwsequence"); }
      }

      private long _kwconsecutive;
      public long kwconsecutive {
         get { return _kwconsecutive; }
         set { setFieldIfDifferent(ref _kwconsecutive, value, "kwconsecutive"); }
      }

      private long _kwaba;
      public long kwaba {
         get { return _kwaba; }
         set { setFieldIfDifferent(ref _kwaba, value, "kwaba"); }
      }

      private long _kwinst;
      public long kwinst {
         get { return _kwinst; }
         set { setFieldIfDifferent(ref _kwinst, value, "kwinst"); }
      }

      private long _kwexception;
      public long kwexception {
         get { return _kwexception; }
         set { setFieldIfDifferent(ref _kwexception, value, "kwexception"); }
      }

      private long _kwinstflag;
      public long kwinstflag {
         get { return _kwinstflag; }
         set { setFieldIfDifferent(ref _kwinstflag, value, "kwinstflag"); }
      }

      private long _kwinstnumber;
      public long kwinstnumber {
         get { return _kwinstnumber; }
         set { setFieldIfDifferent(ref _kwinstnumber, value, "kwinstnumber"); }
      }

      private long _kwcapi;
      public long kwcapi {
         get { return _kwcapi; }
         set { setFieldIfDifferent(ref _kwcapi, value, "kwcapi"); }
      }

      private long _kwmicr;
      public long kwmicr {
         get { return _kwmicr; }
         set { setFieldIfDifferent(ref _kwmicr, value, "kwmicr"); }
      }

      private long _tendigitseq;
      public long tendigitseq {
         get { return _tendigitseq; }
         set { setFieldIfDifferent(ref _tendigitseq, value, "tendigitseq"); }
      }

      private long _checkitemdate;
      public long checkitemdate {
         get { return _checkitemdate; }
         set { setFieldIfDifferent(ref _checkitemdate, value, "checkitemdate"); }
      }

      private long _ignorenumconv;
      public long ignorenumconv {
         get { return _ignorenumconv; }
         set { setFieldIfDifferent(ref _ignorenumconv, value, "ignorenumconv"); }
      }

      private long _kwstubamt;
      public long kwstubamt {
         get { return _kwstubamt; }
         set { setFieldIfDifferent(ref _kwstubamt, value, "kwstubamt"); }
      }

      private long _kwbatchnum;
      public long kwbatchnum {
         get { return _kwbatchnum; }
         set { setFieldIfDifferent(ref _kwbatchnum, value, "kwbatchnum"); }
      }

      private long _kwwrkmodecode;
      public long kwwrkmodecode {
         get { return _kwwrkmodecode; }
         set { setFieldIfDifferent(ref _kwwrkmodecode, value, "kwwrkmodecode"); }
      }

      private long _usemicrfilekw;
      public long usemicrfilekw {
         get { return _usemicrfilekw; }
         set { setFieldIfDifferent(ref _usemicrfilekw, value, "usemicrfilekw"); }
      }

      /// <summary>
      /// The class reads no individual bits from flags or flags2. It only stores and maps the whole
      /// value.
      /// </summary>
      private long _flags;
      public long flags {
         get { return _flags; }
         set { setFieldIfDifferent(ref _flags, value, "flags"); }
      }

      private long _flags2;
      public long flags2 {
         get { return _flags2; }
         set { setFieldIfDifferent(ref _flags2, value, "flags2"); }
      }

      /// <summary>
      /// These are compile-time constants, so initTableDef can use them without triggering any
      /// other type's static initialization. Columns uses the same names, which keeps the two in
      /// step.
      /// </summary>
      public static class ColumnNames {
         public const string CHECKPROCNUM = "checkprocnum";
         public const string CHECKPROCNAME = "checkprocname";
         public const string CYCLECAPMETHOD = "cyclecapmethod";
         public const string SORTERREADFILEEXT = "sorterreadfileext";
         public const string PRECODE = "precode";
         public const string POSTCODE = "postcode";
         public const string KWACCOUNT = "kwaccount";
         public const string KWSERIAL = "kwserial";
         public const string KWAMOUNT = "kwamount";
         public const string KWCYCLE = "kwcycle";
         public const string KWTRANCODE = "kwtrancode";
         public const string KWSEQUENCE = "kwsequence";
         public const string KWCONSECUTIVE = "kwconsecutive";
         public const string KWABA = "kwaba";
         public const string KWINST = "kwinst";
         public const string KWEXCEPTION = "kwexception";
         public const string KWINSTFLAG = "kwinstflag";
         public const string KWINSTNUMBER = "kwinstnumber";
         public const string KWCAPI = "kwcapi";
         public const string KWMICR = "kwmicr";
         public const string TENDIGITSEQ = "tendigitseq";
         public const string CHECKITEMDATE = "checkitemdate";
         public const string IGNORENUMCONV = "ignorenumconv";
         public const string KWSTUBAMT = "kwstubamt";
         public const string KWBATCHNUM = "kwbatchnum";
         public const string KWWRKMODECODE = "kwwrkmodecode";
         public const string USEMICRFILEKW = "usemicrfilekw";
         public const string FLAGS = "flags";
         public const string FLAGS2 = "flags2";
      }

      /// <summary>
      /// Each entry is created from its column name and _tableDef. Reading any member here first
      /// runs checkprocopt's static initializer, so _tableDef is already built when these fields
      /// are created.
      /// </summary>
      public static class Columns {
         /// <summary>
         /// The column type chosen here (IntegerColumn or CharColumn) must match the DataType given
         /// in the matching ColumnDefinition in initTableDef.
         /// </summary>
         public readonly static IntegerColumn CHECKPROCNUM
            = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CHECKPROCNUM, _tableDef);
         public readonly static CharColumn CHECKPROCNAME
            = DatabaseColumn.Create<CharColumn>(ColumnNames.CHECKPROCNAME, _tableDef);
         public readonly static IntegerColumn CYCLECAPMETHOD
            = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CYCLECAPMETHOD, _tableDef);
         public readonly static CharColumn SORTERREADFILEEXT
            = DatabaseColumn.Create<CharColumn>(ColumnNames.SORTERREADFILEEXT, _tableDef);
         public readonly static CharColumn PRECODE
            = DatabaseColumn.Create<CharColumn>(ColumnNames.PRECODE, _tableDef);
         public readonly static CharColumn POSTCODE
            = DatabaseColumn.Create<CharColumn>(ColumnNames.POSTCODE, _tableDef);
         public readonly static IntegerColumn KWACCOUNT
            = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KWACCOUNT, _tableDef);
         public readonly static IntegerColumn KWSERIAL
            = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KWSERIAL, _tableDef);
         public readonly static IntegerColumn KWAMOUNT
            = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KWAMOUNT, _tableDef);
         public readonly static IntegerColumn KWCYCLE
            = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KWCYCLE, _tableDef);
         public readonly static IntegerColumn KWTRANCODE
            = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KWTRANCODE, _tableDef);
         public readonly static IntegerColumn KWSEQUENCE
            = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KWSEQUENCE, _tableDef);
         public readonly static IntegerColumn KWCONSECUTIVE
            = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KWCONSECUTIVE, _tableDef);
         public readonly static IntegerColumn KWABA
            = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KWABA, _tableDef);
         public readonly static IntegerColumn KWINST
            = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KWINST, _tableDef);
         public readonly static IntegerColumn KWEXCEPTION
            = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KWEXCEPTION, _tableDef);
         public readonly static IntegerColumn KWINSTFLAG
            = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KWINSTFLAG, _tableDef);
         public readonly static IntegerColumn KWINSTNUMBER
            = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KWINSTNUMBER, _tableDef);
         public readonly static IntegerColumn KWCAPI
            = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KWCAPI, _tableDef);
         public readonly static IntegerColumn KWMICR
            = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KWMICR, _tableDef);
         public readonly static IntegerColumn TENDIGITSEQ
            = DatabaseColumn.Create<IntegerColumn>(ColumnNames.TENDIGITSEQ, _tableDef);
         public readonly static IntegerColumn CHECKITEMDATE
            = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CHECKITEMDATE, _tableDef);
         public readonly static IntegerColumn IGNORENUMCONV
            = DatabaseColumn.Create<IntegerColumn>(ColumnNames.IGNORENUMCONV, _tableDef);
         public readonly static IntegerColumn KWSTUBAMT
            = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KWSTUBAMT, _tableDef);
         public readonly static IntegerColumn KWBATCHNUM
            = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KWBATCHNUM, _tableDef);
         public readonly static IntegerColumn KWWRKMODECODE
            = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KWWRKMODECODE, _tableDef);
         public readonly static IntegerColumn USEMICRFILEKW
            = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USEMICRFILEKW, _tableDef);
         public readonly static IntegerColumn FLAGS
            = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
         public readonly static IntegerColumn FLAGS2
            = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS2, _tableDef);
         /// <summary>
         /// This lists all 29 columns in the same order as the table definition and the map action.
         /// A new column has to be added here as well as in each of those places.
         /// </summary>
         public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
            CHECKPROCNUM, CHECKPROCNAME, CYCLECAPMETHOD, SORTERREADFILEEXT, PRECODE,
            POSTCODE, KWACCOUNT, KWSERIAL, KWAMOUNT, KWCYCLE, KWTRANCODE, KWSEQUENCE,
            KWCONSECUTIVE, KWABA, KWINST, KWEXCEPTION, KWINSTFLAG, KWINSTNUMBER, KWCAPI,
            KWMICR, TENDIGITSEQ, CHECKITEMDATE, IGNORENUMCONV, KWSTUBAMT, KWBATCHNUM,
            KWWRKMODECODE, USEMICRFILEKW, FLAGS, FLAGS2
         });
      }
      /// <summary>
      /// _tableDef is built once, when the type is initialized, and is shared by every instance.
      /// GetTableDefinition returns it, and every Columns entry is created against it.
      /// </summary>
      [NonSerialized]
      private static TableDefinition _tableDef = initTableDef();
      /// <summary>
      /// This builds one ColumnDefinition per column, one unique index and the table definition. It
      /// refers only to ColumnNames constants and never to Columns. This matters because Columns
      /// reads _tableDef during its own initialization, and if this method touched Columns it could
      /// see _tableDef while it is still null.
      /// </summary>
      internal static TableDefinition initTableDef() {
         // This is the primary key. IsIdentity is false, so its value comes from SetMaxnumKey
         // rather than from the database. It is the only column here with a nonzero MaxNumKey.
         ColumnDefinition checkprocnum
            = new ColumnDefinition(ColumnNames.CHECKPROCNUM, DataType.Int) {
               Property = "_checkprocnum",
               IsPrimary = true,
               IsIdentity = false,
               MaxNumKey = 79
            };
         // The name is stored fixed-width with 60 characters.
         ColumnDefinition checkprocname
            = new ColumnDefinition(ColumnNames.CHECKPROCNAME, DataType.CharFixed, 60) {
               Property = "_checkprocname",
               IsPrimary = false,
               IsIdentity = false,
               MaxNumKey = 0
            };
         ColumnDefinition cyclecapmethod
            = new ColumnDefinition(ColumnNames.CYCLECAPMETHOD, DataType.Int) {
               Property = "_cyclecapmethod",
               IsPrimary = false,
               IsIdentity = false,
               MaxNumKey = 0
            };
         // The width of 4 here matches the comment on the backing field, and the two must be
         // changed together.
         ColumnDefinition sorterreadfileext
            = new ColumnDefinition(ColumnNames.SORTERREADFILEEXT, DataType.CharFixed, 4) {
               Property = "_sorterreadfileext",
               IsPrimary = false,
               IsIdentity = false,
               MaxNumKey = 0
            };
         ColumnDefinition precode
            = new ColumnDefinition(ColumnNames.PRECODE, DataType.CharFixed, 10) {
               Property = "_precode",
               IsPrimary = false,
               IsIdentity = false,
               MaxNumKey = 0
            };
         ColumnDefinition postcode
            = new ColumnDefinition(ColumnNames.POSTCODE, DataType.CharFixed, 10) {
               Property = "_postcode",
               IsPrimary = false,
               IsIdentity = false,
               MaxNumKey = 0
            };
         // Every remaining definition is a non-key, non-identity Int column with MaxNumKey 0. Only
         // the name and the Property string differ.
         ColumnDefinition kwaccount
            = new ColumnDefinition(ColumnNames.KWACCOUNT, DataType.Int) {
               Property = "_kwaccount",
               IsPrimary = false,
               IsIdentity = false,
               MaxNumKey = 0
            };
         ColumnDefinition kwserial
            = new ColumnDefinition(ColumnNames.KWSERIAL, DataType.Int) {
               Property = "_kwserial",
               IsPrimary = false,
               IsIdentity = false,
               MaxNumKey = 0
            };
         ColumnDefinition kwamount
            = new ColumnDefinition(ColumnNames.KWAMOUNT, DataType.Int) {
               Property = "_kwamount",
               IsPrimary = false,
               IsIdentity = false,
               MaxNumKey = 0
            };
         ColumnDefinition kwcycle
            = new ColumnDefinition(ColumnNames.KWCYCLE, DataType.Int) {
               Property = "_kwcycle",
               IsPrimary = false,
               IsIdentity = false,
               MaxNumKey = 0
            };
         ColumnDefinition kwtrancode
            = new ColumnDefinition(ColumnNames.KWTRANCODE, DataType.Int) {
               Property = "_kwtrancode",
               IsPrimary = false,
               IsIdentity = false,
               MaxNumKey = 0
            };
         ColumnDefinition kwsequence
            = new ColumnDefinition(ColumnNames.KWSEQUENCE, DataType.Int) {
               Property = "_kwsequence",
               IsPrimary = false,
               IsIdentity = false,
               MaxNumKey = 0
            };
         ColumnDefinition kwconsecutive
            = new ColumnDefinition(ColumnNames.KWCONSECUTIVE, DataType.Int) {
               Property = "_kwconsecutive",
               IsPrimary = false,
               IsIdentity = false,
               MaxNumKey = 0
            };
         ColumnDefinition kwaba
            = new ColumnDefinition(ColumnNames.KWABA, DataType.Int) {
               Property = "_kwaba",
               IsPrimary = false,
               IsIdentity = false,
               MaxNumKey = 0
            };
         ColumnDefinition kwinst
            = new ColumnDefinition(ColumnNames.KWINST, DataType.Int) {
               Property = "_kwinst",
               IsPrimary = false,
               IsIdentity = false,
               MaxNumKey = 0
            };
         ColumnDefinition kwexception
            = new ColumnDefinition(ColumnNames.KWEXCEPTION, DataType.Int) {
               Property = "_kwexception",
               IsPrimary = false,
               IsIdentity = false,
               MaxNumKey = 0
            };
         ColumnDefinition kwinstflag
            = new ColumnDefinition(ColumnNames.KWINSTFLAG, DataType.Int) {
               Property = "_kwinstflag",
               IsPrimary = false,
               IsIdentity = false,
               MaxNumKey = 0
            };
         ColumnDefinition kwinstnumber
            = new ColumnDefinition(ColumnNames.KWINSTNUMBER, DataType.Int) {
               Property = "_kwinstnumber",
               IsPrimary = false,
               IsIdentity = false,
               MaxNumKey = 0
            };
         ColumnDefinition kwcapi
            = new ColumnDefinition(ColumnNames.KWCAPI, DataType.Int) {
               Property = "_kwcapi",
               IsPrimary = false,
               IsIdentity = false,
               MaxNumKey = 0
            };
         ColumnDefinition kwmicr
            = new ColumnDefinition(ColumnNames.KWMICR, DataType.Int) {
               Property = "_kwmicr",
               IsPrimary = false,
               IsIdentity = false,
               MaxNumKey = 0
            };
         ColumnDefinition tendigitseq
            = new ColumnDefinition(ColumnNames.TENDIGITSEQ, DataType.Int) {
               Property = "_tendigitseq",
               IsPrimary = false,
               IsIdentity = false,
               MaxNumKey = 0
            };
         ColumnDefinition checkitemdate
            = new ColumnDefinition(ColumnNames.CHECKITEMDATE, DataType.Int) {
               Property = "_checkitemdate",
               IsPrimary = false,
               IsIdentity = false,
               MaxNumKey = 0
            };
         ColumnDefinition ignorenumconv
            = new ColumnDefinition(ColumnNames.IGNORENUMCONV, DataType.Int) {
               Property = "_ignorenumconv",
               IsPrimary = false,
               IsIdentity = false,
               MaxNumKey = 0
            };
         ColumnDefinition kwstubamt
            = new ColumnDefinition(ColumnNames.KWSTUBAMT, DataType.Int) {
               Property = "_kwstubamt",
               IsPrimary = false,
               IsIdentity = false,
               MaxNumKey = 0
            };
         ColumnDefinition kwbatchnum
            = new ColumnDefinition(ColumnNames.KWBATCHNUM, DataType.Int) {
               Property = "_kwbatchnum",
               IsPrimary = false,
               IsIdentity = false,
               MaxNumKey = 0
            };
         ColumnDefinition kwwrkmodecode
            = new ColumnDefinition(ColumnNames.KWWRKMODECODE, DataType.Int) {
               Property = "_kwwrkmodecode",
               IsPrimary = false,
               IsIdentity = false,
               MaxNumKey = 0
            };
         ColumnDefinition usemicrfilekw
            = new ColumnDefinition(ColumnNames.USEMICRFILEKW, DataType.Int) {
               Property = "_usemicrfilekw",
               IsPrimary = false,
               IsIdentity = false,
               MaxNumKey = 0
            };
         ColumnDefinition flags
            = new ColumnDefinition(ColumnNames.FLAGS, DataType.Int) {
               Property = "_flags",
               IsPrimary = false,
               IsIdentity = false,
               MaxNumKey = 0
            };
         ColumnDefinition flags2
            = new ColumnDefinition(ColumnNames.FLAGS2, DataType.Int) {
               Property = "_flags2",
               IsPrimary = false,
               IsIdentity = false,
               MaxNumKey = 0
            };
         // This unique index covers checkprocnum alone, so the table holds at most one row per key
         // value, in line with the primary key.
         IndexDefinition checkprocopt1
            = new IndexDefinition("checkprocopt1", new ColumnDefinition[] {
               checkprocnum
            }, DbSpace.Default) { IsUnique = true };
         // The column array lists the same 29 definitions in the same order as Columns.All and the
         // map action. Only the index built above is attached.
         return new TableDefinition("checkprocopt", new ColumnDefinition[] {
            checkprocnum, checkprocname, cyclecapmethod, sorterreadfileext, precode,
            postcode, kwaccount, kwserial, kwamount, kwcycle, kwtrancode, kwsequence,
            kwconsecutive
         , kwaba, kwinst, kwexception, kwinstflag, kwinstnumber, kwcapi, kwmicr, tendigitseq, checkitemdate, ignorenumconv, kwstubamt, kwbatchnum, kwwrkmodecode, usemicrfilekw, flags
            , flags2 }, new IndexDefinition[] { checkprocopt1 },
            DbSpace.Default, typeof(checkprocopt), "dranerel");
      }

      /// <summary>
      /// Every instance returns the same static definition object, not a per-instance copy.
      /// </summary>
      protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

      // The Default Constructor.
      public checkprocopt() : base() { }             

      /// <summary>
      /// This caches the type name for TableName. It stays null until TableName is first read.
      /// </summary>
      private static string _tableName;

      /// <summary>
      /// Gets the name of the corresponding database table.
      /// </summary>
      public static string TableName {
         // On first use this stores typeof(checkprocopt).Name, which is "checkprocopt", and later
         // reads return the cached string. It matches the table name literal in initTableDef only
         // while the class keeps its current name.
         get { if (_tableName == null) { _tableName = typeof(checkprocopt).Name; } return _tableName; }
      }

      /// <summary>
      /// This registers a single map action with the builder. The action pairs each backing field
      /// with its Columns entry.
      /// </summary>
      protected override void InitializeColumns(DatabaseColumnBuilder builder) {
         // The fields are passed by ref, so any value the mapper writes goes straight into the
         // field and does not pass through the property setter or setFieldIfDifferent.
         builder.SetMapAction((IDataObjectMapper objectMapper) => {
            // The calls follow the same order as Columns.All and the table definition. A new
            // column needs its own MapColumn line here, or its field will not be bound.
            objectMapper.MapColumn(ref _checkprocnum, Columns.CHECKPROCNUM);
            objectMapper.MapColumn(ref _checkprocname, Columns.CHECKPROCNAME);
            objectMapper.MapColumn(ref _cyclecapmethod, Columns.CYCLECAPMETHOD);
            objectMapper.MapColumn(ref _sorterreadfileext, Columns.SORTERREADFILEEXT);
            objectMapper.MapColumn(ref _precode, Columns.PRECODE);
            objectMapper.MapColumn(ref _postcode, Columns.POSTCODE);
            objectMapper.MapColumn(ref _kwaccount, Columns.KWACCOUNT);
            objectMapper.MapColumn(ref _kwserial, Columns.KWSERIAL);
            objectMapper.MapColumn(ref _kwamount, Columns.KWAMOUNT);
            objectMapper.MapColumn(ref _kwcycle, Columns.KWCYCLE);
            objectMapper.MapColumn(ref _kwtrancode, Columns.KWTRANCODE);
            objectMapper.MapColumn(ref _kwsequence, Columns.KWSEQUENCE);
            objectMapper.MapColumn(ref _kwconsecutive, Columns.KWCONSECUTIVE);
            objectMapper.MapColumn(ref _kwaba, Columns.KWABA);
            objectMapper.MapColumn(ref _kwinst, Columns.KWINST);
            objectMapper.MapColumn(ref _kwexception, Columns.KWEXCEPTION);
            objectMapper.MapColumn(ref _kwinstflag, Columns.KWINSTFLAG);
            objectMapper.MapColumn(ref _kwinstnumber, Columns.KWINSTNUMBER);
            objectMapper.MapColumn(ref _kwcapi, Columns.KWCAPI);
            objectMapper.MapColumn(ref _kwmicr, Columns.KWMICR);
            objectMapper.MapColumn(ref _tendigitseq, Columns.TENDIGITSEQ);
            objectMapper.MapColumn(ref _checkitemdate, Columns.CHECKITEMDATE);
            objectMapper.MapColumn(ref _ignorenumconv, Columns.IGNORENUMCONV);
            objectMapper.MapColumn(ref _kwstubamt, Columns.KWSTUBAMT);
            objectMapper.MapColumn(ref _kwbatchnum, Columns.KWBATCHNUM);
            objectMapper.MapColumn(ref _kwwrkmodecode, Columns.KWWRKMODECODE);
            objectMapper.MapColumn(ref _usemicrfilekw, Columns.USEMICRFILEKW);
            objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            objectMapper.MapColumn(ref _flags2, Columns.FLAGS2);
         });
      }

      /// <summary>
      /// This assigns a key only when none has been set. It takes the data source name and hands it
      /// to the legacy key generator together with the CheckProcNum key kind.
      /// </summary>
      public override void SetMaxnumKey(string dataSourceName) {
         // For example, a new object with checkprocnum 0 gets a generated key, while an object
         // already holding 12 keeps 12 and no generator call is made. A real key of 0 is therefore
         // always treated as unassigned.
         if (checkprocnum == 0) {
            // The result is assigned through the property, so it passes through
            // setFieldIfDifferent like any other change.
            checkprocnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.CheckProcNum);
         }
      }

      /// <summary>
      /// This returns a fixed false for every instance. No field affects the result.
      /// </summary>
      public override bool UseNonStandardKeyGeneration { get { return false; } }

   }   
}
