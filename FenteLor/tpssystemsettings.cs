/*
 * Maps a row of two item type numbers, one for scripts and one for screenshots, onto the
 * DataObject model. The static definition from initTableDef feeds both the Columns descriptors and
 * GetTableDefinition, and InitializeColumns binds the two long fields to those descriptors. The
 * definition has no primary column and no index, and SetMaxnumKey is empty, so this class neither
 * identifies nor numbers rows. How many rows exist and which one is read depends entirely on the
 * caller.
 */
namespace FenteLor {
using System;
using Meldanix.Data;
using Meldanix.Core;
using Meldanix.ADCU;

/// <summary>Brief data table description for tpssystemsettings.</summary>
[Serializable]
public sealed class tpssystemsettings : DataObject
{
   /// <summary>
   /// Creating these descriptors reads _tableDef and so triggers the outer class's static setup
   /// first.
   /// </summary>
   public static class Columns
   {
      public static readonly IntegerColumn SCRIPTITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("scriptitemtypenum", _tableDef);
      public static readonly IntegerColumn SCREENSHOTITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("screenshotitemtypenum", _tableDef);

      /// <summary>
      /// Both columns in the order they appear in initTableDef.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
         {
            SCRIPTITEMTYPENUM,
            SCREENSHOTITEMTYPENUM
         });
   }

   /// <summary>
   /// Must match the names in the definition and in the setters exactly.
   /// </summary>
   public static class ColumnNames
   {
      public const string SCRIPTITEMTYPENUM = "scriptitemtypenum";
      public const string SCREENSHOTITEMTYPENUM = "screenshotitemtypenum";
   }

   #region DataObject members

   protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

   #endregion
   

   #region structure interface 

   /// <summary>tpssystemsettings.scriptitemtypenum</summary>
   public    long   scriptitemtypenum
   {
      get { return _scriptitemtypenum; }
      // The column name passed here must match the column, not the field name.
      set { setFieldIfDifferent(ref _scriptitemtypenum, value, "scriptitemtypenum"); }
   }

   /// <summary>tpssystemsettings.screenshotitemtypenum</summary>
   public    long   screenshotitemtypenum
   {
      get { return _screenshotitemtypenum; }
      set { setFieldIfDifferent(ref _screenshotitemtypenum, value, "screenshotitemtypenum"); }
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
            _tableName = typeof(tpssystemsettings).Name;
         }
         return _tableName;
      }
   }


   protected override void InitializeColumns(DatabaseColumnBuilder builder)
   {
      // Maps each item type field by ref onto its descriptor.
      builder.SetMapAction(objectMapper =>
            {
               objectMapper.MapColumn(ref _scriptitemtypenum, Columns.SCRIPTITEMTYPENUM);
               objectMapper.MapColumn(ref _screenshotitemtypenum, Columns.SCREENSHOTITEMTYPENUM);
            });
   }

   /// <summary>
   /// Empty because no column is primary or tied to a counter.
   /// </summary>
   public override void SetMaxnumKey(string dataSourceName)
   {
   }

   public override bool UseNonStandardKeyGeneration => false;

   #endregion

   #region Initialization

   internal static TableDefinition initTableDef()
   {
      ColumnDefinition[] columns = new ColumnDefinition[2];
      columns[0] = new ColumnDefinition("scriptitemtypenum", DataType.Integer);
      columns[0].Property = "_scriptitemtypenum";
      // Neither column is primary, so the table has no key.
      columns[0].IsPrimary = false;
      columns[0].IsIdentity = false;
      columns[0].MaxNumKey = 0;
      columns[1] = new ColumnDefinition("screenshotitemtypenum", DataType.Integer);
      columns[1].Property = "_screenshotitemtypenum";
      columns[1].IsPrimary = false;
      columns[1].IsIdentity = false;
      columns[1].MaxNumKey = 0;
      // A zero-length array means the table defines no index at all; code that needs a row must
      // read by other means, for example selecting All without a filter.
      IndexDefinition[] indexes = new IndexDefinition[0];
      return new TableDefinition("tpssystemsettings", columns, indexes, DbSpace.dbspace01, typeof(tpssystemsettings), "dranerel");
   }

   #endregion

   /// <summary>
   /// initTableDef reads no static state, so it can run during type initialization; keep Columns
   /// out of it.
   /// </summary>
   [NonSerialized]
   static TableDefinition _tableDef = initTableDef();
   long _scriptitemtypenum;
   long _screenshotitemtypenum;
   static string _tableName;
}
}
