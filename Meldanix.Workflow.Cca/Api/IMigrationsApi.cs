namespace Meldanix.Workflow.Cca.Api
{
  /// <summary>
  /// Grouping point for migrations; only the scope migrations are exposed.
  /// </summary>
  public interface IMigrationsApi
  {
    /// <summary>
    /// Gets the scope migrations API.
    /// </summary>
    IScopeMigrationsApi Scope { get; }
  }
}
