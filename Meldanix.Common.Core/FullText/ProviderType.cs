namespace Meldanix.Common.Core.FullText {
    public enum ProviderType {
        Document = 0,
        SERVER = 1,
        DtSearch = 2,
        // The full-text server's name for its own provider.
        FullText = SERVER,
        // The name WorkView's object purge uses for the full-text server when it removes an object's pending and catalog rows.
        SearchEngine = SERVER,
        // WorkView objects (records) registered in a full-text catalog; no caller or data shows its number.
        RecordManagement = 3,
    }
}
