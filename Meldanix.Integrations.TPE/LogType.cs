using Meldanix.Core.ERS;

namespace Meldanix.Integrations.TPE
{
    /// <summary>
    /// The codes a message's log entries are written with (the external event log's httpcode):
    /// the external event log codes of a delivery, a setup that keeps the message from being
    /// sent, and a failed delivery.
    /// </summary>
    public enum LogType : uint
    {
        Success = (uint)ExternalEventLogCode.Success,
        Warning = (uint)ExternalEventLogCode.MisconfigurationError,
        Failure = (uint)ExternalEventLogCode.DeliveryFailure,
    }
}
