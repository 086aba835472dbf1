/*
 * Maps one row of a link table that pairs a meeting type number with an agenda item type number.
 * initTableDef builds the static table definition, which feeds both the Columns descriptors and
 * GetTableDefinition. InitializeColumns binds the two private fields to those columns. Both values
 * form the composite primary key and no key is generated here, so callers set both before saving.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;
namespace FenteLor
{
   /// <summary>
   ///<para> <CommentText><para>(AA)MeetingTypeXItemType - Relationship between meeting types and AM Item Types</para>
   ///</CommentText></para> 
   ///</summary>
   [Serializable]
   public sealed class ammeettypexit : DataObject
   {
      #region Columns

      /// <summary>
      /// These column descriptors are created against _tableDef, so their names must match the
      /// ColumnDefinition names in initTableDef.
      /// </summary>
      public static class Columns
      {
         /// <summary>
         /// <para><CommentText><para>Meeting Type Number - </para>
         ///</CommentText></para> 
         /// </summary>
         public static readonly IntegerColumn AMMEETINGTYPENUM = DatabaseColumn.Create<IntegerColumn>("ammeetingtypenum", _tableDef);
         public static readonly IntegerColumn AGENDAITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("agendaitemtypenum", _tableDef);

         public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
            AMMEETINGTYPENUM,
            AGENDAITEMTYPENUM
         });
      }

      /// <summary>
      /// These plain string constants repeat the names used in Columns and initTableDef and must be
      /// kept in step with them.
      /// </summary>
      public static class ColumnNames
      {
         public const string AMMEETINGTYPENUM = "ammeetingtypenum";
         public const string AGENDAITEMTYPENUM = "agendaitemtypenum";
      }
      #endregion

      private long _ammeetingtypenum;
      /// <summary>
      ///<para> <CommentText><para>Meeting Type Number - </para>
      ///</CommentText></para> 
      ///</summary>
      public long ammeetingtypenum
      {
         get { return _ammeetingtypenum; }
         // setFieldIfDifferent receives the column name alongside the new value, so renaming the
         // column means changing this string too.
         set { this.setFieldIfDifferent<long>(ref this._ammeetingtypenum, value, "ammeetingtypenum"); }
      }
      private long _agendaitemtypenum;
      public long agendaitemtypenum
      {
         get { return _agendaitemtypenum; }
         set { this.setFieldIfDifferent<long>(ref this._agendaitemtypenum, value, "agendaitemtypenum"); }
      }

      private static string _tableName;

      [NonSerialized] private static TableDefinition _tableDef = initTableDef();

      protected internal override TableDefinition GetTableDefinition()
      {
         return _tableDef;
      }

      public static string TableName
      {
         get
         {
            if (_tableName == null)
            {
               // The class name equals the table name given in initTableDef, so this returns
               // "ammeettypexit".
               _tableName = typeof ( ammeettypexit ).Name;
            }
            return _tableName;
         }
      }

      protected override void InitializeColumns(DatabaseColumnBuilder builder)
      {
         builder.SetMapAction(objectMapper =>
         {
            objectMapper.MapColumn(ref this._ammeetingtypenum, Columns.AMMEETINGTYPENUM);
            objectMapper.MapColumn(ref this._agendaitemtypenum, Columns.AGENDAITEMTYPENUM);
         });
      }

      /// <summary>
      /// This stays empty because neither key column has a MaxNumKey, so both numbers come from the
      /// caller.
      /// </summary>
      public override void SetMaxnumKey(string dataSourceName)
      {
      }

      public override bool UseNonStandardKeyGeneration
      {
         get
         {
            return false;
         }
      }

      internal static TableDefinition initTableDef()
      {
         var colDefs = new[] {
            new ColumnDefinition("ammeetingtypenum", DataType.Integer) {Property = "_ammeetingtypenum", IsPrimary=true, IsIdentity=false, MaxNumKey=0},
            new ColumnDefinition("agendaitemtypenum", DataType.Integer) {Property = "_agendaitemtypenum", IsPrimary=true, IsIdentity=false, MaxNumKey=0},
         };
         var idxDefs = new IndexDefinition[]
         {
            new IndexDefinition("ammeettypexit1", new[] { colDefs[0] }, DbSpace.Dynamic),
         };
         return new TableDefinition("ammeettypexit", colDefs, idxDefs, DbSpace.Dynamic, typeof(ammeettypexit), "dranerel");
      }

      public ammeettypexit()
      {
      }
   }
}
