/*
 * Describes one row of the gisfolderxattrmapping table, which pairs a gisattrmapnum value with a
 * gisfoldertypesnum value. initTableDef builds one static TableDefinition that lists both integer
 * columns and a non-unique index on gisfoldertypesnum. The Columns class creates typed column
 * handles against that definition, and InitializeColumns binds each private field to its handle.
 * Property setters pass changes to setFieldIfDifferent along with the column name. No key is
 * generated: SetMaxnumKey is empty and neither column is primary.
 */
using Meldanix.Data;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Transaction = System.Transactions.Transaction;
#nullable enable annotations

//============================ Class Data Access ===============================
//
// gisfolderxattrmapping
// gisattrmapnum, gisfoldertypesnum
//==============================================================================



namespace FenteLor
{
   /// <summary>
   /// gisfolderxattrmapping data access object
   /// </summary>
   [Serializable()]
   public sealed class gisfolderxattrmapping : DataObject
   {
      #region Datatypes

      public static class Columns
      {
         /// <summary>
         /// Reading gisfolderxattrmapping._tableDef here runs the outer class's static initializer
         /// first, so each handle is created against a finished table definition.
         /// </summary>
         public static readonly IntegerColumn GISATTRMAPNUM =
         DatabaseColumn.Create<IntegerColumn>(ColumnNames.GISATTRMAPNUM, gisfolderxattrmapping._tableDef);
         public static readonly IntegerColumn GISFOLDERTYPESNUM =
         DatabaseColumn.Create<IntegerColumn>(ColumnNames.GISFOLDERTYPESNUM, gisfolderxattrmapping._tableDef);
         /// <summary>
         /// Keeps the same column order as the definitions in initTableDef and the mappings in
         /// InitializeColumns.
         /// </summary>
         public static readonly AllColumns All =
         DatabaseColumn.Create(new DatabaseColumn[] { GISATTRMAPNUM, GISFOLDERTYPESNUM });
      }

      public static class ColumnNames
      {
         public const string GISATTRMAPNUM = "gisattrmapnum";
         public const string GISFOLDERTYPESNUM = "gisfoldertypesnum";
      }
      #endregion

      #region Member_Variables

      private long _gisattrmapnum = default(long);
      private long _gisfoldertypesnum = default(long);
      private static string _tableName = null;

      #endregion

      #region Initialization Code

      static TableDefinition _tableDef = initTableDef();

      protected internal override TableDefinition GetTableDefinition()
      {
         return _tableDef;
      }

      #endregion

      #region Data_Access_Methods

      public long gisattrmapnum
      {
         get { return _gisattrmapnum; }
         set { setFieldIfDifferent<long>(ref _gisattrmapnum, value, ColumnNames.GISATTRMAPNUM); }
      }

      public long gisfoldertypesnum
      {
         get { return _gisfoldertypesnum; }
         set { setFieldIfDifferent<long>(ref _gisfoldertypesnum, value, ColumnNames.GISFOLDERTYPESNUM); }
      }

      public static string TableName
      {
         get
         {
            // Falls back to the CLR type name, which equals the table name string passed to
            // TableDefinition; the value is not read from _tableDef.
            if (_tableName == null)
               _tableName = typeof(gisfolderxattrmapping).Name;
            return _tableName;
         }
      }
      #endregion

      #region DataObject_Methods

      protected override void InitializeColumns(DatabaseColumnBuilder builder)
      {
         builder.SetMapAction(objectMapper => {

         objectMapper.MapColumn(ref _gisattrmapnum, Columns.GISATTRMAPNUM);

        objectMapper.MapColumn(ref _gisfoldertypesnum, Columns.GISFOLDERTYPESNUM);

         });
      }

      /// <summary>
      /// Left empty because the table has no primary column, so rows keep whatever values the
      /// caller set, including the default 0.
      /// </summary>
      public override void SetMaxnumKey(string dataSourceName)
      { }

      public override bool UseNonStandardKeyGeneration
      {
         get
         {
            return false;
         }
      }
      #endregion

      #region Table_and_Column_Definitions

      internal static TableDefinition initTableDef()
      {
         var columnDefs = new ColumnDefinition[] {
         new ColumnDefinition(ColumnNames.GISATTRMAPNUM,DataType.Int) { Property = "_gisattrmapnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
         new ColumnDefinition(ColumnNames.GISFOLDERTYPESNUM,DataType.Int) { Property = "_gisfoldertypesnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }
         };

         return new TableDefinition("gisfolderxattrmapping", columnDefs,
         new IndexDefinition[] {
         new IndexDefinition("gisfolderxattrmapping2", new ColumnDefinition[] { columnDefs[1] }, DbSpace.Default)
         }, DbSpace.Default, typeof(gisfolderxattrmapping), "dranerel"
         );
      }
      #endregion
   }
}
