/*
 * Maps an audit row for a studio execution onto the DataObject model. The row holds an execution
 * number used as the key, user and registration numbers, a lock text, a creation time, a long XML
 * text and a destination number. initTableDef builds the static definition that the Columns
 * descriptors and GetTableDefinition share, and InitializeColumns binds the seven fields to those
 * descriptors. It is the only class in this document whose SetMaxnumKey draws a key. When the
 * execution number is still zero, it takes the next value from a legacy counter for the given data
 * source. That call must happen before the row is written so the unique key index receives a
 * non-zero value.
 */
namespace FenteLor {
using System;
using Meldanix.Data;
using Meldanix.Core;
using Meldanix.ADCU;
using FenteLor.Common;

/// <summary>Brief data table description for tpsstudioexecaudit.</summary>
[Serializable]
public sealed class tpsstudioexecaudit : DataObject
{
   /// <summary>
   /// Each descriptor type matches the DataType in initTableDef: Integer to IntegerColumn, Char to
   /// CharColumn, DateTime to DateTimeColumn, Varchar to VarcharColumn.
   /// </summary>
   public static class Columns
   {
      public static readonly IntegerColumn TPSSTUDIOEXECNUM = DatabaseColumn.Create<IntegerColumn>("tpsstudioexecnum", _tableDef);
      public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
      public static readonly IntegerColumn TPSREGNUM = DatabaseColumn.Create<IntegerColumn>("tpsregnum", _tableDef);
      public static readonly CharColumn LOCKVALUE = DatabaseColumn.Create<CharColumn>("lockvalue", _tableDef);
      public static readonly DateTimeColumn DATECREATED = DatabaseColumn.Create<DateTimeColumn>("datecreated", _tableDef);
      public static readonly VarcharColumn DEFXML = DatabaseColumn.Create<VarcharColumn>("defxml", _tableDef);
      public static readonly IntegerColumn DESTREG = DatabaseColumn.Create<IntegerColumn>("destreg", _tableDef);

      /// <summary>
      /// All holds all seven columns in definition order; add new columns both here and in
      /// initTableDef.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
         {
            TPSSTUDIOEXECNUM,
            USERNUM,
            TPSREGNUM,
            LOCKVALUE,
            DATECREATED,
            DEFXML,
            DESTREG
         });
   }

   /// <summary>
   /// String names for each column; they must equal those in initTableDef and in each setter call.
   /// </summary>
   public static class ColumnNames
   {
      public const string TPSSTUDIOEXECNUM = "tpsstudioexecnum";
      public const string USERNUM = "usernum";
      public const string TPSREGNUM = "tpsregnum";
      public const string LOCKVALUE = "lockvalue";
      public const string DATECREATED = "datecreated";
      public const string DEFXML = "defxml";
      public const string DESTREG = "destreg";
   }

   #region DataObject members

   protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

   #endregion
   

   #region structure interface 

   /// <summary>tpsstudioexecaudit.tpsstudioexecnum</summary>
   public    long   tpsstudioexecnum
   {
      get { return _tpsstudioexecnum; }
      set { setFieldIfDifferent(ref _tpsstudioexecnum, value, "tpsstudioexecnum"); }
   }

   /// <summary>tpsstudioexecaudit.usernum</summary>
   public    long   usernum
   {
      get { return _usernum; }
      set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
   }

   /// <summary>tpsstudioexecaudit.tpsregnum</summary>
   public    long   tpsregnum
   {
      get { return _tpsregnum; }
      set { setFieldIfDifferent(ref _tpsregnum, value, "tpsregnum"); }
   }

   /// <summary>tpsstudioexecaudit.lockvalue</summary>
   public    string   lockvalue
   {
      get { return _lockvalue; }
      // Length is not checked here, so text longer than the 255 characters declared for this
      // column is passed on as is.
      set { setFieldIfDifferent(ref _lockvalue, value, "lockvalue"); }
   }

   /// <summary>tpsstudioexecaudit.datecreated</summary>
   public    DateTime   datecreated
   {
      get { return _datecreated; }
      // A new object holds the library default date until this is set, not DateTime.MinValue.
      set { setFieldIfDifferent(ref _datecreated, value, "datecreated"); }
   }

   /// <summary>tpsstudioexecaudit.defxml</summary>
   public    string   defxml
   {
      get { return _defxml; }
      // The column is declared with a length of 64000; this setter does not enforce it.
      set { setFieldIfDifferent(ref _defxml, value, "defxml"); }
   }

   /// <summary>tpsstudioexecaudit.destreg</summary>
   public    long   destreg
   {
      get { return _destreg; }
      set { setFieldIfDifferent(ref _destreg, value, "destreg"); }
   }

   #endregion

   #region convenience interface

   /// <summary>Table name.</summary>
   public static string TableName
   {
      get
      {
         if (_tableName == null)
         {
            _tableName = typeof(tpsstudioexecaudit).Name;
         }
         return _tableName;
      }
   }


