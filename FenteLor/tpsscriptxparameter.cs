/*
 * Maps a two-column link row, pairing a script number with a parameter number, onto the data
 * layer's DataObject model. initTableDef builds one static table definition, and the Columns
 * descriptors and GetTableDefinition both read from it. InitializeColumns binds the two private
 * fields to those descriptors so the mapper reads and writes rows straight into the object.
 * Setters pass changes through the base class by column name. No key is generated here, so the
 * caller must supply both numbers before a row is saved.
 */
namespace FenteLor {
using System;
using Meldanix.Data;
using Meldanix.Core;
using Meldanix.ADCU;

/// <summary>Brief data table description for tpsscriptxparameter.</summary>
[Serializable]
public sealed class tpsscriptxparameter : DataObject
{
   /// <summary>
   /// Each typed descriptor is created against _tableDef, so the first use of this class forces the
   /// outer type's static initializer to build the definition.
   /// </summary>
   public static class Columns
   {
      public static readonly IntegerColumn TPSSCRIPTNUM = DatabaseColumn.Create<IntegerColumn>("tpsscriptnum", _tableDef);
      public static readonly IntegerColumn TPSPARAMETERNUM = DatabaseColumn.Create<IntegerColumn>("tpsparameternum", _tableDef);

      /// <summary>
      /// All lists the columns in the order initTableDef declares them; keep the two in step when
      /// adding a column.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
         {
            TPSSCRIPTNUM,
            TPSPARAMETERNUM
         });
   }

   /// <summary>
   /// These constants must spell exactly the names used in initTableDef, in the setters and in the
   /// Columns descriptors.
   /// </summary>
   public static class ColumnNames
   {
      public const string TPSSCRIPTNUM = "tpsscriptnum";
      public const string TPSPARAMETERNUM = "tpsparameternum";
   }

   #region DataObject members

   protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

   #endregion
   

   #region structure interface 

   /// <summary>tpsscriptxparameter.tpsscriptnum</summary>
   public    long   tpsscriptnum
   {
      get { return _tpsscriptnum; }
      // The third argument is the column name, not the field name, and must match the definition.
      set { setFieldIfDifferent(ref _tpsscriptnum, value, "tpsscriptnum"); }
   }

   /// <summary>tpsscriptxparameter.tpsparameternum</summary>
   public    long   tpsparameternum
   {
      get { return _tpsparameternum; }
      set { setFieldIfDifferent(ref _tpsparameternum, value, "tpsparameternum"); }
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
            // Yields the class name, which matches the table name passed to TableDefinition;
            // renaming the class would break that match.
            _tableName = typeof(tpsscriptxparameter).Name;
         }
         return _tableName;
      }
   }


   protected override void InitializeColumns(DatabaseColumnBuilder builder)
   {
      // Fields are passed by ref, so the mapper fills this instance's own storage; each call pairs
      // a field with the descriptor of the same column.
      builder.SetMapAction(objectMapper =>
            {
               objectMapper.MapColumn(ref _tpsscriptnum, Columns.TPSSCRIPTNUM);
               objectMapper.MapColumn(ref _tpsparameternum, Columns.TPSPARAMETERNUM);
            });
   }

   /// <summary>
   /// Left empty because neither column draws on a key counter (MaxNumKey is 0 on both), so the
   /// caller must set both numbers.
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
      // Both columns are primary, forming a composite key: the pair (5, 12) can appear once, while
      // script 5 can link many parameters.
      columns[0].IsPrimary = true;
      columns[0].IsIdentity = false;
      columns[0].MaxNumKey = 0;
      columns[1] = new ColumnDefinition("tpsparameternum", DataType.Integer);
      columns[1].Property = "_tpsparameternum";
      columns[1].IsPrimary = true;
      columns[1].IsIdentity = false;
      columns[1].MaxNumKey = 0;
      IndexDefinition[] indexes = new IndexDefinition[1];
      // The unique index over the same two columns enforces the pair rule in the database; the
      // index and the table both go to dbspace01.
      indexes[0] = new IndexDefinition("tpsscriptxparameter1", new ColumnDefinition[2] {columns[0], columns[1]}, DbSpace.dbspace01);
      indexes[0].IsUnique = true;
      return new TableDefinition("tpsscriptxparameter", columns, indexes, DbSpace.dbspace01, typeof(tpsscriptxparameter), "dranerel");
   }

   #endregion

   /// <summary>
   /// initTableDef reads no other static field, so it is safe to run here; it must not touch
   /// Columns, whose initializer reads _tableDef and would see null.
   /// </summary>
   [NonSerialized]
   static TableDefinition _tableDef = initTableDef();
   long _tpsscriptnum;
   long _tpsparameternum;
   static string _tableName;
}
}
