/*
 * Maps one row of the dtelectronicform table onto a DataObject, with six integer fields exposed as
 * properties and bound to typed columns in InitializeColumns. initTableDef builds the schema once
 * into the static _tableDef, which GetTableDefinition returns and the nested Columns class reads.
 * The primary key is the three columns itemtypenum, itrevnum and institution. No key is generated
 * here, so callers supply all three.
 */
using Meldanix.Data;
using FenteLor.Common;
using FenteLor;
using System;

namespace FenteLor
{
  /// <summary>
  /// Type representing the dtelectronicform table
  /// </summary>
  [Serializable]
  public sealed class dtelectronicform : DataObject
  {
    /// <summary>
    /// First part of the three-column primary key; it also leads the index dtelectronicform1.
    /// </summary>
    private long _itemtypenum;
    private long _itrevnum;
    /// <summary>
    /// Third part of the primary key, but second in the index order.
    /// </summary>
    private long _institution;
    private long _formitemnum;
    private long _formflags;
    private long _lcid;
    private static string _tableName;

    /// <summary>
    /// Built during static initialization; Columns reads it, so initTableDef must not reference
    /// Columns.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    public dtelectronicform()
    {
    }

    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    #region Data Properties

    public long itemtypenum
    {
      get { return _itemtypenum; }
      // Like every setter here, writes through setFieldIfDifferent with the column name.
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

    public long formitemnum
    {
      get { return _formitemnum; }
      set { setFieldIfDifferent(ref _formitemnum, value, "formitemnum"); }
    }

    public long formflags
    {
      get { return _formflags; }
      set { setFieldIfDifferent(ref _formflags, value, "formflags"); }
    }

    public long lcid
    {
      get { return _lcid; }
      set { setFieldIfDifferent(ref _lcid, value, "lcid"); }
    }

    #endregion

    #region Static Properties

    public static string TableName
    {
      get
			{
				// Lazily caches the type name, which matches the table name dtelectronicform;
				// unlocked first reads all compute the same string.
				if (_tableName == null)
					_tableName = typeof(dtelectronicform).Name;
				return _tableName;
			}
    }
    #endregion

    #region Mapping and Keys

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Binds the six fields by reference in definition order; unlike dtdatamining there are no
      // string fields and no default-string initializers.
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
        objectMapper.MapColumn(ref _itrevnum, Columns.ITREVNUM);
        objectMapper.MapColumn(ref _institution, Columns.INSTITUTION);
        objectMapper.MapColumn(ref _formitemnum, Columns.FORMITEMNUM);
        objectMapper.MapColumn(ref _formflags, Columns.FORMFLAGS);
        objectMapper.MapColumn(ref _lcid, Columns.LCID);
      });
    }

    /// <summary>
    /// Left empty, so the key fields keep whatever values were assigned, 0 if none; no column here
    /// has a nonzero MaxNumKey.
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
      ColumnDefinition[] columns = new ColumnDefinition[]
      {
        new ColumnDefinition("itemtypenum", DataType.Integer) { Property = "_itemtypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("itrevnum", DataType.Integer) { Property = "_itrevnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("institution", DataType.Integer) { Property = "_institution", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("formitemnum", DataType.Integer) { Property = "_formitemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("formflags", DataType.Integer) { Property = "_formflags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("lcid", DataType.Integer) { Property = "_lcid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
      };

      // The index covers positions 0, 2 and 1, that is itemtypenum, institution and itrevnum, the
      // same columns as the primary key in a different order; IsUnique is not set here.
      IndexDefinition[] indexes = new IndexDefinition[]
      {
        new IndexDefinition("dtelectronicform1", new ColumnDefinition[] { columns[0], columns[2], columns[1] }, DbSpace.Default)
      };

      return new TableDefinition("dtelectronicform", columns, indexes, DbSpace.Default, typeof(dtelectronicform), "dranerel");
    }
    #endregion

    #region Static Columns Class

    public static class Columns
    {
      public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
      public static readonly IntegerColumn ITREVNUM = DatabaseColumn.Create<IntegerColumn>("itrevnum", _tableDef);
      public static readonly IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>("institution", _tableDef);
      public static readonly IntegerColumn FORMITEMNUM = DatabaseColumn.Create<IntegerColumn>("formitemnum", _tableDef);
      public static readonly IntegerColumn FORMFLAGS = DatabaseColumn.Create<IntegerColumn>("formflags", _tableDef);
      public static readonly IntegerColumn LCID = DatabaseColumn.Create<IntegerColumn>("lcid", _tableDef);

      /// <summary>
      /// All lists the six columns in definition order.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
      {
        ITEMTYPENUM,
        ITREVNUM,
        INSTITUTION,
        FORMITEMNUM,
        FORMFLAGS,
        LCID
      });
    }

    /// <summary>
    /// Compile-time string constants equal to the column names used above.
    /// </summary>
    public static class ColumnNames
    {
      public const string ITEMTYPENUM = "itemtypenum";
      public const string ITREVNUM = "itrevnum";
      public const string INSTITUTION = "institution";
      public const string FORMITEMNUM = "formitemnum";
      public const string FORMFLAGS = "formflags";
      public const string LCID = "lcid";
    }
    #endregion

  }
}
