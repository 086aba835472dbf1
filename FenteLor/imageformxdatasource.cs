namespace FenteLor
{
  /// <summary>
  /// Provides members for accessing and managing instances of imageformxdatasource.
  /// </summary>
  [System.Serializable()]
  public sealed class imageformxdatasource
    : Meldanix.Data.DataObject
  {
    /// <summary>
    /// Represents the imageformxdatasource records in the database.
    /// </summary>
    [System.NonSerialized()]
    private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

    /// <summary>
    /// Provides static instances of the columns for this table. Use these in strongly typed queries.
    /// </summary>
    public static class Columns
    {
      /// <summary>
      /// The column representing the 'imageformnum' column in the table.
      /// </summary>
      public static readonly Meldanix.Data.IntegerColumn IMAGEFORMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("imageformnum", _tableDef);

      /// <summary>
      /// The column representing the 'formdatanum' column in the table.
      /// </summary>
      public static readonly Meldanix.Data.IntegerColumn FORMDATANUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("formdatanum", _tableDef);

      /// <summary>
      /// Provides typed references to all columns in the table.
      /// </summary>
      public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create((System.Collections.Generic.IEnumerable<Meldanix.Data.DatabaseColumn>)new Meldanix.Data.DatabaseColumn[] { IMAGEFORMNUM, FORMDATANUM });
    }

    /// <summary>
    /// Provides the names of all columns in the table as constants.
    /// </summary>
    public static class ColumnNames
    {
      /// <summary>
      /// The column name for imageformnum
      /// </summary>
      public const string IMAGEFORMNUM = "imageformnum";
      /// <summary>
      /// The column name for formdatanum
      /// </summary>
      public const string FORMDATANUM = "formdatanum";
    }

    /// <summary>
    /// Initializes a new instance of the imageformxdatasource class.
    /// </summary>
    public imageformxdatasource()
    {
    }

    /// <inheritdoc />
    protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
    {
      // Every instance shares the one static definition built once by initTableDef, so a change to
      // the definition affects all rows of this type.
      return _tableDef;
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
        // Only a value that differs from the current one goes through setFieldIfDifferent, so
        // assigning the same number again does not mark the field as changed.
        setFieldIfDifferent(ref _imageformnum, value, "imageformnum");
      }
    }
    private long _formdatanum;
    /// <summary>
    /// Gets or sets the field value for 'formdatanum'.
    /// </summary>
    public long formdatanum
    {
      get
      {
        return _formdatanum;
      }
      set
      {
        setFieldIfDifferent(ref _formdatanum, value, "formdatanum");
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
          _tableName = typeof(imageformxdatasource).Name;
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
          // Both key fields are passed to the mapper by reference; a field left out of this list
          // is neither read nor written.
          objectMapper.MapColumn(ref _imageformnum, Columns.IMAGEFORMNUM);
          objectMapper.MapColumn(ref _formdatanum, Columns.FORMDATANUM);
        }
      );
    }

    /// <summary>
    /// This table has no 'maxnum' key, so nothing is generated.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }

    /// <inheritdoc />
    public override bool UseNonStandardKeyGeneration
    {
      get { return false; }
    }

    internal static Meldanix.Data.TableDefinition initTableDef()
    {
      Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[] {
				new Meldanix.Data.ColumnDefinition("imageformnum", Meldanix.Data.DataType.Integer) {
					// Both columns are marked primary, so the key is the pair of imageformnum and
					// formdatanum; MaxNumKey is 0 on both, which matches SetMaxnumKey drawing no
					// key.
					Property = "_imageformnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new Meldanix.Data.ColumnDefinition("formdatanum", Meldanix.Data.DataType.Integer) {
					Property = "_formdatanum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0,
				},
			};
      // The index list is empty, so this table declares no secondary index beyond its two-column
      // primary key.
      Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[] {
			};
      // The empty index array is passed in rather than null, keeping the same call shape as the
      // other tables.
      return new Meldanix.Data.TableDefinition("imageformxdatasource", columns, indexes, Meldanix.Data.DbSpace.Data, typeof(imageformxdatasource), "dranerel");
    }
  }
}
