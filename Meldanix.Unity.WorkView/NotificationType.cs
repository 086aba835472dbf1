namespace Meldanix.Unity.WorkView
{
  /// <summary>Specifies the sending behavior the notification.</summary>
  public enum NotificationType
  {
    /// <summary>Do not send a notification.</summary>
    NoNotificationAction,

    /// <summary>Send the notification via email.</summary>
    NotifyByEmail,
  }
}
