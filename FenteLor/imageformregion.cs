namespace FenteLor
{
  /// <summary>
  /// Provides members for accessing and managing instances of imageformregion.
  /// </summary>
  [System.Serializable()]
  public sealed class imageformregion
    : Meldanix.Data.DataObject
  {
    /// <summary>
    /// Represents the imageformregion records in the database.
    /// </summary>
    [System.NonSerialized()]
    private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

    /// <summary>
    /// Provides static instances of the columns for this table. Use these in strongly typed queries.
    /// </summary>
    public static class Columns
    {
      /// <summary>
      /// The column representing the 'imageformregnum' column in the table.
      /// </summary>
      public static readonly Meldanix.Data.IntegerColumn IMAGEFORMREGNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("imageformregnum", _tableDef);

      /// <summary>
      /// The column representing the 'regionname' column in the table.
      /// </summary>
      public static readonly Meldanix.Data.CharColumn REGIONNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("regionname", _tableDef);

      /// <summary>
      /// The column representing the 'regiontype' column in the table.
      /// </summary>
      public static readonly Meldanix.Data.IntegerColumn REGIONTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("regiontype", _tableDef);

      /// <summary>
      /// The column representing the 'regionflags' column in the table.
      /// </summary>
      public static readonly Meldanix.Data.IntegerColumn REGIONFLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("regionflags", _tableDef);

      /// <summary>
      /// The column representing the 'regioncoordx' column in the table.
      /// </summary>
      public static readonly Meldanix.Data.IntegerColumn REGIONCOORDX = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("regioncoordx", _tableDef);

      /// <summary>
      /// The column representing the 'regioncoordy' column in the table.
      /// </summary>
      public static readonly Meldanix.Data.IntegerColumn REGIONCOORDY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("regioncoordy", _tableDef);

      /// <summary>
      /// The column representing the 'regionlen' column in the table.
      /// </summary>
      public static readonly Meldanix.Data.IntegerColumn REGIONLEN = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("regionlen", _tableDef);

      /// <summary>
      /// The column representing the 'regionwid' column in the table.
      /// </summary>
      public static readonly Meldanix.Data.IntegerColumn REGIONWID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("regionwid", _tableDef);

      /// <summary>
      /// The column representing the 'formatdatanum' column in the table.
      /// </summary>
      public static readonly Meldanix.Data.IntegerColumn FORMATDATANUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("formatdatanum", _tableDef);

      /// <summary>
      /// The column representing the 'formatdatakey' column in the table.
      /// </summary>
      public static readonly Meldanix.Data.CharColumn FORMATDATAKEY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("formatdatakey", _tableDef);

      /// <summary>
      /// The column representing the 'itemnum' column in the table.
      /// </summary>
      public static readonly Meldanix.Data.IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemnum", _tableDef);

      /// <summary>
      /// The column representing the 'itempagenum' column in the table.
      /// </summary>
      public static readonly Meldanix.Data.IntegerColumn ITEMPAGENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itempagenum", _tableDef);

      /// <summary>
      /// The column representing the 'imageformrevnum' column in the table.
      /// </summary>
      public static readonly Meldanix.Data.IntegerColumn IMAGEFORMREVNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("imageformrevnum", _tableDef);

      /// <summary>
      /// The column representing the 'regionresetblob' column in the table.
      /// </summary>
      public static readonly Meldanix.Data.IntegerColumn REGIONRESETBLOB = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("regionresetblob", _tableDef);

      /// <summary>
      /// Provides typed references to all columns in the table.
      /// </summary>
      public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create((System.Collections.Generic.IEnumerable<Meldanix.Data.DatabaseColumn>)new Meldanix.Data.DatabaseColumn[] { IMAGEFORMREGNUM, REGIONNAME, REGIONTYPE, REGIONFLAGS, REGIONCOORDX, REGIONCOORDY, REGIONLEN, REGIONWID, FORMATDATANUM, FORMATDATAKEY, ITEMNUM, ITEMPAGENUM, IMAGEFORMREVNUM, REGIONRESETBLOB });
    }

    /// <summary>
    /// Provides the names of all columns in the table as constants.
    /// </summary>
    public static class ColumnNames
    {
      /// <summary>
      /// The column name for imageformregnum
      /// </summary>
      public const string IMAGEFORMREGNUM = "imageformregnum";
      /// <summary>
      /// The column name for regionname
      /// </summary>
      public const string REGIONNAME = "regionname";
      /// <summary>
      /// The column name for regiontype
      /// </summary>
      public const string REGIONTYPE = "regiontype";
      /// <summary>
      /// The column name for regionflags
      /// </summary>
      public const string REGIONFLAGS = "regionflags";
      /// <summary>
      /// The column name for regioncoordx
      /// </summary>
      public const string REGIONCOORDX = "regioncoordx";
      /// <summary>
      /// The column name for regioncoordy
      /// </summary>
      public const string REGIONCOORDY = "regioncoordy";
      /// <summary>
      /// The column name for regionlen
      /// </summary>
      public const string REGIONLEN = "regionlen";
      /// <summary>
      /// The column name for regionwid
      /// </summary>
      public const string REGIONWID = "regionwid";
      /// <summary>
      /// The column name for formatdatanum
      /// </summary>
      public const string FORMATDATANUM = "formatdatanum";
      /// <summary>
      /// The column name for formatdatakey
      /// </summary>
      public const string FORMATDATAKEY = "formatdatakey";
      /// <summary>
      /// The column name for itemnum
      /// </summary>
      public const string ITEMNUM = "itemnum";
      /// <summary>
      /// The column name for itempagenum
      /// </summary>
      public const string ITEMPAGENUM = "itempagenum";
      /// <summary>
      /// The column name for imageformrevnum
      /// </summary>
      public const string IMAGEFORMREVNUM = "imageformrevnum";
      /// <summary>
      /// The column name for regionresetblob
      /// </summary>
      public const string REGIONRESETBLOB = "regionresetblob";
    }

    /// <summary>
    /// Initializes a new instance of the imageformregion class.
    /// </summary>
    public imageformregion()
    {
    }

    /// <inheritdoc />
    protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
    {
      // Every instance shares the one static definition built once by initTableDef, so a change to
      // the definition affects all rows of this type.
      return _tableDef;
    }

    private long _imageformregnum;
    /// <summary>
    /// Gets or sets the field value for 'imageformregnum'.
    /// </summary>
    public long imageformregnum
    {
      get
      {
        return _imageformregnum;
      }
      set
      {
        // Only a value that differs from the current one goes through setFieldIfDifferent, so
        // assigning the same number again does not mark the field as changed.
        setFieldIfDifferent(ref _imageformregnum, value, "imageformregnum");
      }
    }
    /// <summary>
    /// Starts at the shared default string rather than null; the column definition limits
    /// regionname to 80 characters.
    /// </summary>
    private string _regionname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// Gets or sets the field value for 'regionname'.
    /// </summary>
    public string regionname
    {
      get
      {
        return _regionname;
      }
      set
      {
        setFieldIfDifferent(ref _regionname, value, "regionname");
      }
    }
    private long _regiontype;
    /// <summary>
    /// Gets or sets the field value for 'regiontype'.
    /// </summary>
    public long regiontype
    {
      get
      {
        return _regiontype;
      }
      set
      {
        setFieldIfDifferent(ref _regiontype, value, "regiontype");
      }
    }
    private long _regionflags;
    /// <summary>
    /// Gets or sets the field value for 'regionflags'.
    /// </summary>
    public long regionflags
    {
      get
      {
        return _regionflags;
      }
      set
      {
        setFieldIfDifferent(ref _regionflags, value, "regionflags");
      }
    }
    private long _regioncoordx;
    /// <summary>
    /// Gets or sets the field value for 'regioncoordx'.
    /// </summary>
    public long regioncoordx
    {
      get
      {
        return _regioncoordx;
      }
      set
      {
        setFieldIfDifferent(ref _regioncoordx, value, "regioncoordx");
      }
    }
    private long _regioncoordy;
    /// <summary>
    /// Gets or sets the field value for 'regioncoordy'.
    /// </summary>
    public long regioncoordy
    {
      get
      {
        return _regioncoordy;
      }
      set
      {
        setFieldIfDifferent(ref _regioncoordy, value, "regioncoordy");
      }
    }
    private long _regionlen;
    /// <summary>
    /// Gets or sets the field value for 'regionlen'.
    /// </summary>
    public long regionlen
    {
      get
      {
        return _regionlen;
      }
      set
      {
        setFieldIfDifferent(ref _regionlen, value, "regionlen");
      }
    }
    private long _regionwid;
    /// <summary>
    /// Gets or sets the field value for 'regionwid'.
    /// </summary>
    public long regionwid
    {
      get
      {
        return _regionwid;
      }
      set
      {
        setFieldIfDifferent(ref _regionwid, value, "regionwid");
      }
    }
    private long _formatdatanum;
    /// <summary>
    /// Gets or sets the field value for 'formatdatanum'.
    /// </summary>
    public long formatdatanum
    {
      get
      {
        return _formatdatanum;
      }
      set
      {
        setFieldIfDifferent(ref _formatdatanum, value, "formatdatanum");
      }
    }
    /// <summary>
    /// Starts at the shared default string rather than null; the column definition limits
    /// formatdatakey to 80 characters, like regionname.
    /// </summary>
    private string _formatdatakey = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// Gets or sets the field value for 'formatdatakey'.
    /// </summary>
    public string formatdatakey
    {
      get
      {
        return _formatdatakey;
      }
      set
      {
        setFieldIfDifferent(ref _formatdatakey, value, "formatdatakey");
      }
    }
    private long _itemnum;
    /// <summary>
    /// Gets or sets the field value for 'itemnum'.
    /// </summary>
    public long itemnum
    {
      get
      {
        return _itemnum;
      }
      set
      {
        setFieldIfDifferent(ref _itemnum, value, "itemnum");
      }
    }
    private long _itempagenum;
    /// <summary>
    /// Gets or sets the field value for 'itempagenum'.
    /// </summary>
    public long itempagenum
    {
      get
      {
        return _itempagenum;
      }
      set
      {
        setFieldIfDifferent(ref _itempagenum, value, "itempagenum");
      }
    }
    private long _imageformrevnum;
    /// <summary>
    /// Gets or sets the field value for 'imageformrevnum'.
    /// </summary>
    public long imageformrevnum
    {
      get
      {
        return _imageformrevnum;
      }
      set
      {
        setFieldIfDifferent(ref _imageformrevnum, value, "imageformrevnum");
      }
    }
    /// <summary>
    /// Despite the name, this field is a long, and it is mapped and defined as an Integer column.
    /// </summary>
    private long _regionresetblob;
    /// <summary>
    /// Gets or sets the field value for 'regionresetblob'.
    /// </summary>
    public long regionresetblob
    {
      get
      {
        return _regionresetblob;
      }
      set
      {
        setFieldIfDifferent(ref _regionresetblob, value, "regionresetblob");
      }
    }

    /// <summary>
    /// The name of the table that this object represents.
    /// </summary>
    public static string TableName
    {
      get
      {
        // The name is computed on first read and then cached; it comes from the class name, which
        // matches the table name passed to the table definition.
        if(_tableName == null)
        {
          _tableName = typeof(imageformregion).Name;
        }
        return _tableName;
      }
    }
    private static string _tableName;

    /// <inheritdoc />
    protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
    {
      builder.SetMapAction(
        (objectMapper) =>
        {
          // Each field is passed to the mapper by reference, and the order follows the Columns.All
          // list; a field left out of this list is neither read nor written.
          objectMapper.MapColumn(ref _imageformregnum, Columns.IMAGEFORMREGNUM);
          objectMapper.MapColumn(ref _regionname, Columns.REGIONNAME);
          objectMapper.MapColumn(ref _regiontype, Columns.REGIONTYPE);
          objectMapper.MapColumn(ref _regionflags, Columns.REGIONFLAGS);
          objectMapper.MapColumn(ref _regioncoordx, Columns.REGIONCOORDX);
          objectMapper.MapColumn(ref _regioncoordy, Columns.REGIONCOORDY);
          objectMapper.MapColumn(ref _regionlen, Columns.REGIONLEN);
          objectMapper.MapColumn(ref _regionwid, Columns.REGIONWID);
          objectMapper.MapColumn(ref _formatdatanum, Columns.FORMATDATANUM);
          objectMapper.MapColumn(ref _formatdatakey, Columns.FORMATDATAKEY);
          objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
          objectMapper.MapColumn(ref _itempagenum, Columns.ITEMPAGENUM);
          objectMapper.MapColumn(ref _imageformrevnum, Columns.IMAGEFORMREVNUM);
          objectMapper.MapColumn(ref _regionresetblob, Columns.REGIONRESETBLOB);
        }
      );
    }

    /// <summary>
    /// This method will generate a 'maxnum' key for legacy scenarios.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
      // A key is drawn only while imageformregnum is still zero, so a record loaded or given an
      // explicit key keeps that key.
      if (imageformregnum == 0L)
      {
        // Assigning through the property rather than the field lets setFieldIfDifferent record the
        // new key as a change.
        this.imageformregnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ImageFormRegNum);
      }
    }

    /// <inheritdoc />
    public override bool UseNonStandardKeyGeneration
    {
      get { return false; }
    }

    internal static Meldanix.Data.TableDefinition initTableDef()
    {
      Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[] {
				new Meldanix.Data.ColumnDefinition("imageformregnum", Meldanix.Data.DataType.Integer) {
					// This column is the sole primary key and carries MaxNumKey 819; every other
					// column in the table keeps a MaxNumKey of 0.
					Property = "_imageformregnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 819,
				},
				new Meldanix.Data.ColumnDefinition("regionname", Meldanix.Data.DataType.Char, 80) {
					Property = "_regionname",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new Meldanix.Data.ColumnDefinition("regiontype", Meldanix.Data.DataType.Integer) {
					Property = "_regiontype",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new Meldanix.Data.ColumnDefinition("regionflags", Meldanix.Data.DataType.Integer) {
					Property = "_regionflags",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new Meldanix.Data.ColumnDefinition("regioncoordx", Meldanix.Data.DataType.Integer) {
					Property = "_regioncoordx",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new Meldanix.Data.ColumnDefinition("regioncoordy", Meldanix.Data.DataType.Integer) {
					Property = "_regioncoordy",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new Meldanix.Data.ColumnDefinition("regionlen", Meldanix.Data.DataType.Integer) {
					Property = "_regionlen",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new Meldanix.Data.ColumnDefinition("regionwid", Meldanix.Data.DataType.Integer) {
					Property = "_regionwid",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new Meldanix.Data.ColumnDefinition("formatdatanum", Meldanix.Data.DataType.Integer) {
					Property = "_formatdatanum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new Meldanix.Data.ColumnDefinition("formatdatakey", Meldanix.Data.DataType.Char, 80) {
					Property = "_formatdatakey",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new Meldanix.Data.ColumnDefinition("itemnum", Meldanix.Data.DataType.Integer) {
					Property = "_itemnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new Meldanix.Data.ColumnDefinition("itempagenum", Meldanix.Data.DataType.Integer) {
					Property = "_itempagenum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new Meldanix.Data.ColumnDefinition("imageformrevnum", Meldanix.Data.DataType.Integer) {
					Property = "_imageformrevnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new Meldanix.Data.ColumnDefinition("regionresetblob", Meldanix.Data.DataType.Integer) {
					Property = "_regionresetblob",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
			};
      // columns[12] is imageformrevnum; the positional index must follow the array order above, so
      // inserting or reordering a column moves this index onto a different column.
      Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[] {
				new Meldanix.Data.IndexDefinition("imageformregion1", new Meldanix.Data.ColumnDefinition[] { columns[0], }) { IsUnique=true},
				new Meldanix.Data.IndexDefinition("imageformregion2", new Meldanix.Data.ColumnDefinition[] { columns[12], }),
			};
      // Table name, column array, index array and mapped type go into one definition under the
      // "dranerel" schema argument, which is shared by all four tables.
      return new Meldanix.Data.TableDefinition("imageformregion", columns, indexes, Meldanix.Data.DbSpace.Data, typeof(imageformregion), "dranerel");
    }
  }
}
