/*
 * Maps a row linking a script number to a user group number, with a numeric flags value, onto the
 * DataObject model. initTableDef builds the static definition that the Columns descriptors and
 * GetTableDefinition share, and InitializeColumns binds the three long fields to those
 * descriptors. Unlike the two-column link tables, no column here is primary and the one index is
 * not marked unique, so nothing in this definition stops duplicate script-group pairs.
 * SetMaxnumKey does nothing, so every value comes from the caller.
 */
namespace FenteLor {
using System;
using Meldanix.Data;
using Meldanix.Core;
using Meldanix.ADCU;

/// <summary>Brief data table description for tpsscriptxusergroup.</summary>
[Serializable]
public sealed class tpsscriptxusergroup : DataObject
{
   /// <summary>
   /// Each descriptor is tied to _tableDef; touching this class first runs the outer static
   /// initializer.
   /// </summary>
   public static class Columns
   {
      public static readonly IntegerColumn TPSSCRIPTNUM = DatabaseColumn.Create<IntegerColumn>("tpsscriptnum", _tableDef);
      public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

      /// <summary>
      /// All covers all three columns in definition order and must grow with the columns array.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
         {
            TPSSCRIPTNUM,
            USERGROUPNUM,
            FLAGS
         });
   }

   /// <summary>
   /// Literal names shared with initTableDef and the setters; a typo in one place separates the
   /// property from its column.
   /// </summary>
   public static class ColumnNames
   {
      public const string TPSSCRIPTNUM = "tpsscriptnum";
      public const string USERGROUPNUM = "usergroupnum";
      public const string FLAGS = "flags";
   }

   #region DataObject members

   protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

   #endregion
   

   #region structure interface 

   /// <summary>tpsscriptxusergroup.tpsscriptnum</summary>
   public    long   tpsscriptnum
   {
      get { return _tpsscriptnum; }
      set { setFieldIfDifferent(ref _tpsscriptnum, value, "tpsscriptnum"); }
   }

   /// <summary>tpsscriptxusergroup.usergroupnum</summary>
   public    long   usergroupnum
   {
      get { return _usergroupnum; }
      set { setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum"); }
   }

   /// <summary>tpsscriptxusergroup.flags</summary>
   public    long   flags
   {
      get { return _flags; }
      // flags is stored as a whole number; this class gives its bits no meaning and applies no
      // range check.
      set { setFieldIfDifferent(ref _flags, value, "flags"); }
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
            _tableName = typeof(tpsscriptxusergroup).Name;
         }
         return _tableName;
      }
   }


   protected override void InitializeColumns(DatabaseColumnBuilder builder)
   {
      // Each MapColumn binds one field by ref to its descriptor, in the same order as the
      // definition.
      builder.SetMapAction(objectMapper =>
            {
               objectMapper.MapColumn(ref _tpsscriptnum, Columns.TPSSCRIPTNUM);
               objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
               objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
   }

   /// <summary>
   /// No counter-based key: all columns have MaxNumKey 0 and none is primary.
   /// </summary>
   public override void SetMaxnumKey(string dataSourceName)
   {
   }

   public override bool UseNonStandardKeyGeneration => false;

   #endregion

   #region Initialization

   internal static TableDefinition initTableDef()
   {
      ColumnDefinition[] columns = new ColumnDefinition[3];
      columns[0] = new ColumnDefinition("tpsscriptnum", DataType.Integer);
      columns[0].Property = "_tpsscriptnum";
      // IsPrimary is false on all three columns, so the definition declares no primary key.
      columns[0].IsPrimary = false;
      columns[0].IsIdentity = false;
      columns[0].MaxNumKey = 0;
      columns[1] = new ColumnDefinition("usergroupnum", DataType.Integer);
      columns[1].Property = "_usergroupnum";
      columns[1].IsPrimary = false;
      columns[1].IsIdentity = false;
      columns[1].MaxNumKey = 0;
      columns[2] = new ColumnDefinition("flags", DataType.Integer);
      columns[2].Property = "_flags";
      columns[2].IsPrimary = false;
      columns[2].IsIdentity = false;
      columns[2].MaxNumKey = 0;
      IndexDefinition[] indexes = new IndexDefinition[1];
      // Indexes script and group numbers together for lookups, but IsUnique is not set, so rows
      // (3, 8, 0) and (3, 8, 1) can both be stored.
      indexes[0] = new IndexDefinition("tpsscriptxusergroup1", new ColumnDefinition[2] {columns[0], columns[1]}, DbSpace.dbspace01);
      return new TableDefinition("tpsscriptxusergroup", columns, indexes, DbSpace.dbspace01, typeof(tpsscriptxusergroup), "dranerel");
   }

   #endregion

   /// <summary>
   /// Built once per type; keep initTableDef free of references to Columns, whose initializer reads
   /// this field.
   /// </summary>
   [NonSerialized]
   static TableDefinition _tableDef = initTableDef();
   long _tpsscriptnum;
   long _usergroupnum;
   long _flags;
   static string _tableName;
}
}
