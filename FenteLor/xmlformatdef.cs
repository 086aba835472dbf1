/*
 * Maps one row of the xmlformatdef table onto an object with six fields, keyed by xmlformatdefnum.
 * The static table definition is built once by initTableDef, and both the Columns descriptors and
 * GetTableDefinition read that shared instance. Property setters send each change through
 * setFieldIfDifferent with the column name, while the mapper in InitializeColumns binds the
 * private fields directly. Before a new row is saved, SetMaxnumKey fills a zero key from the
 * legacy counter.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
  [Serializable()]
  public sealed class xmlformatdef: DataObject
  {
    /// <summary>
    /// Each descriptor is created against _tableDef by column name, so these strings must match the
    /// names given in initTableDef or the lookup has no column to find.
    /// </summary>
    public static class Columns
    {
      public static readonly IntegerColumn XMLFORMATDEFNUM =
        DatabaseColumn.Create<IntegerColumn>("xmlformatdefnum", _tableDef);

      public static readonly IntegerColumn XMLFORMATNUM =
        DatabaseColumn.Create<IntegerColumn>("xmlformatnum", _tableDef);

      public static readonly IntegerColumn TAGTYPE =
        DatabaseColumn.Create<IntegerColumn>("tagtype", _tableDef);

      public static readonly IntegerColumn TAGNUM1 =
        DatabaseColumn.Create<IntegerColumn>("tagnum1", _tableDef);

      public static readonly IntegerColumn TAGNUM2 =
        DatabaseColumn.Create<IntegerColumn>("tagnum2", _tableDef);

      public static readonly CharColumn XPATH =
        DatabaseColumn.Create<CharColumn>("xpath", _tableDef);

      /// <summary>
      /// The array lists the columns in the same order as initTableDef, so add any new column to
      /// both lists in the same position.
      /// </summary>
      public static readonly AllColumns All =
        DatabaseColumn.Create(new DatabaseColumn[] {XMLFORMATDEFNUM, XMLFORMATNUM, TAGTYPE, TAGNUM1, TAGNUM2, XPATH});
    }

    /// <summary>
    /// These constants repeat the column names as plain strings and are not checked against the
    /// definition, so renaming a column means updating them by hand.
    /// </summary>
    public static class ColumnNames
    {
      public const string XMLFORMATDEFNUM = "xmlformatdefnum";
      public const string XMLFORMATNUM = "xmlformatnum";
      public const string TAGTYPE = "tagtype";
      public const string TAGNUM1 = "tagnum1";
      public const string TAGNUM2 = "tagnum2";
      public const string XPATH = "xpath";
    }

    /// <summary>
    /// Built once by the static initializer and shared by every instance; GetTableDefinition
    /// returns this same object rather than building a new one.
    /// </summary>
    [NonSerialized()]
    private static TableDefinition _tableDef = initTableDef();

    private static string _tableName;

    /// <summary>
    /// The numeric fields are long although the columns are declared INT. A new object starts with
    /// 0 here, which SetMaxnumKey reads as an unassigned key.
    /// </summary>
    private long _xmlformatdefnum;
    private long _xmlformatnum;
    private long _tagtype;
    private long _tagnum1;
    private long _tagnum2;

    ///<summary>Defaults</summary>
    private string _xpath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

    ///<summary>Standard constructor.</summary>
    public xmlformatdef()
    {
    }

    ///<summary>Provides unqualified access to the primary key field.</summary>
    public long xmlformatdefnum
    {
      get
      {
        return _xmlformatdefnum;
      }
      set
      {
        // The string passed here is the column name and must stay spelled like the entry in
        // initTableDef.
        setFieldIfDifferent(ref _xmlformatdefnum, value, "xmlformatdefnum");
      }
    }

    ///<summary>Provides unqualified access to this field.</summary>
    public long xmlformatnum
    {
      get
      {
        return _xmlformatnum;
      }
      set
      {
        setFieldIfDifferent(ref _xmlformatnum, value, "xmlformatnum");
      }
    }

    ///<summary>Provides unqualified access to this field.</summary>
    public long tagtype
    {
      get
      {
        return _tagtype;
      }
      set
      {
        setFieldIfDifferent(ref _tagtype, value, "tagtype");
      }
    }

    ///<summary>Provides unqualified access to this field.</summary>
    public long tagnum1
    {
      get
      {
        return _tagnum1;
      }
      set
      {
        setFieldIfDifferent(ref _tagnum1, value, "tagnum1");
      }
    }

    ///<summary>Provides unqualified access to this field.</summary>
    public long tagnum2
    {
      get
      {
        return _tagnum2;
      }
      set
      {
        setFieldIfDifferent(ref _tagnum2, value, "tagnum2");
      }
    }

    ///<summary>Provides unqualified access to this field.</summary>
    public string xpath
    {
      get
      {
        return _xpath;
      }
      set
      {
        // The xpath column holds at most 255 characters, and this setter does no length check of
        // its own.
        setFieldIfDifferent(ref _xpath, value, "xpath");
      }
    }

    ///<summary>Name of database table</summary>
    public static string TableName
    {
      get
      {
        if(_tableName == null)
        {
          // The table name is computed lazily from the type name and stays in step with the name
          // given in initTableDef only while the two match.
          _tableName = typeof(xmlformatdef).Name;
        }
        return _tableName;
      }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Direct ref binding means the mapper bypasses setFieldIfDifferent when loading rows.
      builder.SetMapAction((objectMapper => {
        objectMapper.MapColumn(ref _xmlformatdefnum, Columns.XMLFORMATDEFNUM);
        objectMapper.MapColumn(ref _xmlformatnum, Columns.XMLFORMATNUM);
        objectMapper.MapColumn(ref _tagtype, Columns.TAGTYPE);
        objectMapper.MapColumn(ref _tagnum1, Columns.TAGNUM1);
        objectMapper.MapColumn(ref _tagnum2, Columns.TAGNUM2);
        objectMapper.MapColumn(ref _xpath, Columns.XPATH);
      }));
    }

    public override void SetMaxnumKey(string dataSourceName)
    {
      // Zero marks an unassigned key. Only then is a new value drawn from the XMLFormatDefNum
      // legacy counter, so an explicitly set key is kept.
      if(xmlformatdefnum == 0)
      {
        // Assigning through the property rather than the field sends the new key through
        // setFieldIfDifferent like any other change.
        xmlformatdefnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.XMLFormatDefNum);
      }
    }

    public override bool UseNonStandardKeyGeneration
    {
      get
      {
        return false;
      }
    }

    internal static TableDefinition initTableDef()
    {
      // Only xmlformatdefnum is primary, and its MaxNumKey of 292 is the counter number for
      // generated keys; every other column uses 0. For example, a new row with xmlformatdefnum 0
      // gets its key from that counter in SetMaxnumKey.
      var columns = new ColumnDefinition[]
                    {
                      new ColumnDefinition("xmlformatdefnum", DataType.INT) {Property = "_xmlformatdefnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 292},
                      new ColumnDefinition("xmlformatnum", DataType.INT) {Property = "_xmlformatnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                      new ColumnDefinition("tagtype", DataType.INT) {Property = "_tagtype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                      new ColumnDefinition("tagnum1", DataType.INT) {Property = "_tagnum1", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                      new ColumnDefinition("tagnum2", DataType.INT) {Property = "_tagnum2", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                      new ColumnDefinition("xpath", DataType.CHAR, 255) {Property = "_xpath", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                    };
      // The single index is on xmlformatnum (columns[1]) and is not marked unique, so many
      // definition rows can share one format number and still be found by it.
      var indexes = new IndexDefinition[]
                    {
                      new IndexDefinition("xmlformatdef1", new ColumnDefinition[] {columns[1]}, DbSpace.Default),
                    };
      // The table and its index use the default storage area, and the last argument matches the
      // one used by the other tables.
      return new TableDefinition("xmlformatdef", columns, indexes, DbSpace.Default, typeof(xmlformatdef), "dranerel");
    }
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }
  }
}
