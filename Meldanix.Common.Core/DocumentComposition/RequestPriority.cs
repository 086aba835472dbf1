namespace Meldanix.Common.Core.DocumentComposition {
    public enum RequestPriority {
        Normal = 0,
    }
}
