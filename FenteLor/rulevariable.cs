/*
 * Maps rows of a four-column table (a numeric key, a name of up to 64 characters, a value of up to
 * 255 characters and a flags number) onto a DataObject. A static table definition is built once by
 * initTableDef and stored in _tableDef. The nested Columns class creates its column objects
 * against that definition, and InitializeColumns binds the private fields to those columns.
 * Property setters route every change through setFieldIfDifferent. SetMaxnumKey fills in the key
 * only when it is still zero.
 */
using System;
using System.IO;
using System.ComponentModel;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
   [Serializable]
   public sealed class rulevariable : Meldanix.Data.DataObject
   {
      /// <summary>
      /// Returns the one static definition, so every instance describes the same table.
      /// </summary>
      protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
      {
         return _tableDef;
      }
      
      public static class Columns
      {
         /// <summary>
         /// Reading _tableDef here makes rulevariable's static initializer run first, so
         /// initTableDef has already built the definition before these columns are created against
         /// it.
         /// </summary>
         public static readonly Meldanix.Data.IntegerColumn VARIABLENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.VARIABLENUM, _tableDef);
         public static readonly Meldanix.Data.CharColumn VARIABLENAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.VARIABLENAME, _tableDef);
         public static readonly Meldanix.Data.CharColumn VARIABLEVALUE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.VARIABLEVALUE, _tableDef);
         public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.FLAGS, _tableDef);
         /// <summary>
         /// All lists the four columns in the same order as the columns array in initTableDef.
         /// </summary>
         public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { VARIABLENUM, VARIABLENAME, VARIABLEVALUE, FLAGS });
      }
      
      public static class ColumnNames
      {
         public const string VARIABLENUM = "variablenum";
         public const string VARIABLENAME = "variablename";
         public const string VARIABLEVALUE = "variablevalue";
         public const string FLAGS = "flags";
      }
      
      
      #region Properties
      
      public long variablenum
      {
          // Each setter passes the field by ref, the new value and the column name to
          // setFieldIfDifferent, rather than assigning the field directly.
          set { base.setFieldIfDifferent(ref _variablenum, value, "variablenum"); }
        get { return _variablenum; }
      }
      
      public string variablename
      {
          set { base.setFieldIfDifferent(ref _variablename, value, "variablename"); }
        get { return _variablename; }
      }
      
      public string variablevalue
      {
          set { base.setFieldIfDifferent(ref _variablevalue, value, "variablevalue"); }
        get { return _variablevalue; }
      }
      
      public long flags
      {
          set { base.setFieldIfDifferent(ref _flags, value, "flags"); }
        get { return _flags; }
      }
      
      #endregion
      
      #region Fields

      [NonSerialized]
      private static TableDefinition _tableDef = initTableDef();
      
      private long _variablenum;
      
      /// <summary>
      /// The string fields start at Default.ONBASE_DEFAULT_STRING rather than null.
      /// </summary>
      private string _variablename = Default.ONBASE_DEFAULT_STRING;
      
      private string _variablevalue = Default.ONBASE_DEFAULT_STRING;
      
      private long _flags;
      
      #endregion
      
      #region Constructors
      
      public rulevariable()
      {
      }
      
      #endregion

      private static string _tableName;
      /// <summary>
      /// Caches the type's name on first read, which gives "rulevariable", the same literal that
      /// initTableDef uses as the table name.
      /// </summary>
      public static string TableName
      {
          get
          {
              if(_tableName == null)
              {
                  _tableName = typeof(rulevariable).Name;
              }
              return _tableName;
          }
      }

      protected override void InitializeColumns(DatabaseColumnBuilder builder)
      {
         // Each private field is bound by ref to its column, in the same order as the column
         // definitions.
         builder.SetMapAction(objectMapper =>
         {
            objectMapper.MapColumn(ref _variablenum, Columns.VARIABLENUM);
            objectMapper.MapColumn(ref _variablename, Columns.VARIABLENAME);
            objectMapper.MapColumn(ref _variablevalue, Columns.VARIABLEVALUE);
            objectMapper.MapColumn(ref _flags, Columns.FLAGS);
         });
      }

      public override void SetMaxnumKey(string dataSourceName)
      {
          // Only a zero key is replaced. For example, 0 becomes a generated number, while 17 stays
          // 17. The assignment goes through the property setter, so it passes through
          // setFieldIfDifferent like any other change.
          if (this.variablenum == 0)
          {
              this.variablenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.VariableNum);
          }
      }

      public override bool UseNonStandardKeyGeneration
      {
          get { return false; }
      }


      internal static TableDefinition initTableDef()
      {
      	// The array positions matter: columns[0] is reused below as the only column of the index.
      	ColumnDefinition[] columns = new ColumnDefinition[4];
      	
         columns[0] = new ColumnDefinition(@"variablenum", DataType.LongInteger);
         columns[0].Property = @"_variablenum";
         // variablenum is the only primary column, and it is not an identity column, so its value
         // comes from SetMaxnumKey or from the caller.
         columns[0].IsPrimary = true;
         columns[0].IsIdentity = false;
         columns[0].MaxNumKey = 274;
      	
         // The sizes 64 and 255 set the character lengths of the name and value columns.
         columns[1] = new ColumnDefinition(@"variablename", DataType.Char, 64);
         columns[1].Property = @"_variablename";
         columns[1].IsPrimary = false;
         columns[1].IsIdentity = false;
         columns[1].MaxNumKey = 0;
      	
         columns[2] = new ColumnDefinition(@"variablevalue", DataType.Char, 255);
         columns[2].Property = @"_variablevalue";
         columns[2].IsPrimary = false;
         columns[2].IsIdentity = false;
         columns[2].MaxNumKey = 0;
      	
         columns[3] = new ColumnDefinition(@"flags", DataType.LongInteger);
         columns[3].Property = @"_flags";
         columns[3].IsPrimary = false;
         columns[3].IsIdentity = false;
         columns[3].MaxNumKey = 0;
         
         // rulevariable1 covers only columns[0] and is unique, so two rows cannot share a
         // variablenum.
         IndexDefinition[] indexes =
         {
             new IndexDefinition(
            @"rulevariable1",
            new ColumnDefinition[] { columns[0] }, DbSpace.Sixteen)
                { IsUnique = true, },
         };
         
         return new TableDefinition(@"rulevariable", columns, indexes, DbSpace.Sixteen, typeof(rulevariable), @"dranerel");
      }
   }
}
