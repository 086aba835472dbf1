namespace Meldanix.Core.Notifications;

/// <summary>
/// Where a notification keyword mapping (notificationkw.mappingtype) takes its value: a keyword
/// of the document, or a workflow property.
/// </summary>
public enum KeywordMapType
{
    Document = 0,
    Property = 1,
}
