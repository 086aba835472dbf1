namespace Meldanix.Workflow {
  /// <summary>
  /// Where the date for posting an event on a managed folder comes from.
  /// </summary>
  public enum PostEventOnManagedFolderDateSource : long {
    /// <summary>
    /// UseDefault is 0, so an unset source falls back to the default date.
    /// </summary>
    UseDefault = 0,
    SpecificDate = 1,
    FromProperty = 2,
    FromKeyword = 3,
    // The names the configuration services (056) read these under.
    CurrentDate = UseDefault,
    ConstantDate = SpecificDate,
    PropertyDate = FromProperty,
    KeywordDate = FromKeyword,
    // The names the Post Event on Managed Folder task reads them under.
    Constant = SpecificDate,
    PropertyOfWorkItem = FromProperty,
    KeywordOfWorkItem = FromKeyword,
  }
}
