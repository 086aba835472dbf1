namespace Meldanix.WorkView
{
  /// <summary>
  /// Starts at 1, so 0 is not a named constraint type.
  /// </summary>
  public enum FullTextEntryConstraintType
  {
    AllFullTextAttributes = 1,
    SpecificAttribute = 2,
    /// <summary>The name the full-text constraint builder gives a search of all full-text content.</summary>
    Text = AllFullTextAttributes,
  }
}
