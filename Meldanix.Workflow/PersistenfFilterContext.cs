namespace Meldanix.Workflow {
  /// <summary>
  /// Context in which a persistent filter is applied.
  /// </summary>
  public enum PersistenfFilterContext {
    /// <summary>
    /// AcrossWorkflow is 77 and RelatedItems is 78, far apart from 0 to 3. Keep these values as
    /// they are.
    /// </summary>
    LifeCycleOrQueue = 0,
    CombinedView = 1,
    OwnershipItems = 2,
    FavoriteItems = 3,
    AcrossWorkflow = 77,
    RelatedItems = 78,
  }
}
