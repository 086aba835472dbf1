/*
 * Maps one row of the storedusersignatures table to an object with four integer columns, and
 * builds that table's schema once in a static initializer. initTableDef produces the
 * TableDefinition that GetTableDefinition returns and that every Columns entry is created from.
 * InitializeColumns binds each backing field by reference to its column for the mapper. Before a
 * save, SetMaxnumKey fills usersignum from KeyGenerator.GenerateLegacyKey only while it is still
 * zero. Column names must agree across the property setters, Columns, ColumnNames, the map action
 * and initTableDef.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;
using static Meldanix.Data.DatabaseColumn;

namespace FenteLor
{
  [Serializable]
  public sealed class 
  storedusersignatures : Meldanix.Data.DataObject
  {
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    #region reflector

    private Int64 _usersignum;
    public Int64 usersignum
    {
      get
      {
        return _usersignum;
      }
      set
      {
        // The setter passes the field by reference, together with its column name, to
        // setFieldIfDifferent instead of assigning it directly; the other three properties follow
        // the same pattern.
        this.setFieldIfDifferent(ref _usersignum, value, "usersignum");
      }
    }
    private Int64 _usernum;
    public Int64 usernum
    {
      get
      {
        return _usernum;
      }
      set
      {
        this.setFieldIfDifferent(ref _usernum, value, "usernum");
      }
    }
    private Int64 _signaturetypenum;
    public Int64 signaturetypenum
    {
      get
      {
        return _signaturetypenum;
      }
      set
      {
        this.setFieldIfDifferent(ref _signaturetypenum, value, "signaturetypenum");
      }
    }
    private Int64 _itemnum;
    public Int64 itemnum
    {
      get
      {
        return _itemnum;
      }
      set
      {
        this.setFieldIfDifferent(ref _itemnum, value, "itemnum");
      }
    }
    #endregion

    public static class Columns
    {
      public static readonly IntegerColumn USERSIGNUM = Create<IntegerColumn>("usersignum", _tableDef);
      public static readonly IntegerColumn USERNUM = Create<IntegerColumn>("usernum", _tableDef);
      public static readonly IntegerColumn SIGNATURETYPENUM = Create<IntegerColumn>("signaturetypenum", _tableDef);
      public static readonly IntegerColumn ITEMNUM = Create<IntegerColumn>("itemnum", _tableDef);
      public static readonly AllColumns All = Create(
        USERSIGNUM,
        USERNUM,
        SIGNATURETYPENUM,
        ITEMNUM);
    }
		
		public static class ColumnNames
    {
      public const string USERSIGNUM = "usersignum";
      public const string USERNUM = "usernum";
      public const string SIGNATURETYPENUM = "signaturetypenum";
      public const string ITEMNUM = "itemnum";
    }

		private static string _tableName;
    public static string TableName
    {
      get
      {
        if (_tableName == null)
        {
          // Computed on first read and then cached. The class name equals the table name passed to
          // TableDefinition in initTableDef, so renaming the class would change this value.
          _tableName = typeof(storedusersignatures).Name;
        }
        return _tableName;
      }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Each MapColumn pairs a backing field, by reference, with its Columns entry, so a new
      // column needs a line here as well as in initTableDef.
      builder.SetMapAction((IDataObjectMapper objectMapper) =>
      {
        objectMapper.MapColumn(ref _usersignum, Columns.USERSIGNUM);
        objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
        objectMapper.MapColumn(ref _signaturetypenum, Columns.SIGNATURETYPENUM);
        objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
      });
    }

		public override void SetMaxnumKey(string dataSourceName)
    {
      // Zero marks a key not yet assigned. A new row with usersignum 0 gets a generated value,
      // while a row already holding, say, 42 keeps it.
      if (usersignum == 0)
      {
        usersignum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.UserSigNum);
      }
    }

    public override bool UseNonStandardKeyGeneration
    {
      get
      {
        return false;
      }
    }

    #region class initialization code

    internal static TableDefinition initTableDef()
    {
			ColumnDefinition[] columns = new ColumnDefinition[4];
      columns[0] = new ColumnDefinition("usersignum",DataType.INTEGER);
      columns[0].Property = "_usersignum";
      // usersignum is the only primary column and the only one with a nonzero MaxNumKey; the other
      // three columns carry 0.
      columns[0].IsPrimary = true;
      columns[0].IsIdentity = false;
      columns[0].MaxNumKey = 664;
      columns[1] = new ColumnDefinition("usernum",DataType.INTEGER);
      columns[1].Property = "_usernum";
      columns[1].IsPrimary = false;
      columns[1].IsIdentity = false;
      columns[1].MaxNumKey = 0;
      columns[2] = new ColumnDefinition("signaturetypenum",DataType.INTEGER);
      columns[2].Property = "_signaturetypenum";
      columns[2].IsPrimary = false;
      columns[2].IsIdentity = false;
      columns[2].MaxNumKey = 0;
      columns[3] = new ColumnDefinition("itemnum",DataType.INTEGER);
      columns[3].Property = "_itemnum";
      columns[3].IsPrimary = false;
      columns[3].IsIdentity = false;
      columns[3].MaxNumKey = 0;
      IndexDefinition[] indexes = new IndexDefinition[2];
      indexes[0] = new IndexDefinition("storedusersignatures1",new ColumnDefinition[]{columns[0]}, DbSpace.DRANEREL_DBSPACE);
      indexes[0].IsUnique = true;
      // This index is unique over usernum and signaturetypenum together, so a pair such as usernum
      // 5 with signaturetypenum 2 may appear in only one row.
      indexes[1] = new IndexDefinition("storedusersignatures2",new ColumnDefinition[]{columns[1], columns[2]}, DbSpace.DRANEREL_DBSPACE);
      indexes[1].IsUnique = true;
      return new TableDefinition("storedusersignatures", columns, indexes, DbSpace.DRANEREL_DBSPACE, typeof(storedusersignatures), "dranerel");
    }

    #endregion
  }
}
