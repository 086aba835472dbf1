/*
 * Maps one row of the ufuseractionoption table: two integer keys held as long and three text
 * columns held as strings. initTableDef builds the static definition when the type initializes,
 * the nested Columns class creates its column objects from it by name, and InitializeColumns binds
 * each private field by reference to those columns. Every setter passes changes through
 * setFieldIfDifferent with the column name. SetMaxnumKey takes a key for ufuseractoptnum from
 * KeyGenerator only while that key is zero.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
  /// <summary>
  /// Represents a DataObject for the ufuseractionoption table
  /// </summary>
  [Serializable]
  public sealed class ufuseractionoption : DataObject
  {
    /// <summary>
    /// Defines <see cref="Meldanix.Data.DatabaseColumn"/> for 'ufuseractionoption'
    /// </summary>
    public static class Columns
    {
      /// <summary>The UFUSERACTOPTNUM column</summary>
      public static readonly IntegerColumn UFUSERACTOPTNUM = DatabaseColumn.Create<IntegerColumn>("ufuseractoptnum", ufuseractionoption._tableDef);
      /// <summary>The UFUSERACTIONNUM column</summary>
      public static readonly IntegerColumn UFUSERACTIONNUM = DatabaseColumn.Create<IntegerColumn>("ufuseractionnum", ufuseractionoption._tableDef);
      /// <summary>The UFOPTIONNAME column</summary>
      public static readonly CharColumn UFOPTIONNAME = DatabaseColumn.Create<CharColumn>("ufoptionname", ufuseractionoption._tableDef);
      /// <summary>The UFOPTIONVALUE column</summary>
      public static readonly CharColumn UFOPTIONVALUE = DatabaseColumn.Create<CharColumn>("ufoptionvalue", ufuseractionoption._tableDef);
      /// <summary>The OPTIONVALUE column</summary>
      public static readonly VarcharColumn OPTIONVALUE = DatabaseColumn.Create<VarcharColumn>("optionvalue", ufuseractionoption._tableDef);
      /// <summary>All the columns</summary>
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] 
      { 
        UFUSERACTOPTNUM,
        UFUSERACTIONNUM,
        UFOPTIONNAME,
        UFOPTIONVALUE,
        OPTIONVALUE
      });
    }

    /// <summary>
    /// Defines the column names for 'ufuseractionoption'
    /// </summary>
    public static class ColumnNames
    {
      /// <summary>The UFUSERACTOPTNUM column</summary>
      public const string UFUSERACTOPTNUM = "ufuseractoptnum";
      /// <summary>The UFUSERACTIONNUM column</summary>
      public const string UFUSERACTIONNUM = "ufuseractionnum";
      /// <summary>The UFOPTIONNAME column</summary>
      public const string UFOPTIONNAME = "ufoptionname";
      /// <summary>The UFOPTIONVALUE column</summary>
      public const string UFOPTIONVALUE = "ufoptionvalue";
      /// <summary>The OPTIONVALUE column</summary>
      public const string OPTIONVALUE = "optionvalue";
    }

    /// <summary>
    /// Primary key. Zero marks it as unassigned, which is the only case in which SetMaxnumKey
    /// overwrites it.
    /// </summary>
    private long _ufuseractoptnum;

    /// <summary>
    /// Has the same column name as ufuseraction's key and is indexed without uniqueness by
    /// ufuseractionoption2, so many option rows may carry one value.
    /// </summary>
    private long _ufuseractionnum;

    /// <summary>
    /// Starts from the shared default string in Default, as do the other two text fields. The
    /// definition limits this column to Char with a length of 255.
    /// </summary>
    private string _ufoptionname = Default.ONBASE_DEFAULT_STRING;

    private string _ufoptionvalue = Default.ONBASE_DEFAULT_STRING;

    /// <summary>
    /// The definition gives this column a Varchar length of 64000, far wider than the two Char
    /// columns of length 255.
    /// </summary>
    private string _optionvalue = Default.ONBASE_DEFAULT_STRING;

    /// <summary>
    /// Created once by initTableDef. Columns reads it while initializing, which first runs this
    /// class's type initializer, so the column objects are built against a finished definition.
    /// </summary>
    [field: NonSerialized]
    private static TableDefinition _tableDef = ufuseractionoption.initTableDef();

    /// <summary>
    /// Cached table name. It stays null until TableName is first read.
    /// </summary>
    private static string _tableName;

    /// <inheritdoc />
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    /// <summary>ufuseractoptnum</summary>
    public long ufuseractoptnum
    {
      get
      {
        return this._ufuseractoptnum;
      }
      set
      {
        this.setFieldIfDifferent<long>(ref this._ufuseractoptnum, value, "ufuseractoptnum");
      }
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
        this.setFieldIfDifferent<long>(ref this._ufuseractionnum, value, "ufuseractionnum");
      }
    }

    /// <summary>ufoptionname</summary>
    public string ufoptionname
    {
      get
      {
        return this._ufoptionname;
      }
      set
      {
        // Passes the string straight to setFieldIfDifferent. Nothing here trims the value or
        // checks it against the 255-character length in the definition.
        this.setFieldIfDifferent<string>(ref this._ufoptionname, value, "ufoptionname");
      }
    }

    /// <summary>ufoptionvalue</summary>
    public string ufoptionvalue
    {
      get
      {
        return this._ufoptionvalue;
      }
      set
      {
        this.setFieldIfDifferent<string>(ref this._ufoptionvalue, value, "ufoptionvalue");
      }
    }

    /// <summary>optionvalue</summary>
    public string optionvalue
    {
      get
      {
        return this._optionvalue;
      }
      set
      {
        this.setFieldIfDifferent<string>(ref this._optionvalue, value, "optionvalue");
      }
    }

    /// <summary>
    /// The name of the table
    /// </summary>
    public static string TableName
    {
      get
      {
        // Caches typeof(ufuseractionoption).Name, which is the same text as the table name in
        // initTableDef. Renaming the class would change this value but not the definition.
        if (ufuseractionoption._tableName == null)
        {
          ufuseractionoption._tableName = typeof(ufuseractionoption).Name;
        }

        return ufuseractionoption._tableName;
      }
    }

    /// <inheritdoc />
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Binds fields to columns by reference in the order of Columns.All. Any column added must
      // appear here as well as in Columns, ColumnNames and initTableDef.
      builder.SetMapAction((objectMapper) =>
      {
        objectMapper.MapColumn(ref this._ufuseractoptnum, ufuseractionoption.Columns.UFUSERACTOPTNUM);
        objectMapper.MapColumn(ref this._ufuseractionnum, ufuseractionoption.Columns.UFUSERACTIONNUM);
        objectMapper.MapColumn(ref this._ufoptionname, ufuseractionoption.Columns.UFOPTIONNAME);
        objectMapper.MapColumn(ref this._ufoptionvalue, ufuseractionoption.Columns.UFOPTIONVALUE);
        objectMapper.MapColumn(ref this._optionvalue, ufuseractionoption.Columns.OPTIONVALUE);
      });
    }

    /// <inheritdoc />
    public override void SetMaxnumKey(string dataSourceName)
    {
      // Keeps any nonzero key, whether the caller set it or it was loaded, so a second call does
      // not replace it.
      if (this.ufuseractoptnum == 0)
      {
        // Draws from the UFUserActOptNum legacy key and assigns it through the property setter.
        this.ufuseractoptnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.UFUserActOptNum);
      }
    }

    /// <inheritdoc />
    public override bool UseNonStandardKeyGeneration
    {
      get
      {
        // Constant. Nothing in this class switches it.
        return false;
      }
    }

    internal static TableDefinition initTableDef()
    {
      // The primary key is the only column with a nonzero MaxNumKey. Each Property string repeats
      // the backing field's exact name.
      ColumnDefinition column1 =
        new ColumnDefinition("ufuseractoptnum", DataType.Integer)
      {
        Property = "_ufuseractoptnum",
        IsPrimary = true,
        IsIdentity = false,
        MaxNumKey = 762
      };
      ColumnDefinition column2 =
        new ColumnDefinition("ufuseractionnum", DataType.Integer)
      {
        Property = "_ufuseractionnum",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };
      // Char with a length of 255, matching the CharColumn type given to this column in Columns.
      ColumnDefinition column3 =
        new ColumnDefinition("ufoptionname", DataType.Char, 255L)
      {
        Property = "_ufoptionname",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };
      ColumnDefinition column4 =
        new ColumnDefinition("ufoptionvalue", DataType.Char, 255L)
      {
        Property = "_ufoptionvalue",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };
      // Varchar with a length of 64000, matching the VarcharColumn in Columns. The type of each
      // Columns entry must agree with its definition here.
      ColumnDefinition column5 =
        new ColumnDefinition("optionvalue", DataType.Varchar, 64000L)
      {
        Property = "_optionvalue",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };
      // Unique index on the primary key alone.
      IndexDefinition index1 =
        new IndexDefinition("ufuseractionoption1", new ColumnDefinition[] { column1 }, DbSpace.Data)
      {
        IsUnique = true
      };
      // Not marked unique, so duplicate ufuseractionnum values are allowed.
      IndexDefinition index2 = new IndexDefinition("ufuseractionoption2", new ColumnDefinition[] { column2 }, DbSpace.Data);
      return new TableDefinition("ufuseractionoption", new ColumnDefinition[] { column1, column2, column3, column4, column5 }, new IndexDefinition[] { index1, index2 }, DbSpace.Data, typeof(ufuseractionoption), "dranerel");
    }
  }
}
