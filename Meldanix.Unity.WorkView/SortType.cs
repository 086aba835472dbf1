namespace Meldanix.Unity.WorkView
{
  /// <summary>The type of sort to apply to an attribute when they are returned from a filter.</summary>
  public enum SortType
  {
    /// <summary>Sort descending.</summary>
    DESCENDING,

    /// <summary>Sort ascending.</summary>
    ASCENDING,
  }
}
