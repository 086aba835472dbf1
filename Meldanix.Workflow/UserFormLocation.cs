namespace Meldanix.Workflow {
  /// <summary>
  /// Where a user form is located.
  /// </summary>
  public enum UserFormLocation {
    /// <summary>
    /// 0 means the form is loaded from a path on disk.
    /// </summary>
    LoadFromPath = 0,
    StoredInSystem = 1,
    DocumentStorage = 2,
    LocalFileSystem = 3,
    // The names 120's configuration items give these values.
    LocalFile = LoadFromPath,
    ImaTable = DocumentStorage,
  }
}
