namespace Meldanix.Core.Configuration.Repository.Data
{
  /// <summary>
  /// The kind of a user group's link to a scan process status step (usergstatusstep.linktype).
  /// Callers name only ScanNew, as the default of a parameter that is not written, so no caller
  /// or data shows its number.
  /// </summary>
  internal enum UserGroupLinkType : long
  {
    ScanNew = 0,
  }
}
