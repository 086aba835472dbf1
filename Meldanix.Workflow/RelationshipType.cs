namespace Meldanix.Workflow {
  /// <summary>
  /// Relationship between users.
  /// </summary>
  public enum RelationshipType : long {
    /// <summary>
    /// The values start at 1, not 0, so a default of 0 is not a valid member.
    /// </summary>
    None = 1,
    Manager = 2,
    Assistant = 3,
    AdHocManager = 4,
  }
}
