/*
 * Maps a cross-reference row that ties an institution, a transaction code and an item type to a
 * transaction code number. initTableDef builds the static definition, which the Columns
 * descriptors and GetTableDefinition share, and InitializeColumns binds the four long fields to
 * those descriptors. The first three columns form a composite primary key and trancodenum is the
 * value they resolve to. One index covers trancode alone and is not marked unique. Nothing is
 * generated in SetMaxnumKey, so callers supply every number.
 */
namespace FenteLor {
using System;
using Meldanix.Data;
using Meldanix.Core;
using Meldanix.ADCU;

/// <summary>Brief data table description for trancodexref.</summary>
[Serializable]
public sealed class trancodexref : DataObject
{
   /// <summary>
   /// Each descriptor is created against _tableDef, so its first use runs the outer static
   /// initializer.
   /// </summary>
   public static class Columns
   {
      public static readonly IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>("institution", _tableDef);
      public static readonly IntegerColumn TRANCODE = DatabaseColumn.Create<IntegerColumn>("trancode", _tableDef);
      public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
      public static readonly IntegerColumn TRANCODENUM = DatabaseColumn.Create<IntegerColumn>("trancodenum", _tableDef);

      /// <summary>
      /// Lists all four columns in definition order: the three key columns first, then the
      /// looked-up value.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
         {
            INSTITUTION,
            TRANCODE,
            ITEMTYPENUM,
            TRANCODENUM
         });
   }

   /// <summary>
   /// Must agree with the names in initTableDef and in each setter.
   /// </summary>
   public static class ColumnNames
   {
      public const string INSTITUTION = "institution";
      public const string TRANCODE = "trancode";
      public const string ITEMTYPENUM = "itemtypenum";
      public const string TRANCODENUM = "trancodenum";
   }

   #region DataObject members

   protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

   #endregion
   

   #region structure interface 

   /// <summary>trancodexref.institution</summary>
   public    long   institution
   {
      get { return _institution; }
      set { setFieldIfDifferent(ref _institution, value, "institution"); }
   }

   /// <summary>trancodexref.trancode</summary>
   public    long   trancode
   {
      get { return _trancode; }
      set { setFieldIfDifferent(ref _trancode, value, "trancode"); }
   }

   /// <summary>trancodexref.itemtypenum</summary>
   public    long   itemtypenum
   {
      get { return _itemtypenum; }
      set { setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
   }

   /// <summary>trancodexref.trancodenum</summary>
   public    long   trancodenum
   {
      get { return _trancodenum; }
      // trancodenum is the only field outside the key, so changing it does not change which row
      // this object stands for.
      set { setFieldIfDifferent(ref _trancodenum, value, "trancodenum"); }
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
            _tableName = typeof(trancodexref).Name;
         }
         return _tableName;
      }
   }


   protected override void InitializeColumns(DatabaseColumnBuilder builder)
   {
      // Binds each field by ref; mapping order follows the columns array.
      builder.SetMapAction(objectMapper =>
            {
               objectMapper.MapColumn(ref _institution, Columns.INSTITUTION);
               objectMapper.MapColumn(ref _trancode, Columns.TRANCODE);
               objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
               objectMapper.MapColumn(ref _trancodenum, Columns.TRANCODENUM);
            });
   }

   /// <summary>
   /// Empty: MaxNumKey is 0 everywhere, so the caller sets all key parts.
   /// </summary>
   public override void SetMaxnumKey(string dataSourceName)
   {
   }

   public override bool UseNonStandardKeyGeneration => false;

   #endregion

   #region Initialization

   internal static TableDefinition initTableDef()
   {
      ColumnDefinition[] columns = new ColumnDefinition[4];
      columns[0] = new ColumnDefinition("institution", DataType.Integer);
      columns[0].Property = "_institution";
      // Primary together with trancode and itemtypenum: (1, 300, 12) and (2, 300, 12) are separate
      // rows, but a second (1, 300, 12) is not.
      columns[0].IsPrimary = true;
      columns[0].IsIdentity = false;
      columns[0].MaxNumKey = 0;
      columns[1] = new ColumnDefinition("trancode", DataType.Integer);
      columns[1].Property = "_trancode";
      columns[1].IsPrimary = true;
      columns[1].IsIdentity = false;
      columns[1].MaxNumKey = 0;
      columns[2] = new ColumnDefinition("itemtypenum", DataType.Integer);
      columns[2].Property = "_itemtypenum";
      columns[2].IsPrimary = true;
      columns[2].IsIdentity = false;
      columns[2].MaxNumKey = 0;
      columns[3] = new ColumnDefinition("trancodenum", DataType.Integer);
      columns[3].Property = "_trancodenum";
      // Not part of the key; it carries the number the three key columns map to.
      columns[3].IsPrimary = false;
      columns[3].IsIdentity = false;
      columns[3].MaxNumKey = 0;
      IndexDefinition[] indexes = new IndexDefinition[1];
      // Indexes only trancode, the second column, and IsUnique is not set, so many institutions or
      // item types can share one code, as in the example above.
      indexes[0] = new IndexDefinition("trancodexref1", new ColumnDefinition[1] {columns[1]}, DbSpace.dbspace01);
      // Table and index both sit in dbspace01.
      return new TableDefinition("trancodexref", columns, indexes, DbSpace.dbspace01, typeof(trancodexref), "dranerel");
   }

   #endregion

   /// <summary>
   /// Must not reference Columns, since Columns reads this field during its own initialization.
   /// </summary>
   [NonSerialized]
   static TableDefinition _tableDef = initTableDef();
   long _institution;
   long _trancode;
   long _itemtypenum;
   long _trancodenum;
   static string _tableName;
}
}
