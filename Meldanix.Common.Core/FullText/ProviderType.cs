namespace Meldanix.Common.Core.FullText {
    public enum ProviderType {
        Document = 0,
        SERVER = 1,
        DtSearch = 2,
        // WorkView objects (records) registered in a full-text catalog; no caller or data shows its number.
        RecordManagement = 3,
    }
}
