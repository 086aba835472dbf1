/*
 * Maps a table of font substitutions onto a DataObject. Each row pairs a source font file and
 * number with a destination font file and number, together with a parsing method and a flags
 * value. A static TableDefinition built by initTableDef lists the six columns with no primary key
 * and no index. The nested Columns class builds its column objects from that definition, and
 * InitializeColumns binds each backing field to its column. Because no key column exists,
 * SetMaxnumKey has nothing to assign.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
  [Serializable]
  public sealed class processfontmap : DataObject
  {
    #region Table Definition
    /// <summary>
    /// Built once when the type is first initialized; it must exist before Columns is used, since
    /// every column there is looked up in it.
    /// </summary>
    [NonSerialized]
    static private TableDefinition _tableDef = initTableDef();
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }
    #endregion
    #region Property
    /// <summary>
    /// Like every integer here, this is a long in memory but is declared as DataType.Integer in
    /// initTableDef.
    /// </summary>
    private long _parsingmethod;
    public long parsingmethod
    {
      get
      {
        return _parsingmethod;
      }
      set
      {
        setFieldIfDifferent(ref _parsingmethod, value, nameof(parsingmethod));
      }
    }

    /// <summary>
    /// Both file-name fields start at Default.ONBASE_DEFAULT_STRING rather than null, so an unset
    /// file still has a value for the column.
    /// </summary>
    private string _sourcefontfile = Default.ONBASE_DEFAULT_STRING;
    public string sourcefontfile
    {
      get
      {
        return _sourcefontfile;
      }
      set
      {
        setFieldIfDifferent(ref _sourcefontfile, value, nameof(sourcefontfile));
      }
    }

    private long _sourcefontnum;
    public long sourcefontnum
    {
      get
      {
        return _sourcefontnum;
      }
      set
      {
        setFieldIfDifferent(ref _sourcefontnum, value, nameof(sourcefontnum));
      }
    }

    private string _destfontfile = Default.ONBASE_DEFAULT_STRING;
    public string destfontfile
    {
      get
      {
        return _destfontfile;
      }
      set
      {
        setFieldIfDifferent(ref _destfontfile, value, nameof(destfontfile));
      }
    }

    private long _destfontnum;
    public long destfontnum
    {
      get
      {
        return _destfontnum;
      }
      set
      {
        setFieldIfDifferent(ref _destfontnum, value, nameof(destfontnum));
      }
    }

    private long _flags;
    public long flags
    {
      get
      {
        return _flags;
      }
      set
      {
        setFieldIfDifferent(ref _flags, value, nameof(flags));
      }
    }

    static private string _tableName;
    /// <summary>
    /// Computes the type name once and caches it, giving "processfontmap", the same string
    /// initTableDef passes as the table name.
    /// </summary>
    static public string TableName
    {
      get
      {
        if (_tableName == null)
        {
          _tableName = typeof(processfontmap).Name;
        }
        return _tableName;
      }
    }
    #endregion
    #region Init Columns
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Each field is bound by ref to the matching column. A field left out here would never be
      // read from or written to the table.
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref _parsingmethod, Columns.PARSINGMETHOD);
        objectMapper.MapColumn(ref _sourcefontfile, Columns.SOURCEFONTFILE);
        objectMapper.MapColumn(ref _sourcefontnum, Columns.SOURCEFONTNUM);
        objectMapper.MapColumn(ref _destfontfile, Columns.DESTFONTFILE);
        objectMapper.MapColumn(ref _destfontnum, Columns.DESTFONTNUM);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
      });
    }
    #endregion
    /// <summary>
    /// Left empty on purpose: no column is marked IsPrimary, so this table has no key to generate
    /// and new rows are stored with whatever values the caller set.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }

    public override bool UseNonStandardKeyGeneration => false;

#region initTableDef()
    static internal TableDefinition initTableDef()
    {
      // All six columns have IsPrimary false, IsIdentity false and MaxNumKey 0. The two file
      // columns are Char 255, so a path longer than 255 characters does not fit the declared
      // width.
      ColumnDefinition[] colDef = new ColumnDefinition[]
      {
        new ColumnDefinition(ColumnNames.PARSINGMETHOD, DataType.Integer)
        {
          Property = nameof(_parsingmethod),
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },

        new ColumnDefinition(ColumnNames.SOURCEFONTFILE, DataType.Char, 255)
        {
          Property = nameof(_sourcefontfile),
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },

        new ColumnDefinition(ColumnNames.SOURCEFONTNUM, DataType.Integer)
        {
          Property = nameof(_sourcefontnum),
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },

        new ColumnDefinition(ColumnNames.DESTFONTFILE, DataType.Char, 255)
        {
          Property = nameof(_destfontfile),
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },

        new ColumnDefinition(ColumnNames.DESTFONTNUM, DataType.Integer)
        {
          Property = nameof(_destfontnum),
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },

        new ColumnDefinition(ColumnNames.FLAGS, DataType.Integer)
        {
          Property = nameof(_flags),
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },
      }
      ;

      // An empty index array is passed, so nothing in this definition requires rows to be unique.
      // The same source font may appear in more than one row.
      return new TableDefinition(nameof(processfontmap), colDef, new IndexDefinition[0], DbSpace.Default, typeof(processfontmap), "dranerel");
    }
    #endregion

    #region Column Names and Columns

    public static class Columns
    {
      #region Column Definitions

      /// <summary>
      /// Each column is found in _tableDef by its ColumnNames constant, so a name that differs from
      /// the one in initTableDef would not match any column.
      /// </summary>
      public static readonly IntegerColumn PARSINGMETHOD = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PARSINGMETHOD, _tableDef);
      public static readonly CharColumn SOURCEFONTFILE = DatabaseColumn.Create<CharColumn>(ColumnNames.SOURCEFONTFILE, _tableDef);
      public static readonly IntegerColumn SOURCEFONTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SOURCEFONTNUM, _tableDef);
      public static readonly CharColumn DESTFONTFILE = DatabaseColumn.Create<CharColumn>(ColumnNames.DESTFONTFILE, _tableDef);
      public static readonly IntegerColumn DESTFONTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DESTFONTNUM, _tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
      #endregion

      #region All Columns

      /// <summary>
      /// Lists the six columns in the same order as colDef and the map action.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(
          PARSINGMETHOD,
          SOURCEFONTFILE,
          SOURCEFONTNUM,
          DESTFONTFILE,
          DESTFONTNUM,
          FLAGS
          );
      #endregion
    }

    /// <summary>
    /// These strings are the database column names that both initTableDef and Columns use, so
    /// renaming one changes both together.
    /// </summary>
    public static class ColumnNames
    {
      public const string PARSINGMETHOD = "parsingmethod";
      public const string SOURCEFONTFILE = "sourcefontfile";
      public const string SOURCEFONTNUM = "sourcefontnum";
      public const string DESTFONTFILE = "destfontfile";
      public const string DESTFONTNUM = "destfontnum";
      public const string FLAGS = "flags";
    }

    #endregion
  }
}
