namespace Meldanix.Common.Core.FullText {
    public enum IndexStatus {
    }
}
