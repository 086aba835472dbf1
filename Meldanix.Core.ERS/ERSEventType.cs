namespace Meldanix.Core.ERS
{
    /// <summary>
    /// The source of an external event row: written as the event's type when a listener queues an
    /// event, and read back by the data access of the matching relay server.
    /// </summary>
    public enum ERSEventType
    {
        ExternalListener,
        ExternalTCListener,
        ExternalEvent,
        NewDocumentType,
        NewDocumentTypeMUMPS,
        EIS
    }
}
