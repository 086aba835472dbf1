namespace FenteLor
{
  /// <summary>
  /// Provides members for accessing and managing instances of imageformrev.
  /// </summary>
  [System.Serializable()]
  public sealed class imageformrev
    : Meldanix.Data.DataObject
  {
    /// <summary>
    /// Represents the imageformrev records in the database.
    /// </summary>
    [System.NonSerialized()]
    private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

    /// <summary>
    /// Provides static instances of the columns for this table. Use these in strongly typed queries.
    /// </summary>
    public static class Columns
    {
      /// <summary>
      /// The column representing the 'imageformrevnum' column in the table.
      /// </summary>
      public static readonly Meldanix.Data.IntegerColumn IMAGEFORMREVNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("imageformrevnum", _tableDef);

      /// <summary>
      /// The column representing the 'imageformnum' column in the table.
      /// </summary>
      public static readonly Meldanix.Data.IntegerColumn IMAGEFORMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("imageformnum", _tableDef);

      /// <summary>
      /// The column representing the 'itemnum' column in the table.
      /// </summary>
      public static readonly Meldanix.Data.IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemnum", _tableDef);

      /// <summary>
      /// The column representing the 'formrevindex' column in the table.
      /// </summary>
      public static readonly Meldanix.Data.IntegerColumn FORMREVINDEX = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("formrevindex", _tableDef);

      /// <summary>
      /// Provides typed references to all columns in the table.
      /// </summary>
      public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create((System.Collections.Generic.IEnumerable<Meldanix.Data.DatabaseColumn>)new Meldanix.Data.DatabaseColumn[] { IMAGEFORMREVNUM, IMAGEFORMNUM, ITEMNUM, FORMREVINDEX });
    }

    /// <summary>
    /// Provides the names of all columns in the table as constants.
    /// </summary>
    public static class ColumnNames
    {
      /// <summary>
      /// The column name for imageformrevnum
      /// </summary>
      public const string IMAGEFORMREVNUM = "imageformrevnum";
      /// <summary>
      /// The column name for imageformnum
      /// </summary>
      public const string IMAGEFORMNUM = "imageformnum";
      /// <summary>
      /// The column name for itemnum
      /// </summary>
      public const string ITEMNUM = "itemnum";
      /// <summary>
      /// The column name for formrevindex
      /// </summary>
      public const string FORMREVINDEX = "formrevindex";
    }

    /// <summary>
    /// Initializes a new instance of the imageformrev class.
    /// </summary>
    public imageformrev()
    {
    }

    /// <inheritdoc />
    protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
    {
      // Every instance shares the one static definition built once by initTableDef, so a change to
      // the definition affects all rows of this type.
      return _tableDef;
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
        // Only a value that differs from the current one goes through setFieldIfDifferent, so
        // assigning the same number again does not mark the field as changed.
        setFieldIfDifferent(ref _imageformrevnum, value, "imageformrevnum");
      }
    }
    private long _imageformnum;
    /// <summary>
    /// Gets or sets the field value for 'imageformnum'.
    /// </summary>
    public long imageformnum
    {
      get
      {
        return _imageformnum;
      }
      set
      {
        setFieldIfDifferent(ref _imageformnum, value, "imageformnum");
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
    private long _formrevindex;
    /// <summary>
    /// Gets or sets the field value for 'formrevindex'.
    /// </summary>
    public long formrevindex
    {
      get
      {
        return _formrevindex;
      }
      set
      {
        setFieldIfDifferent(ref _formrevindex, value, "formrevindex");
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
          _tableName = typeof(imageformrev).Name;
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
          // Each field is passed to the mapper by reference; a field left out of this list is
          // neither read nor written.
          objectMapper.MapColumn(ref _imageformrevnum, Columns.IMAGEFORMREVNUM);
          objectMapper.MapColumn(ref _imageformnum, Columns.IMAGEFORMNUM);
          objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
          objectMapper.MapColumn(ref _formrevindex, Columns.FORMREVINDEX);
        }
      );
    }

    /// <summary>
    /// This method will generate a 'maxnum' key for legacy scenarios.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
      // A key is drawn only while imageformrevnum is still zero, so calling this again does not
      // replace a key that is already set.
      if (imageformrevnum == 0L)
      {
        // Assigning through the property rather than the field lets setFieldIfDifferent record the
        // new key as a change.
        this.imageformrevnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ImageFormRevNum);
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
				new Meldanix.Data.ColumnDefinition("imageformrevnum", Meldanix.Data.DataType.Integer) {
					// This column is the sole primary key and carries MaxNumKey 818; the other
					// columns keep 0.
					Property = "_imageformrevnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 818,
				},
				new Meldanix.Data.ColumnDefinition("imageformnum", Meldanix.Data.DataType.Integer) {
					Property = "_imageformnum",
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
				new Meldanix.Data.ColumnDefinition("formrevindex", Meldanix.Data.DataType.Integer) {
					Property = "_formrevindex",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
			};
      // Index 2 is composite on columns[1] and columns[3], that is imageformnum followed by
      // formrevindex, and it is not unique; this relies on the array order above.
      Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[] {
				new Meldanix.Data.IndexDefinition("imageformrev1", new Meldanix.Data.ColumnDefinition[] { columns[0], }) { IsUnique=true},
				new Meldanix.Data.IndexDefinition("imageformrev2", new Meldanix.Data.ColumnDefinition[] { columns[1],columns[3], }),
			};
      return new Meldanix.Data.TableDefinition("imageformrev", columns, indexes, Meldanix.Data.DbSpace.Data, typeof(imageformrev), "dranerel");
    }
  }
}
