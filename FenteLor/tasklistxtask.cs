/*
 * Maps one row of the tasklistxtask table onto a serializable DataObject; each row places a task
 * in a task list with flags and a sequence number. A single static TableDefinition, built by
 * initTableDef, describes the columns and indexes. The Columns class builds typed column handles
 * from that definition, and InitializeColumns binds each private field to its handle by reference.
 * Property setters pass each change to setFieldIfDifferent with the column name, and this type
 * generates no key for new rows.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
  /// <summary>
  /// Supports changing the order of the tasklist based on differentiators such as completion and temporary tasks.
  /// </summary>
  [System.Serializable]
  public sealed class tasklistxtask : DataObject
  {
    /// <summary>
    /// Configuration space is given to both indexes and to the table definition, so all three
    /// agree.
    /// </summary>
    private const DbSpace _dbSpaceType = DbSpace.Configuration;

    /// <summary>
    /// Built once, during type initialization; GetTableDefinition returns it and every Columns
    /// handle reads it.
    /// </summary>
    [NonSerialized]
    private static readonly TableDefinition _tableDef = initTableDef();

    /// <summary>
    /// Stays null until TableName is first read.
    /// </summary>
    private static string _tableName;

    /// <summary>
    /// Backing fields are passed by reference to both the setters and the map action, so the mapper
    /// reads and writes these fields directly.
    /// </summary>
    private long _tasklistnum;
    private long _tasknum;
    private long _flags;
    private long _seqnum;

    #region Data Object

    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    #region Column Members

    /// <summary>
    /// Key column for this table. Identifier for this record.
    /// </summary>
    public long tasklistnum
    {
      get
      {
        return _tasklistnum;
      }
      set
      {
        // The string passed here equals the column name in initTableDef and ColumnNames; renaming
        // one without the others breaks that match.
        setFieldIfDifferent(ref _tasklistnum, value, "tasklistnum");
      }
    }

    /// <summary>
    /// Key column for this table. Identifier for this record.
    /// </summary>
    public long tasknum
    {
      get
      {
        return _tasknum;
      }
      set
      {
        setFieldIfDifferent(ref _tasknum, value, "tasknum");
      }
    }

    /// <summary>
    /// Flags to represent different properties for the task being ordered.
    /// </summary>
    public long flags
    {
      get
      {
        return _flags;
      }
      set
      {
        setFieldIfDifferent(ref _flags, value, "flags");
      }
    }

    /// <summary>
    /// Sequence for order of the task within the list.
    /// </summary>
    public long seqnum
    {
      get
      {
        return _seqnum;
      }
      set
      {
        setFieldIfDifferent(ref _seqnum, value, "seqnum");
      }
    }

    #endregion Column Members

    public static string TableName
    {
      get
      {
        // Lazily filled from the type's name, which gives the same text as the table name literal
        // in initTableDef; two first reads at once just compute the same string twice.
        if (_tableName == null)
        {
          _tableName = typeof(tasklistxtask).Name;
        }
        return _tableName;
      }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // The lambda captures this instance, so whenever the mapper invokes it, MapColumn works on
      // this object's fields by reference.
      builder.SetMapAction((objectMapper) =>
      {
        objectMapper.MapColumn(ref _tasklistnum, Columns.TASKLISTNUM);
        objectMapper.MapColumn(ref _tasknum, Columns.TASKNUM);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
        objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
      });
    }

    #region max key handling

    /// <summary>
    /// Empty: no key is generated, so tasklistnum and tasknum keep whatever values the caller set,
    /// including the default 0.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {}

    public override bool UseNonStandardKeyGeneration
    {
      get { return false; }
    }

    #endregion max key handling

    #endregion Data Object

    #region Table Definition

    #region Initialize TableDefinition

    /// <summary>
    /// Initialize database table schema and validate it against the data object members.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      #region Table Columns

      ColumnDefinition tasklistnum = new ColumnDefinition("tasklistnum", DataType.IntType);
      tasklistnum.Property = "_tasklistnum";
      tasklistnum.IsPrimary = true;

      ColumnDefinition tasknum = new ColumnDefinition("tasknum", DataType.IntType);
      tasknum.Property = "_tasknum";
      tasknum.IsPrimary = true;

      ColumnDefinition flags = new ColumnDefinition("flags", DataType.IntType);
      flags.Property = "_flags";
      // flags is marked primary along with tasklistnum and tasknum, so the key is the triple: the
      // same task in one list with flags 0 and flags 1 gives two distinct keys. seqnum stays
      // outside the key.
      flags.IsPrimary = true;

      ColumnDefinition seqnum = new ColumnDefinition("seqnum", DataType.IntType);
      seqnum.Property = "_seqnum";

      #endregion Table Columns

      #region Table Indexes

      // Neither index is unique, because one tasklistnum, or one tasknum, recurs across many rows
      // of the composite key.
      IndexDefinition tasklistxtask1 = new IndexDefinition("tasklistxtask1",
                                                         new ColumnDefinition[] { tasklistnum },
                                                         tasklistxtask._dbSpaceType);

      IndexDefinition tasklistxtask2 = new IndexDefinition("tasklistxtask2",
                                                         new ColumnDefinition[] { tasknum },
                                                         tasklistxtask._dbSpaceType);

      #endregion Table Indexes

      // The column array order matches the field mapping order. The "dranerel" argument is passed
      // through as it stands.
      return new TableDefinition("tasklistxtask",
                                                 new ColumnDefinition[] { tasklistnum, tasknum, flags, seqnum },
                                                 new IndexDefinition[] { tasklistxtask1, tasklistxtask2 },
                                                 tasklistxtask._dbSpaceType,
                                                 typeof(tasklistxtask),
                                                 "dranerel");
    }

    #endregion Initialize TableDefinition

    public static class Columns
    {
      /// <summary>
      /// Handles are created by name from _tableDef, so each name matches a ColumnDefinition; All
      /// lists them in the table's column order.
      /// </summary>
      public static readonly IntegerColumn TASKLISTNUM = DatabaseColumn.Create<IntegerColumn>("tasklistnum", _tableDef);
      public static readonly IntegerColumn TASKNUM = DatabaseColumn.Create<IntegerColumn>("tasknum", _tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
      public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
      public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { TASKLISTNUM,
                                                                    TASKNUM,
                                                                    FLAGS,
                                                                    SEQNUM });
    }

    public static class ColumnNames
    {
      /// <summary>
      /// Compile-time constants with the same text, for places that need a constant expression
      /// rather than a column object.
      /// </summary>
      public const string TASKLISTNUM = "tasklistnum";
      public const string TASKNUM = "tasknum";
      public const string FLAGS = "flags";
      public const string SEQNUM = "seqnum";
    }

    #endregion Table Definition
  }
}
