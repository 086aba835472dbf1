/*
 * Maps one row of the dtdatamining table onto a DataObject: twelve private fields hold the row's
 * values, public properties read them and write through setFieldIfDifferent with the column name,
 * and InitializeColumns binds each field by reference to its typed column. initTableDef builds the
 * schema once into the static _tableDef. GetTableDefinition returns that schema, and the nested
 * Columns class reads it to create its column objects. SetMaxnumKey fills the single primary key,
 * monarchmodelnum, from the legacy key generator while it is still 0.
 */
using Meldanix.Data;
using FenteLor.Common;
using FenteLor;
using System;

namespace FenteLor
{
  /// <summary>
  /// Type representing the dtdatamining table
  /// </summary>
  [Serializable]
  public sealed class dtdatamining : DataObject
  {
    /// <summary>
    /// Primary key of the row; 0 means not yet assigned, which is the value SetMaxnumKey checks
    /// for.
    /// </summary>
    private long _monarchmodelnum;
    private long _itemtypenum;
    private long _itrevnum;
    private long _institution;
    /// <summary>
    /// Last part of the unique index dtdatamining1, after itemtypenum, institution and itrevnum.
    /// </summary>
    private long _seqnum;
    private long _indexmodelfile;
    private long _reportmodelfile;
    private long _monarchexptype;
    private long _maxitrevnum;
    /// <summary>
    /// Cached table name, filled on the first read of TableName and set nowhere else in this class.
    /// </summary>
    private static string _tableName;

    /// <summary>
    /// Built once during static initialization. Columns reads this field, so initTableDef must not
    /// touch Columns, or Columns would see a null definition while this type is still initializing.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    public dtdatamining()
    {
    }

    /// <summary>
    /// Hands the base class the shared schema; every instance returns the same static object.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    #region Data Properties

    public long monarchmodelnum
    {
      get { return _monarchmodelnum; }
      // Writes go through setFieldIfDifferent with the column name, the pattern every setter in
      // this class follows.
      set { setFieldIfDifferent(ref _monarchmodelnum, value, "monarchmodelnum"); }
    }

