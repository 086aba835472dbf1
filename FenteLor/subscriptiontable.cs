/*
 * Maps one row of subscriptiontable, nine columns of which only subscriptionname holds character
 * data, to an object, and builds that table's schema once in a static initializer. initTableDef
 * yields the TableDefinition returned by GetTableDefinition and used to create each Columns entry.
 * InitializeColumns binds each backing field by reference to its column. subscriptionnum is the
 * single primary key: SetMaxnumKey fills it from KeyGenerator.GenerateLegacyKey while it is still
 * zero, and unique indexes keep both the number and the name from repeating. Names must match
 * across the properties, Columns, ColumnNames, the map action and initTableDef.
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
  subscriptiontable : Meldanix.Data.DataObject
  {
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    /// <summary>
    /// Every instance returns the same shared definition.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    #region reflector

    private Int64 _subscriptionnum;
    public Int64 subscriptionnum
    {
      get
      {
        return _subscriptionnum;
      }
      set
      {
        this.setFieldIfDifferent(ref _subscriptionnum, value, "subscriptionnum");
      }
    }
    /// <summary>
    /// Starts from the shared default string in Common.Default rather than null. The column is
    /// declared CHARACTER of length 255 and sits under a unique index.
    /// </summary>
    private string _subscriptionname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    public string subscriptionname
    {
      get
      {
        return _subscriptionname;
      }
      set
      {
        // Goes through setFieldIfDifferent with the field passed by reference and the column name,
        // like every setter in this class.
        this.setFieldIfDifferent(ref _subscriptionname, value, "subscriptionname");
      }
    }
    private Int64 _namedaccountnum;
    public Int64 namedaccountnum
    {
      get
      {
        return _namedaccountnum;
      }
      set
      {
        this.setFieldIfDifferent(ref _namedaccountnum, value, "namedaccountnum");
      }
    }
    private Int64 _itemtypenum;
    public Int64 itemtypenum
    {
      get
      {
        return _itemtypenum;
      }
      set
      {
        this.setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");
      }
    }
    private Int64 _attachitemtypenum;
    public Int64 attachitemtypenum
    {
      get
      {
        return _attachitemtypenum;
      }
      set
      {
        this.setFieldIfDifferent(ref _attachitemtypenum, value, "attachitemtypenum");
      }
    }
    private Int64 _ssflags;
    public Int64 ssflags
    {
      get
      {
        return _ssflags;
      }
      set
      {
        this.setFieldIfDifferent(ref _ssflags, value, "ssflags");
      }
    }
    private Int64 _queuenum;
    public Int64 queuenum
    {
      get
      {
        return _queuenum;
      }
      set
      {
        this.setFieldIfDifferent(ref _queuenum, value, "queuenum");
      }
    }
    private Int64 _institution;
    public Int64 institution
    {
      get
      {
        return _institution;
      }
      set
      {
        this.setFieldIfDifferent(ref _institution, value, "institution");
      }
    }
    private Int64 _keytypenum;
    public Int64 keytypenum
    {
      get
      {
        return _keytypenum;
      }
      set
      {
        this.setFieldIfDifferent(ref _keytypenum, value, "keytypenum");
      }
    }
    #endregion

    public static class Columns
    {
      public static readonly IntegerColumn SUBSCRIPTIONNUM = Create<IntegerColumn>("subscriptionnum", _tableDef);
      /// <summary>
      /// The only CharColumn, matching the CHARACTER type of subscriptionname in initTableDef; all
      /// the other columns are IntegerColumn.
      /// </summary>
      public static readonly CharColumn SUBSCRIPTIONNAME = Create<CharColumn>("subscriptionname", _tableDef);
      public static readonly IntegerColumn NAMEDACCOUNTNUM = Create<IntegerColumn>("namedaccountnum", _tableDef);
      public static readonly IntegerColumn ITEMTYPENUM = Create<IntegerColumn>("itemtypenum", _tableDef);
      public static readonly IntegerColumn ATTACHITEMTYPENUM = Create<IntegerColumn>("attachitemtypenum", _tableDef);
      public static readonly IntegerColumn SSFLAGS = Create<IntegerColumn>("ssflags", _tableDef);
      public static readonly IntegerColumn QUEUENUM = Create<IntegerColumn>("queuenum", _tableDef);
      public static readonly IntegerColumn INSTITUTION = Create<IntegerColumn>("institution", _tableDef);
      public static readonly IntegerColumn KEYTYPENUM = Create<IntegerColumn>("keytypenum", _tableDef);
      /// <summary>
      /// Order follows the columns array in initTableDef, with subscriptionnum first.
      /// </summary>
      public static readonly AllColumns All = Create(
        SUBSCRIPTIONNUM,
        SUBSCRIPTIONNAME,
        NAMEDACCOUNTNUM,
        ITEMTYPENUM,
        ATTACHITEMTYPENUM,
        SSFLAGS,
        QUEUENUM,
        INSTITUTION,
        KEYTYPENUM);
    }
		
		/// <summary>
		/// Constants with the same text as the Columns names, for places that need a compile-time
		/// string.
		/// </summary>
		public static class ColumnNames
    {
      public const string SUBSCRIPTIONNUM = "subscriptionnum";
      public const string SUBSCRIPTIONNAME = "subscriptionname";
      public const string NAMEDACCOUNTNUM = "namedaccountnum";
      public const string ITEMTYPENUM = "itemtypenum";
      public const string ATTACHITEMTYPENUM = "attachitemtypenum";
      public const string SSFLAGS = "ssflags";
      public const string QUEUENUM = "queuenum";
      public const string INSTITUTION = "institution";
      public const string KEYTYPENUM = "keytypenum";
    }

		private static string _tableName;
    public static string TableName
    {
      get
      {
        if (_tableName == null)
        {
          // Computed on first read and cached. It equals the table name given to TableDefinition,
          // so renaming the class would change it.
          _tableName = typeof(subscriptiontable).Name;
        }
        return _tableName;
      }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Binds all nine fields by reference to their Columns entries; a new column needs a line
      // here as well as in initTableDef and Columns.
      builder.SetMapAction((IDataObjectMapper objectMapper) =>
      {
        objectMapper.MapColumn(ref _subscriptionnum, Columns.SUBSCRIPTIONNUM);
        objectMapper.MapColumn(ref _subscriptionname, Columns.SUBSCRIPTIONNAME);
        objectMapper.MapColumn(ref _namedaccountnum, Columns.NAMEDACCOUNTNUM);
        objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
        objectMapper.MapColumn(ref _attachitemtypenum, Columns.ATTACHITEMTYPENUM);
        objectMapper.MapColumn(ref _ssflags, Columns.SSFLAGS);
        objectMapper.MapColumn(ref _queuenum, Columns.QUEUENUM);
        objectMapper.MapColumn(ref _institution, Columns.INSTITUTION);
        objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
      });
    }

		public override void SetMaxnumKey(string dataSourceName)
    {
      // Zero means no key yet. A new subscription with subscriptionnum 0 gets a value from
      // GenerateLegacyKey under LegacyKeys.SubscriptionNum, while one already holding, say, 12 is
      // left as it is.
      if (subscriptionnum == 0)
      {
        subscriptionnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SubscriptionNum);
      }
    }

    public override bool UseNonStandardKeyGeneration
    {
      get
      {
        // Reports false, like the other tables in this document.
        return false;
      }
    }

    #region class initialization code

    internal static TableDefinition initTableDef()
    {
			// The array size must equal the entries below: nine, at indexes 0 through 8.
			ColumnDefinition[] columns = new ColumnDefinition[9];
      columns[0] = new ColumnDefinition("subscriptionnum",DataType.INTEGER);
      columns[0].Property = "_subscriptionnum";
      columns[0].IsPrimary = true;
      columns[0].IsIdentity = false;
      // Only the primary key column has a nonzero MaxNumKey; every other column uses 0.
      columns[0].MaxNumKey = 76;
      columns[1] = new ColumnDefinition("subscriptionname",DataType.CHARACTER, 255);
      columns[1].Property = "_subscriptionname";
      columns[1].IsPrimary = false;
      columns[1].IsIdentity = false;
      columns[1].MaxNumKey = 0;
      columns[2] = new ColumnDefinition("namedaccountnum",DataType.INTEGER);
      columns[2].Property = "_namedaccountnum";
      columns[2].IsPrimary = false;
      columns[2].IsIdentity = false;
      columns[2].MaxNumKey = 0;
      columns[3] = new ColumnDefinition("itemtypenum",DataType.INTEGER);
      columns[3].Property = "_itemtypenum";
      columns[3].IsPrimary = false;
      columns[3].IsIdentity = false;
      columns[3].MaxNumKey = 0;
      columns[4] = new ColumnDefinition("attachitemtypenum",DataType.INTEGER);
      columns[4].Property = "_attachitemtypenum";
      columns[4].IsPrimary = false;
      columns[4].IsIdentity = false;
      columns[4].MaxNumKey = 0;
      columns[5] = new ColumnDefinition("ssflags",DataType.INTEGER);
      columns[5].Property = "_ssflags";
      columns[5].IsPrimary = false;
      columns[5].IsIdentity = false;
      columns[5].MaxNumKey = 0;
      columns[6] = new ColumnDefinition("queuenum",DataType.INTEGER);
      columns[6].Property = "_queuenum";
      columns[6].IsPrimary = false;
      columns[6].IsIdentity = false;
      columns[6].MaxNumKey = 0;
      columns[7] = new ColumnDefinition("institution",DataType.INTEGER);
      columns[7].Property = "_institution";
      columns[7].IsPrimary = false;
      columns[7].IsIdentity = false;
      columns[7].MaxNumKey = 0;
      columns[8] = new ColumnDefinition("keytypenum",DataType.INTEGER);
      columns[8].Property = "_keytypenum";
      columns[8].IsPrimary = false;
      columns[8].IsIdentity = false;
      columns[8].MaxNumKey = 0;
      IndexDefinition[] indexes = new IndexDefinition[2];
      indexes[0] = new IndexDefinition("subscriptiontable1",new ColumnDefinition[]{columns[0]}, DbSpace.DRANEREL_DBSPACE);
      indexes[0].IsUnique = true;
      // There are two unique single-column indexes: subscriptiontable1 on subscriptionnum and
      // subscriptiontable2 on subscriptionname. So two subscriptions with the same name, for
      // example both 'Daily', cannot both be stored.
      indexes[1] = new IndexDefinition("subscriptiontable2",new ColumnDefinition[]{columns[1]}, DbSpace.DRANEREL_DBSPACE);
      indexes[1].IsUnique = true;
      // The dbspace and trailing string are the same as in the other tables; the type argument
      // links the definition back to this class.
      return new TableDefinition("subscriptiontable", columns, indexes, DbSpace.DRANEREL_DBSPACE, typeof(subscriptiontable), "dranerel");
    }

    #endregion
  }
}
