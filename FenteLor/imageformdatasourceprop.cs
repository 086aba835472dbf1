namespace FenteLor
{
  /// <summary>
  /// Provides members for accessing and managing instances of imageformdatasourceprop.
  /// </summary>
  [System.Serializable()]
  public sealed class imageformdatasourceprop
    : Meldanix.Data.DataObject
  {
    /// <summary>
    /// Represents the imageformdatasourceprop records in the database.
    /// </summary>
    [System.NonSerialized()]
    private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

    /// <summary>
    /// Provides static instances of the columns for this table. Use these in strongly typed queries.
    /// </summary>
    public static class Columns
    {
      /// <summary>
      /// The column representing the 'formdatapropnum' column in the table.
      /// </summary>
      public static readonly Meldanix.Data.IntegerColumn FORMDATAPROPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("formdatapropnum", _tableDef);

      /// <summary>
      /// The column representing the 'formdatanum' column in the table.
      /// </summary>
      public static readonly Meldanix.Data.IntegerColumn FORMDATANUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("formdatanum", _tableDef);

      /// <summary>
      /// The column representing the 'proptype' column in the table.
      /// </summary>
      public static readonly Meldanix.Data.IntegerColumn PROPTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("proptype", _tableDef);

      /// <summary>
      /// The column representing the 'propvalue' column in the table.
      /// </summary>
      public static readonly Meldanix.Data.CharColumn PROPVALUE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("propvalue", _tableDef);

      /// <summary>
      /// Provides typed references to all columns in the table.
      /// </summary>
      public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create((System.Collections.Generic.IEnumerable<Meldanix.Data.DatabaseColumn>)new Meldanix.Data.DatabaseColumn[] { FORMDATAPROPNUM, FORMDATANUM, PROPTYPE, PROPVALUE });
    }

    /// <summary>
    /// Provides the names of all columns in the table as constants.
    /// </summary>
    public static class ColumnNames
    {
      /// <summary>
      /// The column name for formdatapropnum
      /// </summary>
      public const string FORMDATAPROPNUM = "formdatapropnum";
      /// <summary>
      /// The column name for formdatanum
      /// </summary>
      public const string FORMDATANUM = "formdatanum";
      /// <summary>
      /// The column name for proptype
      /// </summary>
      public const string PROPTYPE = "proptype";
      /// <summary>
      /// The column name for propvalue
      /// </summary>
      public const string PROPVALUE = "propvalue";
    }

    /// <summary>
    /// Initializes a new instance of the imageformdatasourceprop class.
    /// </summary>
    public imageformdatasourceprop()
    {
    }

    /// <inheritdoc />
    protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
    {
      // Every instance shares the one static definition built once by initTableDef, so a change to
      // the definition affects all rows of this type.
      return _tableDef;
    }

    private long _formdatapropnum;
    /// <summary>
    /// Gets or sets the field value for 'formdatapropnum'.
    /// </summary>
    public long formdatapropnum
    {
      get
      {
        return _formdatapropnum;
      }
      set
      {
        // Only a value that differs from the current one goes through setFieldIfDifferent, so
        // assigning the same number again does not mark the field as changed.
        setFieldIfDifferent(ref _formdatapropnum, value, "formdatapropnum");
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
    private long _proptype;
    /// <summary>
    /// Gets or sets the field value for 'proptype'.
    /// </summary>
    public long proptype
    {
      get
      {
        return _proptype;
      }
      set
      {
        setFieldIfDifferent(ref _proptype, value, "proptype");
      }
    }
    /// <summary>
    /// Starts at the shared default string rather than null, so a new record that never sets
    /// propvalue still carries that default into the mapped column.
    /// </summary>
    private string _propvalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// Gets or sets the field value for 'propvalue'.
    /// </summary>
    public string propvalue
    {
      get
      {
        return _propvalue;
      }
      set
      {
        setFieldIfDifferent(ref _propvalue, value, "propvalue");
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
          _tableName = typeof(imageformdatasourceprop).Name;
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
          // The mapper receives the fields by reference, so this lambda must list every mapped
          // column; a field left out here is neither read nor written.
          objectMapper.MapColumn(ref _formdatapropnum, Columns.FORMDATAPROPNUM);
          objectMapper.MapColumn(ref _formdatanum, Columns.FORMDATANUM);
          objectMapper.MapColumn(ref _proptype, Columns.PROPTYPE);
          objectMapper.MapColumn(ref _propvalue, Columns.PROPVALUE);
        }
      );
    }

    /// <summary>
    /// This method will generate a 'maxnum' key for legacy scenarios.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
      // A key is drawn only while formdatapropnum is still zero, so calling this again on a record
      // that already has a key keeps that key and draws no new one.
      if (formdatapropnum == 0L)
      {
        // Assigning through the property rather than the field lets setFieldIfDifferent record the
        // new key as a change.
        this.formdatapropnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FormDataPropNum);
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
				new Meldanix.Data.ColumnDefinition("formdatapropnum", Meldanix.Data.DataType.Integer) {
					// Property must match the private field name exactly; the column is the sole
					// primary key, and its MaxNumKey of 822 is the only non-zero value in this
					// table.
					Property = "_formdatapropnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 822,
				},
				new Meldanix.Data.ColumnDefinition("formdatanum", Meldanix.Data.DataType.Integer) {
					Property = "_formdatanum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new Meldanix.Data.ColumnDefinition("proptype", Meldanix.Data.DataType.Integer) {
					Property = "_proptype",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new Meldanix.Data.ColumnDefinition("propvalue", Meldanix.Data.DataType.Char, 255) {
					Property = "_propvalue",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
			};
      // Index 1 is unique on the primary key column; index 2 is non-unique on formdatanum, so one
      // formdatanum may own many property rows.
      Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[] {
				new Meldanix.Data.IndexDefinition("imageformdatasourceprop1", new Meldanix.Data.ColumnDefinition[] { columns[0], }) { IsUnique=true},
				new Meldanix.Data.IndexDefinition("imageformdatasourceprop2", new Meldanix.Data.ColumnDefinition[] { columns[1], }),
			};
      return new Meldanix.Data.TableDefinition("imageformdatasourceprop", columns, indexes, Meldanix.Data.DbSpace.Data, typeof(imageformdatasourceprop), "dranerel");
    }
  }
}
