using System.Collections.Generic;

namespace Meldanix.Core.Notifications
{
  /// <summary>
  /// Container object for the tokens and token values of
  /// a matched notification.
  /// </summary>
  public class NotificationTokenDataMap : Dictionary<string, string> { }
}
