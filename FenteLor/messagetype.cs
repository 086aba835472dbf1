/*
 * Maps rows of the messagetype table onto a sealed data object: a number, a name of up to 255
 * characters and a flags value. The static definition from initTableDef serves GetTableDefinition,
 * the Columns handles and the field map in InitializeColumns. messagetypenum is the primary key
 * behind a unique index. SetMaxnumKey fills it from the key generator only while it is zero, so
 * callers either set it or leave it zero and call SetMaxnumKey before storing.
 */
using System;
using Meldanix.ADCU;
using FenteLor.Common;
using Meldanix.Data;
using Microsoft.Extensions.Logging;

namespace FenteLor
{
  [Serializable]
  public sealed class messagetype : DataObject
  {
    private long _messagetypenum;
    private long _flags;
    private static string _tableName;

    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }
    

    /// <summary>
    /// Starts at the shared default string rather than null, so a name that is never assigned maps
    /// to that default.
    /// </summary>
    private string _messagename = Default.ONBASE_DEFAULT_STRING;


    /// <summary>message type identifier</summary>
    public long messagetypenum
    {
      get { return _messagetypenum; }
      set { setFieldIfDifferent(ref _messagetypenum, value, "messagetypenum"); }
    }

    /// <summary>name of the message type</summary>
    public string messagename
    {
      get { return _messagename; }
      set { setFieldIfDifferent(ref _messagename, value, "messagename"); }
    }

    /// <summary>flags</summary>
    public long flags
    {
      get { return _flags; }
      set { setFieldIfDifferent(ref _flags, value, "flags"); }
    }




    public static string TableName
    {
      get
      {
        if(_tableName == null)
        {
          _tableName = typeof(messagetype).Name;
        }
        return _tableName;
      }
    }

    /// <summary>
    /// Binds the long, string and long fields to the integer, char and integer handles in
    /// definition order; each handle's kind has to match its field's type.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {      builder.SetMapAction((objectMapper) =>
      {
        objectMapper.MapColumn(ref _messagetypenum, Columns.MESSAGETYPENUM);
        objectMapper.MapColumn(ref _messagename, Columns.MESSAGENAME);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);      });

    }

    /// <summary>
    /// Only a zero value is replaced. A new object with messagetypenum 0 gets the next legacy
    /// MessageTypeNum key from the named data source, while one already set to 12 keeps 12. The
    /// assignment goes through the property, so it reaches setFieldIfDifferent like any other
    /// change.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
      if(messagetypenum == 0)
      {
        messagetypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MessageTypeNum);
      }
    }

    public override bool UseNonStandardKeyGeneration
    {
      get { return false; }
    }

    /// <summary>
    /// messagetypenum is the only column with a nonzero MaxNumKey, and it is the one column
    /// SetMaxnumKey can fill.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      var tableColumns = new ColumnDefinition[]
      {
        new ColumnDefinition("messagetypenum", DataType.Integer)
          { Property = "_messagetypenum", IsPrimary = (true), IsIdentity = (false), MaxNumKey = (667)},
        new ColumnDefinition("messagename", DataType.Char, 255)
          { Property = "_messagename", IsPrimary = (false), IsIdentity = (false), MaxNumKey = (0)},
        new ColumnDefinition("flags", DataType.Integer)
          { Property = "_flags", IsPrimary = (false), IsIdentity = (false), MaxNumKey = (0)}
      };
      // The index on the primary key is declared unique through IsUnique.
      var tableIndexes = new IndexDefinition[]
      {
        new IndexDefinition("messagetype1", new[]
                             {
                                 tableColumns[0]
                            }        , DbSpace.BhsiIndex1) { IsUnique = true }
      };

      return new TableDefinition("messagetype", tableColumns,
                                                     tableIndexes, DbSpace.MhsiData1, typeof(messagetype), "dranerel");
    }

    /// <summary>
    /// MESSAGENAME is a CharColumn, matching the Char type of its definition; the other two are
    /// integer handles.
    /// </summary>
    public static class Columns
    {
      public static readonly IntegerColumn MESSAGETYPENUM = DatabaseColumn.Create<IntegerColumn>("messagetypenum", _tableDef);
      public static readonly CharColumn MESSAGENAME = DatabaseColumn.Create<CharColumn>("messagename", _tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
      public static readonly AllColumns All = DatabaseColumn.Create(MESSAGETYPENUM, MESSAGENAME, FLAGS);
    }

    public static class ColumnNames
    {
      public const string MESSAGETYPENUM = "messagetypenum";
      public const string MESSAGENAME = "messagename";
      public const string FLAGS = "flags";
    }

    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    public messagetype() : base()
    {}


  }
}
