/*
 * Maps one row of the ufusercondition table onto a DataObject with seven integer columns, each
 * held as a long. initTableDef builds the static definition at type initialization, and the nested
 * Columns class creates its column objects from it by name, so those names and the
 * ColumnDefinition names must agree. InitializeColumns binds the private fields to the columns by
 * reference. Property setters pass every change through setFieldIfDifferent, and SetMaxnumKey
 * assigns ufusercondnum from KeyGenerator only while it is zero.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
  /// <summary>
  /// Represents a DataObject for the ufusercondition table
  /// </summary>
  [Serializable]
  public sealed class ufusercondition : DataObject
  {
    /// <summary>
    /// Defines <see cref="Meldanix.Data.DatabaseColumn"/> for 'ufusercondition'
    /// </summary>
    public static class Columns
    {
      /// <summary>The UFUSERCONDNUM column</summary>
      public static readonly IntegerColumn UFUSERCONDNUM = DatabaseColumn.Create<IntegerColumn>("ufusercondnum", ufusercondition._tableDef);
      /// <summary>The UFCUSTOMACTIONNUM column</summary>
      public static readonly IntegerColumn UFCUSTOMACTIONNUM = DatabaseColumn.Create<IntegerColumn>("ufcustomactionnum", ufusercondition._tableDef);
      /// <summary>The UFUSERCONDITIONTYPE column</summary>
      public static readonly IntegerColumn UFUSERCONDITIONTYPE = DatabaseColumn.Create<IntegerColumn>("ufuserconditiontype", ufusercondition._tableDef);
      /// <summary>The CONNECTOR column</summary>
      public static readonly IntegerColumn CONNECTOR = DatabaseColumn.Create<IntegerColumn>("connector", ufusercondition._tableDef);
      /// <summary>The UFPARENTNUM column</summary>
      public static readonly IntegerColumn UFPARENTNUM = DatabaseColumn.Create<IntegerColumn>("ufparentnum", ufusercondition._tableDef);
      /// <summary>The SEQNUM column</summary>
      public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", ufusercondition._tableDef);
      /// <summary>The FLAGS column</summary>
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", ufusercondition._tableDef);
      /// <summary>All the columns</summary>
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] 
      { 
        UFUSERCONDNUM,
        UFCUSTOMACTIONNUM,
        UFUSERCONDITIONTYPE,
        CONNECTOR,
        UFPARENTNUM,
        SEQNUM,
        FLAGS
      });
    }

    /// <summary>
    /// Defines the column names for 'ufusercondition'
    /// </summary>
    public static class ColumnNames
    {
      /// <summary>The UFUSERCONDNUM column</summary>
      public const string UFUSERCONDNUM = "ufusercondnum";
      /// <summary>The UFCUSTOMACTIONNUM column</summary>
      public const string UFCUSTOMACTIONNUM = "ufcustomactionnum";
      /// <summary>The UFUSERCONDITIONTYPE column</summary>
      public const string UFUSERCONDITIONTYPE = "ufuserconditiontype";
      /// <summary>The CONNECTOR column</summary>
      public const string CONNECTOR = "connector";
      /// <summary>The UFPARENTNUM column</summary>
      public const string UFPARENTNUM = "ufparentnum";
      /// <summary>The SEQNUM column</summary>
      public const string SEQNUM = "seqnum";
      /// <summary>The FLAGS column</summary>
      public const string FLAGS = "flags";
    }

    /// <summary>
    /// Primary key. SetMaxnumKey reads zero as not yet assigned.
    /// </summary>
    private long _ufusercondnum;

    /// <summary>
    /// Has the same column name as ufuseraction's ufcustomactionnum and is indexed without
    /// uniqueness by ufusercondition2.
    /// </summary>
    private long _ufcustomactionnum;

    private long _ufuserconditiontype;

    /// <summary>
    /// Stored as a plain long. Nothing in this class limits its range.
    /// </summary>
    private long _connector;

    /// <summary>
    /// The definition stores this column without an index or constraint. Nothing in this class
    /// checks that its value matches an existing row.
    /// </summary>
    private long _ufparentnum;

    /// <summary>
    /// No index covers seqnum, and nothing here keeps its values unique or in order.
    /// </summary>
    private long _seqnum;

    private long _flags;

    /// <summary>
    /// Created once by initTableDef. Columns reads it while initializing, which first runs this
    /// class's type initializer, so the column objects are built against a finished definition.
    /// </summary>
    [field: NonSerialized]
    private static TableDefinition _tableDef = ufusercondition.initTableDef();

    /// <summary>
    /// Cached table name. It stays null until TableName is first read.
    /// </summary>
    private static string _tableName;

    /// <inheritdoc />
    protected internal override TableDefinition GetTableDefinition()
    {
      // Every instance returns the same static definition object.
      return _tableDef;
    }

    /// <summary>ufusercondnum</summary>
    public long ufusercondnum
    {
      get
      {
        return this._ufusercondnum;
      }
      set
      {
        // The string passed here matches ColumnNames.UFUSERCONDNUM. Every setter in this class
        // follows this pattern, so renaming a column means changing its string here as well.
        this.setFieldIfDifferent<long>(ref this._ufusercondnum, value, "ufusercondnum");
      }
    }

    /// <summary>ufcustomactionnum</summary>
    public long ufcustomactionnum
    {
      get
      {
        return this._ufcustomactionnum;
      }
      set
      {
        this.setFieldIfDifferent<long>(ref this._ufcustomactionnum, value, "ufcustomactionnum");
      }
    }

    /// <summary>ufuserconditiontype</summary>
    public long ufuserconditiontype
    {
      get
      {
        return this._ufuserconditiontype;
      }
      set
      {
        this.setFieldIfDifferent<long>(ref this._ufuserconditiontype, value, "ufuserconditiontype");
      }
    }

    /// <summary>connector</summary>
    public long connector
    {
      get
      {
        return this._connector;
      }
      set
      {
        this.setFieldIfDifferent<long>(ref this._connector, value, "connector");
      }
    }

    /// <summary>ufparentnum</summary>
    public long ufparentnum
    {
      get
      {
        return this._ufparentnum;
      }
      set
      {
        // Like the other setters, this does no validation. The value goes straight to
        // setFieldIfDifferent with its column name.
        this.setFieldIfDifferent<long>(ref this._ufparentnum, value, "ufparentnum");
      }
    }

    /// <summary>seqnum</summary>
    public long seqnum
    {
      get
      {
        return this._seqnum;
      }
      set
      {
        this.setFieldIfDifferent<long>(ref this._seqnum, value, "seqnum");
      }
    }

    /// <summary>flags</summary>
    public long flags
    {
      get
      {
        return this._flags;
      }
      set
      {
        this.setFieldIfDifferent<long>(ref this._flags, value, "flags");
      }
    }

    /// <summary>
    /// The name of the table
    /// </summary>
    public static string TableName
    {
      get
      {
        // Caches the class name, which is the same text as the table name passed to
        // TableDefinition. If two threads make the first read at once, each computes the same
        // string, so the only cost is repeated work.
        if (ufusercondition._tableName == null)
        {
          ufusercondition._tableName = typeof(ufusercondition).Name;
        }

        return ufusercondition._tableName;
      }
    }

    /// <inheritdoc />
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // The lambda captures this instance and binds all seven backing fields by reference, in the
      // same order as Columns.All and the definition's column array. A new column must be added
      // here, and also in Columns, ColumnNames and initTableDef.
      builder.SetMapAction((objectMapper) =>
      {
        objectMapper.MapColumn(ref this._ufusercondnum, ufusercondition.Columns.UFUSERCONDNUM);
        objectMapper.MapColumn(ref this._ufcustomactionnum, ufusercondition.Columns.UFCUSTOMACTIONNUM);
        objectMapper.MapColumn(ref this._ufuserconditiontype, ufusercondition.Columns.UFUSERCONDITIONTYPE);
        objectMapper.MapColumn(ref this._connector, ufusercondition.Columns.CONNECTOR);
        objectMapper.MapColumn(ref this._ufparentnum, ufusercondition.Columns.UFPARENTNUM);
        objectMapper.MapColumn(ref this._seqnum, ufusercondition.Columns.SEQNUM);
        objectMapper.MapColumn(ref this._flags, ufusercondition.Columns.FLAGS);
      });
    }

    /// <inheritdoc />
    public override void SetMaxnumKey(string dataSourceName)
    {
      // Leaves a nonzero key untouched, so a key set by the caller or loaded from the row survives
      // repeated calls.
      if (this.ufusercondnum == 0)
      {
        // Assigns through the property, so the new key goes through setFieldIfDifferent like any
        // other edit.
        this.ufusercondnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.UFUserCondNum);
      }
    }

    /// <inheritdoc />
    public override bool UseNonStandardKeyGeneration
    {
      get
      {
        // Constant. Nothing in this class makes it return true.
        return false;
      }
    }

    internal static TableDefinition initTableDef()
    {
      // Only the primary key has a nonzero MaxNumKey; the other six columns set it to 0. Each
      // Property string spells the private field's name exactly and must change if that field is
      // renamed.
      ColumnDefinition column1 =
        new ColumnDefinition("ufusercondnum", DataType.Integer)
      {
        Property = "_ufusercondnum",
        IsPrimary = true,
        IsIdentity = false,
        MaxNumKey = 763
      };
      ColumnDefinition column2 =
        new ColumnDefinition("ufcustomactionnum", DataType.Integer)
      {
        Property = "_ufcustomactionnum",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };
      ColumnDefinition column3 =
        new ColumnDefinition("ufuserconditiontype", DataType.Integer)
      {
        Property = "_ufuserconditiontype",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };
      ColumnDefinition column4 =
        new ColumnDefinition("connector", DataType.Integer)
      {
        Property = "_connector",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };
      ColumnDefinition column5 =
        new ColumnDefinition("ufparentnum", DataType.Integer)
      {
        Property = "_ufparentnum",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };
      ColumnDefinition column6 =
        new ColumnDefinition("seqnum", DataType.Integer)
      {
        Property = "_seqnum",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };
      ColumnDefinition column7 =
        new ColumnDefinition("flags", DataType.Integer)
      {
        Property = "_flags",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };
      // Unique index on the primary key alone, so no two rows can share a ufusercondnum.
      IndexDefinition index1 =
        new IndexDefinition("ufusercondition1", new ColumnDefinition[] { column1 }, DbSpace.Data)
      {
        IsUnique = true
      };
      // Non-unique index on ufcustomactionnum, so duplicate values are allowed.
      IndexDefinition index2 = new IndexDefinition("ufusercondition2", new ColumnDefinition[] { column2 }, DbSpace.Data);
      // Lists the seven columns in the same order as Columns.All and the map action.
      return new TableDefinition("ufusercondition", new ColumnDefinition[] { column1, column2, column3, column4, column5, column6, column7 }, new IndexDefinition[] { index1, index2 }, DbSpace.Data, typeof(ufusercondition), "dranerel");
    }
  }
}
