using System.Linq;
using System.Collections.Generic;
using Meldanix.Data.Tables.Comparers;

namespace Meldanix.Data
{
  /// <summary>
  /// Defines the properties of an index in the database.
  /// </summary>
  public sealed class IndexDefinition
  {
    private ColumnDefinition[] _columns;
    private TableDefinition _parentTable;
    private bool _isUnique;
    private bool _isClustered;
    private string _indexName;
    private DbSpace _dbspace;

    /// <summary>
    /// The columns array is stored by reference, not copied, so changes the caller later makes to
    /// that array show through Columns.
    /// </summary>
    public IndexDefinition( string indexName, ColumnDefinition[] columns, DbSpace dbspace = DbSpace.None )
    {
      _indexName = indexName;
      _columns = columns;
      _dbspace = dbspace;
    }

    /// <summary>
    /// An index on the given columns, in the default table space.
    /// </summary>
    public IndexDefinition( string indexName, params ColumnDefinition[] columns )
      : this( indexName, columns, DbSpace.None )
    {
    }

    /// <summary>
    /// An index on the listed columns.
    /// </summary>
    public IndexDefinition( string indexName, IEnumerable<ColumnDefinition> columns, DbSpace dbspace = DbSpace.None )
      : this( indexName, columns?.ToArray(), dbspace )
    {
    }

    /// <summary>
    /// An index on one column.
    /// </summary>
    public IndexDefinition( string indexName, ColumnDefinition column, DbSpace dbspace )
      : this( indexName, new[] { column }, dbspace )
    {
    }

    /// <summary>
    /// Create an <see cref="T:System.Collections.Generic.IEqualityComparer`1" /> to compare two <see cref="IndexDefinition" /> instances.
    /// </summary>
    /// <returns>The requested <see cref="T:System.Collections.Generic.IEqualityComparer`1" />.
    /// </returns>
    /// <param name="options">The options to use when comparing the <see cref="IndexDefinition" />(s).</param>
    public static IEqualityComparer<IndexDefinition> GetComparer(
      IndexDefinitionComparerOptions options )
    {
      // A new comparer is built on each call; the options decide which properties take part in
      // equality.
      return new IndexDefinitionComparer( options );
    }
    /// <summary>
    /// Name of the index in database.
    /// </summary>
    public string IndexName
    {
      get { return _indexName; }
      set { _indexName = value; }
    }
    /// <summary>
    /// The columns that make up the index
    /// </summary>
    public ColumnDefinition[] Columns
    {
      get { return _columns; }
    }
    /// <summary>
    /// True if the values that make up the index values in this table must be unique.
    /// </summary>
    public bool IsUnique
    {
      get { return _isUnique; }
      set { _isUnique = value; }
    }
    /// <summary>
    /// True if the data in the table should be physically ordered by the index key.
    /// </summary>
    public bool IsClustered
    {
      get { return _isClustered; }
      set { _isClustered = value; }
    }

    /// <summary>
    /// The <see cref="DbSpace"/> which this index belongs to.
    /// </summary>
    public DbSpace DbSpace
    {
      get { return _dbspace; }
      set { _dbspace = value; }
    }

    /// <summary>
    /// The <see cref="TableDefinition"/> to which this index belongs.
    /// </summary>
    public TableDefinition ParentTable
    {
      get { return _parentTable; }
      set { _parentTable = value; }
    }

    /// <summary>
    /// Clone copies the column array and each column in it, so edits to the clone's columns leave
    /// the cached definition alone. ParentTable and DbSpace are copied by reference by
    /// MemberwiseClone, so the clone still points at the original parent table.
    /// </summary>
    internal IndexDefinition Clone()
    {
      // MemberwiseClone carries over IsUnique, IsClustered, IndexName, DbSpace and ParentTable as
      // they are; only the column array is replaced below.
      var clone = (IndexDefinition)MemberwiseClone();
      var newColumns = new ColumnDefinition[_columns.Length];
      for( int i = 0; i < _columns.Length; i++ )
      {
        newColumns[ i ] = (ColumnDefinition)_columns[ i ].Clone();
      }
      clone._columns = newColumns;
      return clone;
    }
  }
}
