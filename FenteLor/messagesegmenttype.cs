/*
 * Maps rows of the messagesegmenttype table onto a sealed data object. The table has three integer
 * columns linking a message type number, a segment type and an obblobnum. initTableDef builds the
 * shared definition once; GetTableDefinition returns it, Columns resolves typed handles against
 * it, and InitializeColumns binds the backing fields to those handles. No column is marked primary
 * and no key is generated, so all three values come from the caller.
 */
using System;
using Meldanix.ADCU;
using FenteLor.Common;
using Meldanix.Data;
using Microsoft.Extensions.Logging;

namespace FenteLor
{
  [Serializable]
  public sealed class messagesegmenttype : DataObject
  {
    private long _messagetypenum;
    private long _segmenttype;
    private long _obblobnum;
    private static string _tableName;

    /// <summary>
    /// Returns the one static definition shared by every instance.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }
    



    /// <summary>message type identifier</summary>
    public long messagetypenum
    {
      get { return _messagetypenum; }
      set { setFieldIfDifferent(ref _messagetypenum, value, "messagetypenum"); }
    }

    /// <summary>type identifier</summary>
    public long segmenttype
    {
      get { return _segmenttype; }
      set { setFieldIfDifferent(ref _segmenttype, value, "segmenttype"); }
    }

    public long obblobnum
    {
      get { return _obblobnum; }
      set { setFieldIfDifferent(ref _obblobnum, value, "obblobnum"); }
    }




    /// <summary>
    /// Set lazily to the class name, "messagesegmenttype", which matches the table name given to
    /// TableDefinition.
    /// </summary>
    public static string TableName
    {
      get
      {
        if(_tableName == null)
        {
          _tableName = typeof(messagesegmenttype).Name;
        }
        return _tableName;
      }
    }

    /// <summary>
    /// Field order follows the column definitions. A new column needs matching entries in
    /// initTableDef, Columns, ColumnNames and this map.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {      builder.SetMapAction((objectMapper) =>
      {
        objectMapper.MapColumn(ref _messagetypenum, Columns.MESSAGETYPENUM);
        objectMapper.MapColumn(ref _segmenttype, Columns.SEGMENTTYPE);
        objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);      });

    }

    /// <summary>
    /// Empty: every column has IsPrimary false and MaxNumKey zero, so nothing here assigns a value.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }

    public override bool UseNonStandardKeyGeneration
    {
      get { return false; }
    }

    internal static TableDefinition initTableDef()
    {
      var tableColumns = new ColumnDefinition[]
      {
        new ColumnDefinition("messagetypenum", DataType.Integer)
          { Property = "_messagetypenum", IsPrimary = (false), IsIdentity = (false), MaxNumKey = (0)},
        new ColumnDefinition("segmenttype", DataType.Integer)
          { Property = "_segmenttype", IsPrimary = (false), IsIdentity = (false), MaxNumKey = (0)},
        new ColumnDefinition("obblobnum", DataType.Integer)
          { Property = "_obblobnum", IsPrimary = (false), IsIdentity = (false), MaxNumKey = (0)}
      };
      // The index is on messagetypenum alone and carries no IsUnique flag, so the definition does
      // not restrict several rows from sharing one message type number.
      var tableIndexes = new IndexDefinition[]
      {
        new IndexDefinition("messagesegmenttype1", new[]
                             {
                                 tableColumns[0]
                            }        , DbSpace.BhsiIndex1)
      };

      return new TableDefinition("messagesegmenttype", tableColumns,
                                                     tableIndexes, DbSpace.MhsiData1, typeof(messagesegmenttype), "dranerel");
    }

    /// <summary>
    /// Each handle is found by its name in _tableDef, so the strings must match those in
    /// initTableDef exactly.
    /// </summary>
    public static class Columns
    {
      public static readonly IntegerColumn MESSAGETYPENUM = DatabaseColumn.Create<IntegerColumn>("messagetypenum", _tableDef);
      public static readonly IntegerColumn SEGMENTTYPE = DatabaseColumn.Create<IntegerColumn>("segmenttype", _tableDef);
      public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef);
      public static readonly AllColumns All = DatabaseColumn.Create(MESSAGETYPENUM, SEGMENTTYPE, OBBLOBNUM);
    }

    public static class ColumnNames
    {
      public const string MESSAGETYPENUM = "messagetypenum";
      public const string SEGMENTTYPE = "segmenttype";
      public const string OBBLOBNUM = "obblobnum";
    }

    /// <summary>
    /// Read by GetTableDefinition and by every Columns handle; it is assigned before the first read
    /// of the field.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    public messagesegmenttype() : base()
    {}


  }
}
