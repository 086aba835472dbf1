namespace Meldanix.WorkView.Core.FilterQuery.DynamicQuery
{
  /// <summary>
  /// Binds a column name to the table and the alias it is reached through in the generated SQL, so
  /// that the same table joined twice can be told apart.
  /// </summary>
  class ColumnAlias
  {
    private string _columnName;
    /// <summary>
    /// The columne name of the column in the underlying SQL table.
    /// </summary>
    public string ColumnName
    {
      get { return _columnName; }
    }

    private Table _table;
    /// <summary>
    /// Gets the table that the column alias is defined in.
    /// </summary>
    public Table Table
    {
      get
      {
        return _table;
      }
    }

    private string _tableAlias;
    /// <summary>
    /// The table alias of the column in the underlying SQL statement.
    /// </summary>
    public string TableAlias
    {
      get { return _tableAlias; }
    }

    /// <summary>
    /// Argument order is table alias first, then column name, which differs from the order of the
    /// properties.
    /// </summary>
    public ColumnAlias(Table table, string tableAlias, string columnName)
    {
      _table = table;
      _columnName = columnName;
      _tableAlias = tableAlias;
    }
  }
}