   protected override void InitializeColumns(DatabaseColumnBuilder builder)
   {
      // Fields are mapped by ref in declaration order, so loaded rows overwrite the defaults set
      // on the string and date fields.
      builder.SetMapAction(objectMapper =>
            {
               objectMapper.MapColumn(ref _tpsstudioexecnum, Columns.TPSSTUDIOEXECNUM);
               objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
               objectMapper.MapColumn(ref _tpsregnum, Columns.TPSREGNUM);
               objectMapper.MapColumn(ref _lockvalue, Columns.LOCKVALUE);
               objectMapper.MapColumn(ref _datecreated, Columns.DATECREATED);
               objectMapper.MapColumn(ref _defxml, Columns.DEFXML);
               objectMapper.MapColumn(ref _destreg, Columns.DESTREG);
            });
   }

   /// <summary>
   /// Needs the same data source name the row will be saved to, because the counter is read from
   /// that source.
   /// </summary>
   public override void SetMaxnumKey(string dataSourceName)
   {
      // A key the caller has already set is kept: for example, an object loaded with execution
      // number 42 skips generation.
      if (tpsstudioexecnum == 0)
      {
         // Uses the legacy counter for this table from the given data source; each call uses up a
         // number, which is why the zero check comes first.
         // Goes through the property so the new key is recorded as a change.
         this.tpsstudioexecnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ThirdPartyScriptingStudioExecNum);
       }
   }

   /// <summary>
   /// false keeps key creation on the standard path, which for this class is the counter call in
   /// SetMaxnumKey.
   /// </summary>
   public override bool UseNonStandardKeyGeneration => false;

   #endregion

   #region Initialization

   internal static TableDefinition initTableDef()
   {
      ColumnDefinition[] columns = new ColumnDefinition[7];
      columns[0] = new ColumnDefinition("tpsstudioexecnum", DataType.Integer);
      columns[0].Property = "_tpsstudioexecnum";
      columns[0].IsPrimary = true;
      columns[0].IsIdentity = false;
      // This is the only non-zero MaxNumKey in the table, which ties the primary column to the
      // counter used in SetMaxnumKey.
      columns[0].MaxNumKey = 1126;
      columns[1] = new ColumnDefinition("usernum", DataType.Integer);
      columns[1].Property = "_usernum";
      columns[1].IsPrimary = false;
      columns[1].IsIdentity = false;
      columns[1].MaxNumKey = 0;
      columns[2] = new ColumnDefinition("tpsregnum", DataType.Integer);
      columns[2].Property = "_tpsregnum";
      columns[2].IsPrimary = false;
      columns[2].IsIdentity = false;
      columns[2].MaxNumKey = 0;
      // Char column with length 255, read into a string field.
      columns[3] = new ColumnDefinition("lockvalue", DataType.Char, 255);
      columns[3].Property = "_lockvalue";
      columns[3].IsPrimary = false;
      columns[3].IsIdentity = false;
      columns[3].MaxNumKey = 0;
      columns[4] = new ColumnDefinition("datecreated", DataType.DateTime);
      columns[4].Property = "_datecreated";
      columns[4].IsPrimary = false;
      columns[4].IsIdentity = false;
      columns[4].MaxNumKey = 0;
      // Varchar column of length 64000, the widest in this document.
      columns[5] = new ColumnDefinition("defxml", DataType.Varchar, 64000);
      columns[5].Property = "_defxml";
      columns[5].IsPrimary = false;
      columns[5].IsIdentity = false;
      columns[5].MaxNumKey = 0;
      columns[6] = new ColumnDefinition("destreg", DataType.Integer);
      columns[6].Property = "_destreg";
      columns[6].IsPrimary = false;
      columns[6].IsIdentity = false;
      columns[6].MaxNumKey = 0;
      IndexDefinition[] indexes = new IndexDefinition[1];
      // Unique index on the execution number alone; a second row with the same number is refused.
      indexes[0] = new IndexDefinition("tpsstudioexecaudit1", new ColumnDefinition[1] {columns[0]}, DbSpace.dbspace);
      indexes[0].IsUnique = true;
      // Unlike the other tables here, this one and its index are placed in dbspace rather than
      // dbspace01.
      return new TableDefinition("tpsstudioexecaudit", columns, indexes, DbSpace.dbspace, typeof(tpsstudioexecaudit), "dranerel");
   }

   #endregion

   /// <summary>
   /// Built once for the type; initTableDef must not read Columns, which reads this field during
   /// its own initialization.
   /// </summary>
   [NonSerialized]
   static TableDefinition _tableDef = initTableDef();
   long _tpsstudioexecnum;
   long _usernum;
   long _tpsregnum;
   /// <summary>
   /// String fields start at the library default string rather than null, so an object that is
   /// never loaded still saves a value.
   /// </summary>
   string _lockvalue = Default.ONBASE_DEFAULT_STRING;
   DateTime _datecreated = Default.ONBASE_DEFAULT_DATETIME;
   string _defxml = Default.ONBASE_DEFAULT_STRING;
   /// <summary>
   /// No initializer, so destreg starts at 0 like the other long fields.
   /// </summary>
   long _destreg;
   static string _tableName;
}
}
