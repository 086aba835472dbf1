/*
 * Maps one row of the ufuseraction table onto a DataObject with five integer columns, each held in
 * a long field. initTableDef builds the static table definition once when the type initializes,
 * and the nested Columns class creates its column objects from that definition by name, so those
 * names must match the ColumnDefinition names. InitializeColumns binds each private field by
 * reference to its column, and every property setter passes changes through setFieldIfDifferent
 * with the column name. SetMaxnumKey takes ufuseractionnum from KeyGenerator only while the key is
 * still zero.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
  /// <summary>
  /// Represents a DataObject for the ufuseraction table
  /// </summary>
  [Serializable]
  public sealed class ufuseraction : DataObject
  {
    /// <summary>
    /// Defines <see cref="Meldanix.Data.DatabaseColumn"/> for 'ufuseraction'
    /// </summary>
    public static class Columns
    {
      /// <summary>The UFUSERACTIONNUM column</summary>
      public static readonly IntegerColumn UFUSERACTIONNUM = DatabaseColumn.Create<IntegerColumn>("ufuseractionnum", ufuseraction._tableDef);
      /// <summary>The UFCUSTOMACTIONNUM column</summary>
      public static readonly IntegerColumn UFCUSTOMACTIONNUM = DatabaseColumn.Create<IntegerColumn>("ufcustomactionnum", ufuseraction._tableDef);
      /// <summary>The UFACTIONTYPE column</summary>
      public static readonly IntegerColumn UFACTIONTYPE = DatabaseColumn.Create<IntegerColumn>("ufactiontype", ufuseraction._tableDef);
      /// <summary>The SEQNUM column</summary>
      public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", ufuseraction._tableDef);
      /// <summary>The FLAGS column</summary>
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", ufuseraction._tableDef);
      /// <summary>All the columns</summary>
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] 
      { 
        UFUSERACTIONNUM,
        UFCUSTOMACTIONNUM,
        UFACTIONTYPE,
        SEQNUM,
        FLAGS
      });
    }

    /// <summary>
    /// Defines the column names for 'ufuseraction'
    /// </summary>
    public static class ColumnNames
    {
      /// <summary>The UFUSERACTIONNUM column</summary>
      public const string UFUSERACTIONNUM = "ufuseractionnum";
      /// <summary>The UFCUSTOMACTIONNUM column</summary>
      public const string UFCUSTOMACTIONNUM = "ufcustomactionnum";
      /// <summary>The UFACTIONTYPE column</summary>
      public const string UFACTIONTYPE = "ufactiontype";
      /// <summary>The SEQNUM column</summary>
      public const string SEQNUM = "seqnum";
      /// <summary>The FLAGS column</summary>
      public const string FLAGS = "flags";
    }

    /// <summary>
    /// Primary key. SetMaxnumKey treats zero as not yet assigned and replaces the key only in that
    /// case.
    /// </summary>
    private long _ufuseractionnum;

    /// <summary>
    /// Indexed by ufuseraction2 without uniqueness, so many rows may share one value.
    /// </summary>
    private long _ufcustomactionnum;

    private long _ufactiontype;

    private long _seqnum;

    private long _flags;

    /// <summary>
    /// Built by initTableDef during type initialization. Columns reads this field while it
    /// initializes, which first runs this class's type initializer, so the column objects are built
    /// against a finished definition.
    /// </summary>
    [field: NonSerialized]
    private static TableDefinition _tableDef = ufuseraction.initTableDef();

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

    /// <summary>ufuseractionnum</summary>
    public long ufuseractionnum
    {
      get
      {
        return this._ufuseractionnum;
      }
      set
      {
        // The string passed here matches ColumnNames.UFUSERACTIONNUM. Every setter in this class
        // follows this pattern, so renaming a column means changing its string here as well.
        this.setFieldIfDifferent<long>(ref this._ufuseractionnum, value, "ufuseractionnum");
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

    /// <summary>ufactiontype</summary>
    public long ufactiontype
    {
      get
      {
        return this._ufactiontype;
      }
      set
      {
        this.setFieldIfDifferent<long>(ref this._ufactiontype, value, "ufactiontype");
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
        if (ufuseraction._tableName == null)
        {
          ufuseraction._tableName = typeof(ufuseraction).Name;
        }

        return ufuseraction._tableName;
      }
    }

    /// <inheritdoc />
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // The lambda captures this instance and binds each backing field by reference, in the same
      // order as Columns.All and the definition's column array. A new column must be added here,
      // and also in Columns, ColumnNames and initTableDef.
      builder.SetMapAction((objectMapper) =>
      {
        objectMapper.MapColumn(ref this._ufuseractionnum, ufuseraction.Columns.UFUSERACTIONNUM);
        objectMapper.MapColumn(ref this._ufcustomactionnum, ufuseraction.Columns.UFCUSTOMACTIONNUM);
        objectMapper.MapColumn(ref this._ufactiontype, ufuseraction.Columns.UFACTIONTYPE);
        objectMapper.MapColumn(ref this._seqnum, ufuseraction.Columns.SEQNUM);
        objectMapper.MapColumn(ref this._flags, ufuseraction.Columns.FLAGS);
      });
    }

    /// <inheritdoc />
    public override void SetMaxnumKey(string dataSourceName)
    {
      // Leaves a nonzero key untouched, so a key set by the caller or loaded from the row survives
      // repeated calls.
      if (this.ufuseractionnum == 0)
      {
        // Assigns through the property, so the new key goes through setFieldIfDifferent like any
        // other edit.
        this.ufuseractionnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.UFUserActionNum);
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
      // Only the primary key has a nonzero MaxNumKey; every other column sets it to 0. Each
      // Property string spells the private field's name exactly and must change if that field is
      // renamed.
      ColumnDefinition column1 =
        new ColumnDefinition("ufuseractionnum", DataType.Integer)
      {
        Property = "_ufuseractionnum",
        IsPrimary = true,
        IsIdentity = false,
        MaxNumKey = 761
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
        new ColumnDefinition("ufactiontype", DataType.Integer)
      {
        Property = "_ufactiontype",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };
      ColumnDefinition column4 =
        new ColumnDefinition("seqnum", DataType.Integer)
      {
        Property = "_seqnum",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };
      ColumnDefinition column5 =
        new ColumnDefinition("flags", DataType.Integer)
      {
        Property = "_flags",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };
      // Unique index on the primary key alone, so no two rows can share a ufuseractionnum.
      IndexDefinition index1 =
        new IndexDefinition("ufuseraction1", new ColumnDefinition[] { column1 }, DbSpace.Data)
      {
        IsUnique = true
      };
      // Non-unique index on ufcustomactionnum, so duplicate values are allowed.
      IndexDefinition index2 = new IndexDefinition("ufuseraction2", new ColumnDefinition[] { column2 }, DbSpace.Data);
      // The column order here matches the mapping order in InitializeColumns. The table and both
      // indexes are placed in DbSpace.Data.
      return new TableDefinition("ufuseraction", new ColumnDefinition[] { column1, column2, column3, column4, column5 }, new IndexDefinition[] { index1, index2 }, DbSpace.Data, typeof(ufuseraction), "dranerel");
    }
  }
}
