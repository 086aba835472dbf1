namespace Meldanix.Common.Core.DocumentComposition {
    public enum RequestSendStatus {
        CompleteSent = 0,
    }
}