    public long itemtypenum
    {
      get { return _itemtypenum; }
      set { setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
    }

    public long itrevnum
    {
      get { return _itrevnum; }
      set { setFieldIfDifferent(ref _itrevnum, value, "itrevnum"); }
    }

    public long institution
    {
      get { return _institution; }
      set { setFieldIfDifferent(ref _institution, value, "institution"); }
    }

    public long seqnum
    {
      get { return _seqnum; }
      set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
    }

    public long indexmodelfile
    {
      get { return _indexmodelfile; }
      set { setFieldIfDifferent(ref _indexmodelfile, value, "indexmodelfile"); }
    }

    public long reportmodelfile
    {
      get { return _reportmodelfile; }
      set { setFieldIfDifferent(ref _reportmodelfile, value, "reportmodelfile"); }
    }

    /// <summary>
    /// Backed by a field declared at the end of the class that starts as the shared default string
    /// from Common.Default rather than null; the column holds at most 255 characters.
    /// </summary>
    public string launchfile
    {
      get { return _launchfile; }
      set { setFieldIfDifferent(ref _launchfile, value, "launchfile"); }
    }

    public string monarchexpfile
    {
      get { return _monarchexpfile; }
      set { setFieldIfDifferent(ref _monarchexpfile, value, "monarchexpfile"); }
    }

    public long monarchexptype
    {
      get { return _monarchexptype; }
      set { setFieldIfDifferent(ref _monarchexptype, value, "monarchexptype"); }
    }

    public long maxitrevnum
    {
      get { return _maxitrevnum; }
      set { setFieldIfDifferent(ref _maxitrevnum, value, "maxitrevnum"); }
    }

    public string summaryname
    {
      get { return _summaryname; }
      set { setFieldIfDifferent(ref _summaryname, value, "summaryname"); }
    }

    #endregion

    #region Static Properties

    /// <summary>
    /// Lazily caches typeof(dtdatamining).Name, which is the same text as the table name given to
    /// TableDefinition; there is no lock, but concurrent first reads all compute the same string.
    /// </summary>
    public static string TableName
    {
      get
			{
				if (_tableName == null)
					_tableName = typeof(dtdatamining).Name;
				return _tableName;
			}
    }
    #endregion

    #region Mapping and Keys

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // The lambda binds each field by reference to its column in the same order as the column
      // definitions; a field with no line here is not bound to any column by this method.
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref _monarchmodelnum, Columns.MONARCHMODELNUM);
        objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
        objectMapper.MapColumn(ref _itrevnum, Columns.ITREVNUM);
        objectMapper.MapColumn(ref _institution, Columns.INSTITUTION);
        objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
        objectMapper.MapColumn(ref _indexmodelfile, Columns.INDEXMODELFILE);
        objectMapper.MapColumn(ref _reportmodelfile, Columns.REPORTMODELFILE);
        objectMapper.MapColumn(ref _launchfile, Columns.LAUNCHFILE);
        objectMapper.MapColumn(ref _monarchexpfile, Columns.MONARCHEXPFILE);
        objectMapper.MapColumn(ref _monarchexptype, Columns.MONARCHEXPTYPE);
        objectMapper.MapColumn(ref _maxitrevnum, Columns.MAXITREVNUM);
        objectMapper.MapColumn(ref _summaryname, Columns.SUMMARYNAME);
      });
    }

    public override void SetMaxnumKey(string dataSourceName)
    {
      // Only a zero key is replaced. For example, a monarchmodelnum of 0 becomes the generated
      // value, while 42 stays 42, so a caller-set key is kept.
      if (monarchmodelnum == 0L)
      {
        // Assigns through the property rather than the field, so the new key passes through
        // setFieldIfDifferent like any other edit.
        monarchmodelnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MonarchModel);
      }
    }

    public override bool UseNonStandardKeyGeneration
    {
      get { return false; }
    }

    internal static TableDefinition initTableDef()
    {
      // Positions in this array are used by the index below, so inserting or reordering entries
      // changes which columns the index covers; only the primary key has a nonzero MaxNumKey.
      ColumnDefinition[] columns = new ColumnDefinition[]
      {
        new ColumnDefinition("monarchmodelnum", DataType.Integer) { Property = "_monarchmodelnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 110 },
        new ColumnDefinition("itemtypenum", DataType.Integer) { Property = "_itemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("itrevnum", DataType.Integer) { Property = "_itrevnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("institution", DataType.Integer) { Property = "_institution", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("seqnum", DataType.Integer) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("indexmodelfile", DataType.Integer) { Property = "_indexmodelfile", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("reportmodelfile", DataType.Integer) { Property = "_reportmodelfile", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("launchfile", DataType.Char, 255L) { Property = "_launchfile", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("monarchexpfile", DataType.Char, 255L) { Property = "_monarchexpfile", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("monarchexptype", DataType.Integer) { Property = "_monarchexptype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("maxitrevnum", DataType.Integer) { Property = "_maxitrevnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("summaryname", DataType.Char, 100L) { Property = "_summaryname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
      };

      // dtdatamining1 is unique over positions 1, 3, 2 and 4, that is itemtypenum, institution,
      // itrevnum and seqnum in that order, so two rows may share any three of these but not all
      // four.
      IndexDefinition[] indexes = new IndexDefinition[]
      {
        new IndexDefinition("dtdatamining1", new ColumnDefinition[] { columns[1], columns[3], columns[2], columns[4] }, DbSpace.Default) { IsUnique = true }
      };

      return new TableDefinition("dtdatamining", columns, indexes, DbSpace.Default, typeof(dtdatamining), "dranerel");
    }
    #endregion

    #region Static Columns Class

    /// <summary>
    /// Typed column objects created by name from _tableDef; each name string matches a
    /// ColumnDefinition name in initTableDef.
    /// </summary>
    public static class Columns
    {
      public static readonly IntegerColumn MONARCHMODELNUM = DatabaseColumn.Create<IntegerColumn>("monarchmodelnum", _tableDef);
      public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
      public static readonly IntegerColumn ITREVNUM = DatabaseColumn.Create<IntegerColumn>("itrevnum", _tableDef);
      public static readonly IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>("institution", _tableDef);
      public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
      public static readonly IntegerColumn INDEXMODELFILE = DatabaseColumn.Create<IntegerColumn>("indexmodelfile", _tableDef);
      public static readonly IntegerColumn REPORTMODELFILE = DatabaseColumn.Create<IntegerColumn>("reportmodelfile", _tableDef);
      public static readonly CharColumn LAUNCHFILE = DatabaseColumn.Create<CharColumn>("launchfile", _tableDef);
      public static readonly CharColumn MONARCHEXPFILE = DatabaseColumn.Create<CharColumn>("monarchexpfile", _tableDef);
      public static readonly IntegerColumn MONARCHEXPTYPE = DatabaseColumn.Create<IntegerColumn>("monarchexptype", _tableDef);
      public static readonly IntegerColumn MAXITREVNUM = DatabaseColumn.Create<IntegerColumn>("maxitrevnum", _tableDef);
      public static readonly CharColumn SUMMARYNAME = DatabaseColumn.Create<CharColumn>("summaryname", _tableDef);

      /// <summary>
      /// All lists the twelve columns in definition order.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
      {
        MONARCHMODELNUM,
        ITEMTYPENUM,
        ITREVNUM,
        INSTITUTION,
        SEQNUM,
        INDEXMODELFILE,
        REPORTMODELFILE,
        LAUNCHFILE,
        MONARCHEXPFILE,
        MONARCHEXPTYPE,
        MAXITREVNUM,
        SUMMARYNAME
      });
    }

    /// <summary>
    /// Compile-time constants with the same names, usable where a constant is required, unlike the
    /// readonly column objects above.
    /// </summary>
    public static class ColumnNames
    {
      public const string MONARCHMODELNUM = "monarchmodelnum";
      public const string ITEMTYPENUM = "itemtypenum";
      public const string ITREVNUM = "itrevnum";
      public const string INSTITUTION = "institution";
      public const string SEQNUM = "seqnum";
      public const string INDEXMODELFILE = "indexmodelfile";
      public const string REPORTMODELFILE = "reportmodelfile";
      public const string LAUNCHFILE = "launchfile";
      public const string MONARCHEXPFILE = "monarchexpfile";
      public const string MONARCHEXPTYPE = "monarchexptype";
      public const string MAXITREVNUM = "maxitrevnum";
      public const string SUMMARYNAME = "summaryname";
    }
    #endregion

    /// <summary>
    /// Instance field initializers run before the constructor body wherever they sit in the class,
    /// so these three strings start as the shared default string on every new instance.
    /// </summary>
    private string _launchfile = Common.Default.ONBASE_DEFAULT_STRING;
    private string _monarchexpfile = Common.Default.ONBASE_DEFAULT_STRING;
    private string _summaryname = Common.Default.ONBASE_DEFAULT_STRING;

  }
}
