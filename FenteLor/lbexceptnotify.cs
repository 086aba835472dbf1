/*
 * Maps one row of the lbexceptnotify table to an object. Ten private fields hold the column
 * values. The public properties read those fields and send every write through the base class's
 * setFieldIfDifferent, together with the column's name. InitializeColumns binds each field to its
 * column for the data layer. The static table definition is built once by initTableDef when the
 * type is first initialized, and the Columns class creates its handles from that same definition,
 * so both describe one schema. SetMaxnumKey fills the primary key exceptnotifynum from
 * KeyGenerator only while it is still zero.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
  /// <summary>
  /// Marked Serializable, so the instance fields below travel with the object; the static
  /// definition and the cached table name are type state, not instance state.
  /// </summary>
  [Serializable]
  public sealed class lbexceptnotify : DataObject
  {
    /// <summary>
    /// Primary key. It stays 0 until it is assigned or generated, and SetMaxnumKey treats 0 as not
    /// yet set.
    /// </summary>
    private long _exceptnotifynum;
    private long _decisionduration;
    private long _notifyinterval;
    private long _leadtime;
    /// <summary>
    /// Links the row to a lockbox; it is the only column that initTableDef gives a secondary index
    /// (lbexceptnotify1).
    /// </summary>
    private long _lockboxnum;
    /// <summary>
    /// The string and DateTime fields start from the shared constants in FenteLor.Common.Default
    /// rather than from the language defaults, so a new unsaved object already holds those values.
    /// </summary>
    private string _exceptemail = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private string _escalateemail = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private long _exnotifyflag;
    private DateTime _emailtime = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
    private long _flags;
    /// <summary>
    /// Cache for TableName; it stays null until the first read fills it.
    /// </summary>
    private static string _tableName;

    /// <summary>
    /// Returns the one static definition, so every instance reports the same schema object.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
      return lbexceptnotify._tableDef;
    }

    /// <summary>
    /// Typed column handles for queries. Each is created against lbexceptnotify._tableDef, so
    /// touching any of them forces the outer type's static initializer to run, and the definition
    /// exists before these handles are built.
    /// </summary>
    public static class Columns
    {
      public static readonly IntegerColumn EXCEPTNOTIFYNUM = DatabaseColumn.Create<IntegerColumn>("exceptnotifynum", lbexceptnotify._tableDef);
      public static readonly IntegerColumn DECISIONDURATION = DatabaseColumn.Create<IntegerColumn>("decisionduration", lbexceptnotify._tableDef);
      public static readonly IntegerColumn NOTIFYINTERVAL = DatabaseColumn.Create<IntegerColumn>("notifyinterval", lbexceptnotify._tableDef);
      public static readonly IntegerColumn LEADTIME = DatabaseColumn.Create<IntegerColumn>("leadtime", lbexceptnotify._tableDef);
      public static readonly IntegerColumn LOCKBOXNUM = DatabaseColumn.Create<IntegerColumn>("lockboxnum", lbexceptnotify._tableDef);
      public static readonly CharColumn EXCEPTEMAIL = DatabaseColumn.Create<CharColumn>("exceptemail", lbexceptnotify._tableDef);
      public static readonly CharColumn ESCALATEEMAIL = DatabaseColumn.Create<CharColumn>("escalateemail", lbexceptnotify._tableDef);
      public static readonly IntegerColumn EXNOTIFYFLAG = DatabaseColumn.Create<IntegerColumn>("exnotifyflag", lbexceptnotify._tableDef);
      public static readonly DateTimeColumn EMAILTIME = DatabaseColumn.Create<DateTimeColumn>("emailtime", lbexceptnotify._tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", lbexceptnotify._tableDef);
      /// <summary>
      /// All lists the ten columns in the same order as the column definitions and the map action.
      /// A new column has to be added here, in ColumnNames, in InitializeColumns and in
      /// initTableDef.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>) new DatabaseColumn[] { lbexceptnotify.Columns.EXCEPTNOTIFYNUM, lbexceptnotify.Columns.DECISIONDURATION, lbexceptnotify.Columns.NOTIFYINTERVAL, lbexceptnotify.Columns.LEADTIME, lbexceptnotify.Columns.LOCKBOXNUM, lbexceptnotify.Columns.EXCEPTEMAIL, lbexceptnotify.Columns.ESCALATEEMAIL, lbexceptnotify.Columns.EXNOTIFYFLAG, lbexceptnotify.Columns.EMAILTIME, lbexceptnotify.Columns.FLAGS });
    }

    /// <summary>
    /// Plain string copies of the names used in Columns and initTableDef; they are not derived from
    /// those, so a rename must be made in each place.
    /// </summary>
    public static class ColumnNames
    {
      public const string EXCEPTNOTIFYNUM = "exceptnotifynum";
      public const string DECISIONDURATION = "decisionduration";
      public const string NOTIFYINTERVAL = "notifyinterval";
      public const string LEADTIME = "leadtime";
      public const string LOCKBOXNUM = "lockboxnum";
      public const string EXCEPTEMAIL = "exceptemail";
      public const string ESCALATEEMAIL = "escalateemail";
      public const string EXNOTIFYFLAG = "exnotifyflag";
      public const string EMAILTIME = "emailtime";
      public const string FLAGS = "flags";
    }

    /// <summary>
    /// Every setter passes its backing field by reference, plus the column name, to the base
    /// class's setFieldIfDifferent instead of assigning directly; that name string has to match the
    /// column name.
    /// </summary>
    public long exceptnotifynum
    {
      get
      {
        return this._exceptnotifynum;
      }
      set
      {
        this.setFieldIfDifferent<long>(ref this._exceptnotifynum, value, "exceptnotifynum");
      }
    }

    public long decisionduration
    {
      get
      {
        return this._decisionduration;
      }
      set
      {
        this.setFieldIfDifferent<long>(ref this._decisionduration, value, "decisionduration");
      }
    }

    public long notifyinterval
    {
      get
      {
        return this._notifyinterval;
      }
      set
      {
        this.setFieldIfDifferent<long>(ref this._notifyinterval, value, "notifyinterval");
      }
    }

    public long leadtime
    {
      get
      {
        return this._leadtime;
      }
      set
      {
        this.setFieldIfDifferent<long>(ref this._leadtime, value, "leadtime");
      }
    }

    public long lockboxnum
    {
      get
      {
        return this._lockboxnum;
      }
      set
      {
        this.setFieldIfDifferent<long>(ref this._lockboxnum, value, "lockboxnum");
      }
    }

    public string exceptemail
    {
      get
      {
        return this._exceptemail;
      }
      set
      {
        this.setFieldIfDifferent<string>(ref this._exceptemail, value, "exceptemail");
      }
    }

    public string escalateemail
    {
      get
      {
        return this._escalateemail;
      }
      set
      {
        this.setFieldIfDifferent<string>(ref this._escalateemail, value, "escalateemail");
      }
    }

    public long exnotifyflag
    {
      get
      {
        return this._exnotifyflag;
      }
      set
      {
        this.setFieldIfDifferent<long>(ref this._exnotifyflag, value, "exnotifyflag");
      }
    }

    public DateTime emailtime
    {
      get
      {
        return this._emailtime;
      }
      set
      {
        this.setFieldIfDifferent<DateTime>(ref this._emailtime, value, "emailtime");
      }
    }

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
    /// Lazily takes the table name from the type's own name, "lbexceptnotify", so renaming the
    /// class changes the table it points to. The check has no lock, but any racing threads would
    /// write the same string.
    /// </summary>
    public static string TableName
    {
      get
      {
        if (lbexceptnotify._tableName == null)
          lbexceptnotify._tableName = typeof (lbexceptnotify).Name;
        return lbexceptnotify._tableName;
      }
    }

    /// <summary>
    /// The map action takes each backing field by reference, so the mapper works on the fields
    /// themselves for the given column; the ten MapColumn calls mirror the ten column definitions
    /// one for one.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction((Action<IDataObjectMapper>) (objectMapper =>
      {
        objectMapper.MapColumn(ref this._exceptnotifynum, lbexceptnotify.Columns.EXCEPTNOTIFYNUM);
        objectMapper.MapColumn(ref this._decisionduration, lbexceptnotify.Columns.DECISIONDURATION);
        objectMapper.MapColumn(ref this._notifyinterval, lbexceptnotify.Columns.NOTIFYINTERVAL);
        objectMapper.MapColumn(ref this._leadtime, lbexceptnotify.Columns.LEADTIME);
        objectMapper.MapColumn(ref this._lockboxnum, lbexceptnotify.Columns.LOCKBOXNUM);
        objectMapper.MapColumn(ref this._exceptemail, lbexceptnotify.Columns.EXCEPTEMAIL);
        objectMapper.MapColumn(ref this._escalateemail, lbexceptnotify.Columns.ESCALATEEMAIL);
        objectMapper.MapColumn(ref this._exnotifyflag, lbexceptnotify.Columns.EXNOTIFYFLAG);
        objectMapper.MapColumn(ref this._emailtime, lbexceptnotify.Columns.EMAILTIME);
        objectMapper.MapColumn(ref this._flags, lbexceptnotify.Columns.FLAGS);
      }));
    }

    /// <summary>
    /// Only a new object gets a key. With exceptnotifynum at 0, it asks KeyGenerator for a legacy
    /// key under LegacyKeys.LBExceptNotify for the named data source. Any nonzero value, for
    /// example 42 loaded from a row, is kept and the method returns at once.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
      if (this.exceptnotifynum != 0L)
        return;
      // The key is assigned through the property, so it goes through setFieldIfDifferent like any
      // other change.
      this.exceptnotifynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.LBExceptNotify);
    }

    /// <summary>
    /// Fixed at false for this type.
    /// </summary>
    public override bool UseNonStandardKeyGeneration
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Runs once, during static initialization. Each Property string names a private backing field,
    /// so renaming a field breaks that link. Only exceptnotifynum is primary and has a nonzero
    /// MaxNumKey, and no column is marked as an identity. The two Char columns carry an extra size
    /// argument of 80.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      ColumnDefinition[] columns = new ColumnDefinition[10]
      {
        new ColumnDefinition("exceptnotifynum", DataType.Integer)
        {
          Property = "_exceptnotifynum",
          IsPrimary = true,
          IsIdentity = false,
          MaxNumKey = 126
        },
        new ColumnDefinition("decisionduration", DataType.Integer)
        {
          Property = "_decisionduration",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0
        },
        new ColumnDefinition("notifyinterval", DataType.Integer)
        {
          Property = "_notifyinterval",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0
        },
        new ColumnDefinition("leadtime", DataType.Integer)
        {
          Property = "_leadtime",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0
        },
        new ColumnDefinition("lockboxnum", DataType.Integer)
        {
          Property = "_lockboxnum",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0
        },
        new ColumnDefinition("exceptemail", DataType.Char, 80L)
        {
          Property = "_exceptemail",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0
        },
        new ColumnDefinition("escalateemail", DataType.Char, 80L)
        {
          Property = "_escalateemail",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0
        },
        new ColumnDefinition("exnotifyflag", DataType.Integer)
        {
          Property = "_exnotifyflag",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0
        },
        new ColumnDefinition("emailtime", DataType.DateTime)
        {
          Property = "_emailtime",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0
        },
        new ColumnDefinition("flags", DataType.Integer)
        {
          Property = "_flags",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0
        }
      };
      // The single index, lbexceptnotify1, covers columns[4]. Index 4 is the fifth definition,
      // lockboxnum, so reordering the array would move the index to another column.
      IndexDefinition[] indexes = new IndexDefinition[1]
      {
        new IndexDefinition("lbexceptnotify1", new ColumnDefinition[] { columns[4] }, DbSpace.Space8)
      };
      // Reading TableName here also fills the _tableName cache for later calls.
      return new TableDefinition(lbexceptnotify.TableName, columns, indexes, DbSpace.Space8, typeof (lbexceptnotify), "dranerel");
    }

    /// <summary>
    /// This initializer calls initTableDef the first time the type is used. Because _tableName
    /// above has no initializer of its own, the value that initTableDef caches there is not
    /// overwritten afterwards.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = lbexceptnotify.initTableDef();
  }
}
