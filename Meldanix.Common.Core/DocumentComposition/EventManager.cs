namespace Meldanix.Common.Core.DocumentComposition {
    public enum EventManager {
        ReportCaptureEventProperties = 0,
    }
}
