using System.Linq;
using Meldanix.Data;
using Meldanix.Data.Database;

namespace Meldanix.ADCU.Migration
{
  /// <summary>   The encapsulation of a builder used for updating a database. </summary>
  public class MigrationBuilder
  {
    /// <summary>
    /// Internal so that only MigrationManager creates one, always around a fresh DatabaseBuilder
    /// for a single migration.
    /// </summary>
    internal MigrationBuilder(DatabaseBuilder builder)
    {
      Guard.VerifyArgumentNotNull(builder, nameof(builder));

      DatabaseBuilder = builder;
    }

    // ReSharper disable once AutoPropertyCanBeMadeGetOnly.Global
    // ReSharper disable once MemberCanBePrivate.Global
    internal DatabaseBuilder DatabaseBuilder { get; }

    /// <summary>   Adds a new set of <see cref="DatabaseColumn"/> /> columns to the specified table. </summary>
    /// <param name="columns">  A variable-length parameters list containing columns. </param>
    /// <typeparam name="T">   The type of the <see cref="DataObject"/> class you are working with. </typeparam>
    /// <returns>   A reference to this <see cref="MigrationBuilder"/>.  </returns>
    public MigrationBuilder AddColumns<T>(params DatabaseColumn[] columns)
      where T : DataObject, new()
    {
      // Only the array is checked; individual null columns are passed on to DatabaseBuilder as
      // they are.
      Guard.VerifyArgumentNotNull(columns, nameof(columns));

      // The new instance is used only to give DatabaseBuilder the table definition of T; none of
      // its field values are used.
      T dTargetObject = new T();
      DatabaseBuilder.AddColumnsToTable(dTargetObject, columns);
      return this;
    }

    /// <summary>   Adds a new set of indexes to the table. </summary>
    /// <param name="indexes">      A variable-length parameters list containing indexes. </param>
    /// <typeparam name="T">        The type of the <see cref="DataObject"/> class you are working with. </typeparam>
    /// <returns>   A reference to this <see cref="MigrationBuilder"/>.  </returns>
    public MigrationBuilder AddIndexes<T>(params IndexBuilder<T>[] indexes) 
      where T : DataObject, new()
    {
      Guard.VerifyArgumentNotNull(indexes, nameof(indexes));
      // Every builder is checked before the loop, so a null entry rejects the whole call before
      // any index is queued.
      Guard.VerifyArgumentNotFalse(!indexes.Any(x => x == null), nameof(indexes), $"All of the {nameof(indexes)} must not be null");

      foreach (IndexBuilder<T> indexBuilder in indexes)
      {
        IndexDefinition indexDefinition = indexBuilder.Build();
        // A new T is made for each index here, while DropIndexes shares a single instance; only
        // its table definition matters.
        DatabaseBuilder.AddIndexToTable(new T(), indexDefinition);
      }

      return this;
    }

    /// <summary>   Adds a new table. </summary>
    /// <typeparam name="T">   The type of the <see cref="DataObject"/> class you are working with. </typeparam>
    /// <returns>   A reference to this <see cref="MigrationBuilder"/>.  </returns>
    public MigrationBuilder AddTable<T>()
      where T : DataObject, new()
    {
      // The changes are only queued on DatabaseBuilder; nothing reaches the database until
      // MigrationManager builds it.
      T dTargetObject = new T();
      DatabaseBuilder.AddTable(dTargetObject);

      return this;
    }

    /// <summary>   Drop the specified indexes from the table. </summary>
    /// <param name="indexes">      A variable-length parameters list containing indexes. </param>
    /// <typeparam name="T">        The type of the <see cref="DataObject"/> class you are working with. </typeparam>
    /// <returns>   A reference to this <see cref="MigrationBuilder"/>.  </returns>
    public MigrationBuilder DropIndexes<T>(params IndexBuilder<T>[] indexes) 
      where T : DataObject, new()
    {
      Guard.VerifyArgumentNotNull(indexes, nameof(indexes));
      Guard.VerifyArgumentNotFalse(!indexes.Any(x => x == null), nameof(indexes), $"All of the {nameof(indexes)} must not be null");

      T dTargetObject = new T();
      foreach (IndexBuilder<T> indexBuilder in indexes)
      {
        IndexDefinition indexDefinition = indexBuilder.Build();
        DatabaseBuilder.DropIndexFromTable(dTargetObject, indexDefinition);
      }
      return this;
    }

    /// <summary>   Increase column length for this <see cref="CharColumn"/> </summary>
    /// <param name="column">   The column to set the length for. </param>
    /// <param name="length">   The new length of the specified column. </param>
    /// <typeparam name="T">    The type of the <see cref="DataObject"/> class you are working with. </typeparam>
    /// <returns>   A reference to this <see cref="MigrationBuilder"/>.  </returns>
    public MigrationBuilder IncreaseColumnLength<T>(CharColumn column, int length)
      where T : DataObject, new()
    {
      Guard.VerifyArgumentNotNull(column, nameof(column));

      T dTargetObject = new T();
      // The length is passed on unchecked; whether it is valid is left to DatabaseBuilder.
      DatabaseBuilder.IncreaseColumnLength(dTargetObject, column, length);
      return this;
    }

    /// <summary>   Increase column length for this <see cref="VarcharColumn"/> column. </summary>
    /// <param name="column">   The column to set the length for. </param>
    /// <param name="length">   The new length of the specified column. </param>
    /// <typeparam name="T">   The type of the <see cref="DataObject"/> class you are working with. </typeparam>
    /// <returns>   A reference to this <see cref="MigrationBuilder"/>.  </returns>
    public MigrationBuilder IncreaseColumnLength<T>(VarcharColumn column, int length)
      where T : DataObject, new()
    {
      Guard.VerifyArgumentNotNull(column, nameof(column));

      T dTargetObject = new T();
      DatabaseBuilder.IncreaseColumnLength(dTargetObject, column, length);
      return this;
    }
  }
}
