/*
 * Maps a link row that pairs a script number with an item number onto the DataObject model. The
 * single static definition from initTableDef feeds the Columns descriptors and GetTableDefinition.
 * InitializeColumns ties the two long fields to those descriptors for loading and saving. Setters
 * report changes by column name. No key counter is used, so callers set both numbers themselves.
 */
namespace FenteLor {
using System;
using Meldanix.Data;
using Meldanix.Core;
using Meldanix.ADCU;

/// <summary>Brief data table description for tpsscriptxscreenshot.</summary>
[Serializable]
public sealed class tpsscriptxscreenshot : DataObject
{
   /// <summary>
   /// Creating these descriptors reads _tableDef, which makes the outer class build its definition
   /// first.
   /// </summary>
   public static class Columns
   {
      public static readonly IntegerColumn TPSSCRIPTNUM = DatabaseColumn.Create<IntegerColumn>("tpsscriptnum", _tableDef);
      public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);

      /// <summary>
      /// Keep this list in the same order as the columns array in initTableDef.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
         {
            TPSSCRIPTNUM,
            ITEMNUM
         });
   }

   /// <summary>
   /// Must match the names given to ColumnDefinition and to setFieldIfDifferent, or lookups by name
   /// miss the column.
   /// </summary>
   public static class ColumnNames
   {
      public const string TPSSCRIPTNUM = "tpsscriptnum";
      public const string ITEMNUM = "itemnum";
   }

   #region DataObject members

   protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

   #endregion
   

   #region structure interface 

   /// <summary>tpsscriptxscreenshot.tpsscriptnum</summary>
   public    long   tpsscriptnum
   {
      get { return _tpsscriptnum; }
      set { setFieldIfDifferent(ref _tpsscriptnum, value, "tpsscriptnum"); }
   }

   /// <summary>tpsscriptxscreenshot.itemnum</summary>
   public    long   itemnum
   {
      get { return _itemnum; }
      set { setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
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
            // The result is cached in _tableName after the first call; it equals the table name
            // only while the class keeps that name.
            _tableName = typeof(tpsscriptxscreenshot).Name;
         }
         return _tableName;
      }
   }


   protected override void InitializeColumns(DatabaseColumnBuilder builder)
   {
      // The lambda captures this instance and maps each field by reference to its column
      // descriptor.
      builder.SetMapAction(objectMapper =>
            {
               objectMapper.MapColumn(ref _tpsscriptnum, Columns.TPSSCRIPTNUM);
               objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
            });
   }

   /// <summary>
   /// Nothing to generate: MaxNumKey is 0 on both columns, so keys come from the caller.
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
      columns[0] = new ColumnDefinition("tpsscriptnum", DataType.Integer);
      columns[0].Property = "_tpsscriptnum";
      columns[0].IsPrimary = true;
      columns[0].IsIdentity = false;
      columns[0].MaxNumKey = 0;
      columns[1] = new ColumnDefinition("itemnum", DataType.Integer);
      columns[1].Property = "_itemnum";
      // With both columns primary, script 7 can own items 20 and 21, but a second (7, 20) row is
      // refused.
      columns[1].IsPrimary = true;
      columns[1].IsIdentity = false;
      columns[1].MaxNumKey = 0;
      IndexDefinition[] indexes = new IndexDefinition[1];
      // Unique index over the composite key, placed in dbspace01 like the table.
      indexes[0] = new IndexDefinition("tpsscriptxscreenshot1", new ColumnDefinition[2] {columns[0], columns[1]}, DbSpace.dbspace01);
      indexes[0].IsUnique = true;
      return new TableDefinition("tpsscriptxscreenshot", columns, indexes, DbSpace.dbspace01, typeof(tpsscriptxscreenshot), "dranerel");
   }

   #endregion

   /// <summary>
   /// Must not reference Columns, because Columns itself reads this field while it is being set.
   /// </summary>
   [NonSerialized]
   static TableDefinition _tableDef = initTableDef();
   long _tpsscriptnum;
   long _itemnum;
   static string _tableName;
}
}
