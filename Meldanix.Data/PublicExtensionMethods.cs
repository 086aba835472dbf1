namespace Meldanix.Data
{
  using System.Collections.Generic;
  using System.Linq;

  /// <summary>
  /// Extension methods for public members of <see cref="TableDefinition"/>, <see cref="DatabaseColumn"/>, and <see cref="DataObject"/>.
  /// </summary>
  public static class PublicExtensionMethods
  {
    /// <summary>
    /// Filters a sequence of database columns, returning only columns for a specified <see cref="TableDefinition"/>.
    /// </summary>
    /// <param name="columns">A sequence of database columns.</param>
    /// <param name="tableDef">The <see cref="TableDefinition"/>.</param>
    /// <returns>A sequence with the number of database columns of a specified type.</returns>
    public static IEnumerable<DatabaseColumn> FromTableDefinition( 
      this IEnumerable<DatabaseColumn> columns, TableDefinition tableDef )
    {
      // Matching uses TableDefinition.Equals, so the result depends on how TableDefinition defines
      // equality. A column whose TableDefinition is null throws NullReferenceException.
      return columns.Where( c => c.TableDefinition.Equals( tableDef ) );
    }
  }
}
