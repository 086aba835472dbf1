namespace Meldanix.Core.CoreServices.Logging
{
  /// <summary>
  /// These are the loggging methods for CoreServices session information.
  /// </summary>
  public sealed class CoreServices
  {
  }
}
